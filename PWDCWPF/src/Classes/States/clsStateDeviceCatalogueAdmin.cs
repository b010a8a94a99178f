/*
 * Administrator page for the device catalogue. It lists catalogue entries in a data grid with
 * column filters, a text search, per-row popups, an add-in function menu and a confirmed rescan of
 * the catalogue. The full entry list is fetched once in the constructor, while the filtered view,
 * search text and column filters live in a static filter object shared by every instance.
 * InitializeData or a new search helper starts a search, and ISearch.SearchItems runs the factory
 * search over the full list and posts the result to the GUI thread. LeaveState saves each entry's
 * visibility before the base leave.
 */
using PWDCWPF.Classes.States;
using PWDCWPF.Controls.States;
using PWID.Interfaces;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using PWDCWPF.Classes.Actions;
using System.Windows.Input;
using IxmeLix.WPF.Classes.General;
using PWBaseAddin.TopologyScan.Classes;
using System.Windows.Threading;
using PWDCWPF.Classes.Data;

namespace PWDCWPF.Classes.States
{
    internal class clsStateDeviceCatalogueAdmin : clsState, ISearchCatalogue, ISearch
    {
        const string CLNGSECTION = "ctrlStateWpfDeviceCatalogueAdmin";

        /// <summary>
        /// Static, so the search text, column filters and visible list carry over from one instance
        /// to the next, and each constructor overwrites the admin flag stored in it.
        /// </summary>
        private static clsFilterSettings m_FilterSettings = new clsFilterSettings();
        /// <summary>
        /// Unfiltered entries taken from the state machine once per instance. Every search filters
        /// this list, and LeaveState saves visibility for each of its entries.
        /// </summary>
        private List<clsVMCatalogueNodeItem> m_AllCatalogueList;
        private ICatalogueItemUI m_CatalogueItemUI;
        /// <summary>
        /// False until ReloadCatalogue runs; while it is false, ISearch.SearchItems ignores every
        /// request.
        /// </summary>
        private bool m_InitializeDataCalled;         
        private bool m_IsCatalogueAdmin;
        /// <summary>
        /// The current progress value; m_ProgressOld holds the value at the last UI yield and is
        /// used to throttle redraws.
        /// </summary>
        private float m_Progress;
        private float m_ProgressOld;

        private clsVMCatalogueNodeItem m_SelectedItem;
        private EnhancedDataGrid m_DataGrid;

        public clsStateDeviceCatalogueAdmin(clsStateMachine statemachine)
            : base(enumState.DeviceCatalogueAdmin, statemachine)
        {
            StackState = false;
            Modal = true;
            // The state machine also serves as the catalogue item UI that is passed to column
            // popups and searches.
            m_CatalogueItemUI = statemachine;

            // Closing returns to the Settings state.
            clsPWDCAction lclsAction = new clsPWDCAction(statemachine, "btClose", "Close", action: () => { statemachine.SetState(enumState.Settings); });
            lclsAction.CancelFlag = true;
            this.AddAction(lclsAction);

            lclsAction = new clsPWDCAction(statemachine, "btRefreshDeviceCatalogue", "Refresh device catalogue", action: RefreshDeviceCatalogue_Click); 
            this.AddAction(lclsAction);

            this.AddinActionList = clsQuaneVelFunctionHelper.GetDeviceCatalogueAdminFunctionList(this.StateMachine.Addin.UIKernel);
            // The additional functions button is added only when the add-in supplies at least one
            // function.
            if (this.AddinActionList != null && this.AddinActionList.Count > 0)
            {
                lclsAction = new clsPWDCAction(statemachine, "btActions", "Additional functions", actionparameter: CommandAddinActionMenu_Action);
                this.AddAction(lclsAction);
            }

            // The administrator flag is read once here. It enables the whole page and is also
            // passed to the filter settings and to row popups.
            this.IsEnabled = this.StateMachine.Model.IsAdministrator;
            m_IsCatalogueAdmin = this.StateMachine.Model.IsAdministrator;

            m_FilterSettings.IsCatalogueAdmin = m_IsCatalogueAdmin;

            m_AllCatalogueList = m_CatalogueItemUI.GetCatalogueList();

            this.CommandColumnPopup = new clsCommand(CommandColumnPopup_Action);
            this.CommandNodePopup = new clsCommand(this.CommandNodePopup_Action);
        }

        public string AdditionalInfo
        {
            get
            {
                return m_FilterSettings.AdditionalInfo;
            }
        }

        public List<clsAction> AddinActionList { get; private set; }

        public ObservableCollection<clsVMCatalogueNodeItem> CatalogueList
        {
            get
            {
                return m_FilterSettings.CatalogueList;
            }
        }

        public ICommand CommandColumnPopup { get; private set; }

        public ICommand CommandNodePopup { get; private set; }

        /// <summary>
        /// Fixed answers for the grid: it is always editable, and IsSorted below is always true.
        /// </summary>
        public bool Editable
        {
            get
            {
                return true;
            }
        }

        public bool IsEnabled { get; private set; }

        public bool IsSorted
        {
            get
            {
                return true;
            }
        }

        public float Progress 
        { 
            get
            {
                return m_Progress;
            }
            set
            {
                // Setting the same value again does nothing.
                if (m_Progress != value)
                {
                    bool lblnInvoke = false;
                    // A change into or out of zero or below toggles the progress display, so
                    // ProgressVisible is raised and the yield baseline is reset to the new value.
                    if (m_Progress <= 0 || value <= 0)
                    {
                        lblnInvoke = true;
                    }

                    m_Progress = value;
                    this.OnPropertyChanged("Progress");

                    if (lblnInvoke)
                    {
                        m_ProgressOld = m_Progress;
                        this.OnPropertyChanged("ProgressVisible");
                    }
                    else
                    {
                        // Otherwise the UI yields only after a gain of more than 5 over the
                        // baseline. With a baseline of 10, updates of 12 and 15 do nothing, while
                        // 16 yields and becomes the new baseline.
                        if (m_Progress > m_ProgressOld + 5)
                        {
                            m_ProgressOld = m_Progress;

                            // An empty delegate invoked at Background priority returns only after
                            // the dispatcher has run any queued work of higher priority, such as
                            // rendering, so the progress display can repaint during long work.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                        }
                    }
                }
            }
        }

        public clsVMCatalogueNodeItem SelectedItem 
        { 
            get
            {
                return m_SelectedItem;
            }
            set
            {
                m_SelectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }

        public override Type UIType { get { return typeof(ctrlStateWpfDeviceCatalogueAdmin); } }

        public override bool LeaveState()
        {
            // Visibility is saved for every entry in the full list, not only for the filtered
            // ones.
            foreach (var lclsItem in m_AllCatalogueList)
            {
                lclsItem.SaveVisible();
            }
            
            return base.LeaveState();
        }

        public void InitializeData(bool force = false)
        {
            // Repeated calls do nothing unless force is set, so by default each instance loads the
            // catalogue once.
            if (force || m_InitializeDataCalled == false)
            {
                ReloadCatalogue();
            }
        }
        
        protected void ReloadCatalogue()
        {
            // The flag is set before searching because ISearch.SearchItems does nothing while it
            // is false.
            m_InitializeDataCalled = true;
            // Column filters are cleared before the search; the search text is left unchanged
            // here.
            m_FilterSettings.ColumnFilterItemList.Clear();
            m_FilterSettings.SearchItems();
        }

        public void SetDataGrid(EnhancedDataGrid datagrid)
        {
            m_DataGrid = datagrid;
        }

        private void CommandColumnPopup_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                var lctrlColumn = parameter as UIElement;

                // The clicked element is walked up the visual tree, first to its column header and
                // then on to the enclosing EnhancedDataGrid. No popup opens when no grid is found.
                DependencyObject lobjDepObj = (DependencyObject)parameter;

                while (lobjDepObj != null && !(lobjDepObj is DataGridColumnHeader))
                {
                    lobjDepObj = VisualTreeHelper.GetParent(lobjDepObj);
                }

                var lclsColumnHeader = lobjDepObj as DataGridColumnHeader;

                while (lobjDepObj != null && !(lobjDepObj is EnhancedDataGrid))
                {
                    lobjDepObj = VisualTreeHelper.GetParent(lobjDepObj);
                }

                var lclsDataGrid = lobjDepObj as EnhancedDataGrid;
                if (lclsDataGrid != null)
                {
                    // The column name must match an enumCatalogueNodeColumn member exactly,
                    // including case; any other name is reported in a message box.
                    string lstrColName = DataGridUtil.GetName(lclsColumnHeader.Column);
                    enumCatalogueNodeColumn lenmColIndex;
                    if (!Enum.TryParse<enumCatalogueNodeColumn>(lstrColName, false, out lenmColIndex))
                    {
                        MessageBox.Show("Internal error colname <" + lstrColName + "> not defined!");
                    }
                    else
                    {
                        clsVMCatalogueNodeItem.FactoryShowColumnPopup(m_CatalogueItemUI, m_FilterSettings, lctrlColumn, lclsDataGrid, lenmColIndex);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        private void CommandNodePopup_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();

                var lctrlPopupBaseControl = parameter as FrameworkElement;
                if (lctrlPopupBaseControl != null)
                {
                    // Walks up to the nearest cell or column header. A cell leads on to its row,
                    // and the row's catalogue item becomes the selection.
                    DependencyObject lobjDepObj = (DependencyObject)parameter;
                    while (lobjDepObj != null && !(lobjDepObj is DataGridCell) && !(lobjDepObj is DataGridColumnHeader))
                    {
                        lobjDepObj = VisualTreeHelper.GetParent(lobjDepObj);
                    }

                    if (lobjDepObj is DataGridCell)
                    {
                        while (lobjDepObj != null && !(lobjDepObj is DataGridRow))
                        {
                            lobjDepObj = VisualTreeHelper.GetParent(lobjDepObj);
                        }

                        if (lobjDepObj != null && ((DataGridRow)lobjDepObj).Item is clsVMCatalogueNodeItem)
                        {
                            this.SelectedItem = (((DataGridRow)lobjDepObj).Item as clsVMCatalogueNodeItem);
                        }
                    }

                    // A header click keeps the earlier selection, so the popup opens for the row
                    // selected before. With no selection, nothing opens.
                    if (this.SelectedItem != null)
                    {
                        this.SelectedItem.ShowPopup(lctrlPopupBaseControl, m_IsCatalogueAdmin);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
             
        private void RefreshDeviceCatalogue_Click()        
        {
            // The scan is started only from the message box callback, after the user confirms with
            // OK, and it is passed this state's id.
            Action Action = () =>
            {
                this.StateMachine.StartDeviceCatalogueScan(true, enumState.DeviceCatalogueAdmin);
            };

            this.StateMachine.MainUi.MessageBox(this.Addin.GetText(enumTextItem.CreateDeviceCatalog), enumMsgBoxButtons.OKCancel, Action);
        }

        private void CommandAddinActionMenu_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                if (this.AddinActionList.Count > 0)
                {
                    var lctrlBase = parameter as UIElement;
                    if (lctrlBase != null)
                    {
                        // A new context menu is built on every click from the add-in functions and
                        // opened at the clicked element.
                        ContextMenu lclsMenu = new ContextMenu();
                        foreach (clsAction lclsAction in this.AddinActionList)
                        {
                            lclsMenu.Items.Add(lclsAction.GetMenuItem(true));
                        }

                        lclsMenu.PlacementTarget = lctrlBase;
                        lclsMenu.IsOpen = true;
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        #region ISearch

        bool ISearch.IsResetAllButtonVisible
        {
            get
            {
                return true;
            }
        }

        void ISearch.ResetAllFilters()
        {
            // Going through the property rather than the filter settings raises SearchText
            // notification and SearchTextChanged, provided the text was not already empty.
            m_FilterSettings.ResetAllFilters();
            this.SearchText = "";
        }

        void ISearch.SetSearchHelper(clsSearchHelper searchhelper)
        {
            // Assigning a new helper triggers a search right away.
            m_FilterSettings.SearchHelper = searchhelper;
            m_FilterSettings.SearchItems();
        }
        void ISearch.SearchItems(bool backgroundsearch)
        {
            // Requests that arrive before the first InitializeData are ignored.
            if (m_InitializeDataCalled)
            {
                var lenmColumnEx = clsVMCatalogueNodeItem.FactorySearchItems(m_CatalogueItemUI, m_FilterSettings, this, null, m_AllCatalogueList, backgroundsearch);
                // A null result leaves the list and the selection unchanged. Otherwise the
                // selection is cleared and RefreshList is posted to the GUI thread, because a
                // background search may run off that thread.
                if (lenmColumnEx != null)
                {
                    SelectedItem = null;
                    Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<List<clsVMCatalogueNodeItem>>(m_FilterSettings.RefreshList), new object[] { lenmColumnEx });
                    this.OnPropertyChanged("AdditionalInfo");
                }
            }
        }

        #endregion ISearch


        #region ISearchCatalogue

        public event System.EventHandler SearchTextChanged;

        public string SearchText
        {
            get
            {
                return m_FilterSettings.SearchText;
            }
            set
            {
                // The notification and the event fire only when the text actually changes.
                if (m_FilterSettings.SearchText != value)
                {
                    m_FilterSettings.SearchText = value;
                    this.OnPropertyChanged("SearchText");
                    if (this.SearchTextChanged != null)
                        SearchTextChanged(this, new EventArgs());
                }
            }
        }

        EnhancedDataGrid ISearchCatalogue.DataGrid
        {
            get
            {
                return m_DataGrid;
            }
        }

        #endregion Method ISearchCatalogue

    }
}
