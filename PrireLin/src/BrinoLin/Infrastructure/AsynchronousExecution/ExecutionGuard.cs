using System;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Infrastructure.AsynchronousExecution
{
    /// <summary>
    /// Marker that a sequence function written in source form puts around its body
    /// (<c>using (ExecutionGuard.Execute(context)) { ... }</c>); the CoRoutine Weaver replaces the
    /// block by the resumable code in a post-build step, as it does for
    /// <see cref="CoRoutine.BeginSequence"/>. Reached at run time it reports that the step is missing.
    /// </summary>
    public static class ExecutionGuard
    {
        /// <summary>
        /// Marks the body of a sequence function in source form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IDisposable Execute(SequenceContext context)
        {
            DbC.Fail(typeof(ExecutionGuard), CoRoutine.WeaverMissing, null);
            return null;
        }
    }
}
