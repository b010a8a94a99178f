/*
 * Reports whether Windows tablet mode is on by reading the TabletMode value under the current
 * user's ImmersiveShell key.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using IxmeLix5;

namespace IxmeLix.WPF.Classes.General
{
  public static class clsTabletHelper
  {
    private const int SM_CONVERTIBLESLATEMODE = 0x2003;
    private const int SM_TABLETPC = 0x56;
    
    [DllImport("user32.dll", SetLastError = true)]
    static extern int GetSystemMetrics(int nIndex);


    public static bool IsTabletMode
    {
      get
      {
        int tabletmode = 0;

        try
        {
          // A missing value or any read or conversion error leaves the result at 0, so only a
          // stored 1 counts as tablet mode.
          tabletmode = Convert.ToInt32(clsRegistry.GetRegValue(Registry.CurrentUser, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion", "ImmersiveShell",
                                                              "TabletMode", 0));
        }
        catch {}

        return tabletmode == 1;
      }
    }
  }
}
