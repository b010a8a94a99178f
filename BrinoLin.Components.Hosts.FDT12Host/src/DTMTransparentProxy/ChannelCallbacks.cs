/*
 * Wraps a channel's IFdtCommunicationEvents so that each callback is forwarded unchanged to the
 * wrapped channel and framed by begin and end log entries on the owning DTM proxy. The begin entry
 * records the arguments, while the end entry carries only the method name. There is no
 * try/finally, so if the forwarded call throws, no end entry is written and the exception reaches
 * the caller.
 */
using System;
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    internal class ChannelCallbacks : IFdtCommunicationEvents
    {
        private readonly DTMTransparentProxyBase _thisDtm;
        private readonly IFdtCommunicationEvents _channel;

        public ChannelCallbacks(DTMTransparentProxyBase thisDtm, IFdtCommunicationEvents channel)
        {
            _thisDtm = thisDtm;
            _channel = channel;
        }

        public void OnAbort(String communicationReference)
        {
            _thisDtm.LogBeginOutgoing("IFdtCommunicationEvents.OnAbort", communicationReference);
            _channel.OnAbort(communicationReference);
            _thisDtm.LogEndOutgoing("IFdtCommunicationEvents.OnAbort");
        }

        public void OnDisconnectResponse(String invokeId, String response)
        {
            _thisDtm.LogBeginOutgoing("IFdtCommunicationEvents.OnDisconnectResponse", invokeId, response);
            _channel.OnDisconnectResponse(invokeId, response);
            _thisDtm.LogEndOutgoing("IFdtCommunicationEvents.OnDisconnectResponse");
        }

        public void OnConnectResponse(String invokeId, String response)
        {
            _thisDtm.LogBeginOutgoing("IFdtCommunicationEvents.OnConnectResponse", invokeId, response);
            _channel.OnConnectResponse(invokeId, response);
            _thisDtm.LogEndOutgoing("IFdtCommunicationEvents.OnConnectResponse");
        }

        public void OnTransactionResponse(String invokeId, String response)
        {
            // Transaction responses use the communication-specific log methods, not the general
            // outgoing ones used by the other three callbacks.
            _thisDtm.LogBeginOutgoingCommunication("IFdtCommunicationEvents.OnTransactionResponse", invokeId, response);
            _channel.OnTransactionResponse(invokeId, response);
            _thisDtm.LogEndOutgoingCommunication("IFdtCommunicationEvents.OnTransactionResponse");
        }
	}
}
