using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
    /// <summary>
    /// The entry point that a sequence calls on its own context, and the markers that sequence
    /// functions written in source form ([Sequence]) call on it. The CoRoutine Weaver replaces the
    /// markers by the resumable code in a post-build step, as it does for
    /// <see cref="CoRoutine.BeginSequence"/>; reached at run time they report that the step is missing.
    /// </summary>
    public partial class SequenceContext
    {
        /// <summary>
        /// Executes the sequence function set in <see cref="ContextInformation"/> with this context.
        /// </summary>
        /// <param name="sequenceParameters">the parameters the sequence function reads back from <see cref="SequenceParameters"/></param>
        public void ExecuteSequence(params object[] sequenceParameters)
        {
            CoRoutine.ExecuteSequence(this, sequenceParameters);
        }

        /// <summary>
        /// Marks the start of a sequence function in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Begin()
        {
            DbC.Fail(this, CoRoutine.WeaverMissing, null);
        }

        /// <summary>
        /// Marks the start of the next step of a sequence function in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void NextAccess()
        {
            DbC.Fail(this, CoRoutine.WeaverMissing, null);
        }

        /// <summary>
        /// Marks the end of a sequence function in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void End()
        {
            DbC.Fail(this, CoRoutine.WeaverMissing, null);
        }
    }
}
