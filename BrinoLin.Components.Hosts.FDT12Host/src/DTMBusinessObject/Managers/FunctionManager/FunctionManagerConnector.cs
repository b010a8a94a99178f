using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{
    /// <summary>
    /// This connector class gives the caller the possibility to execute a function manager action.
    /// Response signals of host and internal type are mapped to a continuation of the sequence execution.
    /// </summary>
    class FunctionManagerConnector : ManagerConnectorBase
    {
        public override void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
           // Signals are rewritten before the base class sees them, so the state machine never
           // gets raw response signals of these types.
           callRuntimeInformation =  mapSignal(callRuntimeInformation);
           base.Execute(callIdentifier, callRuntimeInformation);
        }

        private CallRuntimeInformation mapSignal(CallRuntimeInformation call)
        {
            CallRuntimeInformation result = call;
            // Only CoDIA and Internal responses are mapped; host responses of other signal types
            // pass through unchanged.
            if (call.DTMStateMachineSignal.GetSignalType().Equals(HostSignalType.CoDIA) || call.DTMStateMachineSignal.GetSignalType().Equals(HostSignalType.Internal))
            {
                if (call.DTMStateMachineSignal is ResponseSignal)
                {
                    // Changes the signal on the caller's object itself, because result refers to
                    // the same instance as call.
                    result.SetSignal(InternalSignals.ContinueSequenceExecution);
                }
            }


            return result;
        }
    }
}
