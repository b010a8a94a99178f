using System;
using System.Collections;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// The transitions of a state, grouped by the event that triggers them. The transitions of one
	/// event are tried in the order they were added.
	/// </summary>
	public class TransitionCollection
	{
		private readonly State _owner;
		private readonly Hashtable _transitionsByEvent = new Hashtable();

		public TransitionCollection(State owner)
		{
			_owner = owner;
		}

		public void Add(int eventID, Transition transition)
		{
			if (transition == null)
				throw new ArgumentNullException("transition");
			if (transition.Source != null)
				throw new ArgumentException("The transition already belongs to a state.");

			transition.Source = _owner;
			ArrayList transitions = (ArrayList) _transitionsByEvent[eventID];
			if (transitions == null)
			{
				transitions = new ArrayList();
				_transitionsByEvent.Add(eventID, transitions);
			}
			transitions.Add(transition);
		}

		/// <summary>
		/// The transitions of the event, or null when the state has none for it.
		/// </summary>
		public ICollection this[int eventID]
		{
			get { return (ICollection) _transitionsByEvent[eventID]; }
		}
	}
}
