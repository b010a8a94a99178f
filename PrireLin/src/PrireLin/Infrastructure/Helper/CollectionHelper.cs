using System;
using System.Collections;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Collection based on <code>CollectionBase</code> but allows
    /// to fire events with an <code>IList</code> parameter. This
    /// allows to fire only one event for the whole list.</p>
    /// </summary>
    public abstract class ObservableCollectionBase : CollectionBase
    {
        protected ObservableCollectionBase()
        {
        }
        #region CollectionChanged event

        /// <summary>
        /// Event signaling a collection has changed.
        /// </summary>
        public event ObservableCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Fire the event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCollectionChanged(ObservableCollectionChangedEventArgs e)
        {
            // The event is read twice, so a handler removed between the null check and the call
            // could leave a null delegate; there is no local copy here.
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }
        #endregion

        #region internal CollectionBase methods

        #region Clear

        /// <summary>
        /// Carries the pre-clear snapshot from OnClear to OnClearComplete; it is reset to null
        /// after every Clear.
        /// </summary>
        private ObservableCollectionChangedEventArgs _clearEventArgs = null;

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnClear()
        {
            // save away a copy of our list for the event because OnClearComplete happens after it's cleared 
            _clearEventArgs = new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Cleared,
                  (IList)InnerList.Clone(),
                  0,
                  null,
                  -1);

            // The snapshot must be taken before the base call, because after it the inner list is
            // empty.
            base.OnClear();
        }

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnClearComplete()
        {
            base.OnClearComplete();

            // Raised after the base call, so the Cleared event reports the items that were removed
            // through the snapshot, not the empty live list.
            OnCollectionChanged(_clearEventArgs);
            _clearEventArgs = null;
        }
        #endregion

        #region Insert and Add

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnInsert(int index, object value)
        {
            // The Adding event runs before the item is stored; if a handler throws, CollectionBase
            // does not perform the insert.
            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Adding,
                  null,
                  -1,
                  new object[] { value },
                  index));

            base.OnInsert(index, value);
        }

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            // Added is raised only once the insert is in the list, so handlers see the new count.
            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Added,
                  null,
                  -1,
                  new object[] { value },
                  index));
        }
        #endregion

        #region Set

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // Both old and new values are reported at the same index, since a set replaces in
            // place.
            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Setting,
                  new object[] { oldValue },
                  index,
                  new object[] { newValue },
                  index));

            base.OnSet(index, oldValue, newValue);
        }

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);

            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Set,
                  new object[] { oldValue },
                  index,
                  new object[] { newValue },
                  index));
        }
        #endregion

        #region Remove

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnRemove(int index, object value)
        {
            // Removing runs while the item is still in the list, so OldStartingIndex still points
            // at it.
            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Removing,
                  new object[] { value },
                  index,
                  null,
                  -1));

            base.OnRemove(index, value);
        }

        /// <summary> 
        /// (see <see cref="System.Collections.CollectionBase"/>) 
        /// </summary> 
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
                  ObservableCollectionChangedAction.Removed,
                  new object[] { value },
                  index,
                  null,
                  -1));
        }
        #endregion

        #endregion

        /// <summary>
        /// Writes to InnerList directly, so OnInsert and OnInsertComplete do not fire per item;
        /// only the two range events are raised. An empty range still raises both events.
        /// </summary>
        protected void AddRange_(IList range)
        {
            // Taken before the add, so for a list of 3 receiving 2 items the new items start at
            // index 3.
            int startingIndex = this.List.Count;
            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
              ObservableCollectionChangedAction.Adding, // this means that the items are being added (but not yet added) 
              null, // so there's no old items to list 
              -1,  // and no old starting position 
              range,  // and these are the new items 
              startingIndex)); // new starting position 
            InnerList.AddRange(range);
            OnCollectionChanged(new ObservableCollectionChangedEventArgs(
              ObservableCollectionChangedAction.Added, // this means that the items have been added 
              null, // so there's no old items to list 
              -1, // and no old starting position 
              range, // and these are the new items 
              startingIndex)); // new starting position 
        }
    }

    /// <summary>
    /// Collection Changed Event Handler.
    /// </summary>
    public delegate void ObservableCollectionChangedEventHandler(
      object sender, ObservableCollectionChangedEventArgs e);

    /// <summary>
    /// Collection changed EventArgs.
    /// </summary>
    public class ObservableCollectionChangedEventArgs : EventArgs
    {
        #region Members

        /// <summary>
        /// Index -1 means that side of the change has no items, e.g. OldStartingIndex for an add.
        /// </summary>
        private readonly ObservableCollectionChangedAction _action;
        private readonly IList _newItems;
        private readonly IList _oldItems;
        private readonly int _newStartingIndex;
        private readonly int _oldStartingIndex;

        #endregion
        #region C'tors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction action,
          IList oldItems,
          int oldStartingIndex,
          IList newItems,
          int newStartingIndex)
        {
            _action = action;
            _oldItems = oldItems;
            _oldStartingIndex = oldStartingIndex;
            _newItems = newItems;
            _newStartingIndex = newStartingIndex;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Type of changed event.
        /// </summary>
        public ObservableCollectionChangedAction Action
        {
            get { return _action; }
        }
        /// <summary>
        /// The list of new items.
        /// </summary>
        public IList NewItems
        {
            get { return _newItems; }
        }
        /// <summary>
        /// The list of old items.
        /// </summary>
        public IList OldItems
        {
            get { return _oldItems; }
        }


        public int NewStartingIndex
        {
            get { return _newStartingIndex; }
        }

        public int OldStartingIndex
        {
            get { return _oldStartingIndex; }
        }

        #endregion
    }
}
