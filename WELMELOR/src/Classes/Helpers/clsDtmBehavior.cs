using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using PWID.Classes;
using PWID.Interfaces;

namespace WELMELOR.Classes.Helpers
{
    /// <summary>
    /// How the frame treats the DTMs of one ProgId (or root path): read from the local-machine key
    /// PWDO\DtmBehavior\&lt;key&gt; under the tool's registry path. A flag is on when its value is
    /// "YES" in any case; missing values give the defaults below.
    /// </summary>
    internal class clsDtmBehavior
    {
        internal clsDtmBehavior(string key, string fdtdevicetype, IQuaneVelSystemInformation systeminformation)
        {
            this.Key = key;
            string path = systeminformation.LocalMachineRegistryPath.TrimEnd('\\') + @"\PWDO\DtmBehavior\" + key;
            using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(path, false))
            {
                this.ClipboardValidateAdd = GetFlag(regkey, "ClipboardValidateAdd", true);
                this.PrivatNode = GetFlag(regkey, "PrivateNode", false);
                this.FrameCommunication = GetFlag(regkey, "FrameCommunication", false);
                this.IsGeneric = GetFlag(regkey, "IsGeneric", false);
                this.UploadAfterTopologyScanAdd = GetFlag(regkey, "UploadAfterTopologyScanAdd", false);

                // SupportedScanProtocols: "<id>=<name>;<id>=<name>..."
                var protocols = new List<QuaneVelProtocol>();
                string value = regkey?.GetValue("SupportedScanProtocols") as string;
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (string entry in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] parts = entry.Split(new[] { '=' }, 2);
                        protocols.Add(new QuaneVelProtocol(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : parts[0].Trim()));
                    }
                }
                this.SupportedScanProtocols = protocols.AsReadOnly();
            }
        }

        private static bool GetFlag(RegistryKey regkey, string name, bool defaultvalue)
        {
            string value = regkey?.GetValue(name) as string;
            if (string.IsNullOrEmpty(value))
            {
                return defaultvalue;
            }
            return value.ToUpper() == "YES";
        }

        internal string Key { get; private set; }

        /// <summary>Clipboard inserts let the topology validate the add.</summary>
        internal bool ClipboardValidateAdd { get; private set; }

        /// <summary>The catalogue entry is hidden from the user.</summary>
        internal bool PrivatNode { get; private set; }

        internal bool FrameCommunication { get; private set; }

        internal bool IsGeneric { get; private set; }

        internal bool UploadAfterTopologyScanAdd { get; private set; }

        internal ReadOnlyCollection<QuaneVelProtocol> SupportedScanProtocols { get; private set; }
    }
}
