using System;
using System.Collections.Generic;
using System.Windows;

using PWID.Interfaces;
using IxmeLix.WPF.Classes.Data;
using IxmeLix.WPF.Classes.General;
using QuaneVel.Classes.ViewModel;

namespace IxmeLix.WPF.Windows
{
    /// <summary>
    /// Interaction logic for wndGetSearchFilterSelection.xaml: the user ticks the values of one
    /// column that the column filter lets through.
    /// </summary>
    public partial class wndGetSearchFilterSelection : wndBaseWpf
    {
        /// <summary>
        /// Shows the dialog modally; the ticks are written back to filterlist (UseAsFilter) only
        /// when the user confirms with OK, and the return value reports that.
        /// </summary>
        public static bool FactoryShowDialog(IQuaneVelUIKernel uikernel, Window parent, string searchcaption, List<clsColumnFilterItem> filterlist)
        {
            bool retVal = false;
            wndGetSearchFilterSelection wnd = new wndGetSearchFilterSelection();
            wnd.m_Viewmodel = new clsVMGetSearchFilterSelection(searchcaption, filterlist);
            wnd.Owner = parent;
            if (Statics.Language != null)
            {
                wnd.SetLanguage(Statics.Language);
            }

            clsWindowHelper.RestorePosition(uikernel, wnd, true, true, "");
            if (wnd.ShowDialog().GetValueOrDefault() == true)
            {
                wnd.m_Viewmodel.SaveSelection();
                retVal = true;
            }
            clsWindowHelper.SavePosition(uikernel, wnd, "");

            wnd.ctrlSearch.SetSearchInterface(null);

            if (parent != null)
            {
                clsWPFWindowHelper.BringWindowToFront(parent);
            }

            return retVal;
        }

        public wndGetSearchFilterSelection()
        {
            InitializeComponent();

            // The texts of this dialog are in the view model's section.
            LanguageSectionName = clsVMGetSearchFilterSelection.CLNGSECTION;
            AddTranslateControl(this);
            AddTranslateControl(ctrlSearch);
            AddTranslateControl(btOK);
            AddTranslateControl(btCancel);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            this.DataContext = m_Viewmodel;
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveMinimizeButton(this);
            // The first search fills the list as soon as the helper is handed over.
            ctrlSearch.SetSearchInterface(m_Viewmodel);
        }

        public override void SetLanguage(IxmeLix.Language.Classes.Language language)
        {
            base.SetLanguage(Statics.Language);
        }

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        clsVMGetSearchFilterSelection m_Viewmodel;
    }
}
