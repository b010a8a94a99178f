/*
 * View model for one device row in the diagnosis tree, combining the project node's diagnosis
 * state, timestamp and history with UI state such as the check mark and the scan flag. It
 * subscribes to the node's HistoryListCleared and HistoryListAdded events, moves those
 * subscriptions when ProjectNode is replaced, and removes them in Dispose; the handlers only raise
 * notifications so bindings re-read the history count. Diagnosis values are read from the node on
 * every get, so TriggerDiagnosisUpdate must be called to tell bindings they changed. Commands open
 * a history dialog or a popup whose entry asks for this node to be selected.
 */
using System.Windows.Input;
using System.Windows.Controls;
using PWID.Interfaces;
using IxmeLix.WPF.Classes.ViewModel;
using PWID.Enumerations;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.Action;
using System;
using System.Collections.Generic;
using System.Windows;
using PWDiagnosisDeviceStateManager.BusinessObjects;
using PWDiagnosisDeviceStateManager.Windows;
using PWID.Classes;
using PWID.EventArgs;
using IxmeLix.WPF.Classes.Data;
using IxmeLix5;


namespace PWDiagnosisDeviceStateManager.Classes.ViewModel
{
    internal class clsVMNodeItem:clsVMNodeItemBase
    {
        private bool m_IsChecked;
        private bool m_IsScanActive;
        /// <summary>
        /// Supplies the add-in, the localized strings and the UI that the commands use.
        /// </summary>
        private clsVMDiagnosisState m_VMDiagnoisisState;
        /// <summary>
        /// Both callbacks are created in the constructor body and reused for every subscribe and
        /// unsubscribe, in the constructor, the ProjectNode setter and Dispose.
        /// </summary>
        EventHandler<QuaneVelEventProjectNodeArgs> m_HistoryListClearedEventCallback = null;
        EventHandler<QuaneVelEventProjectNodeArgs> m_HistoryListAddedEventCallback = null;
        /// <summary>
        /// Creates the callbacks first, then subscribes them to the initial node only if it
        /// implements IQuaneVelProjectNodeDiagnosis2; other nodes raise no history notifications
        /// here.
        /// </summary>
        public clsVMNodeItem(clsVMDiagnosisState vmdiagnosisstate, clsVMProjectView projectview,IQuaneVelProjectNode projnode,int level, clsVMNodeItemBase parent)
            :base(projnode,level,parent)
        {
            m_HistoryListClearedEventCallback = new EventHandler<QuaneVelEventProjectNodeArgs>(ProjectNode_HistoryListCleared);
            m_HistoryListAddedEventCallback = new EventHandler<QuaneVelEventProjectNodeArgs>(ProjectNode_HistoryListAdded);
            m_VMDiagnoisisState = vmdiagnosisstate;
            ProjectView = projectview;
            CommandDevicePopup = new clsCommand(CommandDevicePopup_Action);
            CommandShowHistory = new clsCommand(CommandShowHistory_Action);
            var diagnodeext = projnode as IQuaneVelProjectNodeDiagnosis2;
            if (diagnodeext != null)
            {
                diagnodeext.HistoryListCleared += m_HistoryListClearedEventCallback;
                diagnodeext.HistoryListAdded += m_HistoryListAddedEventCallback;
            }
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from whichever node is current at disposal, which the ProjectNode
                // setter keeps in step with the subscriptions.
                var diagnodeext = ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                if (diagnodeext != null)
                {
                    diagnodeext.HistoryListCleared -= m_HistoryListClearedEventCallback;
                    diagnodeext.HistoryListAdded -= m_HistoryListAddedEventCallback;
                }
            }
            return base.Dispose(disposing);
        }


        public ICommand CommandShowHistory { get; private set; }

        #region Overridden properties
        public override IQuaneVelProjectNode ProjectNode 
        { 
            get
            {
                return base.ProjectNode;
            }
            protected set
            {
                // While the callbacks are still null, as when the setter runs before the
                // constructor body has created them, subscriptions are left alone and the
                // constructor subscribes to the initial node itself. Otherwise the handlers move
                // from the old node to the new one before the base stores it, so the old node no
                // longer calls this item.
                if (m_HistoryListClearedEventCallback != null)
                {
                    var diagold = ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                    if (diagold != null)
                    {
                        diagold.HistoryListCleared -= m_HistoryListClearedEventCallback;
                        diagold.HistoryListAdded -= m_HistoryListAddedEventCallback;
                    }

                    var diagnew = value as IQuaneVelProjectNodeDiagnosis2;
                    if (diagnew != null)
                    {
                        diagnew.HistoryListCleared += m_HistoryListClearedEventCallback;
                        diagnew.HistoryListAdded += m_HistoryListAddedEventCallback;
                    }
                }
                base.ProjectNode = value;
            }
        }
        #endregion

        #region Extension properties
        public QuaneVelEnumProjectNodeDiagnosisState DiagnosisState
        {
            get
            {
                // Falls back to the value cast from 255 when the node has no diagnosis interface.
                QuaneVelEnumProjectNodeDiagnosisState result = (QuaneVelEnumProjectNodeDiagnosisState)255;
                var diagnode = ProjectNode as IQuaneVelProjectNodeDiagnosis;
                if (diagnode != null)
                {
                    result = diagnode.State;
                }
                return result;
            }
        }
        public DiagnosisStatePriority DiagnosisStatePriority
        {
            get
            {
                // Ranking is delegated to Manager, so it changes whenever DiagnosisState does;
                // TriggerDiagnosisUpdate raises both notifications together.
                return Manager.GetDiagnosisStatePriority(DiagnosisState);
            }
        }
        public System.Windows.Controls.Viewbox DiagnosisStateIcon
        {
            get { return clsWpfHelper.GetImage(DiagnosisState); }
        }
        public string DiagnosisStateText
        {
            get
            {
                return IxmeLix5.DiagnosisInfo.GetText(DiagnosisState);
            }
        }
        public DateTime? DiagnosisStateTimeStamp
        {
            get
            {
                DateTime? timestamp = null;
                var diagnode = ProjectNode as IQuaneVelProjectNodeDiagnosis;
                if (diagnode != null)
                {
                    timestamp = diagnode.TimeStamp;
                    // DateTime.MinValue counts as no timestamp and becomes null, as does a node
                    // without the diagnosis interface.
                    if (timestamp == DateTime.MinValue)
                    {
                        timestamp = null;
                    }
                }
                return timestamp;
            }
        }
        public bool HistoryAvailable
        {
            get
            {
                bool historyavailable = false;
                IQuaneVelProjectNodeDiagnosis2 diagnode = ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                if (diagnode != null)
                {
                    // Needs more than one entry: a count of 1 gives false, 2 gives true.
                    historyavailable = diagnode.HistoryList.Count > 1;
                }
                return historyavailable;
            }
        }
        public string HistoryCountStr
        {
            get
            {
                string historycountstr = "";
                IQuaneVelProjectNodeDiagnosis2 diagnode = ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                if (diagnode != null)
                {
                    // Empty for zero entries or no interface; 42 entries give "42" and 150 give
                    // ">99", so the label is at most three characters.
                    if (diagnode.HistoryList.Count > 0)
                    {
                        if (diagnode.HistoryList.Count > 99)
                        {
                            historycountstr = ">99";
                        }
                        else
                        {
                            historycountstr = diagnode.HistoryList.Count.ToString();
                        }
                    }
                }
                return historycountstr;
            }
        }
        public List<QuaneVelDiagnosisDataItem> HistoryList
        {
            get
            {
                List<QuaneVelDiagnosisDataItem> historylist = null;
                IQuaneVelProjectNodeDiagnosis2 diagnode = ProjectNode as IQuaneVelProjectNodeDiagnosis2;
                if (diagnode != null)
                {
                    // Copies the node's list while holding a lock on that list, so callers get a
                    // separate snapshot to enumerate; the result is never null, only empty.
                    lock (diagnode.HistoryList)
                    {
                        historylist = new List<QuaneVelDiagnosisDataItem>(diagnode.HistoryList);
                    }
                }
                else
                {
                    historylist = new List<QuaneVelDiagnosisDataItem>();
                }
                return historylist;
            }
        }

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                // Notifies only on an actual change, so assigning the current value raises
                // nothing.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        public bool IsScanActive
        {
            get
            {
                return m_IsScanActive;
            }
            set
            {
                if (m_IsScanActive != value)
                {
                    m_IsScanActive = value;
                    TriggerDiagnosisUpdate();
                    OnPropertyChanged("IsScanActive");
                    IsProgressIndicatorVisible = m_IsScanActive;
                }
            }
        }

        /// <summary>
        /// Compares the column's value with each filter's CompareValue by their ToString results,
        /// so true matches a filter whose value prints as "True" and an enum state matches by its
        /// name. Columns not handled by the switch, a null value or an empty filter list give
        /// false.
        /// </summary>
        public bool MatchColumn(enumNodeColumn column, List<clsColumnFilterItem> filterlist)
        {
            bool match = false;
            object value = null;
            switch (column)
            {
                case enumNodeColumn.Protocol:
                    value = Protocol;
                    break;
                case enumNodeColumn.Visible:
                    value = IsChecked;
                    break;
                case enumNodeColumn.Device:
                    value = Caption;
                    break;
                case enumNodeColumn.Address:
                    value = Address;
                    break;
                case enumNodeColumn.Devicetype:
                    value = DTMName;
                    break;
                case enumNodeColumn.NamurState:
                    value = DiagnosisState;
                    break;
            }
            if (value != null)
            {
                foreach (var filterelement in filterlist)
                {
                    if (filterelement.CompareValue.ToString() == value.ToString())
                    {
                        match = true;
                        break;
                    }
                }
            }
            return match;
        }

        /// <summary>
        /// Does a case-insensitive substring search in Device, Protocol, Devicetype and Address, in
        /// that order, returning at the first hit; a null column searches all four, any other
        /// column only its own field. An empty searchtext matches every non-null field, because
        /// IndexOf of an empty string returns 0, and a null searchtext makes IndexOf throw.
        /// </summary>
        public bool MatchSearchText(enumNodeColumn? column, string searchtext)
        {
            bool match = false;
            if ((column == null) || (column == enumNodeColumn.Device))
            {
                if ((Caption != null) && (Caption.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    match = true;
                    return match;
                }
            }
            if ((column == null) || (column == enumNodeColumn.Protocol))
            {
                if ((Protocol != null) && (Protocol.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    match = true;
                    return match;
                }
            }
            if ((column == null) || (column == enumNodeColumn.Devicetype))
            {
                if ((DTMName != null) && (DTMName.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    match = true;
                    return match;
                }
            }
            if ((column == null) || (column == enumNodeColumn.Address))
            {
                if ((Address != null) && (Address.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    match = true;
                }
            }
            return match;
        }

        #endregion

        /// <summary>
        /// Must be called after the node's state changes, because the diagnosis properties read the
        /// node on each get and raise no notification by themselves. While the state is UNKNOWN the
        /// progress indicator shows and the history notifications are skipped; the state
        /// notifications are raised in every case.
        /// </summary>
        public void TriggerDiagnosisUpdate()
        {
            IQuaneVelProjectNodeDiagnosis2 diagnode = ProjectNode as IQuaneVelProjectNodeDiagnosis2;
            if (diagnode != null)
            {
                IsProgressIndicatorVisible = diagnode.State == QuaneVelEnumProjectNodeDiagnosisState.UNKNOWN;
                if (!IsProgressIndicatorVisible)
                {
                    OnPropertyChanged("HistoryAvailable");
                    OnPropertyChanged("HistoryCountStr");
                }
            }
            OnPropertyChanged("DiagnosisState");
            OnPropertyChanged("DiagnosisStatePriority");
            OnPropertyChanged("DiagnosisStateIcon");
            OnPropertyChanged("DiagnosisStateText");
            OnPropertyChanged("DiagnosisStateTimeStamp");
            OnPropertyChanged("DiagnosisStateTimeStampText");
        }

        #region Command actions

        private void CommandShowHistory_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                // Only a UIElement parameter works, since it is used to find the parent window
                // that owns the dialog; any other parameter does nothing.
                UIElement uielement = parameter as UIElement;
                if (uielement != null)
                {
                    wndHistoryList.FactoryShowDialog(clsFormsParentWrapper.GetParentWindow(uielement), m_VMDiagnoisisState.Addin, this);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Failures are passed to PWDebug.ShowException instead of propagating to the
                // command caller.
                PWDebug.ShowException(ex);
            }
        }

        private void CommandDevicePopup_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                UIElement uielement = parameter as UIElement;
                if (uielement != null)
                {
                    // Builds a one-entry menu on each call, anchored to the clicked element and
                    // opened by setting IsOpen.
                    ContextMenu cm = new ContextMenu();
                    clsAction action = new clsAction(m_VMDiagnoisisState.GetString(enumLangItem.SelectInProjectView),Action_Select);
                    cm.Items.Add(action.GetMenuItem(true));
                    cm.PlacementTarget = uielement;
                    cm.IsOpen = true;
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        private void Action_Select(clsAction action)
        {
            try
            {
                PWDebug.TraceIn();
                // Asks the add-in to select this node, then closes the diagnosis UI when one is
                // open.
                m_VMDiagnoisisState.Addin.SOLRIREL.BeginSetSelectedProjectNode(clsGuid.GetGuid(false), ProjectNode, null, null);
                if (m_VMDiagnoisisState.UI != null)
                {
                    m_VMDiagnoisisState.UI.CloseUI();
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
        #endregion

        #region Data event handlers
        /// <summary>
        /// Both handlers only raise notifications so bindings re-read HistoryAvailable and
        /// HistoryCountStr, which read the node's list directly.
        /// </summary>
        void ProjectNode_HistoryListAdded(object sender, QuaneVelEventProjectNodeArgs e)
        {
            OnPropertyChanged("HistoryAvailable");
            OnPropertyChanged("HistoryCountStr");
        }
        void ProjectNode_HistoryListCleared(object sender, QuaneVelEventProjectNodeArgs e)
        {
            OnPropertyChanged("HistoryAvailable");
            OnPropertyChanged("HistoryCountStr");
        }
        #endregion
    }

}
