/*
 * Holds ActionHandler entries in insertion order in an untyped list and exposes count, copy and
 * enumeration through ICollection.
 */
using System;
using System.Collections;

namespace PrireLin.Infrastructure.CoRoutineStatemachine {
	public class ActionCollection : ICollection {
		private readonly ArrayList _actions = new ArrayList();

		public void Add(ActionHandler action) {
			_actions.Add(action);
		}

		/// <summary>
		/// Removes only the first matching entry, and does nothing if no entry matches.
		/// </summary>
		public void Remove(ActionHandler action) {
			_actions.Remove(action);
		}

		public bool IsSynchronized {
			get { return false; }
		}

		public int Count {
			get { return _actions.Count; }
		}

		public void CopyTo(Array array, int index) {
			_actions.CopyTo(array, index);
		}

		public object SyncRoot {
			get { return this; }
		}

		public IEnumerator GetEnumerator() {
			return _actions.GetEnumerator();
		}
	}
}
