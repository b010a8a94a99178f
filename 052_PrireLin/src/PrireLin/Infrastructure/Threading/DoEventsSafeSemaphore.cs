using System;
using System.Threading;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Infrastructure.Threading
{
    /// <summary>
    /// Counting semaphore for threads that must not run other work while they wait (the companion
    /// of <see cref="DoEventsSafeMutex"/>): the wait blocks on a monitor only.
    /// </summary>
    public class DoEventsSafeSemaphore : IDisposable
    {
        private readonly object _syncRoot = new object();
        private int _count;
        private bool _disposed;

        public void ProduceOne()
        {
            lock (_syncRoot)
            {
                DbC.RequireNotDisposed(this, _disposed);
                _count++;
                Monitor.Pulse(_syncRoot);
            }
        }

        public void WaitConsumeOne()
        {
            lock (_syncRoot)
            {
                DbC.RequireNotDisposed(this, _disposed);
                while (_count == 0)
                {
                    Monitor.Wait(_syncRoot);
                    DbC.RequireNotDisposed(this, _disposed);
                }
                _count--;
            }
        }

        /// <summary>
        /// Wakes the waiting threads; they fail their disposed check.
        /// </summary>
        public void Dispose()
        {
            lock (_syncRoot)
            {
                _disposed = true;
                Monitor.PulseAll(_syncRoot);
            }
        }
    }
}
