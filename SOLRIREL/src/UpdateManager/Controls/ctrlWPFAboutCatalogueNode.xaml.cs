/*
 * A WPF control that shows details for one catalogue item. The constructor registers its labels
 * and buttons with AddTranslateControl. OnControlInitialise then takes the item from SourceObject
 * and sets a clsVMAboutCatalogueNode as DataContext. It also sets the window caption from the item
 * name and applies the update manager's main language. The view model receives UnloadUi as a
 * callback, which asks Wnd to unload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SOLRIREL.UpdateManager.Classes;
using SOLRIREL.UpdateManager.Classes.ViewModel;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Controls;
using IxmeLix.WPF.Global;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Controls
{
    /// <summary>
    /// Interaction logic for ctrlWPFAboutCatalogueNode.xaml
    /// </summary>
    public partial class ctrlWPFAboutCatalogueNode : ctrlPWBaseWPFControl
    {
        #region Members
        /// <summary>
        /// Main language of the item's update manager, filled in OnControlInitialise.
        /// </summary>
        Language m_MainLanguage;
        #endregion

        #region Constructors, destructors
        public ctrlWPFAboutCatalogueNode()
        {
            InitializeComponent();

            // These registrations run before OnControlInitialise, so its SetLanguage call comes
            // after them.
            AddTranslateControl(lblHint);
            AddTranslateControl(lblDeviceHeadline);
            AddTranslateControl(lblDevice);
            AddTranslateControl(lblDeviceVariants);
            AddTranslateControl(lblDeviceVendor);
            AddTranslateControl(lblDeviceVersion);
            AddTranslateControl(lblDeviceInfo);
            
            AddTranslateControl(lblUpdateInfoHeadline);
            AddTranslateControl(lblUpdateInfoProduct);
            AddTranslateControl(lblUpdateInfoVendor);
            AddTranslateControl(lblUpdateInfoDescription);
            AddTranslateControl(lblUpdateInfoVersion);
            AddTranslateControl(lblUpdateInfoState);
            AddTranslateControl(btOK);
            AddTranslateControl(btStartInstall);

            SetStandardSize(new System.Drawing.Size(600, 400));
        }
        #endregion

        #region Controller
        protected override bool OnControlInitialise()
        {
            bool bRet = false;

            try
            {
                PWDebug.TraceIn();

                if (base.OnControlInitialise())
                {
                    // Throws if SourceObject is not a clsCatalogueItem; the catch then reports the
                    // exception and the method returns false.
                    clsCatalogueItem catItem = (clsCatalogueItem)SourceObject;

                    m_MainLanguage = ((clsPWUpdateManager)catItem.UpdatePackage.UpdateManager).MainLanguage;

                    // UnloadUi is passed as a delegate so the view model can end the UI without
                    // holding the window.
                    clsVMAboutCatalogueNode viewModel = new clsVMAboutCatalogueNode(catItem, UnloadUi);
                    DataContext = viewModel;

                    Wnd.BeginSetCaption(clsGuid.GetGuid(), catItem.Name + " Info");

                    SetLanguage(m_MainLanguage);

                    bRet = true;
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                IxmeLix5.PWDebug.ShowException(e);
            }

            // This is false when base initialisation fails or when any step throws.
            return bRet;
        }

        void UnloadUi()
        {
            Wnd.BeginUnload(clsGuid.GetGuid(), null);
        }
        #endregion
    }
}
