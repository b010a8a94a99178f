/*
 * Routes topology manager calls to the base connector after swapping response signals for internal
 * continuation signals, so the receiving state machine gets a continue-execution signal in place
 * of the raw response.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
  internal class TopologyManagerConnector : ManagerConnectorBase
  {
    /// <summary>
    /// Mapping happens before the base call, so for response signals of BrinoLin or internal type
    /// the base connector sees only the substituted signal.
    /// </summary>
    public override void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
    {
      base.Execute(callIdentifier, mapSignal(callRuntimeInformation));
    }

    private CallRuntimeInformation mapSignal(CallRuntimeInformation call)
    {
      CallRuntimeInformation callSignal = call;

      // Only response signals are remapped. A BrinoLin response resumes asynchronous execution, an
      // internal one resumes sequence execution, and any other signal passes through unchanged.
      if (call.DTMStateMachineSignal is ResponseSignal)
      {
        if (call.DTMStateMachineSignal.GetSignalType() == HostSignalType.BrinoLin)
        {
          callSignal.SetSignal(InternalSignals.ContinueAsyncExecution);
        }
        else  if (call.DTMStateMachineSignal.GetSignalType() == HostSignalType.Internal)
        {
          callSignal.SetSignal(InternalSignals.ContinueSequenceExecution);
        }
      }

      return callSignal;
    }
  }
}
