using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation;
using Adm2.Services.Application.Topology;

namespace Adm2.Services.Implementation.Application.Topology
{
    /// <summary>
    /// Client side of the parameters service: each answer resumes the sequence that waits on its
    /// request id with the matching response object.
    /// </summary>
    public class FcdParametersClient : StimulusServiceBase, IFcdParametersClient
    {
        public void GetPrivateParametersResponse(int requestId, CoDIAException result, FcdDtmParameters parameters)
        {
            CoRoutine.ContinueSequence(requestId, new FcdParametersClientData.GetPrivateParametersResponse(requestId, result, parameters));
            StimulusFinished();
        }

        public void SetPrivateParametersResponse(int requestId, CoDIAException result, CoDIAException responseCode)
        {
            CoRoutine.ContinueSequence(requestId, new FcdParametersClientData.SetPrivateParametersResponse(requestId, result, responseCode));
            StimulusFinished();
        }
    }
}
