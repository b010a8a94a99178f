using PWID.EventArgs;
using PWID.Enumerations;
using System;
using System.Collections.ObjectModel;
namespace PWID.Interfaces
{
    /// <summary>
    /// Interface for QuaneVel update information
    /// </summary>
    [Obsolete("No longer supported in QuaneVel 6.2", false)]
    public interface IQuaneVelUpdateInfo :  IQuaneVelDescriptor
    {
        # region Properties
        /// <summary>
        /// Type of update information (FDTDTM, FDTCommuncation..)
        /// </summary>
        QuaneVelEnumUpdateInfoType UpdateInfoType { get; }

        /// <summary>
        /// Name of package
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Vendor of package
        /// </summary>
        String Vendor { get; }

        /// <summary>
        /// Identification of package
        /// </summary>
        String TypeId { get; }

        /// <summary>
        /// current package installation state 
        /// </summary>
        QuaneVelEnumUpdateInfoInstallState InstallState { get; }

        /// <summary>
        /// Date of installed version
        /// </summary>
        DateTime? InstallVersionDate { get; }

        /// <summary>
        /// Installed version (could be different from LocalVersion)
        /// </summary>
        string InstallVersion { get; }

        /// <summary>
        /// Local available package version (e.g. local extracted)
        /// </summary>
        string LocalVersion { get; }

        /// <summary>
        /// Textual description of the package
        /// </summary>
        string VersionDescription { get; }

        /// <summary>
        /// internet link for new version
        /// </summary>
        string VersionLink { get; }

        /// <summary>
        /// Current download state of the package
        /// </summary>
        QuaneVelEnumUpdateInfoDownloadState DownloadState { get; }

        /// <summary>
        /// Download error if DownloadState is Error
        /// an empty string means no error
        /// </summary>
        string Error { get; }

        /// <summary>
        /// Date of last error
        /// </summary>
        DateTime? ErrorDate { get; }

        /// <summary>
        /// Progress of the package download in value range 
        /// 0% (if DownloadState does not State.Downloading)
        /// 0..100% (if DownloadState is Download)
        /// </summary>
        Single DownloadProgress { get; }

        /// <summary>
        /// Collection of subitems
        /// </summary>
        ReadOnlyCollection<IQuaneVelUpdateInfo> Collection { get; }

        # endregion Properties
        # region Events

        /// <summary>
        /// Raised when the state or progress of this package changes.
        /// </summary>
        event EventHandler<QuaneVelEventBaseArgs> StateProgressChanged;
        #endregion Events
    }
}
