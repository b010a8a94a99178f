/*
 * Backs the update manager view. It reads the package list, the last-update time and the errors
 * from the update manager taken from the add-in kernel, and turns the packages into grid rows. It
 * filters those rows by a global search text plus per-column search texts. The constructor loads
 * the data once and then subscribes to the manager's events; an update-info change re-runs
 * RefreshDataGrid on the GUI thread, which rebuilds UpdateAllList and asks the search helper to
 * search. The ISearch implementation does the filtering, reports progress through Progress, and
 * hands the result list and the header filter-button state back to the GUI thread; Dispose removes
 * the event subscriptions.
 */
using QuaneVel;
using PWBaseAddin;
using PWID.Interfaces;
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
using DevExpress.XtraGrid.Views.Grid;
using PWUpdateManager.Classes.Viewmodel;
using PWUpdateManager.Classes;
using IxmeLix.WPF.Classes.Action;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Windows;
using IxmeLix5;
using Microsoft.Win32;

namespace PWUpdateManager.Classes.Viewmodel
{
    /// <summary>
    /// Implements ISearch so that a search helper can start the filtering and reset the filters;
    /// property changes are announced through the base class's OnPropertyChanged.
    /// </summary>
    internal class clsVMUpdateManager : IxmeLix.WPF.Classes.ViewModel.clsVMBase, IxmeLix.WPF.Interfaces.ISearch
    {
        #region internal enumerations...

        /// <summary>
        /// Texts used by this view model: the member name is the lookup key, the Description is the
        /// default text, and %s1, %s2 and %s3 are the fill positions for the values passed to
        /// GetString.
        /// </summary>
        private enum enumItemText
        {
            [Description("%s1 node(s) selected")]
            SummarySelectedForScan,
            [Description("Reset filter")]
            ColumnPopupResetFilter,
            [Description("Ascending")]
            ColumnPopupAscending,
            [Description("Descending")]
            ColumnPopupDescending,
            [Description("Set search filter")]
            ColumnPopupSetSearchFilter,
            [Description("Select all")]
            ColumnPopupSelectAll,
            [Description("Unselect all")]
            ColumnPopupUnselectAll,
            [Description("No nodes available.")]
            SearchNothingFound,
            [Description("%s1 nodes available.")]
            SearchItemsFound,
            [Description("searchtext <%s1>")]
            SearchText,
            [Description("%s1 from %s2 available nodes for search criteria %s3 found.")]
            SearchSummary
        }

        #endregion

        #region private member...

        private clsPWAddin m_Addin;
        /// <summary>
        /// Backs IsReloadEnabled: cleared when a reload starts and set again at the end of
        /// RefreshDataGrid.
        /// </summary>
        private bool m_IsReloadEnabled;
        /// <summary>
        /// Null when the kernel has no update manager; the constructor, Dispose, the reload command
        /// and ServerUpdateError check for this case.
        /// </summary>
        private IQuaneVelUpdateManager2 m_UpdateManager;
        /// <summary>
        /// The handlers are kept in fields so that Dispose removes the same delegate instances the
        /// constructor subscribed.
        /// </summary>
        private EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> m_DlgtStateProgressChanged = null;
        private EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> m_DlgtUpdateInfoChanged = null;

        /// <summary>
        /// Set through ISearch.SetSearchHelper; until then SearchItems does nothing. A background
        /// search reads its cancel flag.
        /// </summary>
        private clsSearchHelper m_SearchHelper = null;
        /// <summary>
        /// Search text per column, keyed by column. Because the field is static, all instances of
        /// this view model share the same column filters.
        /// </summary>
        private static Dictionary<enumUpdateColumn, string> m_ColumnSearchTextList = new Dictionary<enumUpdateColumn, string>();
        private string m_SearchText = "";
        private string m_AdditionalInfo = "";
        private float m_Progress = 0;
        /// <summary>
        /// Progress value at the last UI pump, used to throttle redraws to steps of more than 5.
        /// </summary>
        private float m_ProgressOld = 0;

        /// <summary>
        /// Read from the registry in the constructor; when true, errors go into UpdateErrorList and
        /// ServerUpdateError stays empty.
        /// </summary>
        private bool m_UpdateErrorListAvailable = false;
        private ObservableCollection<clsUpdateError> m_UpdateErrorList = new ObservableCollection<clsUpdateError>();
        /// <summary>
        /// Given by SetDataGrid; UpdateFilterSettings does nothing while it is null.
        /// </summary>
        private EnhancedDataGrid m_DataGrid = null;
        #endregion

        #region public properties...

        public clsPWAddin Addin
        {
            get { return m_Addin; }
        }


        public event EventHandler SearchTextChanged;

        /// <summary>
        /// Returns additional info about the search result
        /// </summary>
        public string AdditionalInfo
        {
            get { return m_AdditionalInfo; }
            private set
            {
                if (m_AdditionalInfo != value)
                {
                    m_AdditionalInfo = value;
                    OnPropertyChanged("AdditionalInfo");
                }
            }
        }
        public ICommand CommandColumnPopup { get; private set; }
        public ICommand CommandReload { get; private set; }

        public string LastUpdate { get; private set; }

        public float Progress
        {
            get
            {
                return m_Progress;
            }
            set
            {
                if (m_Progress != value)
                {
                    //zur besseren Performance wird nicht auf jeden progress reagiert
                    bool changeifshow = false;

                    // Moving into or out of zero changes ProgressVisible, so those transitions
                    // always raise its notification; for example 0 to 1 shows the panel and 100 to
                    // 0 hides it.
                    if (m_Progress <= 0 || value <= 0)
                    {
                        changeifshow = true;
                    }

                    m_Progress = value;
                    OnPropertyChanged("Progress");

                    if (changeifshow)
                    {
                        m_ProgressOld = m_Progress;
                        OnPropertyChanged("ProgressVisible");
                    }
                    else
                    {
                        // Other steps only pump the UI once progress has risen more than 5 since
                        // the last pump; with m_ProgressOld at 33, a value of 38 does not pump but
                        // 39 does.
                        if (m_Progress > m_ProgressOld + 5)
                        {
                            m_ProgressOld = m_Progress;

                            // Invoking an empty delegate synchronously at Background priority lets
                            // the dispatcher first process its pending work of higher priority,
                            // such as rendering, so the bound progress display can repaint while a
                            // search runs on the GUI thread.
                            System.Windows.Application.Current.Dispatcher.Invoke(
                                DispatcherPriority.Background,
                                new Action(delegate { }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the progress panel.
        /// </summary>
        public bool ProgressVisible
        {
            get { return m_Progress > 0; }
        }

        /// <summary>
        /// Sets the data grid
        /// </summary>
        /// <param name="datagrid">Data grid</param>
        public void SetDataGrid(EnhancedDataGrid datagrid)
        {
            m_DataGrid = datagrid;
        }

        /// <summary>
        /// Error during update manager run for QuaneVel
        /// </summary>
        public string ServerUpdateError
        {
            get
            {
                string ret = "";

                // When the error list is enabled this stays empty, because RefreshDataGrid puts
                // the server error into UpdateErrorList instead.
                if (!m_UpdateErrorListAvailable)
                {
                    if (m_UpdateManager != null)
                    {
                        Exception errorserver = m_UpdateManager.ServerError;

                        if (errorserver != null)
                        {
                            ret = $"Access to QuaneVel update server failed ({errorserver.Message})";
                        }
                    }
                    else
                    {
                        // A null manager is reported here, since the constructor then loads no
                        // data and subscribes to nothing.
                        ret = "UpdateManager is not activated, please check registry.";
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Error List from update
        /// </summary>
        public ObservableCollection<clsUpdateError> UpdateErrorList
        {
            get
            {
                return m_UpdateErrorList;
            }
        }

        /// <summary>
        /// Returns if error list visible
        /// </summary>
        public bool IsUpdateErrorListVisible
        {
            get
            {
                // Adding to the collection does not announce this property; RefreshDataGrid raises
                // its notification after rebuilding the list.
                return m_UpdateErrorList.Count > 0;
            }
        }

        /// <summary>
        /// Gets the update all list.
        /// </summary>
        /// <value>
        /// The update all list.
        /// </value>
        public List<clsUpdateItem> UpdateAllList { get; private set; }

        /// <summary>
        /// Gets the update list.
        /// </summary>
        /// <value>
        /// The update list.
        /// </value>
        public List<clsUpdateItem> UpdateList { get; private set; }

        /// <summary>
        /// Returns if refresh (reload) available
        /// </summary>
        public bool IsReloadEnabled
        {
            get { return m_IsReloadEnabled; }
            set
            {
                // Unlike the other setters, this one notifies even when the value is unchanged.
                m_IsReloadEnabled = value;
                OnPropertyChanged("IsReloadEnabled");
            }
        }

        /// <summary>
        /// Returns or set the search text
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
                    OnPropertyChanged("SearchText");

                    // SearchTextChanged is raised only on an actual change, after the property
                    // notification.
                    EventHandler eh = SearchTextChanged;

                    if (eh != null)
                    {
                        eh(this, new EventArgs());
                    }
                }
            }
        }

        #endregion

        #region constructor/destructor...

        public clsVMUpdateManager(clsPWAddin addin)
        {
            m_Addin = addin;

            // A null manager passes this cast and leaves the view without data; a non-null object
            // that does not implement IQuaneVelUpdateManager2 makes the cast throw.
            m_UpdateManager = (IQuaneVelUpdateManager2)m_Addin.UIKernel.QuaneVelKernel.UpdateManager;

            CommandReload = new clsCommand(new Action<object>((obj) => { CommandReload_Action(obj); }));
            CommandColumnPopup = new clsCommand(new Action<object>((obj) => { CommandColumnPopup_Action(obj); }));

            // Reads ShowUpdateErrorList from HKLM below the system registry path plus PWADDIN,
            // defaulting to NO. The value is compared in upper case, so yes in any letter case
            // enables the error list.
            object regvalue = clsRegistry.GetRegValue(Registry.LocalMachine, m_Addin.UIKernel.SystemInformation.LocalMachineRegistryPath + "PWADDIN", "{844C0D35-2232-4661-8AC1-6B03A5965A12}", "ShowUpdateErrorList", "NO");
            string svalue = regvalue.ToString().ToUpper();
            m_UpdateErrorListAvailable = svalue == "YES";

            if (m_UpdateManager != null)
            {
                m_DlgtStateProgressChanged = new EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>(UpdateManager_StateProgressChanged);
                m_DlgtUpdateInfoChanged = new EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs>(UpdateManager_UpdateInfoChanged);

                // The first load runs before the handlers are attached; later loads come from
                // UpdateInfoChanged.
                RefreshDataGrid();

                m_UpdateManager.StateProgressChanged += m_DlgtStateProgressChanged;
                m_UpdateManager.UpdateInfoChanged += m_DlgtUpdateInfoChanged;
            }
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handlers are removed only on explicit disposal; until then the manager's
                // events hold references to this instance.
                if (m_UpdateManager != null)
                {
                    m_UpdateManager.StateProgressChanged -= m_DlgtStateProgressChanged;
                    m_UpdateManager.UpdateInfoChanged -= m_DlgtUpdateInfoChanged;
                }
            }

            return base.Dispose(disposing);
        }

        #endregion

        #region public methodes...


        /// <summary>
        /// Gets the string from language or default string
        /// </summary>
        /// <param name="item">Custom item text</param>
        /// <param name="filllist">String param as string array</param>
        /// <returns>Return string</returns>
        private string GetString(enumItemText item, params string[] filllist)
        {
            // The enum member name is passed as the language key and its Description as the
            // fallback; filllist supplies the %s values.
            return Addin.GetString(item.ToString(), item.GetDescription(), filllist);
        }
        #endregion

        #region private methodes...

        /// <summary>
        /// Refreshes the data grid.
        /// </summary>
        private void RefreshDataGrid()
        {
            // A server error date takes precedence over the last update time, so after a server
            // error the displayed time is that of the error.
            DateTime? datetime = m_UpdateManager.ServerErrorDate;

            if (!datetime.HasValue)
            {
                datetime = m_UpdateManager.LastUpdate;
            }

            if (datetime.HasValue)
            {
                LastUpdate = datetime.Value.ToShortDateString() + " " + datetime.Value.ToLongTimeString();
            }
            else
            {
                LastUpdate = "-/-";
            }

            // LastUpdateSpan is in milliseconds. Each non-zero unit is appended with a trailing
            // comma and the final comma is trimmed; for example 65250 gives "1 min, 5 sec, 250
            // ms", and 65000 gives "1 min, 5 sec, " trimmed to "1 min, 5 sec", shown as "<date>
            // <time> (1 min, 5 sec )".
            if (m_UpdateManager.LastUpdateSpan > 0)
            {
                TimeSpan ts = TimeSpan.FromMilliseconds(m_UpdateManager.LastUpdateSpan);

                string updateSpan = string.Format("{0}{1}{2}{3}{4}",
                ts.Duration().Days > 0 ? string.Format("{0:0} d, ", ts.Days) : string.Empty,
                ts.Duration().Hours > 0 ? string.Format("{0:0} h, ", ts.Hours) : string.Empty,
                ts.Duration().Minutes > 0 ? string.Format("{0:0} min, ", ts.Minutes) : string.Empty,
                ts.Duration().Seconds > 0 ? string.Format("{0:0} sec, ", ts.Seconds) : string.Empty,
                ts.Duration().Milliseconds > 0 ? string.Format("{0:0} ms", ts.Milliseconds) : string.Empty);

                if (updateSpan.EndsWith(", "))
                    updateSpan = updateSpan.Substring(0, updateSpan.Length - 2);

                LastUpdate = LastUpdate + " (" + updateSpan + " )";
            }

            ReadOnlyCollection<IQuaneVelUpdatePackage> list = m_UpdateManager.UpdatePackageList;

            //prepare error list and server error list
            m_UpdateErrorList.Clear();

            // LastUpdate has a plain auto setter, so its change is announced here.
            OnPropertyChanged("LastUpdate");

            if (m_UpdateErrorListAvailable)
            {
                foreach (PWID.Classes.QuaneVelUpdateManagerError e in m_UpdateManager.ErrorList)
                {
                    m_UpdateErrorList.Add(new clsUpdateError(e.Vendor, e.Source, e.Address, e.Exception.Message));
                }

                // The server error becomes its own row only when the manager reported no other
                // errors.
                Exception errorserver = m_UpdateManager.ServerError;
                if (errorserver != null && m_UpdateErrorList.Count == 0)
                {
                    m_UpdateErrorList.Add(new clsUpdateError("QuaneVel", "QuaneVel application", "", $"Access to QuaneVel update server failed ({errorserver.Message})"));
                }

            }

            // Both values are announced again because they depend on the rebuilt error list and on
            // the current server error.
            OnPropertyChanged("ServerUpdateError");
            OnPropertyChanged("IsUpdateErrorListVisible");

            // Rebuilt from scratch on each refresh with every displayable package; UpdateList
            // holds only the filtered subset of it.
            UpdateAllList = new List<clsUpdateItem>();

            foreach (IQuaneVelUpdatePackage pack in list)
            {
                // Entries of type QuaneVelUpdateInfo are left out of the grid.
                if (pack.UpdateInfoType != PWID.Enumerations.QuaneVelEnumUpdateInfoType.QuaneVelUpdateInfo)
                {
                    UpdateAllList.Add(new clsUpdateItem(pack, m_Addin.UIKernel));
                }
            }

            // Re-enables reload, which CommandReload_Action disabled before starting the refresh,
            // then filters the new rows again through the search helper.
            IsReloadEnabled = true;
            SearchItems();
        }

        #region Column popup...

        /// <summary>
        /// Shows the column popup with sort functions and filter
        /// </summary>
        /// <param name="element">UIElement (Control) for location</param>
        /// <param name="grid">DataGrid of command</param>
        /// <param name="columnindex">Index of clicked column</param>
        private void ShowColumnPopup(UIElement element, EnhancedDataGrid grid, enumUpdateColumn columnindex)
        {
            // The menu is built anew on every click; each menu action is a closure over this
            // column and this grid.
            Action<clsAction> action = null;
            SortedList<string, clsColumnFilterItem> list = GetFilterList(columnindex); // Get Filter-List

            ContextMenu contextmenu = new ContextMenu();

            // Reset removes only this column's search text; the global search text stays.
            action = (clsAction action2) =>
            {
                if (m_ColumnSearchTextList.ContainsKey(columnindex))
                {
                    m_ColumnSearchTextList.Remove(columnindex);
                }
                {
                    SearchItems();
                }
            };
            contextmenu.Items.Add(new clsAction(GetString(enumItemText.ColumnPopupResetFilter), action).GetMenuItem(true));

            contextmenu.Items.Add(new Separator());

            //Sortierung nach Auf- bzw. Absteigend...
            action = (clsAction action2) =>
            {
                // The grid column is looked up by the enum member name, so the column name in the
                // view must equal it.
                DataGridColumn dgrdcol = grid.GetColumn(columnindex.ToString());

                if (dgrdcol != null)
                {
                    grid.SetSort(dgrdcol, ListSortDirection.Ascending);
                }
            };

            contextmenu.Items.Add(new clsAction(GetString(enumItemText.ColumnPopupAscending), action).GetMenuItem(true));

            action = (clsAction action2) =>
            {
                DataGridColumn dgrdcol = grid.GetColumn(columnindex.ToString());

                if (dgrdcol != null)
                {
                    grid.SetSort(dgrdcol, ListSortDirection.Descending);
                }
            };

            contextmenu.Items.Add(new clsAction(GetString(enumItemText.ColumnPopupDescending), action).GetMenuItem(true));

            contextmenu.Items.Add(new Separator());

            if (list != null && list.Count > 0)
            {
                foreach (KeyValuePair<string, IxmeLix.WPF.Classes.Data.clsColumnFilterItem> pair in list)
                {
                    // Flips the item's filter flag and searches again; the check mark is taken
                    // from the flag each time the menu is built.
                    action = (clsAction action2) =>
                    {
                        pair.Value.UseAsFilter = !pair.Value.UseAsFilter;

                        List<Object> searchlist = new List<Object>();

                        foreach (KeyValuePair<string, IxmeLix.WPF.Classes.Data.clsColumnFilterItem> pair3 in list)
                        {
                            if (pair3.Value.UseAsFilter)
                            {
                                searchlist.Add(pair3.Value.CompareValue);
                            }
                        }
                        {
                            SearchItems();
                        }
                    };

                    MenuItem mi = new clsAction(pair.Value.Value, pair.Value.Value, pair.Value.ImageName, action, true).GetMenuItem(true);
                    mi.IsChecked = pair.Value.UseAsFilter;

                    contextmenu.Items.Add(mi);
                }
            }
            else
            {
                // Without filter items, the column gets a free-text filter that is edited in a
                // dialog pre-filled with the column's current text.
                action = (clsAction action2) =>
                {
                    string searchitems = "";

                    if (m_ColumnSearchTextList.ContainsKey(columnindex))
                    {
                        searchitems = m_ColumnSearchTextList[columnindex];
                    }

                    string columnheader = Addin.GetString(columnindex.ToString(), columnindex.GetDescription());

                    // Only a confirmed dialog changes anything: an entered text is stored for the
                    // column, an empty one removes the column's filter, and then the search runs
                    // again.
                    if (wndGetSearchText.FactoryShowDialog(Window.GetWindow(element), columnheader, ref searchitems))
                    {
                        if (searchitems != "")
                        {
                            m_ColumnSearchTextList[columnindex] = searchitems;
                        }
                        else if (m_ColumnSearchTextList.ContainsKey(columnindex))
                        {
                            m_ColumnSearchTextList.Remove(columnindex);
                        }

                        SearchItems();
                    }
                };
                contextmenu.Items.Add(new clsAction(GetString(enumItemText.ColumnPopupSetSearchFilter), action).GetMenuItem(true));
            }

            //placement auf column
            contextmenu.PlacementTarget = element;

            // Because PlacementTarget is set, the opened menu is positioned at the clicked
            // element.
            contextmenu.IsOpen = true;
        }

        #endregion

        #region Commands...

        /// <summary>
        /// Executes ColumnPopup command
        /// </summary>
        /// <param name="parameter">Param for command</param>
        private void CommandColumnPopup_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();

                UIElement element = parameter as UIElement;

                // The parameter is the element clicked inside a column header; this cast throws
                // for other objects, and the catch below reports that.
                DependencyObject dpobj = (DependencyObject)parameter;

                // Walks up the visual tree, first to the column header and then from there on to
                // the grid; if either is not found, dpobj ends as null.
                while (dpobj != null && !(dpobj is DataGridColumnHeader))
                    dpobj = VisualTreeHelper.GetParent(dpobj);

                DataGridColumnHeader dataGridColumnHeader = dpobj as DataGridColumnHeader;

                while (dpobj != null && !(dpobj is EnhancedDataGrid))
                    dpobj = VisualTreeHelper.GetParent(dpobj);

                EnhancedDataGrid dx = dpobj as EnhancedDataGrid;

                if (dx != null) // Nicht gezeigt werden soll Scrollbar ...
                {
                    string colname = DataGridUtil.GetName(dataGridColumnHeader.Column);

                    enumUpdateColumn enumColumnIndex;
                    // The column name must match an enumUpdateColumn member exactly, case
                    // included; otherwise an internal error is shown and no menu opens.
                    if (!Enum.TryParse(colname, false, out enumColumnIndex))
                    {
                        PWDebug.ShowError(Addin, $"Internal error colname <{colname}> not defined!");
                    }
                    else
                    {
                        ShowColumnPopup(element, dx, enumColumnIndex);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        /// <summary>
        /// Executes Reload command
        /// </summary>
        /// <param name="parameter">Param for command</param>
        private void CommandReload_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();

                if (m_UpdateManager != null)
                {
                    // Disabled here; RefreshDataGrid, run on the manager's UpdateInfoChanged
                    // event, enables it again.
                    IsReloadEnabled = false;

                    m_UpdateManager.BeginRefresh(true, null, null);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
        }

        #endregion

        /// <summary>
        /// State Updatmanager progress changed. Informs package about change.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void UpdateManager_StateProgressChanged(object sender, PWID.EventArgs.QuaneVelEventBaseArgs e)
        {
            // The sender is the package whose state changed. It is matched by reference against
            // the visible rows, and only the first match is notified; before the first search
            // UpdateList is null, so nothing happens.
            foreach (clsUpdateItem pack in UpdateList ?? new List<clsUpdateItem>())
            {
                if (pack.UpdatePackage == sender)
                {
                    pack.TriggerProgressUpdate();

                    break;
                }
            }
        }

        /// <summary>
        /// Update info changed (QuaneVel), reload grid
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void UpdateManager_UpdateInfoChanged(object sender, PWID.EventArgs.QuaneVelEventBaseArgs e)
        {
            // When called off the GUI thread, the handler re-posts itself to the GUI thread and
            // refreshes there, since RefreshDataGrid changes bound collections.
            if (m_Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
            {
                m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<object, PWID.EventArgs.QuaneVelEventBaseArgs>(UpdateManager_UpdateInfoChanged), new object[] { sender, e });
            }
            else
            {
                RefreshDataGrid();
            }
        }

        #endregion

        #region Filterlist methodes...

        private SortedList<string, clsColumnFilterItem> GetFilterList(enumUpdateColumn columnindex)
        {
            SortedList<string, clsColumnFilterItem> ret = null;

            return ret;
        }
        #endregion

        #region ISearch Interface methodes

        bool IxmeLix.WPF.Interfaces.ISearch.IsResetAllButtonVisible
        {
            get { return true; }
        }

        void IxmeLix.WPF.Interfaces.ISearch.ResetAllFilters()
        {
            // The column filters are cleared without notification; only the SearchText change
            // raises events, and only if the text was not already empty.
            m_ColumnSearchTextList.Clear();
            SearchText = "";
        }

        void IxmeLix.WPF.Interfaces.ISearch.SetSearchHelper(clsSearchHelper searchhelper)
        {
            m_SearchHelper = searchhelper;

            // The first search runs as soon as a helper is supplied.
            SearchItems();
        }

        void IxmeLix.WPF.Interfaces.ISearch.SearchItems(bool backgroundsearch)
        {
            // Starts at 1 so the progress panel shows; the loop then maps the items onto 11 to
            // 100. With 4 items the steps are 33, 55, 77 and 100, for example 11 + (int)(0.5 * 89)
            // = 55.
            Progress = 1;
            bool bcanceled = false;

            int minprogress = (int)Progress + 10;
            float deltaprogress = 100 - minprogress;

            int i = 0;

            List<clsUpdateItem> list = new List<clsUpdateItem>();
            List<clsUpdateItem> itemlist = UpdateAllList ?? new List<clsUpdateItem>();

            foreach (clsUpdateItem item in itemlist)
            {
                //check if canceled
                if (backgroundsearch)
                {
                    // Cancellation is checked only for background searches; a cancelled run keeps
                    // the previous UpdateList and AdditionalInfo.
                    bcanceled = m_SearchHelper.BackgroundSearchCancled;
                    if (bcanceled) break;
                }

                i++;

                //es wird aus 10% nach 100% gearbeitet
                int loopprogress = minprogress + (int)(((float)i / (float)itemlist.Count) * deltaprogress);
                if (loopprogress > Progress)
                {
                    Progress = loopprogress;
                }

                bool match = true;

                //search text in combo
                if (!string.IsNullOrEmpty(m_SearchText))
                {
                    // The global text is matched without a column, then every column filter must
                    // match as well, so all criteria combine with AND.
                    match = item.MatchSearchText(null, m_SearchText);
                }

                //search text in column header
                if (match)
                {
                    foreach (KeyValuePair<enumUpdateColumn, string> keyvalue in m_ColumnSearchTextList)
                    {
                        match = item.MatchSearchText(keyvalue.Key, keyvalue.Value);
                        if (!match) break;
                    }
                }

                if (match)
                {
                    list.Add(item);
                }
            }

            if (!bcanceled)
            {
                if (list.Count == 0)
                { //es gibt keine gefundenen Elemente
                    // AdditionalInfo is written through the field here and announced once, after
                    // the result list is posted.
                    m_AdditionalInfo = GetString(enumItemText.SearchNothingFound);
                }
                else if (string.IsNullOrEmpty(m_SearchText) && m_ColumnSearchTextList.Count == 0)
                { //Elemente wurden ohne Filterkriterien gefunden, es macht gar keinen Sinn hier im Text redundante Informationen zu verbreiten
                    m_AdditionalInfo = GetString(enumItemText.SearchItemsFound, list.Count.ToString());
                }
                else
                { //Elemente für die angegebenen Filterkriterien
                    // Criteria are joined with "; ". For example, search text abc and a Vendor
                    // filter x give " searchtext <abc> ; Vendor <x>" with the default texts, and
                    // this becomes the third fill value of the summary after the match count and
                    // the total count.
                    m_AdditionalInfo = "";

                    if (!string.IsNullOrEmpty(m_SearchText))
                    {
                        m_AdditionalInfo += ((m_AdditionalInfo != "") ? "; " : " ") + GetString(enumItemText.SearchText, m_SearchText) + " ";
                    }

                    foreach (KeyValuePair<enumUpdateColumn, string> keyvalue in m_ColumnSearchTextList)
                    {
                        m_AdditionalInfo += ((m_AdditionalInfo != "") ? "; " : " ") + keyvalue.Key.GetDescription() + " <" + keyvalue.Value + ">";
                    }

                    m_AdditionalInfo = GetString(enumItemText.SearchSummary, list.Count.ToString(), itemlist.Count.ToString(), m_AdditionalInfo);
                }

                // The filtered list is handed to the GUI thread asynchronously, so UpdateList may
                // change only after this method returns.
                m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<List<clsUpdateItem>>(RefreshList), new object[] { list });
                OnPropertyChanged("AdditionalInfo");
            }

            // Going to 100 and then to 0 makes the drop to zero raise ProgressVisible and hide the
            // panel, also after a cancelled run.
            Progress = 100;

            Progress = 0;

            // The header filter buttons are updated on the GUI thread in every case, cancelled or
            // not.
            m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action(UpdateFilterSettings));
        }

        /// <summary>
        /// Updates the filter settings.
        /// </summary>
        private void UpdateFilterSettings()
        {
            // For each column enum member, finds the grid column with the same name and shows that
            // header's btSearchFilter button only while the column has a non-empty search text;
            // columns missing from the grid are skipped.
            EnhancedDataGrid dx = m_DataGrid;

            if (dx != null)
            {
                foreach (enumUpdateColumn col in (enumUpdateColumn[])Enum.GetValues(typeof(enumUpdateColumn)))
                {
                    DataGridColumn dgc = null;

                    //Column-Objekt suchen
                    foreach (DataGridColumn dgcol in dx.Columns)
                    {
                        if (DataGridUtil.GetName(dgcol) == col.ToString())
                        {
                            dgc = dgcol;
                            break;
                        }
                    }

                    if (dgc != null)
                    {
                        //check if filter set
                        bool isvisible = false;

                        if (!isvisible)
                        {
                            foreach (KeyValuePair<enumUpdateColumn, string> pair in m_ColumnSearchTextList)
                            {
                                if (pair.Key == col)
                                {
                                    if (!string.IsNullOrEmpty(pair.Value))
                                    {
                                        isvisible = true;
                                        break;
                                    }
                                }
                            }
                        }

                        //übergeordneten Header finden
                        DataGridColumnHeader datagridheader = DataGridUtil.GetColumnHeaderFromColumn(dx, dgc);

                        if (datagridheader != null)
                        {
                            //search
                            Button button = DataGridUtil.FindChild<Button>(datagridheader, "btSearchFilter");

                            if (button != null)
                            {
                                button.Visibility = isvisible ? Visibility.Visible : Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
        }

        private void RefreshList(List<clsUpdateItem> list)
        {
            // Runs on the GUI thread and replaces the list reference instead of editing the list,
            // so the binding picks up the new list through the change notification.
            UpdateList = list;
            OnPropertyChanged("UpdateList");
        }

        public void SearchItems()
        {
            // Only forwards to the search helper; without a helper nothing is filtered.
            if (m_SearchHelper != null)
            {
                m_SearchHelper.SearchItems();
            }
        }
    }

    #endregion
}
