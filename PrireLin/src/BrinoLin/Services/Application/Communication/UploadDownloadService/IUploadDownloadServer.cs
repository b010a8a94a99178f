using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.Communication.UploadDownloadService
{
    /// <summary>
    /// Server side of the upload/download service: starts the upload of the device data into the
    /// application or the download of the application data into the device. Answers and
    /// notifications go to <see cref="IUploadDownloadClient"/>.
    /// </summary>
    public interface IUploadDownloadServer : IAbstractServer
    {
        /// <summary>
        /// Starts an upload; answered by <see cref="IUploadDownloadClient.StartUploadResponse"/>.
        /// </summary>
        void StartUploadRequest(int requestId);

        /// <summary>
        /// Starts an upload with parameters; answered by <see cref="IUploadDownloadClient.StartUploadResponse"/>.
        /// </summary>
        void StartUploadRequest(int requestId, UploadParameters parameters);

        /// <summary>
        /// Starts a download; answered by <see cref="IUploadDownloadClient.StartDownloadResponse"/>.
        /// </summary>
        void StartDownloadRequest(int requestId);

        /// <summary>
        /// Starts a download with parameters; answered by <see cref="IUploadDownloadClient.StartDownloadResponse"/>.
        /// </summary>
        void StartDownloadRequest(int requestId, DownloadParameters parameters);

        /// <summary>
        /// Cancels a running upload or download; answered by <see cref="IUploadDownloadClient.CancelResponse"/>.
        /// </summary>
        void CancelRequest(int requestId, UploadDownloadHandle handle);
    }
}
