using System;
using System.Windows.Forms;

namespace QuariLix.Util.Example
{
	/// <summary>
	/// A form that holds a FileListBox and a DiskFreeBar and writes their events to standard output.
	/// </summary>
	public class ExampleForm : System.Windows.Forms.Form
	{
		private QuariLix.Util.FileListBox fileListBox1;
		private QuariLix.Util.DiskFreeBar diskFreeBar1;

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="args">The folder to show and the drive letter for the bar, both optional.</param>
		public ExampleForm(string[] args)
		{
			InitializeComponent();

			if (args.Length > 0) fileListBox1.DirectoryPath = args[0];
			if (args.Length > 1) diskFreeBar1.DriveLetter = args[1][0];
			Console.WriteLine("DiskFreeBar DriveLetter=" + diskFreeBar1.DriveLetter + " DiskSize=" + diskFreeBar1.DiskSize
				+ " DiskFreeSpace=" + diskFreeBar1.DiskFreeSpace + " DiskOccupiedSpace=" + diskFreeBar1.DiskOccupiedSpace
				+ " DriveVolumeName=" + diskFreeBar1.DriveVolumeName + " DriveDescription=" + diskFreeBar1.DriveDescription
				+ " DriveFileSystem=" + diskFreeBar1.DriveFileSystem + " DriveVolumeSerialNumber=" + diskFreeBar1.DriveVolumeSerialNumber);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.fileListBox1 = new QuariLix.Util.FileListBox();
			this.diskFreeBar1 = new QuariLix.Util.DiskFreeBar();
			this.SuspendLayout();
			// 
			// fileListBox1
			// 
			this.fileListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileListBox1.Name = "fileListBox1";
			this.fileListBox1.StartDragAutomatically = true;
			this.fileListBox1.TabIndex = 0;
			this.fileListBox1.SelectedFileChanged += new QuariLix.Util.FileListBox.SelectedFileChangedEventHandler(this.fileListBox1_SelectedFileChanged);
			this.fileListBox1.DirectoryPathChanged += new QuariLix.Util.FileListBox.SelectedFileChangedEventHandler(this.fileListBox1_DirectoryPathChanged);
			this.fileListBox1.FileDoubleClicked += new QuariLix.Util.FileListBox.FileDoubleClickedEventHandler(this.fileListBox1_FileDoubleClicked);
			this.fileListBox1.MouseDrag += new System.Windows.Forms.MouseEventHandler(this.fileListBox1_MouseDrag);
			this.fileListBox1.StartDrag += new QuariLix.Util.FileListBox.FileDoubleClickedEventHandler(this.fileListBox1_StartDrag);
			// 
			// diskFreeBar1
			// 
			this.diskFreeBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.diskFreeBar1.Name = "diskFreeBar1";
			this.diskFreeBar1.Size = new System.Drawing.Size(320, 24);
			this.diskFreeBar1.TabIndex = 1;
			// 
			// ExampleForm
			// 
			this.ClientSize = new System.Drawing.Size(320, 360);
			this.Controls.Add(this.fileListBox1);
			this.Controls.Add(this.diskFreeBar1);
			this.Name = "ExampleForm";
			this.Text = "FileListBox and DiskFreeBar";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Writes the selected row's full path.
		/// </summary>
		private void fileListBox1_SelectedFileChanged(object sender, System.EventArgs e)
		{
			Console.WriteLine("SelectedFileChanged " + fileListBox1.FileName);
		}

		/// <summary>
		/// Writes the folder now shown.
		/// </summary>
		private void fileListBox1_DirectoryPathChanged(object sender, System.EventArgs e)
		{
			Console.WriteLine("DirectoryPathChanged " + fileListBox1.DirectoryPath);
		}

		/// <summary>
		/// Writes the file that was double-clicked.
		/// </summary>
		private void fileListBox1_FileDoubleClicked(object sender, System.EventArgs e, string fileName)
		{
			Console.WriteLine("FileDoubleClicked " + fileName);
		}

		/// <summary>
		/// Writes where the mouse was dragged to.
		/// </summary>
		private void fileListBox1_MouseDrag(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Console.WriteLine("MouseDrag " + e.X + "," + e.Y);
		}

		/// <summary>
		/// Writes the file that is being dragged.
		/// </summary>
		private void fileListBox1_StartDrag(object sender, System.EventArgs e, string fileName)
		{
			Console.WriteLine("StartDrag " + fileName);
		}

		/// <summary>
		/// The main entry point: the first argument is the folder, the second the drive letter.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new ExampleForm(args));
		}
	}
}
