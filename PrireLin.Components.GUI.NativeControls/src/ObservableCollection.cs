/*
 * Wraps a private List<T> behind IList<T> and raises CollectionChanged around each change. Add,
 * insert, replace and remove raise the event twice with one shared args object. The first raise
 * carries an "-ing" action before the list changes, and the same object is then switched to the
 * "-ed" action afterwards. Clear raises the event once, after the list is emptied, with a copy of
 * the removed items. Reads, searches and enumeration pass straight to the inner list. A handler
 * that throws during the "-ing" phase stops the change, because the exception propagates before
 * the list is touched.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls
{

    /// <exclude /> 
    public class ObservableCollectionGen<T> : IList<T>
    {
        public event EventHandler<ObservableCollectionChangedEventArgs<T>> CollectionChanged;

        /// <summary>
        /// Backing storage; every mutation must go through the members below so that events are
        /// raised.
        /// </summary>
        private List<T> innerList = new List<T>();

        public ObservableCollectionGen()
            : base()
        {
        }

        /// <summary>
        /// Runs during construction, before any handler can subscribe, so these initial items raise
        /// no observed events.
        /// </summary>
        public ObservableCollectionGen(IList<T> items)
            : this()
        {
            this.AddRange(items);
        }

        public void AddRange(params T[] items)
        {
            // The cast picks the IList<T> overload, avoiding a call back into this params
            // overload.
            this.AddRange((IList<T>) items);
        }

        public void AddRange(IEnumerable<T> items)
        {
            // The sequence is copied first so it is enumerated once, and both event raises see the
            // same fixed item list.
            List<T> temp = new List<T>(items);
            this.AddRange((IList<T>) temp);
        }

        /// <summary>
        /// NewStartingIndex is the count before adding, which is where the first new item lands.
        /// Example: 3 items plus 2 added gives index 3, and the new items occupy 3 and 4. The given
        /// list itself is passed in the event args.
        /// </summary>
        public void AddRange(IList<T> items)
        {            
            ObservableCollectionChangedEventArgs<T> e = new ObservableCollectionChangedEventArgs<T>(ObservableCollectionChangedAction.Adding, null, -1, items, innerList.Count);
            this.OnCollectionChanged(e);

            this.innerList.AddRange(items);

            e.Action = ObservableCollectionChangedAction.Added;
            this.OnCollectionChanged(e);
        }

        #region ICollection<T> Members

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int Count
        {
            get { return innerList.Count; }
        }

        public bool Contains(T item)
        {
            return innerList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            innerList.CopyTo(array, arrayIndex);
        }

        #endregion

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return innerList.IndexOf(item);
        }

        public T this[int index]
        {
            get
            {
                // Checked here so the exception names "index" in the same way as the setter and
                // the mutating methods.
                if ((index < 0) || (index >= this.innerList.Count))
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return this.innerList[index];
            }
            set
            {
                if ((index < 0) || (index >= this.innerList.Count))
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                             
                // A replace reports the old and the new value at the same index.
                ObservableCollectionChangedEventArgs<T> e = new ObservableCollectionChangedEventArgs<T>(ObservableCollectionChangedAction.Replacing, new T[] { this.innerList[index] }, index, new T[] { value }, index);
                OnCollectionChanged(e);

                this.innerList[index] = value;

                e.Action = ObservableCollectionChangedAction.Replaced;
                OnCollectionChanged(e);
            }
        }

        public void Add(T item)
        {
            // New item index is the current count, its position after the append.
            ObservableCollectionChangedEventArgs<T> e = new ObservableCollectionChangedEventArgs<T>(ObservableCollectionChangedAction.Adding, null, -1, new T[] { item }, innerList.Count);
            OnCollectionChanged(e);

            this.innerList.Add(item);

            e.Action = ObservableCollectionChangedAction.Added;
            OnCollectionChanged(e);
        }

        public void Insert(int index, T item)
        {
            // index equal to Count is allowed and appends at the end.
            if ((index < 0) || (index > this.innerList.Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }

            ObservableCollectionChangedEventArgs<T> e = new ObservableCollectionChangedEventArgs<T>(ObservableCollectionChangedAction.Adding, null, -1, new T[] { item }, index);
            OnCollectionChanged(e);

            this.innerList.Insert(index, item);

            e.Action = ObservableCollectionChangedAction.Added;
            OnCollectionChanged(e);
        }

        /// <summary>
        /// Only the first equal item is removed, and it goes through RemoveAt so that events are
        /// raised. A missing item returns false with no events.
        /// </summary>
        public bool Remove(T item)
        {
            int index = this.innerList.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            this.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            if ((index < 0) || (index >= this.innerList.Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // Captured before removal so both phases can report the removed item.
            T item = this.innerList[index];
            
            ObservableCollectionChangedEventArgs<T> e = new ObservableCollectionChangedEventArgs<T>(ObservableCollectionChangedAction.Removing, new T[] { item }, index, null, -1);
            OnCollectionChanged(e);

            this.innerList.RemoveAt(index);

            e.Action = ObservableCollectionChangedAction.Removed;
            OnCollectionChanged(e);
        }

        public void Clear()
        {
            // The copy is needed because the list is emptied before the event is raised. There is
            // a single Cleared event with no "-ing" phase, and it is raised even when the
            // collection is already empty.
            ObservableCollectionChangedEventArgs<T> e = new ObservableCollectionChangedEventArgs<T>(ObservableCollectionChangedAction.Cleared, new List<T>(this.innerList), 0, null, -1);
            this.innerList.Clear();
            this.OnCollectionChanged(e);
        }

        #endregion

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public IEnumerator<T> GetEnumerator()
        {
            // The list's own enumerator throws InvalidOperationException if the collection changes
            // during enumeration.
            return this.innerList.GetEnumerator();
        }

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Virtual, so subclasses can observe or intercept every change. Nothing happens when there
        /// are no subscribers.
        /// </summary>
        protected virtual void OnCollectionChanged(ObservableCollectionChangedEventArgs<T> e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }

    /// <exclude />
    public class ObservableCollectionChangedEventArgs<T> : EventArgs
    {
        private ObservableCollectionChangedAction action;
        private IList<T> newItems;
        private IList<T> oldItems;
        /// <summary>
        /// Index fields hold -1 on the side that has no items; oldItems or newItems is null there.
        /// </summary>
        private int newStartingIndex;
        private int oldStartingIndex;

        public ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction action, IList<T> oldItems, int oldStartingIndex, IList<T> newItems, int newStartingIndex)
        {
            this.action = action;
            this.oldItems = oldItems;
            this.oldStartingIndex = oldStartingIndex;
            this.newItems = newItems;
            this.newStartingIndex = newStartingIndex;
        }

        public ObservableCollectionChangedAction Action
        {
            get { return this.action; }
            // Internal so the collection can switch one args object from the "-ing" to the "-ed"
            // phase. A handler that keeps the object will see Action change after the first raise.
            internal set { this.action = value; }
        }

        public IList<T> NewItems
        {
            get { return this.newItems; }
        }

        public IList<T> OldItems
        {
            get { return this.oldItems; }
        }

        public int NewStartingIndex
        {
            get { return this.newStartingIndex; }
        }

        public int OldStartingIndex
        {
            get { return this.oldStartingIndex; }
        }
    }

}
