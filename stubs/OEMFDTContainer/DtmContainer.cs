// Stand-in for the FDT container runtime (OEMFDTContainer): the FDT 1.2 container that the runtime hands to a DTM
// (IDtm.Environment). Its container calls (lock, save, schema path) go to the frame's container of that DTM where
// the frame intercepts them (IDTMCallbackInterceptor.GetEnvironment), which in turn calls the runtime's own data set;
// the DTM's events (IDtmEvents) become the project's DTMListEvents, scan answers go to the frame's container.
using System;
using Jigfdt.Fdt100;

namespace OEMFDTContainer.Runtime
{
    internal sealed class DtmContainer : IFdtContainer, IDtmEvents, IDtmEvents2, IDtmScanEvents, IDisposable
    {
        private DTMListItem m_Item;

        internal DtmContainer(DTMListItem item)
        {
            m_Item = item;
            this.DataSet = new DtmDataSet(item);
        }

        /// <summary>The runtime's own container of the DTM's data set, which the frame's container wraps.</summary>
        internal DtmDataSet DataSet { get; private set; }

        /// <summary>The frame's container of the DTM (null where the frame has none).</summary>
        internal IFdtContainer Intercepted { get; set; }

        private IFdtContainer Container => this.Intercepted ?? this.DataSet;

        private FrameProject Project => m_Item?.Project;

        private string DtmId => m_Item?.DTMID;

        private DTMListEvents Events => this.Project?.DTMList.Events;

        public string GetXmlSchemaPath() => this.Container.GetXmlSchemaPath();

        public bool LockDataSet(string systemTag) => this.Container.LockDataSet(systemTag);

        public bool SaveRequest(string systemTag) => this.Container.SaveRequest(systemTag);

        public bool UnlockDataSet(string systemTag) => this.Container.UnlockDataSet(systemTag);

        public void OnOnlineStateChanged(string systemTag, bool onlineState)
        {
            this.Events?.OnStateChanged(this.Project, this.DtmId, onlineState ? DTMStateEnum.Online : DTMStateEnum.Configured);
        }

        public void OnParameterChanged(string systemTag, string parameter)
        {
            this.Events?.OnParameterChanged(this.Project, this.DtmId);
        }

        public void OnPreparedToRelease(string systemTag)
        {
        }

        public void OnPreparedToReleaseCommunication(string systemTag)
        {
        }

        public void OnApplicationClosed(string invokeId)
        {
            m_Item?.EndInvoke(invokeId, true);
            this.Events?.OnUiFunctionClosed(this.Project, this.DtmId, invokeId);
        }

        public void OnChannelFunctionChanged(string systemTag, string channelPath)
        {
            this.Events?.OnFunctionChanged(this.Project, this.DtmId);
        }

        public void OnFunctionChanged(string systemTag)
        {
            this.Events?.OnFunctionChanged(this.Project, this.DtmId);
        }

        public void OnDownloadFinished(string invokeId, bool success)
        {
            m_Item?.EndInvoke(invokeId, true);
            this.Events?.OnDownloadFinished(this.Project, this.DtmId, success);
        }

        public void OnUploadFinished(string invokeId, bool success)
        {
            m_Item?.EndInvoke(invokeId, true);
            this.Events?.OnUploadFinished(this.Project, this.DtmId, success);
        }

        public void OnErrorMessage(string systemTag, string errorMessage)
        {
            this.Events?.OnError(this.Project, this.DtmId, errorMessage);
        }

        public void OnInvokedFunctionFinished(string invokeId, bool success)
        {
            string functionId = m_Item?.EndInvoke(invokeId, true);
            this.Events?.OnFunctionFinished(this.Project, this.DtmId, functionId ?? "", success);
        }

        /// <summary>The DTM asks the frame to print a function's document (DTMFunctionCallSchema): the project hears the function id.</summary>
        public void OnPrint(string systemTag, string functionCall)
        {
            string functionId = "";
            try
            {
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml(functionCall);
                var call = doc.SelectSingleNode("//*[local-name()='FDTFunctionCall']") as System.Xml.XmlElement;
                functionId = call?.GetAttribute("functionId", "x-schema:DTMFunctionsSchema.xml") ?? "";
            }
            catch (System.Xml.XmlException)
            {
            }
            this.Events?.OnPrint(this.Project, this.DtmId, functionId);
        }

        public void OnProgress(string systemTag, string title, short percent, bool show)
        {
            this.Events?.OnProgress(this.Project, this.DtmId, percent, title, show);
        }

        public void OnScanResponse(string invokeId, string response)
        {
            (this.Intercepted as IDtmScanEvents)?.OnScanResponse(invokeId, response);
        }

        public void OnScanHardwareResponse(string invokeId, string response)
        {
            (this.Intercepted as IDtmScanEvents)?.OnScanHardwareResponse(invokeId, response);
        }

        public void OnStateChanged(string systemTag, string xmlDocument)
        {
            this.Project?.Frame.Log(LogEventTypeEnum.Debug, this.DtmId, "State " + xmlDocument);
        }

        public void Dispose()
        {
            this.Intercepted = null;
            m_Item = null;
        }
    }

    /// <summary>
    /// The runtime's container of one DTM's data set: one lock at a time (none in a read-only project); a save
    /// request marks the project changed (the frame hears DTMParameterChanged), its next save takes the DTM's data.
    /// </summary>
    internal sealed class DtmDataSet : IFdtContainer
    {
        private readonly DTMListItem m_Item;
        private bool m_Locked;

        internal DtmDataSet(DTMListItem item)
        {
            m_Item = item;
        }

        public string GetXmlSchemaPath() => "";

        public bool LockDataSet(string systemTag)
        {
            lock (this)
            {
                if (m_Locked || m_Item.Project.ReadOnly)
                {
                    return false;
                }
                m_Locked = true;
                return true;
            }
        }

        public bool UnlockDataSet(string systemTag)
        {
            lock (this)
            {
                bool was = m_Locked;
                m_Locked = false;
                return was;
            }
        }

        public bool SaveRequest(string systemTag)
        {
            if (m_Item.Project.ReadOnly)
            {
                return false;
            }
            m_Item.Project.DTMList.Events.OnParameterChanged(m_Item.Project, m_Item.DTMID);
            return true;
        }
    }
}
