// Stand-in for LogicNP.FolderViewControl (LogicNP FolderView): the folder tree control, over a WinForms TreeView.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LogicNP.FolderViewControl
{
	/// <summary>One folder of the tree.</summary>
	public class FolderViewNode
	{
		private readonly TreeNode treeNode;
		private PIDL pidl;

		internal FolderViewNode(TreeNode treeNode, string path)
		{
			this.treeNode = treeNode;
			Path = path;
		}

		internal TreeNode TreeNode
		{
			get { return treeNode; }
		}

		public string Path { get; internal set; }

		public string DisplayName
		{
			get { return treeNode.Text; }
		}

		/// <summary>The node's PIDL; it belongs to the node (copy it to keep it).</summary>
		public PIDL Pidl
		{
			get
			{
				if (pidl == null || pidl.Path != Path)
				{
					if (pidl != null)
						pidl.Free();
					pidl = PIDL.FromPath(Path);
				}
				return pidl;
			}
		}

		/// <summary>The node's attributes among those asked for.</summary>
		public NodeAttributes GetAttributes(NodeAttributes mask)
		{
			NodeAttributes attributes = 0;
			try
			{
				DirectoryInfo info = new DirectoryInfo(Path);
				if (info.Exists)
				{
					attributes |= NodeAttributes.SFGAO_FOLDER | NodeAttributes.SFGAO_FILESYSTEM | NodeAttributes.SFGAO_CANRENAME | NodeAttributes.SFGAO_CANDELETE;
					if ((info.Attributes & FileAttributes.Hidden) != 0)
						attributes |= NodeAttributes.SFGAO_HIDDEN;
					if ((info.Attributes & FileAttributes.ReadOnly) != 0)
						attributes |= NodeAttributes.SFGAO_READONLY;
					if (info.GetDirectories().Length > 0)
						attributes |= NodeAttributes.SFGAO_HASSUBFOLDER;
				}
			}
			catch (Exception)
			{
				// An unreadable folder reports what was found so far.
			}
			return attributes & mask;
		}

		internal void Free()
		{
			if (pidl != null)
				pidl.Free();
		}
	}

	/// <summary>
	/// Shows the folder tree below a root folder; the folders' children are read when they are
	/// expanded.
	/// </summary>
	public class FolderView : UserControl
	{
		private const string Placeholder = "\0";

		private readonly TreeView treeView = new TreeView();
		private readonly ShellUtilities utilities = new ShellUtilities();
		private bool creatingFolder;

		public event AfterSelectHandler AfterSelect;
		public event BeforeLabelEditHandler BeforeLabelEdit;
		public event AfterLabelEditHandler AfterLabelEdit;

		public FolderView()
		{
			treeView.Dock = DockStyle.Fill;
			treeView.HideSelection = false;
			treeView.LabelEdit = true;
			treeView.BeforeExpand += new TreeViewCancelEventHandler(treeView_BeforeExpand);
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			treeView.BeforeLabelEdit += new NodeLabelEditEventHandler(treeView_BeforeLabelEdit);
			treeView.AfterLabelEdit += new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
			Controls.Add(treeView);
			SetSpecialFolderAsRoot(SpecialFolders.Desktop);
		}

		[Browsable(false)]
		public ShellUtilities Utilities
		{
			get { return utilities; }
		}

		/// <summary>Failures (e.g. creating a folder) are shown to the user in a message box.</summary>
		[DefaultValue(true)]
		public bool ShowUIDialogs { get; set; } = true;

		[Browsable(false)]
		public FolderViewNode SelectedNode
		{
			get { return treeView.SelectedNode == null ? null : (FolderViewNode)treeView.SelectedNode.Tag; }
		}

		/// <summary>Shows the tree below the special folder and selects it.</summary>
		public void SetSpecialFolderAsRoot(SpecialFolders folder)
		{
			string path = ShellUtilities.GetSpecialFolderPath(folder);
			foreach (TreeNode node in treeView.Nodes)
				FreeNodes(node);
			treeView.Nodes.Clear();
			TreeNode root = CreateNode(path);
			treeView.Nodes.Add(root);
			root.Expand();
			treeView.SelectedNode = root;
		}

		/// <summary>
		/// Selects the folder, opening the tree down to it. False (and the selection stays) when
		/// the folder is not below the root or is no folder of this machine.
		/// </summary>
		public bool SelectNode(string path, bool expand, bool ensureVisible)
		{
			TreeNode node = FindNode(path);
			if (node == null)
				return false;
			treeView.SelectedNode = node;
			if (expand)
				node.Expand();
			if (ensureVisible)
				node.EnsureVisible();
			return true;
		}

		public bool SelectNode(PIDL pidl, bool expand)
		{
			return pidl != null && SelectNode(pidl.Path, expand, true);
		}

		/// <summary>Selects the parent of the selected folder.</summary>
		public void GoUp()
		{
			if (treeView.SelectedNode != null && treeView.SelectedNode.Parent != null)
				treeView.SelectedNode = treeView.SelectedNode.Parent;
		}

		/// <summary>
		/// Creates "New Folder" (or "New Folder (2)", ...) in the selected folder, selects it and,
		/// if asked, lets the user name it at once.
		/// </summary>
		public void CreateNewFolder(bool editLabel)
		{
			TreeNode parent = treeView.SelectedNode;
			if (parent == null)
				return;
			string parentPath = ((FolderViewNode)parent.Tag).Path;
			string path = Path.Combine(parentPath, "New Folder");
			for (int i = 2; Directory.Exists(path) || File.Exists(path); i++)
				path = Path.Combine(parentPath, "New Folder (" + i + ")");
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
			LoadChildren(parent);
			parent.Expand();
			foreach (TreeNode child in parent.Nodes)
			{
				if (((FolderViewNode)child.Tag).Path == path)
				{
					treeView.SelectedNode = child;
					if (editLabel)
					{
						creatingFolder = true;
						child.BeginEdit();
					}
					break;
				}
			}
		}

		private TreeNode CreateNode(string path)
		{
			string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			TreeNode node = new TreeNode(string.IsNullOrEmpty(name) ? path : name);
			node.Tag = new FolderViewNode(node, path);
			if (HasSubfolders(path))
				node.Nodes.Add(Placeholder);
			return node;
		}

		private static bool HasSubfolders(string path)
		{
			try
			{
				return Directory.GetDirectories(path).Length > 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void LoadChildren(TreeNode node)
		{
			foreach (TreeNode child in node.Nodes)
				FreeNodes(child);
			node.Nodes.Clear();
			string[] folders;
			try
			{
				// This stub takes a node's children only from Directory.GetDirectories, so its
				// tree holds file-system folders alone, unlike the LogicNP control, which builds
				// its tree from the shell namespace and also shows virtual folders.
				folders = Directory.GetDirectories(((FolderViewNode)node.Tag).Path);
			}
			catch (Exception)
			{
				return;
			}
			Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
			foreach (string folder in folders)
				node.Nodes.Add(CreateNode(folder));
		}

		private static void FreeNodes(TreeNode node)
		{
			FolderViewNode folderNode = node.Tag as FolderViewNode;
			if (folderNode != null)
				folderNode.Free();
			foreach (TreeNode child in node.Nodes)
				FreeNodes(child);
		}

		private TreeNode FindNode(string path)
		{
			string fullPath;
			try
			{
				if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
					return null;
				fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			}
			catch (Exception)
			{
				return null;
			}
			foreach (TreeNode root in treeView.Nodes)
			{
				TreeNode node = root;
				while (node != null)
				{
					string nodePath = ((FolderViewNode)node.Tag).Path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
					if (string.Equals(nodePath, fullPath, StringComparison.Ordinal))
						return node;
					if (!fullPath.StartsWith(nodePath + Path.DirectorySeparatorChar, StringComparison.Ordinal) && nodePath.Length > 0)
						break;
					if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
						LoadChildren(node);
					TreeNode next = null;
					foreach (TreeNode child in node.Nodes)
					{
						string childPath = ((FolderViewNode)child.Tag).Path;
						if (fullPath == childPath || fullPath.StartsWith(childPath + Path.DirectorySeparatorChar, StringComparison.Ordinal))
						{
							next = child;
							break;
						}
					}
					if (next != null)
						node.Expand();
					node = next;
				}
			}
			return null;
		}

		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
				LoadChildren(e.Node);
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (AfterSelect != null)
				AfterSelect(this, new FolderViewEventArgs((FolderViewNode)e.Node.Tag));
		}

		private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			FolderViewNodeLabelEditEventArgs args = new FolderViewNodeLabelEditEventArgs((FolderViewNode)e.Node.Tag, null);
			if (BeforeLabelEdit != null)
				BeforeLabelEdit(this, args);
			// The root of the tree keeps its name.
			e.CancelEdit = args.Cancel || e.Node.Parent == null;
		}

		private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			FolderViewNode node = (FolderViewNode)e.Node.Tag;
			FolderViewNodeLabelEditEventArgs args = new FolderViewNodeLabelEditEventArgs(node, e.Label);
			if (AfterLabelEdit != null)
				AfterLabelEdit(this, args);
			bool created = creatingFolder;
			creatingFolder = false;
			if (args.Cancel || string.IsNullOrEmpty(e.Label) || e.Label == node.DisplayName)
			{
				e.CancelEdit = true;
				return;
			}
			// Renames the folder on disk.
			string newPath = Path.Combine(Path.GetDirectoryName(node.Path), e.Label);
			try
			{
				Directory.Move(node.Path, newPath);
				node.Path = newPath;
				e.Node.Nodes.Clear();
				if (HasSubfolders(newPath))
					e.Node.Nodes.Add(Placeholder);
				if (e.Node == treeView.SelectedNode && AfterSelect != null)
					AfterSelect(this, new FolderViewEventArgs(node));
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
