// Stand-in for LogicNP.FileViewControl (LogicNP FileView): event arguments and handlers.
using System;
using System.ComponentModel;

namespace LogicNP.FileViewControl
{
	public delegate void CurrentFolderChangedEventHandler(object sender, EventArgs e);
	public delegate void AfterSelectionChangeEventHandler(object sender, FileViewEventArgs e);
	public delegate void ItemDblClickEventHandler(object sender, FileViewCancelEventArgs e);
	public delegate void BeforeLabelEditEventHandler(object sender, ItemLabelEditEventArgs e);
	public delegate void AfterLabelEditEventHandler(object sender, ItemLabelEditEventArgs e);

	public class FileViewEventArgs : EventArgs
	{
		public FileViewEventArgs(ListItem item)
		{
			Item = item;
		}

		/// <summary>The item concerned (null where the event concerns the whole view).</summary>
		public ListItem Item { get; private set; }
	}

	public class FileViewCancelEventArgs : CancelEventArgs
	{
		public FileViewCancelEventArgs(ListItem item)
		{
			Item = item;
		}

		public ListItem Item { get; private set; }
	}

	public class ItemLabelEditEventArgs : CancelEventArgs
	{
		public ItemLabelEditEventArgs(ListItem item, string label)
		{
			Item = item;
			Label = label;
		}

		public ListItem Item { get; private set; }

		/// <summary>The new name (null when the edit was ended without a change).</summary>
		public string Label { get; private set; }
	}

	/// <summary>One file or folder shown in the view.</summary>
	public class ListItem
	{
		private readonly bool isFolder;

		internal ListItem(string path, bool isFolder)
		{
			Path = path;
			this.isFolder = isFolder;
		}

		public string Path { get; internal set; }

		public string DisplayName
		{
			get { return System.IO.Path.GetFileName(Path); }
		}

		public bool IsFolder()
		{
			return isFolder;
		}
	}

	public enum ViewStyles
	{
		ICON = 0,
		REPORT = 1,
		SMALL_ICON = 2,
		LIST = 3,
		THUMBNAIL = 5,
	}
}
