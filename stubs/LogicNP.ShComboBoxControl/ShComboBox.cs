// Stand-in for LogicNP.ShComboBoxControl (LogicNP ShComboBox): the folder combo box, over a WinForms ComboBox.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LogicNP.ShComboBoxControl
{
	/// <summary>
	/// A folder identifier handed over by its pointer (a FileView PIDL's LPI); the combo box reads
	/// the folder from it and does not own it.
	/// </summary>
	public class PIDL
	{
		public PIDL(IntPtr lpi)
		{
			LPI = lpi;
		}

		public IntPtr LPI { get; private set; }

		internal string Path
		{
			get { return LPI == IntPtr.Zero ? null : Marshal.PtrToStringUni(LPI); }
		}
	}

	/// <summary>
	/// Lists the current folder and the folders above it. Tied to a FileView, it follows the
	/// view's folder, and choosing an entry shows that folder in the view.
	/// </summary>
	public class ShComboBox : ComboBox
	{
		private LogicNP.FileViewControl.FileView fileView;
		private bool updating;

		public ShComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[DefaultValue(null)]
		public LogicNP.FileViewControl.FileView FileView
		{
			get { return fileView; }
			set
			{
				if (fileView != null)
					fileView.CurrentFolderChanged -= new LogicNP.FileViewControl.CurrentFolderChangedEventHandler(fileView_CurrentFolderChanged);
				fileView = value;
				if (fileView != null)
				{
					fileView.CurrentFolderChanged += new LogicNP.FileViewControl.CurrentFolderChangedEventHandler(fileView_CurrentFolderChanged);
					if (fileView.CurrentFolder != null)
						ShowFolder(fileView.CurrentFolder);
				}
			}
		}

		/// <summary>The folder shown (null when none).</summary>
		[Browsable(false)]
		public string Path
		{
			get { return SelectedItem == null ? null : ((FolderEntry)SelectedItem).Path; }
		}

		/// <summary>
		/// Shows the folder (and in the FileView). False when it is no folder of this machine.
		/// </summary>
		public bool SetPath(string path)
		{
			try
			{
				if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
					return false;
				path = System.IO.Path.GetFullPath(path);
			}
			catch (Exception)
			{
				return false;
			}
			ShowFolder(path);
			if (fileView != null)
				fileView.CurrentFolder = path;
			return true;
		}

		public bool SetPidl(PIDL pidl)
		{
			return pidl != null && SetPath(pidl.Path);
		}

		private void ShowFolder(string path)
		{
			List<string> chain = new List<string>();
			for (DirectoryInfo folder = new DirectoryInfo(path); folder != null; folder = folder.Parent)
				chain.Insert(0, folder.FullName);
			updating = true;
			try
			{
				BeginUpdate();
				Items.Clear();
				for (int i = 0; i < chain.Count; i++)
					Items.Add(new FolderEntry(chain[i], i));
				SelectedIndex = Items.Count - 1;
				EndUpdate();
			}
			finally
			{
				updating = false;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (!updating && fileView != null && SelectedItem != null)
				fileView.CurrentFolder = ((FolderEntry)SelectedItem).Path;
		}

		private void fileView_CurrentFolderChanged(object sender, EventArgs e)
		{
			if (fileView.CurrentFolder != null && fileView.CurrentFolder != Path)
				ShowFolder(fileView.CurrentFolder);
		}

		/// <summary>One entry: a folder, indented by its depth.</summary>
		private class FolderEntry
		{
			private readonly int depth;

			public FolderEntry(string path, int depth)
			{
				Path = path;
				this.depth = depth;
			}

			public string Path { get; private set; }

			public override string ToString()
			{
				string name = System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
				return new string(' ', depth * 2) + (string.IsNullOrEmpty(name) ? Path : name);
			}
		}
	}
}
