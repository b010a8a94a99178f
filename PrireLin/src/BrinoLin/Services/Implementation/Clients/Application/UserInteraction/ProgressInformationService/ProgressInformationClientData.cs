namespace BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService
{
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;

    /// <summary>
    /// The responses of the progress information service as they are handed to the waiting sequence.
    /// </summary>
    public static class ProgressInformationClientData
    {
        #region Data structure for progress information service

        /// <summary>
        /// Parameters of <see cref="IProgressInformationClient.CreateProgressResponse"/>.
        /// </summary>
        public sealed class CreateProgressResponse : ServiceClientBaseData
        {
            /// <summary>
            /// The handle of the created progress display.
            /// </summary>
            public readonly ProgressInformationHandle Handle;

            public CreateProgressResponse(int requestId, CoDIAException result, ProgressInformationHandle handle)
                : base(requestId, result)
            {
                Handle = handle;
            }
        }

        /// <summary>
        /// Parameters of <see cref="IProgressInformationClient.UpdateProgressResponse"/>.
        /// </summary>
        public sealed class UpdateProgressResponse : ServiceClientBaseData
        {
            public UpdateProgressResponse(int requestId, CoDIAException result)
                : base(requestId, result)
            {
            }
        }

        /// <summary>
        /// Parameters of <see cref="IProgressInformationClient.CloseProgressResponse"/>.
        /// </summary>
        public sealed class CloseProgressResponse : ServiceClientBaseData
        {
            public CloseProgressResponse(int requestId, CoDIAException result)
                : base(requestId, result)
            {
            }
        }

        #endregion
    }
}
