/*
 * Shows a modal WPF picker so the user can choose one catalogue match from a list.
 * FactoryShowDialog builds the window, attaches a view model made from the match list, sets owner
 * and language, restores the saved position, shows it modally and saves the position afterwards.
 * It returns the view model's SelectedCatalogueMatch only when the dialog ends with a true result,
 * and null otherwise. OnSourceInitialized moves the view model into DataContext, so the view model
 * must be assigned before ShowDialog, as the factory does.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using PWBaseAddin.TopologyScan.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Windows;

namespace PWTopologyScan.Windows
{
    /// <summary>
    /// Interaction logic for wndSelectDevice.xaml
    /// </summary>
    public partial class wndSelectDevice : wndBaseWpf
    {
        clsVMSelectDevice m_Viewmodel;

        public static clsCatalogueMatch FactoryShowDialog(clsPWAddin addin, Window parent, System.Collections.Generic.List<clsCatalogueMatch> matchlist)
        {
            clsCatalogueMatch cm = null;
            try
            {
                wndSelectDevice dialog = new wndSelectDevice();
                // Must happen before ShowDialog, because OnSourceInitialized reads m_Viewmodel
                // when the window's handle is created.
                dialog.m_Viewmodel = new clsVMSelectDevice(matchlist);

                dialog.Owner = parent;
                dialog.SetLanguage(addin.LanguageWpf);

                clsWindowHelper.RestorePosition(addin.UIKernel, dialog, true, true, string.Empty, string.Empty);
                bool? bResult = dialog.ShowDialog();
                // GetValueOrDefault turns a null result into false, so only the OK path yields a
                // selection.
                if (bResult.GetValueOrDefault())
                {
                    cm = dialog.m_Viewmodel.SelectedCatalogueMatch;
                }

                // The position is saved for both accepted and cancelled dialogs.
                clsWindowHelper.SavePosition(addin.UIKernel, dialog, string.Empty);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return cm;
        }


        public wndSelectDevice()
        {
            InitializeComponent();
            AddTranslateControl(this);
            AddTranslateControl(this.gridData);
            AddTranslateControl(this.btOK);
            AddTranslateControl(this.btCancel);
            this.Loaded += Window_Loaded;
        }


        protected override void OnSourceInitialized(EventArgs e)
        {
            this.DataContext = m_Viewmodel;
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveMinimizeButton(this);
            base.OnSourceInitialized(e);
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once in WPF; unsubscribing first means the preselection
            // and focus move happen only on the first load.
            this.Loaded -= Window_Loaded;
            // Preselecting the first row lets OK return a match without the user clicking a row.
            this.gridData.SelectedIndex = 0;
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        #region Events and Handler

        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what makes ShowDialog return true, so the factory
            // reads the selection.
            this.DialogResult = true;
            this.Close();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset, so ShowDialog returns false and the factory returns null.
            this.Close();
        }

        private void gridData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the grid accepts the current selection just like OK.
            btOK_Click(sender, e);
        }
        #endregion

    }
}
