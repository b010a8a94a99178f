/*
 * JSON result of an add run: the tool's log messages, the device types that were added and failure
 * details for each package that could not be added.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxmeLix.FDI.Classes.Data
{
    public class clsFDIPackageAddResult
        : clsFDIPackageBase
    {
        [JsonProperty("messages")]
        public List<clsFDIPackageLogMessage> MessageList;

        [JsonProperty("added")]
        public List<clsFDIPackageDeviceType> AddedDeviceList;

        [JsonProperty("failed")]
        public List<clsFDIPackageAddFailDetails> FailList;
    }
}
