/*
 * Lets a host expose its VirtualControlAdapter and declares the event handler signatures for
 * virtual control events, layout events and preferred-size queries, each with its own event-args
 * type.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls
{
  #region IVirtualControlHost

  public interface IVirtualControlHost
  {
    VirtualControlAdapter VirtualControlAdapter { get; }
  }
  #endregion

  public delegate void VirtualControlEventHandler(object sender, VirtualControlEventArgs e);
  public delegate void VirtualControlLayoutEventHandler(object sender, VirtualControlLayoutEventArgs e);
  public delegate void VirtualControlPreferredSizeEventHandler(object sender, VirtualControlPreferredSizeEventArgs e);
}
