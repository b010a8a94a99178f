/*
 * Collects the AdminDevicesCatalog menu entries offered by every device object of the kernel and
 * by every add-in, and turns each entry into a clsAction whose Tag records where it came from.
 * When an action fires, its handler unpacks the Tag. Device entries start the device's
 * application. Add-in entries go through ExecuteAddinMenu, which asks the add-in for user
 * interface info and then either shows a window, modal or not, or starts the add-in's application.
 * Handlers report exceptions through PWDebug.ShowException instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using PWID.Classes;
using PWID.Interfaces;

namespace IxmeLix.WPF.Classes.General
{
  public static class clsQuaneVelFunctionHelper
  {
    public static List<Action.clsAction> GetDeviceCatalogueAdminFunctionList(IQuaneVelUIKernel2 pwpo)
    {
      // Keys are the caption plus a running counter, so equal captions from different sources
      // never collide in the SortedList. The result comes out ordered by that key as text, for
      // example "Export0" before "Import1".
      SortedList<string, Action.clsAction> actionlist = new SortedList<string, Action.clsAction>();
      int index = 0;

      IQuaneVelKernel2 kernel2 = pwpo.QuaneVelKernel as IQuaneVelKernel2;

      if (pwpo != null)
      {
        foreach (var next in kernel2.DeviceObjectCollection)
        {
          // Each Begin call is paired right away with its End call, so the menu query runs
          // synchronously. A null IAsyncResult or a null list just skips this source.
          var res = next.BeginGetMenu(PWID.Enumerations.QuaneVelEnumMenuTyp.AdminDevicesCatalog, null, null, null);
          if (res != null)
          {
            var menuitemlist = next.EndGetMenu(res);
            if (menuitemlist != null)
            {
              if (menuitemlist.Count > 0)
              {
                foreach (QuaneVelMenuItem nextmenuitem in menuitemlist)
                {
                    Action.clsAction action = new Action.clsAction(nextmenuitem.Id, nextmenuitem.Caption, "",
                        Action_PWDOMenu,
                        true);

                    // The Tag carries the device and the menu item so that Action_PWDOMenu can act
                    // on the right source later.
                    action.Tag = new Tuple<IQuaneVelDevice, QuaneVelMenuItem>(next, nextmenuitem);

                    actionlist.Add(nextmenuitem.Caption + (index++).ToString(), action);
                }
              }
            }
          }
        }
      }

      var addincollection = pwpo.AddinCollection;
      if (addincollection != null)
      {
        foreach (var nextaddin in addincollection)
        {
          var res = nextaddin.BeginGetMenu(PWID.Enumerations.QuaneVelEnumMenuTyp.AdminDevicesCatalog, null, null, null);
          if (res != null)
          {
            var menuitemlist = nextaddin.EndGetMenu(res);
            if (menuitemlist != null)
            {
              if (menuitemlist.Count > 0)
              {
                foreach (QuaneVelMenuItem nextmenuitem in menuitemlist)
                {
                  Action.clsAction action = new Action.clsAction(nextmenuitem.Id, nextmenuitem.Caption, "",
                      Action_AddinMenu,
                      true);

                  // The add-in tuple also keeps the UI kernel, which ExecuteAddinMenu needs in
                  // order to show windows.
                  action.Tag = new Tuple<IQuaneVelUIKernel2, IQuaneVelAddinKernel, QuaneVelMenuItem>(pwpo, nextaddin, nextmenuitem);

                  actionlist.Add(nextmenuitem.Caption + (index++).ToString(), action);
                }
              }
            }
          }
        }
      }

      return new List<Action.clsAction>(actionlist.Values);
    }

    private static void Action_PWDOMenu(Action.clsAction action)
    {
      try
      {
        IxmeLix5.PWDebug.TraceIn();

        // A Tag of any other shape is silently ignored.
        var value = action.Tag as Tuple<IQuaneVelDevice, QuaneVelMenuItem>;
        if (value != null)
        {
          // The application is started without waiting for completion, and the menu item's UiTyp
          // and UiTypInfo are passed through unchanged.
          value.Item1.BeginStartApplication(value.Item2.UiTyp, value.Item2.UiTypInfo, null, null);
        }

        IxmeLix5.PWDebug.TraceOut();
      }
      catch (Exception ex)
      {
        IxmeLix5.PWDebug.ShowException(ex);
      }
    }

    private static void Action_AddinMenu(Action.clsAction action)
    {
      try
      {
        IxmeLix5.PWDebug.TraceIn();

        var value = action.Tag as Tuple<IQuaneVelUIKernel2, IQuaneVelAddinKernel, QuaneVelMenuItem>;
        if (value != null)
        {
          ExecuteAddinMenu(value.Item1, value.Item2, value.Item3);
        }

        IxmeLix5.PWDebug.TraceOut();
      }
      catch (Exception ex)
      {
        IxmeLix5.PWDebug.ShowException(ex);
      }
    }

    public static void ExecuteAddinMenu(IQuaneVelUIKernel2 uikernel, IQuaneVelAddinKernel addin, QuaneVelMenuItem menuitem)
    {
      try
      {
        IxmeLix5.PWDebug.TraceIn();

        if (menuitem != null)
        {
          PWID.Enumerations.QuaneVelEnumWindowDisplayTyp windowdisplaytype;
          bool windowdisplaytypsupported;

          // A non-empty name leads to showing a window. An empty one, including when the add-in
          // offers no user interface info, falls back to BeginStartApplication.
          string progid = GetUserInterfaceProgId(addin, menuitem.UiTyp, menuitem.UiTypInfo, out windowdisplaytype, out windowdisplaytypsupported);
          if (progid != "")
          {
            switch (windowdisplaytype)
            {
              // Both modal display types go through AsyncActionHelper.ShowModalWindow. Every other
              // type, including the OnScreen default, opens through BeginShowWindow with the value
              // of clsGuid.GetGuid().
              case PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.ApplicationModal:
              case PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.MainApplicationModal:
                IxmeLix5.AsyncActionHelper.ShowModalWindow(uikernel, addin, menuitem.UiTyp, menuitem.UiTypInfo);
                break;
              default:
                uikernel.BeginShowWindow(IxmeLix5.clsGuid.GetGuid(), addin, menuitem.UiTyp, menuitem.UiTypInfo, null, null);
                break;
            }
          }
          else
          {
            addin.BeginStartApplication(menuitem.UiTyp, menuitem.UiTypInfo, null, null);
          }
        }

        IxmeLix5.PWDebug.TraceOut();
      }
      catch (Exception ex)
      {
        IxmeLix5.PWDebug.ShowException(ex);
      }
    }

    /// <summary>
    /// Returns "" and OnScreen when src does not implement IQuaneVelControlInformation or reports
    /// no info. windowdisplaytypsupported tells whether windowdisplaytyp came from src.
    /// </summary>
    public static string GetUserInterfaceProgId(object src, PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo,
                                                out PWID.Enumerations.QuaneVelEnumWindowDisplayTyp windowdisplaytyp, out bool windowdisplaytypsupported)
    {
      string progid = "";
      windowdisplaytypsupported = false;
      windowdisplaytyp = PWID.Enumerations.QuaneVelEnumWindowDisplayTyp.OnScreen;

      var ci = src as PWID.Interfaces.IQuaneVelControlInformation;
      if (ci != null)
      {
        var res = ci.BeginGetUserInterfaceInfo(typ, typinfo, null, null);
        if (res != null)
        {
          var uii = ci.EndGetUserInterfaceInfo(res);
          if (uii != null)
          {
            progid = uii.AssemblyClassname;
            windowdisplaytypsupported = true;
            windowdisplaytyp = uii.WindowDisplayType;
          }
        }
      }

      return progid;
    }
  }
}
