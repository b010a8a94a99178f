// Stand-in for the FDT container runtime (OEMFDTContainer): the frame project with its DTM instances
// (list, topology, events) and their persistence in the frame's database (IDBAdapter2). A DTM instance
// is created from its catalogue entry; calls into the DTM itself go through its own FDT interfaces,
// which come with the DTM parts: the proxy creates an FDT 1.2 DTM object by reflection from
// its registration (HKCR\CLSID\{clsid}\InprocServer32 Assembly/Class), there is no COM here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace OEMFDTContainer.Runtime
{
    /// <summary>State of a DTM instance.</summary>
    public enum DTMStateEnum
    {
        Unknown,
        Created,
        Loaded,
        Configured,
        Online,
        CommunicationAllowed,
        Released
    }

    /// <summary>A communication error reported with a state change.</summary>
    public class CommunicationError
    {
        public string Message { get; set; }
    }

    public delegate void TopologyNodeAddedEventHandler(object sender, string nodeId, string parentNodeId);
    public delegate void TopologyNodeMovedEventHandler(object sender, string nodeId, string fromTopologyNodeId, string fromChannelId, string toTopologyNodeId, string toChannelId);
    public delegate void DTMFunctionChangedEventHandler(object sender, string dtmId);
    public delegate void DTMUiFunctionClosedEventHandler(object sender, string dtmId, string invokeId);
    public delegate void DTMUiFunctionOpenedEventHandler(object sender, string dtmId, string invokeId);
    public delegate void DTMFunctionFinishedEventHandler(object sender, string dtmId, string functionId, bool success, Fdt.Dtm.Functions.FunctionResult functionResult);
    public delegate void DTMErrorEventHandler(object sender, string dtmId, string message);
    public delegate void DTMParameterChangedEventHandler(object sender, string dtmId);
    public delegate void DTMListRemovedEventHandler(object sender, string dtmId);
    public delegate void DTMStateChangedEventHandler(object sender, string dtmId, DTMStateEnum dtmState, CommunicationError error);
    public delegate void DTMProgressEventHandler(object sender, string dtmId, int progress, string message, bool show);
    public delegate void DTMPrintEventHandler(object sender, string dtmId, string functionId);
    public delegate void DTMDownloadFinishedEventHandler(object sender, string dtmId, bool success);
    public delegate void DTMUploadFinishedEventHandler(object sender, string dtmId, bool success);
    public delegate void DTMDeviceTypeInfoChangedEventHandler(object sender, string dtmId);

    /// <summary>Events of the DTM list of a project.</summary>
    public class DTMListEvents
    {
        public event DTMFunctionChangedEventHandler DTMFunctionChanged;
        public event DTMUiFunctionClosedEventHandler DTMUiFunctionClosed;
        public event DTMUiFunctionOpenedEventHandler DTMUiFunctionOpened;
        public event DTMFunctionFinishedEventHandler DTMFunctionFinished;
        public event DTMErrorEventHandler DTMError;
        public event DTMParameterChangedEventHandler DTMParameterChanged;
        public event DTMListRemovedEventHandler DTMRemoved;
        public event DTMStateChangedEventHandler DTMStateChanged;
        public event DTMProgressEventHandler DTMProgress;
        public event DTMPrintEventHandler DTMPrint;
        public event DTMDownloadFinishedEventHandler DTMDownloadFinished;
        public event DTMUploadFinishedEventHandler DTMUploadFinished;
        public event DTMDeviceTypeInfoChangedEventHandler DTMDeviceTypeInfoChanged;

        internal void OnRemoved(object sender, string dtmId) => DTMRemoved?.Invoke(sender, dtmId);
        internal void OnStateChanged(object sender, string dtmId, DTMStateEnum state) => DTMStateChanged?.Invoke(sender, dtmId, state, null);
        internal void OnFunctionChanged(object sender, string dtmId) => DTMFunctionChanged?.Invoke(sender, dtmId);
        internal void OnUiFunctionOpened(object sender, string dtmId, string invokeId) => DTMUiFunctionOpened?.Invoke(sender, dtmId, invokeId);
        internal void OnUiFunctionClosed(object sender, string dtmId, string invokeId) => DTMUiFunctionClosed?.Invoke(sender, dtmId, invokeId);
        internal void OnFunctionFinished(object sender, string dtmId, string functionId, bool success) => DTMFunctionFinished?.Invoke(sender, dtmId, functionId, success, null);
        internal void OnError(object sender, string dtmId, string message) => DTMError?.Invoke(sender, dtmId, message);
        internal void OnParameterChanged(object sender, string dtmId) => DTMParameterChanged?.Invoke(sender, dtmId);
        internal void OnProgress(object sender, string dtmId, int progress, string message, bool show) => DTMProgress?.Invoke(sender, dtmId, progress, message, show);
        internal void OnPrint(object sender, string dtmId, string functionId) => DTMPrint?.Invoke(sender, dtmId, functionId);
        internal void OnDownloadFinished(object sender, string dtmId, bool success) => DTMDownloadFinished?.Invoke(sender, dtmId, success);
        internal void OnUploadFinished(object sender, string dtmId, bool success) => DTMUploadFinished?.Invoke(sender, dtmId, success);
    }

    /// <summary>Events of the topology of a project.</summary>
    public class TopologyEvents
    {
        public event TopologyNodeAddedEventHandler NodeAdded;
        public event TopologyNodeMovedEventHandler NodeMoved;
        public event ProgressEventHandler Progress;

        internal void OnNodeAdded(object sender, string nodeId, string parentNodeId) => NodeAdded?.Invoke(sender, nodeId, parentNodeId);
    }

    /// <summary>Type information of a DTM instance.</summary>
    public class DTMTypeInfo
    {
        public string Name { get; internal set; }
        public string Vendor { get; internal set; }
        public string Version { get; internal set; }
        public FDTVersion SupportedFDTVersion { get; internal set; }
    }

    /// <summary>One communication channel of a DTM.</summary>
    public class CommChannelInfo
    {
        public CommChannelInfo(string id, IList<BusProtocol> supportedProtocols)
        {
            this.Id = id;
            this.SupportedProtocols = supportedProtocols ?? new List<BusProtocol>();
        }

        public string Id { get; private set; }
        public IList<BusProtocol> SupportedProtocols { get; private set; }
    }

    /// <summary>A protocol of a communication channel.</summary>
    public class BusProtocol
    {
        public BusProtocol(Guid protocolId, string protocolName)
        {
            this.ProtocolId = protocolId;
            this.ProtocolName = protocolName;
        }

        public Guid ProtocolId { get; private set; }
        public string ProtocolName { get; private set; }
    }

    /// <summary>State of a device shown by its bitmap.</summary>
    public enum DTMDeviceState
    {
        not_available,
        available,
        online,
        error
    }

    /// <summary>The device bitmaps of an FDT 1.2 device type (none are shipped: null).</summary>
    public class DeviceBitmaps
    {
        public System.Drawing.Bitmap GetBitmap(DTMDeviceState state)
        {
            return null;
        }
    }

    /// <summary>A device variant of an FDT 1.2 device type.</summary>
    public interface IDeviceTypeVariantFdt1
    {
        string Variant { get; }
        string VariantInfo { get; }
        string OrderCode { get; }
    }

    /// <summary>A help document of a device type.</summary>
    public interface IHelpInfo
    {
        string Label { get; }
        string Help { get; }
        int LCID { get; }
        string FileUrl { get; }
        string Parameters { get; }
    }

    /// <summary>FDT 2 type information.</summary>
    public class Fdt2TypeInfo
    {
        public string Descriptor { get; set; }
    }

    /// <summary>A DTM that the catalogue lists is not installed (its assembly or package is missing).</summary>
    public class DTMNotInstalledException : Exceptions.RuntimeFrameException
    {
        public DTMNotInstalledException(string message) : base(message)
        {
        }
    }

    /// <summary>A data subset of FDT 2/3 instance data.</summary>
    public class DataSubsetProvider
    {
        public DataSubsetProvider(string key, byte[] data, string descriptor)
        {
            this.Key = key;
            this.Data = data;
            this.Descriptor = descriptor;
        }

        public string Key { get; private set; }
        public byte[] Data { get; private set; }
        public string Descriptor { get; private set; }
    }

    /// <summary>Creates the runtime objects that belong to a catalogue entry.</summary>
    public interface IRuntimeFactory
    {
        ITypeInfoProvider CreateTypeInfoProvider(IDeviceTypeInfoEntry entry);
    }

    /// <summary>The type information of a catalogue entry, by FDT generation.</summary>
    public interface ITypeInfoProvider
    {
        IDeviceTypeInfoEntry Entry { get; }
        IHelpInfo[] HelpInfos { get; }
    }

    public interface ITypeInfoProviderFdt1 : ITypeInfoProvider
    {
        DeviceBitmaps DeviceBitmaps { get; }
        IDeviceTypeVariantFdt1[] Fdt12XDeviceTypeVariants { get; }
    }

    public interface ITypeInfoProviderFdt2 : ITypeInfoProvider
    {
        Fdt2TypeInfo Fdt2TypeInfo { get; }
    }

    public interface ITypeInfoProviderFdt3 : ITypeInfoProvider
    {
        string Descriptor { get; }
    }

    internal class TypeInfoProviderFdt1 : ITypeInfoProviderFdt1
    {
        internal TypeInfoProviderFdt1(IDeviceTypeInfoEntry entry)
        {
            this.Entry = entry;
        }

        public IDeviceTypeInfoEntry Entry { get; private set; }
        public IHelpInfo[] HelpInfos => new IHelpInfo[0];
        public DeviceBitmaps DeviceBitmaps => new DeviceBitmaps();
        public IDeviceTypeVariantFdt1[] Fdt12XDeviceTypeVariants => new IDeviceTypeVariantFdt1[0];
    }

    internal class TypeInfoProviderFdt3 : ITypeInfoProviderFdt3
    {
        internal TypeInfoProviderFdt3(IDeviceTypeInfoEntry entry)
        {
            this.Entry = entry;
        }

        public IDeviceTypeInfoEntry Entry { get; private set; }
        public IHelpInfo[] HelpInfos => new IHelpInfo[0];
        public string Descriptor => Entry.Name;
    }

    internal class RuntimeFactory : IRuntimeFactory
    {
        private readonly RuntimeFrame m_Frame;

        internal RuntimeFactory(RuntimeFrame frame)
        {
            m_Frame = frame;
        }

        public ITypeInfoProvider CreateTypeInfoProvider(IDeviceTypeInfoEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }
            if (entry.FdtVersion != null && entry.FdtVersion.Major >= 3)
            {
                return new TypeInfoProviderFdt3(entry);
            }
            return new TypeInfoProviderFdt1(entry);
        }
    }

    /// <summary>The open connection to a DTM instance; disposing it releases the DTM.</summary>
    public interface IDTMProxy : IDisposable
    {
        string TAG { get; }
        List<CommChannelInfo> CommChannelInfos { get; }
        void SetChildBusAddresses(string[] childDtmIds);
    }

    /// <summary>Proxy of an FDT 1.2 DTM: the DTM object itself and its bus address.</summary>
    public interface IFDT12xDTMProxy : IDTMProxy
    {
        object FDTDTM { get; }
        BusAddress[] BusAddress { get; set; }
        /// <summary>The DTM's functions (IDtm.GetFunctions) for the frame's menus.</summary>
        List<DtmFunction> GetFunctions();
        /// <summary>Starts a function of the DTM; its invoke id, null when the DTM refuses it.</summary>
        string InvokeFunction(int functionId);
        /// <summary>Connects the DTM (its parent's communication); false when it has none, the project hears why (DTMError).</summary>
        bool Connect();
        /// <summary>Starts the DTM's upload (IDtmOnlineParameter); false when the DTM has none or refuses it.
        /// The end is reported by DTMListEvents.DTMUploadFinished.</summary>
        bool Upload();
        /// <summary>Starts the DTM's download; the end is reported by DTMListEvents.DTMDownloadFinished.</summary>
        bool Download();
    }

    /// <summary>The online operations of an FDT 2/3 DTM (null when it has none).</summary>
    public interface IDtmOnlineOperations
    {
    }

    /// <summary>The DTM object of an FDT 2/3 DTM as its proxy gives it.</summary>
    public interface IFdtDtmObject
    {
        IDtmOnlineOperations OnlineOperations { get; }
    }

    /// <summary>Proxy of an FDT 2 DTM.</summary>
    public interface IFDT2DTMProxy : IDTMProxy
    {
        IFdtDtmObject FDTDTM { get; }
        object GetAddressInfo(Guid protocolId);
        void SetAddressInfo(object addressInfo);
    }

    /// <summary>Proxy of an FDT 3 DTM.</summary>
    public interface IFdt3DtmProxy : IDTMProxy
    {
        IFdtDtmObject FDTDTM { get; }
        object GetAddressInfo(Guid protocolId);
        void SetAddressInfo(object addressInfo);
    }

    /// <summary>A DTM instance of an FDT 2 DTM.</summary>
    public interface IFdt2DTMListItem : IDTMListItem
    {
    }

    /// <summary>FDT 1.2 part of the runtime frame.</summary>
    public interface IRuntimeFrameFdt1 : IRuntimeFrame
    {
        void RegisterPrivateInterface(Guid interfaceId);
    }

    /// <summary>One DTM instance of a project.</summary>
    public interface IDTMListItem
    {
        string DTMID { get; }
        DTMTypeInfo DTMTypeInfo { get; }
        IDTMProxy OpenDTM();
    }

    /// <summary>The DTM instances of a project.</summary>
    public interface IDTMList : IEnumerable<IDTMListItem>
    {
        DTMListEvents Events { get; }
        bool Contains(string dtmId);
        IDTMListItem this[string dtmId] { get; }
        IDTMListItem AddDtm(ITypeInfoProvider provider);
        void RemoveDTM(string dtmId, bool force);
        void DisposeDTM(string dtmId, bool force);
    }

    public interface IDtmListFdt1 : IDTMList
    {
        IDTMListItem AddDtmWithData(ITypeInfoProviderFdt1 provider, byte[] data);
    }

    public interface IDtmListFdt2 : IDTMList
    {
        IDTMListItem AddDtmWithData(ITypeInfoProviderFdt2 provider, Guid formatId, List<DataSubsetProvider> dataSubsets);
    }

    public interface IDtmListFdt3 : IDTMList
    {
        IDTMListItem AddDtmWithData(ITypeInfoProviderFdt3 provider, Guid formatId, List<DataSubsetProvider> dataSubsets);
    }

    /// <summary>A node of the project topology.</summary>
    public interface ITopologyNode
    {
        string Id { get; }
        string ParentId { get; }
        string ChannelId { get; }
        /// <summary>The channel of the given parent through which this node is connected ("" when none).</summary>
        string GetCommChannelID(string parentId);
    }

    /// <summary>The nodes of a topology by their id.</summary>
    public class TopologyNodeCollection
    {
        private readonly List<ITopologyNode> m_Nodes;

        internal TopologyNodeCollection(List<ITopologyNode> nodes)
        {
            m_Nodes = nodes;
        }

        public bool Contains(string nodeId) => m_Nodes.Any(n => n.Id == nodeId);

        public ITopologyNode this[string nodeId] => m_Nodes.First(n => n.Id == nodeId);
    }

    /// <summary>The topology (parent/child by channel) of the project's DTMs.</summary>
    public interface ITopology
    {
        TopologyEvents Events { get; }
        TopologyNodeCollection AllNodes { get; }
        ITopologyNode AddDTM(string dtmId, string parentId, string channelId, bool validate);
        void RemoveDTM(string dtmId, string parentId, bool deletePermanent, bool force);
    }

    /// <summary>A frame project: the DTM instances, their topology and their stored data.</summary>
    public interface IFrameProject
    {
        IDTMList DTMs { get; }
        ITopology Topology { get; }
        void ChangeCulture(CultureInfo culture);
        void SaveProject(bool force);
        void DisposeRequest(bool force);
    }

    internal partial class DTMListItem : IDTMListItem
    {
        internal DTMListItem(FrameProject project, string id, IDeviceTypeInfoEntry entry)
        {
            this.Project = project;
            this.DTMID = id;
            this.Entry = entry;
            this.DTMTypeInfo = new DTMTypeInfo
            {
                Name = entry.Name,
                Vendor = entry.Vendor,
                Version = entry.Version,
                SupportedFDTVersion = entry.FdtVersion != null && entry.FdtVersion.Major >= 3 ? FDTVersion.FdtVersion3
                                    : entry.FdtVersion != null && entry.FdtVersion.Major == 2 ? FDTVersion.FdtVersion2
                                    : FDTVersion.FdtVersion1
            };
            this.Tag = "";
            this.BusAddress = "";
        }

        internal IDeviceTypeInfoEntry Entry { get; private set; }
        internal byte[] Data { get; set; }
        internal Guid FormatId { get; set; }
        internal List<DataSubsetProvider> DataSubsets { get; set; }
        internal string Tag { get; set; }
        internal string BusAddress { get; set; }
        internal object DtmObject { get; set; }
        /// <summary>The DTMInitSchema document of the device type a parent DTM created this child with (else null).</summary>
        internal string InitDeviceType { get; set; }

        public string DTMID { get; private set; }
        public DTMTypeInfo DTMTypeInfo { get; private set; }

        public IDTMProxy OpenDTM()
        {
            lock (this)
            {
                if (this.DtmObject == null && this.DTMTypeInfo.SupportedFDTVersion == FDTVersion.FdtVersion1)
                {
                    this.DtmObject = CreateFdt1Dtm(this.Entry.Id);
                    if (this.DtmObject != null)
                    {
                        Start();
                    }
                }
            }
            return new DTMProxy(this);
        }

        private static readonly Dictionary<Guid, string> s_Information = new Dictionary<Guid, string>();

        /// <summary>The information (IDtmInformation.GetInformation) of a registered DTM class, read once from an object of it.</summary>
        internal static string Information(Guid clsid)
        {
            lock (s_Information)
            {
                string information;
                if (!s_Information.TryGetValue(clsid, out information))
                {
                    try
                    {
                        information = (CreateFdt1Dtm(clsid) as Jigfdt.Fdt100.IDtmInformation)?.GetInformation();
                    }
                    catch (Exception)
                    {
                        information = null;
                    }
                    s_Information[clsid] = information;
                }
                return information;
            }
        }

        /// <summary>Creates the DTM class that the registration names (no COM: by reflection).</summary>
        internal static object CreateFdt1Dtm(Guid clsid)
        {
            using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + clsid.ToString().ToUpper() + @"}\InprocServer32"))
            {
                string assemblyName = server?.GetValue("Assembly") as string;
                string className = server?.GetValue("Class") as string;
                if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className))
                {
                    return null;
                }
                Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == assemblyName || a.GetName().Name == assemblyName.Split(',')[0].Trim());
                if (assembly == null)
                {
                    string codeBase = server.GetValue("CodeBase") as string;
                    assembly = string.IsNullOrEmpty(codeBase) ? Assembly.Load(assemblyName) : Assembly.LoadFrom(new Uri(codeBase).LocalPath);
                }
                Type type = assembly.GetType(className, true);
                return Activator.CreateInstance(type);
            }
        }
    }

    internal class DTMProxy : IFDT12xDTMProxy
    {
        private readonly DTMListItem m_Item;

        internal DTMProxy(DTMListItem item)
        {
            m_Item = item;
        }

        public string TAG => m_Item.GetTag();

        /// <summary>The channels of the DTM, from its FDT channel collection (IDtmChannel).</summary>
        public List<CommChannelInfo> CommChannelInfos => m_Item.GetCommChannelInfos();

        public List<DtmFunction> GetFunctions() => m_Item.GetFunctions();

        public string InvokeFunction(int functionId) => m_Item.InvokeFunction(functionId);

        public bool Connect() => m_Item.Connect();

        public bool Upload() => m_Item.StartOnlineParameter(true);

        public bool Download() => m_Item.StartOnlineParameter(false);

        public object FDTDTM => m_Item.DtmObject;

        public BusAddress[] BusAddress
        {
            get { return new[] { new BusAddress(m_Item.BusAddress, "") }; }
            set
            {
                m_Item.BusAddress = value != null && value.Length > 0 ? value[0].BusAddressString ?? "" : "";
                m_Item.SetAddressThroughParent();
            }
        }

        public void SetChildBusAddresses(string[] childDtmIds)
        {
        }

        public void Dispose()
        {
        }
    }

    internal class DTMList : IDtmListFdt1, IDtmListFdt2, IDtmListFdt3
    {
        private readonly FrameProject m_Project;
        private readonly List<DTMListItem> m_Items = new List<DTMListItem>();
        private readonly DTMListEvents m_Events = new DTMListEvents();

        internal DTMList(FrameProject project)
        {
            m_Project = project;
        }

        internal List<DTMListItem> Items => m_Items;

        public DTMListEvents Events => m_Events;

        public bool Contains(string dtmId)
        {
            lock (m_Items)
            {
                return m_Items.Any(i => i.DTMID == dtmId);
            }
        }

        public IDTMListItem this[string dtmId]
        {
            get
            {
                DTMListItem item = Find(dtmId);
                if (item == null)
                {
                    throw new KeyNotFoundException("DTM " + dtmId + " is not in the project");
                }
                return item;
            }
        }

        /// <summary>The DTM of an id (null when it is not in the project).</summary>
        internal DTMListItem Find(string dtmId)
        {
            lock (m_Items)
            {
                return m_Items.FirstOrDefault(i => i.DTMID == dtmId);
            }
        }

        internal DTMListItem Add(string id, IDeviceTypeInfoEntry entry)
        {
            var item = new DTMListItem(m_Project, id, entry);
            lock (m_Items)
            {
                m_Items.Add(item);
            }
            m_Events.OnStateChanged(m_Project, id, DTMStateEnum.Created);
            return item;
        }

        public IDTMListItem AddDtm(ITypeInfoProvider provider)
        {
            m_Project.CheckWritable();
            return Add("{" + Guid.NewGuid().ToString().ToUpper() + "}", provider.Entry);
        }

        public IDTMListItem AddDtmWithData(ITypeInfoProviderFdt1 provider, byte[] data)
        {
            m_Project.CheckWritable();
            DTMListItem item = Add("{" + Guid.NewGuid().ToString().ToUpper() + "}", provider.Entry);
            item.Data = data;
            return item;
        }

        public IDTMListItem AddDtmWithData(ITypeInfoProviderFdt2 provider, Guid formatId, List<DataSubsetProvider> dataSubsets)
        {
            return AddWithSubsets(provider, formatId, dataSubsets);
        }

        public IDTMListItem AddDtmWithData(ITypeInfoProviderFdt3 provider, Guid formatId, List<DataSubsetProvider> dataSubsets)
        {
            return AddWithSubsets(provider, formatId, dataSubsets);
        }

        private IDTMListItem AddWithSubsets(ITypeInfoProvider provider, Guid formatId, List<DataSubsetProvider> dataSubsets)
        {
            m_Project.CheckWritable();
            DTMListItem item = Add("{" + Guid.NewGuid().ToString().ToUpper() + "}", provider.Entry);
            item.FormatId = formatId;
            item.DataSubsets = dataSubsets;
            return item;
        }

        public void RemoveDTM(string dtmId, bool force)
        {
            m_Project.CheckWritable();
            DisposeDTM(dtmId, force);
            m_Project.DeleteData(dtmId);
        }

        public void DisposeDTM(string dtmId, bool force)
        {
            List<DTMListItem> removedItems;
            lock (m_Items)
            {
                removedItems = m_Items.FindAll(i => i.DTMID == dtmId);
                m_Items.RemoveAll(i => i.DTMID == dtmId);
            }
            removedItems.ForEach(i => i.Release());
            if (removedItems.Count > 0)
            {
                m_Events.OnRemoved(m_Project, dtmId);
            }
        }

        public IEnumerator<IDTMListItem> GetEnumerator()
        {
            lock (m_Items)
            {
                return m_Items.Cast<IDTMListItem>().ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal class TopologyNode : ITopologyNode
    {
        internal Topology Owner { get; set; }
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string ChannelId { get; set; }

        public string GetCommChannelID(string parentId)
        {
            foreach (TopologyNode node in Owner.Nodes.ToList())
            {
                if (node.Id == Id && node.ParentId == parentId)
                {
                    return node.ChannelId;
                }
            }
            return "";
        }
    }

    internal class Topology : ITopology
    {
        private readonly FrameProject m_Project;
        private readonly List<TopologyNode> m_Nodes = new List<TopologyNode>();
        private readonly TopologyEvents m_Events = new TopologyEvents();

        internal Topology(FrameProject project)
        {
            m_Project = project;
        }

        internal List<TopologyNode> Nodes => m_Nodes;

        public TopologyEvents Events => m_Events;

        public TopologyNodeCollection AllNodes
        {
            get
            {
                lock (m_Nodes)
                {
                    return new TopologyNodeCollection(m_Nodes.Cast<ITopologyNode>().ToList());
                }
            }
        }

        public ITopologyNode AddDTM(string dtmId, string parentId, string channelId, bool validate)
        {
            m_Project.CheckWritable();
            if (validate && !string.IsNullOrEmpty(parentId) && !m_Project.DTMList.Contains(parentId))
            {
                throw new Exceptions.RuntimeFrameException("The parent DTM " + parentId + " is not in the project");
            }
            var node = new TopologyNode { Owner = this, Id = dtmId, ParentId = parentId ?? "", ChannelId = channelId ?? "" };
            lock (m_Nodes)
            {
                m_Nodes.Add(node);
            }
            m_Project.DTMList.Find(dtmId)?.SetParentCommunication();
            m_Events.OnNodeAdded(m_Project, dtmId, parentId);
            return node;
        }

        public void RemoveDTM(string dtmId, string parentId, bool deletePermanent, bool force)
        {
            m_Project.CheckWritable();
            lock (m_Nodes)
            {
                m_Nodes.RemoveAll(n => n.Id == dtmId && (string.IsNullOrEmpty(parentId) || n.ParentId == parentId));
            }
            if (deletePermanent)
            {
                m_Project.DTMList.RemoveDTM(dtmId, force);
            }
        }
    }

    internal class FrameProject : IFrameProject
    {
        private const string CINDEX = "PROJECT";

        private readonly RuntimeFrame m_Frame;
        private readonly string m_Name;
        private readonly IEnvironment m_Environment;
        private readonly DataAccessModeEnum m_Mode;
        private readonly DTMList m_DTMs;
        private readonly Topology m_Topology;
        private bool m_Disposed;

        internal FrameProject(RuntimeFrame frame, string name, IEnvironment environment, DataAccessModeEnum mode, bool open)
        {
            m_Frame = frame;
            m_Name = name;
            m_Environment = environment;
            m_Mode = mode;
            m_DTMs = new DTMList(this);
            m_Topology = new Topology(this);
            this.Culture = CultureInfo.CurrentCulture;
            if (open)
            {
                Load();
            }
        }

        internal DTMList DTMList => m_DTMs;

        internal CultureInfo Culture { get; private set; }

        internal RuntimeFrame Frame => m_Frame;

        internal IEnvironment Environment => m_Environment;

        internal Topology TopologyNodes => m_Topology;

        internal bool ReadOnly => m_Mode != DataAccessModeEnum.ReadWrite;

        public IDTMList DTMs => m_Disposed ? null : m_DTMs;

        public ITopology Topology => m_Disposed ? null : m_Topology;

        internal void CheckWritable()
        {
            if (m_Mode != DataAccessModeEnum.ReadWrite)
            {
                throw new Exceptions.RuntimeFrameException("The project " + m_Name + " is open read-only");
            }
        }

        public void ChangeCulture(CultureInfo culture)
        {
            this.Culture = culture;
        }

        internal void DeleteData(string dtmId)
        {
            m_Environment?.Database?.DeleteData(m_Name, dtmId);
        }

        /// <summary>Writes the project index (DTMs with their catalogue entry, topology) and each DTM's data.</summary>
        public void SaveProject(bool force)
        {
            CheckWritable();
            IDBAdapter2 db = m_Environment?.Database;
            if (db == null)
            {
                throw new Exceptions.RuntimeFrameException("The frame has no project database");
            }
            var index = new StringBuilder();
            foreach (DTMListItem item in m_DTMs.Items.ToList())
            {
                item.SaveData();
                index.Append("DTM\t").Append(item.DTMID).Append('\t').Append(item.Entry.CustomAttributes["CATID"] ?? item.Entry.Id.ToString())
                     .Append('\t').Append(item.Entry.ProgId ?? "").Append('\t').Append(item.Tag).Append('\t').Append(item.BusAddress).Append('\n');
                if (item.Data != null)
                {
                    db.WriteData(m_Name, item.DTMID, item.Data);
                }
            }
            foreach (TopologyNode node in m_Topology.Nodes.ToList())
            {
                index.Append("TOPO\t").Append(node.Id).Append('\t').Append(node.ParentId).Append('\t').Append(node.ChannelId).Append('\n');
            }
            db.WriteData(m_Name, CINDEX, Encoding.UTF8.GetBytes(index.ToString()));
        }

        /// <summary>Reads the project index back; DTMs whose catalogue entry is no longer installed are left out and logged.</summary>
        private void Load()
        {
            IDBAdapter2 db = m_Environment?.Database;
            byte[] indexData = db?.ReadData(m_Name, CINDEX);
            if (indexData == null)
            {
                throw new Exceptions.RuntimeFrameException("The project " + m_Name + " does not exist");
            }
            var entries = new Dictionary<string, IDeviceTypeInfoEntry>();
            var catalog = new DTMCatalog(m_Frame, DataAccessModeEnum.Read);
            foreach (IDtmTypeEntry dtm in catalog.DTMTypeQuery("", ""))
            {
                foreach (IDeviceTypeInfoEntry entry in dtm.DeviceTypes)
                {
                    entries[entry.Id.ToString()] = entry;
                    if (!string.IsNullOrEmpty(entry.ProgId))
                    {
                        entries[entry.ProgId] = entry;
                    }
                }
            }
            foreach (string line in Encoding.UTF8.GetString(indexData).Split('\n'))
            {
                string[] f = line.Split('\t');
                if (f[0] == "DTM" && f.Length >= 6)
                {
                    IDeviceTypeInfoEntry entry;
                    if (!entries.TryGetValue(f[3], out entry) && !entries.TryGetValue(f[2], out entry))
                    {
                        m_Frame.Log(LogEventTypeEnum.Warning, f[1], "DTM type " + f[3] + " is not installed");
                        continue;
                    }
                    DTMListItem item = m_DTMs.Add(f[1], entry);
                    item.Tag = f[4];
                    item.BusAddress = f[5];
                    item.Data = db.ReadData(m_Name, f[1]);
                }
                else if (f[0] == "TOPO" && f.Length >= 4)
                {
                    m_Topology.Nodes.Add(new TopologyNode { Owner = m_Topology, Id = f[1], ParentId = f[2], ChannelId = f[3] });
                }
            }
        }

        public void DisposeRequest(bool force)
        {
            foreach (DTMListItem item in m_DTMs.Items.ToList())
            {
                m_DTMs.DisposeDTM(item.DTMID, force);
            }
            m_Disposed = true;
        }
    }
}
