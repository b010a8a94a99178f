// Stand-in for LogicNP.FileViewControl (LogicNP FileView): the file list control, over a WinForms ListView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LogicNP.FileViewControl
{
	/// <summary>
	/// Shows the subfolders and files of one folder (files filtered by FilePattern) and lets the
	/// user open folders, go up, and create and rename folders.
	/// </summary>
	public class FileView : UserControl
	{
		private readonly ListView listView = new ListView();
		private readonly ShellUtilities utilities = new ShellUtilities();
		private string currentFolder;
		private PIDL currentPIDL;
		private string filePattern = "*.*";
		private ViewStyles viewStyle = ViewStyles.ICON;
		private bool creatingFolder;

		public event CurrentFolderChangedEventHandler CurrentFolderChanged;
		public event AfterSelectionChangeEventHandler AfterSelectionChange;
		public event ItemDblClickEventHandler ItemDblClick;
		public event BeforeLabelEditEventHandler BeforeLabelEdit;
		public event AfterLabelEditEventHandler AfterLabelEdit;

		public FileView()
		{
			listView.Dock = DockStyle.Fill;
			listView.HideSelection = false;
			listView.LabelEdit = true;
			listView.Columns.Add("Name", 250);
			listView.Columns.Add("Size", 80, HorizontalAlignment.Right);
			listView.Columns.Add("Modified", 130);
			listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
			listView.DoubleClick += new EventHandler(listView_DoubleClick);
			listView.BeforeLabelEdit += new LabelEditEventHandler(listView_BeforeLabelEdit);
			listView.AfterLabelEdit += new LabelEditEventHandler(listView_AfterLabelEdit);
			Controls.Add(listView);
			ViewStyle = ViewStyles.ICON;
		}

		public FileView(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (currentPIDL != null)
			{
				currentPIDL.Free();
				currentPIDL = null;
			}
			base.Dispose(disposing);
		}

		[Browsable(false)]
		public ShellUtilities Utilities
		{
			get { return utilities; }
		}

		/// <summary>Double-clicking a file opens it with its program.</summary>
		[DefaultValue(true)]
		public bool AllowFileExecution { get; set; } = true;

		[DefaultValue(true)]
		public bool AllowMultipleSelection
		{
			get { return listView.MultiSelect; }
			set { listView.MultiSelect = value; }
		}

		/// <summary>Failures (e.g. creating a folder) are shown to the user in a message box.</summary>
		[DefaultValue(true)]
		public bool ShowUIDialogs { get; set; } = true;

		public ViewStyles ViewStyle
		{
			get { return viewStyle; }
			set
			{
				viewStyle = value;
				switch (value)
				{
					case ViewStyles.SMALL_ICON: listView.View = View.SmallIcon; break;
					case ViewStyles.LIST: listView.View = View.List; break;
					case ViewStyles.REPORT: listView.View = View.Details; break;
					default: listView.View = View.LargeIcon; break;
				}
			}
		}

		/// <summary>
		/// The folder shown. A path that is no folder of this machine leaves the view where it is.
		/// </summary>
		[DefaultValue(null)]
		public string CurrentFolder
		{
			get { return currentFolder; }
			set { Navigate(value); }
		}

		/// <summary>The shown folder's PIDL; it belongs to the view (copy it to keep it).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PIDL CurrentPIDL
		{
			get { return currentPIDL; }
			set
			{
				if (value != null)
					Navigate(value.Path);
			}
		}

		/// <summary>The files shown: one pattern or several separated by ';' (folders are always shown).</summary>
		[DefaultValue("*.*")]
		public string FilePattern
		{
			get { return filePattern; }
			set
			{
				filePattern = string.IsNullOrEmpty(value) ? "*.*" : value;
				Populate();
			}
		}

		[Browsable(false)]
		public ListItem[] SelectedItems
		{
			get
			{
				List<ListItem> items = new List<ListItem>();
				foreach (ListViewItem item in listView.SelectedItems)
					items.Add((ListItem)item.Tag);
				return items.ToArray();
			}
		}

		/// <summary>Shows the parent of the current folder.</summary>
		public void GoUp()
		{
			if (currentFolder == null)
				return;
			DirectoryInfo parent = Directory.GetParent(currentFolder);
			if (parent != null)
				Navigate(parent.FullName);
		}

		/// <summary>
		/// Creates "New Folder" (or "New Folder (2)", ...) in the current folder and, if asked,
		/// lets the user name it at once.
		/// </summary>
		public void CreateNewFolder(bool editLabel)
		{
			if (currentFolder == null)
				return;
			string path = Path.Combine(currentFolder, "New Folder");
			for (int i = 2; Directory.Exists(path) || File.Exists(path); i++)
				path = Path.Combine(currentFolder, "New Folder (" + i + ")");
			try
			{
				Directory.CreateDirectory(path);
			}
			catch (Exception ex)
			{
				if (ShowUIDialogs)
					MessageBox.Show(this, ex.Message, "Create new folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Populate();
			foreach (ListViewItem item in listView.Items)
			{
				if (((ListItem)item.Tag).Path == path)
				{
					listView.SelectedItems.Clear();
					item.Selected = true;
					item.EnsureVisible();
					if (editLabel)
					{
						creatingFolder = true;
						item.BeginEdit();
					}
					break;
				}
			}
		}

		private void Navigate(string path)
		{
			string fullPath;
			try
			{
				if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
					return;
				fullPath = Path.GetFullPath(path);
			}
			catch (Exception)
			{
				return;
			}
			if (string.Equals(fullPath, currentFolder, StringComparison.Ordinal))
				return;
			currentFolder = fullPath;
			if (currentPIDL != null)
				currentPIDL.Free();
			currentPIDL = PIDL.FromPath(fullPath);
			Populate();
			if (CurrentFolderChanged != null)
				CurrentFolderChanged(this, EventArgs.Empty);
		}

		private void Populate()
		{
			listView.BeginUpdate();
			try
			{
				listView.Items.Clear();
				if (currentFolder == null)
					return;
				// This stub lists only file-system entries that System.IO can read, so virtual
				// folders such as the Control Panel never appear here, unlike the LogicNP control,
				// which lists shell namespace items.
				DirectoryInfo folder = new DirectoryInfo(currentFolder);
				List<FileSystemInfo> entries = new List<FileSystemInfo>();
				try
				{
					DirectoryInfo[] folders = folder.GetDirectories();
					Array.Sort(folders, (a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
					entries.AddRange(folders);
					SortedDictionary<string, FileInfo> files = new SortedDictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);
					foreach (string pattern in filePattern.Split(';'))
					{
						if (pattern.Trim().Length == 0)
							continue;
						foreach (FileInfo file in folder.GetFiles(pattern.Trim()))
							files[file.Name] = file;
					}
					entries.AddRange(files.Values);
				}
				catch (Exception)
				{
					// An unreadable folder shows empty.
				}
				foreach (FileSystemInfo entry in entries)
				{
					bool isFolder = entry is DirectoryInfo;
					ListViewItem item = new ListViewItem(entry.Name);
					item.SubItems.Add(isFolder ? "" : ((FileInfo)entry).Length.ToString());
					item.SubItems.Add(entry.LastWriteTime.ToString("g"));
					item.Tag = new ListItem(entry.FullName, isFolder);
					listView.Items.Add(item);
				}
			}
			finally
			{
				listView.EndUpdate();
			}
		}

		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (AfterSelectionChange != null)
			{
				ListItem item = listView.FocusedItem != null ? (ListItem)listView.FocusedItem.Tag : null;
				AfterSelectionChange(this, new FileViewEventArgs(item));
			}
		}

		private void listView_DoubleClick(object sender, EventArgs e)
		{
			if (listView.SelectedItems.Count == 0)
				return;
			ListItem item = (ListItem)listView.SelectedItems[0].Tag;
			FileViewCancelEventArgs args = new FileViewCancelEventArgs(item);
			if (ItemDblClick != null)
				ItemDblClick(this, args);
			if (args.Cancel)
				return;
			if (item.IsFolder())
				Navigate(item.Path);
			else if (AllowFileExecution)
				System.Diagnostics.Process.Start(item.Path);
		}

		private void listView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			ItemLabelEditEventArgs args = new ItemLabelEditEventArgs((ListItem)listView.Items[e.Item].Tag, null);
			if (BeforeLabelEdit != null)
				BeforeLabelEdit(this, args);
			e.CancelEdit = args.Cancel;
		}

		private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			ListItem item = (ListItem)listView.Items[e.Item].Tag;
			ItemLabelEditEventArgs args = new ItemLabelEditEventArgs(item, e.Label);
			if (AfterLabelEdit != null)
				AfterLabelEdit(this, args);
			bool created = creatingFolder;
			creatingFolder = false;
			if (args.Cancel || string.IsNullOrEmpty(e.Label) || e.Label == item.DisplayName)
			{
				e.CancelEdit = true;
				return;
			}
			// Renames the file or folder on disk.
			string newPath = Path.Combine(Path.GetDirectoryName(item.Path), e.Label);
			try
			{
				if (item.IsFolder())
					Directory.Move(item.Path, newPath);
				else
					File.Move(item.Path, newPath);
				item.Path = newPath;
			}
			catch (Exception ex)
			{
				e.CancelEdit = true;
				if (ShowUIDialogs)
					MessageBox.Show(this, ex.Message, created ? "Create new folder" : "Rename", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
