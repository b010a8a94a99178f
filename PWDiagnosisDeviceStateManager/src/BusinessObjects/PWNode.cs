/*
 * Wraps a project-tree node as an item for display and selection, and builds a matching subtree of
 * wrappers for the node's diagnosis-capable and KBusContainer children. A root instance with no
 * project node stands for the host PC and holds the top-level nodes. Every other instance reads
 * its tag, address, protocols and diagnosis data live from the wrapped node, and falls back to
 * empty values when there is none. Selection and NodeState changes, plus the wrapped node's
 * online-state, address, tag-name and icon events, all feed one NodeStateChanged event. Dispose
 * detaches the handlers from the wrapped node.
 */
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.EventArgs;
using PWID.Classes;
using PWID;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows;

namespace PWDiagnosisDeviceStateManager.BusinessObjects
{
    /// <summary>
    /// Numeric values rise from NotSupported (0) to Failure (6), so priorities can be compared or
    /// ranked by their integer order.
    /// </summary>
    public enum DiagnosisStatePriority
    {
        NotSupported = 0,
        DiagnosisPassive = 1,
        DiagnosisActive = 2,
        MaintenanceRequired = 3,
        OutOfSpecification = 4,
        CheckFunction = 5,
        Failure = 6
    }

    /// <summary>
    /// Values start at 1, so default(NodeState), which is 0, matches no named member; PWNode starts
    /// each node at INACTIVE.
    /// </summary>
    public enum NodeState
    {
        ACTIVE = 1,
        INACTIVE = 2,
        ERROR = 3,
        SUCCESS = 4
    }


    public class PWNode : IxmeLix5.clsPWBase, IComparable, IComparable<PWNode>
    {
        #region Beginning of class PWNode

        #region Private fields

        private bool m_Selected;
        private string m_Name = "";
        /// <summary>
        /// Null only on the host-PC root; most properties test it and return a fallback value
        /// instead of throwing.
        /// </summary>
        private IQuaneVelProjectNode m_ProjectNode;
        private PWDiagnosisDeviceStateManager.BusinessObjects.NodeState m_NodeState = PWDiagnosisDeviceStateManager.BusinessObjects.NodeState.INACTIVE;
        private List<PWNode> m_Children;
        private bool m_IsCurrentlyScanned = false;
        /// <summary>
        /// Stored as given and never refreshed from the wrapped node, unlike OnlineState, which
        /// reads the live value.
        /// </summary>
        private QuaneVelEnumNodeOnlineState m_InitialOnlineState;
        /// <summary>
        /// Lazy cache, null until the first GetUsedProtocols call on a node that has a project
        /// node.
        /// </summary>
        private ArrayList m_UsedProtocols;

        #endregion

        public bool NeedsAutomaticMode;

        #region Constructors

        /// <summary>
        /// Builds the root: it has no project node, so Name falls back to "HOST PC", Type reports
        /// KBusContainer and no event handlers are attached.
        /// </summary>
        public PWNode(ReadOnlyCollection<IQuaneVelProjectNode> nodes)
        {
            m_Name = "HOST PC";
            FillChildren(nodes);
        }

        /// <summary>
        /// Wraps one project node, recursively wrapping its qualifying children, then subscribes to
        /// four of its change events.
        /// </summary>
        public PWNode(IQuaneVelProjectNode projectnode)
        {
            m_ProjectNode = projectnode;
            FillChildren(projectnode.Children);

            // These subscriptions keep this wrapper reachable from the project node until Dispose
            // removes them.
            m_ProjectNode.OnlineStateEvent += new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_OnlineStateEvent);
            m_ProjectNode.AddressEvent += new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_AddressEvent); ;
            m_ProjectNode.TagnameEvent += new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_TagnameEvent);
            m_ProjectNode.IconEvent += new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_IconEvent);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Handlers are removed only when disposing is true, but the node and child references are
        /// dropped in both cases; afterwards the getters that test m_ProjectNode return their
        /// fallback values.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            // The derived class must cleanup it's local data
            if (disposing)
            {
                if (m_ProjectNode != null)
                {
                    // A new delegate for the same instance method compares equal to the one added
                    // in the constructor, so -= removes the original subscription.
                    m_ProjectNode.OnlineStateEvent -= new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_OnlineStateEvent);
                    m_ProjectNode.AddressEvent -= new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_AddressEvent);
                    m_ProjectNode.TagnameEvent -= new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_TagnameEvent);
                    m_ProjectNode.IconEvent -= new System.EventHandler<QuaneVelEventBaseArgs>(ProjectNode_IconEvent);
                }
            }
            m_ProjectNode = null;
            m_Children = null;
            return base.Dispose(disposing);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Replaces m_Children. A node that is neither IQuaneVelProjectNodeDiagnosis nor
        /// KBusContainer is skipped together with its whole subtree; each kept node's constructor
        /// recurses into its own children.
        /// </summary>
        private void FillChildren(ReadOnlyCollection<IQuaneVelProjectNode> nodes)
        {
            m_Children = new List<PWNode>();
            foreach (IQuaneVelProjectNode n in nodes)
            {
                if (n is IQuaneVelProjectNodeDiagnosis || n.NodeTyp == QuaneVelEnumProjectNodeTyp.KBusContainer)
                {
                    m_Children.Add(new PWNode(n));
                }
            }
            // List.Sort with no comparer uses IComparable<PWNode>, so children are ordered by
            // SortIndex, not by Name.
            m_Children.Sort();
        }

        #endregion

        #region Public functions

        public event EventHandler NodeStateChanged;

        /// <summary>
        /// Raised for selection and NodeState changes and for each relayed project-node event, so
        /// subscribers cannot tell which property changed.
        /// </summary>
        protected void OnNodeStateChanged()
        {
            if (NodeStateChanged != null)
                NodeStateChanged(this, new EventArgs());
        }

        public QuaneVelEnumNodeOnlineState InitialOnlineState
        {
            get
            {
                return (m_InitialOnlineState);
            }
            set
            {
                m_InitialOnlineState = value;
            }
        }

        public bool IsNodeDeviceDTM
        {
            get
            {
                var retVal = false;
                if (this.Type == QuaneVelEnumProjectNodeTyp.DeviceDTM)
                {
                    retVal = true;
                }

                return (retVal);
            }
        }

        /// <summary>
        /// Maps DiagnosisState through Manager.GetDiagnosisStatePriority; for a node without
        /// diagnosis support, the input is the value 255 that DiagnosisState returns.
        /// </summary>
        public DiagnosisStatePriority DiagnosisStatePriority
        {
            get
            {
                return (Manager.GetDiagnosisStatePriority(this.DiagnosisState));
            }
        }

        public string DiagnosisStateText
        {
            get
            {
                var diagnosisStateText = "";
                var node = (m_ProjectNode as IQuaneVelProjectNodeDiagnosis);
                if (node != null)
                {
                    diagnosisStateText = IxmeLix5.DiagnosisInfo.GetText(node.State);
                }

                return (diagnosisStateText);
            }
        }

        public QuaneVelEnumProjectNodeDiagnosisState DiagnosisState
        {
            get
            {
                // 255 is returned when the project node is missing or does not implement
                // IQuaneVelProjectNodeDiagnosis.
                var retVal = (QuaneVelEnumProjectNodeDiagnosisState)255;
                var node = (m_ProjectNode as IQuaneVelProjectNodeDiagnosis);
                if (node != null)
                {
                    retVal = node.State;
                }

                return (retVal);
            }
        }

        public DateTime DiagnosisTimeStap
        {
            get
            {
                // DateTime.MinValue is returned for nodes without diagnosis support, including the
                // root.
                var retVal = DateTime.MinValue;
                var node = (m_ProjectNode as IQuaneVelProjectNodeDiagnosis);
                if (node != null)
                {
                    retVal = node.TimeStamp;
                }

                return (retVal);
            }
        }

        public Icon DiagnosisStateIcon
        {
            get
            {
                var retVal = (Icon)null;
                var node = (m_ProjectNode as IQuaneVelProjectNodeDiagnosis);
                if (node != null)
                {
                    retVal = IxmeLix5.DiagnosisInfo.GetIcon(node.State);
                }

                return (retVal);
            }
        }

        public PWDiagnosisDeviceStateManager.BusinessObjects.NodeState NodeState
        {
            get
            {
                return (m_NodeState);
            }
            set
            {
                // Only a real change raises NodeStateChanged; setting the same value again does
                // nothing.
                if (m_NodeState != value)
                {
                    m_NodeState = value;
                    OnNodeStateChanged();
                }
            }
        }

        public Icon NodeIcon
        {
            get
            {
                var icon = (Icon)null;
                if (m_ProjectNode != null)
                {
                    icon = m_ProjectNode.Icon;
                }
                return (icon);
            }
        }

        public bool Selected
        {
            get
            {
                return (m_Selected);
            }
            set
            {
                // KBusContainer nodes cannot be selected. The root has no project node, so Type
                // reports KBusContainer for it and its Selected always stays false.
                if ((Type != QuaneVelEnumProjectNodeTyp.KBusContainer) && (m_Selected != value))
                {
                    m_Selected = value;
                    OnNodeStateChanged();
                }
            }
        }

        public string ID
        {
            get
            {
                var retVal = "";
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.Id;
                }
                return (retVal);
            }
        }

        public string Tag
        {
            get
            {
                var retVal = "";
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.Tagname;
                }
                return (retVal);
            }
        }

        public string Device
        {
            get
            {
                var retVal = "";
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.Caption;
                }
                return (retVal);
            }
        }

        public string DeviceType
        {
            get
            {
                var retVal = "";
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.DeviceName;
                }
                return (retVal);
            }
        }

        public QuaneVelEnumNodeOnlineState OnlineState
        {
            get
            {
                // Without a project node, the root reports OFFLINE.
                var retVal = QuaneVelEnumNodeOnlineState.OFFLINE;
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.OnlineState;
                }
                return (retVal);
            }
        }

        public ReadOnlyCollection<QuaneVelProtocol> RequiredProtocols
        {
            get
            {
                var retVal = (ReadOnlyCollection<QuaneVelProtocol>)null;
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.CatalogueObject.RequiredProtocols;
                }
                return (retVal);
            }
        }

        public ReadOnlyCollection<QuaneVelProtocol> SupportedProtocols
        {
            get
            {
                var retVal = (ReadOnlyCollection<QuaneVelProtocol>)null;
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.CatalogueObject.SupportedProtocols;
                }
                return (retVal);
            }
        }

        public QuaneVelEnumProjectNodeTyp Type
        {
            get
            {
                // This default makes the host root act like a container, which the Selected setter
                // relies on.
                var retVal = QuaneVelEnumProjectNodeTyp.KBusContainer;
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.NodeTyp;
                }
                return (retVal);
            }
        }

        public string Address
        {
            get
            {
                var retVal = "";
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.Address;
                }
                return (retVal);
            }
        }

        public string Name
        {
            get
            {
                var retVal = "";
                // The root returns m_Name ("HOST PC"); wrapped nodes return their Tagname, the
                // same value as Tag, and their m_Name stays empty.
                retVal = m_Name;
                if (m_ProjectNode != null)
                {
                    retVal = m_ProjectNode.Tagname;
                }
                return (retVal);
            }
        }

        public ReadOnlyCollection<PWNode> Children
        {
            get
            {
                // Returns a read-only view over the live list, not a copy.
                return (m_Children.AsReadOnly());
            }
        }

        /// <summary>
        /// Read by the generic CompareTo; it defaults to 0, so sibling order is only meaningful
        /// once callers assign it.
        /// </summary>
        public int SortIndex { get; set; }

        /// <summary>
        /// Plain flag; unlike Selected, setting it raises no NodeStateChanged.
        /// </summary>
        public bool IsCurrentlyScanned
        {
            get
            {
                return (m_IsCurrentlyScanned);
            }
            set
            {
                m_IsCurrentlyScanned = value;
            }
        }

        public IQuaneVelProjectNode ProjectNode
        {
            get
            {
                return (m_ProjectNode);
            }
        }

        /// <summary>
        /// Returns this node's required protocols that its upstream device supports, matched by Id
        /// and kept in the order of the required list. For example, required {A,B} against
        /// supported {B,C} gives [B]. The list is built once and cached even when empty, a node
        /// without parents caches an empty list, and the root returns null.
        /// </summary>
        public ArrayList GetUsedProtocols()
        {
            var retVal = m_UsedProtocols;
            if (retVal == null && m_ProjectNode != null)
            {
                var parent_node = (IQuaneVelProjectNode)null;
                var required_protocols = (ReadOnlyCollection<QuaneVelProtocol>)null;
                var supported_protocols = (ReadOnlyCollection<QuaneVelProtocol>)null;
                var protocol_id = "";

                m_UsedProtocols = new ArrayList();
                retVal = m_UsedProtocols;

                // Eigenständige Logik für Protokolle der einzelnen Gerätetypen:
                // Feldgeräte:      requiredProtocols und supportedProtocols werden verglichen
                // Name Container:  supportedProtocols (DeviceContainer) von Parent wird verglichen
                if (m_ProjectNode.Parents != null && m_ProjectNode.Parents.Count > 0)
                {
                    //Gerätetyp
                    Debug.Print("RQ: " + ProjectNode.CatalogueObject.RequiredProtocols.Count.ToString());
                    Debug.Print("SU: " + ProjectNode.CatalogueObject.SupportedProtocols.Count.ToString());

                    required_protocols = ProjectNode.CatalogueObject.RequiredProtocols;
                    // The first parent is the device whose supported protocols count; when that
                    // parent is a KBusContainer, the container's own first parent is used instead.
                    parent_node = ProjectNode.Parents[0];
                    if (parent_node.NodeTyp == QuaneVelEnumProjectNodeTyp.KBusContainer)
                    {
                        parent_node = parent_node.Parents[0];
                        // Protokoll liste vom Parent-Containter
                    }
                    supported_protocols = parent_node.CatalogueObject.SupportedProtocols;
                    // For each required protocol, the supported list is scanned and the protocol
                    // is added on the first Id match; the break keeps each required entry from
                    // being added twice.
                    for (int r = 0; r <= required_protocols.Count - 1; r++)
                    {
                        protocol_id = required_protocols[r].Id;
                        for (int s = 0; s <= supported_protocols.Count - 1; s++)
                        {
                            if (protocol_id == supported_protocols[s].Id)
                            {
                                m_UsedProtocols.Add(required_protocols[r]);
                                break;
                            }
                        }
                    }
                }
            }
            return (retVal);
        }

        /// <summary>
        /// Delegates to the catalogue object and needs a project node, so it is not for the root.
        /// </summary>
        public bool UseCaseSupported(PWID.Enumerations.QuaneVelEnumDeviceUseCase useCase)
        {
            return (this.ProjectNode.CatalogueObject.UseCaseSupported(useCase));
        }

        #endregion

        #region Peristent data

        /// <summary>
        /// Starts the read with BeginGetPersistentData and completes it with EndGetPersistentData
        /// in the same call, passing this node as state. An empty string is returned when the begin
        /// call returns null. A project node is required.
        /// </summary>
        public string GetPersistentData()
        {
            string data = "";
            var result = this.ProjectNode.BeginGetPersistentData(IxmeLix5.clsGuid.GetGuid(false), this, null, null);
            if (result != null)
            {
                data = this.ProjectNode.EndGetPersistentData(result);
            }
            return (data);
        }


        /// <summary>
        /// Starts writing xmldata to the project node through BeginSetPersistentData, with an id
        /// from clsGuid.GetGuid(false) and this node as state.
        /// </summary>
        public void SetPersistentData(string xmldata)
        {
            var result = this.ProjectNode.BeginSetPersistentData(IxmeLix5.clsGuid.GetGuid(false), this, xmldata, null, null);
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Each of the four project-node handlers only relays the change as NodeStateChanged.
        /// </summary>
        private void ProjectNode_OnlineStateEvent(object sender, QuaneVelEventBaseArgs e)
        {
            OnNodeStateChanged();
        }

        private void ProjectNode_TagnameEvent(object sender, QuaneVelEventBaseArgs e)
        {
            OnNodeStateChanged();
        }

        private void ProjectNode_AddressEvent(object sender, QuaneVelEventBaseArgs e)
        {
            OnNodeStateChanged();
        }

        private void ProjectNode_IconEvent(object sender, QuaneVelEventBaseArgs e)
        {
            OnNodeStateChanged();
        }
        #endregion


        /// <summary>
        /// Orders by Name; any object that is not a PWNode compares as equal (0).
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            int Result = 0;
            var node = obj as PWNode;
            if (node != null)
            {
                Result = Name.CompareTo(node.Name);
            }
            return (Result);
        }

        /// <summary>
        /// Orders by SortIndex alone; this is the comparison List&lt;PWNode&gt;.Sort uses when no
        /// comparer is given.
        /// </summary>
        int IComparable<PWNode>.CompareTo(PWNode other)
        {
            return (this.SortIndex.CompareTo(other.SortIndex));
        }

        #endregion End of class PWNode
    }
}
