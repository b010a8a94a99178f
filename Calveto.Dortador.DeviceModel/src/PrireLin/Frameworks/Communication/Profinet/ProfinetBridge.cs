/*
 * Shares one parent device-model connection among several Profinet client connections. An open
 * request with no parent handle opens the parent connection first, later opens only get a new
 * bridge handle, and closing or aborting the last one closes the parent. Transaction lists go to
 * the parent one request at a time under the parent handle, and a parent abort is passed on to
 * every open client connection. Each operation is a hand-written coroutine that resumes at
 * position 0, 1 or 2, pushing its locals before each suspension and popping them in reverse on
 * resume. The request sequences serialize on one CoRoutineMutex, which guards _openConnections and
 * _parentHandle.
 */
#region Using directives

using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using System.Diagnostics;
using OpenConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;
using CloseConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse;
using AbortConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse;
using ExecuteTransactionsResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse;

#endregion

namespace PrireLin.Frameworks.Communication.Profinet
{
    // -------------------------------------------------------------------------
    /// <summary>
    /// Reduced service to provide data exchange through specified partner device
    /// 
    /// </summary>
    // -------------------------------------------------------------------------
    public partial class ProfinetBridge : ServiceBase, ITransactionManagementMasterServer, ICommunicationManagementMasterServer
    {
        /// <summary>
        /// Handle given to a client for one bridged connection; it is the key in _openConnections
        /// and is echoed back in transaction results.
        /// </summary>
        [Serializable]
        private class ProfinetBridgeHandle : ConnectionHandle
        {
            /// <summary>
            /// The Profinet open parameters this handle was created with; null when the open
            /// request carried another parameter type, because of the 'as' cast in the open
            /// sequence.
            /// </summary>
            public readonly ProfinetOpenRequestParameters OpenRequestParameters;
            /// <summary>
            /// Per-instance key that makes each handle distinct even when connection name and
            /// client reference repeat.
            /// </summary>
            private readonly Guid _uniqueKey = Guid.NewGuid();

            public ProfinetBridgeHandle(string connectionName, int clientReference, ProfinetOpenRequestParameters openRequest)
                : base (connectionName, clientReference)
            {
                OpenRequestParameters = openRequest;
            }

            /// <summary>
            /// Appends the per-instance Guid to the base hash fields, so two handles opened with
            /// the same name and client reference still produce different hash data.
            /// </summary>
            protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
            {
                base.OnGetHashData(customHashFields);
                customHashFields.Add(_uniqueKey);
            }

            public override string ToString()
            {
                return base.ToString() + " " + OpenRequestParameters;
            }
        }

        /// <summary>
        /// Parent server that every parent open, close and transaction request is sent to;
        /// SetParent must assign it before any open or transaction sequence reaches a parent call.
        /// </summary>
        private IDeviceModelCommunicationServer _parent = null;
        /// <summary>
        /// Sequence domain used when this bridge starts the abort sequence itself from the event
        /// handler.
        /// </summary>
        private readonly string _sequenceDomain;
        /// <summary>
        /// Client whose ConnectionAborted event the constructor subscribes to; GetClient hands it
        /// out.
        /// </summary>
        private readonly DeviceModelCommunicationClient _commClient = new DeviceModelCommunicationClient();
        /// <summary>
        /// Handle of the single shared parent connection; null means no parent connection is open.
        /// Open sets it, while the close check and the abort sequence clear it.
        /// </summary>
        private ConnectionHandle _parentHandle = null;
        /// <summary>
        /// Serializes the open, close, abort, transaction and parent-abort sequences so they do not
        /// interleave across yields.
        /// </summary>
        private readonly CoRoutineMutex _mutex = new CoRoutineMutex(typeof(ProfinetBridge).Name);
        /// <summary>
        /// Maps each live bridge handle to the client that opened it; the abort sequence uses the
        /// client to send notifications, and an empty table triggers closing the parent.
        /// </summary>
        private readonly Dictionary<ProfinetBridgeHandle, ICommunicationManagementClient> _openConnections =
            new Dictionary<ProfinetBridgeHandle, ICommunicationManagementClient>();

        #region Construction

        public ProfinetBridge(string sequenceDomain)
        {
            _sequenceDomain = sequenceDomain;
            // Parent aborts arrive through this subscription; without it _openConnections and
            // _parentHandle would keep a dead parent connection.
            _commClient.ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(OnConnectionAborted);
        }

        #endregion

        #region ICommunicationManagementMasterServer interface

        /// <summary>
        /// Returns the client that carries parent abort notifications into OnConnectionAborted.
        /// </summary>
        public IDeviceModelCommunicationClient GetClient()
        {
            return _commClient;
        }

        public void SetParent(IDeviceModelCommunicationServer parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Clients are not tracked here; per-connection ownership lives in _openConnections
        /// instead.
        /// </summary>
        public void AddClient(string clientSequenceDomain, ICommunicationManagementClient client)
        {
            // Nothing to do here (no direct server access)
        }

        public void RemoveClient(ICommunicationManagementClient client)
        {
            // Nothing to do here (no direct server access)
        }

        private void OnConnectionAborted(
            ConnectionHandle handle, AbortResponseParameters parameters)
        {
            // Only an abort of the shared parent connection matters; any other handle is ignored.
            // A new context in _sequenceDomain runs the abort handling as its own sequence.
            if (handle.Equals(_parentHandle))
                 Sequence_OnConnectionAborted(new SequenceContext(_sequenceDomain));
        }

        /// <summary>
        /// Coroutine with two positions: 0 waits for the mutex, 1 notifies and clears. Any other
        /// position throws.
        /// </summary>
        private void Sequence_OnConnectionAborted_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            bool breakOnResume = true;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                // Position 0 starts here

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // A true result means the mutex is not yet available, so the sequence suspends and
                // resumes at position 1. A false result continues straight on and skips the
                // automatic break check.
                if (_mutex.WaitOne(context.RequestIdentifier))
                {
                    context.Yield();
                    if (context.WaitForResponse(1))
                        return;
                    context.BreakAfterYield = true;
                }
                else
                {
                    breakOnResume = false;
                }
            }

            // Position 1 starts here
            if (breakOnResume && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Each client gets an abort notification with its own bridge handle before the table
            // is emptied, so no client keeps using a handle that no longer has a parent
            // connection.
            foreach (KeyValuePair<ProfinetBridgeHandle, ICommunicationManagementClient> connection in _openConnections)
            {
                ICommunicationManagementClient client = connection.Value;
                client.ConnectionAbortedNotification(connection.Key, new ProfinetAbortResponseParameters());
            }

            // After this the next open request finds _parentHandle null and opens a fresh parent
            // connection.
            _openConnections.Clear();
            _parentHandle = null;
            _mutex.ReleaseMutex();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Coroutine with three positions: 0 takes the mutex, 1 builds the bridge handle and opens
        /// the parent if needed, and 2 evaluates the parent open response. Position 2 is reached
        /// only when a parent open was sent.
        /// </summary>
        private void Sequence_OpenConnectionRequest_Impl(SequenceContext context,
            ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            ProfinetOpenRequestParameters openRequest = null;
            ProfinetBridgeHandle myBridgeHandle = null;
            OpenConnectionResponse openRes = null;

            // Backup local data
            Action backupLocalData = delegate
            {
                // Pushed in this order and popped in reverse below. Changing one list without the
                // other makes the casts on resume fail.
                context.PushObject(openRequest);
                context.PushObject(myBridgeHandle);
                context.PushObject(openRes);

                // Records the call arguments in slots 0–3 of the context alongside the pushed
                // locals.
                context.SequenceParameters[0] = client;
                context.SequenceParameters[1] = clientReference;
                context.SequenceParameters[2] = connectionName;
                context.SequenceParameters[3] = parameters;
            };

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 has nothing saved yet; every later position restores the three locals.
            if (context.ExecutionPosition != 0)
            {
                openRes = (OpenConnectionResponse)context.PopObject();
                myBridgeHandle = (ProfinetBridgeHandle)context.PopObject();
                openRequest = (ProfinetOpenRequestParameters)context.PopObject();
            }

            // Resuming at 2 skips mutex and handle creation and goes straight to the parent
            // response, using the restored openRequest and myBridgeHandle.
            bool processParentOpenResponse = context.ExecutionPosition == 2;
            if (!processParentOpenResponse)
            {
                bool breakOnResume = true;
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();

                    // Position 0 starts here

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            backupLocalData();
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    else
                    {
                        breakOnResume = false;
                    }
                }

                // Position 1 starts here

                if (breakOnResume && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                Log.Debug(this, "Sequence_OpenConnectionRequest");

                // A request that is not Profinet-typed yields null here and a handle with null
                // OpenRequestParameters.
                openRequest = parameters as ProfinetOpenRequestParameters;
                myBridgeHandle = new ProfinetBridgeHandle(connectionName, clientReference, openRequest);

                // When a parent handle already exists, the sequence skips the parent open and
                // falls through to register the new handle immediately.
                if (_parentHandle == null)
                {
                    // Open PNIO connection
                    Log.Debug(this, "Open parent PNIO connection");
                    // Parent open uses client reference 0, this type's name as connection name,
                    // and null parameters. Its response is read at position 2.
                    _parent.OpenConnectionRequest(context.RequestIdentifier, 0, typeof(ProfinetBridge).Name, null);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        backupLocalData();
                        return;
                    }
                    context.BreakAfterYield = true;
                    processParentOpenResponse = true;
                }
            }

            if (processParentOpenResponse)
            {
                // Position 2 starts here

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // The parent open result delivered with the resume at position 2.
                openRes = context.GetResult<OpenConnectionResponse>();

                // On failure the client gets the parent's response code and error description, no
                // handle is registered, and _parentHandle stays null. The mutex is released before
                // finishing.
                if (!openRes.IsSuccessful())
                {
                    Log.Debug(this, "Open parent PNIO connection failed");

                    context.SetSequenceResult(new OpenConnectionResponse(
                        0, openRes.ResponseCode, null,
                        new ProfinetOpenResponseParameters(
                            openRequest, ((ProfinetOpenResponseParameters)openRes.ResponseData).ErrorDescription)));

                    _mutex.ReleaseMutex();
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                // Later opens reuse this handle, and the transaction sequence sends all requests
                // under it.
                _parentHandle = openRes.Handle;
            }

            // Add to open connections
            _openConnections.Add(myBridgeHandle, client);

            // The bridge handle, not the parent handle, is returned to the client; the response
            // echoes the original open parameters with no error text.
            context.SetSequenceResult(new OpenConnectionResponse(
                0, CoDIAException.Success, myBridgeHandle,
                new ProfinetOpenResponseParameters(openRequest, null)));
            _mutex.ReleaseMutex();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #region Close communication

        /// <summary>
        /// Coroutine with three positions: 0 takes the mutex, 1 removes the handle and starts the
        /// parent-close check as a child sequence, and 2 reports success once that child has
        /// finished.
        /// </summary>
        private void Sequence_CloseConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            // Backup local data
            Action backupLocalData = delegate
            {
                // Only the arguments are saved, because this sequence keeps no locals across
                // yields.
                context.SequenceParameters[0] = client;
                context.SequenceParameters[1] = handle;
                context.SequenceParameters[2] = parameters;
            };

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Position 2 skips the mutex and removal and only builds the response.
            if (context.ExecutionPosition != 2)
            {
                bool breakOnResume = true;
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();

                    // Position 0 starts here

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            backupLocalData();
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    else
                    {
                        breakOnResume = false;
                    }
                }

                // Position 1 starts here

                if (breakOnResume && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                Log.Debug(this, "Sequence_CloseConnectionRequest");

                // A handle not in the table leaves it unchanged and the sequence still reports
                // success.
                _openConnections.Remove(handle as ProfinetBridgeHandle);
                // The child closes the parent only if this removal left the table empty; the yield
                // below waits for it to finish.
                Sequence_CheckCloseParentConnection(context.NewChild());

                context.Yield();
                if (context.WaitForResponse(2))
                {
                    backupLocalData();
                    return;
                }
                context.BreakAfterYield = true;
            }

            // Position 2 starts here

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Success is reported regardless of the parent close outcome, which the child only
            // logs as a warning. The close parameters are echoed when they are Profinet-typed,
            // else null.
            context.SetSequenceResult(new CloseConnectionResponse(
                0, CoDIAException.Success,
                new ProfinetCloseResponseParameters(parameters as ProfinetCloseRequestParameters)));

            _mutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Same three-position flow as close, but the response carries fresh abort parameters
        /// instead of echoing the request.
        /// </summary>
        private void Sequence_AbortConnectionRequest_Impl(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            // Backup local data
            Action backupLocalData = delegate
            {
                context.SequenceParameters[0] = client;
                context.SequenceParameters[1] = handle;
                context.SequenceParameters[2] = parameters;
            };

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 2)
            {
                bool breakOnResume = true;
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();

                    // Position 0 starts here

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            backupLocalData();
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    else
                    {
                        breakOnResume = false;
                    }
                }

                // Position 1 starts here

                if (breakOnResume && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                Log.Debug(this, "Sequence_AbortConnectionRequest");

                // Abort also frees the handle and may close the parent when this was the last
                // bridged connection.
                _openConnections.Remove(handle as ProfinetBridgeHandle);
                Sequence_CheckCloseParentConnection(context.NewChild());

                context.Yield();
                if (context.WaitForResponse(2))
                {
                    backupLocalData();
                    return;
                }
                context.BreakAfterYield = true;
            }

            // Position 2 starts here

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            context.SetSequenceResult(new AbortConnectionResponse(
                0, CoDIAException.Success,
                new ProfinetAbortResponseParameters()));

            _mutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #endregion

        #region ITransactionManagementMasterServer interface

        #region Transaction Management

        /// <summary>
        /// Coroutine that sends each transaction to the parent separately. Position 0 takes the
        /// mutex, position 1 initializes the loop state, and position 2 resumes inside the loop
        /// with the parent's answer for transArray[i].
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            CoDIAException exception = null;
            List<TransactionResponseBase> responses = null;
            ProfinetRequest req = null;
            ProfinetErrorResponse errorResponse = null;
            ExecuteTransactionsResponse executeTransactionsResponse = null;
            TransactionRequestBase[] transArray = null;
            int i = 0;
            TransactionRequestBase[] requestArray = null;

            // Backup local data
            Action backupLocalData = delegate
            {
                // Eight locals pushed in this order and popped in reverse below; i is boxed here
                // and unboxed as int on resume.
                context.PushObject(exception);
                context.PushObject(responses);
                context.PushObject(req);
                context.PushObject(errorResponse);
                context.PushObject(executeTransactionsResponse);
                context.PushObject(transArray);
                context.PushObject(i);
                context.PushObject(requestArray);

                context.SequenceParameters[0] = client;
                context.SequenceParameters[1] = handle;
                context.SequenceParameters[2] = lockKey;
                context.SequenceParameters[3] = transactions;
            };

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Restores the loop state, including index i, so resuming at 2 continues with the
            // request that was in flight.
            if (context.ExecutionPosition != 0)
            {
                requestArray = (TransactionRequestBase[])context.PopObject();
                i = (int)context.PopObject();
                transArray = (TransactionRequestBase[])context.PopObject();
                executeTransactionsResponse = (ExecuteTransactionsResponse)context.PopObject();
                errorResponse = (ProfinetErrorResponse)context.PopObject();
                req = (ProfinetRequest)context.PopObject();
                responses = (List<TransactionResponseBase>)context.PopObject();
                exception = (CoDIAException)context.PopObject();
            }

            // Resuming at 2 must enter the loop even though no new request is sent, so this flag
            // forces the first iteration to handle the pending response.
            bool processTransactionResponse = context.ExecutionPosition == 2;
            if (!processTransactionResponse)
            {
                bool breakOnResume = true;
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                        throw new ExecutionFinishedException();

                    // Position 0 starts here

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    if (_mutex.WaitOne(context.RequestIdentifier))
                    {
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            backupLocalData();
                            return;
                        }
                        context.BreakAfterYield = true;
                    }
                    else
                    {
                        breakOnResume = false;
                    }
                }

                // Position 1 starts here

                if (breakOnResume && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                Log.Debug(this, "Sequence_ExecuteTransactionsRequest");

                // The overall result stays Success unless a request not marked MayFail fails; a
                // later such failure replaces an earlier exception.
                exception = CoDIAException.Success;
                responses = new List<TransactionResponseBase>();
                transArray = transactions;
                i = 0;
            }

            // An empty transaction array ends at once with an empty response list and Success.
            while (processTransactionResponse || i < transArray.Length)
            {
                if (!processTransactionResponse)
                {
                    // Each entry must be a ProfinetRequest; any other type fails this cast.
                    req = (ProfinetRequest)transArray[i];

                    // With no parent connection, a local error response is added for this request
                    // instead of sending it, and the loop goes on to the next request.
                    if (_parentHandle == null)
                    {
                        Log.Debug(this, "Sequence_ExecuteTransactionsRequest: no parent connection");

                        errorResponse = new ProfinetErrorResponse(req, 0x80, 0xC3, 0x00, "Connection already closed");
                        responses.Add(errorResponse);

                        if (!req.MayFail)
                            exception = new CommunicationErrorException("Transaction failed - no parent connection: " + errorResponse);
                    }
                    else
                    {
                        Log.Debug(this, "Sequence_ExecuteTransactionsRequest: ProfinetRequest");

                        // One request per parent call, so responses line up with the input order.
                        // For example, 3 requests cause 3 suspensions at position 2 and 3
                        // responses appended in turn.
                        requestArray = new TransactionRequestBase[] { req };
                        _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _parentHandle, string.Empty, requestArray);
                        context.Yield();
                        if (context.WaitForResponse(2))
                        {
                            backupLocalData();
                            return;
                        }
                        context.BreakAfterYield = true;
                        processTransactionResponse = true;
                    }
                }

                if (processTransactionResponse)
                {
                    // Cleared so the next iteration sends a new request rather than handling the
                    // same response twice.
                    processTransactionResponse = false;

                    // Position 2 starts here

                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    executeTransactionsResponse = context.GetResult<ExecuteTransactionsResponse>();
                    // All parent responses are appended, so the result list can be longer than the
                    // input if the parent returns more than one per request.
                    responses.AddRange(executeTransactionsResponse.TransactionResponses);

                    // A failure of a request marked MayFail is recorded only in its response, not
                    // in the overall exception.
                    if (!executeTransactionsResponse.IsSuccessful() && !req.MayFail)
                    {
                        exception = new CommunicationErrorException("Transaction failed - no parent connection: " + executeTransactionsResponse.TransactionResponses[0]);
                    }
                }

                // Runs both after a local error and after a handled parent response, moving to the
                // next request.
                i++;
            }

            // Returns the caller's bridge handle with all collected responses, then releases the
            // mutex taken at position 0.
            context.SetSequenceResult(new ExecuteTransactionsResponse(0, exception, handle, responses.ToArray()));
            _mutex.ReleaseMutex();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Child sequence started by close or abort while they hold the mutex, so it does not take
        /// the mutex itself. Position 0 decides, and position 1 handles the parent close response.
        /// </summary>
        private void Sequence_CheckCloseParentConnection_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                // Position 0 starts here

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                Log.Debug(this, "Sequence_CheckCloseParentConnection");

                // The parent stays open while any bridged connection remains, and there is nothing
                // to close without a parent handle; both cases finish without yielding.
                if (_openConnections.Count != 0 || _parentHandle == null)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                Log.Debug(this, "Sequence_CheckCloseParentConnection: No more Profinet connections, close parent connection");
                // Closes the shared parent connection with null parameters; the response is
                // checked at position 1.
                _parent.CloseConnectionRequest(context.RequestIdentifier, _parentHandle, null);

                context.Yield();
                if (context.WaitForResponse(1))
                    return;
                context.BreakAfterYield = true;
            }

            // Position 1 starts here

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // The response type is asserted, but failure only produces a warning, so the parent
            // handle is dropped even if the close failed.
            DbC.AssertResponseType(this, context, typeof(CloseConnectionResponse));
            DbC.WarnIfNotSuccess(this, context, "CloseConnectionRequest");

            // A later open request will open a new parent connection.
            _parentHandle = null;

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #endregion
    }
}
