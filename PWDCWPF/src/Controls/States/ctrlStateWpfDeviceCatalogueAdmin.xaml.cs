/*
 * Code-behind for the catalogue administration view. It connects the XAML grid and search box to a
 * clsStateDeviceCatalogueAdmin state object and lets the user toggle the entries' check marks.
 * Setup runs in two steps. The constructor prepares the controls for sorting and translation.
 * OnInitialized runs once the base class has supplied State: it hands the grid and search box to
 * the state, restores the grid's saved layout and then loads the data. Ctrl+left-click and the
 * Space key both toggle IsChecked on an entry unless it is read-only.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PWDCWPF.Classes.States;
using PWDCWPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Classes.GridControl;


namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Logik für ctrlStateWpfDeviceCatalogueAdmin.xaml
    /// </summary>
    public partial class ctrlStateWpfDeviceCatalogueAdmin: ctrlStateWpf
    {
        #region Fields
        private clsStateDeviceCatalogueAdmin m_State;
        #endregion
        #region Construction
        public ctrlStateWpfDeviceCatalogueAdmin()
        {
            InitializeComponent();
            gridData.RestoreSort = true;


            AddTranslateControl(ctrlSearch);
            AddTranslateControl(gridData);
            AddTranslateControl(btOK);
        }
        #endregion
        #region Implentation of base class
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Throws InvalidCastException if this view is given any other state type.
            m_State = (clsStateDeviceCatalogueAdmin)State;
            m_State.SetDataGrid(gridData);
            ctrlSearch.SetSearchInterface(m_State);
            // The saved layout is keyed by the state's type name under the kernel's settings key,
            // and it is restored after the grid is handed to the state but before the data is
            // loaded.
            gridData.RestoreFromRegistry(StateMachine.Addin.UIKernel.SystemInformation.KeySettings, typeof(clsStateDeviceCatalogueAdmin).Name);
            m_State.InitializeData(false);
        }
        #endregion
        #region Dialog events
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // Back to the settings the administration is opened from; leaving the state saves the
            // check marks as the catalogue's visibility (clsStateDeviceCatalogueAdmin.LeaveState).
            StateMachine.SetState(enumState.Settings);
        }

        private void gridData_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var src = sender as DataGrid;
                if (src != null)
                {
                    var row = IxmeLix.WPF.Classes.GridControl.DataGridUtil.GetSelectedRow(src, e);
                    if (row != null)
                    {
                        // Without Ctrl the click is left unhandled and goes on to normal row
                        // selection. With Ctrl on an editable row the toggle replaces the grid's
                        // own handling, because the event is marked handled.
                        if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                        {
                            var item = row.DataContext as clsVMCatalogueNodeItem;
                            if((item != null) && !item.IsReadOnly)
                            {
                                item.IsChecked = !item.IsChecked;                            
                                e.Handled = true;
                            }

                        }
                    }
                }
            }
        }

        private void gridData_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Acts on the state's selected item rather than on the row under the mouse, and
                // leaves the key unhandled, so the grid still receives Space.
                var node = m_State.SelectedItem;
 
                if((node != null) && !node.IsReadOnly)
                    node.IsChecked = !node.IsChecked;  
            }
        }
        #endregion
    }
}
