using System;
using System.Threading;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Infrastructure.Threading
{
    /// <summary>
    /// Counting semaphore for threads that must not run other work while they wait (the companion
    /// of <see cref="DoEventsSafeMutex"/>): the wait blocks on a semaphore handle only. Not on a
    /// monitor: the FDT 1.2 host's pool threads all wait on one such semaphore for the process's
    /// life, and Mono's Environment.Exit hangs while several threads wait on one monitor.
    /// </summary>
    public class DoEventsSafeSemaphore : IDisposable
    {
        private readonly Semaphore _semaphore = new Semaphore(0, int.MaxValue);
        private int _waiting;
        private volatile bool _disposed;

        public void ProduceOne()
        {
            DbC.RequireNotDisposed(this, _disposed);
            _semaphore.Release();
        }

        public void WaitConsumeOne()
        {
            DbC.RequireNotDisposed(this, _disposed);
            Interlocked.Increment(ref _waiting);
            try
            {
                _semaphore.WaitOne();
            }
            finally
            {
                Interlocked.Decrement(ref _waiting);
            }
            DbC.RequireNotDisposed(this, _disposed);
        }

        /// <summary>
        /// Wakes the waiting threads; they fail their disposed check.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            int waiting = Volatile.Read(ref _waiting);
            if (waiting > 0)
            {
                _semaphore.Release(waiting);
            }
        }
    }
}
