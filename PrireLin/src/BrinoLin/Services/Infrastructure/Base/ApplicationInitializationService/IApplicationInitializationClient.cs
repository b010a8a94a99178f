using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService
{
    /// <summary>
    /// Client side of the application initialization service.
    /// </summary>
    public interface IApplicationInitializationClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IApplicationInitializationServer.GetControlFactoryRequest"/>.
        /// </summary>
        void GetControlFactoryResponse(int requestId, CoDIAException result, IControlFactory factory);

        /// <summary>
        /// Answer to <see cref="IApplicationInitializationServer.InitializeRequest"/>.
        /// </summary>
        void InitializeResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IApplicationInitializationServer.InitializeApplicationRequest"/>.
        /// </summary>
        void InitializeApplicationResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IApplicationInitializationServer.ReleaseApplicationRequest"/>.
        /// </summary>
        void ReleaseApplicationResponse(int requestId, CoDIAException result);
    }
}
