/*
 * Stands in for the frame that hosts the communication DTM. The DTM calls it as container, event
 * sink, topology and scan sink, and every call is answered at once; most calls are also recorded
 * as a short line in Events, so a test can read what the DTM did. Locks, unlocks and saves always
 * succeed. The topology comes only from what a test puts into Children and DtmInfos before the DTM
 * asks; CreateChild never creates a child, and the parent list is always empty.
 */
using System.Collections.Generic;
using Jigfdt.Fdt100;

namespace PnioComm.Tests
{
    /// <summary>
    /// The frame's container as the communication DTM sees it, with the project's topology: the child
    /// DTMs below its channel, by system tag. It grants every lock and records the events.
    /// </summary>
    internal sealed class ProjectFrame : IFdtContainer, IDtmEvents, IFdtTopology, IDtmScanEvents
    {
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Events = new System.Collections.Concurrent.ConcurrentQueue<string>(); // the host's threads add while a test reads
        /// <summary>
        /// Keyed by system tag. It is a plain dictionary, so a test fills it before the DTM starts
        /// asking for children or DTMs.
        /// </summary>
        public readonly Dictionary<string, IDtm> Children = new Dictionary<string, IDtm>();
        /// <summary>The catalogue's device types (DtmInfo elements) and how the project creates a child of one.</summary>
        public string DtmInfos = string.Empty;
        public string GetXmlSchemaPath() => string.Empty;
        public bool LockDataSet(string systemTag) { Events.Enqueue("Lock"); return true; }
        public bool UnlockDataSet(string systemTag) { Events.Enqueue("Unlock"); return true; }
        public bool SaveRequest(string systemTag) { Events.Enqueue("Save"); return true; }

        public void OnOnlineStateChanged(string systemTag, bool onlineState) => Events.Enqueue("Online " + onlineState);
        public void OnParameterChanged(string systemTag, string parameter) => Events.Enqueue("ParameterChanged");
        public void OnPreparedToRelease(string systemTag) => Events.Enqueue("PreparedToRelease");
        public void OnPreparedToReleaseCommunication(string systemTag) => Events.Enqueue("PreparedToReleaseCommunication");
        public void OnApplicationClosed(string invokeId) => Events.Enqueue("ApplicationClosed");
        public void OnChannelFunctionChanged(string systemTag, string channelPath) => Events.Enqueue("ChannelFunctionChanged");
        public void OnDownloadFinished(string invokeId, bool success) => Events.Enqueue("DownloadFinished " + success);
        public void OnErrorMessage(string systemTag, string errorMessage) => Events.Enqueue("Error " + errorMessage);
        public void OnFunctionChanged(string systemTag) => Events.Enqueue("FunctionChanged");
        public void OnInvokedFunctionFinished(string invokeId, bool success) => Events.Enqueue("InvokedFunctionFinished " + success);
        public void OnPrint(string systemTag, string functionCall) => Events.Enqueue("Print " + functionCall);
        public void OnProgress(string systemTag, string title, short percent, bool show) => Events.Enqueue("Progress");
        public void OnScanResponse(string invokeId, string response) => Events.Enqueue("ScanResponse " + response);
        public void OnUploadFinished(string invokeId, bool success) => Events.Enqueue("UploadFinished " + success);
        public void OnScanHardwareResponse(string invokeId, string response) => Events.Enqueue("ScanHardwareResponse " + response);

        /// <summary>
        /// Lists every child tag whatever parent or channel is asked for, in the dictionary's
        /// enumeration order. With no children the DtmSystemTagList element stays empty; two
        /// children give two DtmSystemTag elements inside it.
        /// </summary>
        public string GetChildNodes(string parentSystemTag, string channelPath)
        {
            string tags = string.Empty;
            foreach (string tag in Children.Keys)
                tags += "<DtmSystemTag systemTag=\"" + tag + "\"/>";
            return "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmChildList><DtmSystemTagList>" + tags + "</DtmSystemTagList></DtmChildList></FDT>";
        }

        public string GetParentNodes(string childSystemTag) => "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmParentList><DtmSystemTagList/></DtmParentList></FDT>";
        /// <summary>
        /// Wraps DtmInfos unchanged, so the test must supply complete DtmInfo elements that fit the
        /// declared dtmi and fdt prefixes.
        /// </summary>
        public string GetDtmInfoList() => "<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:dtmi=\"x-schema:DTMInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmInfoList>" + DtmInfos + "</DtmInfoList></FDT>";

        /// <summary>
        /// Logs the request even when the tag is unknown; an unknown tag is answered with null
        /// rather than an exception.
        /// </summary>
        public IDtm GetDtmForSystemTag(string systemTag)
        {
            Events.Enqueue("GetDtm " + systemTag);
            IDtm dtm;
            return Children.TryGetValue(systemTag, out dtm) ? dtm : null;
        }

        public bool ReleaseDtmForSystemTag(string systemTag) { Events.Enqueue("ReleaseDtm " + systemTag); return true; }
        /// <summary>
        /// Only records the device type. The null answer means the project created nothing, so no
        /// tag ever reaches Children this way.
        /// </summary>
        public string CreateChild(string deviceType, string channelPath) { Events.Enqueue("CreateChild " + deviceType); return null; }
        public bool DeleteChild(string systemTag, string channelPath) { Events.Enqueue("DeleteChild " + systemTag); return true; }
    }
}
