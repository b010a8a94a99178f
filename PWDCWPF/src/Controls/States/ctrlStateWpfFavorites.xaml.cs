/*
 * Favorites list screen. It registers its labels and buttons for translation and, on resize,
 * stores in Tag how many 210-pixel items fit in a row, at least one.
 */
using PWDCWPF.Classes.States;
using System.Windows;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfFavorites.xaml
    /// </summary>
    public partial class ctrlStateWpfFavorites : ctrlStateWpf
    {
        //constructor
        public ctrlStateWpfFavorites()
        {
            InitializeComponent();
            AddTranslateControl(lblFavorites);
            AddTranslateControl(btEdit);
            AddTranslateControl(btImport);
            AddTranslateControl(lblNoFavorites);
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
            // For example, 1000 wide minus a 17-pixel bar gives 983, and 983 / 210 = 4.
            int itemsinrow = (int)scrollwith/210;
            if(itemsinrow == 0)
            {
                itemsinrow = 1;
            }
            Tag = itemsinrow;
        }
    }
}
