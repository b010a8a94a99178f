/*
 * Holds the upload/download client and server for the parameter manager and passes both call
 * results and client notifications to the ParameterManagerConnector. The constructor attaches
 * three client event handlers that forward download finished, upload finished and progress
 * notifications as CallRuntimeInformation. Release detaches them and drops the server.
 * Sequence_WaitForResponse is a resumable coroutine run by CoRoutine.ExecuteSequence: it suspends
 * until the response is there, then forwards the execution result under the given call identifier.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Services.Application.Communication.UploadDownloadService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.UploadDownloadService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
    /// <summary>
    /// Class that provides the host required UploadDownloadService
    /// </summary>
    internal class UploadDownloadRequiredService
    {
        #region Fields
        private IUploadDownloadServer _ServiceServer;
        private readonly UploadDownloadClient _ServiceClient;
        private readonly ParameterManagerConnector _ParameterManagerConnector;
        #endregion

        #region Constructor
        public UploadDownloadRequiredService(ParameterManagerConnector connector)
        {
            DbC.RequireParameterNotNull(this, connector);
            _ServiceClient = new UploadDownloadClient();
            // The handlers are attached only here, so after Release the object forwards no
            // notifications even if Initialize is called again.
            _ServiceClient.UploadFinished += _ServiceClient_UploadFinished;
            _ServiceClient.Progress += _ServiceClient_Progress;
            _ServiceClient.DownloadFinished += _ServiceClient_DownloadFinished;
            _ParameterManagerConnector = connector;
        }
        #endregion

        #region Initialize / Release
        public void Initialize(IUploadDownloadServer server)
        {
            DbC.RequireParameterNotNull(this, server);
            // Only the server is set here; forwarding notifications does not depend on it.
            _ServiceServer = server;
        }

        public void Release()
        {
            _ServiceClient.UploadFinished -= _ServiceClient_UploadFinished;
            _ServiceClient.Progress -= _ServiceClient_Progress;
            _ServiceClient.DownloadFinished -= _ServiceClient_DownloadFinished;
            _ServiceServer = null;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Waits for the response
        /// </summary>
        /// <param name="context">Current execution context</param>
        /// <param name="callIdentifier">Unique identifier of the DTM call</param>
        /// <param name="responseSignal">Response signal</param>
        // signature: f93cf8a69eab2e3b157542a4bd520ab8
        public void Sequence_WaitForResponse_Impl(SequenceContext context, int callIdentifier, HostSignal responseSignal)
        {
            CallRuntimeInformation callInformation = null;
            object[] responseParameters = null;
            // Position 0 is the first entry and 1 is the re-entry after the response; positions
            // above 1 throw just below.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
                // The pops run in reverse of the push order further down, where responseParameters
                // is pushed last.
                responseParameters = (object[])context.PopObject(); callInformation = (CallRuntimeInformation)context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Only the signal type is checked here. Unlike DataAccessRequiredService, there is
                // no check on the request identifier or on a child context.
                DbC.Require(this, responseSignal is ResponseSignal, "Wrong signal type.");
                context.Yield();
                // When WaitForResponse(1) returns true the method must suspend: it saves its
                // locals and arguments on the context and returns, to be re-entered at position 1.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(callInformation);
                    context.PushObject(responseParameters);
                    // The arguments go back into SequenceParameters because the proxy reads them
                    // from there on resume.
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = responseSignal;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The raw execution result becomes the only response parameter: a result R gives { R
            // }.
            responseParameters = new object[] { context.ExecutionResult.Result };
            callInformation = new CallRuntimeInformation(responseSignal, responseParameters);
            // Forwarded under the call identifier of the waiting DTM call, paired with the given
            // response signal.
            _ParameterManagerConnector.Execute(callIdentifier, callInformation);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
        // proxy, which takes the arguments back from the context's SequenceParameters.
        [SequenceImplementationFound]
        private void Sequence_WaitForResponse_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Index 0 holds the call identifier and index 1 the response signal, in the order they
            // were passed to ExecuteSequence.
            Sequence_WaitForResponse_Impl(context, (int)parameters[0], (HostSignal)parameters[1]);
        }

        public void Sequence_WaitForResponse(SequenceContext context, int callIdentifier, HostSignal responseSignal)
        {
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_WaitForResponse_Proxy);
            CoRoutine.ExecuteSequence(context, callIdentifier, responseSignal);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the UploadDownloadClient
        /// </summary>
        public IUploadDownloadClient UploadDownloadClient
        {
            get { return _ServiceClient; }
        }
        /// <summary>
        /// Gets the UploadDownloadServer
        /// </summary>
        public IUploadDownloadServer UploadDownloadServer
        {
            get { return _ServiceServer; }
        }
        #endregion
        #region Public event handler
        private void _ServiceClient_DownloadFinished(CoDIAException result, UploadDownloadHandle handle)
        {
            // All three notification handlers pass 0 as the call identifier. Here the result and
            // handle are wrapped in one DownloadFinishedNotification object.
            _ParameterManagerConnector.Execute(0, new CallRuntimeInformation(CoDIASignals.FDTParametersPort.UploadDownloadService.DownloadFinishedNotification,
                                                   new object[] { new UploadDownloadClientData.DownloadFinishedNotification(result, handle) }));
        }

        private void _ServiceClient_Progress(UploadDownloadHandle handle, uint percent)
        {
            // Progress passes the handle and the percent as two separate parameters instead of one
            // wrapper object.
            _ParameterManagerConnector.Execute(0, new CallRuntimeInformation(CoDIASignals.FDTParametersPort.UploadDownloadService.ProgressNotification,
                                                    new object[] { handle, percent }));
        }

        private void _ServiceClient_UploadFinished(CoDIAException result, UploadDownloadHandle handle)
        {
            // As for a download, the result and handle are wrapped in one
            // UploadFinishedNotification object and sent with call identifier 0.
            _ParameterManagerConnector.Execute(0, new CallRuntimeInformation(CoDIASignals.FDTParametersPort.UploadDownloadService.UploadFinishedNotification,
                                                   new object[] { new UploadDownloadClientData.UploadFinishedNotification(result, handle) }));
        }
        #endregion
    }
}
