// Stand-in for WMI's Win32_LogicalDisk on this machine: WMI is a Windows service, and Mono's
// System.Management does not implement it. Drive letters map to the roots that
// Directory.GetLogicalDrives() lists (C: the first, D: the next, and so on), and every read asks
// the file system again.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Management
{
	/// <summary>
	/// A logical disk named by an object path of the form Win32_LogicalDisk='X:'.
	/// </summary>
	public class ManagementObject : IDisposable
	{
		/// <summary>
		/// Drive letter taken from the object path.
		/// </summary>
		private char literaDysku;

		/// <summary>
		/// Class constructor. The drive is looked up only when a property is read.
		/// </summary>
		/// <param name="path">Object path such as Win32_LogicalDisk='C:'.</param>
		public ManagementObject(string path)
		{
			literaDysku = char.ToUpper(path[path.IndexOf('\'') + 1]);
		}

		/// <summary>
		/// Reads one property of the disk: Size, FreeSpace, VolumeName, FileSystem, Description or VolumeSerialNumber.
		/// </summary>
		public object this[string propertyName]
		{
			get
			{
				string[] korzenie = Directory.GetLogicalDrives();
				int indeks = literaDysku - 'C';
				// As WMI does for an object it cannot find, a letter with no root behind it throws.
				if (indeks < 0 || indeks >= korzenie.Length)
					throw new DriveNotFoundException("Not found: Win32_LogicalDisk='" + literaDysku + ":'");
				DriveInfo dysk = new DriveInfo(korzenie[indeks]);
				// As WMI does for a drive with no media, only the description is given, the rest is null.
				if (!dysk.IsReady && propertyName != "Description") return null;

				switch (propertyName)
				{
					case "Size": return (ulong)dysk.TotalSize;
					case "FreeSpace": return (ulong)dysk.TotalFreeSpace;
					case "VolumeName": return dysk.VolumeLabel;
					case "FileSystem": return dysk.DriveFormat;
					case "Description": return Opis(dysk.DriveType);
					case "VolumeSerialNumber": return NumerSeryjny(korzenie[indeks]);
				}
				throw new ArgumentException("Not found: " + propertyName, "propertyName");
			}
		}

		/// <summary>
		/// Releases the object; this stand-in holds nothing to release.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Describes the kind of drive in WMI's words.
		/// </summary>
		private static string Opis(DriveType rodzaj)
		{
			switch (rodzaj)
			{
				case DriveType.Removable: return "Removable Disk";
				case DriveType.Fixed: return "Local Fixed Disk";
				case DriveType.Network: return "Network Connection";
				case DriveType.CDRom: return "CD-ROM Disc";
				case DriveType.Ram: return "RAM Disk";
			}
			return "Unknown";
		}

		/// <summary>
		/// Gives the file system id of the root as 8 hex digits, both halves of statvfs' f_fsid folded together.
		/// </summary>
		private static string NumerSeryjny(string korzen)
		{
			// struct statvfs is eleven 64-bit fields and spare room on both x86-64 and Arm64; f_fsid is the ninth.
			ulong[] bufor = new ulong[16];
			if (statvfs(korzen, bufor) != 0) throw new IOException("statvfs failed for " + korzen);
			return ((uint)(bufor[8] ^ (bufor[8] >> 32))).ToString("X8");
		}

		[DllImport("libc", SetLastError = true)]
		private static extern int statvfs(string path, [Out] ulong[] buf);
	}
}
