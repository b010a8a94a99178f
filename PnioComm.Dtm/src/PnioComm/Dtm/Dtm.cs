/*
 * Exposes a COM-creatable DTM object and its GUI object, which hand their registry setup and
 * cleanup to DtmComRegistrationHelper when the assembly is registered or unregistered for COM. The
 * DTM names DtmGui as its GUI type and reports one schema folder beside the host when that folder
 * exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;
using PrireLin.Services.Extensions.Fdt;

namespace PnioComm.Dtm
{
    [ProgId("ValmeRen.Dtm")]
    [Guid("092b9383-786a-40e3-9391-028858d239e2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Dtm : DTMTransparentProxyBase
    {
        /// <summary>
        /// Passes the display name and the GUI proxy type to the base proxy; the third argument is
        /// left null.
        /// </summary>
        public Dtm() : base("PNIO CommDTM", typeof(DtmGui), null)
        {
        }

        [ComRegisterFunction()]
        public static void RegisterFunction(System.Type t)
        {
            DtmComRegistrationHelper.RegisterDtm(t);
        }

        [ComUnregisterFunction()]
        public static void UnregisterFunction(System.Type t)
        {
            DtmComRegistrationHelper.UnregisterDtm(t);
        }

        protected override IDictionary<string, string> GetDtmSchemaPaths()
        {
            // For a host path of C:\Host this gives C:\Host\Schemas; the dictionary maps one fixed
            // GUID key to it, and null is returned when the folder is absent.
            var paths = Path.Combine(_runtimeInformation.HostPath, "Schemas");
            if (System.IO.Directory.Exists(paths))
            {
                return new Dictionary<string, string>
                {
                    {
                        "DFC98364-DAB8-493B-BB92-23B3F92FEBCD",
                        paths
                    },
                };
            }
            return null;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("ValmeRen.DtmGui")]
    [Guid("4c3e4c5d-1513-45ae-b192-15d78a81e6d8")]
    public class DtmGui : GUITransparentProxy
    {
        [ComRegisterFunction()]
        public static void RegisterFunction(System.Type t)
        {
            DtmComRegistrationHelper.RegisterGui(t);
        }

        [ComUnregisterFunction()]
        public static void UnregisterFunction(System.Type t)
        {
            DtmComRegistrationHelper.UnregisterGui(t);
        }
    }
}
