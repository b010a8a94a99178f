/*
 * Exposes a COM-visible device type manager and its companion GUI class to a frame application,
 * with registry work for both handed to DtmComRegistrationHelper. The manager gives the base proxy
 * its display name and the DtmGui type when it is constructed. Schema lookup and device
 * identification answer for a single protocol identifier. Schema paths point at a
 * Resources\Schemas folder under the host path. Identification requests are parsed, matched on
 * sub-device code, and answered with an embedded XML document that is validated and logged before
 * it is returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace Calveto.Dortador.Dtm
{
    /// <summary>
    /// RegisterDtm and UnregisterDtm build their registry path from this Guid, so changing it
    /// leaves keys written under the old value in place.
    /// </summary>
    [ProgId("DRADARIX.Dtm")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("d6ca0d1f-2e76-4c06-a066-deca5a9b6821")]
    [ComVisible(true)]
    public class Dtm : DTMTransparentProxyBase, IDtmInformation2
    {
        /// <summary>
        /// Handing typeof(DtmGui) to the base ties this manager to the GUI class declared below.
        /// </summary>
        public Dtm() :
            base("DTM for Ethernet-CALVETO Rail Field Switch", typeof(DtmGui), null)
        {
        }

        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            // Runs during COM registration; it adds the DTM category key and removes the
            // ThreadingModel value under this class's CLSID.
            DtmComRegistrationHelper.RegisterDtm(t);
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            // Deletes the whole CLSID subtree for this class, if it exists.
            DtmComRegistrationHelper.UnregisterDtm(t);
        }

        protected override IDictionary<string, string> GetDtmSchemaPaths()
        {
            // For example, a host path of D:\Host gives D:\Host\Resources\Schemas.
            string resource_path = Path.Combine(_runtimeInformation.HostPath, @"Resources\Schemas");
            // When the folder is absent this returns null rather than an empty dictionary, so
            // callers get no schema location at all.
            if (Directory.Exists(resource_path))
            {
                Dictionary<string, string> schemaPaths = new Dictionary<string, string>();
                schemaPaths.Add("DFC98364-DAB8-493B-BB92-23B3F92FEBCD", resource_path); // ProtocolIdentifierCALVETO
                return schemaPaths;
            }
            else
                return null;
        }

        string IDtmInformation2.GetDeviceIdentificationInformation(string request, string protocolId)
        {
            string docText = string.Empty;
            // Any other protocol id skips parsing and logging and returns the empty string.
            if (protocolId == "DFC98364-DAB8-493B-BB92-23B3F92FEBCD")
            {
                base.LogEnter("IDtmInformation2.GetDeviceIdentificationInformation", request, protocolId);
                // The request XML is read into a device description, and its SubDeviceType picks
                // the reply document.
                DtmType dev = TypeRequest.ReadDeviceParamsFromFdtXml(request);
                // Codes are tested as substrings in this order and the first hit wins. For
                // example, "X-IA16" fails IC08, IC16, IC24 and IA08 before it loads the IA16
                // resource.
                if (dev.SubDeviceType.Contains("IC08"))
                {
                    docText = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "Calveto.Dortador.Dtm.GetDeviceIdentificationIc08.xml");
                }
                else if (dev.SubDeviceType.Contains("IC16"))
                {
                    docText = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "Calveto.Dortador.Dtm.GetDeviceIdentificationIc16.xml");
                }
                else if (dev.SubDeviceType.Contains("IC24"))
                {
                    docText = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "Calveto.Dortador.Dtm.GetDeviceIdentificationIc24.xml");
                }
                else if (dev.SubDeviceType.Contains("IA08"))
                {
                    docText = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "Calveto.Dortador.Dtm.GetDeviceIdentificationIa08.xml");
                }
                else if (dev.SubDeviceType.Contains("IA16"))
                {
                    docText = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "Calveto.Dortador.Dtm.GetDeviceIdentificationIa16.xml");
                }
                else if (dev.SubDeviceType.Contains("IA24"))
                {

                    docText = ResourceManager.GetEmbeddedTextFromAssembly(typeof(Dtm).Assembly, "Calveto.Dortador.Dtm.GetDeviceIdentificationIa24.xml");
                }
                else
                {
                    Log.Warn(this, "No GetDeviceIdentification for " + dev.SubDeviceType);
                }
                // A failed validation only logs a warning; docText is returned unchanged either
                // way.
                FdtDocumentValidator validator = new FdtDocumentValidator(docText);
                if (!validator.ValidationResult().IsSuccess())
                {
                    Log.Warn(this, "Failed to validate IDtmInformation2.GetDeviceIdentificationInformation() response: " + docText);
                }
                // The exit log records exactly the text that is handed back to the caller.
                base.LogExit("IDtmInformation2.GetDeviceIdentificationInformation", docText);
            }

            return docText;
        }
    }

    /// <summary>
    /// RegisterGui and UnregisterGui key their registry entries on this Guid.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("DRADARIX.DtmGui")]
    [Guid("ac3c52df-d9ca-4e55-8991-cf821cb2bb0b")]
    [ComVisible(true)]
    public class DtmGui : GUITransparentProxy
    {
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            // Writes the GUI category, Control and MiscStatus keys and drops ThreadingModel under
            // this CLSID.
            DtmComRegistrationHelper.RegisterGui(t);
        }

        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            DtmComRegistrationHelper.UnregisterGui(t);
        }

        /// <summary>
        /// COM activation of a visible .NET class needs a public parameterless constructor.
        /// </summary>
        public DtmGui()
        {
        }
    }
}
