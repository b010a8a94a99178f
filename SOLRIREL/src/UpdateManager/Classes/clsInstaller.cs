/*
 * Launches the separate installer program for a downloaded update package and records any failure
 * on the package's local install item.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ddi = SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using dff = SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Exceptions;
using IxmeLix5;


namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>Starts the external update installer for a downloaded update package.</summary>
    internal class clsInstaller : clsBase
    {
        #region Member Variables Properties

        private ddi.clsDataItemDownloadItem m_DownloadItem = null;
        private clsUpdatePackage m_InfoItem = null;

        private ddi.clsDataItemLocalInstallItem m_LocalInstallItem = null;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Caches the download item and local install item from the package; the cache folder is
        /// read from its update manager at each start.
        /// </summary>
        public clsInstaller(clsUpdatePackage infoitem)
        {
            m_InfoItem = infoitem;
            m_DownloadItem = infoitem.DownloadItem;
            m_LocalInstallItem = infoitem.LocalInstallItem;
        }
        #endregion

        #region Member Methods

        /// <summary>
        /// Checks that the installer program next to the running executable and the downloaded file
        /// in the cache both exist, then starts the installer with the path of the item's .pwupd
        /// description file, which is not checked here. Any failure is stored as the item's error,
        /// saved and reported through the update manager; with throwexception true it is rethrown
        /// with its original stack.
        /// </summary>
        public void Start(bool throwexception)
        {
            try
            {
                // Get local file name
                string localfile = Path.Combine(((clsPWUpdateManager)m_InfoItem.UpdateManager).LocalCachePath, m_LocalInstallItem.LocalFile);

                string exename = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "PWUpdateInstaller.Exe");

                if (!File.Exists(exename))
                    throw new QuaneVelException("File <" + exename + "> not found.");

                if (!File.Exists(localfile))
                    throw new QuaneVelException("File <" + localfile + "> not found.");

                General.clsProcessTools.Execute(exename,
                    "/UPDATEDESCRIPTION \"" + Path.Combine(((clsPWUpdateManager)m_InfoItem.UpdateManager).LocalCachePath, m_LocalInstallItem.Id + ".pwupd") + "\"",
                    null, false, false, false);
            }
            catch (Exception ex)
            {
                m_LocalInstallItem.Error = ex.Message;
                m_LocalInstallItem.SaveChanges();
                ((clsPWUpdateManager)m_InfoItem.UpdateManager).TriggerStateProgressChange(m_InfoItem);
                if (throwexception)
                    throw;
            }
        }

        #endregion

        #region Properties
        #endregion

        #region Events and Eventhandling
        #endregion

        #region Threading about Members/Properties/Methods
        #endregion
    }
}
