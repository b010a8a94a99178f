/*
 * Unsubscribe request contract that adds no data members, only a constructor that sets the
 * inherited CommunicationReference from a Guid.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartUnsubscribeRequest : UnsubscribeRequest
    {
        public HartUnsubscribeRequest()
        {
        }

        public HartUnsubscribeRequest(Guid communicationRef)
        {
            CommunicationReference = communicationRef;
        }
    }
}
