/*
 * Turns calls arriving at the host into state-machine transitions. Execute checks its arguments,
 * derives a HostSignal from the call's runtime information, and passes that signal as an int to
 * the shared DTMStateMachine, together with the call identifier and the information. Responses to
 * the seven communication requests and events listed in MapSignalType keep their own signal. Any
 * other response signal is rewritten to the internal signal that continues sequence execution.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine
{
    /// <summary>
    /// Incoming call infrastructure.
    /// </summary>
    internal class FDTIncomingCallAdapter : ISignalConnector
    {
        /// <summary>
        /// Set once in the constructor; every Execute call drives this same state machine.
        /// </summary>
        private DTMStateMachine _DTMStateMachine;

        /// <summary>
        /// Rejects a null state machine through DbC before storing it.
        /// </summary>
        internal FDTIncomingCallAdapter(DTMStateMachine dtmStateMachine)
        {
            DbC.RequireParameterNotNull(this, dtmStateMachine);
            _DTMStateMachine = dtmStateMachine;
        }

        public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, callIdentifier);
            DbC.RequireParameterNotNull(this, callRuntimeInformation);

            // The mapped signal, not the raw one, decides which transition runs.
            HostSignal hostSignal = MapSignalType(callRuntimeInformation);

            // Execute the requested state transition.
            _DTMStateMachine.SendAndExecute((int)hostSignal, callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// This function maps the incoming StateMachine signal type to the correct Signaltype, based on CallRuntimeType
        /// </summary>
        /// <param name="callRuntimeInformation"></param>
        /// <returns></returns>
        private HostSignal MapSignalType(CallRuntimeInformation callRuntimeInformation)
        {
            HostSignal signalType = callRuntimeInformation.DTMStateMachineSignal;

            // The (object) casts make each test a reference comparison, so a signal matches only
            // if it is the very same instance as one of the listed response signals.
            if (((object)signalType != IFdtCommunication.Outgoing.ConnectRequest.Response) &&
                ((object)signalType != IFdtCommunication.Outgoing.DisconnectRequest.Response) &&
                ((object)signalType != IFdtCommunication.Outgoing.TransactionRequest.Response) &&
                ((object)signalType != IFdtCommunication.Outgoing.Abort.Response) &&
                ((object)signalType != IFdtCommunicationEvents.Outgoing.OnAbort.Response) &&
                ((object)signalType != IFdtCommunicationEvents.Outgoing.OnConnectResponse.Response) &&
                ((object)signalType != IFdtCommunicationEvents.Outgoing.OnDisconnectResponse.Response))
            {
                // Signals that are not a ResponseSignal, such as requests, fall through unchanged;
                // an unlisted response becomes ContinueSequenceExecution, while
                // IFdtCommunicationEvents.Outgoing.OnConnectResponse.Response keeps its own value.
                if (signalType is ResponseSignal)
                    signalType = InternalSignals.ContinueSequenceExecution;
            }

            return signalType;
        }
    }
}
