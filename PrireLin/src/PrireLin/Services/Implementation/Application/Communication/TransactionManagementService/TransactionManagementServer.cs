/*
 * Bridges a transaction-management client to a master coordinator. Each public request (execute
 * transactions, lock a connection, unlock a connection) starts a coroutine sequence. The sequence
 * forwards the call to the master with this server's own coroutine client as the reply target,
 * yields until a response arrives, and then passes the typed response to the original client.
 * Lock-state changes raised by the coroutine client are forwarded to the original client as well.
 * All three sequences follow the same path: the public entry point builds a fresh context for the
 * domain name, a wrapper binds a proxy delegate and packs the parameters, and
 * CoRoutine.ExecuteSequence drives the proxy, which unpacks them into a two-position Impl method.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using System;
using System.Diagnostics;
using CommAppTypeInterface=BrinoLin.Services.Application.Communication.TransactionManagementService;
using CommAppClientDataInterface=BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData;
namespace PrireLin.Services.Implementation.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// Serves one original client per instance and registers with the base class using the same
    /// domain name, master and clients.
    /// </summary>
    public class TransactionManagementServer : CommunicationManagementServer, ITransactionManagementServer
    {
        /// <summary>
        /// Receives every response and lock-state notification; it is set to null in Dispose, after
        /// which the assertion in LockStateChangedNotification fails.
        /// </summary>
        private CommAppTypeInterface.ITransactionManagementClient _originalClient;
        /// <summary>
        /// Each Impl method asserts this is non-null before forwarding a request; Dispose clears
        /// it, and its null value also tells Dispose whether the event was already detached.
        /// </summary>
        private ITransactionManagementMasterServer _master;
        /// <summary>
        /// Handed to the master as the reply target for every forwarded request, so responses come
        /// back into this server's sequences; its LockStateChanged event is relayed to the original
        /// client.
        /// </summary>
        private readonly TransactionManagementClient _myCoRoutineClient;

        /// <summary>
        /// Creates a new coroutine client of its own; the other overload lets the caller supply
        /// one.
        /// </summary>
        public TransactionManagementServer(string sequenceDomainName, ITransactionManagementMasterServer master, CommAppTypeInterface.ITransactionManagementClient originalClient)
        : this(sequenceDomainName, master, originalClient, new TransactionManagementClient())
        {
        }

        public TransactionManagementServer(string sequenceDomainName, ITransactionManagementMasterServer master, CommAppTypeInterface.ITransactionManagementClient originalClient, TransactionManagementClient myCoRoutineClient): base(sequenceDomainName, master, originalClient, myCoRoutineClient)
        {
            this._master = master;
            this._originalClient = originalClient;
            this._myCoRoutineClient = myCoRoutineClient;
            // This subscription is removed in Dispose, but only while _master is still non-null.
            this._myCoRoutineClient.LockStateChanged+=new TransactionManagementClient.LockStateChangedEventHandler(LockStateChangedNotification);
        }

        /// <summary>
        /// Relays a lock-state change from the coordinator to the original client. The handle and
        /// the new state are forwarded as received.
        /// </summary>
        public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState)
        {
            // Fails once Dispose has cleared the original client, even though the coroutine client
            // may still raise events.
            DbC.Assert(this, this._originalClient != null, "I have not client to call!");
            this._originalClient.LockStateChangedNotification(handle, newLockState);
        }

        /// <summary>
        /// Every call starts a new sequence with a new context named after the constructor's domain
        /// name, so concurrent requests do not share execution state.
        /// </summary>
        public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            Sequence_ExecuteTransactionsRequest(new SequenceContext(this._sequenceDomainName), requestId, handle, lockKey, transactions);
        }

        public void LockConnectionRequest(int requestId, ConnectionHandle handle)
        {
            Sequence_LockConnectionRequest(new SequenceContext(this._sequenceDomainName), requestId, handle);
        }

        public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockContext)
        {
            Sequence_UnlockConnectionRequest(new SequenceContext(this._sequenceDomainName), requestId, handle, lockContext);
        }

        /// <summary>
        /// Runs in two positions: at position 0 it forwards the request and yields; at position 1
        /// it reads the master's response and relays it. A negative position means the sequence
        /// never started, and a position above 1 means it has already finished; both throw.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl_BC7B976E(SequenceContext context, int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            CommAppClientDataInterface.ExecuteTransactionsResponse responseRec = default (CommAppClientDataInterface.ExecuteTransactionsResponse);
            if(context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // On resume the position is nonzero, so this pops the value pushed before the return
            // below, keeping the context's object stack balanced; on the first pass nothing was
            // pushed and nothing is popped.
            if(context.ExecutionPosition != 0)
                responseRec = (CommAppClientDataInterface.ExecuteTransactionsResponse)(context.PopObject());
            // Example: first call at position 0 skips the pop, enters this block and calls the
            // master; when resumed at position 1 it pops, skips this block and goes straight to
            // reading the result.
            if(context.ExecutionPosition != 1)
            {
                if(context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if(AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                DbC.Assert(this, this._master != null, "I have not master to call!");
                // A child context ties the master's sub-sequence to this one, so its result
                // becomes this context's ExecutionResult.
                _master.Sequence_ExecuteTransactionsRequest(context.NewChild(), _myCoRoutineClient, handle, lockKey, transactions);
                context.Yield();
                // When waiting is needed, the local and all arguments are stored in the context
                // before returning, because the proxy rebuilds the call from SequenceParameters on
                // resume. When it returns false, execution falls through to read the result within
                // this same call.
                if(context.WaitForResponse(1))
                {
                    context.PushObject(responseRec);
                    // Indices must match the order the proxy casts them in and the array built in
                    // the wrapper.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = lockKey;
                    context.SequenceParameters[3] = transactions;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if(AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            // Checks the result type first, so the following as-cast yields the expected response
            // object.
            DbC.AssertResponseType(this, context, typeof(CommAppClientDataInterface.ExecuteTransactionsResponse));
            responseRec = context.ExecutionResult.Result as CommAppClientDataInterface.ExecuteTransactionsResponse;

            // The request id comes from this call's arguments (kept across the yield), while the
            // code, handle and transaction responses come from the master's reply.
            this._originalClient.ExecuteTransactionsResponse(requestId, responseRec.ResponseCode, responseRec.Handle, responseRec.TransactionResponses);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Adapts the untyped SequenceFunction signature to the typed Impl; the casts assume
        /// SequenceParameters still holds four values in the wrapper's order.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ExecuteTransactionsRequest_Proxy_BC7B976E(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_ExecuteTransactionsRequest_Impl_BC7B976E(context, (int)(parameters[0]), (ConnectionHandle)(parameters[1]), (string)(parameters[2]), (TransactionRequestBase[])(parameters[3]));
        }

        /// <summary>
        /// Binds the proxy to the context and starts it; a null context is replaced with a new one,
        /// and a disposed context is rejected because its sequence has already finished.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest(SequenceContext context, int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            SequenceFunction function = new SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy_BC7B976E);
            if(context == null)
                context = new SequenceContext();
            if(context.IsDisposed())
                throw (new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."));
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] {requestId, handle, lockKey, transactions};
            // The parameter array becomes context.SequenceParameters, which the proxy reads on
            // every entry.
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Same two-position flow as the execute sequence; the relayed response also carries the
        /// lock reference returned by the master.
        /// </summary>
        private void Sequence_LockConnectionRequest_Impl_850F3B2B(SequenceContext context, int requestId, ConnectionHandle handle)
        {
            CommAppClientDataInterface.LockConnectionResponse responseRec = default (CommAppClientDataInterface.LockConnectionResponse);
            if(context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if(context.ExecutionPosition != 0)
                responseRec = (CommAppClientDataInterface.LockConnectionResponse)(context.PopObject());
            if(context.ExecutionPosition != 1)
            {
                if(context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if(AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                DbC.Assert(this, this._master != null, "I have not master to call!");
                // Only the handle goes to the master; the request id stays local and is restored
                // from SequenceParameters on resume.
                _master.Sequence_LockConnectionRequest(context.NewChild(), _myCoRoutineClient, handle);
                context.Yield();
                if(context.WaitForResponse(1))
                {
                    context.PushObject(responseRec);
                    // Two parameters are saved here, matching the two casts in the proxy.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = handle;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if(AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            DbC.AssertResponseType(this, context, typeof(CommAppClientDataInterface.LockConnectionResponse));
            responseRec = context.ExecutionResult.Result as CommAppClientDataInterface.LockConnectionResponse;

            // Passes the lock reference through unchanged to the original client.
            this._originalClient.LockConnectionResponse(requestId, responseRec.ResponseCode, responseRec.Handle, responseRec.LockReference);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_LockConnectionRequest_Proxy_850F3B2B(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_LockConnectionRequest_Impl_850F3B2B(context, (int)(parameters[0]), (ConnectionHandle)(parameters[1]));
        }

        private void Sequence_LockConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle)
        {
            SequenceFunction function = new SequenceFunction(Sequence_LockConnectionRequest_Proxy_850F3B2B);
            if(context == null)
                context = new SequenceContext();
            if(context.IsDisposed())
                throw (new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."));
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] {requestId, handle};
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Same two-position flow; the lock context is forwarded to the master, and the response
        /// relayed back has no lock reference.
        /// </summary>
        private void Sequence_UnlockConnectionRequest_Impl_8552CE5D(SequenceContext context, int requestId, ConnectionHandle handle, string lockContext)
        {
            CommAppClientDataInterface.UnlockConnectionResponse responseRec = default (CommAppClientDataInterface.UnlockConnectionResponse);
            if(context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if(context.ExecutionPosition != 0)
                responseRec = (CommAppClientDataInterface.UnlockConnectionResponse)(context.PopObject());
            if(context.ExecutionPosition != 1)
            {
                if(context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if(AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                DbC.Assert(this, this._master != null, "I have not master to call!");
                _master.Sequence_UnlockConnectionRequest(context.NewChild(), _myCoRoutineClient, handle, lockContext);
                context.Yield();
                if(context.WaitForResponse(1))
                {
                    context.PushObject(responseRec);
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = handle;
                    // Saved so the proxy can cast index 2 back to a string on resume.
                    context.SequenceParameters[2] = lockContext;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if(AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            DbC.AssertResponseType(this, context, typeof(CommAppClientDataInterface.UnlockConnectionResponse));
            responseRec = context.ExecutionResult.Result as CommAppClientDataInterface.UnlockConnectionResponse;

            // Only the code and handle are relayed for an unlock.
            this._originalClient.UnlockConnectionResponse(requestId, responseRec.ResponseCode, responseRec.Handle);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_UnlockConnectionRequest_Proxy_8552CE5D(SequenceContext context)
        {
            Object[] parameters = context.SequenceParameters;
            Sequence_UnlockConnectionRequest_Impl_8552CE5D(context, (int)(parameters[0]), (ConnectionHandle)(parameters[1]), (string)(parameters[2]));
        }

        /// <summary>
        /// Packs three parameters, in the order the unlock proxy reads them.
        /// </summary>
        private void Sequence_UnlockConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle, string lockContext)
        {
            SequenceFunction function = new SequenceFunction(Sequence_UnlockConnectionRequest_Proxy_8552CE5D);
            if(context == null)
                context = new SequenceContext();
            if(context.IsDisposed())
                throw (new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."));
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] {requestId, handle, lockContext};
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Detaches from the coroutine client only while _master is set and then clears it, so a
        /// second Dispose skips the unsubscription; the original client is cleared in either case
        /// before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(this._master != null)
                {
                    // A new delegate for the same target and method compares equal to the one
                    // added in the constructor, so this removes that subscription.
                    this._myCoRoutineClient.LockStateChanged-=new TransactionManagementClient.LockStateChangedEventHandler(LockStateChangedNotification);
                    this._master = null;
                }
                this._originalClient = null;
            }
            base.Dispose(disposing);
        }
    }
}
