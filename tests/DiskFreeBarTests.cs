/*
 * Checks a DiskFreeBar against DriveInfo for the first logical root, which these tests treat as
 * drive C.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace QuariLix.Util.Tests
{
	/// <summary>
	/// A real DiskFreeBar on drive C, which is the first root of this machine.
	/// </summary>
	public class DiskFreeBarTests
	{
		private readonly DiskFreeBar bar = new DiskFreeBar();

		[Fact]
		public void TheBarShowsTheDrivesUse()
		{
			// A lowercase letter is accepted and read back in uppercase.
			bar.DriveLetter = 'c';
			Assert.Equal('C', bar.DriveLetter);
			Assert.Equal(new DriveInfo(Directory.GetLogicalDrives()[0]).TotalSize, bar.DiskSize);
			Assert.Equal(bar.DiskSize - bar.DiskFreeSpace, bar.DiskOccupiedSpace);
			bar.Refresh();
			// Refresh runs before the inner progress bar is read. Its value is expected to be the
			// occupied share as a whole percentage, cut toward zero: 37.5 GB used of 100 GB gives
			// 37.
			Assert.Equal((int)(100 * bar.DiskOccupiedSpace / bar.DiskSize), ((ProgressBar)bar.Controls[0]).Value);
		}

		[Fact]
		public void DriveLetterWithNoDriveThrowsFromTheSetter()
		{
			// This is the first letter with no root behind it. With three roots, 'C' + 3 is 'F'.
			char past = (char)('C' + Directory.GetLogicalDrives().Length);
			Assert.ThrowsAny<Exception>(() => bar.DriveLetter = past);
		}

		[Fact]
		public void TheDriveIsDescribed()
		{
			Assert.NotEmpty(bar.DriveVolumeName);
			Assert.NotEmpty(bar.DriveDescription);
			Assert.Equal(new DriveInfo(Directory.GetLogicalDrives()[0]).DriveFormat, bar.DriveFileSystem);
			Assert.Matches("^[0-9A-F]{8}$", bar.DriveVolumeSerialNumber);
		}

		[Fact]
		public void GetDiskInfoGivesOneFigure()
		{
			// The static lookup takes a letter and a property name and must give the same figure
			// as DiskSize.
			Assert.Equal(bar.DiskSize, DiskFreeBar.GetDiskInfo('C', "Size"));
		}
	}
}
