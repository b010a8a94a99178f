using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
    /// <summary>
    /// Markers that sequence functions written in source form ([Sequence]) use; the CoRoutine
    /// Weaver replaces them by the resumable code in a post-build step, as it does for
    /// <see cref="SequenceAttribute"/>. Reached at run time they report that the step is missing.
    /// </summary>
    public static partial class CoRoutine
    {
        internal const string WeaverMissing = "Please use CoRoutine Compiler utility in Post Build Step to enable CoRoutines support.";

        /// <summary>
        /// Marks the start of a sequence function in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void BeginSequence(SequenceContext context)
        {
            DbC.Fail(typeof(CoRoutine), WeaverMissing, null);
        }

        /// <summary>
        /// Marks the place where a sequence in source form waits for the response of its request.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void YieldAndWaitForResponse(SequenceContext context)
        {
            DbC.Fail(typeof(CoRoutine), WeaverMissing, null);
        }

        /// <summary>
        /// Marks a numbered resume point of a sequence in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void YieldPoint(int executionPosition)
        {
            DbC.Fail(typeof(CoRoutine), WeaverMissing, null);
        }
    }
}
