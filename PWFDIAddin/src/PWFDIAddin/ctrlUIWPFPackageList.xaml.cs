/*
 * Hosts the package-management grid in a WPF control. On initialisation it builds the FDIPackages
 * view model from the addin given as source object, sets it as DataContext and passes it to the
 * search control. On unload it runs the view model's close action, which may start a catalog
 * rescan, and then detaches the search control. The close button only begins that unload.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using IxmeLix5;
using IxmeLix.WPF.Controls;

namespace PWFDIAddin
{
    /// <summary>
    /// Interaction logic for ctrlUIWPFPackageList.xaml
    /// </summary>
    public partial class ctrlUIWPFPackageList : ctrlPWBaseWPFControl
    {
        #region Vars

        private clsPWFDIAddin m_Source = null;
        private FDIPackages m_ViewModel ;

        #endregion
        #region INIT
        public ctrlUIWPFPackageList()
        {
            this.InitializeComponent();

            // Needed for translation
            this.AddTranslateControl(gridData);
            this.AddTranslateControl(btAddPackage);
            this.AddTranslateControl(btRemovePackage);
            this.AddTranslateControl(btClose);
        }



        /// <summary>
        /// Initialize of the package list UI
        /// </summary>
        /// <returns>true = OK</returns>
        override protected bool OnControlInitialise()
        {
            bool ret = true;

            // The cast throws if the source object is not the FDI addin, which stops
            // initialisation.
            m_Source = (clsPWFDIAddin)this.SourceObject;

            // Building the view model already reads the installed packages.
            m_ViewModel = new FDIPackages(m_Source);
            this.DataContext = m_ViewModel;
            ctrlSearch.SetSearchInterface(m_ViewModel);

            OnLanguage();

            return ret;
        }
        #endregion

        #region methods overridden for juggling language and when control unloads
        protected override bool OnControlUnload()
        {
            // Runs before the search control is detached, so a pending catalog rescan starts each
            // time the window closes.
            m_ViewModel.CommandCloseUI_Action();
            ctrlSearch.SetSearchInterface(null);
            return true;
        }

        /// <summary>
        /// Interface ILanguageChanged (show textcontrols depends on current language
        /// </summary>
        override protected void OnLanguage()
        {
            base.OnLanguage();

            // Ueberschrift dieser Dialogbox
            Caption = m_Source.LanguageWpf.GetString(LanguageSectionName, LanguageSectionName, "Manage FDI Packages", new string[] { });
            // Buttons will be handled via SetLanguage
            this.SetLanguage(m_Source.LanguageWpf);

        }

        #endregion

        #region Event

        private void BtOK_Click(object sender, RoutedEventArgs e)
        {
            // Starts the unload with a new id, which leads to OnControlUnload and the close
            // action.
            ControlParent.BeginUnload(clsGuid.GetGuid());
        }

        #endregion



    }


}
