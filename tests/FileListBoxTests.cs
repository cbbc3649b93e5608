/*
 * Builds a temporary folder with two subfolders, three files and one nested file, and points a
 * real FileListBox at it. The control's first child, a ListBox, is then driven through its
 * protected On... methods by reflection, and its rows are compared with what the control should
 * show. xUnit makes a fresh instance for each test, and Dispose removes the folder afterwards.
 * Tests that rely on the folder watcher pump messages with WaitFor until the expected row appears
 * or the wait runs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuariLix.Util.Tests
{
	/// <summary>
	/// A real FileListBox on a temporary folder, driven through its inner list.
	/// </summary>
	public class FileListBoxTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly FileListBox control;
		private readonly ListBox list;

		public FileListBoxTests()
		{
			// "b" is made before "a", so a sorted list cannot just be creation order.
			Directory.CreateDirectory(Path.Combine(folder, "b"));
			Directory.CreateDirectory(Path.Combine(folder, "a"));
			// The names are out of alphabetical order, and in.txt sits inside b for the
			// relative-path test.
			foreach (string name in new[] { "z.txt", "y.log", "x.txt", Path.Combine("b", "in.txt") })
				File.WriteAllText(Path.Combine(folder, name), name);
			control = new FileListBox();
			control.DirectoryPath = folder;
			// As on a shown form, the control has its window, so that the watcher's events reach it.
			control.CreateControl();
			// Every helper below assumes the inner list is the first child control.
			list = (ListBox)control.Controls[0];
		}

		public void Dispose()
		{
			control.Dispose();
			// The delete is recursive because subfolders and their files are still there.
			Directory.Delete(folder, true);
		}

		private string[] Rows()
		{
			return list.Items.Cast<string>().ToArray();
		}

		/// <summary>
		/// Raises one of the inner list's events as a person would, through its protected On... method.
		/// </summary>
		private void Raise(string method, EventArgs e)
		{
			// The overload is picked by the exact argument type, for example MouseEventArgs for
			// OnMouseDown. An exception thrown by a handler comes back wrapped in
			// TargetInvocationException.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
				.Invoke(list, new object[] { e });
		}

		private void Mouse(string method, MouseButtons button, int x, int y)
		{
			// Each call is one click with zero wheel delta.
			Raise(method, new MouseEventArgs(button, 1, x, y, 0));
		}

		private void Select(string row)
		{
			// A row that is not listed gives index -1, which clears the selection.
			list.SelectedIndex = list.Items.IndexOf(row);
		}

		private void DoubleClick(string row)
		{
			Select(row);
			Raise("OnDoubleClick", EventArgs.Empty);
		}

		private static bool WaitFor(Func<bool> condition)
		{
			// Each round processes queued window messages and then sleeps 100 ms. After at most 50
			// rounds, about five seconds, the condition is checked one last time.
			for (int i = 0; i < 50 && !condition(); i++) { Application.DoEvents(); Thread.Sleep(100); }
			return condition();
		}

		[Fact]
		public void DirectoryPathListsTheFolderInOrder()
		{
			int changes = 0;
			control.DirectoryPathChanged += (s, e) => changes++;
			// Setting the same folder again still counts as one change.
			control.DirectoryPath = folder;

			Assert.Equal(1, changes);
			// Rows run in this order: the parent row, folders in brackets, files, all
			// alphabetical, and then one row per root.
			Assert.Equal(new[] { "[..]", "[a]", "[b]", "x.txt", "y.log", "z.txt" }, Rows().Take(6));
			// Under Mono the roots are mount points with "/" first.
			Assert.Equal(Directory.GetLogicalDrives().Length, Rows().Length - 6);
			Assert.Equal("</>", Rows()[6]);
		}

		[Fact]
		public void DirectoryPathRules_RelativeCurrentAndMissing()
		{
			// The current directory is restored in finally, so a failed assert cannot leave it
			// changed.
			string current = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(folder);
			try
			{
				using (FileListBox fresh = new FileListBox())
				{
					// A new control starts on the current directory.
					Assert.Equal(folder, fresh.DirectoryPath);
					Assert.Contains("x.txt", ((ListBox)fresh.Controls[0]).Items.Cast<string>());
				}
				// A relative path is resolved against the current directory, so "b" opens the
				// subfolder.
				control.DirectoryPath = "b";
				Assert.Equal(new[] { "[..]", "in.txt" }, Rows().Take(2));
			}
			finally
			{
				Directory.SetCurrentDirectory(current);
			}

			control.DirectoryPath = folder;
			int changes = 0;
			control.DirectoryPathChanged += (s, e) => changes++;
			string[] before = Rows();
			// Assert.Throws needs the exact type Exception. After the failure, the event count,
			// the rows and the path must all be unchanged.
			Assert.Throws<Exception>(() => control.DirectoryPath = Path.Combine(folder, "missing"));
			Assert.Equal(0, changes);
			Assert.Equal(before, Rows());
			Assert.Equal(folder, control.DirectoryPath);
			// Refresh still runs after the failed change.
			control.Refresh();
		}

		[Fact]
		public void VisibilityAndFilterChooseTheRows()
		{
			control.DrivesVisible = false;
			// The filter applies only to files. y.log drops out, while folders and the parent row
			// stay.
			control.Filter = "*.txt";
			Assert.Equal(new[] { "[..]", "[a]", "[b]", "x.txt", "z.txt" }, Rows());
			control.DoubleDotVisible = false;
			Assert.Equal(new[] { "[a]", "[b]", "x.txt", "z.txt" }, Rows());
			control.DirectoriesVisible = false;
			Assert.Equal(new[] { "x.txt", "z.txt" }, Rows());
			control.FilesVisible = false;
			control.DrivesVisible = true;
			// With files, folders and the parent row all hidden, only the root rows remain.
			Assert.Equal(Directory.GetLogicalDrives().Length, Rows().Length);
		}

		[Fact]
		public void RowRules_NoParentAtRootAndRowsMapWithHiddenParts()
		{
			// A root has no parent, so no "[..]" row is shown.
			control.DirectoryPath = "/";
			Assert.NotEqual("[..]", Rows()[0]);

			control.DirectoryPath = folder;
			control.DirectoriesVisible = false;
			Select("x.txt");
			// With folder rows hidden, a row index must still resolve to the right file.
			Assert.Equal(Path.Combine(folder, "x.txt"), control.FileName);
			control.DirectoriesVisible = true;
			control.FilesVisible = false;
			// A root row's FileName is the root path itself.
			Select("</>");
			Assert.Equal("/", control.FileName);
		}

		[Fact]
		public void DoubleClickMovesBetweenFoldersAndTheWatcherFollows()
		{
			int changes = 0;
			control.DirectoryPathChanged += (s, e) => changes++;
			// Double-clicking a folder row opens that folder.
			DoubleClick("[a]");
			Assert.Equal(Path.Combine(folder, "a"), control.DirectoryPath);
			Assert.DoesNotContain("x.txt", Rows());
			File.WriteAllText(Path.Combine(folder, "a", "w.txt"), "");
			// The watcher must follow the new folder, or w.txt would never appear.
			Assert.True(WaitFor(() => list.Items.Contains("w.txt")));

			DoubleClick("[..]");
			Assert.Equal(folder, control.DirectoryPath);
			DoubleClick("</>");
			Assert.Equal("/", control.DirectoryPath);
			// Three changes are counted: into a, back to the parent, and to the root.
			Assert.Equal(3, changes);
		}

		[Fact]
		public void DoubleClickOnAFileRaisesFileDoubleClicked()
		{
			List<string> files = new List<string>();
			control.FileDoubleClicked += (s, e, name) => files.Add(name);
			DoubleClick("y.log");
			// The handler gets the full path, not the row text.
			Assert.Equal(new[] { Path.Combine(folder, "y.log") }, files);
		}

		[Fact]
		public void DoubleClickRules_ChangeNotAllowedAndDeletedFile()
		{
			List<string> files = new List<string>();
			control.FileDoubleClicked += (s, e, name) => files.Add(name);
			control.DirectoryChangeAllowed = false;
			// While folder changes are not allowed, double-clicking a folder row leaves the path
			// as it was.
			DoubleClick("[a]");
			Assert.Equal(folder, control.DirectoryPath);

			control.DirectoryWatchingEnabled = false;
			File.Delete(Path.Combine(folder, "x.txt"));
			// With watching off, the deleted file's row stays listed. Double-clicking it must
			// raise nothing.
			DoubleClick("x.txt");
			Assert.Empty(files);
		}

		[Fact]
		public void FileNameFollowsTheSelection()
		{
			int selected = 0, clicks = 0;
			control.SelectedFileChanged += (s, e) => selected++;
			control.Click += (s, e) => clicks++;
			// Before any selection, FileName is the empty string.
			Assert.Equal("", control.FileName);

			Select("[b]");
			Assert.Equal(Path.Combine(folder, "b"), control.FileName);
			Select("[..]");
			// The parent row resolves to the parent folder's path.
			Assert.Equal(Path.GetDirectoryName(folder), control.FileName);
			Select("z.txt");
			Assert.Equal(Path.Combine(folder, "z.txt"), control.FileName);
			Select("</>");
			Assert.Equal("/", control.FileName);
			Assert.Equal(4, selected);
			// Each of the four selections raises both SelectedFileChanged and the control's Click.
			Assert.Equal(4, clicks);

			control.SelectionMode = SelectionMode.MultiExtended;
			// SelectionMode is handed on to the inner list.
			Assert.Equal(SelectionMode.MultiExtended, list.SelectionMode);
		}

		[Fact]
		public void TheWatcherKeepsTheListCurrent()
		{
			// The list is rebuilt on the control's own thread, never on the watcher's.
			int thread = Thread.CurrentThread.ManagedThreadId, other = 0;
			// This counts repaints of the list that happen on any thread other than the test's.
			list.Invalidated += (s, e) => other += Thread.CurrentThread.ManagedThreadId == thread ? 0 : 1;
			File.WriteAllText(Path.Combine(folder, "new.txt"), "");
			Assert.True(WaitFor(() => list.Items.Contains("new.txt")));
			Assert.Equal(0, other);
			Directory.Move(Path.Combine(folder, "a"), Path.Combine(folder, "c"));
			// A renamed folder must show up under its new name, and the old row must be gone.
			Assert.True(WaitFor(() => list.Items.Contains("[c]") && !list.Items.Contains("[a]")));
			File.Delete(Path.Combine(folder, "new.txt"));
			Assert.True(WaitFor(() => !list.Items.Contains("new.txt")));
		}

		[Fact]
		public void WatchingRules_OffMissesChangesOnAndRefreshReadAgain()
		{
			control.DirectoryWatchingEnabled = false;
			File.WriteAllText(Path.Combine(folder, "off.txt"), "");
			// The sleep and message pump give any queued change a chance to arrive, so its absence
			// means something.
			Thread.Sleep(1000);
			Application.DoEvents();
			Assert.DoesNotContain("off.txt", Rows());
			control.DirectoryWatchingEnabled = true;
			// Turning watching back on reads the folder at once, with no wait.
			Assert.Contains("off.txt", Rows());

			control.DirectoryWatchingEnabled = false;
			File.WriteAllText(Path.Combine(folder, "refresh.txt"), "");
			// Refresh reads the folder again even while watching is off.
			control.Refresh();
			Assert.Contains("refresh.txt", Rows());
		}

		[Fact]
		public void DraggingRaisesMouseDragThenStartDrag()
		{
			int drags = 0;
			string started = null;
			control.MouseDrag += (s, e) => drags++;
			// Pressing on the row of x.txt selects it, as it does for a person; the list finds the
			// row through its window.
			System.Drawing.Rectangle row = list.GetItemRectangle(list.Items.IndexOf("x.txt"));
			// This point lies inside the x.txt row, so the press lands on that row.
			int x = row.X + 10, y = row.Y + 5;
			Mouse("OnMouseDown", MouseButtons.Left, x, y);
			// A move of (3,4) from the press is too short to count as a drag. The move to (30,30)
			// then counts once.
			Mouse("OnMouseMove", MouseButtons.Left, x + 3, y + 4);
			Mouse("OnMouseMove", MouseButtons.Left, x + 30, y + 30);
			Assert.Equal(1, drags);

			// The handler throws so that the test stops before DoDragDrop, which under Mono waits
			// for a real mouse release.
			control.StartDragAutomatically = true;
			control.StartDrag += (s, e, name) => { started = name; throw new OperationCanceledException(); };
			Mouse("OnMouseDown", MouseButtons.Left, x, y);
			// The handler's exception reaches the test wrapped by reflection's Invoke.
			Assert.Throws<TargetInvocationException>(() => Mouse("OnMouseMove", MouseButtons.Left, x, y + 5));
			Assert.Equal(Path.Combine(folder, "x.txt"), started);
			// A move of 5 pixels down raised both MouseDrag and StartDrag with the pressed row's
			// full path.
			Assert.Equal(2, drags);
		}

		[Fact]
		public void DragRules_ShortMoveReleaseAndOtherButtonStartNothing()
		{
			int drags = 0;
			control.MouseDrag += (s, e) => drags++;
			Mouse("OnMouseDown", MouseButtons.Left, 10, 10);
			Mouse("OnMouseMove", MouseButtons.Left, 13, 13);
			// A (3,3) move stays below the drag distance.
			Assert.Equal(0, drags);
			Mouse("OnMouseUp", MouseButtons.Left, 13, 13);
			// After the button is released, a move with no button held starts nothing.
			Mouse("OnMouseMove", MouseButtons.None, 40, 40);
			Assert.Equal(0, drags);
			Mouse("OnMouseDown", MouseButtons.Right, 10, 10);
			// Dragging with the right button never counts.
			Mouse("OnMouseMove", MouseButtons.Right, 40, 40);
			Assert.Equal(0, drags);
		}

		[Fact]
		public void InnerListEventsReachTheControl()
		{
			List<string> seen = new List<string>();
			control.MouseDown += (s, e) => seen.Add("MouseDown");
			control.MouseUp += (s, e) => seen.Add("MouseUp");
			control.MouseMove += (s, e) => seen.Add("MouseMove");
			control.MouseEnter += (s, e) => seen.Add("MouseEnter");
			control.MouseHover += (s, e) => seen.Add("MouseHover");
			control.MouseLeave += (s, e) => seen.Add("MouseLeave");
			control.KeyDown += (s, e) => seen.Add("KeyDown");
			control.KeyPress += (s, e) => seen.Add("KeyPress");
			control.KeyUp += (s, e) => seen.Add("KeyUp");
			control.DoubleClick += (s, e) => seen.Add("DoubleClick");

			Mouse("OnMouseDown", MouseButtons.Left, 1, 1);
			Mouse("OnMouseUp", MouseButtons.Left, 1, 1);
			Mouse("OnMouseMove", MouseButtons.None, 1, 1);
			foreach (string name in new[] { "OnMouseEnter", "OnMouseHover", "OnMouseLeave", "OnDoubleClick" })
				Raise(name, EventArgs.Empty);
			Raise("OnKeyDown", new KeyEventArgs(Keys.A));
			Raise("OnKeyPress", new KeyPressEventArgs('a'));
			Raise("OnKeyUp", new KeyEventArgs(Keys.A));

			// Each inner event must reach the control exactly once, in the order it was raised.
			Assert.Equal(new[] { "MouseDown", "MouseUp", "MouseMove", "MouseEnter", "MouseHover", "MouseLeave", "DoubleClick", "KeyDown", "KeyPress", "KeyUp" }, seen);
		}
	}
}
