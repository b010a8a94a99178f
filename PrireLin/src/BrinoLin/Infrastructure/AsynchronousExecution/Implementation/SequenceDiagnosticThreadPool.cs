using System.Threading;

namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
    /// <summary>
    /// this class provides the threads needed for diagnostic purpose.
    /// </summary>
    public class SequenceDiagnosticThreadPool
    {
        /// <summary>
        /// get a new thread.
        /// </summary>
        /// <param name="fn">thread function</param>
        public static Thread GetThread(ThreadStart fn)
        {
            // Each call creates a new thread, and nothing is pooled.
            return new Thread(fn);
        }

        /// <summary>
        /// notifies that the thread has finished
        /// </summary>
        /// <param name="t">thread</param>
        public static void ThreadFinished(Thread t)
        {
        }
    }
}
