/*
 * Keeps the child states of one owner state and links each child back to the owner as it is added.
 * Add checks everything before it changes anything, so a rejected child leaves both the list and
 * the child's Superstate as they were. Nothing in the class removes an entry. The ICollection
 * members read straight through to the inner ArrayList, and SyncRoot is the collection object
 * itself.
 */
using System;
using System.Collections;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// The substates of a state; adding a state makes the owner its superstate.
	/// </summary>
	public class SubstateCollection : ICollection
	{
		private readonly State _owner;
		private readonly ArrayList _substates = new ArrayList();

		public SubstateCollection(State owner)
		{
			_owner = owner;
		}

		public void Add(State substate)
		{
			if (substate == null)
				throw new ArgumentNullException("substate");
			if (substate == _owner)
				throw new ArgumentException("A state cannot be a substate of itself.");
			// Adding a child that is already in the list returns before the superstate check, so a
			// repeated Add is a no-op, not an error.
			if (_substates.Contains(substate))
				return;
			if (substate.Superstate != null && substate.Superstate != _owner)
				throw new ArgumentException("The state is already a substate of another state.");

			_substates.Add(substate);
			substate.Superstate = _owner;
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public int Count
		{
			get { return _substates.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			_substates.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public IEnumerator GetEnumerator()
		{
			return _substates.GetEnumerator();
		}
	}
}
