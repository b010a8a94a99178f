namespace BrinoLin.Services.Implementation.Clients.Application.Communication.UploadDownloadService
{
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Application.Communication.UploadDownloadService;
    using BrinoLin.Services.Implementation.Clients;

    /// <summary>
    /// The responses of the upload/download service as they are handed to the waiting sequence.
    /// </summary>
    public static class UploadDownloadClientData
    {
        #region Responses

        /// <summary>
        /// Parameters of <see cref="IUploadDownloadClient.StartUploadResponse"/>.
        /// </summary>
        public sealed class StartUploadResponse : ServiceClientBaseData
        {
            /// <summary>
            /// The handle of the started upload.
            /// </summary>
            public readonly UploadDownloadHandle Handle;

            public StartUploadResponse(int requestId, CoDIAException result, UploadDownloadHandle handle) : base(requestId, result)
            {
                Handle = handle;
            }
        }

        /// <summary>
        /// Parameters of <see cref="IUploadDownloadClient.StartDownloadResponse"/>.
        /// </summary>
        public sealed class StartDownloadResponse : ServiceClientBaseData
        {
            /// <summary>
            /// The handle of the started download.
            /// </summary>
            public readonly UploadDownloadHandle Handle;

            public StartDownloadResponse(int requestId, CoDIAException result, UploadDownloadHandle handle) : base(requestId, result)
            {
                Handle = handle;
            }
        }

        /// <summary>
        /// Parameters of <see cref="IUploadDownloadClient.CancelResponse"/>.
        /// </summary>
        public sealed class CancelResponse : ServiceClientBaseData
        {
            /// <summary>
            /// The handle of the cancelled transfer.
            /// </summary>
            public readonly UploadDownloadHandle Handle;

            public CancelResponse(int requestId, CoDIAException result, UploadDownloadHandle handle) : base(requestId, result)
            {
                Handle = handle;
            }
        }

        #endregion // Responses

        #region Notifications

        /// <summary>
        /// Parameters of the upload-finished notification of <see cref="IUploadDownloadClient"/>,
        /// as handed to the sequence that waits for the upload with this handle.
        /// </summary>
        public sealed class UploadFinishedNotification : ServiceClientBaseData
        {
            public readonly UploadDownloadHandle Handle;

            public UploadFinishedNotification(CoDIAException result, UploadDownloadHandle handle) : base(0, result)
            {
                Handle = handle;
            }
        }

        /// <summary>
        /// Parameters of the download-finished notification of <see cref="IUploadDownloadClient"/>.
        /// </summary>
        public sealed class DownloadFinishedNotification : ServiceClientBaseData
        {
            public readonly UploadDownloadHandle Handle;

            public DownloadFinishedNotification(CoDIAException result, UploadDownloadHandle handle) : base(0, result)
            {
                Handle = handle;
            }
        }

        #endregion // Notifications
    }
}
