/*
 * Subscription request contract that adds no data members, only a constructor that sets the
 * inherited CommunicationReference.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartSubscribeRequest : SubscribeRequest
    {
        public HartSubscribeRequest()
        {
        }

        public HartSubscribeRequest(Guid communicationRef)
        {
            CommunicationReference = communicationRef;
        }
    }
}
