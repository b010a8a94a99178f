/*
 * Screen for choosing a communication item. Each item button's DataContext is a catalogue
 * communication item. A click hands that item to the model and raises StateDone only if the model
 * accepts it. The sort radio buttons are registered for translation, and resizing stores items per
 * row in Tag.
 */
using System.Windows.Controls;
using System.Windows;
using PWDCWPF.Classes.Data;
using PWDCWPF.Classes;
using PWDCWPF.Classes.States;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfSelectCommunication.xaml
    /// </summary>
    public partial class ctrlStateWpfSelectCommunication : ctrlStateWpf
    {
        //constructor
        public ctrlStateWpfSelectCommunication()
        {
            InitializeComponent();
            AddTranslateControl(rdSortInterface);
            AddTranslateControl(rdSortVendor);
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
            // For example, 640 wide with no scroll bar gives 3 items per row; under 210 gives 0,
            // then 1.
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
                // Buttons whose DataContext is not a communication item are ignored.
                clsCatalogueItemCommunication item = button.DataContext as clsCatalogueItemCommunication;
                if(item != null)
                {
                    // The state ends only when SetCommunicationItem returns true; otherwise the
                    // screen stays open.
                    if(Model.SetCommunicationItem(item) == true)
                    {
                        OnStateDone(e);
                    }
                }
            }
        }
    }
}
