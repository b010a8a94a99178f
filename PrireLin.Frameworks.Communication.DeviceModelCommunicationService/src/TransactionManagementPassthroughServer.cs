/*
 * Forwards transaction and connection-management requests from a client-facing interface to a
 * parent server, then relays each answer back to the client as a resumable sequence. Each explicit
 * interface method creates a fresh SequenceContext in the configured domain and passes it to a
 * Sequence_ wrapper. The wrapper registers the matching proxy as the sequence function and starts
 * it through CoRoutine.ExecuteSequence. The Impl method sends the request upstream under the
 * context's own request identifier; if it has to wait, it stores its arguments in
 * SequenceParameters so the proxy can re-enter it at position 1. On re-entry it reads the typed
 * response from the context and calls the client with the original request id, while open, close
 * and abort results also go through AddConnection or RemoveConnection. SetParent has to be called
 * before any request arrives, because every sequence requires a non-null parent.
 */
#region using

using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

#endregion

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{
    // The TransactionManagementPassthroughServer class implements a passthrough server for transaction and communication management requests.
    // ReSharper disable RedundantNameQualifier
    // ReSharper disable PossibleNullReferenceException
    public class TransactionManagementPassthroughServer :
        PassthroughServerBase,
        ITransactionManagementServer,
        ICommunicationManagementServer
    {
        #region Constructor

        // The constructor.
        public TransactionManagementPassthroughServer (string sequenceDomain, ITransactionManagementClient client)
        {
            // This domain string is given to every SequenceContext created by the interface
            // methods at the end of the class, so all sequences started by this server share one
            // domain.
            _sequenceDomain = sequenceDomain;
            // _client receives every response. The communication-management responses reach it
            // through an explicit cast to ICommunicationManagementClient, so the object passed
            // here must implement that interface as well, or those calls throw
            // InvalidCastException.
            _client = client;
        }

        #endregion

        #region Public methods

        // The SetParent method sets the parent (if any) for this ITransactionManagementServer.
        public void SetParent (ITransactionManagementServer parent)
        {
            // Until this runs, _parent is null and each sequence fails its
            // DbC.RequireMemberNotNull check before anything is forwarded. The field is read at
            // forwarding time, so calling this again redirects only requests forwarded afterwards.
            _parent = parent;
        }

        // The connection aborted event handler.
        public void ConnectionAbortedEventHandler (ConnectionHandle handle, AbortResponseParameters parameters)
        {
            ((ICommunicationManagementClient)_client).ConnectionAbortedNotification (handle, parameters);
            // The handle is dropped here right after the client is notified, with no answer from
            // the parent. Close and abort requests differ: they drop the handle only after the
            // parent reports success.
            RemoveConnection (handle);
        }

        #endregion

        #region Sequences

        // Sequence method ExecuteTransactionsRequest.
        private void Sequence_ExecuteTransactionsRequest_Impl_79EA5B5A (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            string lockKey,
            TransactionRequestBase[] transactions)
        {
            // Starts as the default value. On the first pass it is used only as the object pushed
            // when the sequence suspends, so the PopObject on re-entry has a matching entry. The
            // real response is read from ExecutionResult further down.
            TransactionManagementClientData.ExecuteTransactionsResponse tmpResponse = default(TransactionManagementClientData.ExecuteTransactionsResponse);

            // A negative position means ExecuteSequence has not started this context. Position 0
            // is the first entry, and position 1 is the re-entry that skips the request block and
            // goes straight to the response.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException ();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // At any position other than 0, the object saved at suspension is popped, which keeps
            // the context's object stack balanced with the PushObject below.
            if (context.ExecutionPosition != 0)
                tmpResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();

            if (context.ExecutionPosition != 1)
            {
                // Position 2 or higher means the sequence has already run to its end, so entering
                // it again is refused.
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException ();

                // Optional debugger stop decided by AutomaticBreakpoints for this context; when it
                // is not hit, execution simply continues.
                if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                    Debugger.Break ();

                // Request the ExecuteTransactionsRequest
                DbC.RequireMemberNotNull (this, _parent);
                // The parent receives context.RequestIdentifier rather than requestId, so its
                // answer is matched to this context. The client's own id is used only in the final
                // reply. For example, client request 7 goes upstream under the context identifier
                // and is answered to the client as 7.
                _parent.ExecuteTransactionsRequest (context.RequestIdentifier, handle, lockKey, transactions);
                // Yields control to the coroutine runner after the request is sent.
                // WaitForResponse then decides whether this call suspends or continues.
                context.Yield ();

                // When WaitForResponse(1) returns true, the sequence suspends: it saves its state
                // and returns without answering the client. When it returns false, the code falls
                // through and handles the result in this same call.
                if (context.WaitForResponse (1))
                {
                    // Save sequence state
                    context.PushObject (tmpResponse);
                    // Index order must match the casts in the proxy: 0 requestId, 1 handle, 2
                    // lockKey, 3 transactions. A mismatch makes the proxy's casts fail or pass the
                    // wrong values on re-entry.
                    context.SequenceParameters [0] = requestId;
                    context.SequenceParameters [1] = handle;
                    context.SequenceParameters [2] = lockKey;
                    context.SequenceParameters [3] = transactions;
                    return;
                }

                // Reached only on the path that did not suspend, just before the response handling
                // below runs in the same call.
                context.BreakAfterYield = true;
            }

            // Wait for response to ExecuteTransactionsRequest
            if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                Debugger.Break ();

            // Verifies that the result in the context is an ExecuteTransactionsResponse before the
            // unchecked cast on the next line.
            DbC.AssertResponseType (this, context, typeof(TransactionManagementClientData.ExecuteTransactionsResponse));
            // Both paths meet here: a direct fall-through, or re-entry at position 1 after the
            // parent answered.
            tmpResponse = (TransactionManagementClientData.ExecuteTransactionsResponse)context.ExecutionResult.Result;

            // Send the ExecuteTransactionsResponse to client
            _client.ExecuteTransactionsResponse (requestId, tmpResponse.ResponseCode, tmpResponse.Handle, tmpResponse.TransactionResponses);

            // The only place where this Impl marks the sequence Finished. A suspended pass returns
            // earlier and leaves the state Running.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // Proxy to sequence method ExecuteTransactionsRequest.
        [SequenceImplementationFound]
        private void Sequence_ExecuteTransactionsRequest_Proxy_79EA5B5A (SequenceContext context)
        {
            // Entry point registered as the sequence function. It unpacks SequenceParameters by
            // index, using casts that match the Impl's parameter list.
            object[] parameters = context.SequenceParameters;
            // A null slot at index 0 makes the int unboxing throw, so index 0 must always hold a
            // boxed int.
            Sequence_ExecuteTransactionsRequest_Impl_79EA5B5A (context, (int)parameters [0], (ConnectionHandle)parameters [1], (string)parameters [2], (TransactionRequestBase[])parameters [3]);
        }

        // Sequence method ExecuteTransactionsRequest.
        private void Sequence_ExecuteTransactionsRequest (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            string lockKey,
            TransactionRequestBase[] transactions)
        {
            // Binding the proxy lets the coroutine runner call back into the Impl with nothing but
            // the context.
            SequenceFunction sequenceFunction = Sequence_ExecuteTransactionsRequest_Proxy_79EA5B5A;
            // A null context gets a new SequenceContext created without a domain argument.
            if (context == null)
                context = new SequenceContext ();

            // A disposed context belongs to a sequence that has already ended and cannot be run
            // again.
            if (context.IsDisposed ())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            // Must be set before ExecuteSequence so the runner knows which proxy to invoke.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Arguments are passed in the same order as the proxy's parameter indices.
            CoRoutine.ExecuteSequence (context, requestId, handle, lockKey, transactions);
        }

        // Sequence method LockConnectionRequest.
        private void Sequence_LockConnectionRequest_Impl_0A6C8762 (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle)
        {
            // Same resume pattern as the transaction sequence: default value first, popped on
            // re-entry.
            TransactionManagementClientData.LockConnectionResponse tmpResponse = default(TransactionManagementClientData.LockConnectionResponse);

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException ();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
                tmpResponse = (TransactionManagementClientData.LockConnectionResponse)context.PopObject();

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException ();

                if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                    Debugger.Break ();

                // Request the LockConnectionRequest
                DbC.RequireMemberNotNull (this, _parent);
                // Only the context identifier and the handle go upstream. The LockReference
                // forwarded to the client comes from the parent's response, not from this request.
                _parent.LockConnectionRequest (context.RequestIdentifier, handle);
                context.Yield ();

                // A true result suspends the sequence; false continues inline to the response
                // handling.
                if (context.WaitForResponse (1))
                {
                    // Save sequence state
                    context.PushObject (tmpResponse);
                    // requestId and handle are stored at indices 0 and 1, the only two slots the
                    // lock proxy reads back.
                    context.SequenceParameters [0] = requestId;
                    context.SequenceParameters [1] = handle;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Wait for response to LockConnectionRequest
            if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                Debugger.Break ();

            // Guards the cast below. A response of any other type stops the sequence before the
            // client is answered.
            DbC.AssertResponseType (this, context, typeof(TransactionManagementClientData.LockConnectionResponse));
            tmpResponse = (TransactionManagementClientData.LockConnectionResponse)context.ExecutionResult.Result;

            // Send the LockConnectionResponse to client
            _client.LockConnectionResponse (requestId, tmpResponse.ResponseCode, tmpResponse.Handle, tmpResponse.LockReference);

            // The lock sequence ends here; the client has already received the lock reference.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // Proxy to sequence method LockConnectionRequest.
        [SequenceImplementationFound]
        private void Sequence_LockConnectionRequest_Proxy_0A6C8762 (SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The casts follow the two slots written before suspension.
            Sequence_LockConnectionRequest_Impl_0A6C8762 (context, (int)parameters [0], (ConnectionHandle)parameters [1]);
        }

        // Sequence method LockConnectionRequest.
        private void Sequence_LockConnectionRequest (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle)
        {
            // Same wrapper pattern: bind the proxy, then start the coroutine.
            SequenceFunction sequenceFunction = Sequence_LockConnectionRequest_Proxy_0A6C8762;
            if (context == null)
                context = new SequenceContext ();

            if (context.IsDisposed ())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence (context, requestId, handle);
        }

        // Sequence method UnlockConnectionRequest.
        private void Sequence_UnlockConnectionRequest_Impl_09845CAB (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            string lockContext)
        {
            // Holds the parent's unlock answer once the sequence reaches position 1.
            TransactionManagementClientData.UnlockConnectionResponse tmpResponse = default(TransactionManagementClientData.UnlockConnectionResponse);

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException ();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
                tmpResponse = (TransactionManagementClientData.UnlockConnectionResponse)context.PopObject();

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException ();

                if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                    Debugger.Break ();

                // Request the UnlockConnectionRequest
                DbC.RequireMemberNotNull (this, _parent);
                // The client's lockContext is forwarded unchanged as the parent's lock argument,
                // together with the context identifier instead of the client's requestId.
                _parent.UnlockConnectionRequest (context.RequestIdentifier, handle, lockContext);
                context.Yield ();

                if (context.WaitForResponse (1))
                {
                    // Save sequence state
                    context.PushObject (tmpResponse);
                    context.SequenceParameters [0] = requestId;
                    context.SequenceParameters [1] = handle;
                    // lockContext at index 2 is read back as a string by the proxy.
                    context.SequenceParameters [2] = lockContext;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Wait for response to UnlockConnectionRequest
            if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                Debugger.Break ();

            // Checks that the parent answered with an UnlockConnectionResponse.
            DbC.AssertResponseType (this, context, typeof(TransactionManagementClientData.UnlockConnectionResponse));
            // Only the response code and the handle from this response are passed on to the
            // client.
            tmpResponse = (TransactionManagementClientData.UnlockConnectionResponse)context.ExecutionResult.Result;

            // Send the UnlockConnectionResponse to client
            _client.UnlockConnectionResponse (requestId, tmpResponse.ResponseCode, tmpResponse.Handle);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // Proxy to sequence method UnlockConnectionRequest.
        [SequenceImplementationFound]
        private void Sequence_UnlockConnectionRequest_Proxy_09845CAB (SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Index 2 is cast to string, matching what was saved before suspension.
            Sequence_UnlockConnectionRequest_Impl_09845CAB (context, (int)parameters [0], (ConnectionHandle)parameters [1], (string)parameters [2]);
        }

        // Sequence method UnlockConnectionRequest.
        private void Sequence_UnlockConnectionRequest (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            string lockContext)
        {
            SequenceFunction sequenceFunction = Sequence_UnlockConnectionRequest_Proxy_09845CAB;
            if (context == null)
                context = new SequenceContext ();

            if (context.IsDisposed ())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Starts the unlock sequence with the three client arguments in proxy order.
            CoRoutine.ExecuteSequence (context, requestId, handle, lockContext);
        }

        // Sequence method OpenConnectionRequest.
        private void Sequence_OpenConnectionRequest_Impl_D27CCD5D (
            SequenceContext context,
            int requestId,
            int clientReference,
            string connectionName,
            OpenRequestParameters parameters)
        {
            // Holds the parent's open answer, including the new handle.
            CommunicationManagementClientData.OpenConnectionResponse tmpResponse = default(CommunicationManagementClientData.OpenConnectionResponse);

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException ();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // On re-entry, pops the default placeholder that was pushed before suspending.
            if (context.ExecutionPosition != 0)
                tmpResponse = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException ();

                if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                    Debugger.Break ();

                // Request the OpenConnectionRequest
                DbC.RequireMemberNotNull (this, _parent);
                ((ICommunicationManagementServer)_parent).OpenConnectionRequest (context.RequestIdentifier, clientReference, connectionName, parameters);
                context.Yield ();

                // Suspends if the parent's open answer is not available yet.
                if (context.WaitForResponse (1))
                {
                    // Save sequence state
                    context.PushObject (tmpResponse);
                    context.SequenceParameters [0] = requestId;
                    // clientReference is saved as a boxed int, matching the proxy's second cast.
                    context.SequenceParameters [1] = clientReference;
                    context.SequenceParameters [2] = connectionName;
                    // The OpenRequestParameters object itself is stored, so it is the same
                    // reference the proxy passes back.
                    context.SequenceParameters [3] = parameters;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Wait for response to OpenConnectionRequest
            if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                Debugger.Break ();

            // Confirms the result is an OpenConnectionResponse before the cast.
            DbC.AssertResponseType (this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));
            tmpResponse = (CommunicationManagementClientData.OpenConnectionResponse)context.ExecutionResult.Result;

            // Only a successful result adds a handle, and that handle comes from the response
            // because the open request carries none. A failed open adds nothing, but the client
            // still receives the response code.
            if (context.ExecutionResult.IsSuccessful ())
                AddConnection (tmpResponse.Handle);

            // Send the OpenConnectionResponse to clientHandler
            ((ICommunicationManagementClient)_client).OpenConnectionResponse (requestId, tmpResponse.ResponseCode, tmpResponse.Handle, tmpResponse.ResponseData);

            // Finishes the open sequence after the client has been answered.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // Proxy to sequence method OpenConnectionRequest.
        [SequenceImplementationFound]
        private void Sequence_OpenConnectionRequest_Proxy_D27CCD5D (SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Two int slots, 0 and 1, followed by the name and the parameters.
            Sequence_OpenConnectionRequest_Impl_D27CCD5D (context, (int)parameters [0], (int)parameters [1], (string)parameters [2], (OpenRequestParameters)parameters [3]);
        }

        // Sequence method OpenConnectionRequest.
        private void Sequence_OpenConnectionRequest (
            SequenceContext context,
            int requestId,
            int clientReference,
            string connectionName,
            OpenRequestParameters parameters)
        {
            SequenceFunction sequenceFunction = Sequence_OpenConnectionRequest_Proxy_D27CCD5D;
            if (context == null)
                context = new SequenceContext ();

            if (context.IsDisposed ())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Starts the open sequence with the client's reference and connection name.
            CoRoutine.ExecuteSequence (context, requestId, clientReference, connectionName, parameters);
        }

        // Sequence method CloseConnectionRequest.
        private void Sequence_CloseConnectionRequest_Impl_B52D0D7B (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            CloseRequestParameters parameters)
        {
            // Holds the parent's close answer.
            CommunicationManagementClientData.CloseConnectionResponse tmpResponse = default(CommunicationManagementClientData.CloseConnectionResponse);

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException ();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
                tmpResponse = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException ();

                if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                    Debugger.Break ();

                // Request the CloseConnectionRequest
                DbC.RequireMemberNotNull (this, _parent);
                ((ICommunicationManagementServer)_parent).CloseConnectionRequest (context.RequestIdentifier, handle, parameters);
                context.Yield ();

                // Suspends until the parent answers the close request.
                if (context.WaitForResponse (1))
                {
                    // Save sequence state
                    context.PushObject (tmpResponse);
                    context.SequenceParameters [0] = requestId;
                    // The request's handle is saved here because it, not anything in the response,
                    // is what gets removed on success.
                    context.SequenceParameters [1] = handle;
                    context.SequenceParameters [2] = parameters;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Wait for response to CloseConnectionRequest
            if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                Debugger.Break ();

            // Confirms the result is a CloseConnectionResponse.
            DbC.AssertResponseType (this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));
            tmpResponse = (CommunicationManagementClientData.CloseConnectionResponse)context.ExecutionResult.Result;

            // On success, removes the handle from the original request, restored from slot 1 after
            // a suspension. On failure the handle stays registered, but the client still receives
            // the response.
            if (context.ExecutionResult.IsSuccessful ())
                RemoveConnection (handle);

            // Send the CloseConnectionResponse to clientHandler
            ((ICommunicationManagementClient)_client).CloseConnectionResponse (requestId, tmpResponse.ResponseCode, tmpResponse.Parameters);

            // Ends the close sequence after the client callback.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // Proxy to sequence method CloseConnectionRequest.
        [SequenceImplementationFound]
        private void Sequence_CloseConnectionRequest_Proxy_B52D0D7B (SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Rebuilds handle and CloseRequestParameters from slots 1 and 2.
            Sequence_CloseConnectionRequest_Impl_B52D0D7B (context, (int)parameters [0], (ConnectionHandle)parameters [1], (CloseRequestParameters)parameters [2]);
        }

        // Sequence method CloseConnectionRequest.
        private void Sequence_CloseConnectionRequest (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            CloseRequestParameters parameters)
        {
            SequenceFunction sequenceFunction = Sequence_CloseConnectionRequest_Proxy_B52D0D7B;
            if (context == null)
                context = new SequenceContext ();

            if (context.IsDisposed ())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Starts the close sequence.
            CoRoutine.ExecuteSequence (context, requestId, handle, parameters);
        }

        // Sequence method AbortConnectionRequest.
        private void Sequence_AbortConnectionRequest_Impl_CF86F0D0 (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            AbortRequestParameters parameters)
        {
            // Holds the parent's abort answer.
            CommunicationManagementClientData.AbortConnectionResponse tmpResponse = default(CommunicationManagementClientData.AbortConnectionResponse);

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException ();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
                tmpResponse = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException ();

                if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                    Debugger.Break ();

                // Request the AbortConnectionRequest
                DbC.RequireMemberNotNull (this, _parent);
                ((ICommunicationManagementServer)_parent).AbortConnectionRequest (context.RequestIdentifier, handle, parameters);
                context.Yield ();

                // Suspends until the parent answers the abort request.
                if (context.WaitForResponse (1))
                {
                    // Save sequence state
                    context.PushObject (tmpResponse);
                    context.SequenceParameters [0] = requestId;
                    // The request handle is kept for the RemoveConnection call after the answer.
                    context.SequenceParameters [1] = handle;
                    context.SequenceParameters [2] = parameters;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Wait for response to AbortConnectionRequest
            if (AutomaticBreakpoints.ProcessAtomaticBreak (context))
                Debugger.Break ();

            // Confirms the result is an AbortConnectionResponse.
            DbC.AssertResponseType (this, context, typeof(CommunicationManagementClientData.AbortConnectionResponse));
            tmpResponse = (CommunicationManagementClientData.AbortConnectionResponse)context.ExecutionResult.Result;

            // Same rule as close: a failed abort keeps the handle, and the client is answered in
            // either case.
            if (context.ExecutionResult.IsSuccessful ())
                RemoveConnection (handle);

            // Send the AbortConnectionResponse to clientHandler
            ((ICommunicationManagementClient)_client).AbortConnectionResponse (requestId, tmpResponse.ResponseCode, tmpResponse.Parameters);

            // Ends the abort sequence.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // Proxy to sequence method AbortConnectionRequest.
        [SequenceImplementationFound]
        private void Sequence_AbortConnectionRequest_Proxy_CF86F0D0 (SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Rebuilds handle and AbortRequestParameters from slots 1 and 2.
            Sequence_AbortConnectionRequest_Impl_CF86F0D0 (context, (int)parameters [0], (ConnectionHandle)parameters [1], (AbortRequestParameters)parameters [2]);
        }

        // Sequence method AbortConnectionRequest.
        private void Sequence_AbortConnectionRequest (
            SequenceContext context,
            int requestId,
            ConnectionHandle handle,
            AbortRequestParameters parameters)
        {
            SequenceFunction sequenceFunction = Sequence_AbortConnectionRequest_Proxy_CF86F0D0;
            if (context == null)
                context = new SequenceContext ();

            if (context.IsDisposed ())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Starts the abort sequence.
            CoRoutine.ExecuteSequence (context, requestId, handle, parameters);
        }
        #endregion

        # region external functions interface realization
        /// <summary>
        /// Each incoming request gets its own new SequenceContext in _sequenceDomain, so concurrent
        /// requests run as separate sequences. The interface's lockReference argument becomes the
        /// sequence's lockKey.
        /// </summary>
        void ITransactionManagementServer.ExecuteTransactionsRequest (int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
        {
            Sequence_ExecuteTransactionsRequest (new SequenceContext (_sequenceDomain), requestId, handle, lockReference, transactions);
        }
    
        /// <summary>
        /// Forwards a lock request through its own sequence.
        /// </summary>
        void ITransactionManagementServer.LockConnectionRequest (int requestId, ConnectionHandle handle)
        {
            Sequence_LockConnectionRequest (new SequenceContext (_sequenceDomain), requestId, handle);
        }
    
        /// <summary>
        /// Forwards an unlock request; lockReference becomes the sequence's lockContext.
        /// </summary>
        void ITransactionManagementServer.UnlockConnectionRequest (int requestId, ConnectionHandle handle, string lockReference)
        {
            Sequence_UnlockConnectionRequest (new SequenceContext (_sequenceDomain), requestId, handle, lockReference);
        }

        /// <summary>
        /// Abort, close and open arrive through ICommunicationManagementServer but follow the same
        /// pattern of one context per request.
        /// </summary>
        void ICommunicationManagementServer.AbortConnectionRequest (int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            Sequence_AbortConnectionRequest (new SequenceContext (_sequenceDomain), requestId, handle, parameters);
        }

        void ICommunicationManagementServer.CloseConnectionRequest (int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            Sequence_CloseConnectionRequest (new SequenceContext (_sequenceDomain), requestId, handle, parameters);
        }

        /// <summary>
        /// Open carries a clientReference instead of a handle; the handle is known only from the
        /// parent's response.
        /// </summary>
        void ICommunicationManagementServer.OpenConnectionRequest (int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            Sequence_OpenConnectionRequest (new SequenceContext (_sequenceDomain), requestId, clientReference, connectionName, parameters);
        }
        #endregion

        #region Private variables

        /// <summary>
        /// Domain used for every context this server creates.
        /// </summary>
        private readonly string _sequenceDomain;

        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        private ITransactionManagementServer _parent;

        // Communication references
        private readonly ITransactionManagementClient _client;

        #endregion
    }
}
