using System.Collections.Generic;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;

namespace FDT12Host.Tests
{
    /// <summary>The frame's container as a DTM sees it: it grants every lock and records the events.</summary>
    internal sealed class TestFrame : IFdtContainer, IDtmEvents
    {
        public readonly List<string> Events = new List<string>();

        public string GetXmlSchemaPath() => string.Empty;
        public bool LockDataSet(string systemTag) { Events.Add("Lock"); return true; }
        public bool UnlockDataSet(string systemTag) { Events.Add("Unlock"); return true; }
        public bool SaveRequest(string systemTag) { Events.Add("Save"); return true; }

        public void OnOnlineStateChanged(string systemTag, bool onlineState) => Events.Add("Online " + onlineState);
        public void OnParameterChanged(string systemTag, string parameter) => Events.Add("ParameterChanged");
        public void OnPreparedToRelease(string systemTag) => Events.Add("PreparedToRelease");
        public void OnPreparedToReleaseCommunication(string systemTag) => Events.Add("PreparedToReleaseCommunication");
        public void OnApplicationClosed(string invokeId) => Events.Add("ApplicationClosed");
        public void OnChannelFunctionChanged(string systemTag, string channelPath) => Events.Add("ChannelFunctionChanged");
        public void OnDownloadFinished(string invokeId, bool success) => Events.Add("DownloadFinished " + success);
        public void OnErrorMessage(string systemTag, string errorMessage) => Events.Add("Error " + errorMessage);
        public void OnFunctionChanged(string systemTag) => Events.Add("FunctionChanged");
        public void OnInvokedFunctionFinished(string invokeId, bool success) => Events.Add("InvokedFunctionFinished " + success);
        public void OnPrint(string systemTag, string functionCall) => Events.Add("Print");
        public void OnProgress(string systemTag, string title, short percent, bool show) => Events.Add("Progress");
        public void OnScanResponse(string invokeId, string response) => Events.Add("ScanResponse");
        public void OnUploadFinished(string invokeId, bool success) => Events.Add("UploadFinished " + success);

        /// <summary>The FDT user information document a frame passes to Config.</summary>
        public static string UserInfo(string userLevel) =>
            "<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userName=\"test\" userLevel=\"" + userLevel + "\" administrator=\"0\" oemService=\"0\"/></FDT>";
    }

    /// <summary>A frame's property bag for a DTM's persisted data.</summary>
    internal sealed class PropertyBag : UCOMIPropertyBag
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog)
        {
            Values.TryGetValue(pszPropName, out pVar);
        }

        public void Write(string pszPropName, ref object pVar)
        {
            Values[pszPropName] = pVar;
        }
    }
}
