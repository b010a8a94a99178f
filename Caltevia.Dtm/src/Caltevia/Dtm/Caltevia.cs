/*
 * A COM-visible FDT DTM entry point built on a transparent proxy base. Caltevia hands the base a
 * device string, the CalteviaGui type and no persistence converter. Its explicit interface members
 * pass online parameter requests to the base and answer device identification requests from an
 * embedded XML resource. Both classes register and unregister through the DTM registration helper
 * when the assembly is registered for COM.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.PersistenceConversion;
using BrinoLin.Infrastructure.Localization;

namespace Caltevia.Dtm
{
    [ProgId("DTM_CALTEVIA.DTMMain")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("9233953c-27a5-4268-9b92-bb4c2f727a60")]
    public class Caltevia : DTMTransparentProxyBase, Jigfdt.Fdt100.IDtmOnlineParameter, Jigfdt.Fdt100.IDtmInformation2
    {
        /// <summary>
        /// The base receives the GUI class type so that the proxy can create CalteviaGui. No
        /// persistent data converter is supplied.
        /// </summary>
        public Caltevia()
            : base("*D0-CALTEVIA-Ex12.PA*", typeof(CalteviaGui), (IPersistentDataConverter)null)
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
        /// Each explicit member passes its arguments unchanged to the base method of the same name
        /// and returns that method's result.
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
            // Any protocol id other than the one tested below gets this empty string as the
            // answer.
            string result = string.Empty;
            
            base.LogEnter("IDtmInformation2.GetDeviceIdentificationInformation", new object[] {request, protocolId});
            // The caller's id is upper-cased, so a lowercase id still matches the upper-case
            // constant.
            if (protocolId.ToUpperInvariant() == "036D1499-387B-11D4-86E1-00E0987270B9")
            {
                result = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Caltevia).Assembly, "Caltevia.Dtm.DeviceIdentification.xml");
            }

            // The exit is logged with the result, including an empty one.
            base.LogExit("IDtmInformation2.GetDeviceIdentificationInformation", result);

            return result;
        }
        #endregion
    }

    [ProgId("DTM_CALTEVIA.Gui")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("78f7fb9a-058f-45a6-8291-67182828a0b0")]
    [ComVisible(true)]
    public class CalteviaGui : GUITransparentProxy
    {
        /// <summary>
        /// The GUI class uses the helper's GUI registration, which is separate from the DTM's.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            DtmComRegistrationHelper.RegisterGui(t);
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            DtmComRegistrationHelper.UnregisterGui(t);
        }
    }
}
