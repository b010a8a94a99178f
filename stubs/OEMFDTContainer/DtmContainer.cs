// Stand-in for the FDT container runtime (OEMFDTContainer): the FDT 1.2 container that the runtime hands to a DTM
// (IDtm.Environment). Its container calls (lock, save, schema path) go to the frame's container of that DTM where
// the frame intercepts them (IDTMCallbackInterceptor.GetEnvironment), which in turn calls the runtime's own data set;
// the DTM's events (IDtmEvents) become the project's DTMListEvents, scan answers go to the frame's container; its
// topology calls (IFdtTopology) read and change the project's topology and DTM list; the DTM's close of its user
// interface (IFdtActiveX) closes the frame window that shows it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;
using Jigfdt.Fdt100;

namespace OEMFDTContainer.Runtime
{
    internal sealed class DtmContainer : IFdtContainer, IDtmEvents, IDtmEvents2, IDtmScanEvents, IFdtTopology, IFdtActiveX, IDisposable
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

        /// <summary>The children below a channel of a DTM (all its children where no channel is named).</summary>
        public string GetChildNodes(string parentSystemTag, string channelPath)
        {
            IEnumerable<string> tags = this.Project?.TopologyNodes.Nodes.ToList()
                .Where(n => n.ParentId == parentSystemTag && (string.IsNullOrEmpty(channelPath) || n.ChannelId == channelPath))
                .Select(n => n.Id);
            return "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmChildList>" + SystemTagList(tags) + "</DtmChildList></FDT>";
        }

        /// <summary>The parents of a DTM, the first one as its primary parent.</summary>
        public string GetParentNodes(string childSystemTag)
        {
            List<string> parents = (this.Project?.TopologyNodes.Nodes.ToList() ?? new List<TopologyNode>())
                .Where(n => n.Id == childSystemTag && !string.IsNullOrEmpty(n.ParentId)).Select(n => n.ParentId).Distinct().ToList();
            string primary = parents.Count == 0 ? "" : "<DtmPrimaryParentSystemTag systemTag=\"" + SecurityElement.Escape(parents[0]) + "\"/>";
            return "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmParentList>" + primary + SystemTagList(parents.Skip(1)) + "</DtmParentList></FDT>";
        }

        private static string SystemTagList(IEnumerable<string> tags)
        {
            return "<DtmSystemTagList>" + string.Concat((tags ?? new string[0]).Select(t => "<DtmSystemTag systemTag=\"" + SecurityElement.Escape(t) + "\"/>")) + "</DtmSystemTagList>";
        }

        /// <summary>The DTM types of the catalogue: each installed FDT 1.2 DTM's information (DtmInfo).</summary>
        public string GetDtmInfoList()
        {
            var list = new XmlDocument();
            list.LoadXml("<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\"><DtmInfoList/></FDT>");
            XmlNode infos = list.DocumentElement.FirstChild;
            foreach (XmlElement info in CatalogueInformation().Values)
            {
                infos.AppendChild(list.ImportNode(info, true));
            }
            return list.OuterXml;
        }

        /// <summary>The DtmInfo element of each FDT 1.2 DTM of the catalogue, by its device type entry.</summary>
        private Dictionary<IDeviceTypeInfoEntry, XmlElement> CatalogueInformation()
        {
            var result = new Dictionary<IDeviceTypeInfoEntry, XmlElement>();
            using (var catalog = new DTMCatalog(this.Project.Frame, DataAccessModeEnum.Read))
            {
                foreach (IDeviceTypeInfoEntry entry in catalog.DTMTypeQuery("", "").SelectMany(d => d.DeviceTypes))
                {
                    string information = entry.FdtVersion != null && entry.FdtVersion.Major < 3 ? DTMListItem.Information(entry.Id) : null;
                    if (string.IsNullOrEmpty(information))
                    {
                        continue;
                    }
                    var doc = new XmlDocument();
                    doc.LoadXml(information);
                    if (doc.SelectSingleNode("//*[local-name()='DtmInfo']") is XmlElement info)
                    {
                        result[entry] = info;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a child below the DTM's channel from the catalogue entry whose information lists the device type
        /// (DTMInitSchema document), starts it with that device type and answers its system tag (null: no such type).
        /// </summary>
        public string CreateChild(string deviceType, string channelPath)
        {
            FrameProject project = this.Project;
            if (project == null || project.ReadOnly)
            {
                return null;
            }
            var doc = new XmlDocument();
            doc.LoadXml(deviceType);
            XmlElement version = doc.SelectSingleNode("//*[local-name()='DtmDeviceType']/*[local-name()='VersionInformation']") as XmlElement;
            if (version == null)
            {
                return null;
            }
            IDeviceTypeInfoEntry entry = CatalogueInformation().Where(e => e.Value.SelectNodes(".//*[local-name()='DtmDeviceType']/*[local-name()='VersionInformation']").Cast<XmlElement>()
                    .Any(v => v.GetAttribute("name") == version.GetAttribute("name") && v.GetAttribute("vendor") == version.GetAttribute("vendor")
                           && v.GetAttribute("version") == version.GetAttribute("version")))
                .Select(e => e.Key).FirstOrDefault();
            if (entry == null)
            {
                project.Frame.Log(LogEventTypeEnum.Warning, this.DtmId, "No DTM of the catalogue offers the device type " + version.GetAttribute("name"));
                return null;
            }
            var child = (DTMListItem)project.DTMList.AddDtm(new TypeInfoProviderFdt1(entry));
            child.InitDeviceType = deviceType;
            project.TopologyNodes.AddDTM(child.DTMID, this.DtmId, channelPath, true);
            child.OpenDTM();
            return child.DTMID;
        }

        /// <summary>Removes a child from below the DTM's channel and from the project.</summary>
        public bool DeleteChild(string systemTag, string channelPath)
        {
            FrameProject project = this.Project;
            if (project == null || project.ReadOnly || !project.TopologyNodes.Nodes.ToList().Any(n => n.Id == systemTag && n.ParentId == this.DtmId))
            {
                return false;
            }
            project.TopologyNodes.RemoveDTM(systemTag, this.DtmId, true, true);
            return true;
        }

        /// <summary>The started DTM of a system tag of the project (null when there is none).</summary>
        public IDtm GetDtmForSystemTag(string systemTag)
        {
            DTMListItem item = this.Project?.DTMList.Find(systemTag);
            item?.OpenDTM();
            return item?.DtmObject as IDtm;
        }

        /// <summary>The DTM stays open in the project: nothing to release but the answer.</summary>
        public bool ReleaseDtmForSystemTag(string systemTag)
        {
            return this.Project?.DTMList.Contains(systemTag) ?? false;
        }

        /// <summary>The DTM asks to open one of its functions' user interfaces itself: refused, the frame opens a function's screen from its node.</summary>
        public bool OpenActiveXControlRequest(string systemTag, string functionCall) => false;

        /// <summary>The DTM closes its user interface of an invoke id: the frame window that shows it closes.</summary>
        public bool CloseActiveXControlRequest(string invokeId) => m_Item?.CloseUserInterface(invokeId) ?? false;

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
