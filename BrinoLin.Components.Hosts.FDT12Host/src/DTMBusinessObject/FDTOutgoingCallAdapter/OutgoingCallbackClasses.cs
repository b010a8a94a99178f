/*
 * Turns outgoing FDT channel and communication calls into call information for the DTM state
 * machine and runs it there. Every method in ChannelCallbacks and CommunicationCallbacks follows
 * the same three steps. It packs its arguments into the matching Outgoing data container and calls
 * CreateCallInformation with the signal, a nested handle or sender, an attribute set and the
 * container. It then passes the signal, cast to int, with the call identifier to
 * DTMStateMachine.SendAndExecute. The attribute arrays mark each call as a notification, a
 * callback, or a request carrying a default return value and ReturnValueRequiredAttribute.
 */
using System;
using System.Linq;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Outgoing;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationEventsDataContainer.Outgoing;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using Signals = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
// ReSharper disable RedundantNameQualifier

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    #region IChannelCallbacks

    // ReSharper disable once InconsistentNaming
    internal sealed class ChannelCallbacks : CallbacksBase, IChannelCallbacks
    {
        #region Construction

        /// <summary>
        /// The state machine is handed to CallbacksBase; this class keeps no state of its own
        /// beyond the two static attribute sets.
        /// </summary>
        public ChannelCallbacks(DTMStateMachine.DTMStateMachine dtmStateMachine)
            : base(dtmStateMachine) { }

        #endregion

        #region Members

        /// <summary>
        /// Static, and shared by every instance and every call; used by the three response events
        /// on a channel: connect, disconnect and transaction.
        /// </summary>
        private static readonly Attribute[] FdtOutgoingAsyncCallback = new Attribute[]
            {
                new FDTOutgoingAttribute(), 
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousCallback)
            };

        /// <summary>
        /// Used only by OnAbortRequest, so an abort is sent as a notification rather than with the
        /// callback kind the response events use.
        /// </summary>
        private static readonly Attribute[] FdtOutgoingAsyncNotification = new Attribute[]
            {
                new FDTOutgoingAttribute(), 
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification)
            };

        #endregion


        #region IChannelCallbacks

        /// <summary>
        /// Unlike the request methods in CommunicationCallbacks, channel events take the caller's
        /// nested handle and use the CreateCallInformation overload without a sender.
        /// </summary>
        void IChannelCallbacks.OnAbortRequest(
            NestedHandleObject nestedHandleObject, 
            int callIdentifier,
            Services.Extension.Fdt.Topology.DtmChannel channelReference,
            string baseCommunicationReference, string communicationReference)
        {
            // The channel reference and both communication references travel in the container; an
            // abort carries no invoke id and no response text.
            OnAbort.Request dataContainer = new OnAbort.Request(channelReference, baseCommunicationReference, communicationReference);
            CallRuntimeInformation callInformation =
                this.CreateCallInformation(
                    Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnAbort.Request,
                    nestedHandleObject,  // = null for messages from network
                    FdtOutgoingAsyncNotification,
                    dataContainer);
                // The signal read back from callInformation is the one passed to
                // CreateCallInformation just above, cast to int for SendAndExecute; the call
                // identifier is passed through unchanged.
                DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal ,callIdentifier, callInformation);
        }

        void IChannelCallbacks.OnDisconnectResponseRequest(
            NestedHandleObject nestedHandleObject, 
            int callIdentifier, 
            BrinoLin.Services.Extension.Fdt.Topology.DtmChannel channelReference, 
            string baseCommunicationReference, 
            bool successfulReleased, 
            string invokeId,
            string response)
        {
            // The successfulReleased flag and invokeId are stored together with the raw response
            // string, so the receiver gets both the outcome flag and the reply text.
            OnDisconnectResponse.Request dataContainer = new OnDisconnectResponse.Request(
                channelReference,
                baseCommunicationReference, 
                successfulReleased, 
                invokeId,
                response);
            CallRuntimeInformation callInformation =
                this.CreateCallInformation(
                    Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnDisconnectResponse.Request,
                    nestedHandleObject,  // = null for messages from network
                    FdtOutgoingAsyncCallback,
                    dataContainer);
                DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        /// <summary>
        /// Same shape as OnDisconnectResponseRequest; only the flag, successfulCreated, and the
        /// signal differ.
        /// </summary>
        void IChannelCallbacks.OnConnectResponseRequest(
            NestedHandleObject nestedHandleObject, 
            int callIdentifier,
            Services.Extension.Fdt.Topology.DtmChannel channelReference, 
            string baseCommunicationReference,
            bool successfulCreated,
            string invokeId,
            string response)
        {
            OnConnectResponse.Request dataContainer = new OnConnectResponse.Request(
                channelReference,
                baseCommunicationReference, 
                successfulCreated, 
                invokeId,
                response);
            CallRuntimeInformation callInformation =
                this.CreateCallInformation(
                    Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnConnectResponse.Request,
                    nestedHandleObject,  // = null for messages from network
                    FdtOutgoingAsyncCallback,
                    dataContainer);
                DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal,callIdentifier, callInformation);
        }

        /// <summary>
        /// Carries no success flag, only invokeId and the response text, but is still sent with the
        /// callback attribute set.
        /// </summary>
        void IChannelCallbacks.OnTransactionResponseRequest(
            NestedHandleObject nestedHandleObject, 
            int callIdentifier, 
            Services.Extension.Fdt.Topology.DtmChannel channelReference, 
            string baseCommunicationReference,
            string invokeId, 
            string response)
        {
            OnTransactionResponse.Request dataContainer = new OnTransactionResponse.Request(
                    channelReference,
                    baseCommunicationReference, 
                    invokeId, 
                    response);
            CallRuntimeInformation callInformation =
                this.CreateCallInformation(
                    Signals.FDTSignals.IFdtCommunicationEvents.Outgoing.OnTransactionResponse.Request,
                    nestedHandleObject,  // = null for messages from network
                    FdtOutgoingAsyncCallback,
                    dataContainer);
                DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        #endregion
    }

    #endregion

    #region ICommunicationCallbacks

    /// <summary>
    /// Here the connect, disconnect and transaction requests take an ISignalConnector sender and
    /// pass a null nested handle; only AbortRequest takes a nested handle.
    /// </summary>
    internal class CommunicationCallbacks : CallbacksBase, ICommunicationCallbacks
    {
        #region Construction

        public CommunicationCallbacks(DTMStateMachine.DTMStateMachine dtmStateMachine)
            : base(dtmStateMachine) { }

        #endregion

        #region Members

        /// <summary>
        /// Static and shared by all calls to TransactionRequestRequest. It pairs the asynchronous
        /// request kind with IFdtCommunication.TransactionRequestOutgoing as the default return
        /// value and with ReturnValueRequiredAttribute.
        /// </summary>
        private static readonly Attribute[] TransactionRequest = new Attribute[]
            {
                new FDTOutgoingAttribute(), 
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest), 
                new DefaultReturnValueAttribute(DefaultReturnValues.IFdtCommunication.TransactionRequestOutgoing),
                new ReturnValueRequiredAttribute()
            };

        #endregion

        #region ICommunicationCallbacks

        void ICommunicationCallbacks.AbortRequest(
            NestedHandleObject nestedHandleObject, 
            int callIdentifier, 
            bool abortPrimaryConnection, 
            string fieldbusFrame)
        {
            // Built anew on every call. Unlike the three request methods below, it carries no
            // default return value and no ReturnValueRequiredAttribute.
            Attribute[] fdtOutgoingAsyncNotification = {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification)
            };

            // Only the flag and the fieldbus frame are stored; an abort request has no invoke id.
            Abort.Request dataContainer = new Abort.Request(abortPrimaryConnection, fieldbusFrame);
            CallRuntimeInformation callInformation =
                CreateCallInformation(
                Signals.FDTSignals.IFdtCommunication.Outgoing.Abort.Request,
                nestedHandleObject, // = null for messages from network
                fdtOutgoingAsyncNotification,
                dataContainer);
            DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal ,callIdentifier, callInformation);
        }

        void ICommunicationCallbacks.ConnectRequestRequest(
            ISignalConnector sender, 
            int callIdentifier, 
            string invokeId, 
            string protocolId, 
            string fieldbusFrame)
        {
            // Built per call; ConnectRequestOutgoing is the default return value attached to this
            // request.
            Attribute[] fdtOutgoingAsyncRequest = {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest), 
                new DefaultReturnValueAttribute(DefaultReturnValues.IFdtCommunication.ConnectRequestOutgoing),
                new ReturnValueRequiredAttribute()
            };

            ConnectRequest.Request dataContainer = 
                new ConnectRequest.Request(invokeId, protocolId, fieldbusFrame);
            // The sender overload of CreateCallInformation is used here, with the nested handle
            // left null.
            CallRuntimeInformation callInformation =
                CreateCallInformation(
                sender,
                Signals.FDTSignals.IFdtCommunication.Outgoing.ConnectRequest.Request,
                null,   // = null for messages from network or FDT2002 only messages
                fdtOutgoingAsyncRequest,
                dataContainer);
            DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal , callIdentifier, callInformation);
        }

        void ICommunicationCallbacks.DisconnectRequestRequest(
            ISignalConnector sender, 
            int callIdentifier, 
            string invokeId, 
            string fieldbusFrame)
        {
            // Same content as in ConnectRequestRequest, except that DisconnectRequestOutgoing is
            // the default return value.
            Attribute[] fdtOutgoingAsyncRequest = {
                new FDTOutgoingAttribute(),
                new AsynchronousAttribute(AsynchronousCallType.AsynchronousRequest), 
                new DefaultReturnValueAttribute(DefaultReturnValues.IFdtCommunication.DisconnectRequestOutgoing),
                new ReturnValueRequiredAttribute()
            };

            DisconnectRequest.Request dataContainer = 
                new DisconnectRequest.Request(invokeId, fieldbusFrame);
            CallRuntimeInformation callInformation =
                CreateCallInformation(
                sender,
                Signals.FDTSignals.IFdtCommunication.Outgoing.DisconnectRequest.Request,
                null,    // = null for messages from network or FDT2002 only messages
                fdtOutgoingAsyncRequest,
                dataContainer);
            DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        void ICommunicationCallbacks.TransactionRequestRequest(
            ISignalConnector sender, 
            int callIdentifier, 
            string invokeId, 
            string fieldbusFrame)
        {
            // Unlike connect and disconnect, this request uses the static attribute field above
            // instead of building a new array on each call.
            TransactionRequest.Request dataContainer = new TransactionRequest.Request(invokeId, fieldbusFrame);
            CallRuntimeInformation callInformation =
                CreateCallInformation(
                sender,
                Signals.FDTSignals.IFdtCommunication.Outgoing.TransactionRequest.Request, 
                null,    // = null for messages from network only
                TransactionRequest,
                dataContainer);
            // All four methods end the same way: the state machine runs the signal for this call
            // identifier, and nothing is returned to the caller.
            DTMStateMachine.SendAndExecute((int) callInformation.DTMStateMachineSignal, callIdentifier, callInformation);
        }

        #endregion
    }

    #endregion
}
