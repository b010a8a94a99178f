using System;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
	/// <summary>
	/// Passed to each OnExit and OnEntry of one SetState: the state before the switch and its
	/// target, the same for every call.
	/// </summary>
	public class StateMachineStateActionArgs : EventArgs
	{
		public readonly StateMachineState PreviousState;
		public readonly StateMachineState NextState;

		public StateMachineStateActionArgs(StateMachineState previousState, StateMachineState nextState)
		{
			PreviousState = previousState;
			NextState = nextState;
		}
	}
}
