/*
 * Rewrites the signal of each incoming call before the base manager connector executes it, so that
 * BrinoLin and internal response signals reach the base execution as ContinueSequenceExecution.
 */
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.LifetimeManager
{
	/// <summary>
	/// The lifetime manager connector
	/// </summary>
	internal class LifetimeManagerConnector : ManagerConnectorBase
	{
		#region Methods (2) 

		public override void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
		{
			// The signal is mapped before the base call, so the base execution only ever sees the
			// rewritten signal for matching responses.
			base.Execute(callIdentifier, mapSignal(callRuntimeInformation));
		}

		/// <summary>
		/// BrinoLin and internal response signals are rewritten to ContinueSequenceExecution.
		/// Everything else passes through unchanged.
		/// </summary>
		private CallRuntimeInformation mapSignal(CallRuntimeInformation call)
		{
			CallRuntimeInformation result = call;
			// Both conditions must hold: a BrinoLin request signal, for example, or a response
			// signal of any other host signal type, keeps its signal unchanged.
			if (call.DTMStateMachineSignal.GetSignalType() == HostSignalType.BrinoLin ||
				call.DTMStateMachineSignal.GetSignalType() == HostSignalType.Internal)
				if (call.DTMStateMachineSignal is ResponseSignal)
					result.SetSignal(InternalSignals.ContinueSequenceExecution);
			return result;
		}

		#endregion Methods 
	}
}
