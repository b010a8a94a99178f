using System;
using System.Collections.Generic;

namespace PrireLin.Infrastructure.Statemachine
{
	/// <summary>
	/// Synchronous state machine that handles its events in the thread that executes it: Send
	/// queues an event (a priority event at the front), Execute handles the queued events one
	/// after the other, including those that actions send meanwhile.
	/// </summary>
	public abstract class PassiveStateMachine
	{
		private readonly LinkedList<KeyValuePair<int, object[]>> _events = new LinkedList<KeyValuePair<int, object[]>>();
		private State _currentState;
		private bool _executing;

		public event TransitionCompletedEventHandler TransitionCompleted;

		/// <summary>
		/// Handlers for states without their own entry or exit action.
		/// </summary>
		protected readonly EntryHandler _emptyEntryHandler = EmptyEntryExitAction;
		protected readonly ExitHandler _emptyExitHandler = EmptyEntryExitAction;

		private static void EmptyEntryExitAction()
		{
		}

		public StateMachineType StateMachineType
		{
			get { return StateMachineType.Passive; }
		}

		/// <summary>
		/// The ID of the current (innermost) state; 0 before initialization.
		/// </summary>
		public int CurrentStateID
		{
			get { return _currentState != null ? _currentState.ID : 0; }
		}

		/// <summary>
		/// The current (innermost) state; null before initialization.
		/// </summary>
		protected State currentState
		{
			get { return _currentState; }
		}

		public string CurrentStateName
		{
			get { return State2String(CurrentStateID); }
		}

		/// <summary>
		/// Result an action leaves for the TransitionCompleted event.
		/// </summary>
		protected object ActionResult { get; set; }

		/// <summary>
		/// Enters the initial state with its superstates (outermost first) and its substates as
		/// their history types say.
		/// </summary>
		protected void Initialize(State initialState)
		{
			if (initialState == null)
				throw new ArgumentNullException("initialState");
			Stack<State> entries = new Stack<State>();
			for (State state = initialState; state != null; state = state.Superstate)
				entries.Push(state);
			while (entries.Count > 0)
				entries.Pop().Entry();
			_currentState = initialState.EnterByHistory();
		}

		public void Send(int eventID, params object[] args)
		{
			_events.AddLast(new KeyValuePair<int, object[]>(eventID, args));
		}

		public void SendPriority(int eventID, params object[] args)
		{
			_events.AddFirst(new KeyValuePair<int, object[]>(eventID, args));
		}

		/// <summary>
		/// Handles the queued events; a call made while events are being handled (from an action)
		/// returns at once, the running call handles the new events too. Returns false when an
		/// event found no transition that fired.
		/// </summary>
		public bool Execute()
		{
			if (_executing)
				return true;
			_executing = true;
			bool handled = true;
			try
			{
				while (true)
				{
					if (_events.Count == 0)
						return handled;
					KeyValuePair<int, object[]> next = _events.First.Value;
					_events.RemoveFirst();
					handled &= dispatch(next.Key, next.Value);
				}
			}
			finally
			{
				_executing = false;
			}
		}

		public void SendAndExecute(int eventID, params object[] args)
		{
			Send(eventID, args);
			Execute();
		}

		public void SendPriorityAndExecute(int eventID, params object[] args)
		{
			SendPriority(eventID, args);
			Execute();
		}

		protected virtual void OnTransitionCompleted(TransitionCompletedEventArgs e)
		{
			if (TransitionCompleted != null)
				TransitionCompleted(this, e);
		}

		protected abstract string Event2String(int eventId);

		protected abstract string State2String(int stateId);

		private bool dispatch(int eventID, object[] args)
		{
			if (_currentState == null)
				throw new InvalidOperationException("The state machine has not been initialized.");
			ActionResult = null;
			TransitionResult result = _currentState.Dispatch(_currentState, eventID, args);
			if (!result.HasFired)
				return false;
			if (result.NewState != null)
				_currentState = result.NewState;
			OnTransitionCompleted(new TransitionCompletedEventArgs(CurrentStateID, eventID, ActionResult, null));
			return true;
		}
	}
}
