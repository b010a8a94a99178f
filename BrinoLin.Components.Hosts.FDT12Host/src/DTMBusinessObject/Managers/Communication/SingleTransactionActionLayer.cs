/*
 * Runs a transaction request as a resumable coroutine sequence, so that requests sharing this
 * layer's mutex are taken in turn. TransactionRequestRequest starts the launcher with a new
 * context. The launcher registers the proxy as the sequence function. Whenever the runtime resumes
 * the sequence, the proxy unpacks the saved arguments into the implementation. The implementation
 * continues from the context's ExecutionPosition: it waits on the mutex, runs the inner
 * transaction request in a child context, then releases the mutex and marks the sequence finished.
 */
using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Components.Hosts.FDT12Host.Filters;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.ExecutionGatewayService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    internal class SingleTransactionActionLayer : CommunicationManagerActionLayer
    {
        /// <summary>
        /// The mutex is created with the same domain name the sequences use. It is held from the
        /// start step until the final step releases it.
        /// </summary>
        private readonly CoRoutineMutex _mutex;
        public SingleTransactionActionLayer(HostRuntimeInformation hostRuntimeInformation, FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter)
            : base(hostRuntimeInformation, fdtOutgoingCallAdapter)
        {
            _mutex = new CoRoutineMutex(_sequenceDomainName);
        }
        #region CommunicationManagerActionLayer Members

        internal override void TransactionRequestRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            Sequence_SerializedTransactionRequestRequest(new SequenceContext(_sequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Each return after a true WaitForResponse suspends the sequence. The arguments are first
        /// written into SequenceParameters so the proxy can hand them back on resume.
        /// </summary>
        private void Sequence_SerializedTransactionRequestRequest_Impl_282505E6(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Positions run from 0 to 2. A negative position means the sequence has not started,
            // and anything above _Final (2) means it has finished; both are rejected before any
            // step runs.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionInProgress;
            int position = context.ExecutionPosition;
            if (position > (int)Sequence_ExecutePositionType._Final) throw new ExecutionFinishedException();
            bool checkBreakpoint = true;
            if (position == (int)Sequence_ExecutePositionType._Initial)
            {
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                // A true result is treated as having to wait, so the sequence suspends at _1. With
                // false it carries on at once and clears checkBreakpoint, because the breakpoint
                // hook already ran in this call.
                if (_mutex.WaitOne(context.RequestIdentifier))
                {
                    context.Yield();
                    if (context.WaitForResponse((int)Sequence_ExecutePositionType._1))
                    {
                        context.SequenceParameters[(int)Sequence_ParameterIndices.callIdentifier] = callIdentifier;
                        context.SequenceParameters[(int)Sequence_ParameterIndices.callRuntimeInformation] = callRuntimeInformation;
                        return;
                    }
                    // This is reached when WaitForResponse returns false, so execution continues
                    // into the next position within this same call.
                    context.BreakAfterYield = true;
                }
                else
                {
                    checkBreakpoint = false;
                }
                position = (int)Sequence_ExecutePositionType._1;
            }
            if (position == (int)Sequence_ExecutePositionType._1)
            {
                if (checkBreakpoint && AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                // The inner request runs in a child of this context. The mutex is freed only after
                // the resume at _Final, so the next request waits for this inner sequence.
                Sequence_TransactionRequestRequest(context.NewChild(), callIdentifier, callRuntimeInformation);
                context.Yield();
                if (context.WaitForResponse((int)Sequence_ExecutePositionType._Final))
                {
                    context.SequenceParameters[(int)Sequence_ParameterIndices.callIdentifier] = callIdentifier;
                    context.SequenceParameters[(int)Sequence_ParameterIndices.callRuntimeInformation] = callRuntimeInformation;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            _mutex.ReleaseMutex();
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
        }
        [SequenceImplementationFoundAttribute]
        private void Sequence_SerializedTransactionRequestRequest_Proxy_282505E6(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_SerializedTransactionRequestRequest_Impl_282505E6(context, ((int)(parameters[((int)(Sequence_ParameterIndices.callIdentifier))])), ((CallRuntimeInformation)(parameters[((int)(Sequence_ParameterIndices.callRuntimeInformation))])));
        }
        private enum Sequence_ExecutePositionType
        {
            _Initial = 0,
            _1 = 1,
            _Final = 2
        }
        /// <summary>
        /// These indices must match the order of the object array built in the launcher:
        /// callIdentifier at 0 and callRuntimeInformation at 1.
        /// </summary>
        private enum Sequence_ParameterIndices
        {
            callIdentifier = 0,
            callRuntimeInformation = 1
        }
        private void Sequence_SerializedTransactionRequestRequest(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            SequenceFunction executionFunction = new SequenceFunction(Sequence_SerializedTransactionRequestRequest_Proxy_282505E6);
            // A null context gets a fresh one built without the domain name. A disposed context is
            // rejected because its sequence already ran to the end.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = executionFunction;
            CoRoutine.ExecuteSequence(context, new object[] { callIdentifier, callRuntimeInformation });
        }

        #endregion
    }
}
