/*
 * Modal dialog showing installed and available version details for a catalogue node, owned by the
 * catalogue UI's main window. Because the constructor is private, the factory is the only way to
 * create it. The factory builds the view model from the catalogue UI and both nodes, takes the
 * title from it, translates the labels, restores the window position and shows the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using PWID.Interfaces;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Interfaces;

namespace IxmeLix.WPF.Windows
    {
    /// <summary>
    /// Interaction logic for wpfDeviceInfo.xaml
    /// </summary>
    public partial class wpfDeviceInfo : wndBaseWpf
        {
        public static void FactoryShowDialog(ICatalogueItemUI catalogueitemui, IQuaneVelCatalogueNode4 cataloguenode, IQuaneVelCatalogueNode4 updatecatalguenode)
            {
            wpfDeviceInfo wnd = new wpfDeviceInfo();
            wnd.Owner = catalogueitemui.MainWindow;
            wnd.m_Viewmodel = new clsVMDeviceInfo(catalogueitemui, cataloguenode, updatecatalguenode);
            // The window itself is not registered for translation, so SetLanguage does not replace
            // this title taken from the view model.
            wnd.Title = wnd.m_Viewmodel.Title;
            if (IxmeLix.WPF.Statics.Language != null)
                {
                wnd.SetLanguage(IxmeLix.WPF.Statics.Language);
                }
            clsWindowHelper.RestorePosition(catalogueitemui.UIKernel, wnd, true, true, "");
            wnd.ShowDialog();
            if(catalogueitemui.MainWindow != null)
                {
                clsWPFWindowHelper.BringWindowToFront(catalogueitemui.MainWindow);
                }
            }
        /// <summary>
        /// Registers each label, the version info control and both buttons so that SetLanguage can
        /// translate them.
        /// </summary>
        private wpfDeviceInfo()
            {
            InitializeComponent();
            AddTranslateControl(lblHint);
            AddTranslateControl(lblInstalledVersion);
            AddTranslateControl(ctrlWPFDTMVersionInfo);
            AddTranslateControl(lblAvailableVersion);
            AddTranslateControl(lblAvailableDevice);
            AddTranslateControl(lblAvailableDeviceVariants);
            AddTranslateControl(lblAvailableDeviceVendor);
            AddTranslateControl(lblAvailableDeviceVersion);
            AddTranslateControl(lblAvailableDeviceInfo);
            AddTranslateControl(lblAvailableDTM);
            AddTranslateControl(lblAvailableDTMVendor);
            AddTranslateControl(lblAvailableDTMVersion);
            AddTranslateControl(lblAvailableStatus);
            AddTranslateControl(btOK);
            AddTranslateControl(btStartInstall);
            }

        /// <summary>
        /// Runs during ShowDialog, after the factory has set m_Viewmodel, so the bindings see a
        /// non-null view model; only the icon is removed and the minimize button stays.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
            {
            this.DataContext = m_Viewmodel;
            clsWindowHelper.RemoveIcon(this);
            }

        private void btOK_Click(object sender, RoutedEventArgs e)
            {
            Close();
            }


        clsVMDeviceInfo m_Viewmodel;
        }
    }
