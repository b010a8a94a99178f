using System.Windows;
using System.Windows.Controls;
using IxmeLix5;
using PWID.Interfaces;

namespace IxmeLix.WPF.Classes.General
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// Window functions
  /// </summary>
  /// ------------------------------------------------------------------------------

  public static class clsWPFWindowHelper
  {

    /// <summary>
    /// Shows, restores and activates the window so it ends up in front even when it was hidden or
    /// minimized.
    /// </summary>
    public static void BringWindowToFront(Window wnd)
    {
      // #PAC25501 Avoid that the application main window is never shown
      if (!wnd.IsVisible)
      {
        wnd.Show();
      }
      if (wnd.WindowState == WindowState.Minimized)
      {
        wnd.WindowState = WindowState.Normal;
      }
      wnd.Activate();
      // Setting Topmost true and then false lifts the window above others once without keeping it
      // pinned on top; keep both lines and their order.
      wnd.Topmost = true;  // important
      wnd.Topmost = false; // important
      // Focus comes last so keyboard input goes to the window after it has been raised.
      wnd.Focus();         // important
    }




  }
}
