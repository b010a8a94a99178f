using System;
using System.Collections;

namespace PrireLin.Infrastructure.Statemachine
{
	/// <summary>
	/// A state of a synchronous hierarchical state machine: its substates (one of them the initial
	/// state), the transitions it handles, and the handlers run on entry and exit. A state that is
	/// left is remembered by its superstate as history state.
	/// </summary>
	public class State
	{
		private readonly int _stateID;
		private readonly EntryHandler _entryHandler;
		private readonly ExitHandler _exitHandler;
		private readonly SubstateCollection _substates;
		private readonly TransitionCollection _transitions;
		private State _superstate;
		private State _initialState;
		private State _historyState;

		public State(int stateID) : this(stateID, null, null)
		{
		}

		public State(int stateID, EntryHandler entryHandler) : this(stateID, entryHandler, null)
		{
		}

		public State(int stateID, ExitHandler exitHandler) : this(stateID, null, exitHandler)
		{
		}

		public State(int stateID, EntryHandler entryHandler, ExitHandler exitHandler)
		{
			_stateID = stateID;
			_entryHandler = entryHandler;
			_exitHandler = exitHandler;
			_substates = new SubstateCollection(this);
			_transitions = new TransitionCollection(this);
		}

		public int ID
		{
			get { return _stateID; }
		}

		public SubstateCollection Substates
		{
			get { return _substates; }
		}

		public TransitionCollection Transitions
		{
			get { return _transitions; }
		}

		public State Superstate
		{
			get { return _superstate; }
			set
			{
				if (value == this)
					throw new ArgumentException("The superstate cannot be the same as this state.");
				_superstate = value;
			}
		}

		public State InitialState
		{
			get { return _initialState; }
			set
			{
				if (value == this)
					throw new ArgumentException("State cannot be an initial state to itself.");
				if (value.Superstate != this)
					throw new ArgumentException("State is not a direct substate.");
				_initialState = value;
				_historyState = value;
			}
		}

		public HistoryType HistoryType { get; set; }

		/// <summary>
		/// Offers the event to the transitions of this state, in the order they were added, until
		/// one fires; a state without transitions for the event hands it to its superstate.
		/// </summary>
		internal TransitionResult Dispatch(State origin, int eventID, object[] args)
		{
			ICollection transitions = _transitions[eventID];
			if (transitions != null)
			{
				foreach (Transition transition in transitions)
				{
					TransitionResult result = transition.Fire(origin, args);
					if (result.HasFired)
						return result;
				}
				return TransitionResult.NotFired;
			}
			return _superstate != null ? _superstate.Dispatch(origin, eventID, args) : TransitionResult.NotFired;
		}

		internal void Entry()
		{
			if (_entryHandler != null)
				_entryHandler();
		}

		internal void Exit()
		{
			if (_exitHandler != null)
				_exitHandler();
			if (_superstate != null)
				_superstate._historyState = this;
		}

		/// <summary>
		/// Enters the substates below this (already entered) state as its history type says and
		/// returns the innermost state that is current then.
		/// </summary>
		internal State EnterByHistory()
		{
			if (_initialState == null)
				return this;
			switch (HistoryType)
			{
				case HistoryType.Shallow:
					return _historyState.enterShallow();
				case HistoryType.Deep:
					return _historyState.enterDeep();
				default:
					return _initialState.enterShallow();
			}
		}

		private State enterShallow()
		{
			Entry();
			return _initialState != null ? _initialState.enterShallow() : this;
		}

		private State enterDeep()
		{
			Entry();
			return _historyState != null ? _historyState.enterDeep() : this;
		}
	}

	/// <summary>
	/// The substates of a state; adding a state makes the owner its superstate.
	/// </summary>
	public class SubstateCollection : IEnumerable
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
			if (_substates.Contains(substate))
				return;
			_substates.Add(substate);
			substate.Superstate = _owner;
		}

		public int Count
		{
			get { return _substates.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return _substates.GetEnumerator();
		}
	}

	/// <summary>
	/// The transitions of a state, grouped by the event that triggers them.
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
			transition.Source = _owner;
			ArrayList transitions = (ArrayList)_transitionsByEvent[eventID];
			if (transitions == null)
				_transitionsByEvent.Add(eventID, transitions = new ArrayList());
			transitions.Add(transition);
		}

		/// <summary>
		/// The transitions of the event, or null when the state has none for it.
		/// </summary>
		public ICollection this[int eventID]
		{
			get { return (ICollection)_transitionsByEvent[eventID]; }
		}
	}
}
