namespace PWID.Interfaces
{
    using Classes;
    using Enumerations;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;


    /// <summary>
    /// Interface for Update Manager
    /// </summary>
    public interface IQuaneVelUpdateManager2 : IQuaneVelUpdateManager, IQuaneVelDescriptor
    {
        /// <summary>
        /// Gets the update package list.
        /// </summary>
        ReadOnlyCollection<IQuaneVelUpdatePackage> UpdatePackageList { get; }

        /// <summary>
        /// Discards the download of the package.
        /// </summary>
        IAsyncResult BeginDiscardPackageDownload(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state);

        /// <summary>
        /// Installs the package.
        /// </summary>
        IAsyncResult BeginInstall(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state);

        /// <summary>
        /// Pauses the downloads.
        /// </summary>
        IAsyncResult BeginPauseDownload(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state);

        /// <summary>
        /// Starts the resume downloads.
        /// </summary>
        IAsyncResult BeginStartResumeDownload(IQuaneVelUpdatePackage package, AsyncCallback callback, Object state);

        /// <summary>
        /// Installs the package.
        /// </summary>
        IAsyncResult BeginInstall(IQuaneVelUpdatePackage package, bool verbose, AsyncCallback callback, Object state);

        /// <summary>
        /// Gets the last server exception
        /// </summary>
        /// <value>
        /// The last server exception
        /// </value>
        Exception ServerError { get; }

        /// <summary>
        /// Gets the server error date.
        /// </summary>
        /// <value>
        /// The server error date.
        /// </value>
        DateTime? ServerErrorDate { get; }

        /// <summary>
        /// Gets the error list.
        /// </summary>
        /// <value>
        /// The error list.
        /// </value>
        IList<QuaneVelUpdateManagerError> ErrorList { get; }

        /// <summary>
        /// Starts the cyclic refresh with the APM Begin/End pattern. The interval is passed through
        /// as given, and no unit or valid range is stated here. The value from LastUpdateSpan is in
        /// milliseconds, so callers that want the refresh and that span measured alike should
        /// assume milliseconds. Every IAsyncResult returned here should be passed to
        /// EndStartCyclicRefresh exactly once.
        /// </summary>
        IAsyncResult BeginStartCyclicRefresh(int interval, AsyncCallback callback, Object state);
        /// <summary>
        /// Ends a call started by BeginStartCyclicRefresh. Under the usual APM contract this is
        /// where an error from the asynchronous start is raised, so skipping this call can hide a
        /// failed start.
        /// </summary>
        void      EndStartCyclicRefresh(IAsyncResult asyncResult);

        /// <summary>
        /// Stops the cyclic refresh and takes no package or interval, so it applies to the whole
        /// manager. It pairs with EndStopCyclicRefresh the same way the start pair does.
        /// </summary>
        IAsyncResult BeginStopCyclicRefresh(AsyncCallback callback, Object state);
        /// <summary>
        /// Ends a call started by BeginStopCyclicRefresh. It returns nothing, so success can only
        /// be seen by the lack of an exception or through ServerError and ErrorList.
        /// </summary>
        void      EndStopCyclicRefresh(IAsyncResult asyncResult);

        /// <summary>
        /// The last refresh was at time span in ms.
        /// </summary>
        double LastUpdateSpan { get; }
    }




    /// <summary>
    /// Interface for update package
    /// </summary>
    public interface IQuaneVelUpdatePackage : IQuaneVelDescriptor
    {
        /// <summary>
        /// Gets the type of the update information.
        /// </summary>
        /// <value>
        /// The type of the update information.
        /// </value>
        QuaneVelEnumUpdateInfoType UpdateInfoType { get; }


        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }


        /// <summary>
        /// Gets the vendor.
        /// </summary>
        /// <value>
        /// The vendor.
        /// </value>
        string Vendor { get; }


        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <value>
        /// The type identifier.
        /// </value>
        string TypeId { get; }


        /// <summary>
        /// Gets the state of the install.
        /// </summary>
        /// <value>
        /// The state of the install.
        /// </value>
        QuaneVelEnumUpdateInfoInstallState InstallState { get; }


        /// <summary>
        /// Gets the install version date.
        /// </summary>
        /// <value>
        /// The install version date.
        /// </value>
        DateTime? InstallVersionDate { get; }


        /// <summary>
        /// Gets the install version.
        /// </summary>
        /// <value>
        /// The install version.
        /// </value>
        string InstallVersion { get; }


        /// <summary>
        /// Gets the local version.
        /// </summary>
        /// <value>
        /// The local version.
        /// </value>
        string LocalVersion { get; }


        /// <summary>
        /// Gets the version description.
        /// </summary>
        /// <value>
        /// The version description.
        /// </value>
        string VersionDescription { get; }


        /// <summary>
        /// Gets the version link.
        /// </summary>
        /// <value>
        /// The version link.
        /// </value>
        string VersionLink { get; }


        /// <summary>
        /// Gets the state of the download.
        /// </summary>
        /// <value>
        /// The state of the download.
        /// </value>
        QuaneVelEnumUpdateInfoDownloadState DownloadState { get; }


        /// <summary>
        /// Gets the download error.
        /// </summary>
        /// <value>
        /// The download error.
        /// </value>
        string Error { get; }


        /// <summary>
        /// Gets the error date.
        /// </summary>
        /// <value>
        /// The error date.
        /// </value>
        DateTime? ErrorDate { get; }

   
        /// <summary>
        /// Gets the download progress.
        /// </summary>
        /// <value>
        /// The progress [%].
        /// </value>
        float DownloadProgress { get; }

        /// <summary>
        /// Occurs when [state progress changed].
        /// </summary>
        event EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> StateProgressChanged;

        /// <summary>
        /// Gets the update manager.
        /// </summary>
        /// <value>
        /// The update manager.
        /// </value>
        IQuaneVelUpdateManager2 UpdateManager { get; }
    }
}
