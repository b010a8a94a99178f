/*
 * Receives the result of an incoming call and passes it on to the waiting coroutine sequence.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService
{
    public class DirectExecutionClient : ServiceBase, IDirectExecutionClient
    {
        public void ExecuteIncomingCallResponse(int requestId, BrinoLinException result, string functionResult)
        {
            LogTrace.Method.Enter(this, "ExecuteDirectResponse", requestId, result, functionResult);
            DirectExecutionClientData.ExecuteIncomingCallResponse asyncResponse;
            asyncResponse = new DirectExecutionClientData.ExecuteIncomingCallResponse(requestId, result, functionResult);
            // The same requestId goes to CoRoutine.ContinueSequence with the wrapped result and
            // function result string, which ties this response to the sequence for that request.
            CoRoutine.ContinueSequence(requestId, asyncResponse);
        }
    }
}
