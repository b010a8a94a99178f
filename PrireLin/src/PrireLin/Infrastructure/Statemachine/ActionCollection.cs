using System.Collections;

namespace PrireLin.Infrastructure.Statemachine
{
	/// <summary>
	/// Ordered list of ActionHandler entries that can be added, removed, counted, copied and
	/// enumerated through ICollection.
	/// </summary>
	public class ActionCollection : ICollection
	{
		private ArrayList __actions = new ArrayList();
		public void Add(ActionHandler action)
		{
			__actions.Add(action);
		}

		public void Remove(ActionHandler action)
		{
			// Removes only the first matching entry; as with ArrayList.Remove, an absent handler
			// is ignored.
			__actions.Remove(action);
		}


		#region ICollection Members
		public bool IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			get { return __actions.Count; }
		}

		public void CopyTo(System.Array array, int index)
		{
			__actions.CopyTo(array, index);
		}

		public object SyncRoot
		{
			// Offers itself as the lock object, while IsSynchronized reports that the collection
			// does no locking of its own.
			get { return this; }
		}
		#endregion

		#region IEnumerable Members
		public IEnumerator GetEnumerator()
		{
			return __actions.GetEnumerator();
		}
		#endregion
	}
}
