/*
 * Lists topology nodes in a DataGrid for choosing a device. Double-clicking a row makes its item
 * the state's selected node and executes each action named btUseSelectedDevice. Return runs the
 * same actions for the node already selected, and Tab is swallowed inside the grid.
 */
using PWBaseAddin;
using PWDCWPF.Classes.States;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfSelectDevice.xaml
    /// </summary>
    public partial class ctrlStateWpfSelectDevice : ctrlStateWpf
    {
        public ctrlStateWpfSelectDevice() : base ()
        {
            this.InitializeComponent();

            // The grid is registered for translation.
            this.AddTranslateControl(this.gridDeviceList);
        }

        /// <summary>
        /// Once loaded, keyboard focus is moved from the grid to the next element in traversal
        /// order.
        /// </summary>
        private void gridDeviceList_Loaded(object sender, RoutedEventArgs e)
        {
            {
                (sender as DataGrid).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void gridDeviceList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a DataGridRow; any other sender does nothing.
            DataGridRow row = sender as DataGridRow;

            if (row != null)
            {
                clsStateSelectDevice state = State as clsStateSelectDevice;

                if (state != null)
                {
                    // SelectedNode is set before Execute so the command works on the
                    // double-clicked row; every action with that name is executed.
                    foreach (clsPWDCAction action in state.ActionList)
                    {
                        if (action.Name == "btUseSelectedDevice")
                        {
                            state.SelectedNode = row.Item as clsTopologyNodeItem;
                            action.Command.Execute(null);
                        }
                    }
                }
            }
        }

        private void gridDeviceList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Marking Return as handled keeps the DataGrid from running its own Return
                    // handling.
                    e.Handled = true;
                    {
                        clsStateSelectDevice state = State as clsStateSelectDevice;

                        // Unlike a double-click, Return uses the node already selected and does
                        // nothing when none is.
                        if (state != null && state.SelectedNode != null)
                        {
                            foreach (clsPWDCAction action in state.ActionList)
                            {
                                if (action.Name == "btUseSelectedDevice")
                                {
                                    action.Command.Execute(null);
                                }
                            }
                        }
                    }
                    break;
                case Key.Tab:
                    // Tab is marked handled, so it does not move focus.
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }
    }
}
