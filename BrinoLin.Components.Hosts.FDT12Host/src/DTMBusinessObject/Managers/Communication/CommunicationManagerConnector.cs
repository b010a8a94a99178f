/*
 * Forwards calls to the base connector's queue. Before that, most response signals are translated
 * into an internal ContinueSequenceExecution signal that wraps the original call.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
    internal class CommunicationManagerConnector : ManagerConnectorBase
    {
        public override void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, callRuntimeInformation);

            base.Execute(callIdentifier, mapSignal(callRuntimeInformation));

        }

        private CallRuntimeInformation mapSignal(CallRuntimeInformation call)
        {
            var mappedCall = call;
            // Three responses are exempt and reach the state machine as themselves: the GetDtmType
            // response, the Abort response and the ExecuteTransactions response. Any other
            // ResponseSignal is wrapped, and signals that are not responses pass through
            // unchanged. For example, the Abort response stays as is, while any other response
            // becomes ContinueSequenceExecution.
            if (call.DTMStateMachineSignal != InternalSignals.Configuration.GetDtmType.Response &&
                call.DTMStateMachineSignal != CoDIASignals.MainPort.FdtCommunicationTranslationService.Abort.Response &&
                call.DTMStateMachineSignal != CoDIASignals.MainPort.CommunicationManagementService.ExecuteTransactions.Response)
            {
                if (call.DTMStateMachineSignal is ResponseSignal)
                {
                    mappedCall = new CallRuntimeInformation(InternalSignals.ContinueSequenceExecution, call);
                }
            }

            return mappedCall;
        }
    }
}
