/*
 * Drives a download dialog for one update package. The constructor subscribes to the update
 * manager's StateProgressChanged event, and Dispose removes that subscription. StartDownload
 * starts or resumes the download and closes the window with false if it cannot be started.
 * Progress events for this package update Progress. On the window's dispatcher, they close the
 * window with true once the package is available, or show the error text and then close with true
 * when it is not available and has an error.
 */
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.WPF.Windows;
using IxmeLix5;
using System;

namespace IxmeLix.WPF.Classes.ViewModel
{
    public class clsVMDownloadComponent : clsVMBase
    {
        private IQuaneVelUpdatePackage m_UpdatePackage;
        private float m_Progress;
        /// <summary>
        /// Kernel given by the caller; it is used only for its UserInterface when an error message
        /// is shown.
        /// </summary>
        private IQuaneVelKernel m_SOLRIREL;
        private IQuaneVelUpdateManager2 m_UpdateManager;
        private wpfDownloadComponent m_Window;

        public clsVMDownloadComponent(wpfDownloadComponent window, IQuaneVelKernel solrirel, IQuaneVelUpdateManager2 updatemanager, IQuaneVelUpdatePackage infoitem)
            : base()
        {
            this.m_Window = window;
            this.m_SOLRIREL = solrirel;
            this.m_UpdatePackage = infoitem;
            this.m_UpdateManager = updatemanager;
            // Dispose(true) must undo this subscription. Otherwise the manager keeps a reference
            // to this view model and keeps calling its handler.
            this.m_UpdateManager.StateProgressChanged += this.UpdateManager_StateProgressChanged;
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_UpdateManager.StateProgressChanged -= this.UpdateManager_StateProgressChanged;
            }

            return base.Dispose(disposing);
        }

        public string DownloadCaption
        {
            get
            {
                // Example: a package named "Driver" gives "Downloading <Driver>". With no package
                // the caption is just "Downloading".
                var tmpret = "Downloading";
                if (this.m_UpdatePackage != null)
                {
                    tmpret += " <" + this.m_UpdatePackage.Name + ">";
                }

                return tmpret;
            }
        }

        public float Progress
        {
            get { return this.m_Progress; }
            // Raises PropertyChanged on every set, even when the value does not change.
            private set
            {
                this.m_Progress = value;
                this.OnPropertyChanged(nameof(this.Progress));
            }
        }

        #region Methods

        /// <summary>
        /// Starts the download, then calls EndStartResumeDownload with the returned handle before
        /// deciding anything. A null handle, a false result or any exception closes the window with
        /// false. On success the window stays open, and the progress events close it later.
        /// </summary>
        public void StartDownload()
        {
            bool tmpcloseerror = false;
            try
            {
                var tmpstartasynccallback = this.m_UpdateManager.BeginStartResumeDownload(this.m_UpdatePackage, null, null);
                if (tmpstartasynccallback == null)
                {
                    tmpcloseerror = true;
                }
                else if (!this.m_UpdateManager.EndStartResumeDownload(tmpstartasynccallback))
                {
                    tmpcloseerror = true;
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
                tmpcloseerror = true;
            }

            if (tmpcloseerror)
            {
                this.m_Window.CloseWindow(false);
            }
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// The sender is compared by reference with this package, so events the shared manager
        /// raises for other packages are ignored.
        /// </summary>
        private void UpdateManager_StateProgressChanged(object sender, QuaneVelEventBaseArgs e)
        {
            if (this.m_UpdatePackage == sender)
            {
                this.Progress = this.m_UpdatePackage.DownloadProgress;
                if (this.m_UpdatePackage.DownloadState == QuaneVelEnumUpdateInfoDownloadState.Available)
                {
                    // BeginInvoke queues the close on the window's dispatcher instead of calling
                    // it from the event handler directly.
                    this.m_Window.Dispatcher.BeginInvoke(new Action<bool>(this.m_Window.CloseWindow), true);
                }
                else if (this.m_UpdatePackage.DownloadState == QuaneVelEnumUpdateInfoDownloadState.NotAvailable && !string.IsNullOrEmpty(this.m_UpdatePackage.Error))
                {
                    // A NotAvailable state with empty error text does not reach this branch and
                    // leaves the window open. The message box is shown before the close, both on
                    // the dispatcher.
                    System.Action tmpshowmessagebox = () =>
                    {
                        AsyncActionHelper.ShowMessageBox(this.m_SOLRIREL.UserInterface, this.m_UpdateManager, this.m_UpdatePackage.Error, this.m_Window.Title, PWID.Enumerations.QuaneVelEnumMessageTypes.Error);
                        this.m_Window.CloseWindow(true);
                    };

                    this.m_Window.Dispatcher.BeginInvoke(tmpshowmessagebox);
                }
            }
        }

        #endregion Events
    }
}
