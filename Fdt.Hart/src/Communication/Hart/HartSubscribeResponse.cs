/*
 * Subscription response contract that adds a required BurstModeDetected flag. The two-argument
 * constructor fills it together with the inherited CommunicationReference.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartSubscribeResponse : SubscribeResponse
    {
        /// <summary>
        /// Required, so deserializing a message without it fails.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool BurstModeDetected { get; set; }

        public HartSubscribeResponse()
        {
        }

        public HartSubscribeResponse(Guid communicationRef, bool burstModeDetected)
        {
            CommunicationReference = communicationRef;
            BurstModeDetected = burstModeDetected;
        }
    }
}
