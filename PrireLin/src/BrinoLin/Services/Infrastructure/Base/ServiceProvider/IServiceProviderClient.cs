using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.ServiceProvider
{
    /// <summary>
    /// Client side of the service provider.
    /// </summary>
    public interface IServiceProviderClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IServiceProviderServer.OpenPortRequest(int, string, string)"/>.
        /// </summary>
        void OpenPortResponse(int requestId, CoDIAException result, int portId);

        /// <summary>
        /// Answer to <see cref="IServiceProviderServer.ClosePortRequest"/>.
        /// </summary>
        void ClosePortResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IServiceProviderServer.GetServiceRequest"/> with the server of the service.
        /// </summary>
        void GetServiceResponse(int requestId, CoDIAException result, IAbstractServer serviceServer);

        /// <summary>
        /// Answer to <see cref="IServiceProviderServer.ReleaseServiceRequest"/>.
        /// </summary>
        void ReleaseServiceResponse(int requestId, CoDIAException result);
    }
}
