/*
 * Declares the callbacks through which the topology server's answers reach a client; each one
 * carries the request id and a result exception.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// The answers of <see cref="IFcdTopologyServer"/>.
    /// </summary>
    public interface IFcdTopologyClient : IAbstractClient
    {
        void PrivateParametersChangedResponse(int requestId, CoDIAException result);
        void GetDeviceStatusResponse(int requestId, CoDIAException result, object deviceStatus);
    }
}
