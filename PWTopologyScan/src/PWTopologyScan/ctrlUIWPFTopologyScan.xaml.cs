/*
 * Hosts the topology scan view and binds it to a clsVMTopologyScan created in OnControlInitialise
 * from the add-in and the system tag of the UI type. The view model drives the main grid, error
 * list and search box. Grid layouts are restored from and saved to the add-in's registry settings
 * under one shared section name. Two view model events are handled: a scan-state change swaps the
 * main grid's column header styles, and a selection update scrolls the grid. Either event may be
 * raised off the GUI thread, so each handler re-posts itself there first. OnControlUnload stops
 * the scan, saves the layout, unsubscribes and disposes the view model. Ctrl+click and Space
 * toggle a node's checkbox.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using PWBaseAddin.TopologyScan;
using PWID.Interfaces;
using PWTopologyScan.Classes.ViewModel;
using IxmeLix.WPF.Classes.GridControl;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Controls;
using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Windows;
using IxmeLix5;

namespace PWTopologyScan
{
    /// <summary>
    /// Interaction logic for ctrlUIWPFTopologyScan.xaml
    /// </summary>
    public partial class ctrlUIWPFTopologyScan : ctrlPWBaseWPFControl
    {
        clsPWAddin m_Source;
        clsVMTopologyScan m_ViewModel;
        /// <summary>
        /// The delegates are kept in fields so the same instances can be subscribed, unsubscribed
        /// and passed to BeginInvoke when a handler re-posts itself.
        /// </summary>
        EventHandler m_ViewModeScanActveChangedCallback;
        EventHandler m_ViewModeUpdateSelectedItemCallback;

        public ctrlUIWPFTopologyScan()
        {
            InitializeComponent();
            // To change Title in Control
            this.AddTranslateControl(this.lblProject);
            this.AddTranslateControl(this.ctrlSearch);
            this.AddTranslateControl(this.gridData);
            this.AddTranslateControl(this.lblDeviceInfo);
            this.AddTranslateControl(this.gridDeviceInfo);
            this.AddTranslateControl(this.lblErrorList);
            this.AddTranslateControl(this.gridErrorList);
            this.AddTranslateControl(this.lblScan);
            this.AddTranslateControl(this.lblActions);
            this.AddTranslateControl(this.btScanTopology);
            this.AddTranslateControl(this.btStopScan);
            this.AddTranslateControl(this.lblSummary);

            gridData.RestoreSort = false;
            m_ViewModeScanActveChangedCallback = new EventHandler(ViewModel_ScanActiveChanged);
            m_ViewModeUpdateSelectedItemCallback = new EventHandler(ViewModel_UpdateSelectedItem);

            // Removed by the handler after the first non-zero size, so the initial scroll to the
            // selection runs once.
            this.SizeChanged += ctrlUIWPFTopologyScan_SizeChanged;
        }


        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Focusing the grid lets its Space-key handler work without a click first.
            Keyboard.Focus(this.gridData);
        }

        private void ctrlUIWPFTopologyScan_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Zero-sized layout passes are ignored because the grid has no visible rows to scroll
            // within yet.
            if (e.NewSize.Height > 0 && e.NewSize.Width > 0)
            {
                ShowSelectedItem();
                this.SizeChanged -= ctrlUIWPFTopologyScan_SizeChanged;
            }

        }

        protected override bool OnControlInitialise()
        {
            bool retVal = false;
            try
            {
                PWDebug.TraceIn();
                // A SourceObject of another type throws here; the catch shows the exception and
                // the method returns false.
                m_Source = (clsPWAddin)this.SourceObject;

                m_ViewModel = new clsVMTopologyScan(m_Source, clsPWAddin.GetSystemTagFromUiType(this.UiTypInfo));
                m_ViewModel.ScanActiveChanged += m_ViewModeScanActveChangedCallback;
                m_ViewModel.UpdateSelectedItem += m_ViewModeUpdateSelectedItemCallback;
                m_ViewModel.SetDataGrid(gridData);
                this.DataContext = m_ViewModel;
                this.ctrlSearch.SetSearchInterface(m_ViewModel);

                // Both grids use the view model type's name as the section, and OnControlUnload
                // saves under the same name.
                string strSectionName = typeof(clsVMTopologyScan).Name;
                gridData.RestoreFromRegistry(m_Source.QuaneVel.KeySettings, strSectionName);
                gridErrorList.RestoreFromRegistry(m_Source.QuaneVel.KeySettings, strSectionName);

                // OnLanguage reads m_Source, so it can only run after m_Source is assigned above.
                OnLanguage();

                retVal = true;
                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                PWDebug.ShowException(e);
            }
            return retVal;
        }


        private void ViewModel_UpdateSelectedItem(object sender, EventArgs e)
        {
            // Off the GUI thread, the same handler is queued with its original arguments and
            // returns; the queued call then passes this check and scrolls on the GUI thread.
            if (m_Source.UIKernel.GUIThreadInvoker.InvokeRequired)
            {
                m_Source.UIKernel.GUIThreadInvoker.BeginInvoke(m_ViewModeUpdateSelectedItemCallback, new object[] { sender, e });
                return;
            }

            ShowSelectedItem();
        }


        private void ViewModel_ScanActiveChanged(object sender, EventArgs e)
        {
            if (m_Source.UIKernel.GUIThreadInvoker.InvokeRequired)
            {
                // Same re-post pattern as ViewModel_UpdateSelectedItem.
                m_Source.UIKernel.GUIThreadInvoker.BeginInvoke(m_ViewModeScanActveChangedCallback, new object[] { sender, e });
                return;
                
            }

            // The control may have been unloaded before a posted call runs.
            if (m_ViewModel == null)
                return;

            // Columns 2 to 7 get plain header styles while a scan runs and popup header styles
            // otherwise, with Fixed and NoSizing variants on columns 3 and 7. The indices follow
            // the grid's column order, and FindResource throws if a style key is missing.
            if (m_ViewModel.IsScanActive)
            {
                this.gridData.Columns[2].HeaderStyle = (Style)this.FindResource("PWColumnHeaderStd");
                this.gridData.Columns[3].HeaderStyle = (Style)this.FindResource("PWColumnHeaderStdFixed");
                this.gridData.Columns[4].HeaderStyle = (Style)this.FindResource("PWColumnHeaderStd");
                this.gridData.Columns[5].HeaderStyle = (Style)this.FindResource("PWColumnHeaderStd");
                this.gridData.Columns[6].HeaderStyle = (Style)this.FindResource("PWColumnHeaderStd");
                this.gridData.Columns[7].HeaderStyle = (Style)this.FindResource("PWColumnHeaderStdNoSizing");
            }
            else
            {
                this.gridData.Columns[2].HeaderStyle = (Style)this.FindResource("PWColumnHeaderPopup");
                this.gridData.Columns[3].HeaderStyle = (Style)this.FindResource("PWColumnHeaderPopupFixed");
                this.gridData.Columns[4].HeaderStyle = (Style)this.FindResource("PWColumnHeaderPopup");
                this.gridData.Columns[5].HeaderStyle = (Style)this.FindResource("PWColumnHeaderPopup");
                this.gridData.Columns[6].HeaderStyle = (Style)this.FindResource("PWColumnHeaderPopup");
                this.gridData.Columns[7].HeaderStyle = (Style)this.FindResource("PWColumnHeaderPopupNoSizing");
            }

        }

        protected override bool OnControlUnload()
        {

            // Skipped when no view model exists or it was already released, so a repeated unload
            // does nothing here.
            if (m_ViewModel != null)
            {
                string strSectionName = typeof(clsVMTopologyScan).Name;
                m_ViewModel.StopScan();
                gridData.SaveToRegistry(m_Source.QuaneVel.KeySettings, strSectionName);
                gridErrorList.SaveToRegistry(m_Source.QuaneVel.KeySettings, strSectionName);

                // Unsubscribing before Dispose stops new callbacks, but calls already queued
                // through BeginInvoke can still run, which is why both handlers' paths check
                // m_ViewModel for null.
                m_ViewModel.ScanActiveChanged -= m_ViewModeScanActveChangedCallback;
                m_ViewModel.UpdateSelectedItem -= m_ViewModeUpdateSelectedItemCallback;
                m_ViewModel.Dispose();
                m_ViewModel = null;

                // WPF Controls OnUnload is called after dispose so datacontext is already removed in dispose function of ViewModel 
                this.DataContext = null;
                ctrlSearch.SetSearchInterface(null);
            }

            return base.OnControlUnload();
        }

        protected override void OnLanguage()
        {
            base.OnLanguage();
            Caption = m_Source.LanguageWpf.GetString(LanguageSectionName, LanguageSectionName, "Topology scan");
            SetLanguage(m_Source.LanguageWpf);
        }
        private void ShowSelectedItem()
        {
            // Does nothing without a view model or a selected item.
            if (m_ViewModel != null && m_ViewModel.SelectedItem != null)
            {
                bool blNoScrollToId = false;
                int iRows = DataGridUtil.GetVisibleRows(gridData, delegate(object row)
                {
                    return clsVMNodeItemBase.ItemVisible(row);
                });

                // The aim is to scroll to the visible row iMaxId places after the selection,
                // counting the selected row as 1, so rows below it stay on screen. With 20 visible
                // rows iMaxId stays 6; with 5 it becomes 3; with 2 or fewer it is 0 or less, and
                // the block is skipped.
                int iMaxId = 6;
                if (iMaxId >= iRows) iMaxId = iRows - 2;
                if (iMaxId > 0)
                {
                    // posSel counts every node, visible or not. If the selected node is not found
                    // as visible, posSel stays 0 and counting starts at the first node.
                    int pos = 0, posSel = 0;
                    // computes ScrollINto on RowNumber  => all Rows must have same alignment
                    foreach (clsVMNodeItem item in m_ViewModel.NodeList)
                    {
                        if (item.IsVisible && item == m_ViewModel.SelectedItem)
                        {
                            posSel = pos;
                            break;
                        }
                        pos++;
                    }

                    clsVMNodeItem row = null;
                    pos = 0;
                    for (int i = posSel; i < m_ViewModel.NodeList.Count; i++)
                    {
                        if (m_ViewModel.NodeList[i].IsVisible)
                        {
                            pos++;
                            row = m_ViewModel.NodeList[i];
                            if (pos == iMaxId)
                            {
                                gridData.ScrollIntoView(row);
                                blNoScrollToId = true;
                                break;
                            }
                        }
                    }

                    // Fewer than iMaxId visible rows remain after the selection, so the last
                    // visible row found is scrolled into view instead.
                    if (row != null && pos < iMaxId) // by scrolling to bottom iMaxId number it cannot bereached
                    {
                        gridData.ScrollIntoView(row);
                        blNoScrollToId = true;
                    }
                }

                // Reached when iMaxId is not positive or no visible row exists from posSel on; the
                // selection itself is scrolled to.
                if (!blNoScrollToId) // special case at top
                {
                    this.gridData.ScrollIntoView(m_ViewModel.SelectedItem);
                }
            }
        }

        /// <summary>
        /// A double-click on an error row makes that entry the selected node's SelectedErrorLogItem
        /// and runs the show-details command. Rows whose DataContext is not a clsErrorLogEntry are
        /// ignored.
        /// </summary>
        private void gridErrorList_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid != null)
            {
                DataGridRow row = DataGridUtil.GetSelectedRow(grid, e);
                if (row != null && m_ViewModel.SelectedItem != null)
                {
                    clsErrorLogEntry log = row.DataContext as clsErrorLogEntry;
                    if (log != null)
                    {
                        m_ViewModel.SelectedItem.SelectedErrorLogItem = log;
                        m_ViewModel.CommandShowDetails.Execute(sender);
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl plus left click toggles the clicked node's checkbox when it is visible. Marking the
        /// event handled keeps the grid from also treating the click as a selection. This happens
        /// even when the checkbox is hidden, so such a Ctrl+click does nothing.
        /// </summary>
        private void gridData_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DataGrid grid = sender as DataGrid;
                if (grid != null)
                {
                    DataGridRow row = DataGridUtil.GetSelectedRow(grid, e);
                    if (row != null)
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            var TN = row.DataContext as clsVMNodeItem;

                            if (TN != null)
                            {
                                if (TN.IsSelectCheckboxVisible)
                                    TN.IsChecked = !TN.IsChecked;
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        private void gridData_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space toggles the selected node's checkbox; the event is not marked handled, so the
            // grid still receives the key.
            if (e.Key == Key.Space)
            {
                var TN = m_ViewModel.SelectedItem;
                if (TN != null &&TN.IsSelectCheckboxVisible)
                {
                    TN.IsChecked = !TN.IsChecked;
                }
            }
        }
    }
}
