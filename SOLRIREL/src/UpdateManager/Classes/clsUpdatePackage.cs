/*
 * Wraps one downloadable update, as described by the server file, together with the local install
 * item that records its download state, progress and last error on disk. The constructor fixes the
 * package id and local version from the download item. It then calls InitializeLocalInstallItem,
 * which gives the download item a local file id if it has none (saving the server file through the
 * manager) and loads or creates the matching .pwupd file in the manager's local cache. The
 * read-only properties answer from those two items, and TriggerStateProgressChange notifies this
 * package's subscribers and then the manager. m_LockObject guards both the event subscriptions and
 * the cached install state.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;

using ddi = SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using dff = SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;

using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Exceptions;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>Update package combining the server download description with its local install state.</summary>
    public class clsUpdatePackage : clsPWBase, IQuaneVelUpdatePackage
    {
        #region Member Variables Properties

        /// <summary>
        /// Server description of the update; it is assigned only in the constructor and read by
        /// most properties.
        /// </summary>
        private ddi.clsDataItemDownloadItem m_DownloadItem = null;

        /// <summary>
        /// Local download state; it is null only until InitializeLocalInstallItem has loaded or
        /// created it, and the guarded properties below allow for that.
        /// </summary>
        private ddi.clsDataItemLocalInstallItem m_LocalInstallItem = null;

        /// <summary>
        /// Placeholder text that the constructor replaces with the installed version found through
        /// the manager.
        /// </summary>
        private string m_LocalVersion = "-/-";

        private EventHandler<QuaneVelEventBaseArgs> m_StateProgressChanged = null;

        private object m_LockObject = new object();

        /// <summary>
        /// Null until InstallState is first read; the lock makes that first read compute it once.
        /// </summary>
        private QuaneVelEnumUpdateInfoInstallState? m_InstallState = null;

        private clsPWUpdateManager m_UpdateManager = null;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// The package shares its id with the download item, and the local version is looked up
        /// once here, so LocalVersion keeps that value for the life of this object.
        /// </summary>
        public clsUpdatePackage(clsPWUpdateManager updatemanager, ddi.clsDataItemDownloadItem datadesc)
            : base(datadesc.Id)
        {

            m_UpdateManager = updatemanager;
            m_DownloadItem = datadesc;
            m_LocalVersion = ddi.clsDataItemVersion.GetLocalVersionInfo(updatemanager.SOLRIREL, m_DownloadItem.InstallItem.Version);

            // Must run after m_UpdateManager and m_DownloadItem are set, since it reads both.
            this.InitializeLocalInstallItem();
        }

        /// <summary>
        /// Does nothing once a local install item exists, so a second call keeps the state already
        /// loaded. The file name is the local file id plus ".pwupd", combined with the manager's
        /// LocalCachePath.
        /// </summary>
        public void InitializeLocalInstallItem()
        {
            if (m_LocalInstallItem == null)
            {

                #region Save Random File name to server.pwupd
                // A new GUID is the local file id; the server file is saved at once so later runs
                // find the same local files.
                if (m_DownloadItem.LocalFileId == null)
                {
                    m_DownloadItem.LocalFileId = System.Guid.NewGuid().ToString();
                    m_UpdateManager.SaveServerFile();
                }
                #endregion

                // local 
                string localfilename = Path.Combine(m_UpdateManager.LocalCachePath, m_DownloadItem.LocalFileId + ".pwupd");

                // Stays null if the file is missing or cannot be read; the branch below then
                // builds a new one.
                dff.clsDataFileLocalInstallItem localinstall = null;

                if (File.Exists(localfilename))
                {
                    try
                    {
                        localinstall = dff.clsDataFileBase.FactoryLoadFromFile<dff.clsDataFileLocalInstallItem>(localfilename, null, false);
                        m_LocalInstallItem = localinstall.GetItem<ddi.clsDataItemLocalInstallItem>(true);

                        // A download cannot still be running when loaded from disk, so a stored
                        // Loading state is reset to NotLoaded.
                        if (m_LocalInstallItem.State == QuaneVelEnumUpdateInfoDownloadState.Loading)
                        {
                            m_LocalInstallItem.State = QuaneVelEnumUpdateInfoDownloadState.NotLoaded;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that cannot be read is ignored and a new local install item is
                        // created below.
                        PWDebug.ShowException(ex);
                    }
                }
                // Reached when no file existed or loading threw before m_LocalInstallItem was set.
                // The new item takes the download item's id and caption and is written out at
                // once, so the next run loads it instead of creating it again.
                if (m_LocalInstallItem == null)
                {
                    localinstall = new dff.clsDataFileLocalInstallItem();
                    localinstall.Filename = m_DownloadItem.LocalFileId + ".pwupd";
                    m_LocalInstallItem = localinstall.GetItem<ddi.clsDataItemLocalInstallItem>(true);
                    m_LocalInstallItem.Id = m_DownloadItem.LocalFileId;
                    m_LocalInstallItem.Caption = m_DownloadItem.Caption;
                    localinstall.SaveDataToFile(true, null);
                }
            }
        }
        #endregion

        #region Member Methods

        /// <summary>
        /// Raises the package event and then informs the manager; may be called from the download
        /// thread.
        /// </summary>
        internal void TriggerStateProgressChange()
        {
            // Copied to a local first, so a handler removed on another thread between the null
            // check and the call cannot leave a null delegate to invoke.
            var sp = m_StateProgressChanged;

            if (sp != null)
            {
                QuaneVelEventBaseArgs e = new QuaneVelEventBaseArgs();

                sp(this, e);
            }
            // The manager is told even when no one has subscribed to this package.
            m_UpdateManager.TriggerStateProgressChange(this);
        }
        #endregion

        #region Properties

        internal ddi.clsDataItemDownloadItem DownloadItem
        {
            get { return m_DownloadItem; }
        }

        internal ddi.clsDataItemLocalInstallItem LocalInstallItem
        {
            get { return m_LocalInstallItem; }
        }


        public ReadOnlyCollection<IQuaneVelUpdatePackage> Collection
        {
            get { return null; }
        }

        /// <summary>The download progress of the information object</summary>
        public float DownloadProgress
        {
            get
            {
                // Like Error, ErrorDate and DownloadState, this falls back to a default (0, empty
                // text, null, NotLoaded) while no local install item exists.
                float res = 0;
                if (m_LocalInstallItem != null)
                    res = m_LocalInstallItem.Progress;
                return res;
            }
        }
        /// <summary>The last localized error text</summary>
        public string Error
        {
            get
            {
                string e = "";
                if (m_LocalInstallItem != null)
                    e = m_LocalInstallItem.Error;

                return e;
            }
        }
        /// <summary>The local error date</summary>
        public DateTime? ErrorDate
        {
            get
            {
                DateTime? d = null;
                if (m_LocalInstallItem != null)
                    d = m_LocalInstallItem.ErrorDate;
                return d;
            }
        }
        /// <summary>The local State of the information object</summary>
        public QuaneVelEnumUpdateInfoDownloadState DownloadState
        {
            get
            {
                QuaneVelEnumUpdateInfoDownloadState state = QuaneVelEnumUpdateInfoDownloadState.NotLoaded;
                if (m_LocalInstallItem != null)
                    state = m_LocalInstallItem.State;
                return state;
            }
        }
        /// <summary>Install built date</summary>
        public DateTime? InstallVersionDate
        {
            get
            {
                // Reads through InstallItem and its Version without null checks, so the download
                // item must carry both.
                return m_DownloadItem.InstallItem.Version.Date;
            }
        }
        /// <summary>Install version information</summary>
        public string InstallVersion
        {
            get
            {
                return m_DownloadItem.InstallItem.Version.Version;
            }
        }
        /// <summary>Install State</summary>
        public QuaneVelEnumUpdateInfoInstallState InstallState
        {
            get
            {
                // Shares m_LockObject with the event accessors, so two threads reading this at the
                // same time compute the state only once.
                lock (m_LockObject)
                {
                    // The install state is computed once and cached for the life of this object.
                    if (!this.m_InstallState.HasValue)
                    {
                        // Once cached, this value is returned from then on, so later changes to
                        // the update check item are not reflected.
                        m_InstallState = ddi.clsDataItemUpdateCheck.GetInstallState(m_DownloadItem.InstallItem.GetItem<ddi.clsDataItemUpdateCheck>(true));
                    }
                }
                return this.m_InstallState.Value;

            }
        }
        /// <summary>Local version information</summary>
        public string LocalVersion
        {
            get
            {
                return m_LocalVersion;
            }
        }
        /// <summary>Item Name</summary>
        public string Name
        {
            get { return m_DownloadItem.InstallItem.Caption; }
        }
        /// <summary>Type Guid</summary>
        public string TypeId
        {
            get
            {
                // TypeId and UpdateInfoType both read the component item of the install item: its
                // Id and its Type.
                return m_DownloadItem.InstallItem.GetItem<ddi.clsDataItemComponent>(true).Id;
            }
        }
        /// <summary>Gets the updateinfotype for the current updateinfoitem</summary>
        public QuaneVelEnumUpdateInfoType UpdateInfoType
        {
            get
            {
                return m_DownloadItem.InstallItem.GetItem<ddi.clsDataItemComponent>(true).Type;
            }
        }
        /// <summary>Manager of information object</summary>
        public IQuaneVelUpdateManager2 UpdateManager
        {
            get { return m_UpdateManager; }
        }
        /// <summary>Vendor</summary>
        public string Vendor
        {
            get
            {
                return m_DownloadItem.InstallItem.Vendor;
            }
        }
        /// <summary>Version information description</summary>
        public string VersionDescription
        {
            get
            {
                // Walks the description item and then its text item; VersionLink below walks the
                // description item and then its file item and returns the Address.
                return m_DownloadItem.InstallItem.GetItem<ddi.clsDataItemDescription>(true).GetItem<ddi.clsDataItemText>(true).Text;
            }
        }

        /// <summary>Weblink to detail description</summary>
        public string VersionLink
        {
            get
            {
                return m_DownloadItem.InstallItem.GetItem<ddi.clsDataItemDescription>(true).GetItem<ddi.clsDataItemFile>(true).Address;
            }
        }
        #endregion

        #region Events and Eventhandling
        /// <summary>
        /// Explicit interface implementation: subscribers reach it only through
        /// IQuaneVelUpdatePackage, and TriggerStateProgressChange raises it through the backing
        /// field.
        /// </summary>
        event EventHandler<QuaneVelEventBaseArgs> IQuaneVelUpdatePackage.StateProgressChanged
        {
            add
            {
                // The lock keeps a concurrent add and remove from losing a subscription, since +=
                // on a delegate field reads and then writes.
                lock (m_LockObject)
                    m_StateProgressChanged += value;
            }
            remove
            {
                lock (m_LockObject)
                    m_StateProgressChanged -= value;
            }
        }

        #endregion
    }
}
