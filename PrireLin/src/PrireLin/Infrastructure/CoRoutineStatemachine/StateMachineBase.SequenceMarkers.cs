using System;
using System.ComponentModel;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
    /// <summary>
    /// What the actions and guards of a state machine written in source form call: the entry point
    /// that runs such an action as a sequence, and the markers of its steps
    /// (<c>SequenceBegin()</c> ... <c>Yield()</c> <c>CoRoutine.YieldPoint(n)</c> ... <c>SequenceFinished()</c>).
    /// The CoRoutine Weaver replaces the markers by the resumable code in a post-build step, as it
    /// does for <see cref="CoRoutine.BeginSequence"/>; reached at run time they report that the step is missing.
    /// </summary>
    public abstract partial class StateMachineBase
    {
        /// <summary>
        /// Runs an action or guard in source form as the sequence of the given context; on every
        /// resume the action is called again with the same arguments.
        /// </summary>
        protected void ExecuteSequence(ActionHandler sequence, SequenceContext context, object[] args)
        {
            // A null context starts a new run; a disposed one cannot be reused.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(new ActionSequence(sequence).Proxy);
            CoRoutine.ExecuteSequence(context, args);
        }

        /// <summary>
        /// Marks the start of an action in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static void SequenceBegin()
        {
            DbC.Fail(typeof(StateMachineBase), CoRoutine.WeaverMissing, null);
        }

        /// <summary>
        /// Marks the end of the block that reads the arguments of an action in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static void SequenceEnd()
        {
            DbC.Fail(typeof(StateMachineBase), CoRoutine.WeaverMissing, null);
        }

        /// <summary>
        /// Marks the place where an action in source form waits for the response of its child sequence.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static void Yield()
        {
            DbC.Fail(typeof(StateMachineBase), CoRoutine.WeaverMissing, null);
        }

        /// <summary>
        /// Marks the end of an action in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static void SequenceFinished()
        {
            DbC.Fail(typeof(StateMachineBase), CoRoutine.WeaverMissing, null);
        }

        /// <summary>
        /// The sequence function of an action run by <see cref="ExecuteSequence"/>: it hands the
        /// stored arguments back to the action.
        /// </summary>
        private sealed class ActionSequence
        {
            private readonly ActionHandler _sequence;

            public ActionSequence(ActionHandler sequence)
            {
                _sequence = sequence;
            }

            [SequenceImplementationFound]
            public void Proxy(SequenceContext context)
            {
                _sequence(context, context.SequenceParameters);
            }
        }
    }
}
