using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.InteractiveUiDesign
{
	/// <summary>
	/// The runtime tab order editor: shows the controls of a container as a tree, each level in
	/// tab order, lets the user reorder them in the <see cref="TabIndexSettingsDialog"/>, and
	/// writes the new order back into the TabIndex of the controls. Controls that take no focus
	/// and hold no other controls are shown gray and keep their place.
	/// </summary>
	public class TabIndexer
	{
		private Control controlContainer;
		private TreeNode controlTreeRoot;
		private DialogClosedEventHandler closedEventHandler;
		private StringCollection iconIds = new StringCollection();

		public TabIndexer(Control controlContainer)
		{
			this.controlContainer = controlContainer;
			// The icon ids of the control tree dialogs; the tree shows no type icons here.
			this.iconIds.AddRange(new string[] { "unkown" });
			this.controlTreeRoot = this.CreateTabOrderTree(controlContainer);
		}

		public void Show(DialogClosedEventHandler closedEventHandler)
		{
			this.closedEventHandler = closedEventHandler;

			TabIndexSettingsDialog dialog = new TabIndexSettingsDialog();
			dialog.Initialize(this.controlTreeRoot, this.iconIds);
			dialog.Closed += new EventHandler(this.dialog_Closed);
			dialog.Show();
		}

		/// <summary>
		/// Gives the controls of a node (null: the root) tab indexes in the order of the node's
		/// children, and with <paramref name="recursive"/> also those of all levels below.
		/// </summary>
		public void AssignTabOrder(TreeNode node, bool recursive)
		{
			if (node == null)
				node = this.controlTreeRoot;
			for (int i = 0; i < node.Nodes.Count; i++)
			{
				((Control)node.Nodes[i].Tag).TabIndex = i;
				if (recursive)
					this.AssignTabOrder(node.Nodes[i], true);
			}
		}

		private void dialog_Closed(object sender, EventArgs e)
		{
			if (this.closedEventHandler != null)
				this.closedEventHandler(this, new DialogClosedEventArgs((sender as Form).DialogResult));
		}

		private TreeNode CreateTabOrderTree(Control control)
		{
			TreeNode node = new TreeNode(control.Name + " [" + control.Text + "]");
			node.Tag = control;
			node.ImageIndex = node.SelectedImageIndex = 0;
			if (!control.TabStop && control.Controls.Count == 0)
				node.ForeColor = SystemColors.GrayText;

			List<Control> children = new List<Control>();
			foreach (Control child in control.Controls)
				children.Add(child);
			// Stable sort: controls with equal tab indexes keep their order in Controls.
			children = new List<Control>(System.Linq.Enumerable.OrderBy(children, c => c.TabIndex));
			foreach (Control child in children)
				node.Nodes.Add(this.CreateTabOrderTree(child));
			return node;
		}
	}
}
