/*
 * Runs four sequences as resumable steps that pass a child's request to the master client: abort,
 * execute transactions, lock and unlock. Each sequence has the same pattern. At position 0 it
 * sends the request to _master with the context's RequestIdentifier and yields. If
 * WaitForResponse(1) is true, it stores its arguments in SequenceParameters and returns, and a
 * later call at ExecutionPosition 1 finishes it. Otherwise it sets BreakAfterYield and finishes in
 * the same call. The abort sequence also changes the shared _openCounter and _handle that the
 * other sequences read.
 */
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Components.FdtProtocolSplitter
{
    /// <summary>
    /// The sequences of the merger that go to the shared master connection as they are: abort,
    /// transactions, lock and unlock. Like the close, each is sent with the shared handle; the
    /// handle the child passes is only stored for resuming.
    /// </summary>
    public partial class DummyParentCommunicationMerger
    {
        /// <summary>
        /// Aborts the shared master connection. Once the master has answered, the connection is gone
        /// for every child, so the open counter and the handle are reset and the next open opens the
        /// master connection again.
        /// </summary>
        private void Sequence_AbortConnectionRequest_Impl_7E7652DC(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            // A negative position means the sequence was never started.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Position 0 sends the request; position 1 is the resumed call after the response.
            if (context.ExecutionPosition != 1)
            {
                // A position above 1 means this sequence has already finished.
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                // Stops in the debugger only when the automatic-breakpoint check returns true.
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // The request goes out with _handle, not the handle argument.
                _master.AbortConnectionRequest(context.RequestIdentifier, _handle, parameters);
                context.Yield();
                // When this returns true the method ends here, and the stored parameters are what
                // the resumed call gets back.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = parameters;
                    return;
                }
                // When no wait is needed, the step after the yield runs at once in this same call.
                context.BreakAfterYield = true;
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            // Runs only after the master has answered. It resets the open counter and the handle
            // for every child, not only the child that aborted.
            _openCounter = 0;
            _handle = null;

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Executes the child's transactions on the shared master connection; the master's response
        /// is the result.
        /// </summary>
        private void Sequence_ExecuteTransactionsRequest_Impl_D3E234B0(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // lockKey and the transactions are passed on unchanged; only the handle is
                // replaced by the shared one.
                _master.ExecuteTransactionsRequest(context.RequestIdentifier, _handle, lockKey, transactions);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = lockKey;
                    context.SequenceParameters[3] = transactions;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            // No shared state changes, and the result is whatever the master answered.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        private void Sequence_LockConnectionRequest_Impl_56A69EF0(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Locks the shared connection itself, so the lock applies to every child that uses
                // _handle.
                _master.LockConnectionRequest(context.RequestIdentifier, _handle);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        private void Sequence_UnlockConnectionRequest_Impl_482E21D4(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, string lockContext)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // The child's lockContext is passed on unchanged with the shared handle.
                _master.UnlockConnectionRequest(context.RequestIdentifier, _handle, lockContext);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = client;
                    context.SequenceParameters[1] = handle;
                    context.SequenceParameters[2] = lockContext;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
