/*
 * Forwards transaction and communication-management requests from a client to a communication
 * manager connector, running each request as a resumable coroutine sequence. Each public
 * ...Request method creates a new SequenceContext in this host's sequence domain. StartSequence
 * attaches a proxy that unpacks the packed parameter array, and the matching _Impl method sends
 * the request signal, then either returns early or carries on into response handling. Responses
 * come back through Execute, which resumes the waiting sequence with CoRoutine.ContinueSequence;
 * the _Impl then hands the result to the client set by Initialize. Lock-state and
 * connection-aborted notifications go straight to that client, and four other notifications are
 * dropped.
 */
using System;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using ResponseSignal = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.ResponseSignal;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Text;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    /// <summary>
    /// Class TransactionManagementProvidedService which implements the TransactionManagementProvidedService service
    /// </summary>
    internal class TransactionManagementProvidedService: ServiceBase, ITransactionManagementServer, ICommunicationManagementServer, ISignalConnector
    {
        /// <summary>
        /// Set only by Initialize and exposed through ServerIdentifier; it stays 0 until Initialize
        /// runs.
        /// </summary>
        int _ServerId;
        /// <summary>
        /// Receives every forwarded response and both forwarded notifications, so it must be set by
        /// Initialize before any of those arrive; Release sets it back to null.
        /// </summary>
        ITransactionManagementClient _ServiceClient;

        /// <summary>
        /// Carries every outgoing request signal; the constructor rejects null, and the field is
        /// never reassigned.
        /// </summary>
        readonly CommunicationManagerConnector _CommunicationManagerConnector;
        /// <summary>
        /// Computed once from the host runtime information and reused for every SequenceContext
        /// that the public request methods create.
        /// </summary>
        readonly string SequenceDomainName;


        public Int32 ServerIdentifier
        {
            get { return _ServerId; }
        }

        internal TransactionManagementProvidedService(CommunicationManagerConnector communicationManagerConnector, HostRuntimeInformation hostRuntimeInformation)
        {
            // Only the connector is checked here; hostRuntimeInformation goes unchecked into
            // HostSequenceDomainName.GetName.
            DbC.RequireParameterNotNull(this, communicationManagerConnector);

            _CommunicationManagerConnector = communicationManagerConnector;

            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "TransactionManagementProvidedService");
        }

        #region ServiceConnection implementation

        /// <summary>
        /// Initializes this server.
        /// </summary>
        /// <param name="serverId">The identifier of server for communication manager</param>
        /// <param name="client">The client interface for initialize.</param>
        public void Initialize(Int32 serverId, ITransactionManagementClient client)
        {
            // A null client is rejected, but serverId is stored as given with no range check.
            DbC.RequireParameterNotNull(this, client);

            _ServiceClient = client;
            _ServerId = serverId;
        }

        /// <summary>
        /// Release this connection.
        /// </summary>
        public void Release()
        {
            // Only the client reference is cleared; _ServerId keeps its value, and contexts that
            // are already waiting are not touched.
            _ServiceClient = null;
        }
        #endregion  

        #region Sequence helpers

        /// <summary>
        /// Breaks into the debugger when an automatic breakpoint is set for the sequence.
        /// </summary>
        private static void BreakIfRequested(SequenceContext context)
        {
            // Called on first entry from EnterSequence and again before each response is handled,
            // so one sequence can stop in the debugger twice.
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
        }

        /// <summary>
        /// Marks the sequence as running.
        /// </summary>
        /// <returns><c>true</c> if the request still has to be sent, <c>false</c> if the sequence resumes with the response.</returns>
        private static bool EnterSequence(SequenceContext context)
        {
            // ExecutionPosition selects the path: a negative value throws, 0 is the first run
            // (returns true), 1 is the resumed run (returns false), and 2 or more throws as
            // already finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            // State is set to Running before the checks for 1 and above 1, so a context rejected
            // as finished is still marked Running when the exception leaves.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition == 1)
                return false;

            if (context.ExecutionPosition > 1)
                throw new ExecutionFinishedException();

            // The debugger check happens here only on the first run; on a resumed run the caller's
            // own BreakIfRequested handles it.
            BreakIfRequested(context);
            return true;
        }

        /// <summary>
        /// Passes the request to the communication manager and waits for the response.
        /// </summary>
        /// <returns><c>true</c> if the sequence has been suspended until the response arrives.</returns>
        private bool SendRequest(SequenceContext context, HostSignal signal, object[] parameters)
        {
            // Callers build the parameter array with this server as element 0, followed by the
            // request arguments in signal order.
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(signal, parameters);
            // The context's RequestIdentifier keys the outgoing request, and each response handler
            // later checks the response against it with DbC.Ensure.
            _CommunicationManagerConnector.Execute(context.RequestIdentifier, callRuntimeInformation);
            context.Yield();

            // If WaitForResponse(1) reports true, the _Impl returns early and the response code
            // runs on a later pass, where ExecutionPosition is 1. Otherwise BreakAfterYield is set
            // and the _Impl goes straight on to read the response in the same call.
            if (context.WaitForResponse(1))
                return true;

            context.BreakAfterYield = true;
            return false;
        }

        /// <summary>
        /// Starts the given sequence function with its parameters.
        /// </summary>
        private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] parameters)
        {
            // A null context is replaced by one built without a domain name; the public request
            // methods always pass a new context, so they never reach this branch.
            if (context == null)
                context = new SequenceContext();

            // A disposed context cannot run a sequence again, and the message tells the caller to
            // create a new one or pass null.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            // The function must be attached before ExecuteSequence, because each proxy later reads
            // its arguments back from context.SequenceParameters in this same order.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion

        #region Services Management

        #region TransactionManagementService implementation

        [SynchronousExecutionAllowed]
        private void Sequence_ExecuteTransactions_Impl(SequenceContext context, Int32 clientRequestId, ConnectionHandle handle, String lockReference, TransactionRequestBase[] transactions)
        {
            // The first run logs entry and sends the request. A resumed run skips this block and
            // goes to the response handling below.
            if (EnterSequence(context))
            {
                LogTrace.Communication.Enter(this, "ExecuteTransactions", new object[] { handle, lockReference, transactions });

                // The signal parameters leave out clientRequestId; that id stays in the sequence
                // arguments and is used only when answering the client.
                if (SendRequest(context, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ExecuteTransactions.Request, new object[] { this, handle, lockReference, transactions }))
                    return;
            }

            // Reached on a resumed run, or on the first run when SendRequest did not return early.
            BreakIfRequested(context);

            // The result must be an ExecuteTransactionsResponse; the as cast gives null for any
            // other type.
            TransactionManagementClientData.ExecuteTransactionsResponse response = context.ExecutionResult.Result as TransactionManagementClientData.ExecuteTransactionsResponse;
            // The identifier in the response must equal the one the request was sent with in
            // SendRequest.
            DbC.Ensure(this, context.RequestIdentifier == response.RequestIdentifier, "request identifiers require to be equal here", null);
            // The client gets back its own clientRequestId rather than the context's identifier,
            // so it matches the answer with the id it passed to ExecuteTransactionsRequest.
            _ServiceClient.ExecuteTransactionsResponse(clientRequestId, response.ResponseCode, response.Handle, response.TransactionResponses);
            LogTrace.Communication.TerminateNormally(this, (LazyString)null, "ExecuteTransactions", new object[] { response.ResponseCode, response.Handle, response.TransactionResponses });

            // Finished is set only after the client has been called, so an exception from the
            // client leaves the state at Running.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ExecuteTransactions_Proxy(SequenceContext context)
        {
            // Indices follow the array built in Sequence_ExecuteTransactions: 0 is
            // clientRequestId, 1 is handle, 2 is lockReference, 3 is transactions. Reordering only
            // one side breaks the casts.
            object[] parameters = context.SequenceParameters;
            Sequence_ExecuteTransactions_Impl(context, (Int32)parameters[0], (ConnectionHandle)parameters[1], (String)parameters[2], (TransactionRequestBase[])parameters[3]);
        }

        private void Sequence_ExecuteTransactions(SequenceContext context, Int32 clientRequestId, ConnectionHandle handle, String lockReference, TransactionRequestBase[] transactions)
        {
            // The array order here is the contract with the proxy above.
            StartSequence(context, Sequence_ExecuteTransactions_Proxy, new object[] { clientRequestId, handle, lockReference, transactions });
        }

        public void ExecuteTransactionsRequest(Int32 requestId, ConnectionHandle handle, String lockReference, TransactionRequestBase[] transactions)
        {
            // Every request gets its own context, so no sequence state is shared between calls.
            Sequence_ExecuteTransactions(new SequenceContext(SequenceDomainName), requestId, handle, lockReference, transactions);
        }

        #endregion

        #region CommunicationManagementService implementation

        /// <summary>
        /// Unlike the other sequences, this one writes no trace entries and passes nothing back to
        /// the client when the response arrives.
        /// </summary>
        private void Sequence_LockConnection_Impl(SequenceContext context, ConnectionHandle handle)
        {
            if (EnterSequence(context))
            {
                if (SendRequest(context, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.LockConnection.Request, new object[] { this, handle }))
                    return;
            }

            BreakIfRequested(context);

            // The response part only ends the sequence; ExecutionResult is not read here.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_LockConnection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The single packed element is the handle.
            Sequence_LockConnection_Impl(context, (ConnectionHandle)parameters[0]);
        }

        private void Sequence_LockConnection(SequenceContext context, ConnectionHandle handle)
        {
            // Only the handle is packed, so the proxy reads a one-element array.
            StartSequence(context, Sequence_LockConnection_Proxy, new object[] { handle });
        }

        public void LockConnectionRequest(Int32 requestId, ConnectionHandle handle)
        {
            // The handle is the only value passed into the sequence.
            Sequence_LockConnection(new SequenceContext(SequenceDomainName), handle);
        }



        /// <summary>
        /// Works like the lock sequence: the request carries the handle and lockReference, and on
        /// completion it only marks the sequence finished.
        /// </summary>
        private void Sequence_UnlockConnection_Impl(SequenceContext context, ConnectionHandle handle, String lockReference)
        {
            if (EnterSequence(context))
            {
                if (SendRequest(context, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.UnlockConnection.Request, new object[] { this, handle, lockReference }))
                    return;
            }

            BreakIfRequested(context);

            // No client callback follows; finishing the sequence is the whole response handling.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_UnlockConnection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Index 0 is the handle and index 1 is lockReference, matching
            // Sequence_UnlockConnection.
            Sequence_UnlockConnection_Impl(context, (ConnectionHandle)parameters[0], (String)parameters[1]);
        }

        private void Sequence_UnlockConnection(SequenceContext context, ConnectionHandle handle, String lockReference)
        {
            StartSequence(context, Sequence_UnlockConnection_Proxy, new object[] { handle, lockReference });
        }

        public void UnlockConnectionRequest(Int32 requestId, ConnectionHandle handle, String lockReference)
        {
            // A new context in this host's sequence domain, the same as the other public request
            // methods create.
            SequenceContext context = new SequenceContext(SequenceDomainName);
            Sequence_UnlockConnection(context, handle, lockReference);
        }

        

        [SynchronousExecutionAllowed]
        private void Sequence_AbortConnection_Impl(SequenceContext context, Int32 requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            // Follows the same two-pass pattern as ExecuteTransactions, but uses the abort signal
            // and the abort response type.
            if (EnterSequence(context))
            {
                LogTrace.Communication.Enter(this, "AbortConnection", new object[] { handle, parameters });

                // The signal is held in a local here only for readability; it behaves the same as
                // passing it inline.
                RequestSignal requestSignal = CoDIASignals.ParentCommunicationPort.CommunicationManagementService.AbortConnection.Request;
                if (SendRequest(context, requestSignal, new object[] { this, handle, parameters }))
                    return;
            }

            BreakIfRequested(context);

            // The result is expected to be an AbortConnectionResponse; any other type turns into
            // null through the as cast.
            CommunicationManagementClientData.AbortConnectionResponse response = context.ExecutionResult.Result as CommunicationManagementClientData.AbortConnectionResponse;
            DbC.Ensure(this, context.RequestIdentifier == response.RequestIdentifier, "Request identifiers require to be equal here.", null);
            // The caller's requestId is passed back together with the response code and the abort
            // response parameters.
            _ServiceClient.AbortConnectionResponse(requestId, response.ResponseCode, response.Parameters);
            LogTrace.Communication.TerminateNormally(this, (LazyString)null, "AbortConnection", new object[] { response.ResponseCode, response.Parameters });

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_AbortConnection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Index 0 is requestId, 1 is handle and 2 is the AbortRequestParameters, in the order
            // used by Sequence_AbortConnection.
            Sequence_AbortConnection_Impl(context, (Int32)parameters[0], (ConnectionHandle)parameters[1], (AbortRequestParameters)parameters[2]);
        }

        private void Sequence_AbortConnection(SequenceContext context, Int32 requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            StartSequence(context, Sequence_AbortConnection_Proxy, new object[] { requestId, handle, parameters });
        }

        public void AbortConnectionRequest(Int32 requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            Sequence_AbortConnection(new SequenceContext(SequenceDomainName), requestId, handle, parameters);
        }

        [SynchronousExecutionAllowed]
        private void Sequence_CloseConnection_Impl(SequenceContext context, Int32 requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            // Follows the same two-pass pattern, with the close signal and the close response
            // type.
            if (EnterSequence(context))
            {
                LogTrace.Communication.Enter(this, "CloseConnection", new object[] { handle, parameters });

                if (SendRequest(context, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CloseConnection.Request, new object[] { this, handle, parameters }))
                    return;
            }

            BreakIfRequested(context);

            // The result is expected to be a CloseConnectionResponse, and its request identifier
            // is checked on the next line.
            CommunicationManagementClientData.CloseConnectionResponse response = context.ExecutionResult.Result as CommunicationManagementClientData.CloseConnectionResponse;
            DbC.Ensure(this, context.RequestIdentifier == response.RequestIdentifier, "request identifiers require to be equal here", null);
            // The client gets its requestId, the response code and the close response parameters.
            _ServiceClient.CloseConnectionResponse(requestId, response.ResponseCode, response.Parameters);
            LogTrace.Communication.TerminateNormally(this, (LazyString)null, "CloseConnection", new object[] { response.ResponseCode, response.Parameters });

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_CloseConnection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Index 0 is requestId, 1 is handle and 2 is the CloseRequestParameters.
            Sequence_CloseConnection_Impl(context, (Int32)parameters[0], (ConnectionHandle)parameters[1], (CloseRequestParameters)parameters[2]);
        }

        private void Sequence_CloseConnection(SequenceContext context, Int32 requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            StartSequence(context, Sequence_CloseConnection_Proxy, new object[] { requestId, handle, parameters });
        }

        public void CloseConnectionRequest(Int32 requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            Sequence_CloseConnection(new SequenceContext(SequenceDomainName), requestId, handle, parameters);
        }

        [SynchronousExecutionAllowed]
        private void Sequence_OpenConnection_Impl(SequenceContext context, Int32 requestId, Int32 clientReference, String connectionName, OpenRequestParameters parameters)
        {
            // No handle exists yet for an open request; the request carries clientReference,
            // connectionName and parameters instead.
            if (EnterSequence(context))
            {
                LogTrace.Communication.Enter(this, "OpenConnection", new object[] { clientReference, connectionName, parameters });

                if (SendRequest(context, CoDIASignals.ParentCommunicationPort.CommunicationManagementService.OpenConnection.Request, new object[] { this, clientReference, connectionName, parameters }))
                    return;
            }

            BreakIfRequested(context);

            // The result is expected to be an OpenConnectionResponse; its Handle is the new
            // connection's handle for the client.
            CommunicationManagementClientData.OpenConnectionResponse response = context.ExecutionResult.Result as CommunicationManagementClientData.OpenConnectionResponse;
            DbC.Ensure(this, context.RequestIdentifier == response.RequestIdentifier, "request identifiers require to be equal here", null);
            // ResponseData goes back to the client together with the handle, under the client's
            // requestId.
            _ServiceClient.OpenConnectionResponse(requestId, response.ResponseCode, response.Handle, response.ResponseData);
            LogTrace.Communication.TerminateNormally(this, (LazyString)null, "OpenConnection", new object[] { response.ResponseCode, response.Handle, response.ResponseData });

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_OpenConnection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Two Int32 values come first: index 0 is requestId and index 1 is clientReference.
            // Swapping them in the packed array would still pass the casts but mix up the ids.
            Sequence_OpenConnection_Impl(context, (Int32)parameters[0], (Int32)parameters[1], (String)parameters[2], (OpenRequestParameters)parameters[3]);
        }

        private void Sequence_OpenConnection(SequenceContext context, Int32 requestId, Int32 clientReference, String connectionName, OpenRequestParameters parameters)
        {
            StartSequence(context, Sequence_OpenConnection_Proxy, new object[] { requestId, clientReference, connectionName, parameters });
        }

        public void OpenConnectionRequest(Int32 requestId, Int32 clientReference, String connectionName, OpenRequestParameters parameters)
        {
            Sequence_OpenConnection(new SequenceContext(SequenceDomainName), requestId, clientReference, connectionName, parameters);
        }
        #endregion
        #endregion

        #region ISignalConnector

        /// <summary>
        /// Execute given communication, will be set from communication layer.
        /// </summary>
        /// <remarks>
        /// This is raised from communication layer for response signals.
        /// 
        /// </remarks>
        /// <param name="callIdentifier">Identifier of calling call, each <see cref="System.Threading.Thread"/> has its own identifier which is the <see cref="System.Threading.Thread.ManagedThreadId"/></param>
        /// <param name="callRuntimeInformation">Containing runtime information for the call</param>
        public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Each branch compares the incoming signal by equality with a known notification.
            // Enabled, disabled, closing and protected-state notifications are all dropped without
            // any call.
            if (CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CommunicationEnabledNotification == callRuntimeInformation.DTMStateMachineSignal)
            {
                // Ignore for TransactionManagementProvidedService
                return;
            }

            if (CoDIASignals.ParentCommunicationPort.CommunicationManagementService.CommunicationDisabledNotification == callRuntimeInformation.DTMStateMachineSignal)
            {
                // Ignore for TransactionManagementProvidedService
                return;
            }

            // Forwarded to the client; see LockStateChangedNotification for the parameter layout
            // it expects.
            if (CoDIASignals.ParentCommunicationPort.CommunicationManagementService.LockStateChangedNotification == callRuntimeInformation.DTMStateMachineSignal)
            {
                LockStateChangedNotification(callRuntimeInformation);
                return;
            }

            // Forwarded to the client; the payload is a handle followed by abort response
            // parameters.
            if (CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ConnectionAbortedNotification == callRuntimeInformation.DTMStateMachineSignal)
            {
                ConnectionAbortedNotification(callRuntimeInformation);
                return;
            }

            if (CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ConnectionClosingNotification == callRuntimeInformation.DTMStateMachineSignal)
            {
                // Ignore for TransactionManagementProvidedService
                return;
            }

            if (CoDIASignals.ParentCommunicationPort.CommunicationManagementService.ProtectedStateChangedNotification == callRuntimeInformation.DTMStateMachineSignal)
            {
                // Ignore for TransactionManagementProvidedService
                return;
            }

            // Any signal not matched above must be a response signal; anything else fails this
            // contract check.
            DbC.Require(this, callRuntimeInformation.DTMStateMachineSignal is ResponseSignal, "Only response signals are allowed!");

            // Element 0 of the response parameters is taken as the AsyncResult. It is handed to
            // CoRoutine.ContinueSequence together with the call identifier, which resumes the
            // sequence waiting for it.
            CoRoutine.ContinueSequence(callIdentifier, callRuntimeInformation.DestinationMethodParameters[0] as AsyncResult);
        }
        #endregion

        #region Service notification methods

        private void LockStateChangedNotification(CallRuntimeInformation callRuntimeInformation)
        {
            // Exactly two parameters are required: index 0 is the connection handle and index 1 is
            // the lock flag. The direct casts throw if either value has another type.
            DbC.Require(this, callRuntimeInformation.DestinationMethodParameters.Length == 2, "Only two parameters are required");
            Services.Application.Communication.ConnectionHandle aHandle = (Services.Application.Communication.ConnectionHandle)callRuntimeInformation.DestinationMethodParameters[0];
            Boolean aIsLocked = (Boolean)callRuntimeInformation.DestinationMethodParameters[1];
            _ServiceClient.LockStateChangedNotification(aHandle, aIsLocked);
        }

        private void ConnectionAbortedNotification(CallRuntimeInformation callRuntimeInformation)
        {
            // Exactly two parameters are required: index 0 is the connection handle and index 1 is
            // the AbortResponseParameters that go on to the client.
            DbC.Require(this, callRuntimeInformation.DestinationMethodParameters.Length == 2, "Only two parameters are required");
            Services.Application.Communication.ConnectionHandle aHandle = (Services.Application.Communication.ConnectionHandle)callRuntimeInformation.DestinationMethodParameters[0];
            Services.Application.Communication.CommunicationManagementService.AbortResponseParameters aParameters = (Services.Application.Communication.CommunicationManagementService.AbortResponseParameters)callRuntimeInformation.DestinationMethodParameters[1];
            _ServiceClient.ConnectionAbortedNotification(aHandle, aParameters);
        }
        #endregion

    }
}
