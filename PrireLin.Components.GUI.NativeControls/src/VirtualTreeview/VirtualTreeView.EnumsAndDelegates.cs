/*
 * View style choices, a flag set selecting which parts of a virtual tree view are meant, and the
 * event handler signatures for node changed, changing, creation, general node and node property
 * events.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
  public enum ViewStyle
  {
    Complete,
    VirtualRootLevel,
  }

  /// <summary>
  /// All is 0x07, the union of the three single-bit parts.
  /// </summary>
  [Flags]
  public enum VirtualTreeViewComponents
  {
    Templates = 0x01,
    Nodes = 0x02,
    SpecialNodes   = 0x04,

    All = Templates | Nodes | SpecialNodes
  }

  public delegate void VirtualTreeNodeChangedEventHandler(object sender, VirtualTreeNodeChangedEventArgs e);
  public delegate void VirtualTreeNodeChangingEventHandler(object sender, VirtualTreeNodeChangingEventArgs e);
  public delegate void VirtualTreeNodeCreationEventHandler(object sender, VirtualTreeNodeCreationEventArgs e);
  public delegate void VirtualTreeNodeEventHandler(object sender, VirtualTreeNodeEventArgs e);
  public delegate void VirtualTreeNodePropertyChangedEventHandler(object sender, VirtualTreeNodePropertyChangedEventArgs e);
}
