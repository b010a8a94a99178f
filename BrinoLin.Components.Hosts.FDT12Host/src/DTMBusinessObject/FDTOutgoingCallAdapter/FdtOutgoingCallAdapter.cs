/*
 * Routes responses from outgoing FDT calls back into one DTM state machine, and exposes the
 * callback objects that start outgoing requests. The constructor wires five callback objects to
 * the state machine it is given, and the properties hand those objects out through their
 * interfaces. Execute accepts only response signals. MapSignalType keeps a fixed set of responses
 * as they are and turns every other response into ContinueSequenceExecution, and the result is
 * sent with the call identifier to the state machine. Request signals are not handled by Execute
 * but through the callback properties.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.DesignByContract;
using Signals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    internal class FdtOutgoingCallAdapter : FdtOutgoingCallAdapterBase
    {
        #region Members

        /// <summary>
        /// Set once in the constructor, then shared by all five callback objects and used directly
        /// by Execute, so every signal this adapter emits reaches the same state machine.
        /// </summary>
        private readonly DTMStateMachine.DTMStateMachine _DTMStateMachine;

        private readonly ChannelCallbacks _ChannelCallbacks;
        private readonly CommunicationCallbacks _CommunicationCallbacks;
        private readonly FrameApplicationCallbacks _FrameApplicationCallbacks;

        private readonly InternalCallbacks _InternalCallbacks;
        private readonly DTMCallbacks _DTMCallbacks;

        #endregion

        #region Properties

        /// <summary>
        /// Each property returns the object built in the constructor, so repeated reads give the
        /// same instance bound to the same state machine.
        /// </summary>
        internal override Types.Interfaces.IChannelCallbacks ChannelCallbacks
        {
            get { return _ChannelCallbacks; }
        }

        internal override Types.Interfaces.ICommunicationCallbacks CommunicationCallbacks
        {
            get { return _CommunicationCallbacks; }
        }

        internal override Types.Interfaces.IFrameApplicationCallbacks FrameApplicationCallbacks
        {
            get { return _FrameApplicationCallbacks; }
        }

        internal override Types.Interfaces.IInternalCallbacks InternalCallbacks
        {
            get { return _InternalCallbacks; }
        }

        internal override Types.Interfaces.IDtmCallbacks DtmCallbacks
        {
            get { return _DTMCallbacks; }
        }

        #endregion

        #region Construction

        internal FdtOutgoingCallAdapter(DTMStateMachine.DTMStateMachine DTMStateMachine)
        {
            // Checked before any field is set, so no callback object is ever built around a null
            // state machine.
            DbC.RequireParameterNotNull(this, DTMStateMachine);

            _DTMStateMachine = DTMStateMachine;

            // Creation order carries no dependency: each callback object receives only the state
            // machine and no reference to the others.
            _ChannelCallbacks = new ChannelCallbacks(_DTMStateMachine);
            _CommunicationCallbacks = new CommunicationCallbacks(_DTMStateMachine);
            _FrameApplicationCallbacks = new FrameApplicationCallbacks(_DTMStateMachine);

            _InternalCallbacks = new InternalCallbacks(_DTMStateMachine);
            _DTMCallbacks = new DTMCallbacks(_DTMStateMachine);
        }

        #endregion

        /// <summary>
        /// Only response signals are passed on. The signal is mapped first and cast to int because
        /// SendAndExecute takes the signal as an int, alongside the call identifier and the full
        /// call information.
        /// </summary>
        public override void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            if ((callRuntimeInformation.DTMStateMachineSignal is ResponseSignal))
            {
                HostSignal hostSignal = MapSignalType(callRuntimeInformation);

                // The mapped signal drives the state machine, while callRuntimeInformation is
                // passed unchanged and still holds the original response signal.
                _DTMStateMachine.SendAndExecute((int)hostSignal, callIdentifier, callRuntimeInformation);
            }
            else if ((callRuntimeInformation.DTMStateMachineSignal is RequestSignal))
            {
                // Requests never go through Execute; they start from the methods of the callback
                // objects exposed by the properties above.
                DbC.Fail(this, "Info: use for request signals properties for each required interface.");
            }
            else
            {
                // Reached for any signal that is neither a ResponseSignal nor a RequestSignal,
                // including a null signal, since both is tests are false for null.
                DbC.Fail(this, "Signal must be type of ResponseSignal");
            }
        }

        /// <summary>
        /// if no mapping available its a continue
        /// </summary>
        /// <param name="callRuntimeInformation"></param>
        /// <returns></returns>
        private HostSignal MapSignalType(CallRuntimeInformation callRuntimeInformation)
        {
            // Worked case: IDtm.Config.Response is in the list, so the condition fails and it is
            // returned unchanged. A ResponseSignal not listed passes every inequality and the is
            // test, and becomes ContinueSequenceExecution.
            HostSignal eventSignal = callRuntimeInformation.DTMStateMachineSignal;

            // The leading true only lets every real test start with &&. The final is test leaves
            // non-response signals unchanged; when called from Execute it always holds, because
            // Execute checked the same property first.
            if (true 
                && (eventSignal != Signals.FDTSignals.IPersistXXX.InitNew.Response)
                && (eventSignal != Signals.FDTSignals.IPersistXXX.Load.Response)
                && (eventSignal != Signals.FDTSignals.IDtm.Environment.Response)
                && (eventSignal != Signals.FDTSignals.IDtm.InitNew.Response)
                && (eventSignal != Signals.FDTSignals.IDtm.Config.Response)
                
                && (eventSignal != Signals.FDTSignals.IDtm.SetCommunication.Response)
                && (eventSignal != Signals.FDTSignals.IDtm.ReleaseCommunication.Response)
                && (eventSignal != Signals.FDTSignals.IDtm.PrepareToDelete.Response)
                && (eventSignal != Signals.FDTSignals.IDtm.PrepareToRelease.Response)

                && (eventSignal != Signals.FDTSignals.IFdtCommunicationEvents.Incoming.OnAbort.Response)
                && (eventSignal != Signals.FDTSignals.IFdtCommunicationEvents.Incoming.OnConnectResponse.Response)
                && (eventSignal != Signals.FDTSignals.IFdtCommunicationEvents.Incoming.OnDisconnectResponse.Response)

                && (eventSignal != Signals.FDTSignals.IFdtCommunication.Incoming.ConnectRequest.Response)
                && (eventSignal != Signals.FDTSignals.IFdtCommunication.Incoming.DisconnectRequest.Response)
                && (eventSignal != Signals.FDTSignals.IFdtCommunication.Incoming.Abort.Response)
                && (eventSignal != Signals.FDTSignals.IFdtCommunicationEvents.Incoming.OnTransactionResponse.Response)

                && (eventSignal != Signals.InternalSignals.Configuration.GetDtmType.Response)
                && (eventSignal is ResponseSignal)
                )
            {
                // Unlisted responses get no transition of their own; the state machine is only
                // told to continue the running sequence.
                eventSignal = Signals.InternalSignals.ContinueSequenceExecution;
            }

            return eventSignal;
        }
    }//end class FdtOutgoingCallAdapter
}
