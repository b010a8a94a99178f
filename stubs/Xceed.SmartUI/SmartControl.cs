// Stand-in for Xceed.SmartUI (Xceed SmartUI for WinForms): the controls, each handing on to a WinForms control (TreeView, ToolStrip).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.SmartUI
{
	/// <summary>A control that shows a tree of SmartItems.</summary>
	public abstract class SmartControl : Control
	{
		private readonly SmartItemCollection items;
		private SmartItem selectedItem;
		private int updateSuspended;

		public event EventHandler SelectedItemChanged;

		protected SmartControl()
		{
			items = new SmartItemCollection(null, this);
		}

		protected SmartControl(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		/// <summary>The type that creates the control (it was given for licensing; no key is checked).</summary>
		protected SmartControl(Type callerType) : this()
		{
		}

		public SmartItemCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// The style is only stored here, and nothing in this stub reads it, so every value gives
		/// the same look; Xceed SmartUI draws the control in the chosen style.
		/// </summary>
		[DefaultValue(Xceed.SmartUI.UIStyle.UIStyle.Default)]
		public Xceed.SmartUI.UIStyle.UIStyle UIStyle { get; set; }

		[Browsable(false)]
		public SmartItem SelectedItem
		{
			get { return selectedItem; }
			set
			{
				if (selectedItem != value)
				{
					selectedItem = value;
					ShowSelection();
					if (SelectedItemChanged != null)
						SelectedItemChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>Holds the showing of item changes until ResumeUpdate (calls nest).</summary>
		public void SuspendUpdate()
		{
			updateSuspended++;
		}

		public void ResumeUpdate()
		{
			if (updateSuspended > 0 && --updateSuspended == 0)
				ShowItems();
		}

		/// <summary>Shows the items anew (all of them, or only repaints).</summary>
		public void Refresh(bool invalidateItems)
		{
			if (invalidateItems && updateSuspended == 0)
				ShowItems();
			Refresh();
		}

		internal void ItemsChanged()
		{
			if (updateSuspended == 0)
				ShowItems();
		}

		/// <summary>Shows the items in the WinForms control.</summary>
		protected abstract void ShowItems();

		/// <summary>Shows which item is selected.</summary>
		protected abstract void ShowSelection();

		internal void SetSelectedItemFromView(SmartItem item)
		{
			if (selectedItem != item)
			{
				selectedItem = item;
				if (SelectedItemChanged != null)
					SelectedItemChanged(this, EventArgs.Empty);
			}
		}
	}
}

namespace Xceed.SmartUI.Controls.TreeView
{
	/// <summary>A node of a SmartTreeView.</summary>
	public class Node : SmartItem
	{
		private bool expanded;

		public event EventHandler ExpandedChanged;

		public Node()
		{
		}

		public Node(string text) : base(text)
		{
		}

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded != value)
				{
					expanded = value;
					OnChanged();
					if (ExpandedChanged != null)
						ExpandedChanged(this, EventArgs.Empty);
				}
			}
		}
	}

	/// <summary>A tree of Nodes, shown in a WinForms TreeView.</summary>
	public class SmartTreeView : SmartControl
	{
		private readonly System.Windows.Forms.TreeView treeView = new System.Windows.Forms.TreeView();
		private readonly Dictionary<SmartItem, TreeNode> shownNodes = new Dictionary<SmartItem, TreeNode>();
		private bool showing;

		public SmartTreeView()
		{
			Initialize();
		}

		public SmartTreeView(IContainer container) : base(container)
		{
			Initialize();
		}

		public SmartTreeView(Type callerType) : base(callerType)
		{
			Initialize();
		}

		private void Initialize()
		{
			treeView.Dock = DockStyle.Fill;
			treeView.HideSelection = false;
			treeView.AfterSelect += delegate(object sender, TreeViewEventArgs e)
			{
				if (!showing)
					SetSelectedItemFromView(e.Node == null ? null : (SmartItem)e.Node.Tag);
			};
			treeView.AfterExpand += delegate(object sender, TreeViewEventArgs e)
			{
				Node node = e.Node.Tag as Node;
				if (!showing && node != null)
					node.Expanded = true;
			};
			treeView.AfterCollapse += delegate(object sender, TreeViewEventArgs e)
			{
				Node node = e.Node.Tag as Node;
				if (!showing && node != null)
					node.Expanded = false;
			};
			Controls.Add(treeView);
		}

		protected override void ShowItems()
		{
			showing = true;
			try
			{
				treeView.BeginUpdate();
				foreach (SmartItem item in shownNodes.Keys)
					item.Changed -= Item_Changed;
				shownNodes.Clear();
				treeView.Nodes.Clear();
				AddNodes(treeView.Nodes, Items);
				treeView.EndUpdate();
			}
			finally
			{
				showing = false;
			}
			ShowSelection();
		}

		private void AddNodes(TreeNodeCollection target, SmartItemCollection source)
		{
			foreach (SmartItem item in source)
			{
				TreeNode treeNode = new TreeNode(item.Text);
				treeNode.Tag = item;
				treeNode.ForeColor = item.Enabled ? SystemColors.WindowText : SystemColors.GrayText;
				shownNodes[item] = treeNode;
				item.Changed += Item_Changed;
				target.Add(treeNode);
				AddNodes(treeNode.Nodes, item.Items);
				Node node = item as Node;
				if (node != null && node.Expanded)
					treeNode.Expand();
			}
		}

		private void Item_Changed(object sender, EventArgs e)
		{
			TreeNode treeNode;
			if (showing || !shownNodes.TryGetValue((SmartItem)sender, out treeNode))
				return;
			SmartItem item = (SmartItem)sender;
			showing = true;
			try
			{
				treeNode.Text = item.Text;
				treeNode.ForeColor = item.Enabled ? SystemColors.WindowText : SystemColors.GrayText;
				Node node = item as Node;
				if (node != null && node.Expanded != treeNode.IsExpanded)
				{
					if (node.Expanded)
						treeNode.Expand();
					else
						treeNode.Collapse();
				}
			}
			finally
			{
				showing = false;
			}
		}

		protected override void ShowSelection()
		{
			TreeNode treeNode = null;
			if (SelectedItem != null)
				shownNodes.TryGetValue(SelectedItem, out treeNode);
			showing = true;
			try
			{
				treeView.SelectedNode = treeNode;
			}
			finally
			{
				showing = false;
			}
		}
	}
}

namespace Xceed.SmartUI.Controls.ToolBar
{
	/// <summary>A separator between tools.</summary>
	public class SeparatorTool : SmartItem
	{
		public bool FitHeightToLayout { get; set; } = true;

		public bool FitWidthToLayout { get; set; }
	}

	/// <summary>A tool bar, shown in a WinForms ToolStrip: each item is a button, a SeparatorTool a separator.</summary>
	public class SmartToolBar : SmartControl
	{
		private readonly ToolStrip toolStrip = new ToolStrip();

		public SmartToolBar()
		{
			Initialize();
		}

		public SmartToolBar(IContainer container) : base(container)
		{
			Initialize();
		}

		private void Initialize()
		{
			toolStrip.Dock = DockStyle.Fill;
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			Controls.Add(toolStrip);
		}

		protected override void ShowItems()
		{
			toolStrip.Items.Clear();
			foreach (SmartItem item in Items)
			{
				if (item is SeparatorTool)
				{
					toolStrip.Items.Add(new ToolStripSeparator());
					continue;
				}
				SmartItem tool = item;
				ToolStripButton button = new ToolStripButton(tool.Text, tool.Image);
				button.Enabled = tool.Enabled;
				button.Tag = tool;
				button.Click += delegate { SelectedItem = tool; };
				toolStrip.Items.Add(button);
			}
		}

		protected override void ShowSelection()
		{
			foreach (ToolStripItem item in toolStrip.Items)
			{
				ToolStripButton button = item as ToolStripButton;
				if (button != null)
					button.Checked = button.Tag == SelectedItem;
			}
		}
	}
}

namespace Xceed.SmartUI.Controls.StatusBar
{
	/// <summary>A panel of a status bar: a text and an image.</summary>
	public class Panel : SmartItem
	{
		public Panel()
		{
		}

		public Panel(int imageIndex) : base(imageIndex)
		{
		}

		public Panel(string text) : base(text)
		{
		}

		public Panel(string text, int imageIndex) : base(text, imageIndex)
		{
		}
	}
}
