/*
 * JSON result of a list run: a header, the tool's log messages and the device types currently
 * installed.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxmeLix.FDI.Classes.Data
{
    public class clsFDIPackageListResult
        : clsFDIPackageBase
    {
        [JsonProperty("header")]
        public string Header;

        [JsonProperty("messages")]
        public List<clsFDIPackageLogMessage> MessageList;

        [JsonProperty("packages")]
        public List<clsFDIPackageDeviceType> DeviceList;
    }
}
