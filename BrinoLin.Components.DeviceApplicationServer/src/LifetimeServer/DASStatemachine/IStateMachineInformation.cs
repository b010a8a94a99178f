/*
 * Lets callers ask whether the state machine is in an integer state.
 */
namespace BrinoLin.Components.DeviceApplicationServer.LifetimeServer.DASStatemachine
{
	public interface IStateMachineInformation
	{
		bool IsInState(int State);
	}
}
