/*
 * Shows a virtual tree model in a SmartTreeView by keeping one native node per visible virtual
 * node and updating it when the model calls the IVT methods. Each virtual node's AssignedNode
 * holds its native node, and each native node's Tag holds its virtual node, so selection and
 * expand state can be passed both ways. A full rebuild places breadcrumb nodes and a separator
 * before the real top-level nodes, and realNodeOffset records how many items they take. Structural
 * changes run between SuspendUpdate and ResumeUpdate so the control redraws once per batch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls.VirtualTreeview;
using System.Drawing;

namespace PrireLin.Components.GUI.Xceed
{
    public class VirtualXceedTreeview : global::Xceed.SmartUI.Controls.TreeView.SmartTreeView, IVirtualTreeView
    {
        /// <summary>
        /// The model this control displays; it is created with this control as its view, which is
        /// how the IVT callbacks below are reached.
        /// </summary>
        private VirtualTreeView virtTreeViewImpl;

        /// <summary>
        /// Count of leading top-level items that are breadcrumbs plus their separator, so real
        /// top-level nodes start at this index; for example, two breadcrumbs give items 0 and 1,
        /// the separator at 2, and an offset of 3.
        /// </summary>
        private int realNodeOffset = 0;

        /// <summary>
        /// The virtual node whose state is being changed from the native side; IVTUpdateNode skips
        /// it so the change is not written back onto the native node that caused it.
        /// </summary>
        private VirtualTreeNode ignoreNodePropertyChanges = null;

        /// <summary>
        /// Sets the SmartUI license key once per type, before any instance is built.
        /// </summary>
        static VirtualXceedTreeview()
        {
            global::Xceed.SmartUI.Licenser.LicenseKey=Licenses.GetLicense(typeof(global::Xceed.SmartUI.Licenser));
        }

        public VirtualXceedTreeview()
            :base()
        {
            this.CommonInitialize();
        }

        public VirtualXceedTreeview(IContainer components)
            :base(components)
        {
            this.CommonInitialize();
        }

        public VirtualXceedTreeview(System.Type callerType)
            : base(callerType)
        {
            this.CommonInitialize();
        }

        /// <summary>
        /// Shared by every constructor; the model must exist before any IVT callback or selection
        /// event arrives.
        /// </summary>
        private void CommonInitialize()
        {
            this.virtTreeViewImpl = new VirtualTreeView(this);

            this.SelectedItemChanged += new EventHandler(this.VirtualXceedTreeview_SelectedItemChanged);
            if (!Application.RenderWithVisualStyles) {
                this.UIStyle=global::Xceed.SmartUI.UIStyle.UIStyle.Office2003;
            }
        }

        protected override Padding DefaultMargin
        {
            get
            {
                return Padding.Empty;
            }
        }

        /// <summary>
        /// Passes native selection into the model, mapping the native node to its virtual node
        /// through Tag.
        /// </summary>
        private void VirtualXceedTreeview_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.SelectedItem == null)
            {
                this.virtTreeViewImpl.SelectedNode = null;
                return;
            }
            this.virtTreeViewImpl.SelectedNode = (VirtualTreeNode)this.SelectedItem.Tag;
        }

        /// <summary>
        /// Copies a native expand or collapse into the virtual node's Collapsed flag.
        /// </summary>
        private void VirtualXceedTreeview_Node_ExpandedChanged(object sender, EventArgs e)
        {
            global::Xceed.SmartUI.Controls.TreeView.Node xceedNode = (global::Xceed.SmartUI.Controls.TreeView.Node)sender;
            VirtualTreeNode vtNode = (VirtualTreeNode)xceedNode.Tag;

            // The guard is set only around the assignment, so just the update echoed back for this
            // node is skipped.
            this.ignoreNodePropertyChanges=vtNode;
            vtNode.Collapsed = !xceedNode.Expanded;
            this.ignoreNodePropertyChanges=null;
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public VirtualTreeView VT
        {
            get
            {
                return this.virtTreeViewImpl;
            }
        }

        /// <summary>
        /// Passes model selection to the native control, assigning SelectedItem only when the
        /// native selection's Tag differs from the new node, so an already matching selection is
        /// left as it is.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTSelectionChanged(VirtualTreeNode prevSelectedNode, VirtualTreeNode selectedNode)
        {
            if (selectedNode == null)
            {
                this.SelectedItem=null;
                return;
            }
            if (this.SelectedItem == null || (this.SelectedItem!=null && this.SelectedItem.Tag!=selectedNode))
            {
                this.SelectedItem = (global::Xceed.SmartUI.Controls.TreeView.Node)selectedNode.AssignedNode;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTBeginUpdate()
        {
            this.SuspendUpdate();
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTEndUpdate()
        {
            this.ResumeUpdate();
        }

        /// <summary>
        /// Creates or reuses the native node for newNode, copies all its properties, inserts it at
        /// its visible position, and then adds its visible children recursively beneath it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTNodeAdded(VirtualTreeNode newNode, VirtualTreeNode parentNode)
        {
            this.SuspendUpdate();
            global::Xceed.SmartUI.Controls.TreeView.Node xceedNode = (global::Xceed.SmartUI.Controls.TreeView.Node)newNode.AssignedNode;
            if (xceedNode == null)
            {
                xceedNode = new global::Xceed.SmartUI.Controls.TreeView.Node();
                xceedNode.Tag = newNode;
            }

            newNode.AssignedNode = xceedNode;

            // A null property name makes UpdateNode copy every property.
            this.IVTUpdateNode(newNode, new PropertyChangedEventArgs(null));

            xceedNode.ExpandedChanged += this.VirtualXceedTreeview_Node_ExpandedChanged;
            // The native index counts only the visible siblings before this node in
            // parentNode.Nodes, since hidden siblings have no native node.
            int index = 0;
            // Example: with siblings A (visible), B (hidden), and the new node C, index ends at 1.
            foreach (VirtualTreeNode sibling in parentNode.Nodes)
            {
                if (sibling == newNode)
                {
                    break;
                }
                if (sibling.Visible)
                {
                    index++;
                }
            }
            // A hidden parent has no native node, so its children are placed among the top-level
            // items after the breadcrumbs and separator.
            if (!parentNode.Visible)
            {
                this.Items.Insert(this.realNodeOffset+index, xceedNode);
            }
            else
            {
                ((global::Xceed.SmartUI.Controls.TreeView.Node)parentNode.AssignedNode).Items.Insert(index, xceedNode);
            }

            // Children are added after their parent is inserted, so their parent's AssignedNode is
            // already in place; hidden children are skipped.
            foreach (VirtualTreeNode vNode in newNode.Nodes)
            {
                if (vNode.Visible)
                {
                    this.IVTNodeAdded(vNode, newNode);
                }
            }
            this.ResumeUpdate();
        }

        /// <summary>
        /// With a null removedNode, clears every native child of the parent, or every top-level
        /// item when the parent has no native node; otherwise it unhooks and removes the removed
        /// node's whole native subtree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTNodeRemoved(VirtualTreeNode removedNode, VirtualTreeNode parentNode)
        {
            this.SuspendUpdate();
            global::Xceed.SmartUI.SmartItemCollection parentNodes = this.Items;
            if (parentNode.AssignedNode != null)
            {
                parentNodes = ((global::Xceed.SmartUI.Controls.TreeView.Node)parentNode.AssignedNode).Items;
            }

            if (removedNode == null)
            {
                this.ReleaseXceedNodeStructure(parentNodes);
            }
            else
            {
                global::Xceed.SmartUI.Controls.TreeView.Node xceedNode = (global::Xceed.SmartUI.Controls.TreeView.Node)removedNode.AssignedNode;
                this.ReleaseXceedNodeStructure(xceedNode.Items);

                xceedNode.ExpandedChanged -= this.VirtualXceedTreeview_Node_ExpandedChanged;
                parentNodes.Remove(xceedNode);
            }
            this.ResumeUpdate();
        }

        /// <summary>
        /// Rebuilds one subtree by removing and re-adding it, or, when baseNode is null, rebuilds
        /// the whole control including the breadcrumbs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTUpdateNodeStructure(VirtualTreeNode baseNode)
        {
            this.SuspendUpdate();
            if (baseNode != null)
            {
                this.IVTNodeRemoved(baseNode, baseNode.Parent);
                this.IVTNodeAdded(baseNode, baseNode.Parent);
            }
            else
            {
                // remove all native nodes
                for (int i = this.realNodeOffset; i < this.Items.Count; i++)
                {
                    // Unhooks the expand handler from every native node below each real top-level
                    // node before the items are cleared.
                    this.ReleaseXceedNodeStructure(this.Items[i].Items);
                    ((global::Xceed.SmartUI.Controls.TreeView.Node)this.Items[i]).ExpandedChanged -= this.VirtualXceedTreeview_Node_ExpandedChanged;
                }
                this.Items.Clear();
                // Clear also removed the breadcrumbs and separator, so the offset starts again at
                // zero.
                this.realNodeOffset=0;

                // insert virt nodes
                if (this.virtTreeViewImpl.VirtualRootNode.Visible)
                {
                    // A visible root appears as the single top node; otherwise its children become
                    // the top-level nodes.
                    this.IVTNodeAdded(this.virtTreeViewImpl.VirtualRootNode, this.virtTreeViewImpl.VirtualRootNode.Parent);
                }
                else
                {
                    foreach (VirtualTreeNode vtn in this.virtTreeViewImpl.VirtualRootNode.Nodes)
                    {
                        this.IVTNodeAdded(vtn, vtn.Parent);
                    }
                }
                // insert breadcrumb nodes
                if (this.virtTreeViewImpl.BreadCrumbNodes.Count > 0)
                {
                    // The separator is inserted at index 0 first, and each breadcrumb is then
                    // inserted ahead of it at 0 through Count-1, which leaves the separator last
                    // among them.
                    global::Xceed.SmartUI.Controls.ToolBar.SeparatorTool sep = new global::Xceed.SmartUI.Controls.ToolBar.SeparatorTool();
                    sep.FitHeightToLayout = false;
                    sep.FitWidthToLayout = true;
                    this.Items.Insert(0, sep);
                    for (int i = 0; i < this.virtTreeViewImpl.BreadCrumbNodes.Count; i++)
                    {
                        global::Xceed.SmartUI.Controls.TreeView.Node xceedNode = new global::Xceed.SmartUI.Controls.TreeView.Node();
                        xceedNode.Tag = this.virtTreeViewImpl.BreadCrumbNodes[i];
                        // Breadcrumb nodes are copied with ignoreEnabled set, so they keep their
                        // own Enabled state; they get no AssignedNode link and no expand handler.
                        this.UpdateNode(xceedNode, this.virtTreeViewImpl.BreadCrumbNodes[i], new PropertyChangedEventArgs(null), true);
                        this.Items.Insert(i, xceedNode);
                    }
                    // For example, three breadcrumbs give an offset of 4: three nodes plus the
                    // separator.
                    this.realNodeOffset = this.virtTreeViewImpl.BreadCrumbNodes.Count + 1;
                }
            }
            this.ResumeUpdate();
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void IVTUpdateNode(VirtualTreeNode affectedNode, PropertyChangedEventArgs changedProperty)
        {
            // Skips the node whose change came from the native control itself.
            if (affectedNode != ignoreNodePropertyChanges)
            {
                if (affectedNode.AssignedNode != null)
                {
                    this.UpdateNode((global::Xceed.SmartUI.Controls.TreeView.Node)affectedNode.AssignedNode, affectedNode, changedProperty);
                }
                // breadcrumb nodes
                for (int i = 0; i < this.realNodeOffset-1; i++)
                {
                    // Breadcrumbs occupy indices 0 through realNodeOffset-2, and the separator is
                    // excluded; with an offset of 0 the loop does not run.
                    if (this.Items[i].Tag == affectedNode)
                    {
                        this.UpdateNode((global::Xceed.SmartUI.Controls.TreeView.Node)this.Items[i], affectedNode, changedProperty, true);
                    }
                }
                this.Refresh(true);
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IVTFeatNodeEnabledNotInherited
        {
            get 
            {
                return false;
            }
        }

        private void UpdateNode(global::Xceed.SmartUI.Controls.TreeView.Node xceedTreeNode, VirtualTreeNode sourceNode, PropertyChangedEventArgs changedProperty)
        {
            this.UpdateNode(xceedTreeNode, sourceNode, changedProperty, false);
        }

        /// <summary>
        /// Copies only the property named in changedProperty, or all of them when the name is null;
        /// breadcrumb nodes pass ignoreEnabled so Enabled is never changed.
        /// </summary>
        private void UpdateNode(global::Xceed.SmartUI.Controls.TreeView.Node xceedTreeNode, VirtualTreeNode sourceNode, PropertyChangedEventArgs changedProperty, bool ignoreEnabled)
        {
            if (changedProperty.PropertyName == null || changedProperty.PropertyName == "Text")
            {
                xceedTreeNode.Text = sourceNode.Text;
            }
            if (changedProperty.PropertyName == null || changedProperty.PropertyName == "Image")
            {
                xceedTreeNode.Image = sourceNode.Image;
            }
            if (changedProperty.PropertyName == null || changedProperty.PropertyName == "Enabled")
            {
                if (!ignoreEnabled)
                {
                    xceedTreeNode.Enabled = sourceNode.Enabled;
                }
            }
            if (changedProperty.PropertyName == null || changedProperty.PropertyName == "Collapsed")
            {
                xceedTreeNode.Expanded = !sourceNode.Collapsed;
            }
        }

        /// <summary>
        /// Recursively removes the expand handler from every native node in the collection and its
        /// descendants, then clears the collection.
        /// </summary>
        private void ReleaseXceedNodeStructure(global::Xceed.SmartUI.SmartItemCollection xceedNodes)
        {
            int iniIndex = 0;
            // For the top-level collection, the breadcrumbs and separator are skipped because they
            // are not tree nodes with the handler, but Clear still removes them, so the offset is
            // reset.
            if (xceedNodes == this.Items)
            {
                iniIndex = this.realNodeOffset;
                this.realNodeOffset = 0;
            }

            for (int i = iniIndex; i < xceedNodes.Count; i++)
            {
                global::Xceed.SmartUI.Controls.TreeView.Node xceedTreeNode = (global::Xceed.SmartUI.Controls.TreeView.Node)xceedNodes[i];
                xceedTreeNode.ExpandedChanged -= this.VirtualXceedTreeview_Node_ExpandedChanged;

                ReleaseXceedNodeStructure(xceedTreeNode.Items);
            }
            xceedNodes.Clear();
        }
    }
}
