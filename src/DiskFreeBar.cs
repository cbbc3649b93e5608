using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace QuariLix.Util
{
	/// <summary>
	/// Summary description for DiskFreeBar.
	/// </summary>
	public class DiskFreeBar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The bar's Value is set to the percentage of the disk in use, so it relies on the
		/// designer's default range of 0 to 100.
		/// </summary>
		private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Private field backing up DriveLetter property.
		/// </summary>
		private char literaDysku = 'C';
		/// <summary>
		/// Private field backing up DiskSize property.
		/// </summary>
		private long rozmiar = 0;
		/// <summary>
		/// Private field backing up DiskFreeSpace property.
		/// </summary>
		private long wolne = 0;
		/// <summary>
		/// Private field backing up DiskOccupiedSpace property.
		/// </summary>
		private long zajete = 0;

		/// <summary>
		/// Class constructor.
		/// </summary>
		public DiskFreeBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// This runs during construction, so the disk for the default letter is queried through
			// WMI as soon as the control is created, including inside the designer.
			UstawPozycjePaska();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.progressBar1.Location = new System.Drawing.Point(0, 0);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(304, 72);
			this.progressBar1.TabIndex = 0;
			// 
			// DiskFreeBar
			// 
			this.Controls.Add(this.progressBar1);
			this.Name = "DiskFreeBar";
			this.Size = new System.Drawing.Size(304, 72);
			this.ResumeLayout(false);

		}
		#endregion

		// Metoda statyczna pobierajaca informacje o dysku przy wykorzystaniu WMI.
		/// <summary>
		/// Static method that gets disk parameters using WMI.
		/// </summary>
		/// <param name="driveLetter">Drive letter.</param>
		/// <param name="desiredInformation">String with informationd desired.</param>
		public static long GetDiskInfo(char driveLetter, string desiredInformation)
		{
			// The object path is built as Win32_LogicalDisk='X:', so the argument must be a single
			// drive letter with no colon of its own.
			using (ManagementObject disk = new ManagementObject("Win32_LogicalDisk='" + driveLetter +":'"))
			{
				// WMI returns these properties as boxed unsigned 64-bit values, so they are converted
				// into Int64. A property that comes back null, such as the size of a drive with no
				// media, gives 0.
				return (Convert.ToInt64(disk[desiredInformation]));
			}
		}

		/// <summary>
		/// Reads disk parameters and updates the progress bar position.
		/// </summary>
		private void UstawPozycjePaska()
		{
			// Size and free space are queried in two separate WMI round trips, so the two values
			// can come from slightly different moments.
			rozmiar = GetDiskInfo(literaDysku, "Size");
			wolne = GetDiskInfo(literaDysku, "FreeSpace");
			// Occupied space is derived rather than queried. For example, a size of 500 and free
			// space of 125 give 375 occupied.
			zajete = rozmiar - wolne;

			// The multiplication is done in long before the division, so the fraction is not
			// truncated to zero first. With 375 occupied out of 500 the bar shows 75. A size of
			// zero, as for a drive with no media, shows an empty bar.
			progressBar1.Value = (rozmiar == 0) ? 0 : (int)((100 * zajete) / rozmiar);
		}

		/// <summary>
		/// The DriveLetter determines letter of drive which disk parameters are displayed in the progressbar.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("Determines letter of drive which parameters are displayed.")]
		public char DriveLetter
		{
			get
			{
				// The setter already stores the letter in upper case, so this call only affects
				// the initial value.
				return char.ToUpper(literaDysku);
			}
			set
			{
				// The letter is normalised before the refresh so that every WMI path in the
				// control is built from the same form.
				literaDysku = char.ToUpper(value);
				// Setting the letter re-queries the disk at once, so assigning a letter with no
				// matching disk throws from the setter.
				UstawPozycjePaska();
			}
		}

		/// <summary>
		/// Refreshes the control and updates the disk parameters.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh ();
			
			// The base repaint runs first, and the disk figures are read again only after it.
			UstawPozycjePaska();
		}

		/// <summary>
		/// The DiskSize exposes disk size of drive determined by DriveLetter.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DiskSize exposes disk size of drive determined by DriveLetter.")]
		public long DiskSize
		{
			get
			{
				// This value is cached from the last refresh and is not re-read on each get.
				return rozmiar;
			}
		}

		/// <summary>
		/// The DiskFreeSpace exposes disk free space of drive determined by DriveLetter.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DiskFreeSpace exposes disk free space of drive determined by DriveLetter.")]
		public long DiskFreeSpace 
		{
			get
			{
				return wolne;
			}
		}

		/// <summary>
		/// The DiskOccupiedSpace exposes disk occupied space of drive determined by DriveLetter.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DiskOccupiedSpace exposes disk occupied space of drive determined by DriveLetter.")]
		public long DiskOccupiedSpace 
		{
			get
			{
				return zajete;
			}
		}

		/// <summary>
		/// The DriveVolumeName exposes drive volume name.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DriveVolumeName exposes drive volume name.")]
		public string DriveVolumeName
		{
			get
			{
				// Unlike the size properties, the string properties query WMI again on every read.
				// A null VolumeName, such as an unlabelled or empty drive, gives an empty string.
				using (ManagementObject disk = new ManagementObject("Win32_LogicalDisk='" + literaDysku + ":'"))
				{
					return (Convert.ToString(disk["VolumeName"]));
				}
			}
		}

		/// <summary>
		/// The DriveDescription exposes the drive type description.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DriveDescription exposes the drive type description.")]
		public string DriveDescription
		{
			get
			{
				using (ManagementObject disk = new ManagementObject("Win32_LogicalDisk='" + literaDysku + ":'"))
				{
					return (disk["Description"].ToString());
				}
			}
		}

		/// <summary>
		/// The DriveFileSystem exposes the drive file system name.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DriveFileSystem exposes the drive file system name.")]
		public string DriveFileSystem
		{
			get
			{
				// A drive with no media has no file system, which gives an empty string.
				using (ManagementObject disk = new ManagementObject("Win32_LogicalDisk='" + literaDysku + ":'"))
				{
					return (Convert.ToString(disk["FileSystem"]));
				}
			}
		}

		/// <summary>
		/// The DriveVolumeSerialNumber exposes the drive volume serial number.
		/// </summary>
		[CategoryAttribute("Drive Information"),
		DescriptionAttribute("The DriveVolumeSerialNumber exposes the drive volume serial number.")]
		public string DriveVolumeSerialNumber
		{
			get
			{
				// A drive with no media has no serial number, which gives an empty string.
				using (ManagementObject disk = new ManagementObject("Win32_LogicalDisk='" + literaDysku + ":'"))
				{
					return (Convert.ToString(disk["VolumeSerialNumber"]));
				}
			}
		}
	}
}
