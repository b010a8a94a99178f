/*
 * Exposes a DTM and its GUI as COM classes. RalveZo forwards the online parameter calls to its
 * proxy base and serves device identification XML from an embedded resource, while RalveZoGui adds
 * only COM registration. Each class's register and unregister hooks pass its Type to
 * DtmComRegistrationHelper, which writes or deletes its CLSID entries.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.PersistenceConversion;
using BrinoLin.Infrastructure.Localization;

namespace RalveZo.Dtm
{
    [ProgId("DTM_RALVEZO.DTMMain")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("fcc3b29a-375f-48d3-8375-2f82d1eb0b8d")]
    public class RalveZo : DTMTransparentProxyBase, Jigfdt.Fdt100.IDtmOnlineParameter, Jigfdt.Fdt100.IDtmInformation2
    {
        /// <summary>
        /// Passes the base a string, the GUI class type and no persistent data converter.
        /// </summary>
        public RalveZo()
            : base("*D0-TI-Ex8.PA.*", typeof(RalveZoGui), (IPersistentDataConverter)null)
        {

        }

        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            DtmComRegistrationHelper.RegisterDtm(t);
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            DtmComRegistrationHelper.UnregisterDtm(t);
        }

        #region Online Params
        /// <summary>
        /// These explicit interface members are reachable only through the interface; each forwards
        /// to the base method of the same name and returns its result.
        /// </summary>
        bool Jigfdt.Fdt100.IDtmOnlineParameter.CancelAction(string invokeId)
        {
            return base.CancelAction(invokeId);
        }

        bool Jigfdt.Fdt100.IDtmOnlineParameter.DownloadRequest(string invokeId, string parameterPath)
        {
            return base.DownloadRequest(invokeId, parameterPath);
        }

        bool Jigfdt.Fdt100.IDtmOnlineParameter.UploadRequest(string invokeId, string parameterPath)
        {
            return base.UploadRequest(invokeId, parameterPath);
        }
        #endregion

        #region IDtmInformation2 Members
        string Jigfdt.Fdt100.IDtmInformation2.GetDeviceIdentificationInformation(string request, string protocolId)
        {
            string result = string.Empty;
            
            base.LogEnter("IDtmInformation2.GetDeviceIdentificationInformation", new object[] {request, protocolId});
            // Upper-casing lets a lowercase protocol id match; any other id, or one with braces,
            // leaves the result empty.
            if (protocolId.ToUpperInvariant() == "036D1499-387B-11D4-86E1-00E0987270B9")
            {
                // Reads the XML text embedded in this class's own assembly under the given
                // resource name.
                result = ResourceManager.GetEmbeddedTextFromAssembly(typeof(RalveZo).Assembly, "RalveZo.Dtm.DeviceIdentification.xml");
            }

            // The exit log records the same value that is returned, whether empty or not.
            base.LogExit("IDtmInformation2.GetDeviceIdentificationInformation", result);

            return result;
        }
        #endregion
    }

    [ProgId("DTM_RALVEZO.Gui")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("a68a39b2-fe0a-4c4b-8243-e145b25b7e5c")]
    [ComVisible(true)]
    public class RalveZoGui : GUITransparentProxy
    {
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            // GUI registration adds the GUI category, Control and MiscStatus keys rather than the
            // DTM category.
            DtmComRegistrationHelper.RegisterGui(t);
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            DtmComRegistrationHelper.UnregisterGui(t);
        }
    }
}
