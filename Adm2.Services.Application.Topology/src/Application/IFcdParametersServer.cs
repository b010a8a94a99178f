using BrinoLin.Services.AbstractService;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// Reads and writes the private parameters of a topology component (an ADM below the interface
    /// unit). Answered on <see cref="IFcdParametersClient"/>.
    /// </summary>
    public interface IFcdParametersServer : IAbstractServer
    {
        void GetPrivateParametersRequest(int requestId);
        void SetPrivateParametersRequest(int requestId, FcdDtmParameters parameters);
    }
}
