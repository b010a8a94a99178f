/*
 * Holds the data access client and server for the parameter manager. It provides a resumable
 * sequence that waits for a data access response and forwards the result to the
 * ParameterManagerConnector under the caller's call identifier. Initialize supplies the server and
 * Release drops it, while the client is created once and kept for the object's life. The wait is a
 * coroutine run by CoRoutine.ExecuteSequence, which suspends it and later re-enters it through the
 * proxy.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
    /// <summary>
    /// Class that provides the host required DataAccessService
    /// </summary>
    internal class DataAccessRequiredService
    {
        #region Fields
        private IDataAccessServer _ServiceServer;
        private readonly DataAccessClient _ServiceClient;
        /// <summary>
        /// Receives each response as a CallRuntimeInformation together with the call identifier it
        /// belongs to.
        /// </summary>
        private readonly ParameterManagerConnector _ParameterManagerConnector;
        #endregion

        #region Constructor
        public DataAccessRequiredService(ParameterManagerConnector connector)
        {
            DbC.RequireParameterNotNull(this, connector);
            _ServiceClient = new DataAccessClient();
            _ParameterManagerConnector = connector;
        }
        #endregion

        #region Initialize / Release
        public void Initialize(IDataAccessServer server)
        {
            DbC.RequireParameterNotNull(this, server);
            _ServiceServer = server;
        }

        public void Release()
        {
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
        // signature: 7470a6b91cf8c33638b82b88ee1664c3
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
                DbC.Require(this, responseSignal is ResponseSignal, "Wrong signal type.");
                // The sequence must run in a context with its own request identifier, which must
                // differ from the DTM call identifier it forwards to.
                DbC.Require(this, context.RequestIdentifier != callIdentifier, "Wrong call identifier found. Please set the call identifier as sequence context from the sequence that performs this call.");
                // A child context is rejected; the wait needs an independent context.
                DbC.Require(this, !context.ContextInformation.IsChildContext, "The context cannot be child. Use independent context in this case.");
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(callInformation);
                    context.PushObject(responseParameters);
                    // The arguments are written back into SequenceParameters because the proxy
                    // reads them from there when the sequence is resumed.
                    context.SequenceParameters[0] = callIdentifier;
                    context.SequenceParameters[1] = responseSignal;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The raw execution result becomes the only response parameter: a result object R
            // gives { R }, which is sent with the given response signal.
            responseParameters = new object[] { context.ExecutionResult.Result };
            callInformation = new CallRuntimeInformation(responseSignal, responseParameters);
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
        /// Gets the DataAccessClient
        /// </summary>
        public IDataAccessClient DataAccessClient
        {
            get { return _ServiceClient; }
        }
        /// <summary>
        /// Gets the DataAccessServer
        /// </summary>
        public IDataAccessServer DataAccessServer
        {
            get { return _ServiceServer; }
        }
        #endregion
    }
}
