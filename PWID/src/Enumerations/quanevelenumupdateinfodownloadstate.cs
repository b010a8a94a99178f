/*
 * Download states of an update item, numbered 0 to 3, with several aliases for each.
 */
namespace PWID.Enumerations
{
    public enum QuaneVelEnumUpdateInfoDownloadState
    {
        ID_NOT_DOWNLOADED,
        ID_DOWNLOADING,
        ID_PAUSED,
        ID_AVAILABLE,

        // The same values under the names the callers use.
        NOT_AVAILABLE = ID_NOT_DOWNLOADED,
        NotAvailable = ID_NOT_DOWNLOADED,
        NotLoaded = ID_NOT_DOWNLOADED,
        DOWNLOADING = ID_DOWNLOADING,
        Loading = ID_DOWNLOADING,
        PAUSED = ID_PAUSED,
        PauseLoading = ID_PAUSED,
        /// <summary>
        /// DOWNLOADED, Downloaded, DownloadComplete, Loaded and Available all equal ID_AVAILABLE,
        /// so they cannot be told apart at run time.
        /// </summary>
        DOWNLOADED = ID_AVAILABLE,
        Downloaded = ID_AVAILABLE,
        DownloadComplete = ID_AVAILABLE,
        Loaded = ID_AVAILABLE,
        Available = ID_AVAILABLE
    }
}
