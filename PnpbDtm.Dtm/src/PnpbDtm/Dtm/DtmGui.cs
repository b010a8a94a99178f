/*
 * Exposes the DTM's GUI class to COM under a fixed GUID and ProgId, and hands its registry setup
 * to the shared helper.
 */
using System;
using System.Runtime.InteropServices;

using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using PrireLin.Services.Extensions.Fdt;

namespace PnpbDtm.Dtm
{
    /// <summary>
    /// PROFINET Passive Bus Termination DTM v1.1 as DTM GUI.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("af58367e-1609-4ffb-aa04-16941643173e"), ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("PF_HD2GTR4PA_PN.DtmGui")]
    public class DtmGui : GUITransparentProxy
    {
        /// <summary>
        /// Adds the GUI category, Control and MiscStatus keys, and removes the ThreadingModel
        /// value.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            DtmComRegistrationHelper.RegisterGui(t);
        }

        /// <summary>
        /// Deletes the whole CLSID key tree, and does nothing if that key is absent.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            DtmComRegistrationHelper.UnregisterGui(t);
        }
    }
}
