/*
 * JSON result of a remove run: the tool's log messages, the removed entries and failure details
 * for each entry that could not be removed.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxmeLix.FDI.Classes.Data
{
    public class clsFDIPackageRemoveResult
        : clsFDIPackageBase
    {
        [JsonProperty("messages")]
        public List<clsFDIPackageLogMessage> MessageList;

        [JsonProperty("removed")]
        public List<clsFDIPackageRemoveDeviceType> RemovedList;

        [JsonProperty("failed")]
        public List<clsFDIPackageRemoveFailDetails> FailList;
    }
}
