/*
 * Each entry method packs its arguments into an object array and passes StartSequence a delegate
 * to its proxy. StartSequence creates a context when none is given, rejects a disposed one, stores
 * the proxy as the context's sequence function and runs it through CoRoutine.ExecuteSequence with
 * the array. Each proxy unpacks context.SequenceParameters by index and casts each item to the
 * type the matching _Impl method expects. The array order in an entry method and the index order
 * in its proxy must therefore stay in step, or the casts fail. Lock and unlock share one proxy
 * that always ends in NotSupportedException.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Frameworks.Communication.Profinet
{
    /// <summary>
    /// The sequence entry points of the bridge: each starts (or continues as a child) the
    /// position-based implementation in ProfinetBridge.cs through its proxy, which reads the
    /// parameters back from the context on every resume.
    /// </summary>
    public partial class ProfinetBridge
    {
        /// <summary>
        /// Message of the ObjectDisposedException thrown when a context whose sequence has already
        /// finished and been disposed is passed in again.
        /// </summary>
        private const string ContextDisposedMessage = "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.";

        private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, object[] parameters)
        {
            // A null context starts a fresh sequence; a given context is reused, and a disposed
            // one cannot run another sequence.
            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", ContextDisposedMessage);

            // The function must be stored on the context before ExecuteSequence, which receives
            // only the context and the parameters.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, parameters);
        }

        private void Sequence_OnConnectionAborted(SequenceContext context)
        {
            // An empty array is passed because the implementation takes only the context.
            StartSequence(context, new SequenceFunction(Sequence_OnConnectionAborted_Proxy), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_OnConnectionAborted_Proxy(SequenceContext context)
        {
            Sequence_OnConnectionAborted_Impl(context);
        }

        public void Sequence_OpenConnectionRequest(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters)
        {
            StartSequence(context, new SequenceFunction(Sequence_OpenConnectionRequest_Proxy), new object[] { client, clientReference, connectionName, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_OpenConnectionRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            // Index 1 is unboxed to int, so a null or non-int value in that slot throws instead of
            // reaching the implementation.
            Sequence_OpenConnectionRequest_Impl(context, (ICommunicationManagementClient)p[0], (int)p[1], (string)p[2], (OpenRequestParameters)p[3]);
        }

        public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            StartSequence(context, new SequenceFunction(Sequence_CloseConnectionRequest_Proxy), new object[] { client, handle, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_CloseConnectionRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_CloseConnectionRequest_Impl(context, (ICommunicationManagementClient)p[0], (ConnectionHandle)p[1], (CloseRequestParameters)p[2]);
        }

        public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            StartSequence(context, new SequenceFunction(Sequence_AbortConnectionRequest_Proxy), new object[] { client, handle, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_AbortConnectionRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_AbortConnectionRequest_Impl(context, (ICommunicationManagementClient)p[0], (ConnectionHandle)p[1], (AbortRequestParameters)p[2]);
        }

        public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            StartSequence(context, new SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy), new object[] { client, handle, lockKey, transactions });
        }

        [SequenceImplementationFound]
        private void Sequence_ExecuteTransactionsRequest_Proxy(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_ExecuteTransactionsRequest_Impl(context, (ITransactionManagementClient)p[0], (ConnectionHandle)p[1], (string)p[2], (TransactionRequestBase[])p[3]);
        }

        private void Sequence_CheckCloseParentConnection(SequenceContext context)
        {
            // Like the abort handler, this passes no parameters; its proxy hands only the context
            // to the implementation.
            StartSequence(context, new SequenceFunction(Sequence_CheckCloseParentConnection_Proxy), new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_CheckCloseParentConnection_Proxy(SequenceContext context)
        {
            Sequence_CheckCloseParentConnection_Impl(context);
        }

        /// <summary>
        /// Locking a bridged connection is not supported (as in the Obtanor bridge).
        /// </summary>
        public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            // Lock passes two parameters and unlock three, but the shared proxy reads none of
            // them.
            StartSequence(context, new SequenceFunction(Sequence_LockUnlockConnectionRequest_Proxy), new object[] { client, handle });
        }

        public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            StartSequence(context, new SequenceFunction(Sequence_LockUnlockConnectionRequest_Proxy), new object[] { client, handle, lockContext });
        }

        [SequenceImplementationFound]
        private void Sequence_LockUnlockConnectionRequest_Proxy(SequenceContext context)
        {
            // A negative position throws ExecutionNotStartedException and a position above zero
            // throws ExecutionFinishedException. Only position zero reaches the
            // NotSupportedException below.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 0)
                throw new ExecutionFinishedException();
            // The state is set to Running before the throw, so the exception is raised while the
            // sequence is marked as running.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            throw new NotSupportedException();
        }
    }
}
