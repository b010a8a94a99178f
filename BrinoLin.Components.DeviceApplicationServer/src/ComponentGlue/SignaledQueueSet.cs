/*
 * Lets one thread serve several method-call queues through one shared semaphore. RegisterQueue
 * wraps a queue in a SetElem and returns that wrapper as the semaphore the queue should signal.
 * Each signal raises the wrapper's unhandled count and the shared semaphore. HandleOne waits on
 * the shared semaphore, then walks the slots round-robin until a wrapper claims an entry, and that
 * wrapper drains its queue. Close and Reset are forwarded to each registered queue.
 */
using System.Runtime.CompilerServices;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Threading;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
    public class SignaledQueueSet : IMethodCallQueue, ISemaphore
    {
        /// <summary>
        /// size fixes the number of slots; hostQueueIndex names the slot that GetHostQueue returns.
        /// </summary>
        public SignaledQueueSet(int size, ISemaphore Semaphore, int hostQueueIndex)
        {
            this._SetFillLevel = 0;
            this._QueueSet = new SetElem[size];
            this._Semaphore = Semaphore;
            this._NextQueueToHandle = 0;
            this._hostQueueIndex = hostQueueIndex;
        }

        /// <summary>
        /// Slots are filled in registration order. The returned SetElem is what the queue must
        /// signal, so that its Enqueue reaches this set.
        /// </summary>
        public ISemaphore RegisterQueue(MethodCallQueue queue)
        {
            SetElem entry = new SetElem(queue, this);
            this._QueueSet[this._SetFillLevel] = entry;
            _SetFillLevel++;
            return entry;
        }
        #region ISemaphore Members

        public void AddRefCount()
        {
            DbC.Fail(this, "will never called -- only for static threads");
        }

        /// <summary>
        /// Used by ProxyFactory when thread-local storage holds this set; the slot's queue is cast
        /// to IMethodCallQueueInput.
        /// </summary>
        internal IMethodCallQueueInput GetHostQueue()
        {
            return this._QueueSet[this._hostQueueIndex].GetQueue();
        }
        /// <summary>
        /// id is a slot index; the slot's count and the shared semaphore are each raised by one.
        /// </summary>
        public void SignalEnqueueOneElem(int id)
        {
            _QueueSet[id].SignalEnqueueOneElem();
        }

        public void HandleOne()
        {
            // wait until at least one entry has been enqueued
            this._Semaphore.WaitConsumeOne();
            // search the next queue, until a queue could handle one enqueued entry
            int index;
            // Each count on the shared semaphore matches one unhandled entry in some slot. Slots
            // with nothing pending return false and are skipped, and the search stops at the first
            // slot that claims an entry.
            do
            {
                index = this.GetNextQueueToHandle();
            }
            while (!this._QueueSet[index].HandleOneElem());
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        int GetNextQueueToHandle()
        {
            // Round-robin over all slots: with three slots, successive calls return 0, 1, 2, 0.
            // The Synchronized attribute makes the read, increment and wrap atomic for each set
            // instance.
            int ret = this._NextQueueToHandle++;
            this._NextQueueToHandle %= this._QueueSet.Length;
            return ret;
        }

        public void Close()
        {
            for (int i = 0; i < this._SetFillLevel; i++)
                this._QueueSet[i].Close();
        }

        public bool IsClosed()
        {
            bool allQueuesAreClosed = false;
            for (int i = 0; i < this._SetFillLevel; i++)
                allQueuesAreClosed |= this._QueueSet[i].IsClosed();
            return allQueuesAreClosed;
        }

        public void DequeueAndCallOne() { this.HandleOne(); }

        /// <summary>
        /// The timeout is ignored: it handles one call, blocking as long as HandleOne does, and
        /// then reports success.
        /// </summary>
        public bool WaitConsumeOne(int millisecondsTimeout)
        {
            this.HandleOne();
            return true;
        }

        public void Reset()
        {
            for (int i = 0; i < this._SetFillLevel; i++)
                this._QueueSet[i].Reset();
        }

        /// <summary>
        /// Signals the shared semaphore without raising any slot count.
        /// </summary>
        public void ProduceOne() { this._Semaphore.ProduceOne(); }

        public void WaitConsumeOne() { this.HandleOne(); }
        #endregion

        private readonly SetElem[] _QueueSet;
        private int _SetFillLevel;
        private int _NextQueueToHandle;
        private readonly ISemaphore _Semaphore;

        private readonly int _hostQueueIndex;

        /// <summary>
        /// A per-queue wrapper that both forwards queue operations and serves as the queue's own
        /// semaphore.
        /// </summary>
        private class SetElem : IMethodCallQueue, ISemaphore
        {

            public SetElem(IMethodCallQueue queue, ISemaphore semaphore)
            {
                this._Semaphore = semaphore;
                this._queue = queue;
                this._numUnhandledEntries = 0;

            }

            #region ISemaphore Members

            public void AddRefCount()
            {
                DbC.Fail(this, "only called for static thread assignment");
            }

            internal IMethodCallQueueInput GetQueue()
            {
                return (IMethodCallQueueInput)this._queue;
            }

            /// <summary>
            /// The count is raised under the lock before the shared signal, so a thread woken by
            /// the signal always finds a slot whose count it can claim.
            /// </summary>
            public void SignalEnqueueOneElem()
            {
                lock (this._locked_during_changes_in_active_and_numEntries)
                {
                    this._numUnhandledEntries++;
                }
                _Semaphore.ProduceOne();
            }

            /// <summary>
            /// Claims one pending entry. If no thread is draining this queue, the caller becomes
            /// the activator and runs calls until the hand-over count reaches zero. If a thread
            /// already is draining it, the entry is only added to that count and this call returns
            /// at once.
            /// </summary>
            public bool HandleOneElem()
            {
                bool ret = false;

                // count one as being handled -- if the Thread is not active, 
                // activate the thread
                bool startActivator = false;
                lock (this._locked_during_changes_in_active_and_numEntries)
                {
                    if (this._numUnhandledEntries > 0)
                    {
                        // start an activator, if the queue is not active right now
                        if (!this._active)
                        {
                            this._active = true;
                            startActivator = true;
                        }
                        // this count is used by the activator, that knows how many elements need to be handled over
                        System.Threading.Interlocked.Increment(ref this._numEntriesToHandleInActivatorThread);
                        // this count is used by anyone to decide if this queue can deliver one entry, without constantly blocking
                        this._numUnhandledEntries --;
                        ret = true;
                    }
                }

                if (startActivator)
                {
                    // remain active as long as more entries arrived, while we were handling our last entry
                    while (this._active)
                    {
                        // remain active as long as the requested Number of Elements has not been handled
                        do
                        {
                            this._queue.DequeueAndCallOne();
                        }
                        while (System.Threading.Interlocked.Decrement(ref this._numEntriesToHandleInActivatorThread) > 0);

                        // This check uses the same lock as the claims, so a claim that arrives now
                        // either lands before the check and keeps the loop going, or sees _active
                        // false and starts its own activator.
                        lock (this._locked_during_changes_in_active_and_numEntries)
                        {
                            // go into sleeping mode
                            if (this._numEntriesToHandleInActivatorThread == 0)
                                this._active = false;
                        }
                    }
                }

                return ret;
            }

            public void Close() { this._queue.Close(); }

            public bool IsClosed() { return this._queue.IsClosed(); }

            public void DequeueAndCallOne() { this._queue.DequeueAndCallOne(); }

            public void Reset() { this._queue.Reset(); }

            /// <summary>
            /// A queue that signals its semaphore lands here, which records the entry for this slot
            /// and signals the shared semaphore.
            /// </summary>
            public void ProduceOne() { this.SignalEnqueueOneElem(); }

            /// <summary>
            /// No waiting is needed here, because the set's HandleOne has already consumed the
            /// shared semaphore before the queue dequeues.
            /// </summary>
            public void WaitConsumeOne()
            {
                // not needed
                return;
            }

            public bool WaitConsumeOne(int millisecondsTimeout) { return true; }

            #endregion

            /// <summary>
            /// Guards _active and _numUnhandledEntries together;
            /// _numEntriesToHandleInActivatorThread is also changed with Interlocked outside this
            /// lock.
            /// </summary>
            private readonly object _locked_during_changes_in_active_and_numEntries = new object();
            private bool _active;
            private int _numUnhandledEntries;
            private int _numEntriesToHandleInActivatorThread;
            private readonly IMethodCallQueue _queue;
            private readonly ISemaphore _Semaphore;
        }
    }
}
