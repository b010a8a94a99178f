/*
 * Dashboard screen. Start trims the state stack back to this state, sets up a scan without a
 * template, and on success moves to SelectCommunication. Save stores the scan and rebuilds the
 * template list on the dashboard state. Another button opens the DeviceParameter screen. Resizing
 * stores in Tag how many 210-pixel items fit in a row.
 */
using System.Windows.Controls;
using System.Windows;
using PWDCWPF.Classes.States;
using PWDCWPF.Classes ;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfDashboard.xaml
    /// </summary>
    public partial class ctrlStateWpfDashboard : ctrlStateWpf
    {
        //constructor
        public ctrlStateWpfDashboard()
        {
            InitializeComponent();
            // Tag holds the number of items per row and starts at 1 until the first SizeChanged.
            Tag = 1;
        }
        private void btStart_Click(object sender, RoutedEventArgs e)
        {
            // The stack is trimmed even when MyScanSetTemplate then returns false.
            StateMachine.RemoveUntilDestState(State);
            if(Model.MyScanSetTemplate(null) == true)
            {
                StateMachine.SetState(enumState.SelectCommunication);
            }
        }
        private void btSaveFavorite_Click(object sender, RoutedEventArgs e)
        {
            // The cast below relies on DataContext being the clsStateDashboard state set by the
            // base SetDataContext.
            if(StateMachine.Model.MyScanSave() == true)
            {
                //reget the template list
                ((clsStateDashboard)DataContext).TemplateList = Classes.ViewModel.clsDataFileTemplateViewModel.FactoryGetList(StateMachine, false);
            }
        }
        private void btActiveDevice_Click(object sender, RoutedEventArgs e)
        {
            // The existing DeviceParameter stack item is shown, with false passed through to
            // ShowStateUI.
            StateMachine.MainUi.ShowStateUI(StateMachine.GetStateStackItem(enumState.DeviceParameter), false);
        }
        private void scrollItems_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The width is cut to whole pixels, and a visible vertical scroll bar's width is
            // subtracted.
            double scrollwith = (int)scrollItems.ActualWidth;
            if (scrollItems.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                scrollwith = scrollwith - SystemParameters.VerticalScrollBarWidth;
            }
            // Integer division by 210 per item; for example, 650 minus a 17-pixel bar gives 633,
            // and 633 / 210 = 3.
            int itemsinrow = (int)scrollwith/210;
            if(itemsinrow == 0)
            {
                // At least one item per row, even when the area is narrower than 210.
                itemsinrow = 1;
            }
            Tag = itemsinrow;
        }
    }
}
