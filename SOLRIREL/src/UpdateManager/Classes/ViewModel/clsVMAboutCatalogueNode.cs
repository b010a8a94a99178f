/*
 * Exposes one catalogue item and its update package as display strings for an about view, with
 * close and install commands. Most properties read straight through to the item or its package on
 * every access. The variants, update state and update version strings are built on first read and
 * cached in fields. Both commands call the close callback. The install command may first show a
 * download dialog, then installs only if the package is fully downloaded by that point.
 */
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;
using IxmeLix.WPF.Windows;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;
using SOLRIREL.UpdateManager.Classes.General;

namespace SOLRIREL.UpdateManager.Classes.ViewModel
{
    /// <summary>
    /// ViewModel for Catalogue Node
    /// </summary>
    internal class clsVMAboutCatalogueNode : clsVMBase
    {

#region member

        /// <summary>
        /// Source for every display property; it is assigned only in the constructor.
        /// </summary>
        private clsCatalogueItem m_CatalogueItem;
        /// <summary>
        /// Like the next two fields, this stays null until its property first builds it, so a null
        /// result is rebuilt on each read.
        /// </summary>
        private String m_DeviceVariants;
        private String m_UpdateInfoVersion;
        private String m_UpdateInfoState;

        /// <summary>
        /// Close callback, invoked without a null check by both commands.
        /// </summary>
        private Action m_CloseUi;

#endregion member

#region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public clsVMAboutCatalogueNode(clsCatalogueItem catalogueitem, Action closeui)
        {
            m_CloseUi = closeui;

            // create commands
            this.CommandClose = new clsCommand(CommandClose_Action);
            this.CommandStartInstall = new clsCommand(CommandStartInstall_Action);

            m_CatalogueItem = catalogueitem;
        }

#endregion constructor

#region properties

        public ICommand CommandClose { get; private set; }
        public ICommand CommandStartInstall { get; private set; }

        public String DeviceInfo
        {
            get { return m_CatalogueItem.Description; }
        }

        public String DeviceName
        {
            get { 
                // For example, Name "A" and AlternativeName "B" give "A / B", while an empty
                // alternative gives just "A".
                String devname = m_CatalogueItem.Name;
                if (!String.IsNullOrEmpty(m_CatalogueItem.AlternativeName))
                {
                    devname = devname + " / " + m_CatalogueItem.AlternativeName;
                }
                return devname;
            }
        }

        public String DeviceVariants
        {
            get
            {
                // Built once, so later changes to the item's variants do not show here.
                if (m_DeviceVariants == null)
                {
                    m_DeviceVariants = QuaneVelCatalogueNodeExtensions.DeviceVariantsDisplayString(m_CatalogueItem);
                }
                return m_DeviceVariants;
            }
        }

        public String DeviceVendor
        {
            get { return m_CatalogueItem.Vendor; }
        }

        public String DeviceVersion
        {
            get { return QuaneVelCatalogueNodeExtensions.DeviceTypeVersionDisplayString(m_CatalogueItem); }
        }

        public String UpdateInfoDescription
        {
            // This and the other UpdatePackage readers need a non-null package and are not cached.
            get { return m_CatalogueItem.UpdatePackage.VersionDescription; }
        }

        public String UpdateInfoProduct
        {
            get { return m_CatalogueItem.UpdatePackage.Name; }
        }

        public String UpdateInfoState
        {
            get
            {
                if (m_UpdateInfoState == null)
                {
                    m_UpdateInfoState = QuaneVelCatalogueNodeExtensions.UpdateInfoStateDisplayString(m_CatalogueItem.UpdatePackage);
                }
                return m_UpdateInfoState;
            }
        }

        public String UpdateInfoVendor
        {
            get { return m_CatalogueItem.UpdatePackage.Vendor; }
        }

        public String UpdateInfoVersion
        {
            get
            {
                if (m_UpdateInfoVersion == null)
                {
                    m_UpdateInfoVersion = m_CatalogueItem.UpdatePackage.InstallVersion;
                    // Adds " / " and the date as yyyy-MM-dd after the version; with no date, only
                    // the version remains.
                    if (m_CatalogueItem.UpdatePackage.InstallVersionDate != null)
                    {
                        m_UpdateInfoVersion = m_UpdateInfoVersion + " / " + ((DateTime)m_CatalogueItem.UpdatePackage.InstallVersionDate).ToString("yyyy-MM-dd");
                    }
                }
                return m_UpdateInfoVersion;
            }
        }

#endregion properties

#region private function

#region commands

        private void CommandClose_Action(Object parameter)
        {
            // Exceptions, including any thrown by the callback, go to PWDebug.ShowException and do
            // not reach the caller.
            try
            {
                PWDebug.TraceIn();

                m_CloseUi();

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }


        /// <summary>
        /// Show downloadmessage
        /// </summary>
        /// <param name="parameter"></param>
        /// <remarks></remarks>
        private void CommandStartInstall_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
    
                Window owner = null;
                // Only a UI element parameter gives an owner window; otherwise the owner stays
                // null.
                if (parameter is UIElement)
                {
                    owner = Window.GetWindow((DependencyObject)parameter);
                }
                // If the download is already complete, no dialog is shown and the code goes
                // straight on to install.
                if (m_CatalogueItem.UpdatePackage.DownloadState != QuaneVelEnumUpdateInfoDownloadState.DownloadComplete)
                {
                    wpfDownloadComponent.FactoryShowDialog(owner, m_CatalogueItem.SOLRIREL, m_CatalogueItem.UpdatePackage.UpdateManager, m_CatalogueItem.UpdatePackage);
                }

                // close aboutbox
                m_CloseUi();

                // Jetzt ist die neuste Version entweder im Cache oder beim Anbieter bekannt
                if (m_CatalogueItem.UpdatePackage.DownloadState == QuaneVelEnumUpdateInfoDownloadState.DownloadComplete)
                {
                    // The state is checked again after the dialog, so installation starts only if
                    // the download is complete by now; otherwise the view just closes.
                    m_CatalogueItem.UpdatePackage.UpdateManager.BeginInstall(m_CatalogueItem.UpdatePackage, true, null, null);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

#endregion commands

#endregion private function
    }
}
