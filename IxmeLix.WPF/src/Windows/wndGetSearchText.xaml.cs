/*
 * Modal dialog that asks the user for a search text under a given caption. FactoryShowDialog
 * builds the view model from the caption and current text, translates, shows the dialog, and
 * copies the edited text back only when OK was pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Windows
{
    /// <summary>
    /// Interaction logic for wndGetSearchText.xaml
    /// </summary>
    public partial class wndGetSearchText : wndBaseWpf
        {

        /// <summary>
        /// Returns true and overwrites searchtext only when the dialog result is true; Cancel or
        /// closing the window leaves DialogResult null, which GetValueOrDefault turns into false,
        /// so the caller's text stays unchanged.
        /// </summary>
        public static bool FactoryShowDialog(Window parent, string searchcaption, ref string searchtext)
            {
            bool retVal = false;
            wndGetSearchText wnd = new wndGetSearchText();
            // Must be assigned before ShowDialog, because OnSourceInitialized uses it as
            // DataContext.
            wnd.m_Viewmodel = new clsVMGetSearchText(searchcaption, searchtext);
            wnd.Owner = parent;
            if (Statics.Language != null)
                {
                wnd.SetLanguage(Statics.Language);
                }

            if (wnd.ShowDialog().GetValueOrDefault() == true)
                {
                searchtext = wnd.m_Viewmodel.SearchText;
                retVal = true;
                }

            if(parent != null)
            {
                clsWPFWindowHelper.BringWindowToFront(parent);
            }

            return retVal;
            }

        public wndGetSearchText()
            {
            InitializeComponent();

            AddTranslateControl(this);
            AddTranslateControl(btOK);
            AddTranslateControl(btCancel);

            // The handler removes itself on its first run, so focus moves to the first focusable
            // element only once.
            this.Loaded += new RoutedEventHandler(Window_Loaded);
            }

        protected override void OnSourceInitialized(EventArgs e)
            {
            this.DataContext = m_Viewmodel;
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveMinimizeButton(this);
            }

        public override void SetLanguage(IxmeLix.Language.Classes.Language language)
            {
            base.SetLanguage(Statics.Language);
            }

        void Window_Loaded(object sender, RoutedEventArgs e)
            {
            this.Loaded -= Window_Loaded;
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }


        private void btOK_Click(object sender, RoutedEventArgs e)
            {
            // A true DialogResult is what makes FactoryShowDialog copy the text back.
            this.DialogResult = true;
            Close();
            }

        private void btCancel_Click(object sender, RoutedEventArgs e)
            {
            Close();
            }

        clsVMGetSearchText m_Viewmodel;
        }
}
