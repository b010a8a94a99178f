// Stand-in for the FDT container runtime (OEMFDTContainer): what the runtime does for the frame with an FDT 1.2
// DTM instance of a project. On first open it starts the DTM as an FDT frame does (InitNew with its device type
// for a new instance, Load from the project's stored data otherwise; Environment with the DTM's container, which
// the frame may intercept (IDTMCallbackInterceptor.GetEnvironment); Config with the user; the parent channel's
// communication), saves its data back into the project, reads its tag, lists its channels and functions, invokes a function,
// starts its upload and download, and hands the DTM's events (IDtmEvents) on to the project's DTMListEvents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;

namespace OEMFDTContainer.Runtime
{
    /// <summary>One function of a DTM as its function document (DTMFunctionsSchema) lists it.</summary>
    public class DtmFunction
    {
        public int FunctionId { get; internal set; }
        public string Label { get; internal set; }
        /// <summary>The application id (a name of Fdt.ApplicationId) of a standard function, else "".</summary>
        public string ApplicationId { get; internal set; }
        public bool HasGui { get; internal set; }
        public bool Enabled { get; internal set; }
        public bool Separator { get; internal set; }
        /// <summary>The DTM documents the function (IDtmDocumentation.GetDocumentation).</summary>
        public bool Printable { get; internal set; }
    }

    /// <summary>
    /// The field bus segments the container's own channels reach: a DTM whose parent no communication DTM of the
    /// repository serves gets the Obtanor DPV1 channel over this segment (the device file's, or set by a test; none: no channel).
    /// </summary>
    public static class FieldbusSegments
    {
        /// <summary>The setting (an environment variable) that names the device file of a run.</summary>
        public const string DeviceFileSetting = "QUANEVEL_DEVICE_FILE";

        public static IObtanorDpv1Segment Obtanor { get; set; }

        /// <summary>
        /// Puts the stations of the device file that the setting names on the segments (its Obtanor stations on this
        /// one, its Profinet stations started on their loopback addresses on the DCP stand-in's), through the device
        /// stand-ins' reader, found by its name (ObtanorDeviceStandIn builds on this assembly).
        /// </summary>
        internal static void StartDeviceFile()
        {
            string path = System.Environment.GetEnvironmentVariable(DeviceFileSetting);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                Type.GetType("ObtanorDeviceStandIn.DeviceFile, ObtanorDeviceStandIn", true).GetMethod("Start").Invoke(null, new object[] { path });
            }
            catch (Exception ex)
            {
                Exception cause = (ex as System.Reflection.TargetInvocationException)?.InnerException ?? ex;
                throw new Exceptions.RuntimeFrameException("The device file " + path + " (" + DeviceFileSetting + ") could not be read: " + cause.Message, null, cause);
            }
        }
    }

    internal partial class DTMListItem
    {
        private const string FunctionsNamespace = "x-schema:DTMFunctionsSchema.xml";

        /// <summary>The FDT 1.2 application ids (FDTApplicationIdSchema) by the runtime's application ids.</summary>
        private static readonly Dictionary<string, Fdt.ApplicationId> s_ApplicationIds = new Dictionary<string, Fdt.ApplicationId>
        {
            { "fdtMain", Fdt.ApplicationId.Main },
            { "fdtIdentify", Fdt.ApplicationId.Identify },
            { "fdtConfiguration", Fdt.ApplicationId.Configuration },
            { "fdtOfflineParameterize", Fdt.ApplicationId.OfflineParametrisation },
            { "fdtOnlineParameterize", Fdt.ApplicationId.OnlineParametrisation },
            { "fdtOfflineCompare", Fdt.ApplicationId.OfflineCompare },
            { "fdtOnlineCompare", Fdt.ApplicationId.OnlineCompare },
            { "fdtDiagnosis", Fdt.ApplicationId.Diagnosis },
            { "fdtObserve", Fdt.ApplicationId.MeasureValue },
            { "fdtForce", Fdt.ApplicationId.Simulation },
            { "fdtCalibration", Fdt.ApplicationId.Calibration },
            { "fdtAssetManagement", Fdt.ApplicationId.AssetManagement },
            { "fdtAuditTrail", Fdt.ApplicationId.AuditTrail },
        };

        private readonly Dictionary<string, string> m_Invokes = new Dictionary<string, string>();
        private DtmContainer m_Container;
        private ObtanorDpv1Channel m_OwnChannel;
        private bool m_Started;
        private bool m_CommunicationSet;
        private int m_NextInvoke;

        internal FrameProject Project { get; private set; }

        private IDtm Dtm => this.DtmObject as IDtm;

        /// <summary>Starts the DTM just created: new or loaded, its container, its user, its parent's channel.
        /// A DTM that refuses a step stays created but not started; the project hears of it (DTMError).</summary>
        private void Start()
        {
            IDtm dtm = this.Dtm;
            if (dtm == null)
            {
                return;
            }
            try
            {
                if (this.Data != null)
                {
                    LoadData(this.Data);
                }
                else
                {
                    string deviceType = this.InitDeviceType ?? DeviceTypeDocument();
                    if (deviceType == null)
                    {
                        Fail("The DTM offers no device type " + this.Entry.Name);
                        return;
                    }
                    (this.DtmObject as UCOMIPersistStreamInit)?.InitNew();
                    if (!dtm.InitNew(deviceType))
                    {
                        Fail("The DTM refused InitNew");
                        return;
                    }
                }
                m_Container = new DtmContainer(this);
                IDTMCallbackInterceptor interceptor = (this.Project.Environment as IEnvironmentFdt1)?.CallbackInterceptor;
                m_Container.Intercepted = interceptor?.GetEnvironment(this.DTMID, m_Container.DataSet);
                if (!dtm.Environment(this.DTMID, m_Container))
                {
                    Fail("The DTM refused its environment");
                    return;
                }
                if (!dtm.Config(UserInformationDocument(this.Project.Frame.User)))
                {
                    Fail("The DTM refused the user information");
                    return;
                }
                m_Started = true;
                this.Project.DTMList.Events.OnStateChanged(this.Project, this.DTMID, this.Data != null ? DTMStateEnum.Loaded : DTMStateEnum.Configured);
                SetParentCommunication();
            }
            catch (Exception ex)
            {
                Fail(ex.Message);
            }
        }

        private void Fail(string message)
        {
            this.Project.Frame.Log(LogEventTypeEnum.Error, this.DTMID, message);
            this.Project.DTMList.Events.OnError(this.Project, this.DTMID, message);
        }

        /// <summary>The DTMInitSchema document of the DTM's device type that the catalogue entry names (else its first).</summary>
        private string DeviceTypeDocument()
        {
            IDtmInformation information = this.DtmObject as IDtmInformation;
            if (information == null)
            {
                return null;
            }
            var doc = new XmlDocument();
            doc.LoadXml(information.GetInformation());
            List<XmlElement> types = doc.SelectNodes("//*[local-name()='DtmDeviceType']").Cast<XmlElement>().ToList();
            XmlElement type = types.FirstOrDefault(t => t.SelectSingleNode("*[local-name()='VersionInformation'][@*[local-name()='name']='" + this.Entry.Name.Replace("'", "") + "']") != null)
                              ?? types.FirstOrDefault();
            return type == null ? null
                : "<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + type.OuterXml + "</FDT>";
        }

        /// <summary>The FDTUserInformationSchema document of the runtime's user.</summary>
        private static string UserInformationDocument(UserInformation user)
        {
            string level;
            switch (user?.UserRole ?? UserRoleEnum.Operator)
            {
                case UserRoleEnum.Operator: level = "operator"; break;
                case UserRoleEnum.Maintenance: level = "maintenance"; break;
                case UserRoleEnum.Specialist:
                case UserRoleEnum.Planning:
                case UserRoleEnum.Administrator: level = "planningEngineer"; break;
                default: level = "oem"; break;
            }
            bool administrator = user?.UserRole == UserRoleEnum.Administrator;
            return "<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userName=\""
                + System.Security.SecurityElement.Escape(user?.UserName ?? "") + "\" userLevel=\"" + level
                + "\" administrator=\"" + (administrator ? "1" : "0") + "\" oemService=\"" + (level == "oem" ? "1" : "0") + "\"/></FDT>";
        }

        /// <summary>
        /// Hands the DTM the communication of its parent's channel (the node's channel id in the parent's channel
        /// collection); where the parent has none (no communication DTM of the repository serves it), the
        /// container's Obtanor channel over the configured segment. A DTM at the top of the topology gets null, as a
        /// frame gives a DTM without parent.
        /// </summary>
        internal void SetParentCommunication()
        {
            IDtm dtm = this.Dtm;
            if (dtm == null || !m_Started || m_CommunicationSet)
            {
                return;
            }
            List<TopologyNode> nodes = this.Project.TopologyNodes.Nodes.ToList().FindAll(n => n.Id == this.DTMID);
            TopologyNode node = nodes.Find(n => !string.IsNullOrEmpty(n.ParentId));
            IFdtCommunication communication = ParentChannel(node) as IFdtCommunication;
            if (node != null && communication == null && FieldbusSegments.Obtanor != null)
            {
                m_OwnChannel = new ObtanorDpv1Channel(string.IsNullOrEmpty(node.ChannelId) ? "DP-1" : node.ChannelId, FieldbusSegments.Obtanor);
                communication = m_OwnChannel;
            }
            if (communication != null || (node == null && nodes.Count > 0))
            {
                m_CommunicationSet = dtm.SetCommunication(communication);
                if (!m_CommunicationSet)
                {
                    Fail("The DTM refused its parent's communication");
                }
            }
        }

        /// <summary>
        /// Hands the bus address the frame set to the channel of the parent DTM the DTM is below (FDT 1.2.1
        /// IFdtChannelSubTopology2.SetChildrenAdresses with a DTMDeviceListSchema document), which writes it into the DTM.
        /// </summary>
        internal void SetAddressThroughParent()
        {
            TopologyNode node = this.Project.TopologyNodes.Nodes.ToList().Find(n => n.Id == this.DTMID && !string.IsNullOrEmpty(n.ParentId));
            (ParentChannel(node) as IFdtChannelSubTopology2)?.SetChildrenAdresses("<FDT xmlns=\"x-schema:DTMDeviceListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DeviceList><Device fdt:systemTag=\""
                + System.Security.SecurityElement.Escape(this.DTMID) + "\"><BusAddressList><BusAddress fdt:busAddress=\"" + System.Security.SecurityElement.Escape(this.BusAddress) + "\"/></BusAddressList></Device></DeviceList></FDT>");
        }

        /// <summary>The channel of the parent DTM that the topology node is below (the parent started); null without one.</summary>
        private IFdtChannel ParentChannel(TopologyNode node)
        {
            DTMListItem parent = node == null ? null : this.Project.DTMList.Find(node.ParentId);
            parent?.OpenDTM();
            return parent?.FindChannel(node.ChannelId);
        }

        /// <summary>The DTM's tag (its parameters' DtmDevice tag) once it is started, kept for the project; else the tag kept.</summary>
        internal string GetTag()
        {
            string document = m_Started ? (this.DtmObject as IDtmParameter)?.GetParameters("FDT") : null;
            if (!string.IsNullOrEmpty(document))
            {
                var doc = new XmlDocument();
                doc.LoadXml(document);
                this.Tag = (doc.SelectSingleNode("//*[local-name()='DtmDevice']") as XmlElement)?.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml") ?? this.Tag;
            }
            return this.Tag;
        }

        private IEnumerable<IFdtChannel> Channels()
        {
            IFdtChannelCollection channels = m_Started ? (this.DtmObject as IDtmChannel)?.GetChannels() : null;
            if (channels == null)
            {
                yield break;
            }
            IEnumerator enumerator = channels.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is IFdtChannel channel)
                {
                    yield return channel;
                }
            }
        }

        private IFdtChannel FindChannel(string channelId)
        {
            return Channels().FirstOrDefault(c => c.GetChannelPath() == channelId);
        }

        /// <summary>The DTM's channels with the protocols each one offers (IFdtCommunication.GetSupportedProtocols).</summary>
        internal List<CommChannelInfo> GetCommChannelInfos()
        {
            var result = new List<CommChannelInfo>();
            try
            {
                foreach (IFdtChannel channel in Channels())
                {
                    var protocols = new List<BusProtocol>();
                    string document = (channel as IFdtCommunication)?.GetSupportedProtocols();
                    if (!string.IsNullOrEmpty(document))
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(document);
                        foreach (XmlElement element in doc.SelectNodes("//*[@*[local-name()='protocolId' or local-name()='busCategory']]"))
                        {
                            XmlAttribute id = element.Attributes.Cast<XmlAttribute>().First(a => a.LocalName == "protocolId" || a.LocalName == "busCategory");
                            XmlAttribute name = element.Attributes.Cast<XmlAttribute>().FirstOrDefault(a => a.LocalName == "name" || a.LocalName == "busCategoryName" || a.LocalName == "protocolName");
                            Guid guid;
                            if (Guid.TryParse(id.Value, out guid))
                            {
                                protocols.Add(new BusProtocol(guid, name?.Value ?? ""));
                            }
                        }
                    }
                    result.Add(new CommChannelInfo(channel.GetChannelPath(), protocols));
                }
            }
            catch (Exception ex)
            {
                Fail("The DTM's channels could not be read: " + ex.Message);
            }
            return result;
        }

        /// <summary>The functions of the DTM's function document, submenus flattened.</summary>
        internal List<DtmFunction> GetFunctions()
        {
            var result = new List<DtmFunction>();
            string document = m_Started ? this.Dtm?.GetFunctions("") : null;
            if (string.IsNullOrEmpty(document))
            {
                return result;
            }
            var doc = new XmlDocument();
            doc.LoadXml(document);
            foreach (XmlElement element in doc.SelectNodes("//*[local-name()='Function' or local-name()='StandardFunction']"))
            {
                int id;
                if (!int.TryParse(FunctionAttribute(element, "functionId"), out id))
                {
                    continue;
                }
                XmlElement status = element.SelectSingleNode("*[local-name()='Status']") as XmlElement;
                XmlElement application = element.SelectSingleNode("*[local-name()='ApplicationId']") as XmlElement;
                bool standard = element.LocalName == "StandardFunction";
                string fdtApplicationId = application?.GetAttribute("applicationId") ?? "";
                Fdt.ApplicationId known;
                string applicationId = s_ApplicationIds.TryGetValue(fdtApplicationId, out known) ? known.ToString() : fdtApplicationId;
                result.Add(new DtmFunction
                {
                    FunctionId = id,
                    ApplicationId = applicationId,
                    Label = standard && string.IsNullOrEmpty(FunctionAttribute(element, "label")) ? applicationId : FunctionAttribute(element, "label"),
                    HasGui = standard || FunctionAttribute(element, "hasGUI") == "1",
                    Enabled = status == null || status.GetAttribute("enabled") != "0",
                    Separator = status != null && status.GetAttribute("separator") == "1",
                    Printable = FunctionAttribute(element, standard ? "printableStandardFunction" : "printable") == "1"
                });
            }
            return result;
        }

        private static string FunctionAttribute(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : element.GetAttribute(name, FunctionsNamespace);
        }

        private string NewInvoke(string purpose)
        {
            lock (m_Invokes)
            {
                string invokeId = this.DTMID + "#" + (++m_NextInvoke);
                m_Invokes[invokeId] = purpose;
                return invokeId;
            }
        }

        /// <summary>What an invoke id was started for (a function id, "upload", "download"); removed when done.</summary>
        internal string EndInvoke(string invokeId, bool remove)
        {
            lock (m_Invokes)
            {
                string purpose;
                if (invokeId == null || !m_Invokes.TryGetValue(invokeId, out purpose))
                {
                    return null;
                }
                if (remove)
                {
                    m_Invokes.Remove(invokeId);
                }
                return purpose;
            }
        }

        internal static string FunctionCall(int functionId)
        {
            return "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:f=\"" + FunctionsNamespace + "\"><FDTFunctionCall f:functionId=\"" + functionId + "\" /></FDT>";
        }

        /// <summary>Starts a function: a function with a user interface opens it in a frame window, another one is
        /// invoked (IDtm.InvokeFunctionRequest, finished by OnInvokedFunctionFinished).</summary>
        internal string InvokeFunction(int functionId)
        {
            IDtm dtm = this.Dtm;
            DtmFunction function = GetFunctions().FirstOrDefault(f => f.FunctionId == functionId);
            if (dtm == null || function == null || !function.Enabled)
            {
                return null;
            }
            string invokeId = NewInvoke(functionId.ToString());
            bool started = function.HasGui ? OpenUserInterface(invokeId, function) : dtm.InvokeFunctionRequest(invokeId, FunctionCall(functionId));
            if (!started)
            {
                EndInvoke(invokeId, true);
                return null;
            }
            return invokeId;
        }

        /// <summary>
        /// Connects the DTM as an FDT 1.2 frame does: the DTM opens its device connection itself when an online job
        /// needs it; the frame hands it its parent's communication (null at the top). True when the DTM took it (its state
        /// then is CommunicationAllowed), else the project hears why (DTMError).
        /// </summary>
        internal bool Connect()
        {
            SetParentCommunication();
            if (!m_Started || !m_CommunicationSet)
            {
                Fail(m_Started ? "The DTM has no communication to connect through" : "The DTM is not started");
                return false;
            }
            this.Project.DTMList.Events.OnStateChanged(this.Project, this.DTMID, DTMStateEnum.CommunicationAllowed);
            return true;
        }

        /// <summary>Starts the upload or download of the DTM's parameters (IDtmOnlineParameter).</summary>
        internal bool StartOnlineParameter(bool upload)
        {
            IDtmOnlineParameter online = m_Started ? this.DtmObject as IDtmOnlineParameter : null;
            if (online == null)
            {
                return false;
            }
            string invokeId = NewInvoke(upload ? "upload" : "download");
            bool started = upload ? online.UploadRequest(invokeId, "") : online.DownloadRequest(invokeId, "");
            if (!started)
            {
                EndInvoke(invokeId, true);
            }
            return started;
        }

        /// <summary>Takes the started DTM's data into the project (saved with it).</summary>
        internal void SaveData()
        {
            if (!m_Started || this.DtmObject == null)
            {
                return;
            }
            if (this.DtmObject is UCOMIPersistStreamInit stream)
            {
                using (var com = new ComStream(new MemoryStream()))
                {
                    stream.Save(com, true);
                    this.Data = com.ToArray();
                }
            }
            else if (this.DtmObject is UCOMIPersistPropertyBag bag)
            {
                var values = new PropertyBag();
                bag.Save(values, true, true);
                this.Data = values.ToArray();
            }
        }

        private void LoadData(byte[] data)
        {
            if (this.DtmObject is UCOMIPersistStreamInit stream)
            {
                using (var com = new ComStream(new MemoryStream(data)))
                {
                    stream.Load(com);
                }
            }
            else if (this.DtmObject is UCOMIPersistPropertyBag bag)
            {
                bag.Load(PropertyBag.FromArray(data), null);
            }
        }

        /// <summary>Ends the DTM: it is asked to release its communication and itself.</summary>
        internal void Release()
        {
            IDtm dtm = this.Dtm;
            if (dtm != null && m_Started)
            {
                try
                {
                    dtm.PrepareToRelease();
                }
                catch (Exception ex)
                {
                    this.Project.Frame.Log(LogEventTypeEnum.Warning, this.DTMID, "PrepareToRelease: " + ex.Message);
                }
            }
            m_OwnChannel?.Dispose();
            m_OwnChannel = null;
            m_Container?.Dispose();
            m_Started = false;
            this.DtmObject = null;
        }

        /// <summary>A frame's property bag: the values a DTM writes, kept as one serialized block of data.</summary>
        private sealed class PropertyBag : UCOMIPropertyBag
        {
            private Dictionary<string, object> m_Values = new Dictionary<string, object>();

            public void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog) => m_Values.TryGetValue(pszPropName, out pVar);

            public void Write(string pszPropName, ref object pVar) => m_Values[pszPropName] = pVar;

            internal byte[] ToArray()
            {
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, m_Values);
                    return stream.ToArray();
                }
            }

            internal static PropertyBag FromArray(byte[] data)
            {
                using (var stream = new MemoryStream(data))
                {
                    return new PropertyBag { m_Values = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream) };
                }
            }
        }
    }

#pragma warning disable 618
    /// <summary>A COM stream (IStream) over a memory stream, for a DTM's IPersistStreamInit.</summary>
    internal sealed class ComStream : UCOMIStream, IDisposable
    {
        private readonly MemoryStream m_Stream;

        internal ComStream(MemoryStream stream)
        {
            m_Stream = stream;
        }

        internal byte[] ToArray() => m_Stream.ToArray();

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = m_Stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            m_Stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = m_Stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void SetSize(long libNewSize) => m_Stream.SetLength(libNewSize);

        public void CopyTo(UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            byte[] buffer = new byte[Math.Max(0, Math.Min(cb, m_Stream.Length - m_Stream.Position))];
            int read = m_Stream.Read(buffer, 0, buffer.Length);
            pstm.Write(buffer, read, IntPtr.Zero);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, read);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, read);
            }
        }

        public void Commit(int grfCommitFlags)
        {
        }

        public void Revert()
        {
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG { cbSize = m_Stream.Length, type = 2 };
        }

        public void Clone(out UCOMIStream ppstm)
        {
            ppstm = new ComStream(new MemoryStream(m_Stream.ToArray()));
        }

        public void Dispose() => m_Stream.Dispose();
    }
#pragma warning restore 618
}
