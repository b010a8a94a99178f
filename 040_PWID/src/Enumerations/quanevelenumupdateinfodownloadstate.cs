namespace PWID.Enumerations
{
    /// <summary>
    /// Progress of an update download.
    /// </summary>
    public enum QuaneVelEnumUpdateInfoDownloadState
    {
        ID_NOT_DOWNLOADED,
        ID_DOWNLOADING,
        ID_PAUSED,
        ID_AVAILABLE,
    }
}
