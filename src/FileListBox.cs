using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuariLix.Util
{
	/// <summary>
	/// Summary description for FileListBox.
	/// </summary>
	public partial class FileListBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Delegate type for the event handler method encapsulated by the SelectedFileChanged event.
		/// </summary>
		public delegate void SelectedFileChangedEventHandler(object sender, EventArgs e);
		/// <summary>
		/// Delegate type for the event handler method encapsulated by the FileDoubleClicked event.
		/// </summary>
		public delegate void FileDoubleClickedEventHandler(object sender, EventArgs e, string fileName);

		private System.Windows.Forms.ListBox listBox1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Private field keeping list of subdirectories.
		/// </summary>
		private string[] listaKatalogow = null;
		/// <summary>
		/// Private field keeping list of files.
		/// </summary>
		private string[] listaPlikow = null;
		/// <summary>
		/// Private field keeping list of drives.
		/// </summary>
		private string[] listaDyskow = null;
		/// <summary>
		/// Private variable stating if the parent directory symbol is displayed in the list.
		/// </summary>
		private bool pokazujDwieKropki = true;
		/// <summary>
		/// Private variable keeping reference to FileSystemWatcher responsible for updating file list. 
		/// </summary>
		private System.IO.FileSystemWatcher wartownik = null;
		/// <summary>
		/// Private field backing up DirectoryPath property.
		/// </summary>
		private string sciezkaKatalogu = null;
		/// <summary>
		/// Private field backing up DirectoriesVisible property.
		/// </summary>
		private bool uwzglednijKatalogi = true;
		/// <summary>
		/// Private field backing up FilesVisible property.
		/// </summary>
		private bool uwzglednijPliki = true;
		/// <summary>
		/// Private field backing up DrivesVisible property.
		/// </summary>
		private bool uwzglednijDyski = true;
		/// <summary>
		/// Private field backing up DoubleDotVisible property.
		/// </summary>
		private bool uwzglednijKatalogNadrzedny = true;
		/// <summary>
		/// Private field backing up Filter property.
		/// </summary>
		private string filtr = null;
		/// <summary>
		/// Private field backing up DirectoryChangeAllowed property.
		/// </summary>
		private bool mozliweZmienianieKatalogow = true;
		/// <summary>
		/// Private field backing up StartDragAutomatically property.
		/// </summary>
		private bool startDragAutomatically = false;
		/// <summary>
		/// Private field backing up DragDistance property.
		/// </summary>
		private int dragDistance = 5;
		/// <summary>
		/// Private field storing information about mouse position when button down.
		/// </summary>
		private System.Drawing.Point mouseClickedPos;
		/// <summary>
		/// Private field indicating if the mouse was clicked and not released yet.
		/// </summary>
		private bool mouseClicked = false;

		/// <summary>
		/// Class constructor.
		/// </summary>
		public FileListBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The constructor lists the process's current directory, because no path has been set
			// yet.
			PobierzZawartoscKatalogu();
			// The watcher is created after the first listing, so that sciezkaKatalogu already
			// holds a non-null path to watch.
			UstawWartownika();
		}

		/// <summary>
		/// Gets list of files and folders then provides them to the listbox.
		/// </summary>
		private void PobierzZawartoscKatalogu()
		{
			// A null path falls back to the current directory, so the list is never built from a
			// null path.
			if (sciezkaKatalogu == null) sciezkaKatalogu = Directory.GetCurrentDirectory();
			// A missing directory throws before the list is cleared, so the previous contents stay
			// visible when a bad path is assigned.
			if (! Directory.Exists(sciezkaKatalogu)) throw ( new Exception ("Katalog " + sciezkaKatalogu + " nie istnieje!"));

			// The parent entry "[..]" is suppressed at a drive root, where the path equals its own
			// root. The DoubleDotVisible setting can also hide it elsewhere.
			pokazujDwieKropki = (sciezkaKatalogu != Path.GetPathRoot(sciezkaKatalogu) && uwzglednijKatalogNadrzedny);
			
			// Czyszcze cala zawartosc listy
			listBox1.Items.Clear();

			// Jesli chcemy wyswietlic katalogi
			if (uwzglednijKatalogi)
			{
				// Jesli trzeba wyswietlic katalog nadrzedny i nie jestesmy w katalogu glownym
				if (pokazujDwieKropki) listBox1.Items.Add("[..]");

				// Pobieram liste katalogow
				listaKatalogow = Directory.GetDirectories (sciezkaKatalogu);
				// Sortuje je
				Array.Sort (listaKatalogow);

				// Wyswietlam je
				foreach (string nazwaKatalogu in listaKatalogow)
					listBox1.Items.Add ("[" + Path.GetFileName (nazwaKatalogu) + "]");
			}

			// Files always follow directories in the list. The index arithmetic in the
			// double-click handler and in FileName depends on this order: "[..]", then
			// directories, then files, then drives.
			if (uwzglednijPliki)
			{
				// Pobieram liste plikow
				listaPlikow = Directory.GetFiles (sciezkaKatalogu);
				// The unfiltered listing above is replaced entirely when a filter is set. An empty
				// filter string is still passed on to GetFiles as the pattern.
				if (filtr != null) listaPlikow = Directory.GetFiles (sciezkaKatalogu, filtr);
				// Sortuje je
				Array.Sort (listaPlikow);

				// Wyswietlam je
				foreach (string nazwaPliku in listaPlikow)
					listBox1.Items.Add (Path.GetFileName (nazwaPliku));
			}

			// Drive roots such as "C:\" are shown as "<C:>", using at most their first two
			// characters, so a one-character root such as "/" shows whole. The full root is kept
			// in listaDyskow so that it can be navigated to.
			if (uwzglednijDyski)
			{
				// Pobieram listy dyskow
				listaDyskow = Directory.GetLogicalDrives();
	
				// Wyswietlam je
				foreach (string nazwaDysku in listaDyskow)
					listBox1.Items.Add ("<" + nazwaDysku.Substring(0, Math.Min(2, nazwaDysku.Length)) + ">");
			}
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
				// The watcher goes with the control, so that its events stop coming.
				if(wartownik != null)
				{
					wartownik.Dispose();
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
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox1.ItemHeight = 16;
			this.listBox1.Location = new System.Drawing.Point(0, 0);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(150, 148);
			this.listBox1.TabIndex = 0;
			this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
			this.listBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseDown);
			this.listBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listBox1_KeyPress);
			this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
			this.listBox1.MouseHover += new System.EventHandler(this.listBox1_MouseHover);
			this.listBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyUp);
			this.listBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseUp);
			this.listBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseMove);
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			this.listBox1.MouseEnter += new System.EventHandler(this.listBox1_MouseEnter);
			this.listBox1.MouseLeave += new System.EventHandler(this.listBox1_MouseLeave);
			// 
			// FileListBox
			// 
			this.Controls.Add(this.listBox1);
			this.Name = "FileListBox";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Occurs when the user double clicks FileListBox.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		private void listBox1_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick (e);

			int i = 0;
			// The offset i accounts for the "[..]" row, which exists only when directories are
			// shown and the folder is not a root.
			if (pokazujDwieKropki && uwzglednijKatalogi) i = 1;
			// Obliczam indeks w tablicy list (odliczajac je dodatkowe elementy)
			int indeks = listBox1.SelectedIndex - i;
			int iloscKatalogow = 0;
			// When directories or files are hidden, their counts stay zero, so the stale arrays
			// from an earlier listing are never indexed.
			if (uwzglednijKatalogi) iloscKatalogow = listaKatalogow.Length;
			// Musze dodac ilosc katalogow, bo pliki na liscie sa po katalogach
			int iloscPlikow = iloscKatalogow;
			// iloscPlikow is a running end index: it marks where the file rows end, not how many
			// files there are. For example, with 3 directories and 4 files, the files occupy
			// indices 3 to 6 and the drives start at 7.
			if (uwzglednijPliki) iloscPlikow += listaPlikow.Length;

			// When nothing is selected, SelectedIndex is -1. That gives indeks -1 or -2, which
			// matches none of the ranges below unless the "[..]" row is present.
			string sciezkaZnaleziona = null;

			// Jesli wybrano katalog
			if (indeks == - 1 && i == 1)
				sciezkaZnaleziona = sciezkaKatalogu + "\\..";
			// Indices at or above iloscPlikow fall into the drive rows. This is reached only when
			// drives are shown, because with drives hidden no row exists past the files.
			if (indeks >= 0 && indeks < iloscKatalogow)
				sciezkaZnaleziona = listaKatalogow[indeks];

			if (indeks >= iloscPlikow)
				sciezkaZnaleziona = listaDyskow[indeks - iloscPlikow];

			// Jesli zostal znaleziony katalog ktory istnieje to zmieniam katalog na nowy
			if (sciezkaZnaleziona != null && Directory.Exists (sciezkaZnaleziona) && mozliweZmienianieKatalogow)
			{
				// GetFullPath collapses the trailing "\.." into the real parent, so the stored
				// path stays canonical and the root check for "[..]" keeps working.
				sciezkaKatalogu = Path.GetFullPath (sciezkaZnaleziona);
				PobierzZawartoscKatalogu();

				// The event fires after the list is rebuilt, so handlers see the new contents.
				this.OnDirectoryPathChanged(this, e);

				// Ustawiam wartownika na nowy katalog
				wartownik.Path = sciezkaKatalogu;
			}


			// Tutaj sprawdzam czy jest to odpowiedni plik
			string plik = null;
			// The file lookup runs after any directory change has already rebuilt the arrays. It
			// is reached only when the index fell in the file range of the old listing.
			if (indeks >= iloscKatalogow && indeks < iloscPlikow)
			{
				plik = listaPlikow[indeks - iloscKatalogow];
			}

			// Jesli zostal znaleziony plik to wywoluje zdarzenie FileDoubleClicked
			if (plik != null)
			{
				// The file is checked again because it may have been removed since the list was
				// built. Files that are gone raise no event.
				if (File.Exists (plik))
				{					
					this.OnFileDoubleClicked(this, e, Path.GetFullPath (plik));
				}
			}
		}

		/// <summary>
		/// The DirectoryPath determines relative or absolute path of directory visible at component.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The DirectoryPath determines relative or absolute path of directory visible at component.")]
		public string DirectoryPath
		{
			get
			{
				return sciezkaKatalogu;
			}
			set
			{
				// A nonexistent path throws before it is stored, so the path, the list, the event and
				// the watcher all stay as they were.
				if (value != null && ! Directory.Exists(value)) throw ( new Exception ("Katalog " + value + " nie istnieje!"));
				// Assigning null here makes the refresh fall back to the current directory.
				sciezkaKatalogu = value;
				// The listing runs before the watcher is moved.
				PobierzZawartoscKatalogu();
				
				// Zas wywoluje zdarzenie informujace o zmianie katalogu
				OnDirectoryPathChanged (this, new EventArgs());

				// Ustawiam wartownika na nowy katalog
				wartownik.Path = sciezkaKatalogu;
			}
		}

		/// <summary>
		/// The Filter determines the mask of files in the list.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The Filter determines the mask of files in the list.")]
		public string Filter
		{
			get
			{
				return filtr;
			}
			set
			{
				filtr = value;
				// Changing the filter re-reads the directory immediately.
				PobierzZawartoscKatalogu();
			}
		}

		/// <summary>
		/// The DoubleDotVisible determines if symbol of upper directory should be displayed.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The DoubleDotVisible determines if symbol of upper directory should be displayed.")]
		public bool DoubleDotVisible
		{
			get
			{
				return uwzglednijKatalogNadrzedny;
			}
			set
			{
				uwzglednijKatalogNadrzedny = value;
				PobierzZawartoscKatalogu();
			}
		}

		/// <summary>
		/// The DirectoriesVisible determines if list of directories should be displayed.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The DirectoriesVisible determines if list of directories should be displayed.")]
		public bool DirectoriesVisible
		{
			get
			{
				return uwzglednijKatalogi;
			}
			set
			{
				uwzglednijKatalogi = value;
				PobierzZawartoscKatalogu();
			}
		}

		/// <summary>
		/// The FilesVisible determines if list of files should be displayed.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The FilesVisible determines if list of files should be displayed.")]
		public bool FilesVisible
		{
			get
			{
				return uwzglednijPliki;
			}
			set
			{
				uwzglednijPliki = value;
				PobierzZawartoscKatalogu();
			}
		}

		/// <summary>
		/// The DrivesVisible determines if list of drives should be displayed.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The DrivesVisible determines if list of drives should be displayed.")]
		public bool DrivesVisible
		{
			get
			{
				return uwzglednijDyski;
			}
			set
			{
				uwzglednijDyski = value;
				PobierzZawartoscKatalogu();
			}
		}

		/// <summary>
		/// The DirectoryChangeAllowed determines if user can change current directory by double-clicking on directory in the list.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The DirectoryChangeAllowed determines if user can change current directory by double-clicking on directory in the list.")]
		public bool DirectoryChangeAllowed
		{
			get
			{
				return mozliweZmienianieKatalogow;
			}
			set
			{
				mozliweZmienianieKatalogow = value;
			}
		}

		/// <summary>
		/// The FileName expose the full path and filename to selected item.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The FileName expose the full path and filename to selected item.")]
		public string FileName
		{
			get
			{
				int i = 0;
				if (pokazujDwieKropki && uwzglednijKatalogi) i = 1;
				// Obliczam indeks w tablicy list (odliczajac je dodatkowe elementy)
				int indeks = listBox1.SelectedIndex - i;
				int iloscKatalogow = 0;
				// The same row-to-array mapping as in the double-click handler is used, so the two
				// must change together.
				if (uwzglednijKatalogi) iloscKatalogow = listaKatalogow.Length;
				// Musze dodac ilosc katalogow, bo pliki na liscie sa po katalogach
				int iloscPlikow = iloscKatalogow;
				if (uwzglednijPliki) iloscPlikow += listaPlikow.Length;

				string sciezkaZnaleziona = null;

				// Jesli wybrano katalog
				if (indeks == - 1 && i == 1)
					sciezkaZnaleziona = sciezkaKatalogu + "\\..";
				if (indeks >= 0 && indeks < iloscKatalogow)
					sciezkaZnaleziona = listaKatalogow[indeks];
				// w przeciwnym wypadku, jesli wybrano plik
				if (indeks >= iloscKatalogow && indeks < iloscPlikow)
					sciezkaZnaleziona = listaPlikow[indeks - iloscKatalogow];

				// This branch is taken only when drives are shown. Otherwise no row can reach this
				// index, for the reason given above.
				if (indeks >= iloscPlikow)
					sciezkaZnaleziona = listaDyskow[indeks - iloscPlikow];

				// When nothing matches, such as no selection, this returns an empty string, never
				// null.
				if (sciezkaZnaleziona == null) return "";
				// Relative entries and "[..]" resolve to absolute paths. A drive row gives its
				// root, such as "C:\".
				return Path.GetFullPath (sciezkaZnaleziona);
			}
		}

		/// <summary>
		/// The DirectoryWatchingEnabled determines if files and subdirectories list is automatically uptadated.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("The DirectoryWatchingEnabled determines if files and subdirectories list is automatically uptadated.")]
		public bool DirectoryWatchingEnabled
		{
			get
			{
				return wartownik.EnableRaisingEvents;
			}
			set
			{
				wartownik.EnableRaisingEvents = value;
				// When watching is turned back on, the list is re-read, because changes made while
				// events were off were missed.
				if (wartownik.EnableRaisingEvents == true)
					PobierzZawartoscKatalogu();
			}
		}

		/// <summary>
		/// Occurs when the user changes the selection, either by clicking or using the keyboard.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by events.</param>
		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A selection change is surfaced as the control's own Click event as well as
			// SelectedFileChanged.
			this.OnClick (e);
			OnSelectedFileChanged (sender, e);
		}

		/// <summary>
		/// Occures when file selectecion is changed.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("Occures when file selectecion is changed.")]
		public event SelectedFileChangedEventHandler SelectedFileChanged;

		/// <summary>
		/// Vritual method raising the SelectedFileChanged event. 
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">EventArgs passed along by event.</param>
		protected virtual void OnSelectedFileChanged(object sender, System.EventArgs e) 
		{
			// If there are subscribers, raise the event
			if(this.SelectedFileChanged != null) 
				SelectedFileChanged(this, e);
		}

		/// <summary>
		/// Occures when directory presented in component is changed.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("Occures when directory presented in component is changed.")]
		public event SelectedFileChangedEventHandler DirectoryPathChanged;
		/// <summary>
		/// Vritual method raising the DirectoryPathChanged event.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		protected virtual void OnDirectoryPathChanged(object sender, System.EventArgs e) 
		{
			// If there are subscribers, raise the event
			if(this.DirectoryPathChanged != null) 
				DirectoryPathChanged(this, e);
		}

		/// <summary>
		/// Occures when one of the files in the list is double clicked.
		/// </summary>
		[CategoryAttribute("Directory"),
		DescriptionAttribute("Occures when one of the files in the list is double clicked.")]
		public event FileDoubleClickedEventHandler FileDoubleClicked;
		/// <summary>
		/// Vritual method raising the FileDoubleClicked event.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		/// <param name="fileName">Path and filename to file.</param>
		protected virtual void OnFileDoubleClicked(object sender, System.EventArgs e, string fileName) 
		{
			// If there are subscribers, raise the event
			if(this.FileDoubleClicked != null) 
				FileDoubleClicked(this, e, fileName);
		}

		/// <summary>
		/// Updates the list of files in the listbox.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			PobierzZawartoscKatalogu();
		}

		private void UstawWartownika()
		{
			// This guard keeps the watcher created only once. Later path changes retarget it
			// through its Path property instead.
			if (wartownik != null) return;
			// Only name changes of files and directories are watched, so edits to file contents do
			// not refresh the list.
			wartownik = new System.IO.FileSystemWatcher (sciezkaKatalogu);
			// Ustawiam to na co wartownik ma reagowac
			wartownik.NotifyFilter = System.IO.NotifyFilters.DirectoryName | System.IO.NotifyFilters.FileName;

			// Dodaje wszystkie procedury obslugi zdarzen
			wartownik.Changed += new System.IO.FileSystemEventHandler(this.PrzyZmianie);
			wartownik.Created += new System.IO.FileSystemEventHandler(this.PrzyZmianie);
			wartownik.Deleted += new System.IO.FileSystemEventHandler(this.PrzyZmianie);
			wartownik.Renamed += new System.IO.RenamedEventHandler(this.PrzyZmianie_Renamed);
			
			// Watcher events are handed to the control's thread, where the list is rebuilt, rather
			// than run on a thread-pool thread.
			wartownik.SynchronizingObject = this;
			// Watching is enabled from construction onward.
			wartownik.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Occures when contents of selected directory has been changed.
		/// </summary>
		/// <param name="obiektZrodlowy">Object sending event.</param>
		/// <param name="e">FileSystemEventArgs passed along by event.</param>
		private void  PrzyZmianie(object obiektZrodlowy, System.IO.FileSystemEventArgs e)
		{
			// Odswiezam liste plikow
			PobierzZawartoscKatalogu();
		}

		/// <summary>
		/// Occures when contents of selected directory has been changed.
		/// </summary>
		/// <param name="obiektZrodlowy">Object sending event.</param>
		/// <param name="e">RenamedEventArgs passed along by event.</param>
		private void  PrzyZmianie_Renamed(object obiektZrodlowy, System.IO.RenamedEventArgs e)
		{
			// Odswiezam liste plikow
			PobierzZawartoscKatalogu();
		}

		/// <summary>
		/// Occures when mouse pointer moves over listbox.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		private void listBox1_MouseEnter(object sender, System.EventArgs e)
		{
			this.OnMouseEnter (e);
		}

		/// <summary>
		/// Occures when mouse pointer hover over listbox.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		private void listBox1_MouseHover(object sender, System.EventArgs e)
		{
			this.OnMouseHover (e);
		}

		/// <summary>
		/// Occures when mouse pointer leaves listbox area.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		private void listBox1_MouseLeave(object sender, System.EventArgs e)
		{
			this.OnMouseLeave (e);
		}
		
		/// <summary>
		/// Occures when key is pressed down.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">KeyEventArgs passed along by event.</param>
		private void listBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyDown (e);
		}

		/// <summary>
		/// Occures when key has been pressed.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">KeyPressEventArgs passed along by event.</param>
		private void listBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			this.OnKeyPress (e);
		}
		
		/// <summary>
		/// Occures when key is released.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">KeyEventArgs passed along by event.</param>
		private void listBox1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyUp (e);
		}

		/// <summary>
		/// The SelectionMode property indicates if the listbox is to be single-select, multi-select, or unselectable.
		/// </summary>
		[CategoryAttribute("Behavior"),
		DescriptionAttribute("Indicates if the list box is to be single-select, multi-select, or unselectable.")]
		public System.Windows.Forms.SelectionMode SelectionMode
		{
			get
			{
				return listBox1.SelectionMode;
			}
			set
			{
				listBox1.SelectionMode = value;
			}
		}

		/// <summary>
		/// The StartDragAutomatically determines if the drag'n'drop process begin automatically after dragging element for number of pixels determined by DragDistance property.
		/// </summary>
		[CategoryAttribute("Drag Drop"),
		DescriptionAttribute("Determines if the drag'n'drop process begin automatically after dragging element for number of pixels determined by DragDistance property.")]
		public bool StartDragAutomatically
		{
			get
			{
				return startDragAutomatically;
			}
			set
			{
				startDragAutomatically = value;
			}
		}

		/// <summary>
		/// The DragDistance determines the distance the item must be dragged with mouse to begin drag'n'drop process (if StartDragAutomatically is set to true).
		/// </summary>
		[CategoryAttribute("Drag Drop"),
		DescriptionAttribute("Determines the distance the item must be dragged with mouse to begin drag'n'drop process (if StartDragAutomatically is set to true).")]
		public int DragDistance
		{
			get
			{
				return dragDistance;
			}
			set
			{
				dragDistance = value;
			}
		}
		
		/// <summary>
		/// Occures when mouse button is pressed.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">MouseEventArgs passed along by event.</param>
		private void listBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseDown (e);

			// Only the left button can begin a drag, so the press and its position are recorded
			// for listBox1_MouseMove.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				mouseClicked = true;
				mouseClickedPos = new System.Drawing.Point(e.X, e.Y);
			}
		}

		/// <summary>
		/// Occures when mouse button is released.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">MouseEventArgs passed along by event.</param>
		private void listBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp (e);

			// Releasing the button cancels a pending drag, so movement after the release does not
			// start one.
			mouseClicked = false;
		}

		/// <summary>
		/// Occures when mouse pointer is moved.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">MouseEventArgs passed along by event.</param>
		private void listBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove (e);

			// Obliczam przemieszczenie
			if (mouseClicked == true)
			{
				int roznicaX = e.X - mouseClickedPos.X;
				int roznicaY = e.Y - mouseClickedPos.Y;
				// The distance is Euclidean. With the default DragDistance of 5, a move of 3
				// pixels across and 4 down reaches the threshold exactly.
				double odleglosc = Math.Sqrt(roznicaX * roznicaX + roznicaY * roznicaY);

				// Jesli jest wiekszy niz oczekiwany
				if (odleglosc >= dragDistance)
				{
					// Wywoluje zdarzenie
					OnMouseDrag(sender, e);

					// MouseDrag is always raised once the threshold is passed. The built-in
					// drag-and-drop starts only when StartDragAutomatically is set, and it carries
					// the selected path as text.
					if (startDragAutomatically == true)
					{
						// Wywoluje zdarzenie informujace o rozpoczeciu przeciagania
						OnStartDrag (sender, e, this.FileName);

						// Uruchamiam mechanizm drag'n'drop
						base.DoDragDrop (FileName, DragDropEffects.Copy);
					}

					// Wylaczam flage informujaca o kliknieciu pliku
					mouseClicked = false;
				}
			}
		}
		
		/// <summary>
		/// Occures when mouse pointer has been moved number of pixels determined by DragDistance with left button down.
		/// </summary>
		[CategoryAttribute("Mouse"),
		DescriptionAttribute("Occures when the mouse is moved number of pixels determined by DragDistance with left button pressed.")]
		public event System.Windows.Forms.MouseEventHandler MouseDrag;

		/// <summary>
		/// Vritual method raising the MouseDrag event.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">MouseEventArgs passed along by event.</param>
		protected virtual void OnMouseDrag(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// If there are subscribers, raise the event
			if(this.MouseDrag != null) 
				MouseDrag(this, e);
		}

		/// <summary>
		/// Occures when user has begun to drag the file in the list.
		/// </summary>
		[CategoryAttribute("Drag Drop"),
		DescriptionAttribute("Occures when user has begun to drag the file in the list.")]
		public event FileDoubleClickedEventHandler StartDrag;

		/// <summary>
		/// Vritual method raising the StartDrag event.
		/// </summary>
		/// <param name="sender">Object sending event.</param>
		/// <param name="e">EventArgs passed along by event.</param>
		/// <param name="fileName">Path and filename to file.</param>
		protected virtual void OnStartDrag(object sender, System.EventArgs e, string fileName) 
		{
			// If there are subscribers, raise the event
			if(this.StartDrag != null) 
				StartDrag(this, e, fileName);
		}
	}
}
