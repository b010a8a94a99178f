/*
 * Runs one resumable sequence that passes a call on to _target by reflection and turns the
 * target's later answer into the sequence's result. The call is made at position 0, the sequence
 * yields, and the answer is handled at position 1. _nestedCallHandles holds the handle only while
 * the call is outstanding.
 */
namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    using System.Diagnostics;
    using System.Reflection;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Extension.Fdt.Topology;
    using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService;

    public partial class DirectServer
    {
        /// <summary>
        /// Position 0 calls the request method on the target under this sequence's request identifier
        /// and yields; position 1 resumes when the target's response arrived on the client proxy and
        /// hands it on, serialized, as the ExecuteIncomingCallResponse of this sequence.
        /// </summary>
        private void Sequence_Execute_Impl_F809E91E(SequenceContext context, NestedCallHandle nestedCallHandle, MethodBase method, object[] functionParameters)
        {
            // A negative position means the sequence was never started; positions above 1 are
            // rejected below as finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // The first slot is overwritten next, so the array needs at least one element.
                DbC.Require(this, functionParameters != null && functionParameters.Length > 0, "The first parameter must be the 'int' requestId");

                // The target answers on the client proxy under the request id it was called with.
                functionParameters[0] = context.RequestIdentifier;
                _nestedCallHandles.Add(nestedCallHandle);
                method.Invoke(_target, functionParameters);
                context.Yield();
                // When this returns true, the arguments are kept in SequenceParameters for the
                // pass at position 1 and this pass returns. Otherwise execution falls through to
                // the response part in this same pass.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = nestedCallHandle;
                    context.SequenceParameters[1] = method;
                    context.SequenceParameters[2] = functionParameters;
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // The handle is removed before the response is checked, so a failed assertion below
            // does not leave it registered.
            _nestedCallHandles.Remove(nestedCallHandle);
            DirectArgHelper.DirectCallValue response = context.ExecutionResult.ResponseParameters[0] as DirectArgHelper.DirectCallValue;
            DbC.Assert(this, response != null, "Sequence_Execute: the target's response is no DirectCallValue");
            // The result keeps this sequence's request identifier and the target's response code,
            // and it serializes the DirectCallValue with the same _binder.
            context.SetSequenceResult(new DirectExecutionClientData.ExecuteIncomingCallResponse(
                context.RequestIdentifier, context.ExecutionResult.ResponseCode, DirectArgHelper.Obj2Xml(response, _binder)));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
