/*
 * Loads an XML description into a virtual tree view and checks what an adapter shows; the adapter
 * is a WinForms TreeView that receives the virtual tree's notifications. Only node additions are
 * mirrored. Each added node is copied with its whole subtree into TreeNodes tagged with their
 * virtual nodes, and all other notifications are ignored.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using PrireLin.Components.GUI.NativeControls.VirtualTreeview;
using Xunit;

namespace NativeControls.Tests
{
    public class VirtualTreeViewTests
    {
        /// <summary>A tree view that shows the nodes its virtual tree view reports.</summary>
        private class TreeViewAdapter : TreeView, IVirtualTreeView
        {
            public VirtualTreeView VT { get; private set; }

            public TreeViewAdapter()
            {
                // The virtual tree is given this adapter, so its changes come back through the IVT
                // methods below.
                VT = new VirtualTreeView(this);
            }

            public bool IVTFeatNodeEnabledNotInherited { get { return false; } }

            public void IVTNodeAdded(VirtualTreeNode newNode, VirtualTreeNode parentNode)
            {
                // Children of the root become top-level tree nodes, and any other parent is looked
                // up through the tree node that carries it as Tag.
                TreeNodeCollection target = parentNode == VT.RootNode ? Nodes : Find(parentNode).Nodes;
                target.Add(Create(newNode));
            }

            private static TreeNode Create(VirtualTreeNode node)
            {
                // Tag keeps the link back to the virtual node, which Find relies on.
                TreeNode treeNode = new TreeNode(node.Text) { Tag = node };
                foreach (VirtualTreeNode child in node.Nodes)
                    treeNode.Nodes.Add(Create(child));
                return treeNode;
            }

            private TreeNode Find(VirtualTreeNode node)
            {
                // Walks the tree nodes that the recursive Find returns and matches by reference on
                // Tag, returning null when no tree node carries the virtual node.
                foreach (TreeNode treeNode in Nodes.Find("", true))
                    if (treeNode.Tag == node) return treeNode;
                return null;
            }

            public void IVTSelectionChanged(VirtualTreeNode prevSelectedNode, VirtualTreeNode selectedNode) { }
            public void IVTBeginUpdate() { }
            public void IVTEndUpdate() { }
            public void IVTNodeRemoved(VirtualTreeNode removedNode, VirtualTreeNode parentNode) { }
            public void IVTUpdateNode(VirtualTreeNode affectedNode, PropertyChangedEventArgs changedProperty) { }
            public void IVTUpdateNodeStructure(VirtualTreeNode baseNode) { }
        }

        [Fact]
        public void TemplateNodesAreShownByAdapter()
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(
                "<VirtualTreeview>" +
                "<NodeTemplates><NodeTemplate id='channel' text='Channel' /></NodeTemplates>" +
                "<Node text='Device'><Node template='channel' text='Channel 1' /><Node template='channel' /></Node>" +
                "</VirtualTreeview>");
            using (TreeViewAdapter adapter = new TreeViewAdapter())
            {
                adapter.VT.LoadTemplate(xml);

                TreeNode device = Assert.Single(adapter.Nodes.Cast<TreeNode>());
                Assert.Equal("Device", device.Text);
                // The first channel keeps its own text, while the second has none and takes the
                // template's text, Channel.
                Assert.Equal(new[] { "Channel 1", "Channel" }, device.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }
    }
}
