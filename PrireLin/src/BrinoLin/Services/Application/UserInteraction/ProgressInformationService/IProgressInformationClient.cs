using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.UserInteraction.ProgressInformationService
{
    /// <summary>
    /// Client side of the progress information service.
    /// </summary>
    public interface IProgressInformationClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IProgressInformationServer.CreateProgressRequest"/>.
        /// </summary>
        void CreateProgressResponse(int requestId, CoDIAException result, ProgressInformationHandle handle);

        /// <summary>
        /// Answer to <see cref="IProgressInformationServer.UpdateProgressRequest"/>.
        /// </summary>
        void UpdateProgressResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IProgressInformationServer.CloseProgressRequest"/>.
        /// </summary>
        void CloseProgressResponse(int requestId, CoDIAException result);
    }
}
