using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;

using Jigfdt.Fdt100;

using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PnpbDtm.Dtm
{
    /// <summary>
    /// PROFINET Passive Bus Termination DTM v1.1 as DTM Proxy; implements the IDtmInformation2 interface.
    /// </summary>
    [ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("PF_HD2GTR4PA_PN.Dtm")]
    [ClassInterface(ClassInterfaceType.None), Guid("077f5577-d480-4b37-a4d2-9495a1487726")]
    public class Dtm : DTMTransparentProxyBase, Jigfdt.Fdt100.IDtmInformation2
    {
        /// <summary>
        /// The product code and GUI type are handed to the proxy base; DtmGui must stay registered
        /// under its own CLSID for the GUI to be found.
        /// </summary>
        public Dtm()
            : base(/*productCode=*/"HD2-GTR-4PA.PN", typeof(DtmGui), null)
        {
        }

        #region COM registration
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            // Only the DTM category is registered, not the communication category.
            DtmComRegistrationHelper.RegisterDtm(t);
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            DtmComRegistrationHelper.UnregisterDtm(t);
        }
        #endregion

        protected override IDictionary<string, string> GetDtmSchemaPaths()
        {
            // Schemas are looked up relative to the host path, not this assembly's folder.
            string dtmSchemaPath = System.IO.Path.Combine(_runtimeInformation.HostPath, "Schemas");

            if (Directory.Exists(dtmSchemaPath))
            {
                var DtmSchemaPaths = new Dictionary<string, string>();

                // The key is the protocol id also checked in GetDeviceIdentificationInformation,
                // so the two literals must match.
                DtmSchemaPaths.Add("DFC98364-DAB8-493B-BB92-23B3F92FEBCD", dtmSchemaPath);

                return DtmSchemaPaths;

            }
            else
            {
                // Returns null rather than an empty dictionary when the folder is missing, so
                // callers must handle null.
                return null;
            }
        }

        /// <summary>
        /// gets the device identification information e.g. to identify the device information of a attached device by comparing vendorID, deviceID.
        /// </summary>
        /// <param name="request">the request string</param>
        /// <param name="protocolId">specifies the protocol implementation</param>
        /// <returns>device identification information as string</returns>
        string Jigfdt.Fdt100.IDtmInformation2.GetDeviceIdentificationInformation(string request, string protocolId)
        {
            string requestResponse = string.Empty;
            // Any other protocol id gets an empty string without logging.
            if (protocolId == "DFC98364-DAB8-493B-BB92-23B3F92FEBCD")
            {
                LogEnter("IDtmInformation2.GetDeviceIdentificationInformation", request, protocolId);

                // get response
                requestResponse = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "PnpbDtm.Dtm.GetDeviceIdentification.xml");

                // validate response
                FdtDocumentValidator response = new FdtDocumentValidator(requestResponse, null);

                // check if XML validation failed
                if (!response.ValidationResult().IsSuccess())
                {
                    // try to log response
                    Log.Warn(this, "Failed to validate IDtmInformation2.GetDeviceIdentificationInformation() response: " + requestResponse, null);
                }

                // The response is returned even if validation failed; a failed check only produces
                // a warning.
                LogExit("IDtmInformation2.GetDeviceIdentificationInformation", requestResponse);
            }
            return requestResponse;
        }
    }
}
