using System.Collections;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;

namespace BrinoLin.Services.Infrastructure.Base.ModuleInitializationService
{
    /// <summary>
    /// Drives the life cycle of a module: initialize, activate, deactivate, stop, release.
    /// Answers go to <see cref="IModuleInitializationClient"/> under the request id.
    /// </summary>
    public interface IModuleInitializationServer : IAbstractServer
    {
        /// <summary>
        /// Hands the module its name, configuration, application server and resources; answered by
        /// <see cref="IModuleInitializationClient.InitializeModuleResponse"/>.
        /// </summary>
        void InitializeModuleRequest(int requestId, IModuleInitializationClient client, IApplicationServer applicationServer,
            string moduleName, string applicationId, string applicationInstanceId, IDictionary moduleConfig,
            IResourceManager resourceManagerInstance);

        /// <summary>
        /// Initializes the module; answered by <see cref="IModuleInitializationClient.InitializeResponse"/>.
        /// </summary>
        void InitializeRequest(int requestId);

        /// <summary>
        /// Activates the module; answered by <see cref="IModuleInitializationClient.ActivateResponse"/>.
        /// </summary>
        void ActivateRequest(int requestId);

        /// <summary>
        /// Deactivates the module; answered by <see cref="IModuleInitializationClient.DeactivateResponse"/>.
        /// </summary>
        void DeactivateRequest(int requestId);

        /// <summary>
        /// Stops the module; answered by <see cref="IModuleInitializationClient.StopResponse"/>.
        /// </summary>
        void StopRequest(int requestId);

        /// <summary>
        /// Releases the ports of the module; answered by <see cref="IModuleInitializationClient.ReleasePortsResponse"/>.
        /// </summary>
        void ReleasePortsRequest(int requestId);

        /// <summary>
        /// Releases the module; answered by <see cref="IModuleInitializationClient.ReleaseResponse"/>.
        /// </summary>
        void ReleaseRequest(int requestId);
    }
}
