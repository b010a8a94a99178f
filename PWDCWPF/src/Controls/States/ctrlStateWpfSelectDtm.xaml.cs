/*
 * Screen for choosing a device match. A click on an item button stores the button's catalogue
 * match item in the model and raises StateDone. Resizing stores in Tag how many 210-pixel items
 * fit in a row, at least one.
 */
using System.Windows.Controls;
using System.Windows;
using PWDCWPF.Classes.Data;
using PWDCWPF.Classes;
using PWDCWPF.Classes.States;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfSelectDtm.xaml
    /// </summary>
    public partial class ctrlStateWpfSelectDtm : ctrlStateWpf
    {
        //constructor
        public ctrlStateWpfSelectDtm()
        {
            InitializeComponent();
            // Tag starts at one item per row until the first SizeChanged.
            Tag = 1;
        }
        private void scrollItems_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double scrollwith = (int)scrollItems.ActualWidth;
            if (scrollItems.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                scrollwith = scrollwith - SystemParameters.VerticalScrollBarWidth;
            }
            // For example, 900 wide minus a 17-pixel bar gives 883, and 883 / 210 = 4.
            int itemsinrow = (int)scrollwith / 210;
            if (itemsinrow == 0)
            {
                itemsinrow = 1;
            }
            Tag = itemsinrow;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                clsCatalogueMatchItem item = button.DataContext as clsCatalogueMatchItem;
                if(item != null)
                {
                    // No result is checked here, so any click on a match item ends the state.
                    Model.SetSelectedDeviceCatalogMatchItem(item);
                    OnStateDone(e);
                }
            }
        }
    }
}
