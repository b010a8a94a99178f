/*
 * Forwards create, update and close progress requests unchanged to a wrapped progress information
 * server, keeping no state beyond that reference.
 */
namespace PrireLin.Services.Implementation.Application.UserInteraction.ProgressInformationService
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
    using BrinoLin.Services.Implementation;

    /// <summary>
    /// Forwards the progress information server calls to the wrapped implementation.
    /// </summary>
    public class ProgressInformationServiceWrapper : ServiceBase, IProgressInformationServer
    {
        private IProgressInformationServer _implementation;

        /// <summary>
        /// The implementation is not checked for null and, unlike the data synchronization wrapper,
        /// is not disposed here.
        /// </summary>
        public ProgressInformationServiceWrapper(IProgressInformationServer implementation)
        {
            _implementation = implementation;
        }

        #region IProgressInformationServerFunctions Members
        public void CreateProgressRequest(int requestId, LocalizedStringValue name)
        {
            _implementation.CreateProgressRequest(requestId, name);
        }

        /// <summary>
        /// The percent value is passed through unvalidated, so values above 100 reach the wrapped
        /// server as they are.
        /// </summary>
        public void UpdateProgressRequest(int requestId, ProgressInformationHandle handle, uint percent)
        {
           _implementation.UpdateProgressRequest(requestId, handle, percent);
        }

        public void CloseProgressRequest(int requestId, ProgressInformationHandle handle)
        {
            _implementation.CloseProgressRequest(requestId, handle);
        }
        #endregion
    }
}
