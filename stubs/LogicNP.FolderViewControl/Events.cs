// Stand-in for LogicNP.FolderViewControl (LogicNP FolderView): event arguments, handlers and node attributes.
using System;
using System.ComponentModel;

namespace LogicNP.FolderViewControl
{
	public delegate void AfterSelectHandler(object sender, FolderViewEventArgs e);
	public delegate void BeforeLabelEditHandler(object sender, FolderViewNodeLabelEditEventArgs e);
	public delegate void AfterLabelEditHandler(object sender, FolderViewNodeLabelEditEventArgs e);

	public class FolderViewEventArgs : EventArgs
	{
		public FolderViewEventArgs(FolderViewNode node)
		{
			Node = node;
		}

		public FolderViewNode Node { get; private set; }
	}

	public class FolderViewNodeLabelEditEventArgs : CancelEventArgs
	{
		public FolderViewNodeLabelEditEventArgs(FolderViewNode node, string label)
		{
			Node = node;
			Label = label;
		}

		public FolderViewNode Node { get; private set; }

		/// <summary>The new name (null when the edit was ended without a change).</summary>
		public string Label { get; private set; }
	}

	/// <summary>The shell attributes (SFGAO_ flags) a node can be asked for.</summary>
	[Flags]
	public enum NodeAttributes : uint
	{
		SFGAO_CANRENAME = 0x00000010,
		SFGAO_CANDELETE = 0x00000020,
		SFGAO_HIDDEN = 0x00080000,
		SFGAO_READONLY = 0x00040000,
		SFGAO_FOLDER = 0x20000000,
		SFGAO_FILESYSTEM = 0x40000000,
		SFGAO_HASSUBFOLDER = 0x80000000,
	}
}
