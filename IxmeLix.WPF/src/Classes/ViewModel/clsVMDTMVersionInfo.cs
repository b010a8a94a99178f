/*
 * Read-only view model that exposes the device and DTM details of one catalogue node as strings
 * for binding. It also has a command that opens the wpfDtmInfo dialog with this object. Most
 * values are read from the catalogue node each time they are read. Device prefers the project
 * node's device name when a project node was given. The list of other versions is built once, on
 * first read, from the node's inactive versions, and each entry is wrapped in a new instance
 * without a project node.
 */
namespace IxmeLix.WPF.Classes.ViewModel
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using PWID.Interfaces;
    using IxmeLix.WPF.Classes.General;
    using IxmeLix5;
    using IxmeLix.WPF.Windows;
    using Window = System.Windows.Window;

    #endregion Using

    public class clsVMDTMVersionInfo : clsVMBase
    {
        /// <summary>
        /// Source of almost every displayed value. It is used without null checks, so it must not
        /// be null.
        /// </summary>
        private IQuaneVelCatalogueNode4 m_CatalogueNode;
        /// <summary>
        /// Optional; it only changes what Device returns.
        /// </summary>
        private IQuaneVelProjectNode m_ProjectNode;
        /// <summary>
        /// Cache for OtherVersionList; it stays null until the first read.
        /// </summary>
        private List<clsVMDTMVersionInfo> m_OtherVersionList;

        #region Constructor

        public clsVMDTMVersionInfo(IQuaneVelCatalogueNode4 catnode, IQuaneVelProjectNode projnod = null)
        {
            this.m_CatalogueNode = catnode;
            this.m_ProjectNode = projnod;
            this.CommandInfo = new clsCommand(this.CommandInfo_Action);
        }

        #endregion Constructor

        #region Properties

        #region ViewProperties

        public ICommand CommandInfo { get; private set; }

        #endregion ViewProperties

        #region Dataproperties

        public string Device
        {
            // Example: with a project node whose DeviceName is "X", Device is "X". Without a
            // project node it falls back to the catalogue node's Name, which is the same value DTM
            // returns.
            get { return (this.m_ProjectNode != null) ? (this.m_ProjectNode.DeviceName) : (this.m_CatalogueNode.Name); }
        }

        public string DeviceInfo
        {
            get { return this.m_CatalogueNode.DeviceTypeInfoString(); }
        }

        public string DeviceVariants
        {
            // The catalogue node must also implement IQuaneVelCatalogueNodeInfo, because this cast
            // is not checked first.
            get { return ((IQuaneVelCatalogueNodeInfo)this.m_CatalogueNode).DeviceVariantsDisplayString(); }
        }

        /// <summary>
        /// Same value as DTMVendor; both read the catalogue node's Vendor.
        /// </summary>
        public string DeviceVendor
        {
            get { return this.m_CatalogueNode.Vendor; }
        }

        public string DeviceVersion
        {
            get { return this.m_CatalogueNode.DeviceTypeVersionDisplayString(); }
        }

        public string DTM
        {
            get { return this.m_CatalogueNode.Name; }
        }

        public string DTMComponent
        {
            get { return this.m_CatalogueNode.ComponentDisplayString(); }
        }

        public string DTMFile
        {
            get { return this.m_CatalogueNode.ComponentPath(); }
        }

        public string DTMVendor
        {
            get { return this.m_CatalogueNode.Vendor; }
        }

        public string DTMVersion
        {
            get { return this.m_CatalogueNode.DTMVersionDisplayString(); }
        }

        public string DTMFDTVersion
        {
            get { return this.m_CatalogueNode.SpecVersion; }
        }

        public List<clsVMDTMVersionInfo> OtherVersionList
        {
            get
            {
                // The list is built on first read and then cached, so later changes to
                // InactiveVersionList are not reflected. A null or empty source gives an empty
                // list, never null.
                if (this.m_OtherVersionList == null)
                {
                    this.m_OtherVersionList = new List<clsVMDTMVersionInfo>();
                    var tmpotherlist = this.m_CatalogueNode.InactiveVersionList;
                    if (tmpotherlist != null && tmpotherlist.Count > 0)
                    {
                        foreach (var item in tmpotherlist)
                        {
                            // Each inactive version gets its own view model with no project node,
                            // so its Device equals its catalogue Name.
                            this.m_OtherVersionList.Add(new clsVMDTMVersionInfo(item));
                        }
                    }
                }

                return this.m_OtherVersionList;
            }
        }

        #endregion Dataproperties

        #endregion Properties

        #region Methods

        /// <summary>
        /// Command handler. When the parameter is a UIElement, its containing window is passed to
        /// the dialog as owner; any other value, including null, passes a null owner. Exceptions go
        /// to PWDebug.ShowException instead of leaving the command.
        /// </summary>
        private void CommandInfo_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();
                var tmpelement = parameter as UIElement;
                Window tmpwindow = null;
                if (tmpelement != null)
                {
                    tmpwindow = Window.GetWindow(tmpelement);
                }

                wpfDtmInfo.FactoryShowDialog(tmpwindow, this);
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        #endregion Methods
    }
}
