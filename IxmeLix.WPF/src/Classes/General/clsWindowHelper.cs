/*
 * Changes the Win32 styles of WPF windows to remove the icon or caption buttons, and stores and
 * restores a window's size and position as a text setting under the current user's registry path
 * in the "Windows" section. SavePosition writes "WxH+X+Y" for a normal window or "MAXIMIZEDx" for
 * a maximized one. RestorePosition parses that format and clamps the rectangle to the virtual
 * screen. Both methods derive the value name the same way, so a save and a restore must resolve to
 * the same name.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using PWID.Interfaces;
using IxmeLix5;

namespace IxmeLix.WPF.Classes.General
{
  public static class clsWindowHelper
  {
    private const int GWL_STYLE = -16;
    private const int GWL_EXSTYLE = -20;

    // Extended window styles
    private const int WS_EX_DLGMODALFRAME = 0x00000001;

    private const int SWP_NOSIZE = 0x0001;
    private const int SWP_NOMOVE = 0x0002;
    private const int SWP_NOZORDER = 0x0004;
    private const int SWP_FRAMECHANGED = 0x0020;
    private const uint WM_SETICON = 0x0080;

    // Window styles
    const int WS_MAXIMIZEBOX = 0x10000;
    const int WS_MINIMIZEBOX = 0x20000;
    const int WS_SYSMENU = 0x80000;

    [DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hwnd, int index);

    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter,
        int x, int y, int width, int height, uint flags);

    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Each Remove method needs the window's HWND, which WindowInteropHelper reports as IntPtr.Zero
    /// until the window's source exists, so these calls only take effect after that point.
    /// </summary>
    public static void RemoveIcon(Window window)
    {
      var hwnd = new WindowInteropHelper(window).Handle;
      var extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
      // The modal dialog frame hides the caption icon. SetWindowPos with SWP_FRAMECHANGED makes
      // Windows recalculate the frame so the change shows, while the other flags keep the size,
      // position and Z order.
      SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
      SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
    }

    public static void RemoveMaximizeButton(Window window)
    {
      var hwnd = new WindowInteropHelper(window).Handle;
      var style = GetWindowLong(hwnd, GWL_STYLE);
      SetWindowLong(hwnd, GWL_STYLE, style & ~WS_MAXIMIZEBOX);
    }

    public static void RemoveMinimizeButton(Window window)
    {
      var hwnd = new WindowInteropHelper(window).Handle;
      var style = GetWindowLong(hwnd, GWL_STYLE);
      SetWindowLong(hwnd, GWL_STYLE, style & ~WS_MINIMIZEBOX);
    }

    public static void RemoveCloseButton(Window window)
    {
      var hwnd = new WindowInteropHelper(window).Handle;
      // Clearing WS_SYSMENU removes the system menu, which also takes the minimize and maximize
      // buttons and the icon off the caption, not only the close button.
      SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
    }

    /// <summary>
    /// Returns true when a stored setting was applied, either as maximized or as a positive size.
    /// With restoresize false, w and h stay 0, so a stored position is not applied either.
    /// </summary>
    public static bool RestorePosition(IQuaneVelUIKernel uikernel, Window wnd, bool restoresize = true, bool restoreposition = true, string name = "", string defsetting = "")
    {
      bool maximized = false;

      var key = uikernel.SystemInformation.CurrentUserRegistryPath;
      var section = "Windows";
      if (string.IsNullOrEmpty(name))
      {
        name = wnd.Name;
        if (string.IsNullOrEmpty(name))
        {
          name = wnd.GetType().Name;
        }
      }

      string pos = clsRegistry.GetSettingExt(key, section, name, defsetting);

      if (!string.IsNullOrEmpty(pos))
      {
        // For "1024x768+100+50", tok is {"1024x768","100","50"} and tok2 gives w=1024 and h=768,
        // then x=100 and y=50. Parts that don't parse stay 0.
        var tok = pos.Split('+');

        int w = 0, h = 0, x = 0, y = 0;

        if (restoresize && tok.Length >= 1)
        {
          var tok2 = tok[0].Split('x');
          // "MAXIMIZEDx" splits into two parts, which is why SavePosition writes the trailing x.
          if (tok2.Length >= 2)
          {
            if (tok2[0] == "MAXIMIZED")
            {
              wnd.WindowState = WindowState.Maximized;
              maximized = true;
            }
            else
            {
              try
              {
                w = Convert.ToInt32(tok2[0]);
              }
              catch { }

              try
              {
                h = Convert.ToInt32(tok2[1]);
              }
              catch { }
            }
          }
        }

        if (!maximized && restoreposition && tok.Length >= 3)
        {
          try
          {
            x = Convert.ToInt32(tok[1]);
          }
          catch { }

          try
          {
            y = Convert.ToInt32(tok[2]);
          }
          catch { }

          if (w > 0 && h > 0)
          {
            if (w > System.Windows.Forms.SystemInformation.VirtualScreen.Width)
            {
              w = System.Windows.Forms.SystemInformation.VirtualScreen.Width;
            }

            if (h > System.Windows.Forms.SystemInformation.VirtualScreen.Height)
            {
              h = System.Windows.Forms.SystemInformation.VirtualScreen.Height;
            }

            // Example: with a virtual screen at X=0 and width 1920, w=800 and x=1500 give 2300 >
            // 1920, so x becomes 1120 to keep the right edge on screen.
            if (x + w > System.Windows.Forms.SystemInformation.VirtualScreen.Width + System.Windows.Forms.SystemInformation.VirtualScreen.X)
            {
              x = System.Windows.Forms.SystemInformation.VirtualScreen.Width + System.Windows.Forms.SystemInformation.VirtualScreen.X - w;
            }
            else if (x < System.Windows.Forms.SystemInformation.VirtualScreen.X)
            {
              x = System.Windows.Forms.SystemInformation.VirtualScreen.X;
            }

            if (y + h > System.Windows.Forms.SystemInformation.VirtualScreen.Height + System.Windows.Forms.SystemInformation.VirtualScreen.Y)
            {
              y = System.Windows.Forms.SystemInformation.VirtualScreen.Height + System.Windows.Forms.SystemInformation.VirtualScreen.Y - h;
            }
            else if (y < System.Windows.Forms.SystemInformation.VirtualScreen.Y)
            {
              y = System.Windows.Forms.SystemInformation.VirtualScreen.Y;
            }
          }
        }

        if (!maximized)
        {
          if (w > 0 && h > 0)
          {
            wnd.WindowState = WindowState.Normal;

            if (restoreposition)
            {
              wnd.Left = x;
              wnd.Top = y;
            }

            if (restoresize)
            {
              wnd.Width = w;
              wnd.Height = h;
            }

            maximized = true;
          }
        }
      }

      return maximized;
    }

    public static void SavePosition(IQuaneVelUIKernel uikernel, Window wnd, string name = "")
    {
      string val = "";

      // A minimized window matches neither case and saves an empty value.
      switch (wnd.WindowState)
      {
        case WindowState.Normal:
          // The "0" format rounds to whole numbers, so a width of 1024.4 is written as 1024.
          val = wnd.Width.ToString("0") + "x" + wnd.Height.ToString("0") + "+" + wnd.Left.ToString("0") + "+" + wnd.Top.ToString("0");
          break;

        case WindowState.Maximized:
          val = "MAXIMIZEDx";
          break;
      }

      if (string.IsNullOrEmpty(name))
      {
        name = wnd.Name;
        if (string.IsNullOrEmpty(name))
        {
          name = wnd.GetType().Name;
        }
      }

      var key = uikernel.SystemInformation.CurrentUserRegistryPath;
      var section = "Windows";

      clsRegistry.SaveSettingExt(key, section, name, val);
    }
  }
}
