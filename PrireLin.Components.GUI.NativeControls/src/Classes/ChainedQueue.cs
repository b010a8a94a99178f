/*
 * Implements a first-in, first-out queue as a singly linked chain of nodes. Adding at the tail and
 * taking from the head cost constant time, while removing an arbitrary item is a linear search.
 * Enqueue, Dequeue and Remove keep head, tail and count consistent and bump a revision counter.
 * Each enumerator copies that counter when created and throws from MoveNext once it differs, which
 * stops the queue from being changed inside a foreach. Reads from an empty queue return default(T)
 * instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    public class ChainedQueue<T> : IEnumerable<T>
    {
        #region Inner classes
        /// <summary>
        /// One link in the chain. Item is fixed at construction, and Next is null for the tail.
        /// </summary>
        private class ChainedQueueItem<TItem>
        {
            public readonly TItem Item;
            public ChainedQueueItem<TItem> Next;

            public ChainedQueueItem(TItem item)
            {
                this.Item = item;
            }
        }

        /// <summary>
        /// Walks the chain from head to tail. A null currentItem means MoveNext has not been called
        /// yet, which is how Current detects an unstarted enumeration.
        /// </summary>
        private class ChainedQueueEnumerator : IEnumerator<T>
        {
            private ChainedQueueItem<T> currentItem;
            private ChainedQueue<T> queue;
            private int queueRevision;

            public ChainedQueueEnumerator(ChainedQueue<T> queue)
            {
                this.queue = queue;
                this.queueRevision = queue.revision;
                this.currentItem = null;
            }

            #region IEnumerator<T> Members

            public T Current
            {
                get
                {
                    if (this.currentItem == null)
                    {
                        throw new InvalidOperationException("Enumeration not started yet");
                    }
                    return this.currentItem.Item;
                }
            }

            #endregion

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                // Any Enqueue, Dequeue or successful Remove since this enumerator was created
                // makes the next MoveNext throw.
                if (queue.revision != queueRevision)
                {
                    throw new InvalidOperationException(
                        "ChainedQueue class changed while enumerating through it!");
                }

                if (this.currentItem == null)
                {
                    if (queue.head == null)
                    {
                        return false;
                    }
                    else
                    {
                        this.currentItem = queue.head;
                        return true;
                    }
                }

                // At the end the enumerator stays on the last node, so Current keeps returning the
                // last item after MoveNext has returned false.
                if (this.currentItem.Next == null)
                {
                    return false;
                }
                this.currentItem = this.currentItem.Next;
                return true;
            }

            /// <summary>
            /// Goes back to before the first item; the revision snapshot is kept.
            /// </summary>
            public void Reset()
            {
                this.currentItem = null;
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                queue = null;
                this.currentItem = null;
            }

            #endregion
        }

        #endregion

        #region Fields
        /// <summary>
        /// Next node to dequeue. Head and tail are both null exactly when the queue is empty.
        /// </summary>
        private ChainedQueueItem<T> head;
        private ChainedQueueItem<T> tail;
        private int count;
        /// <summary>
        /// Incremented on every Enqueue, Dequeue and successful Remove; enumerators compare it to
        /// detect changes.
        /// </summary>
        private int revision;
        #endregion

        #region Constructors

        public ChainedQueue()
        {
        }

        #endregion

        #region Properties

        public int Count
        {
            get { return this.count; }
        }

        #endregion

        #region Methods

        public void Clear()
        {
            this.head = null;
            this.tail = null;
            this.count = 0;
        }

        public void Enqueue(T item)
        {
            // Because null is rejected, a null from Dequeue or Peek on a reference type can only
            // mean the queue was empty.
            if (item == null)
            {
                throw new ArgumentException("'item' mst not be null!", "item");
            }
            ChainedQueueItem<T> newItem = new ChainedQueueItem<T>(item);
            // An empty queue has no tail, so the new node becomes both ends; otherwise it is
            // linked after the current tail.
            if (this.tail == null)
            {
                this.head = newItem;
                this.tail = newItem;
            }
            else
            {
                this.tail.Next = newItem;
                this.tail = newItem;
            }
            this.count++;
            this.revision++;
        }

        public T Dequeue()
        {
            // On an empty queue this returns default(T) (null, 0 or false) and leaves count and
            // revision unchanged.
            if (this.head == null)
            {
                return default(T);
            }

            T result = this.head.Item;
            this.head = this.head.Next;

            // Taking the last node must clear tail as well, or a later Enqueue would link onto a
            // detached node.
            if (this.head == null)
            {
                this.tail = null;
            }
            this.count--;
            this.revision++;
            return result;
        }

        public T Peek()
        {
            if (this.head == null)
            {
                return default(T);
            }
            return this.head.Item;
        }

        /// <summary>
        /// Scans from the head and removes only the first node whose item Equals the argument,
        /// returning false if none matches. Stored items are never null, so the Equals call always
        /// has a receiver.
        /// </summary>
        public bool Remove(T item)
        {
            ChainedQueueItem<T> current = this.head;
            ChainedQueueItem<T> previous = null;

            while (current != null)
            {
                T testItem = current.Item;
                if (testItem.Equals(item))
                {
                    // Unlinking the head works like Dequeue. For any other node, the predecessor
                    // skips it and tail moves back if the tail was removed. Example: for A, B, C,
                    // Remove(C) sets B.Next to null and tail to B.
                    if (current == this.head)
                    {
                        this.head = this.head.Next;
                        if (this.head == null)
                        {
                            this.tail = null;
                        }
                    }
                    else
                    {
                        previous.Next = current.Next;
                        if (current == this.tail)
                        {
                            this.tail = previous;
                        }
                    }
                    this.count--;
                    this.revision++;
                    return true;
                }
                previous = current;
                current = current.Next;
            }
            return false;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return new ChainedQueueEnumerator(this);
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ChainedQueueEnumerator(this);
        }

        #endregion
    }
}
