using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Runs a sequence function of a single step, one that starts nothing it waits for, as the
    /// sequence of the given context (the form the CoRoutine compiler gives such a function), so
    /// that the caller waiting on the context sees it finish.
    /// </summary>
    public sealed class SingleStepSequence
    {
        private readonly Action<SequenceContext> _step;

        private SingleStepSequence(Action<SequenceContext> step)
        {
            _step = step;
        }

        public static void Execute(SequenceContext context, Action<SequenceContext> step)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(new SingleStepSequence(step).Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Proxy(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            _step(context);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
