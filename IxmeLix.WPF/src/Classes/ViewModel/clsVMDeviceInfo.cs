/*
 * View model for a device info page that shows a current catalogue node beside an update
 * candidate. The current side is handed entirely to an inner clsVMDTMVersionInfo, while the
 * Update* properties read the update catalogue node directly. CommandStartInstall first downloads
 * the update package if it is not yet available. It then closes the catalogue main window, and it
 * starts installation only if the package is available at that point.
 */
using PWID.Interfaces;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;
using IxmeLix.WPF.Windows;
using System;
using System.Collections.Generic;

namespace IxmeLix.WPF.Classes.ViewModel
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using PWID.Interfaces;
    using IxmeLix.WPF.Classes.General;
    using IxmeLix.WPF.Interfaces;
    using IxmeLix5;
    using IxmeLix.WPF.Windows;
    using Window = System.Windows.Window;

    #endregion Using

    public class clsVMDeviceInfo : clsVMBase
    {
        /// <summary>
        /// Cache for UpdateInfoState; null means it has not been read yet.
        /// </summary>
        private string m_UpdateInfoState;

        #region Constructor

        /// <summary>
        /// The inner version view model is built without a project node, so its Device is the
        /// catalogue node's Name. Every Update* property and the install command use the update
        /// node, so it must not be null when they are read.
        /// </summary>
        public clsVMDeviceInfo(ICatalogueItemUI catalogueitemui, IQuaneVelCatalogueNode4 cataloguenode, IQuaneVelCatalogueNode4 updatecatalguenode)
        {
            this.CatalogueItemUI = catalogueitemui;
            this.DtmVersionInfo = new clsVMDTMVersionInfo(cataloguenode);
            this.UpdateCatalogueNode = updatecatalguenode;
            this.CommandStartInstall = new clsCommand(this.CommandStartInstall_Action);
        }

        #endregion Constructor

        #region Properties

        public ICatalogueItemUI CatalogueItemUI { get; private set; }

        public ICommand CommandStartInstall { get; private set; }

        /// <summary>
        /// Holds the current node's details; the forwarding properties below read from it.
        /// </summary>
        public clsVMDTMVersionInfo DtmVersionInfo { get; private set; }

        public string Device => this.DtmVersionInfo.Device;

        public string DeviceInfo => this.DtmVersionInfo.DeviceInfo;

        public string DeviceVariants => this.DtmVersionInfo.DeviceVariants;

        public string DeviceVendor => this.DtmVersionInfo.DeviceVendor;

        public string DeviceVersion => this.DtmVersionInfo.DeviceVersion;

        public string DTM => this.DtmVersionInfo.DTM;

        public string DTMComponent => this.DtmVersionInfo.DTMComponent;

        public string DTMFile => this.DtmVersionInfo.DTMFile;

        public string DTMFDTVersion => this.DtmVersionInfo.DTMFDTVersion;

        public string DTMVendor => this.DtmVersionInfo.DTMVendor;

        public string DTMVersion => this.DtmVersionInfo.DTMVersion;

        public List<clsVMDTMVersionInfo> OtherVersionList => this.DtmVersionInfo.OtherVersionList;

        public string Title
        {
            // Example: a Device of "Pump" gives the title "Pump Info".
            get { return this.DtmVersionInfo.Device + " Info"; }
        }

        public IQuaneVelCatalogueNode4 UpdateCatalogueNode { get; private set; }

        public string UpdateDevice
        {
            // If the current device name equals the update node's AlternativeName, that
            // alternative name is shown, so both sides read the same. Otherwise the update node's
            // Name is used. Example: current "Pump A" and AlternativeName "Pump A" gives "Pump A";
            // with AlternativeName "Pump B" the update node's Name is shown.
            get
            { return (this.DtmVersionInfo.Device == this.UpdateCatalogueNode.AlternativeName) ? (this.UpdateCatalogueNode.AlternativeName) : (this.UpdateCatalogueNode.Name); }
        }

        public string UpdateDeviceInfo
        {
            get { return this.UpdateCatalogueNode.DeviceTypeInfoString(); }
        }

        public string UpdateDeviceVariants
        {
            get
            {
                string tmpret = "";
                // Only nodes that also implement IQuaneVelCatalogueNodeInfo can give variants. Any
                // other node shows an empty string.
                if (this.UpdateCatalogueNode is IQuaneVelCatalogueNodeInfo)
                {
                    tmpret = ((IQuaneVelCatalogueNodeInfo)this.UpdateCatalogueNode).DeviceVariantsDisplayString();
                }

                return tmpret;
            }
        }

        public string UpdateDeviceVendor
        {
            get { return this.UpdateCatalogueNode.Vendor; }
        }

        public string UpdateDeviceVersion
        {
            get { return this.UpdateCatalogueNode.DeviceTypeVersionDisplayString(); }
        }

        public string UpdateDTM
        {
            get { return this.UpdateCatalogueNode.Name; }
        }

        /// <summary>
        /// Unlike DTMComponent on the current side, this shows the node's DTMId rather than a
        /// component display string.
        /// </summary>
        public string UpdateDTMComponent
        {
            get { return this.UpdateCatalogueNode.DTMId; }
        }

        public string UpdateDTMFile
        {
            get { return this.UpdateCatalogueNode.ComponentPath(); }
        }

        public string UpdateDTMFDTVersion
        {
            get { return this.UpdateCatalogueNode.SpecVersion; }
        }

        public string UpdateDTMVendor
        {
            get { return this.UpdateCatalogueNode.Vendor; }
        }

        public string UpdateInfoState
        {
            get
            {
                // Read once from the update package and cached. Later changes to the package state
                // are not reflected while this view model lives.
                if (this.m_UpdateInfoState == null)
                {
                    this.m_UpdateInfoState = this.UpdateCatalogueNode.UpdatePackage.UpdateInfoStateDisplayString();
                }

                return this.m_UpdateInfoState;
            }
        }

        public string UpdateDTMVersion
        {
            get { return this.UpdateCatalogueNode.DTMVersionDisplayString(); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only traces when no CatalogueItemUI was given. The parameter, if it is a UIElement,
        /// supplies the owner window for the download dialog.
        /// </summary>
        private void CommandStartInstall_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                if (this.CatalogueItemUI != null)
                {
                    var tmpelement = parameter as UIElement;
                    Window tmpwindow = null;
                    if (tmpelement != null)
                    {
                        tmpwindow = Window.GetWindow(tmpelement);
                    }

                    var tmpupdateinfo = this.UpdateCatalogueNode.UpdatePackage;
                    // The download dialog is opened only when the package is not yet available. An
                    // already available package goes straight on to the close and the install.
                    if (tmpupdateinfo.DownloadState != PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Available)
                    {
                        IxmeLix.WPF.Windows.wpfDownloadComponent.FactoryShowDialog(tmpwindow, this.CatalogueItemUI.UIKernel.QuaneVelKernel, (IQuaneVelUpdateManager2)this.CatalogueItemUI.UIKernel.QuaneVelKernel.UpdateManager, tmpupdateinfo);
                    }

                    // The main window is closed whatever the download result.
                    this.CatalogueItemUI.MainWindow.Close();

                    // The state is read again after the download dialog, so installation is
                    // started only when the package is available at this point.
                    if (tmpupdateinfo.DownloadState == PWID.Enumerations.QuaneVelEnumUpdateInfoDownloadState.Available)
                    {
                        ((IQuaneVelUpdateManager2)this.CatalogueItemUI.UIKernel.QuaneVelKernel.UpdateManager).BeginInstall(tmpupdateinfo, true, null, null);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions go to PWDebug.ShowException instead of leaving the command.
                PWDebug.ShowException(ex);
            }
        }

        #endregion Methods
    }
}
