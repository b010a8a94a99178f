using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Infrastructure.ApplicationService;

namespace BrinoLin.Services.Infrastructure.Base.ModuleInitializationService
{
    /// <summary>
    /// Client side of the module initialization service.
    /// </summary>
    public interface IModuleInitializationClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.InitializeModuleRequest"/> with the client
        /// through which the module receives the answers of the application server.
        /// </summary>
        void InitializeModuleResponse(int requestId, CoDIAException result, IApplicationClient applicationServiceClient);

        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.InitializeRequest"/>.
        /// </summary>
        void InitializeResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.ActivateRequest"/>.
        /// </summary>
        void ActivateResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.DeactivateRequest"/>.
        /// </summary>
        void DeactivateResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.StopRequest"/>.
        /// </summary>
        void StopResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.ReleasePortsRequest"/>.
        /// </summary>
        void ReleasePortsResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IModuleInitializationServer.ReleaseRequest"/>.
        /// </summary>
        void ReleaseResponse(int requestId, CoDIAException result);
    }
}
