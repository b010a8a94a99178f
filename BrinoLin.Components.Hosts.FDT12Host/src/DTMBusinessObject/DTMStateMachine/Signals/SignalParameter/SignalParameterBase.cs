/*
 * Common abstract base for all signal parameter objects; it holds no state.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter
{
	public abstract class SignalParameterBase
	{
		protected SignalParameterBase()
		{
		}
	}
}
