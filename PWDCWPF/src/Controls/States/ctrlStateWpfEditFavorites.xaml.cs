/*
 * Screen for editing favorites, also used for importing them. When the state is
 * clsStateImportFavorites, OnInitialized switches the language section before base initialization.
 * Initialize applies the language after that, so the import texts are used. The constructor
 * registers the heading and select-all button for translation. Resizing stores items per row in
 * Tag.
 */
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using System.Windows.Controls;
using PWDCWPF.Classes;
using PWDCWPF.Classes.States;
using PWDCWPF.Classes.Data;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfEditFavorites.xaml
    /// </summary>
    public partial class ctrlStateWpfEditFavorites : ctrlStateWpf
    {
        //constructor
        public ctrlStateWpfEditFavorites()
        {
            InitializeComponent();
            AddTranslateControl(lblEditFavorites);
            AddTranslateControl(btSelectAll);
            // Tag starts at one item per row until the first SizeChanged.
            Tag = 1;
        }
        protected override void OnInitialized()
        {
            if ((State is clsStateImportFavorites) == true)
            {
                LanguageSectionName = "ctrlStateWpfImportFavorites";
            }
            // The section name must be set before Initialize calls SetLanguage, which happens
            // after this method.
            base.OnInitialized();
        }
        private void scrollItems_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double scrollwith = (int)scrollItems.ActualWidth;
            if (scrollItems.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                scrollwith = scrollwith - SystemParameters.VerticalScrollBarWidth;
            }
            // For example, 420 wide with no scroll bar gives 420 / 210 = 2 items per row.
            int itemsinrow = (int)scrollwith / 210;
            if (itemsinrow == 0)
            {
                // Widths under 210 give 0, which is raised to 1.
                itemsinrow = 1;
            }
            Tag = itemsinrow;
        }
    }
}
