namespace BrinoLin.Services.Application.Communication.UploadDownloadService
{
    /// <summary>
    /// Service for uploading and downloading of data on all communication levels.
    /// Simplifies implementation on communication.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    public class NamespaceDoc
    {
    }
}
