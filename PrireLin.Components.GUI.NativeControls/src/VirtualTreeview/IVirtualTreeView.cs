/*
 * Callbacks through which the virtual tree model informs a view: selection changes with the old
 * and new node, begin/end update bracketing, node additions and removals, property and structure
 * updates, and a feature switch.
 */
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
  public interface IVirtualTreeView
  {
    VirtualTreeView VT { get; }

    void IVTSelectionChanged(VirtualTreeNode prevSelectedNode, VirtualTreeNode selectedNode);
    void IVTBeginUpdate();
    void IVTEndUpdate();
    void IVTNodeAdded(VirtualTreeNode newNode, VirtualTreeNode parentNode);
    void IVTNodeRemoved(VirtualTreeNode removedNode, VirtualTreeNode parentNode);
    void IVTUpdateNode(VirtualTreeNode affectedNode, PropertyChangedEventArgs changedProperty);
    void IVTUpdateNodeStructure(VirtualTreeNode baseNode);

    bool IVTFeatNodeEnabledNotInherited { get; }
  }
}
