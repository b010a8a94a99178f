using BrinoLin.BasicDataTypes;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.UserInteraction.ProgressInformationService
{
    /// <summary>
    /// Server side of the progress information service: shows the progress of a named activity.
    /// </summary>
    public interface IProgressInformationServer : IAbstractServer
    {
        /// <summary>
        /// Creates a progress display; answered by <see cref="IProgressInformationClient.CreateProgressResponse"/> with its handle.
        /// </summary>
        void CreateProgressRequest(int requestId, LocalizedStringValue name);

        /// <summary>
        /// Sets the progress in percent; answered by <see cref="IProgressInformationClient.UpdateProgressResponse"/>.
        /// </summary>
        void UpdateProgressRequest(int requestId, ProgressInformationHandle handle, uint percent);

        /// <summary>
        /// Removes the progress display; answered by <see cref="IProgressInformationClient.CloseProgressResponse"/>.
        /// </summary>
        void CloseProgressRequest(int requestId, ProgressInformationHandle handle);
    }
}
