using System.Collections.Generic;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager.StateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
	/// <summary>
	/// This connector serializes signals to the parameter manager's master state machine and its
	/// extra state machines.
	/// </summary>
	internal class ParameterManagerConnector : ManagerConnectorBase
	{
		#region - Private Members

		/// <summary>
		/// Additional state machines which receive the signals.
		/// </summary>
		private IManagerStateMachine[] _States = null;
		/// <summary>
		/// Contains execute value.
		/// </summary>
		private bool _Execute = true;

		/// <summary>
		/// Signals raised while another signal is being processed are queued here and handled by
		/// the outer loop in arrival order.
		/// </summary>
		private readonly Queue<QueueItem> _queue = new Queue<QueueItem>();

		#endregion
		/// <summary>
		/// Method for filling of the Queue
		/// </summary>
		public override void Execute(int id, BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.CallRuntimeInformation call)
		{

			// Insert into queue
			_queue.Enqueue(new QueueItem(call, id));

			// If Execute is re-entered from a SendAndExecute, the signal is only queued, so
			// signals are never processed in a nested way.
			if (_Execute)
			{
				// Block the re-execution of the code
				_Execute = false;
				// Execute all with loop because execute call can occur in 
				// execution of sendAndExecute (Flag 'Execute')
				while (_queue.Count > 0)
				{
					QueueItem queueItem = _queue.Dequeue();
					// Only the master receives the mapped signal, while the additional machines
					// receive the original call.
					CallRuntimeInformation mappedCall = mapSignal(queueItem.Call);
					Log.Info(_managerStateMachine, "Execute signal: " + queueItem.Call.DTMStateMachineSignal + " (" + queueItem.Call.CallIdentifier + ")");
					bool executed = _managerStateMachine.SendAndExecute((int) mappedCall.DTMStateMachineSignal, queueItem.Id, mappedCall);

					Log.Info(_managerStateMachine, "Finished executing signal: " + queueItem.Call.DTMStateMachineSignal + " (" + queueItem.Call.CallIdentifier + ")");
					// SetStateMachine must have set _States first, because this loop does not
					// handle null.
					foreach (IManagerStateMachine state in _States)
					{
						Log.Info(state, "Execute signal: " + queueItem.Call.DTMStateMachineSignal + " (" + queueItem.Call.CallIdentifier + ")");
						// The non-short-circuit "|" makes every machine receive the signal even
						// after one has already handled it.
						executed = executed | state.SendAndExecute((int)queueItem.Call.DTMStateMachineSignal, queueItem.Id, queueItem.Call);
						Log.Info(state, "Finished executing signal: " + queueItem.Call.DTMStateMachineSignal + " (" + queueItem.Call.CallIdentifier + ")");
					}

					// No response signal was handled
					// Prevents stop of communication
					if (!executed)
					{
						// When no machine takes the signal, a default response is sent so the
						// caller waiting for a reply is not left blocked.
						Log.Info(_managerStateMachine, "Signal: " + queueItem.Call.DTMStateMachineSignal + " CallIdentifier: " + queueItem.Call.CallIdentifier + " was ignored, sending default response");
						// No need to wait for manager response 
						_managerStateMachine.SendAndExecute((int)InternalSignals.ProcessDefaultResponse, queueItem.Id, mapSignal(queueItem.Call));
					}

				} // while (_queue.Count > 0)

				// Allow the re-execution of the code when their is no signal left in queue
				_Execute = true;
			}


		}

		/// <summary>
		/// Maps signal to the internal signal if needed.
		/// </summary>
		private CallRuntimeInformation mapSignal(CallRuntimeInformation call)
		{
			CallRuntimeInformation retVal = call;

			// Only response signals of the BrinoLin or Internal type are turned into
			// ContinueSequenceExecution, which wraps the original call. Other signals pass through
			// unchanged.
			if (call.DTMStateMachineSignal.GetSignalType() == HostSignalType.BrinoLin
				|| call.DTMStateMachineSignal.GetSignalType() == HostSignalType.Internal)
			{
				if (call.DTMStateMachineSignal is ResponseSignal)
					retVal = new CallRuntimeInformation(InternalSignals.ContinueSequenceExecution, call);
			}

			return retVal;
		}

		/// <summary>
		/// Method for setting MasterStateMachine reference
		/// </summary>
		public void SetStateMachine(IManagerStateMachine master, IManagerStateMachine[] states)
		{
			this.SetStateMachine(master);
			_States = states;
		}

	}
}
