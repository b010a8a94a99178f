using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.BaseControls
{
  [ToolboxItem(false)]
  public class ControlEx : System.Windows.Forms.Control
  {
    protected override Padding DefaultMargin
    {
      get
      {
        return Padding.Empty;
      }
    }
      
    protected override void WndProc(ref Message m) 
    {
      if (m.Msg == Win32API.WM_WINDOWPOSCHANGED)
      {
        WmWindowPosChanged(ref m);
      }
      else
      {
        base.WndProc(ref m);
      }
    }
    
    /// <summary>
    /// The default window procedure runs first so the window position is final before UpdateBounds
    /// reads it.
    /// </summary>
    private unsafe void WmWindowPosChanged(ref Message m)
    {
      DefWndProc(ref m);
      UpdateBounds();
    
      // Child control directly contained by the TabPage forces the parent's control order to change
      // Need to tell the .NET framework to fix the control order, as it believes the parent's order as most up-to-date
      if (Parent != null) 
      {
        IntPtr hwnd1 = IntPtr.Zero;
        IntPtr hwnd2 = IntPtr.Zero;
        if (Parent.IsHandleCreated)
        {
          hwnd1 = Parent.Handle;
        }
        if (IsHandleCreated)
        {
          hwnd2 = Handle;
        }
        // Runs only when the native parent is the same window as the managed Parent. Otherwise the
        // managed child order does not mirror the native z-order.
        if (Win32API.GetParent(hwnd2) == hwnd1)
        {
          if (!DotNetEnvironment.GetControlState(this, 256) && m.LParam != IntPtr.Zero)
          {
            Win32API.WINDOWPOS* pWINDOWPOS = (Win32API.WINDOWPOS*)(void*)m.LParam;
            // The child index is resynced only when the z-order actually changed. Moves that carry
            // SWP_NOZORDER leave it alone.
            if((pWINDOWPOS->flags & Win32API.SWP_NOZORDER) == 0)
            {
              DotNetEnvironment.UpdateChildControlIndex(this);
            }
          }
        }
      }
    }
  }
}
