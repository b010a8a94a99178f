using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// The answers of <see cref="IFcdParametersServer"/>. responseCode is the component's own
    /// verdict on the parameters it was given.
    /// </summary>
    public interface IFcdParametersClient : IAbstractClient
    {
        void GetPrivateParametersResponse(int requestId, CoDIAException result, FcdDtmParameters parameters);
        void SetPrivateParametersResponse(int requestId, CoDIAException result, CoDIAException responseCode);
    }
}
