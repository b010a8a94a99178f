/*
 * Unsubscribe response contract with no members of its own; its Guid constructor only sets the
 * inherited CommunicationReference, like HartUnsubscribeRequest.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartUnsubscribeResponse : UnsubscribeResponse
    {
        public HartUnsubscribeResponse()
        {
        }

        public HartUnsubscribeResponse(Guid communicationRef)
        {
            CommunicationReference = communicationRef;
        }
    }
}
