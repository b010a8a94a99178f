using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
	public class StateMachineLogEventArgs : EventArgs
	{
		public readonly string Message;

		public StateMachineLogEventArgs(string message)
		{
			Message = message;
		}
	}

	/// <summary>
	/// Root of a state tree. It tracks the current state and runs exit and entry actions on each
	/// transition.
	/// </summary>
	public class StateMachine : StateMachineState
	{
		#region Events
		public event EventHandler<StateMachineLogEventArgs> Log;
		#endregion

		#region Member vars
		private StateMachineState currentState;
		private StateMachineState pendingState;
		private bool setStateInProgress;
		private bool loggingEnabled;
		#endregion

		#region Constructor
		public StateMachine(string name = "")
			: base(name)
		{
		}
		#endregion

		#region Public Properties
		public bool LoggingEnabled
		{
			get { return loggingEnabled; }
			set {  loggingEnabled = value; }
		}

		public StateMachineState CurrentState
		{
			get { return currentState; }
		}
		#endregion

		#region Methods

		// the tricky thing about this method is that a state's OnExit and 
		// OnEntry methods can themselves reentrantly call SetState
		public void SetState(StateMachineState newState)
		{
			// if we are already setting the state, this is nested, so don't do the actual work,
			// just record the requested state, and have the outer call pick it up and use it
			if (setStateInProgress)
			{
				// Only the last target requested during a transition is kept; earlier nested
				// requests are dropped.
				this.pendingState = newState;
				return;
			}

			DoLog("SetState > {0}", newState.Name);

			setStateInProgress = true;
			this.pendingState = null;
			try
			{

			if (newState.StateMachine != this)
			{
				throw new ArgumentException("'newState' is not part of this state machine!");
			}
			// First call OnExit for all exited states
			// Need to find lowest common ancestor (so we don't call OnExit/OnEntry
			// for that state and its parents)

			StateMachineState lca = this.currentState;
			// Exits states upward from the current one until reaching an ancestor-or-self of
			// newState, the lowest common ancestor, which is neither exited nor entered. From
			// A.B.C to A.D: exit C, exit B, enter D.
			while (lca != null)
			{
				StateMachineState test = newState;
				while (test != null)
				{
					if (lca == test)
					{
						break;
					}
					test = test.Parent;
				}
				if (test != null)
				{
					break;
				}
				DoLog("OnExit > {0}", lca.Name);
				lca.OnExit(new StateMachineStateActionArgs(currentState, newState));
				lca = lca.Parent;
			}
			// Nothing is entered when newState is that ancestor itself, such as setting the
			// current state again.
			if ((newState != null) && (newState != lca))
			{
				// OnEntry all entered states
				Stack<StateMachineState> statesToEnter = new Stack<StateMachineState>();
				// Collected bottom-up and popped so entry runs from the outermost state down to
				// newState.
				var runner = newState;
				while (runner != lca)
				{
					statesToEnter.Push(runner);
					runner = runner.Parent;
				}
				while (statesToEnter.Count > 0)
				{
					var enteredState = statesToEnter.Pop();
					DoLog("OnEntry > {0}", enteredState.Name);
					enteredState.OnEntry(new StateMachineStateActionArgs(currentState, newState));
				}
			}
			// Assigned only after all actions ran, so handlers still see the old state in
			// CurrentState.
			currentState = newState;
			}
			finally
			{
				setStateInProgress = false;
			}

			// Applies the target a handler requested during this transition, as a fresh top-level
			// call.
			if (this.pendingState != null)
			{
				SetState(this.pendingState);
			}
		}
		#endregion

		#region Helper-Methods
		private void DoLog(string message, params string[] args)
		{
			if (loggingEnabled)
			{
				string name= string.IsNullOrEmpty(this.Name) ? "StateMachine" : this.Name;
				// Formats only when arguments are given, so a message containing braces and no
				// arguments is not parsed.
				string msg= args == null || args.Length==0 ? message : string.Format(message, args);
				OnLog(new StateMachineLogEventArgs(string.Format("{0} > {1}", name, msg)));
			}
		}

		protected virtual void OnLog(StateMachineLogEventArgs e)
		{
			if (Log!= null)
			{
				Log(this, e);
			}
		}
		#endregion
	}
}
