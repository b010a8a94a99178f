namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;

    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Implementation;

    /// <summary>
    /// The function execution service provides methods and functionality for initiating execution of
    /// isolated procedures.
    /// </summary>
    public class FunctionExecutionMultiClientWrapper : ServiceBase, IFunctionExecutionServer
    {
        /// <summary>
        /// All calls from this wrapper give the server this one client, so every reply comes back
        /// to it, whichever caller started the request.
        /// </summary>
        private BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient _client;
        private IFunctionExecutionMultiClientServer _server;

        /// <summary>
        /// Each request is tagged with this domain, which lets a server shared by several clients
        /// keep their sequences apart.
        /// </summary>
        private string _sequenceDomain;

        /// <summary>
        /// The arguments are stored without checks; a null server first fails on the first request.
        /// </summary>
        public FunctionExecutionMultiClientWrapper( string sequenceDomain, IFunctionExecutionClient client, IFunctionExecutionMultiClientServer server )
        {
            _server = server;
            _sequenceDomain = sequenceDomain;
            _client = client;
        }

        #region FunctionExecutionService implementation
        /// <summary>
        /// Requests the cancellation of a request to invoke a function.
        /// </summary>
        /// <param name="requestId">
        /// The request id of the previous request to be cancelled
        /// </param>
        /// <param name="functionHandle">
        /// The function handle of the function instance that will be cancelled if running</param>
        public void CancelRequest( int requestId, FunctionInstanceHandle functionHandle )
        {
            // A new SequenceContext is built on every call, so no context state is carried from
            // one request to the next.
            _server.Sequence_CancelRequest(new SequenceContext(_sequenceDomain), _client, requestId, functionHandle);
        }

        /// <summary>
        /// Invokes a function locally to the core CoDIA functional unit.
        /// </summary>
        /// <param name="requestId">The request id for traceability and synchronization</param>
        /// <param name="functionIdentifier">The identifier of the function being invoked</param>
        /// <param name="parameters">The parameter set that will be read and used by the function being invoked</param>
        public void InvokeFunctionRequest( int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters )
        {
            // The reply comes back asynchronously through the client's InvokeFunctionResponse;
            // this call does not wait for it.
            _server.Sequence_InvokeFunctionRequest(new SequenceContext(_sequenceDomain), _client, requestId, functionIdentifier, parameters);
        }

        #endregion // FunctionExecutionService
    }
}
