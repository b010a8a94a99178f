/*
 * Shows the project's device nodes as a flattened, filterable tree and runs one-shot or cyclic
 * diagnosis scans over the checked nodes. RefreshProject rebuilds the full node list from the
 * project's root nodes. A search pass, started through the attached search helper, then copies the
 * nodes that pass the global text, per-column text and per-column value filters into the bound
 * NodeList. Commands start or cancel scans on the diagnosis service, and its events clear scan
 * flags, mark the node being read, update cycle-time statistics and recompute the worst-state
 * summary. NodeList stays empty until a helper is attached through ISearch.SetSearchHelper,
 * because SearchItems does nothing without one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using PWDiagnosisDeviceStateManager.BusinessObjects;
using PWDiagnosisDeviceStateManager.GUI;
using PWID;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Windows;

namespace PWDiagnosisDeviceStateManager.Classes.ViewModel
{
    /// <summary>
    /// Implements ISearch so a search helper can call back into SearchItems(bool) and
    /// ResetAllFilters; disposal detaches it from the diagnosis service again.
    /// </summary>
    internal class clsVMDiagnosisState : clsVMBase, ISearch
    {
        public clsVMDiagnosisState (AddinBase addin)
        {
            m_Addin = addin;

            // The service instance and the four handler delegates are kept in fields so Dispose
            // can unsubscribe exactly the delegates added here from the same service.
            m_Diagnosis = addin.SOLRIREL.Diagnosis;
            m_DiagnosisUpdateEventCallback = Diagnosis_DiagnosisUpdateEvent;
            m_DiagnosisUpdateCycleFinishedEventCallback = Diagnosis_DiagnosisUpdateCycleFinishedEvent;
            m_DiagnosisPrjectNodeUpdateEventCallback = Diagnosis_ProjectNodeDiagnosisUpdateEvent;
            m_DiagnosisBeforeStartProjectnodeDiagnosisUpdateEventCallback = Diagnosis_BeforeStartProjectnodeDiagnosisUpdateEvent;
            m_Diagnosis.DiagnosisUpdateEvent += m_DiagnosisUpdateEventCallback;
            m_Diagnosis.DiagnosisUpdateCycleFinishedEvent += m_DiagnosisUpdateCycleFinishedEventCallback;
            m_Diagnosis.ProjectNodeDiagnosisUpdateEvent += m_DiagnosisPrjectNodeUpdateEventCallback;
            m_Diagnosis.BeforeStartProjectnodeDiagnosisUpdateEvent += m_DiagnosisBeforeStartProjectnodeDiagnosisUpdateEventCallback;

            m_CommandColumnPopup = new clsCommand (CommandCommandColumnPopup_Action);
            m_CommandCyclicReadDeviceState = new clsCommand (CommandCyclicReadDeviceState_Action);
            m_CommandOneShotReadDeviceState = new clsCommand (CommandOneShotReadDeviceState_Action);
            m_CommandStopReadDeviceState = new clsCommand (CommandStopReadDeviceState_Action);

            // One project view object is shared by every node item that NodeAdd creates.
            m_ProjectView = new clsVMProjectView ();

            // Builds the node tree at once. The search it triggers does nothing yet because no
            // search helper is attached, so NodeList stays empty until SetSearchHelper runs.
            RefreshProject ();
        }

        protected override bool Dispose (bool disposing)
        {
            // Managed cleanup disposes the search helper and detaches all four diagnosis handlers,
            // so the service no longer calls into this instance. It then disposes the node items
            // before both lists are emptied.
            if (disposing)
            {
                if (m_SearchHelper != null)
                {
                    m_SearchHelper.Dispose ();
                }

                m_Diagnosis.DiagnosisUpdateEvent -= m_DiagnosisUpdateEventCallback;
                m_Diagnosis.DiagnosisUpdateCycleFinishedEvent -= m_DiagnosisUpdateCycleFinishedEventCallback;
                m_Diagnosis.ProjectNodeDiagnosisUpdateEvent -= m_DiagnosisPrjectNodeUpdateEventCallback;
                m_Diagnosis.BeforeStartProjectnodeDiagnosisUpdateEvent -= m_DiagnosisBeforeStartProjectnodeDiagnosisUpdateEventCallback;

                // Only m_NodeListAll is disposed; each search fills m_NodeList from items of
                // m_NodeListAll, so m_NodeList is only cleared.
                foreach (clsVMNodeItem node in m_NodeListAll)
                {
                    node.Dispose ();
                }
                m_NodeListAll.Clear ();
                m_NodeList.Clear ();
            }
            m_SearchHelper = null;
            return base.Dispose (disposing);
        }

        #region Properties

        public AddinBase Addin
        { get { return m_Addin; } }

        /// <summary>
        /// Status text naming how many nodes a search found and which filters are active.
        /// SearchItems writes the field directly and raises the notification itself, so this
        /// private setter is only a change-checked path.
        /// </summary>
        public string AdditionalInfo
        {
            get
            {
                return m_AdditionalInfo;
            }

            private set
            {
                if (m_AdditionalInfo != value)
                {
                    m_AdditionalInfo = value;
                    OnPropertyChanged ("AdditionalInfo");
                }
            }
        }

        public ICommand CommandColumnPopup
        { get { return m_CommandColumnPopup; } }

        public ICommand CommandCyclicReadDeviceState
        { get { return m_CommandCyclicReadDeviceState; } }

        public ICommand CommandOneShotReadDeviceState
        { get { return m_CommandOneShotReadDeviceState; } }

        public ICommand CommandStopReadDeviceState
        { get { return m_CommandStopReadDeviceState; } }

        /// <summary>
        /// Counts finished scan cycles. It is incremented once per
        /// DiagnosisUpdateCycleFinishedEvent and notifies on every set, even when the value is
        /// unchanged.
        /// </summary>
        public int CycleCount
        {
            get { return m_CycleCount; }
            set
            {
                m_CycleCount = value;
                OnPropertyChanged ("CycleCount");
            }
        }

        /// <summary>
        /// Kept on the add-in rather than in this class, so the value is shared with it. The cyclic
        /// command multiplies it by 1000 when starting a scan.
        /// </summary>
        public int CycleTimeInterval
        {
            get { return m_Addin.CycleTimeInterval; }

            set
            {
                if (m_Addin.CycleTimeInterval != value)
                {
                    m_Addin.CycleTimeInterval = value;
                    OnPropertyChanged ("CycleTimeInterval");
                }
            }
        }

        public double CycleTimeRequired
        {
            get { return m_CycleTimeRequired; }
            set
            {
                m_CycleTimeRequired = value;
                OnPropertyChanged ("CycleTimeRequired");
            }
        }

        /// <summary>
        /// The field starts at double.MinValue so the first finished cycle always replaces it;
        /// until then the getter reports 0 instead of the sentinel.
        /// </summary>
        public double CycleTimeRequiredMax
        {
            get
            {
                double res = m_CycleTimeRequiredMax;
                if (res == double.MinValue)
                {
                    res = 0d;
                }
                return res;
            }

            set
            {
                m_CycleTimeRequiredMax = value;
                OnPropertyChanged ("CycleTimeRequiredMax");
            }
        }

        /// <summary>
        /// The field starts at double.MaxValue so the first finished cycle always replaces it;
        /// until then the getter reports 0 instead of the sentinel.
        /// </summary>
        public double CycleTimeRequiredMin
        {
            get
            {
                double res = m_CycleTimeRequiredMin;
                if (res == double.MaxValue)
                {
                    res = 0d;
                }
                return res;
            }

            set
            {
                m_CycleTimeRequiredMin = value;
                OnPropertyChanged ("CycleTimeRequiredMin");
            }
        }

        /// <summary>
        /// True while either a cyclic or a one-shot scan runs. The setter ignores the assigned
        /// value and always clears both flags, so writing true has the same effect as writing
        /// false.
        /// </summary>
        public bool IsScanActive
        {
            get { return m_IsCyclicalScanActive || m_IsOneShotScanActive; }
            set
            {
                IsCyclicalScanActive = false;
                IsOneShotScanActive = false;
            }
        }

        /// <summary>
        /// A change raises notifications for this property and for IsScanActive. It also sets
        /// IsReadOnly on every node in the filtered list, so the nodes are locked while a scan
        /// runs; nodes filtered out at that moment are not touched.
        /// </summary>
        public bool IsCyclicalScanActive
        {
            get { return m_IsCyclicalScanActive; }

            set
            {
                if (m_IsCyclicalScanActive != value)
                {
                    m_IsCyclicalScanActive = value;
                    OnPropertyChanged ("IsCyclicalScanActive");
                    OnPropertyChanged ("IsScanActive");

                    foreach (clsVMNodeItem node in m_NodeList)
                    {
                        node.IsReadOnly = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same behaviour as IsCyclicalScanActive for the one-shot flag, including the read-only
        /// switch on the filtered nodes.
        /// </summary>
        public bool IsOneShotScanActive
        {
            get { return m_IsOneShotScanActive; }

            set
            {
                if (m_IsOneShotScanActive != value)
                {
                    m_IsOneShotScanActive = value;
                    OnPropertyChanged ("IsOneShotScanActive");
                    OnPropertyChanged ("IsScanActive");

                    foreach (clsVMNodeItem node in m_NodeList)
                    {
                        node.IsReadOnly = value;
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the sort flag to every node, filtered or not. SearchItems sets it whenever a
        /// filter is active, and the No-sort menu entry clears it.
        /// </summary>
        public bool IsSorted
        {
            get { return m_IsSorted; }
            set
            {
                if (m_IsSorted != value)
                {
                    m_IsSorted = value;
                    OnPropertyChanged ("IsSorted");

                    foreach (clsVMNodeItem node in m_NodeListAll)
                    {
                        node.IsSorted = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the current filtered collection. Each completed search replaces it with a new
        /// instance, so bindings depend on the NodeList notification rather than on collection
        /// events.
        /// </summary>
        public ObservableCollection<clsVMNodeItem> NodeList
        {
            get { return m_NodeList; }
        }

        /// <summary>
        /// Search progress in percent, where 0 means hidden. Moving to or from zero raises
        /// ProgressVisible. Otherwise, once the value has grown by more than 5 since the last
        /// recorded step, it synchronously invokes an empty delegate at Background priority. The
        /// dispatcher must first process pending higher-priority work such as rendering, so the bar
        /// can repaint during the search loop.
        /// </summary>
        public float Progress
        {
            get { return m_Progress; }
            set
            {
                if (m_Progress != value)
                {
                    bool doWaitForProgressUpdate = false;
                    if ((m_Progress <= 0) || (value <= 0))
                    {
                        doWaitForProgressUpdate = true;
                    }
                    m_Progress = value;
                    OnPropertyChanged ("Progress");

                    if (doWaitForProgressUpdate)
                    {
                        m_ProgressOld = m_Progress;
                        OnPropertyChanged ("ProgressVisible");
                    }
                    else if ((m_Progress > (m_ProgressOld + 5)))
                    {
                        m_ProgressOld = m_Progress;
                        Application.Current.Dispatcher.Invoke (DispatcherPriority.Background, new System.Action (delegate
                        {
                        }));
                    }
                }
            }
        }

        public bool ProgressVisible
        {
            get { return (m_Progress > 0); }
        }

        /// <summary>
        /// Setting an item flags IsSelected on every filtered node, so exactly one node is flagged,
        /// or none for null. The lock is taken on the current m_NodeList instance, which
        /// SearchItems swaps for a new collection.
        /// </summary>
        public clsVMNodeItem SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                if (m_SelectedItem != value)
                {
                    m_SelectedItem = value;
                    lock (m_NodeList)
                    {
                        foreach (clsVMNodeItem item in m_NodeList)
                        {
                            item.IsSelected = (item == m_SelectedItem);
                        }
                    }
                    OnPropertyChanged ("SelectedItem");
                }
            }
        }

        public string SummaryText
        {
            get { return m_SummaryText; }
            set
            {
                if (m_SummaryText != value)
                {
                    m_SummaryText = value;
                    OnPropertyChanged ("SummaryText");
                }
            }
        }

        public ctrlUIWPFDiagnosisState UI { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Stored so SearchItems can show or collapse the per-column filter reset buttons; until it
        /// is set, that step is skipped.
        /// </summary>
        public void SetDataGrid (EnhancedDataGrid datagrid)
        { m_DataGrid = datagrid; }

        /// <summary>
        /// Looks up a localized text through the add-in, with the enum member's name as key, its
        /// description alongside, and the fill values passed on.
        /// </summary>
        internal string GetString (enumLangItem item, params string[] filllist)
        { return m_Addin.GetString (item.ToString (), item.GetDescription (), filllist); }

        /// <summary>
        /// Collects checked nodes from the full list, so checked nodes hidden by the current filter
        /// are scanned too. On an empty result an error message box is shown and the empty list is
        /// still returned; callers check Count and clear their scan flag.
        /// </summary>
        private List<IQuaneVelProjectNode> GetCurrentlySelectedDeviceNodes ()
        {
            List<IQuaneVelProjectNode> result = new List<IQuaneVelProjectNode> ();

            foreach (clsVMNodeItem item in m_NodeListAll)
            {
                if (item.IsChecked)
                {
                    result.Add (item.ProjectNode);
                }
            }

            if (result.Count == 0)
            {
                AsyncActionHelper.ShowMessageBox (
                                                 m_Addin.UIKernel,
                                                 m_Addin,
                                                 GetString (enumLangItem.MessageBoxTextNoDeviceSelected),
                                                 GetString (enumLangItem.MessageBoxTitleNoDeviceSelected),
                                                 QuaneVelEnumMessageTypes.Error);
            }
            return result;
        }
        /// <summary>
        /// Returns the menu entries for a column. They are built on the first request and cached in
        /// m_ColumnFilterItemList, and later calls return the cached list, so the UseAsFilter flag
        /// kept in each entry carries over between popups. Keys are the entries' texts, so
        /// SortedList presents them in key order.
        /// </summary>
        private SortedList<string, clsColumnFilterItem> GetFilterList (enumNodeColumn columnindex)
        {
            SortedList<string, clsColumnFilterItem> list = null;

            if (m_ColumnFilterItemList.ContainsKey (columnindex))
            {
                list = m_ColumnFilterItemList[columnindex];
            }
            else
            {
                list = new SortedList<string, clsColumnFilterItem> ();
                switch (columnindex)
                {
                // The Visible column filters on the check state, with true and false as the entry
                // values.
                case enumNodeColumn.Visible:
                    list.Add ("Selected", new clsColumnFilterItem (GetString (enumLangItem.ScanSelected), true, string.Empty));
                    list.Add ("Not selected", new clsColumnFilterItem (GetString (enumLangItem.ScanNotSelected), false, string.Empty));
                    break;
                // One entry per diagnosis state value, keyed and labelled by its display text and
                // carrying an image name for the menu item.
                case enumNodeColumn.NamurState:
                    foreach (QuaneVelEnumProjectNodeDiagnosisState enumitem in (QuaneVelEnumProjectNodeDiagnosisState[]) Enum.GetValues (typeof (QuaneVelEnumProjectNodeDiagnosisState)))
                    {
                        string text = IxmeLix5.DiagnosisInfo.GetText (enumitem);
                        list.Add (text, new clsColumnFilterItem (text, enumitem, IxmeLix.WPF.Classes.General.clsWpfHelper.GetImageName(enumitem)));
                    }
                    break;
                // Other columns take their distinct values from the full node list at the time of
                // the first request, and the ContainsKey checks drop duplicates: three nodes with
                // protocol X yield one entry X. Columns not handled by the inner switch get an
                // empty list, which makes ShowColumnPopup offer a free-text search instead.
                default:
                    foreach (clsVMNodeItem node in m_NodeListAll)
                    {
                        switch (columnindex)
                        {
                        case enumNodeColumn.Device:
                            if (!list.ContainsKey (node.Caption))
                            {
                                list.Add (node.Caption, new clsColumnFilterItem (node.Caption));
                            }
                            break;
                        case enumNodeColumn.Protocol:
                            if (!list.ContainsKey (node.Protocol))
                            {
                                list.Add (node.Protocol, new clsColumnFilterItem (node.Protocol));
                            }
                            break;
                        case enumNodeColumn.Devicetype:
                            if (!list.ContainsKey (node.DTMName))
                            {
                                list.Add (node.DTMName, new clsColumnFilterItem (node.DTMName));
                            }
                            break;
                        case enumNodeColumn.Address:
                            if (!list.ContainsKey (node.Address))
                            {
                                list.Add (node.Address, new clsColumnFilterItem (node.Address));
                            }
                            break;
                        }
                    }
                    break;
                }
                m_ColumnFilterItemList[columnindex] = list;
            }

            return list;
        }

        /// <summary>
        /// Inserts one level of nodes into m_NodeListAll directly after their parent, ordered by
        /// the ProjectViewSort program parameter (the enum default when it cannot be parsed), then
        /// recurses for each inserted node. Each node's position is looked up again when its
        /// subtree is inserted, so the list ends up in depth-first order. Example: roots A and B
        /// give [A, B]; recursing on A with entries A1, A2 gives [A, A1, A2, B].
        /// </summary>
        private void NodeAdd (clsVMNodeItem parent, IList<IQuaneVelProjectNode> nodelist, List<string> checkednodlist)
        {
            List<clsVMNodeItem> addresddlist = new List<clsVMNodeItem> ();

            if ((nodelist != null) && (nodelist.Count > 0))
            {
                IList<IQuaneVelProjectNode> sortedlist = QuaneVelHelperProjectViewSort.GetSortedList (ToolFunctions.ParseEnum<QuaneVelEnumProjectViewSort> (((IQuaneVelProgramParameter2) m_Addin.UIKernel.ProgramParameter).GetParameterItem ("ProjectViewSort"), default (QuaneVelEnumProjectViewSort)), nodelist);
                int newindex = 0;
                if (parent != null)
                {
                    newindex = m_NodeListAll.IndexOf (parent) + 1;
                }

                foreach (IQuaneVelProjectNode projectnode in sortedlist)
                {
                    // Roots get level 0 and each deeper entry its parent's level plus one. The
                    // check state is restored when the project node's Id was checked before the
                    // refresh.
                    clsVMNodeItem newitem = new clsVMNodeItem (this, m_ProjectView, projectnode, parent == null ? 0 : parent.Level + 1, parent);
                    if ((checkednodlist != null) && (checkednodlist.Contains (projectnode.Id)))
                    {
                        newitem.IsChecked = true;
                    }
                    addresddlist.Add (newitem);
                    m_NodeListAll.Insert (newindex, newitem);
                    newindex++;
                }
            }

            // The next level consists of the children of each child of the node, so one level of
            // project nodes between two displayed levels is passed over. Recursion ends where that
            // set is empty.
            foreach (clsVMNodeItem node in addresddlist)
            {
                List<IQuaneVelProjectNode> sublist = new List<IQuaneVelProjectNode> ();
                foreach (IQuaneVelProjectNode child in node.ProjectNode.Children)
                {
                    foreach (IQuaneVelProjectNode grandchild in child.Children)
                    {
                        sublist.Add (grandchild);
                    }
                }

                if (sublist.Count > 0)
                {
                    NodeAdd (node, sublist, checkednodlist);
                }
            }
        }

        /// <summary>
        /// Rebuilds the full node list from the project. It remembers the Ids of checked nodes,
        /// disposes the old items, adds every node without parents as a root and lets NodeAdd fill
        /// in the tree. It then re-runs the search, recomputes the summary and sets the cyclic flag
        /// from the diagnosis service's Active state.
        /// </summary>
        public void RefreshProject ()
        {
            List<string> checkednodelist = new List<string> ();
            lock (m_NodeListAll)
            {
                // Written to the field directly, so no notifications fire and no read-only flags
                // are set while the list is rebuilt. The property assignment at the end raises
                // them when the service reports Active.
                m_IsCyclicalScanActive = false;
                foreach (clsVMNodeItem node in m_NodeListAll)
                {
                    if (node.IsChecked)
                    {
                        checkednodelist.Add (node.ProjectNode.Id);
                    }
                    node.Dispose ();
                }
                m_NodeListAll.Clear ();

                List<IQuaneVelProjectNode> baselist = new List<IQuaneVelProjectNode> ();
                // Only nodes with no parents become roots; all other nodes are reached through
                // NodeAdd's recursion.
                foreach (IQuaneVelProjectNode item in m_Addin.SOLRIREL.Project.Collection)
                {
                    if (item.Parents.Count == 0)
                    {
                        baselist.Add (item);
                    }
                }

                NodeAdd (null, baselist, checkednodelist);
            }
            // SearchItems rebuilds m_NodeList from the new items; without a search helper
            // m_NodeList keeps its previous contents.
            SearchItems ();
            UpdateDeviceStateSummary ();
            IsCyclicalScanActive = m_Diagnosis.Active;
        }

        /// <summary>
        /// Builds and opens a context menu for a column header. It holds a reset entry for this
        /// column, sort entries when the column is sortable, select and unselect-all entries for
        /// the Visible column, then either one checkable entry per filter value or, for a column
        /// without values, an entry that asks for a search text.
        /// </summary>
        private void ShowColumnPopup (UIElement element, EnhancedDataGrid grid, DataGridColumnHeader header, enumNodeColumn columnindex)
        {
            System.Windows.Controls.ContextMenu menu = new System.Windows.Controls.ContextMenu ();
            Action<clsAction> action = null;

            SortedList<string, clsColumnFilterItem> list = GetFilterList (columnindex);

            action = delegate (clsAction ca)
            {
                // Resetting clears the check marks in this column's cached entries. If the column
                // has a value filter, only that filter is removed; its search text is removed only
                // when no value filter exists.
                if (m_ColumnFilterItemList.ContainsKey (columnindex))
                {
                    foreach (KeyValuePair<string, clsColumnFilterItem> kvp in m_ColumnFilterItemList[columnindex])
                    {
                        kvp.Value.UseAsFilter = false;
                    }
                }

                if (m_ColumnFilterItemMatchList.ContainsKey (columnindex))
                {
                    m_ColumnFilterItemMatchList.Remove (columnindex);
                }
                else
                    if (m_ColumnSearchTextList.ContainsKey (columnindex))
                {
                    m_ColumnSearchTextList.Remove (columnindex);
                }

                SearchItems ();
            };
            menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupResetFilter), action).GetMenuItem (true));

            if (header.Column.CanUserSort)
            {
                if (menu.Items.Count > 0)
                {
                    menu.Items.Add (new Separator ());
                }

                // No-sort clears every filter in every column plus the global search text, runs
                // the search, resets the grid's sort and clears IsSorted on all nodes.
                action = delegate (clsAction ca)
                {
                    foreach (KeyValuePair<enumNodeColumn, SortedList<string, clsColumnFilterItem>> parent in m_ColumnFilterItemList)
                    {
                        foreach (KeyValuePair<string, clsColumnFilterItem> kvp in parent.Value)
                        {
                            kvp.Value.UseAsFilter = false;
                        }
                    }
                    m_ColumnFilterItemMatchList.Clear ();
                    m_ColumnSearchTextList.Clear ();
                    SearchText = "";

                    SearchItems ();

                    grid.ResetSort ();
                    IsSorted = false;
                };
                menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupProjectViewNoSort), action).GetMenuItem (true));

                action = delegate (clsAction ca)
                {
                    // The grid column is found by the enum member's name, so grid column names
                    // must match enumNodeColumn; when none matches, the entry does nothing.
                    DataGridColumn column = grid.GetColumn (columnindex.ToString ());
                    if (column != null)
                    {
                        grid.SetSort (column, ListSortDirection.Ascending);
                    }
                };
                menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupAscending), action).GetMenuItem (true));

                action = delegate (clsAction ca)
                {
                    DataGridColumn column = grid.GetColumn (columnindex.ToString ());
                    if (column != null)
                    {
                        grid.SetSort (column, ListSortDirection.Descending);
                    }
                };
                menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupDescending), action).GetMenuItem (true));
            }

            if (columnindex == enumNodeColumn.Visible)
            {
                if (menu.Items.Count > 0)
                {
                    menu.Items.Add (new Separator ());
                }

                // Select-all and unselect-all change only the nodes that pass the current filter.
                action = delegate (clsAction ca)
                {
                    foreach (clsVMNodeItem item in m_NodeList)
                    {
                        item.IsChecked = true;
                    }
                };
                menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupSelectAll), action).GetMenuItem (true));

                action = delegate (clsAction ca)
                {
                    foreach (clsVMNodeItem item in m_NodeList)
                    {
                        item.IsChecked = false;
                    }
                };
                menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupUnselectAll), action).GetMenuItem (true));
            }

            menu.Items.Add (new Separator ());

            if ((list != null) && (list.Count > 0))
            {
                foreach (KeyValuePair<string, clsColumnFilterItem> pair in list)
                {
                    // Each entry toggles its own filter flag, then rebuilds the column's match
                    // list from all flagged entries. When none are left the column is removed from
                    // m_ColumnFilterItemMatchList, so that dictionary only holds columns with at
                    // least one active value.
                    action = delegate (clsAction ca)
                    {
                        pair.Value.UseAsFilter = !pair.Value.UseAsFilter;

                        List<clsColumnFilterItem> matchlist = new List<clsColumnFilterItem> ();
                        foreach (KeyValuePair<string, clsColumnFilterItem> kvp in list)
                        {
                            if (kvp.Value.UseAsFilter)
                            {
                                matchlist.Add (kvp.Value);
                            }
                        }
                        if (matchlist.Count > 0)
                        {
                            m_ColumnFilterItemMatchList[columnindex] = matchlist;
                        }
                        else
                            if (m_ColumnFilterItemMatchList.ContainsKey (columnindex))
                        {
                            m_ColumnFilterItemMatchList.Remove (columnindex);
                        }
                        SearchItems ();
                    };

                    MenuItem MenuItem = new clsAction (pair.Value.Value, pair.Value.Value, pair.Value.ImageName, action, true).GetMenuItem (true);
                    // The check mark shows whether the entry is currently used as a filter.
                    MenuItem.IsChecked = pair.Value.UseAsFilter;

                    menu.Items.Add (MenuItem);
                }
            }
            else
            {
                // Opens a dialog prefilled with the column's current search text. On confirmation
                // a non-empty text is stored for the column and an empty one removes it. The
                // dialog title is the localized Column<name> text, falling back to ColumnAddress
                // when no such member exists.
                action = delegate
                {
                    string searchstring = "";
                    if (m_ColumnSearchTextList.ContainsKey (columnindex))
                    {
                        searchstring = m_ColumnSearchTextList[columnindex];
                    }

                    if (wndGetSearchText.FactoryShowDialog (Window.GetWindow (element), GetString (ToolFunctions.ParseEnum<enumLangItem> ("Column" + columnindex.ToString (), enumLangItem.ColumnAddress)), ref searchstring))
                    {
                        if (searchstring != "")
                        {
                            m_ColumnSearchTextList[columnindex] = searchstring;
                        }
                        else
                            if (m_ColumnSearchTextList.ContainsKey (columnindex))
                        {
                            m_ColumnSearchTextList.Remove (columnindex);
                        }
                        SearchItems ();
                    }
                };
                menu.Items.Add (new clsAction (GetString (enumLangItem.ColumnPopupSetSearchFilter), action).GetMenuItem (true));
            }

            // The menu is anchored to the element the command was invoked from.
            menu.PlacementTarget = element;
            menu.IsOpen = true;
        }

        /// <summary>
        /// Sets SummaryText to the state of the filtered node with the highest
        /// DiagnosisStatePriority. Ties keep the earlier node, because only a strictly higher
        /// priority replaces the candidate. With an empty filtered list SummaryText keeps its old
        /// value.
        /// </summary>
        private void UpdateDeviceStateSummary ()
        {
            clsVMNodeItem stateSummaryItem = null;
            // The highest possible priority is the largest numeric value defined in the enum;
            // reaching it ends the loop early.
            DiagnosisStatePriority priorityMax = (DiagnosisStatePriority) Enumerable.Max (Enum.GetValues (typeof (DiagnosisStatePriority)).Cast<int> ());
            foreach (clsVMNodeItem item in m_NodeList)
            {
                if ((stateSummaryItem == null) || (stateSummaryItem.DiagnosisStatePriority < item.DiagnosisStatePriority))
                {
                    stateSummaryItem = item;

                    // if item with highest priority allready found, there is no reason to go on
                    if (stateSummaryItem.DiagnosisStatePriority == priorityMax)
                    {
                        break;
                    }
                }
            }

            if (stateSummaryItem != null)
            {
                SummaryText = GetString (enumLangItem.SummaryState, stateSummaryItem.DiagnosisStateText);
            }
        }

        #endregion

        #region Eventhandling

        /// <summary>
        /// Called when a scan cycle finishes. It counts the cycle and records its time divided by
        /// 1000 and rounded to one decimal, so 12345 becomes 12.3. Min and max are updated through
        /// their properties so bindings are notified.
        /// </summary>
        void Diagnosis_DiagnosisUpdateCycleFinishedEvent (object sender, PWID.EventArgs.QuaneVelEventActionUpdateCyleFinishArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                CycleCount++;
                CycleTimeRequired = Math.Round (Convert.ToDouble (e.CycleTimeReallyRequired) / 1000, 1, MidpointRounding.AwayFromZero);
                if (m_CycleTimeRequiredMin > m_CycleTimeRequired)
                {
                    CycleTimeRequiredMin = m_CycleTimeRequired;
                }
                if (m_CycleTimeRequiredMax < m_CycleTimeRequired)
                {
                    CycleTimeRequiredMax = m_CycleTimeRequired;
                }

                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        /// <summary>
        /// The overall update has ended, so both scan flags are cleared, which also sets IsReadOnly
        /// to false on the filtered nodes.
        /// </summary>
        void Diagnosis_DiagnosisUpdateEvent (object sender, PWID.EventArgs.QuaneVelEventActionDiagnosisUpdateArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                IsScanActive = false;

                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        /// <summary>
        /// A node has been read. Its scanning mark is cleared if the node is in the filtered list,
        /// and the summary is recomputed because its state may have changed.
        /// </summary>
        void Diagnosis_ProjectNodeDiagnosisUpdateEvent (object sender, PWID.EventArgs.QuaneVelEventDiagnosisDataItemArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                string id = e.DataItem.Node.Id;
                foreach (clsVMNodeItem item in m_NodeList)
                {
                    if (item.ProjectNode.Id == id)
                    {
                        item.IsScanActive = false;
                        break;
                    }
                }
                UpdateDeviceStateSummary ();
                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        /// <summary>
        /// A node is about to be read. Each visited node is selected in turn until the one with the
        /// matching Id, which is then marked as scanning, so the loop leaves that node selected. If
        /// no filtered node matches, the last filtered node remains selected.
        /// </summary>
        void Diagnosis_BeforeStartProjectnodeDiagnosisUpdateEvent (object sender, PWID.EventArgs.QuaneVelEventProjectNodeArgs e)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                string id = e.ProjectNode.Id;
                foreach (clsVMNodeItem item in m_NodeList)
                {
                    SelectedItem = item;
                    if (item.ProjectNode.Id == id)
                    {
                        item.IsScanActive = true;
                        break;
                    }
                }

                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        #endregion

        #region Command functions

        /// <summary>
        /// Opens the column popup for the header that contains the command parameter. The first
        /// walk up the visual tree stops at a DataGridColumnHeader, the second at the enclosing
        /// EnhancedDataGrid. If no header is found the walk ends at null and nothing happens, so a
        /// non-null grid implies a header.
        /// </summary>
        void CommandCommandColumnPopup_Action (object parameter)
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                UIElement element = parameter as UIElement;

                // search the next useful parent node
                DependencyObject dao = (DependencyObject) parameter;
                while ((dao != null) && !(dao is DataGridColumnHeader))
                {
                    dao = VisualTreeHelper.GetParent (dao);
                }

                DataGridColumnHeader header = dao as DataGridColumnHeader;

                // search the next useful parent node
                while ((dao != null) && !(dao is EnhancedDataGrid))
                {
                    dao = VisualTreeHelper.GetParent (dao);
                }
                EnhancedDataGrid grid = dao as EnhancedDataGrid;

                if (grid != null)
                {
                    string columnname = DataGridUtil.GetName (header.Column);
                    enumNodeColumn columnindex;
                    // The column's name must parse as an enumNodeColumn member; otherwise an error
                    // box names the column instead of opening the menu.
                    if (!Enum.TryParse (columnname, out columnindex))
                    {
                        AsyncActionHelper.ShowMessageBox (
                                                         m_Addin.UIKernel,
                                                         m_Addin,
                                                         "FUNCTION NOT IMPLEMENTED YET! (COLUMN: " + columnname + ")",
                                                         "PWDiagnosisDeviceStateManager",
                                                         QuaneVelEnumMessageTypes.Error);
                    }
                    else
                    {
                        ShowColumnPopup (element, grid, header, columnindex);
                    }
                }

                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        /// <summary>
        /// Starts a cyclic scan unless a scan is already running. The flag is set before the nodes
        /// are gathered, so the filtered nodes become read-only at once. It is cleared again when
        /// no node is checked, when BeginDiagnosisUpdate returns null, or when the call throws; the
        /// exception then goes on to the outer handler that reports it.
        /// </summary>
        void CommandCyclicReadDeviceState_Action ()
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                if (!IsScanActive)
                {
                    IsCyclicalScanActive = true;
                    try
                    {
                        List<IQuaneVelProjectNode> nodelist = GetCurrentlySelectedDeviceNodes ();
                        if (nodelist.Count > 0)
                        {
                            // Passes true for repeated reading and the interval times 1000, so an
                            // interval of 5 becomes 5000.
                            if (m_Addin.SOLRIREL.Diagnosis.BeginDiagnosisUpdate (
                                                                              clsGuid.GetGuid (false),
                                                                              nodelist.AsReadOnly (),
                                                                              true,
                                                                              CycleTimeInterval * 1000,
                                                                              null,
                                                                              null) == null)
                            {
                                IsCyclicalScanActive = false;
                            }
                        }
                        else
                        {
                            IsCyclicalScanActive = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsCyclicalScanActive = false;
                        throw ex;
                    }
                }
                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        /// <summary>
        /// Follows the same sequence as the cyclic command, but uses the one-shot flag, passes
        /// false for repeated reading and an interval of 0.
        /// </summary>
        void CommandOneShotReadDeviceState_Action ()
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();

                if (!IsScanActive)
                {
                    IsOneShotScanActive = true;
                    try
                    {
                        List<IQuaneVelProjectNode> nodelist = GetCurrentlySelectedDeviceNodes ();
                        if (nodelist.Count > 0)
                        {
                            if (m_Addin.SOLRIREL.Diagnosis.BeginDiagnosisUpdate (
                                                                              clsGuid.GetGuid (false),
                                                                              nodelist.AsReadOnly (),
                                                                              false,
                                                                              0,
                                                                              null,
                                                                              null) == null)
                            {
                                IsOneShotScanActive = false;
                            }
                        }
                        else
                        {
                            IsOneShotScanActive = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsOneShotScanActive = false;
                        throw ex;
                    }
                }
                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        /// <summary>
        /// Clears both scan flags before requesting the cancel, so the nodes are unlocked without
        /// waiting for the service to report the end of the update.
        /// </summary>
        void CommandStopReadDeviceState_Action ()
        {
            try
            {
                IxmeLix5.PWDebug.TraceIn ();
                if (IsScanActive)
                {
                    IsScanActive = false;
                    m_Diagnosis.BeginCancelDiagnosisUpdate (clsGuid.GetGuid (false), null, null);
                }
                IxmeLix5.PWDebug.TraceOut ();
            }
            catch (Exception ex)
            {
                IxmeLix5.PWDebug.ShowException (ex);
            }
        }

        #endregion

        #region ISearch implementation

        /// <summary>
        /// Tells the search helper to offer its reset-all action.
        /// </summary>
        bool ISearch.IsResetAllButtonVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Clears every value filter, every column search text and the global search text, but
        /// starts no search itself; changing SearchText only raises SearchTextChanged.
        /// </summary>
        void ISearch.ResetAllFilters ()
        {
            foreach (KeyValuePair<enumNodeColumn, SortedList<string, clsColumnFilterItem>> parent in m_ColumnFilterItemList)
            {
                foreach (KeyValuePair<string, clsColumnFilterItem> kvp in parent.Value)
                {
                    kvp.Value.UseAsFilter = false;
                }
            }
            m_ColumnFilterItemMatchList.Clear ();
            m_ColumnSearchTextList.Clear ();
            SearchText = "";
        }

        /// <summary>
        /// Attaching the helper enables SearchItems and fills the filtered list right away.
        /// </summary>
        void ISearch.SetSearchHelper (clsSearchHelper searchhelper)
        {
            m_SearchHelper = searchhelper;
            SearchItems ();
        }

        /// <summary>
        /// Builds a new filtered list from m_NodeListAll. A node is kept when it matches the global
        /// search text, every column search text and every column value filter; the first failing
        /// test ends the checks for that node. The new list replaces m_NodeList only when the
        /// search was not cancelled, while progress is reset and the filter reset buttons are
        /// updated either way.
        /// </summary>
        void ISearch.SearchItems (bool backgroundsearch)
        {
            // Progress starts at 1 and moves across 11 to 100 as nodes are checked: base 1 + 10 =
            // 11, delta 89. With 4 nodes the first gives 11 + (int)(0.25 * 89) = 33 and the last
            // gives 100.
            Progress = 1;
            int percentageBase = (int)Progress + 10;
            float percentageDelta = 100 - percentageBase;
            int counter = 0;
            bool matchesfilter = false;
            bool wasCanceld = false;

            System.Collections.ObjectModel.ObservableCollection<clsVMNodeItem> tmplist = new System.Collections.ObjectModel.ObservableCollection<clsVMNodeItem> ();
            foreach (clsVMNodeItem item in m_NodeListAll)
            {
                // Interrupt search if necessary
                if (backgroundsearch)
                {
                    // Only background searches poll the helper's cancel flag. On cancel the loop
                    // stops and the previous m_NodeList stays in place.
                    wasCanceld = m_SearchHelper.BackgroundSearchCancled;
                    if (wasCanceld)
                    {
                        break;
                    }
                }

                counter++;
                int ProgressNew = percentageBase + (int)(((float)counter / (float)m_NodeListAll.Count) * percentageDelta);
                if (ProgressNew > Progress)
                {
                    Progress = ProgressNew;
                }

                bool matchfilter = true;
                // An empty global search text lets every node pass this test.
                if (!string.IsNullOrEmpty (m_SearchText))
                {
                    matchfilter = item.MatchSearchText (null, m_SearchText);
                }

                if (matchfilter)
                {
                    foreach (KeyValuePair<enumNodeColumn, string> pair in m_ColumnSearchTextList)
                    {
                        // Every column search text must match; the node is checked against each
                        // column's text separately.
                        matchfilter = item.MatchSearchText (pair.Key, pair.Value);
                        if (!matchfilter)
                        {
                            break;
                        }
                    }
                }

                if (matchfilter)
                {
                    foreach (KeyValuePair<enumNodeColumn, List<clsColumnFilterItem>> list in m_ColumnFilterItemMatchList)
                    {
                        // Each column's value filter is checked by the node against the full list
                        // of chosen entries for that column; all columns must pass.
                        matchfilter = item.MatchColumn (list.Key, list.Value);
                        if (!matchfilter)
                        {
                            break;
                        }
                    }
                }

                if (matchfilter)
                {
                    tmplist.Add (item);
                }
            }

            if (!wasCanceld)
            {
                m_NodeList = tmplist;
                UpdateDeviceStateSummary ();
                // The status text has three cases: no nodes at all, no filter active (just the
                // count), or an active filter, which summarizes each filter and marks the result
                // as filtered.
                if (m_NodeListAll.Count == 0)
                {
                    m_AdditionalInfo = GetString (enumLangItem.SearchNothingFound);
                }
                else
                    if (String.IsNullOrEmpty (m_SearchText) && (m_ColumnFilterItemMatchList.Count == 0) && (m_ColumnSearchTextList.Count == 0))
                {
                    m_AdditionalInfo = GetString (enumLangItem.SearchItemsFound, m_NodeList.Count.ToString ());
                }
                else
                {
                    matchesfilter = true;

                    m_AdditionalInfo = "";
                    if (!String.IsNullOrEmpty (m_SearchText))
                    {
                        // Pieces are joined with a leading space for the first and "; " for later
                        // ones. Example: a search text plus Protocol values X and Y give " S; P<X,
                        // Y>", where S is the localized search-text piece and P the localized
                        // Protocol label. The result is then wrapped into SearchSummary with the
                        // shown and total counts.
                        m_AdditionalInfo += (m_AdditionalInfo != "" ? "; " : " ") + GetString (enumLangItem.SearchText, m_SearchText);
                    }

                    foreach (KeyValuePair<enumNodeColumn, List<clsColumnFilterItem>> pair in m_ColumnFilterItemMatchList)
                    {
                        string filterText = "";
                        foreach (clsColumnFilterItem item in pair.Value)
                        {
                            filterText += (filterText != "" ? ", " : "") + item.Value;
                        }
                        if (filterText != "")
                        {
                            filterText = GetString (ToolFunctions.ParseEnum<enumLangItem> ("Column" + pair.Key.ToString (), enumLangItem.ColumnAddress)) + "<" + filterText + ">";
                        }
                        m_AdditionalInfo += (m_AdditionalInfo != "" ? "; " : " ") + filterText;
                    }

                    foreach (KeyValuePair<enumNodeColumn, string> pair in m_ColumnSearchTextList)
                    {
                        // Column search texts use the column's enum description as label, not the
                        // localized column text used for value filters.
                        m_AdditionalInfo += (m_AdditionalInfo != "" ? "; " : " ") + pair.Key.GetDescription () + " <" + pair.Value + ">";
                    }

                    m_AdditionalInfo = GetString (enumLangItem.SearchSummary, m_NodeList.Count.ToString (), m_NodeListAll.Count.ToString (), m_AdditionalInfo);
                }

                // A filtered result clears the selection and marks all nodes as sorted.
                if (matchesfilter)
                {
                    SelectedItem = null;
                    IsSorted = true;
                }

                // m_NodeList is now a new collection, so bindings must read NodeList again. The
                // direct field writes above raised no AdditionalInfo notification, so it is raised
                // here.
                OnPropertyChanged ("NodeList");
                OnPropertyChanged ("AdditionalInfo");
            }
            // Setting 100 and then 0 raises ProgressVisible on the drop to zero, which hides the
            // progress display.
            Progress = 100;
            Progress = 0;



            // find colmn filter reset button and make visible or collapse it
            EnhancedDataGrid datagrid = m_DataGrid;
            // For every grid column named after an enumNodeColumn member, the header's
            // btSearchFilter button is shown when that column has a non-empty value filter or
            // search text, and collapsed otherwise.
            if (datagrid != null)
            {
                // check all columns and find the correct header
                foreach (enumNodeColumn columnindex in (enumNodeColumn[]) Enum.GetValues (typeof (enumNodeColumn)))
                {
                    DataGridColumn column = null;
                    foreach (DataGridColumn col in datagrid.Columns)
                    {
                        if (DataGridUtil.GetName (col) == columnindex.ToString ())
                        {
                            column = col;
                            break;
                        }
                    }

                    if (column != null)
                    {
                        bool apply = false;
                        foreach (KeyValuePair<enumNodeColumn, List<clsColumnFilterItem>> kvp in m_ColumnFilterItemMatchList)
                        {
                            if (kvp.Key == columnindex)
                            {
                                if (kvp.Value.Count > 0)
                                {
                                    apply = true;
                                }
                                break;
                            }
                        }
                        if (!apply)
                        {
                            foreach (KeyValuePair<enumNodeColumn, string> kvp in m_ColumnSearchTextList)
                            {
                                if (kvp.Key == columnindex)
                                {
                                    if (!String.IsNullOrEmpty (kvp.Value))
                                    {
                                        apply = true;
                                    }
                                    break;
                                }
                            }
                        }

                        DataGridColumnHeader header = DataGridUtil.GetColumnHeaderFromColumn (datagrid, column);
                        if (header != null)
                        {
                            Button buttoncolumnfilterreset = DataGridUtil.FindChild<Button> (header, "btSearchFilter");
                            if (buttoncolumnfilterreset != null)
                            {
                                buttoncolumnfilterreset.Visibility = apply ? Visibility.Visible : Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the search through the attached helper; without a helper this does nothing.
        /// </summary>
        public void SearchItems ()
        {
            if (m_SearchHelper != null)
            {
                m_SearchHelper.SearchItems ();
            }
        }

        /// <summary>
        /// Global search text, matched by each node through MatchSearchText with a null column.
        /// Changing it raises SearchTextChanged but starts no search here.
        /// </summary>
        public string SearchText
        {
            get
            {
                return m_SearchText;
            }

            set
            {
                if (m_SearchText != value)
                {
                    m_SearchText = value;
                    OnPropertyChanged ("SearchText");

                    System.EventHandler handler = SearchTextChanged;
                    if (handler != null)
                    {
                        handler (this, new System.EventArgs ());
                    }
                }
            }
        }

        public event System.EventHandler SearchTextChanged;
        #endregion

        #region Variables
        private
        AddinBase m_Addin;

        private string m_AdditionalInfo = "";
        /// <summary>
        /// Free search text per column; a column appears only while it has a text.
        /// </summary>
        private Dictionary<enumNodeColumn, string> m_ColumnSearchTextList = new Dictionary<enumNodeColumn, string> ();

        /// <summary>
        /// Cache of filter menu entries per column built by GetFilterList; each entry keeps its own
        /// UseAsFilter flag.
        /// </summary>
        private Dictionary<enumNodeColumn, SortedList<string, clsColumnFilterItem>> m_ColumnFilterItemList = new Dictionary<enumNodeColumn, SortedList<string, clsColumnFilterItem>> ();
        /// <summary>
        /// Active value filters: for each column, the entries currently flagged as filter.
        /// </summary>
        private Dictionary<enumNodeColumn, List<clsColumnFilterItem>> m_ColumnFilterItemMatchList = new Dictionary<enumNodeColumn, List<clsColumnFilterItem>> ();

        private clsCommand m_CommandColumnPopup;
        private clsCommand m_CommandCyclicReadDeviceState;
        private clsCommand m_CommandOneShotReadDeviceState;
        private clsCommand m_CommandStopReadDeviceState;
        private int m_CycleCount = 0;
        private double m_CycleTimeRequired = 0.0;
        /// <summary>
        /// Sentinels that make the first cycle time become both the maximum and the minimum.
        /// </summary>
        private double m_CycleTimeRequiredMax = double.MinValue;
        private double m_CycleTimeRequiredMin = double.MaxValue;
        private EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> m_DiagnosisUpdateEventCallback;
        private EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> m_DiagnosisUpdateCycleFinishedEventCallback;
        private EventHandler<QuaneVelEventDiagnosisDataItemArgs> m_DiagnosisPrjectNodeUpdateEventCallback;
        private EventHandler<QuaneVelEventProjectNodeArgs> m_DiagnosisBeforeStartProjectnodeDiagnosisUpdateEventCallback;

        private IQuaneVelDiagnosis m_Diagnosis;
        private bool m_IsCyclicalScanActive = false;
        private bool m_IsOneShotScanActive = false;
        private bool m_IsSorted = false;
        /// <summary>
        /// Filtered subset shown in the grid; each completed search replaces it as a whole.
        /// </summary>
        private ObservableCollection<clsVMNodeItem> m_NodeList = new ObservableCollection<clsVMNodeItem> ();
        /// <summary>
        /// Every node in depth-first display order. It is owned by this instance and disposed on
        /// refresh and in Dispose.
        /// </summary>
        private ObservableCollection<clsVMNodeItem> m_NodeListAll = new ObservableCollection<clsVMNodeItem> ();
        private float m_Progress = 0;
        /// <summary>
        /// Progress value at the last visibility change or dispatcher pump, used as the base for
        /// the 5-point step.
        /// </summary>
        private float m_ProgressOld = 0;
        private clsVMNodeItem m_SelectedItem = null;
        private string m_SearchText = "";
        private string m_SummaryText = "";
        private clsVMProjectView m_ProjectView;
        private clsSearchHelper m_SearchHelper;
        private EnhancedDataGrid m_DataGrid;
        #endregion
    }
}
