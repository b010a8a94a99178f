using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.Communication.UploadDownloadService
{
    /// <summary>
    /// Client side of the upload/download service.
    /// </summary>
    public interface IUploadDownloadClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IUploadDownloadServer.StartUploadRequest(int)"/>; the handle names the running upload.
        /// </summary>
        void StartUploadResponse(int requestId, CoDIAException result, UploadDownloadHandle handle);

        /// <summary>
        /// Answer to <see cref="IUploadDownloadServer.StartDownloadRequest(int)"/>; the handle names the running download.
        /// </summary>
        void StartDownloadResponse(int requestId, CoDIAException result, UploadDownloadHandle handle);

        /// <summary>
        /// Answer to <see cref="IUploadDownloadServer.CancelRequest"/>.
        /// </summary>
        void CancelResponse(int requestId, CoDIAException result, UploadDownloadHandle handle);

        /// <summary>
        /// Sent when an upload has ended.
        /// </summary>
        void UploadFinishedNotification(CoDIAException error, UploadDownloadHandle handle);

        /// <summary>
        /// Sent when a download has ended.
        /// </summary>
        void DownloadFinishedNotification(CoDIAException error, UploadDownloadHandle handle);

        /// <summary>
        /// Progress of a running upload or download in percent.
        /// </summary>
        void ProgressNotification(UploadDownloadHandle handle, uint percent);
    }
}
