using System;
using System.Threading;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Win32;

namespace PrireLin.Infrastructure.Threading
{
    /// <summary>
    /// A helper class to synchronize access to a resource in a way
    /// that is safe for the DoEvents function in a single thread.
    /// SO if you need a critical piece of code that is called
    /// in a single thread but may call DoEvents from other code n
    /// called to it during execution of this code and that re-call
    /// you need to protect aginst, then use this class!
    /// </summary>
    public class DoEventsSafeMutex : IDisposable
    {
        /// <summary>
        /// The event starts unsignalled; it only wakes waiters after a release.
        /// </summary>
        private AutoResetEvent _syncEvent = new AutoResetEvent(false);
        private int _syncCounter;
        /// <summary>
        /// -1 means no thread holds the mutex; managed thread ids are always positive.
        /// </summary>
        private int _threadIdHoldingTheMutex = -1;

        /// <summary>
        /// Waits until the mutex can be grabbed.
        /// </summary>
        public void WaitOne()
        {
            DbC.RequireNotDisposed(this, _syncEvent == null);
            // The mutex is not reentrant: a second WaitOne on the holding thread would wait
            // forever, so it is rejected.
            DbC.Require(this, Thread.CurrentThread.ManagedThreadId != _threadIdHoldingTheMutex, "The same thread tries to get the mutex again (recursion)");

            while (true)
            {
                // The counter is 0 when free and 1 when held; CompareExchange takes it only if it
                // was free.
                int res = Interlocked.CompareExchange(ref _syncCounter, 1, 0);
                if (res == 0)
                {
                    // we got the lock
                    break;
                }

                // A raw Win32 wait is used instead of WaitHandle.WaitOne, which pumps messages on
                // STA threads and could run reentrant code. After waking, the loop retries the
                // exchange because another waiter may have taken the lock.
                Win32Api.WaitForSingleObject(_syncEvent.SafeWaitHandle.DangerousGetHandle(), -1);
            }

            _threadIdHoldingTheMutex = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Releases the mutex so that another thread can grab it up.
        /// </summary>
        public void ReleaseMutex()
        {
            DbC.RequireNotDisposed(this, _syncEvent == null);
            DbC.Require(this, Thread.CurrentThread.ManagedThreadId == _threadIdHoldingTheMutex, "Another thread tried to release the mutex than the one holding it");
            // The owner is cleared before the counter is freed, so a new holder never has its id
            // overwritten.
            _threadIdHoldingTheMutex = -1;
            Interlocked.Exchange(ref _syncCounter, 0);
            // The auto-reset event wakes at most one waiter, which then competes again in the
            // loop.
            _syncEvent.Set();
        }

        /// <summary>
        /// Returns true if the mutex is already obtained by
        /// the current thread
        /// </summary>
        public bool HeldByCurrentThread
        {
            get
            {
                DbC.RequireNotDisposed(this, _syncEvent == null);
                return (Thread.CurrentThread.ManagedThreadId == _threadIdHoldingTheMutex);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Dispose can be called more than once; a null event marks the disposed state checked
            // by the other members.
            if (_syncEvent != null)
            {
                _syncEvent.Close();
                _syncEvent = null;
            }
        }

        #endregion
    }
}
