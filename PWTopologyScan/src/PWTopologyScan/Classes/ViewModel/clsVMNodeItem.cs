/*
 * Wraps one scanned topology node as a row in a WPF tree view model. It reflects the node's scan
 * state, issues and error log as a state, icon, tooltip, message text and device info, and offers
 * a context menu of follow-up actions. The constructor subscribes to the node's OnScanState and
 * ScanProgress events and to the scan view model's ScanActiveChanged event, and Dispose
 * unsubscribes them. State changes flow through UpdateScanState and property notifications.
 * NodeState is recomputed on each read and rewrites MessageText as a side effect. Menu entries
 * start exchange or remove actions, and their StateChanged handlers end and dispose them, then
 * refresh this row and its parent.
 */
using PWBaseAddin.TopologyScan;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Actions;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWBaseAddin.TopologyScan.Interfaces;
using PWID.Enumerations;
using PWTopologyScan.Properties;
using PWTopologyScan.Windows;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PWTopologyScan.Classes.ViewModel
{
    /// <summary>
    /// Builds on its base, which supplies Parent, ChildList, ProjectNode, IsReadOnly and
    /// OnPropertyChanged. This class adds scan-specific state for exactly one clsTopologyNode.
    /// </summary>
    internal class clsVMNodeItem : clsVMNodeItemBase<clsVMNodeItem>
    {
        #region Class Variables
        // Static
        private static ImageSource m_ImageSource;

        // Event handlers
        private DelegateOnTopologyNodePropertyChange m_TopologyNodeOnScanStateCallback;
        /// <summary>
        /// The handler delegates are kept in fields so that Dispose removes the same delegate
        /// instances that the constructor added.
        /// </summary>
        private DelegateScanProgress m_TopologyNodeOnScanProgressCallback;
        private EventHandler m_TopologyScanScanActiveChangedCallback;

        // ViewModel
        private clsPWAddin m_Addin;
        /// <summary>
        /// Cached WPF image for DeviceIcon. It is cleared after a successful exchange so the new
        /// device's icon is converted on the next read.
        /// </summary>
        private ImageSource m_DeviceIcon;
        private bool m_IsChecked;
        /// <summary>
        /// True after a successful exchange, which makes NodeState report NewFound. UpdateScanState
        /// resets it when the node returns to NotScanned.
        /// </summary>
        private bool m_IsExchanged;
        /// <summary>
        /// Set to null by Dispose. The getters and handlers copy it to a local and check for null,
        /// so a disposed row falls back to default values instead of using the scan view model.
        /// </summary>
        private clsVMTopologyScan m_VMTopologyScan;

        // Properties
        private clsTopologyNode m_TopologyNode;
        // Select Error log item -> Other actions
        private clsErrorLogEntry m_SelectedErrorLogItem;
        /// <summary>
        /// Cached state image. It is cleared whenever the state may have changed, so the next
        /// NodeStateIcon read loads the image matching the current NodeState.
        /// </summary>
        private Viewbox m_NodeStateIcon;
        /// <summary>
        /// Starts empty and is replaced by the constructor, by NodeState reads, by scan progress,
        /// and by UpdateScanState on NotScanned.
        /// </summary>
        private string m_MessageText = "";
        private bool m_IsDeviceInfoAvailable;

        #endregion

        #region Constructors/Dispose Methods

        // Constructors for new device
        public clsVMNodeItem(clsVMTopologyScan topscan, clsTopologyNode topologynode, clsVMNodeItem parent)
            : base(topologynode.ProjectNode, topologynode.TreeLevel - 1, parent)
        {
            // Event callbacks
            m_TopologyNodeOnScanStateCallback = TopologyNode_OnScanState;
            // Delegates are created before any subscription so the same instances can be removed
            // later in Dispose.
            m_TopologyNodeOnScanProgressCallback = TopologyNode_ScanProgress;
            m_TopologyScanScanActiveChangedCallback = VMTopologyScan_ScanActiveChanged;

            // ViewModel
            m_VMTopologyScan = topscan;
            // Rows follow the global scan flag; VMTopologyScan_ScanActiveChanged turns it into
            // IsReadOnly.
            m_VMTopologyScan.ScanActiveChanged += m_TopologyScanScanActiveChangedCallback;
            m_Addin = topscan.Addin;

            // Properties
            m_TopologyNode = topologynode;

            // IsScanable reads the base ProjectNode, so this branch is taken for nodes with no
            // project device behind them. They start with a generic read error, refined below by
            // any NoDevice issue.
            if (!IsScanable && topologynode.ProjectNode == null)
            {
                m_MessageText = m_Addin.GetString(enumLanguageId.ErrorReadPhysicalDevice);

                // Search for more specific message
                foreach (clsIssueBase issue in topologynode.IssueList)
                    if (issue.IssueType == enumIssueType.NoDevice)
                    {
                        // The loop has no break. When several NoDevice issues exist, each rewrites
                        // or extends the message in list order, so the last one decides the final
                        // text.
                        clsIssueDeviceMatch issueDeviceMatch = issue as clsIssueDeviceMatch;
                        // With two or more full catalogue matches, the device names are offered in
                        // the select-device message. With one match or none, only the issue's
                        // Reason, if any, is appended to the generic error.
                        if (issueDeviceMatch.FullCatalogueMatchList.Count > 1)
                        {
                            // Allow selecting from list
                            string matchcaption = "";
                            foreach (clsCatalogueMatch catmatch in issueDeviceMatch.FullCatalogueMatchList)
                            {
                                // The separator goes before every name except the first. For
                                // example, matches named A, B and C produce "A / B / C".
                                if (matchcaption != "") matchcaption += " / ";
                                matchcaption += catmatch.CatalogueNode.Name;
                            }
                            m_MessageText = m_Addin.GetString(enumLanguageId.ErrorSelectDevice, matchcaption);
                        }
                        else if (!string.IsNullOrEmpty(issueDeviceMatch.Reason))
                            m_MessageText += " (" + issueDeviceMatch.Reason + ")";
                    }
            }

            // Commands
            CommandActionPopup = new clsCommand(CommandActionPopup_Action);

            // Subscription happens after all fields are set. UpdateScanState then aligns the flags
            // with the node's current state, because the node may already have progressed before
            // this row was created.
            m_TopologyNode.OnScanState += m_TopologyNodeOnScanStateCallback;
            m_TopologyNode.ScanProgress += m_TopologyNodeOnScanProgressCallback;
            UpdateScanState();

            // Runs after UpdateScanState, so in ReadProjectData mode device info stays on even if
            // UpdateScanState just set it to false for a NotScanned node.
            if (m_TopologyNode.ScanEngine.ScanMode == enumScanMode.ReadProjectData)
                IsDeviceInfoAvailable = true;
        }

        /// <summary>
        /// Events are removed only when disposing, but the scan view model reference is cleared in
        /// both cases. Afterwards NodeState returns Issue, IsActionAvailable returns false, and the
        /// handlers and popup command do nothing.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                // Remove events
                m_VMTopologyScan.ScanActiveChanged -= m_TopologyScanScanActiveChangedCallback;
                m_TopologyNode.OnScanState -= m_TopologyNodeOnScanStateCallback;
                m_TopologyNode.ScanProgress -= m_TopologyNodeOnScanProgressCallback;
            }
            // Remove references to other App classes
            m_VMTopologyScan = null;
            return base.Dispose(disposing);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after every actual change of IsChecked, including changes cascaded from a root
        /// row to its children or from a child up to its parent.
        /// </summary>
        public event EventHandler CheckedChanged;
        protected void OnCheckedChanged()
        {
            CheckedChanged?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Properties

        /// <summary>
        /// Rows show the topology node's device tag rather than a project node name.
        /// </summary>
        public override string Caption => TopologyNode.DeviceTag;

        /// <summary>
        /// Rows backed by a project node use the base address. Rows known only from the scan use
        /// the address the device reported.
        /// </summary>
        public override string Address
        {
            get
            {
                if (TopologyNode.ProjectNode != null)
                    return base.Address;
                else
                    return TopologyNode.DeviceAddress;
            }
        }

        /// <summary>
        /// Bound to the row's action button. It is created in the constructor and opens the menu
        /// built by CommandActionPopup_Action.
        /// </summary>
        public ICommand CommandActionPopup { get; private set; }


        /// <summary>
        /// Converted lazily from the node's GDI icon handle and frozen, so the WPF image can be
        /// shared and read from other threads. Nodes without an icon use the shared static
        /// fallback.
        /// </summary>
        public override ImageSource DeviceIcon
        {
            get
            {
                if (m_DeviceIcon == null)
                {
                    if (TopologyNode.DeviceIcon != null)
                        m_DeviceIcon = Imaging.CreateBitmapSourceFromHIcon(TopologyNode.DeviceIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    else
                    {
                        if (m_ImageSource == null)
                            m_ImageSource = Imaging.CreateBitmapSourceFromHIcon(Resources.DEVICE.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        m_DeviceIcon = m_ImageSource;
                    }
                    m_DeviceIcon.Freeze();
                }
                return m_DeviceIcon;
            }
        }

        /// <summary>
        /// Replaced with a new list each time IsDeviceInfoAvailable actually changes. It is null
        /// until that first change and empty while device info is off.
        /// </summary>
        public List<clsVMDeviceInfoItem> DeviceInfoList { get; private set; }

        /// <summary>
        /// Exposes the node's own collection, so entries added by the scan appear without any
        /// copying here.
        /// </summary>
        public ObservableCollection<clsErrorLogEntry> ErrorLogList => TopologyNode.ErrorLogList;

        /// <summary>
        /// Mirrors the menu that CommandActionPopup_Action builds. It is true only while not
        /// disposed and no scan runs, and then only if the row would get a remove entry, a
        /// remove-children entry, or a select or exchange entry for NotFound or OtherFound.
        /// Changing one without the other shows the button with an empty menu or hides real
        /// entries.
        /// </summary>
        public bool IsActionAvailable
        {
            get
            {
                bool available = false;
                if ((m_VMTopologyScan != null) && !m_VMTopologyScan.IsScanActive)
                {
                    // Matches the remove entry: only rows with a parent that are not physical
                    // devices can be removed.
                    if ((Parent != null) && (m_TopologyNode.NodeType != enumTopologyNodeType.PhysicalDevice))
                        available = true;

                    // Matches the remove-children entry, which is offered whenever the node has
                    // children.
                    if (!available)
                        available = m_TopologyNode.GetChildren(false).Count > 0;

                    if (!available)
                        switch (NodeState)
                        {
                            case enumNodeState.NotFound:
                                clsIssueDeviceMatch issueDeviceMatch = null;
                                foreach (clsIssueBase issue in TopologyNode.IssueList)
                                    if (issue.IssueType == enumIssueType.NoDevice)
                                    {
                                        // Only the first NoDevice issue is considered. The as cast
                                        // yields null for another issue type, which leaves the
                                        // action unavailable.
                                        issueDeviceMatch = issue as clsIssueDeviceMatch;
                                        break;
                                    }
                                if (issueDeviceMatch != null)
                                {
                                    // NotFound offers an action when there are catalogue matches.
                                    // OtherFound offers one when there are full or plain catalogue matches.
                                    if (issueDeviceMatch.CatalogueMatchList.Count > 0)
                                        available = true;
                                }
                                break;
                            case enumNodeState.OtherFound:
                                clsIssueOtherDeviceFound issueOtherDevice = null;
                                foreach (clsIssueBase issue in TopologyNode.IssueList)
                                    if (issue.IssueType == enumIssueType.OtherDeviceFound)
                                    {
                                        // As in the NotFound case, only the first OtherDeviceFound
                                        // issue in list order is checked.
                                        issueOtherDevice = issue as clsIssueOtherDeviceFound;
                                        break;
                                    }
                                if (issueOtherDevice != null)
                                {
                                    if (issueOtherDevice.FullCatalogueMatchList.Count > 0 || issueOtherDevice.CatalogueMatchList.Count > 0)
                                        available = true;
                                }
                                break;
                        }
                }
                return available;
            }
        }

        /// <summary>
        /// Checking a Root row checks its PhysicalDevice children, each raising its own events.
        /// Unchecking a PhysicalDevice row unchecks its parent once no sibling stays checked.
        /// Unchecking a root does not cascade down. Notifications fire before the cascade, so
        /// listeners see this row's new value first.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                    OnCheckedChanged();
                    if (value)
                    {
                        if (TopologyNode.NodeType == enumTopologyNodeType.Root)
                        {
                            foreach (clsVMNodeItem node in ChildList)
                            {
                                if (node.TopologyNode.NodeType == enumTopologyNodeType.PhysicalDevice)
                                    node.IsChecked = value;
                            }
                        }
                    }
                    else
                    {
                        if (TopologyNode.NodeType == enumTopologyNodeType.PhysicalDevice)
                        {
                            if (Parent.IsChecked)
                            {
                                // This row's field is already false, so the scan sees it as
                                // unchecked. For example, with devices A and B checked, unchecking
                                // A keeps the root checked, and unchecking B as well then unchecks
                                // the root.
                                bool hasChildChecked = false;
                                foreach (clsVMNodeItem node in Parent.ChildList)
                                {
                                    if (node.IsChecked)
                                    {
                                        hasChildChecked = true;
                                        break;
                                    }
                                }
                                if (!hasChildChecked)
                                    Parent.IsChecked = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There is no equality check. Every set clears the cached state icon and raises all four
        /// notifications, so NodeState is recomputed, either as NewFound or from the scan state.
        /// </summary>
        public bool IsExchanged
        {
            get { return m_IsExchanged; }
            set
            {
                m_IsExchanged = value;
                m_NodeStateIcon = null;
                OnPropertyChanged(nameof(IsExchanged));
                OnPropertyChanged(nameof(NodeState));
                OnPropertyChanged(nameof(NodeStateIcon));
                OnPropertyChanged(nameof(IsActionAvailable));
            }
        }

        /// <summary>
        /// IsActionAvailable is re-raised because this setter is driven by ScanActiveChanged, and
        /// availability depends on IsScanActive.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return base.IsReadOnly; }
            set
            {
                base.IsReadOnly = value;
                OnPropertyChanged(nameof(IsActionAvailable));
            }
        }

        /// <summary>
        /// Checkboxes are shown only for scanable rows.
        /// </summary>
        public bool IsScanable
        {
            get
            {
                // Device not implemented or no children -> Not possible to scan or add
                bool ret = false;
                // Without a project node the row can never be scanned.
                if (ProjectNode != null)
                {
                    // Device nodes are scanable. Other nodes are scanable only if they have at
                    // least one child, and a null Children list counts as no children.
                    if (ProjectNode.NodeTyp == QuaneVelEnumProjectNodeTyp.eDevice)
                        ret = true;
                    else if ((ProjectNode.Children != null) && (ProjectNode.Children.Count > 0))
                        ret = true;
                }
                return ret;
            }
        }

        /// <summary>
        /// Only a real change rebuilds DeviceInfoList, and listeners learn of the new list through
        /// the IsDeviceInfoAvailable notification.
        /// </summary>
        public bool IsDeviceInfoAvailable
        {
            get { return m_IsDeviceInfoAvailable; }
            set
            {
                if (m_IsDeviceInfoAvailable != value)
                {
                    m_IsDeviceInfoAvailable = value;

                    // Build DeviceInfoList
                    List<clsVMDeviceInfoItem> devinfolist = new List<clsVMDeviceInfoItem>();
                    // When the flag turns off, or the node has no IdList, the list becomes empty.
                    if (m_IsDeviceInfoAvailable && m_TopologyNode != null && m_TopologyNode.IdList != null)
                    {
                        foreach (clsSemanticId id in m_TopologyNode.IdList.List)
                        {
                            // Only ids with a non-empty display value that are not flagged
                            // NotAppliccable are listed, in IdList order.
                            if (!string.IsNullOrEmpty(id.DisplayValue) && !id.NotAppliccable)
                            {
                                devinfolist.Add(new clsVMDeviceInfoItem(id.Name, id.DisplayValue));
                            }

                        }
                    }
                    DeviceInfoList = devinfolist;

                    OnPropertyChanged(nameof(IsDeviceInfoAvailable));
                }
            }
        }

        public override bool IsSelectCheckboxVisible => IsScanable;

        /// <summary>
        /// Notifies only on a real change, so repeated NodeState reads that produce the same text
        /// raise no events.
        /// </summary>
        public string MessageText
        {
            get { return m_MessageText; }
            set
            {
                if (m_MessageText != value)
                {
                    m_MessageText = value;
                    OnPropertyChanged(nameof(MessageText));
                }
            }
        }

        /// <summary>
        /// Computed on every read and never stored. After Dispose it returns Issue and leaves
        /// MessageText alone. Otherwise IsExchanged yields NewFound, else the node's ScanState is
        /// mapped. The message is then rewritten to match, so every read, including those by
        /// NodeStateIcon, NodeStateTooltip and MatchColumn, can change MessageText.
        /// </summary>
        public enumNodeState NodeState
        {
            get
            {
                // Issue is also the result for scan states with no case below, and for Scanned
                // nodes that have neither an OtherDeviceFound nor a NoDevice issue.
                enumNodeState nodestate = enumNodeState.Issue;

                clsVMTopologyScan topscan = m_VMTopologyScan;
                if (topscan != null)
                {
                    if (IsExchanged)
                        nodestate = enumNodeState.NewFound;
                    else
                    {
                        switch (m_TopologyNode.ScanState)
                        {
                            // The first issue of either kind in list order decides.
                            // OtherDeviceFound gives OtherFound, and NoDevice gives NotFound.
                            case enumTopologyNodeScanState.Scanned:
                                // Scanned successfully but has issues?
                                foreach (clsIssueBase issue in TopologyNode.IssueList)
                                {
                                    if (issue.IssueType == enumIssueType.OtherDeviceFound)
                                    {
                                        nodestate = enumNodeState.OtherFound;
                                        break;
                                    }
                                    if (issue.IssueType == enumIssueType.NoDevice)
                                    {
                                        nodestate = enumNodeState.NotFound;
                                        break;
                                    }
                                }
                                break;
                            // The names cross here: ScanState Verified yields NotVerified, paired
                            // below with StateMsgVerifyNotPossible, while Check yields Verified.
                            case enumTopologyNodeScanState.Verified:
                                nodestate = enumNodeState.NotVerified;
                                break;
                            case enumTopologyNodeScanState.Check:
                                nodestate = enumNodeState.Verified;
                                break;
                            case enumTopologyNodeScanState.NotScanned:
                                nodestate = enumNodeState.NotScanned;
                                break;
                            case enumTopologyNodeScanState.InScan:
                                nodestate = enumNodeState.ScanActive;
                                break;
                            // Error log entries take precedence over success. Without them,
                            // NodeAddedByLastScan separates Added from Scanned.
                            case enumTopologyNodeScanState.Finished:
                                // Done
                                if (TopologyNode.ErrorLogList.Count > 0)
                                    nodestate = enumNodeState.Issue;
                                else
                                {
                                    // Identified?
                                    if (TopologyNode.NodeAddedByLastScan)
                                        nodestate = enumNodeState.Added;
                                    else
                                        nodestate = enumNodeState.Scanned;
                                }
                                break;
                        }
                    }

                    // Update Messagetext
                    string mtxt = "";
                    // States without a case here (such as Verified, Added, Scanned or NewFound)
                    // leave mtxt empty and clear the message. NotScanned sets null, which keeps
                    // the current text.
                    switch (nodestate)
                    {
                        case enumNodeState.ScanActive:
                            mtxt = topscan.GetString(enumLangItem.StateMsgScanActive);
                            break;
                        case enumNodeState.NotFound:
                            clsIssueDeviceMatch notfound = null;
                            foreach (clsIssueBase issue in TopologyNode.IssueList)
                            {
                                if (issue.IssueType == enumIssueType.NoDevice)
                                {
                                    notfound = issue as clsIssueDeviceMatch;
                                    break;
                                }
                            }
                            // The "more than one device" text is chosen as soon as the first
                            // NoDevice issue has any full catalogue match. Otherwise, including
                            // when no such issue exists, the "no valid device" text is used.
                            if (notfound == null || notfound.FullCatalogueMatchList.Count == 0)
                                mtxt = topscan.GetString(enumLangItem.StateMsgNoValidDeviceFound);
                            else
                                mtxt = topscan.GetString(enumLangItem.StateMsgMoreThanOneDeviceFound);
                            break;
                        case enumNodeState.Issue:
                        case enumNodeState.OtherFound:
                            // Issue titles are joined with "/", each followed by its reason in
                            // parentheses when present. For example, T1 with reason R followed by
                            // T2 gives "T1 (R)/T2", and the period added below makes it "T1
                            // (R)/T2.".
                            for (int i = 0; i < TopologyNode.IssueList.Count; i++)
                            {
                                mtxt += (mtxt != "" ? "/" : "") + TopologyNode.IssueList[i].Title;
                                if (!string.IsNullOrEmpty(TopologyNode.IssueList[i].Reason))
                                    mtxt += " (" + TopologyNode.IssueList[i].Reason + ")";
                            }

                            // With no issues at all, the error log decides between the
                            // error-occurred text and the no-matching-device text.
                            if (mtxt == "")
                            {
                                if (TopologyNode.ErrorLogList.Count > 0)
                                    mtxt = topscan.GetString(enumLangItem.StateMsgErrorOccured);
                                else
                                    mtxt = topscan.GetString(enumLangItem.StateMsgNoMatchingDeviceFound);
                            }
                            else
                                mtxt += ".";
                            break;
                        case enumNodeState.NotVerified:
                            mtxt = topscan.GetString(enumLangItem.StateMsgVerifyNotPossible);
                            break;
                        case enumNodeState.NotScanned:
                            mtxt = null; // Don't update
                            break;
                    }
                    // A null mtxt comes only from NotScanned and skips the update.
                    if (mtxt != null)
                        MessageText = mtxt;
                }
                return nodestate;
            }
        }

        /// <summary>
        /// Null for NotScanned and Scanned, and after Dispose. Other states look up the language
        /// item named "NodeState" plus the state name, passing NodeStateScanActive as ParseEnum's
        /// default. NodeState is read twice here, and each read recomputes it and may set
        /// MessageText.
        /// </summary>
        public string NodeStateTooltip
        {
            get
            {
                string tt = null;

                switch (NodeState)
                {
                    case enumNodeState.NotScanned:
                    case enumNodeState.Scanned:
                        break;
                    default:
                        clsVMTopologyScan topscan = m_VMTopologyScan;
                        if (topscan != null)
                            tt = topscan.GetString(ToolFunctions.ParseEnum("NodeState" + NodeState.ToString(), enumLangItem.NodeStateScanActive));
                        break;
                }

                return tt;
            }
        }

        /// <summary>
        /// Cached until UpdateScanState or IsExchanged clears it. The image is looked up by the key
        /// "ImageNodeState" plus the state name, for example ImageNodeStateOtherFound.
        /// </summary>
        public Viewbox NodeStateIcon
        {
            get
            {
                if (m_NodeStateIcon == null)
                    m_NodeStateIcon = clsWpfHelper.GetImage("ImageNodeState" + NodeState.ToString());
                return m_NodeStateIcon;
            }
        }

        // Select Error log item -> Other actions
        public clsErrorLogEntry SelectedErrorLogItem
        {
            // Notifies on every set, even when the same entry is assigned again.
            get { return m_SelectedErrorLogItem; }
            set
            {
                m_SelectedErrorLogItem = value;
                OnPropertyChanged(nameof(SelectedErrorLogItem));
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when no topology node is set.
        /// </summary>
        public override string Systemtag
        {
            get
            {
                string tag = "";
                if (m_TopologyNode != null)
                    tag = m_TopologyNode.SystemTag;
                return tag;
            }
        }

        /// <summary>
        /// The only route to the wrapped node. It is fixed by the constructor and never reassigned
        /// here.
        /// </summary>
        public clsTopologyNode TopologyNode => m_TopologyNode;

        #endregion

        #region Methods

        /// <summary>
        /// Turns this row's value for the column into candidate values, and matches when any filter
        /// item's CompareValue has the same ToString text. An empty filter list, or a column
        /// without a case, gives false. The State column compares enum names, and reading NodeState
        /// updates MessageText.
        /// </summary>
        public bool MatchColumn(enumNodeColumn column, List<clsColumnFilterItem> filterlist)
        {
            bool match = false;

            List<object> columnfilterspecialvalues = new List<object>();
            switch (column)
            {
                case enumNodeColumn.Visible:
                    // Special values let one filter pick rows. A scanable row yields -2 plus 1 if
                    // checked or 0 if not, and a non-scanable row yields -1. For example, a
                    // scanable unchecked row matches filter values -2 or 0, but not 1 or -1.
                    if (IsScanable)
                    {
                        // Special Filtervalue Node scanable /NOT scanable
                        columnfilterspecialvalues.Add(-2);
                        if (IsChecked)
                            columnfilterspecialvalues.Add(1);
                        else
                            columnfilterspecialvalues.Add(0);
                    }
                    else
                        columnfilterspecialvalues.Add(-1);
                    break;
                case enumNodeColumn.Device:
                    columnfilterspecialvalues.Add(Caption);
                    break;
                case enumNodeColumn.Address:
                    columnfilterspecialvalues.Add(Address);
                    break;
                case enumNodeColumn.Devicetype:
                    columnfilterspecialvalues.Add(DTMName);
                    break;
                case enumNodeColumn.State:
                    columnfilterspecialvalues.Add(NodeState);
                    break;
            }

            // Both loops stop at the first match; the outer break is needed because the inner
            // break only leaves the filter loop.
            foreach (object columnvalue in columnfilterspecialvalues)
            {
                foreach (clsColumnFilterItem filteritem in filterlist)
                {
                    if (filteritem.CompareValue.ToString() == columnvalue.ToString())
                    {
                        match = true;
                        break;
                    }
                }
                if (match)
                    break;
            }

            return match;
        }

        /// <summary>
        /// Case-insensitive substring search that returns at the first hit. A null column checks
        /// caption, device type name, address and message text in that order, and null values are
        /// skipped. The message text is also searched under the Device column. For example, "VAL"
        /// matches the caption "Valve3".
        /// </summary>
        public bool MatchSearchText(enumNodeColumn? column, string searchtext)
        {
            bool match = false;
            if (column == null || column == enumNodeColumn.Device)
            {
                if (Caption != null)
                {
                    if (Caption.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        match = true;
                        return match;
                    }
                }
            }

            if (column == null || column == enumNodeColumn.Devicetype)
            {
                if (DTMName != null)
                {
                    if (DTMName.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        match = true;
                        return match;
                    }
                }
            }

            if (column == null || column == enumNodeColumn.Address)
            {
                if (Address != null)
                {
                    if (Address.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        match = true;
                        return match;
                    }
                }
            }

            if (column == null || column == enumNodeColumn.Device)
            {
                if (MessageText != null)
                {
                    if (MessageText.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        match = true;
                    }
                }
            }

            return match;
        }

        /// <summary>
        /// IsScanable depends on ProjectNode, so it is re-announced whenever the base reports a new
        /// project node, such as after an exchange.
        /// </summary>
        protected override void OnProjectNodeChanged()
        {
            base.OnProjectNodeChanged();
            OnPropertyChanged(nameof(IsScanable));
        }

        /// <summary>
        /// NotScanned resets the exchange flag, device info and message for a new run. Check in
        /// ReadProjectData mode turns device info on. In every case the cached state icon is
        /// dropped, and the caller raises the remaining notifications.
        /// </summary>
        private void UpdateScanState()
        {
            // Reset IsExchanged on new scan started
            switch (m_TopologyNode.ScanState)
            {
                case enumTopologyNodeScanState.NotScanned:
                    IsExchanged = false;
                    IsDeviceInfoAvailable = false;
                    MessageText = "";
                    break;
                case enumTopologyNodeScanState.Check:
                    if (m_TopologyNode.ScanEngine.ScanMode == enumScanMode.ReadProjectData)
                        IsDeviceInfoAvailable = true;
                    break;
            }

            // Update Icon
            m_NodeStateIcon = null;
        }

        #region Command Callbacks

        /// <summary>
        /// Refreshes the flags first, so the NodeState notifications that follow see the reset
        /// IsExchanged and the fresh icon cache.
        /// </summary>
        private void TopologyNode_OnScanState(object source)
        {
            UpdateScanState();
            OnPropertyChanged(nameof(NodeState));
            OnPropertyChanged(nameof(NodeStateIcon));
            OnPropertyChanged(nameof(NodeStateTooltip));
            OnPropertyChanged(nameof(IsActionAvailable));
        }
        /// <summary>
        /// Shows the scan's progress message. The progress value and node arguments are not used,
        /// and nothing happens after Dispose.
        /// </summary>
        private void TopologyNode_ScanProgress(object source, clsTopologyNode node, int progress, string msg)
        {
            clsVMTopologyScan topscan = m_VMTopologyScan;
            if (topscan != null)
            {
                MessageText = topscan.GetString(enumLangItem.MsgScanActive, msg);
            }
        }
        /// <summary>
        /// Every row becomes read-only while a scan runs. The IsReadOnly override also re-raises
        /// IsActionAvailable, which depends on the same flag.
        /// </summary>
        private void VMTopologyScan_ScanActiveChanged(object sender, EventArgs e)
        {
            clsVMTopologyScan topscan = m_VMTopologyScan;
            if (topscan != null)
            {
                IsReadOnly = topscan.IsScanActive;
            }
        }

        /// <summary>
        /// Builds a new context menu on each invocation, anchored to the UI element passed as the
        /// command parameter. It can hold a select or exchange entry for NotFound or OtherFound, a
        /// remove entry, and a remove-children entry, and it opens only if at least one entry was
        /// added. Exceptions while building are shown through PWDebug. Menu callbacks run later,
        /// when clicked, outside this try.
        /// </summary>
        private void CommandActionPopup_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();

                clsVMTopologyScan topscan = m_VMTopologyScan;
                if (topscan != null)
                {
                    // parameter -> collect clickpoint
                    UIElement element = parameter as UIElement;

                    // Show Popup window at correct position
                    ContextMenu contextmenu = new ContextMenu();
                    // Reassigning callback later does not affect entries already added, because
                    // each clsAction receives the delegate value when it is created.
                    Action<clsAction> callback;

                    // State related Action
                    switch (NodeState)
                    {
                        case enumNodeState.NotFound:
                            clsIssueDeviceMatch issue = null;
                            foreach (clsIssueBase nodeIssue in TopologyNode.IssueList)
                            {
                                if (nodeIssue.IssueType == enumIssueType.NoDevice)
                                {
                                    issue = nodeIssue as clsIssueDeviceMatch;
                                    break;
                                }
                            }
                            if (issue != null)
                            {
                                // Multiple matches?
                                if (issue.CatalogueMatchList.Count > 0)
                                {
                                    // Runs only when the user picks the entry. It offers the full
                                    // matches if any exist, otherwise the plain matches, in the
                                    // selection dialog.
                                    callback = action =>
                                    {
                                        List<clsCatalogueMatch> matchlist = null;

                                        // System based matches?
                                        if (issue.FullCatalogueMatchList.Count > 0)
                                            matchlist = issue.FullCatalogueMatchList;
                                        else
                                            matchlist = issue.CatalogueMatchList;

                                        // Select match
                                        clsCatalogueMatch match = wndSelectDevice.FactoryShowDialog(m_Addin, Window.GetWindow(element), matchlist);
                                        // A null result means the dialog closed without a choice,
                                        // and nothing is changed.
                                        if (match != null)
                                        {
                                            // Exchange node with selected match
                                            clsActionExchangeNodeWithScanResult enwsract = new clsActionExchangeNodeWithScanResult(m_Addin, m_TopologyNode, match, issue.SemanticIdList);
                                            // The handler is attached before StartAction, so even
                                            // a finish raised during start is handled. The handler
                                            // then detaches itself and disposes the action.
                                            enwsract.StateChanged += ExchangeNodeWithScanResult_StateChanged;
                                            enwsract.StartAction();
                                        }
                                    };
                                    contextmenu.Items.Add(new clsAction(topscan.GetString(enumLangItem.NodeColumnPopupSelectDevice), callback).GetMenuItem(true));
                                }
                            }
                            break;
                        case enumNodeState.OtherFound:
                            clsIssueOtherDeviceFound oissue = null;
                            foreach (clsIssueBase nodeIssue in TopologyNode.IssueList)
                            {
                                if (nodeIssue.IssueType == enumIssueType.OtherDeviceFound)
                                {
                                    oissue = nodeIssue as clsIssueOtherDeviceFound;
                                    break;
                                }
                            }
                            if (oissue != null)
                            {
                                // Exactly one full match gives a direct exchange entry naming that
                                // device. Several full matches, or only plain matches, open the
                                // selection dialog instead.
                                if (oissue.FullCatalogueMatchList.Count > 0 || oissue.CatalogueMatchList.Count > 0)
                                {
                                    // Only one full match -> exchange with this device
                                    if (oissue.FullCatalogueMatchList.Count == 1)
                                    {
                                        callback = action =>
                                        {
                                            // Exchange node with selected match
                                            clsActionExchangeNodeWithScanResult enwsract = new clsActionExchangeNodeWithScanResult(m_Addin, m_TopologyNode, oissue.FullCatalogueMatchList[0], oissue.SemanticIdList);
                                            enwsract.StateChanged += ExchangeNodeWithScanResult_StateChanged;
                                            enwsract.StartAction();
                                        };
                                        // The entry text includes the catalogue name of the single
                                        // full match, so the user sees the target device before
                                        // confirming.
                                        contextmenu.Items.Add(new clsAction(topscan.GetString(enumLangItem.NodeColumnPopupExchangeDeviceWith, oissue.FullCatalogueMatchList[0].CatalogueNode.Name), callback).GetMenuItem(true));
                                    }
                                    else
                                    {
                                        callback = action =>
                                        {
                                            List<clsCatalogueMatch> matchlist = null;

                                            // System based matches?
                                            if (oissue.FullCatalogueMatchList.Count > 0)
                                                matchlist = oissue.FullCatalogueMatchList;
                                            else
                                                matchlist = oissue.CatalogueMatchList;

                                            // Select match
                                            clsCatalogueMatch match = wndSelectDevice.FactoryShowDialog(m_Addin, Window.GetWindow(element), matchlist);
                                            if (match != null)
                                            {
                                                // Exchange node with selected match
                                                clsActionExchangeNodeWithScanResult enwsract = new clsActionExchangeNodeWithScanResult(m_Addin, m_TopologyNode, match, oissue.SemanticIdList);
                                                enwsract.StateChanged += ExchangeNodeWithScanResult_StateChanged;
                                                enwsract.StartAction();
                                            }
                                        };
                                        contextmenu.Items.Add(new clsAction(topscan.GetString(enumLangItem.NodeColumnPopupExchangeDevice), callback).GetMenuItem(true));
                                    }
                                }
                            }
                            break;
                    }

                    // Remove
                    if (Parent != null)
                    {
                        // Physical devices get no remove entry, matching IsActionAvailable.
                        if (m_TopologyNode.NodeType != enumTopologyNodeType.PhysicalDevice)
                        {
                            callback = action =>
                            {
                                // Free added node
                                if (m_TopologyNode.NodeType == enumTopologyNodeType.FreeNode)
                                {
                                    // Only remove from scan engine
                                    m_TopologyNode.ScanEngine.RemoveNode(m_TopologyNode);
                                    // The scan engine change gives no row event here, so
                                    // availability of this row and its parent is refreshed by
                                    // hand.
                                    OnPropertyChanged(nameof(IsActionAvailable));
                                    if (Parent != null)
                                        Parent.OnPropertyChanged(nameof(IsActionAvailable));
                                }
                                else
                                {
                                    // Other nodes are removed from the project by the Id of their
                                    // project node. RemoveDevices_StateChanged finishes the
                                    // action.
                                    PWBaseAddin.ActionClasses.clsActionRemoveDevices removedevices = new PWBaseAddin.ActionClasses.clsActionRemoveDevices(m_Addin, new string[] { m_TopologyNode.ProjectNode.Id });
                                    removedevices.StateChanged += RemoveDevices_StateChanged;
                                    removedevices.StartAction();
                                }
                            };
                            contextmenu.Items.Add(new clsAction(topscan.GetString(enumLangItem.NodeColumnPopupRemoveDevice), callback).GetMenuItem(true));
                        }
                    }

                    // Remove Children (without scan = delete all children, including non physical from Engine)
                    if (m_TopologyNode.GetChildren(false).Count > 0)
                    {
                        // Only if child is available
                        callback = action =>
                        {
                            // Asks the node to become not scanned with scan mode None. If the node
                            // then reports NotScanned through OnScanState, UpdateScanState resets
                            // this row.
                            m_TopologyNode.BeginSetNotScanned(false, enumScanMode.None, false);
                        };
                        contextmenu.Items.Add(new clsAction(topscan.GetString(enumLangItem.NodeColumnPopupRemoveChildren), callback).GetMenuItem(true));
                    }

                    // Show popup window?
                    if (contextmenu.Items.Count > 0)
                    {
                        // The menu is anchored to the element that invoked the command.
                        contextmenu.PlacementTarget = element;
                        contextmenu.IsOpen = true;
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exception)
            {
                // Show exception
                PWDebug.ShowException(exception);
            }
        }

        /// <summary>
        /// Only finished states are handled. Each one detaches and disposes the action. Success
        /// refreshes availability of this row and its parent, and failure shows a message box
        /// unless the user cancelled.
        /// </summary>
        private void RemoveDevices_StateChanged(object sender, PWBaseAddin.BaseClasses.enumActionState newstate)
        {
            PWBaseAddin.ActionClasses.clsActionRemoveDevices action = sender as PWBaseAddin.ActionClasses.clsActionRemoveDevices;
            switch (newstate)
            {
                case PWBaseAddin.BaseClasses.enumActionState.FinishedOk:
                    // Finish Action
                    action.StateChanged -= RemoveDevices_StateChanged;
                    action.Dispose();
                    OnPropertyChanged(nameof(IsActionAvailable));
                    if (Parent != null)
                        Parent.OnPropertyChanged(nameof(IsActionAvailable));
                    break;
                case PWBaseAddin.BaseClasses.enumActionState.FinishedNotOk:
                case PWBaseAddin.BaseClasses.enumActionState.FinishedAborted:
                    // Error, if not user abort
                    string strmsg = "";
                    // A failure without an exception gets a fixed text. A user-cancel exception
                    // leaves strmsg empty, so no message box appears.
                    if (action.Exception == null)
                        strmsg = "Error removing device";
                    else if (!(action.Exception is PWID.Exceptions.QuaneVelExceptionUserCancel))
                        strmsg = action.Exception.Message;

                    // Finish Action
                    action.StateChanged -= RemoveDevices_StateChanged;
                    action.Dispose();

                    // Show Errormessage
                    if (strmsg != "")
                        AsyncActionHelper.ShowMessageBox(m_Addin.UIKernel, m_Addin, strmsg, "PWTopologyScan", QuaneVelEnumMessageTypes.eErrorMessage);
                    break;
            }
        }
        /// <summary>
        /// Same finishing pattern as RemoveDevices_StateChanged. On success the row is marked
        /// exchanged, its icon cache is dropped, and it adopts the topology node's current project
        /// node.
        /// </summary>
        private void ExchangeNodeWithScanResult_StateChanged(object sender, PWBaseAddin.BaseClasses.enumActionState newstate)
        {
            clsActionExchangeNodeWithScanResult action = sender as clsActionExchangeNodeWithScanResult;
            switch (newstate)
            {
                case PWBaseAddin.BaseClasses.enumActionState.FinishedOk:
                    // Finish Action
                    action.StateChanged -= ExchangeNodeWithScanResult_StateChanged;
                    action.Dispose();

                    // Setting IsExchanged first clears the state icon cache and makes NodeState
                    // report NewFound before the ProjectNode change is announced.
                    IsExchanged = true;
                    m_DeviceIcon = null;

                    // Set new node and refresh images
                    ProjectNode = m_TopologyNode.ProjectNode;

                    // Update properies
                    OnPropertyChanged(nameof(IsActionAvailable));
                    if (Parent != null)
                        Parent.OnPropertyChanged(nameof(IsActionAvailable));
                    break;
                case PWBaseAddin.BaseClasses.enumActionState.FinishedNotOk:
                case PWBaseAddin.BaseClasses.enumActionState.FinishedAborted:
                    // Error, if not user abort
                    string strmsg = "";
                    // The failure handling matches the remove handler: a fixed text without an
                    // exception, and silence on user cancel.
                    if (action.Exception == null)
                        strmsg = "Error exchange device";
                    else if (!(action.Exception is PWID.Exceptions.QuaneVelExceptionUserCancel))
                        strmsg = action.Exception.Message;

                    // Finish Action
                    action.StateChanged -= ExchangeNodeWithScanResult_StateChanged;
                    action.Dispose();

                    // Show Errormessage
                    if (strmsg != "")
                        AsyncActionHelper.ShowMessageBox(m_Addin.UIKernel, m_Addin, strmsg, "PWTopologyScan", QuaneVelEnumMessageTypes.eErrorMessage);
                    break;
            }
        }

        #endregion

        #endregion
    }
}
