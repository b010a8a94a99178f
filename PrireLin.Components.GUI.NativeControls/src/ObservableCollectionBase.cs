/*
 * Turns the CollectionBase change hooks into one CollectionChanged event that fires twice per
 * change: a before notice (Adding, ReplacingItem, Removing) ahead of the base hook and an after
 * notice (Added, ItemReplaced, Removed, Cleared) once the base Complete hook has run. Each notice
 * carries the affected items as an array with their index. A handler that throws on a before
 * notice stops the change, because the hook runs before the list is modified.
 */
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls
{
	public abstract class ObservableCollectionBase : CollectionBase
	{
		public event ObservableCollectionChangedEventHandler CollectionChanged;

		protected virtual void OnCollectionChanged(ObservableCollectionChangedEventArgs e)
		{
			if (CollectionChanged != null)
			{
				CollectionChanged(this, e);
			}
		}


		/// <summary>
		/// Shared between OnClear and OnClearComplete: the items are gone when the Complete hook
		/// runs, so the snapshot is taken first and dropped after the event.
		/// </summary>
		private ObservableCollectionChangedEventArgs clearEventArgs = null;

		protected override void OnClear()
		{
			// Clone copies the item references before the list is emptied, so Cleared handlers can
			// see what was removed.
			clearEventArgs = new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Cleared, (IList)InnerList.Clone(), 0, null, -1);
			base.OnClear(); // required call
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete(); // required call
			OnCollectionChanged(clearEventArgs);
			clearEventArgs = null;
		}

		protected override void OnInsert(int index, object value)
		{
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Adding, null, -1, new object[] { value }, index));
			base.OnInsert (index, value); // required call
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value); // required call
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Added, null, -1, new object[] { value }, index));
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.ReplacingItem, new object[] { oldValue }, index, new object[] { newValue }, index));
			base.OnSet (index, oldValue, newValue); // required call
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue); // required call
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.ItemReplaced, new object[] { oldValue }, index, new object[] { newValue }, index));
		}

		protected override void OnRemove(int index, object value)
		{
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Removing, new object[] { value }, index, null, -1));
				base.OnRemove (index, value); // required call
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value); // required call
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Removed, new object[] { value }, index, null, -1));
		}


		protected void AddRange_(IList range)
		{
			// New items land after the existing ones, e.g. 3 items plus a range of 2 reports
			// insert index 3.
			int insertIndex = List.Count;

			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Adding, null, -1, range, insertIndex));
			// Goes straight to InnerList, so the per-item OnInsert and OnValidate hooks do not run
			// and only the two range notices are raised.
			InnerList.AddRange(range);
			OnCollectionChanged(new ObservableCollectionChangedEventArgs(ObservableCollectionChangedAction.Added, null, -1, range, insertIndex));
		}
	}
}
