using System;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// Outcome of dispatching an event to a state: whether a transition fired, the state that is
	/// current afterwards (null when the transition stays in the current state or none fired), and
	/// the error that stopped it, if any.
	/// </summary>
	public class TransitionResult
	{
		private readonly bool _hasFired;
		private readonly State _newState;
		private readonly Exception _error;

		public TransitionResult(bool hasFired, State newState, Exception error)
		{
			_hasFired = hasFired;
			_newState = newState;
			_error = error;
		}

		public bool HasFired
		{
			get { return _hasFired; }
		}

		public State NewState
		{
			get { return _newState; }
		}

		public Exception Error
		{
			get { return _error; }
		}
	}
}
