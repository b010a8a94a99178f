using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    using Dtm.Network.Hart;

    /// <summary>
    /// Instructs the Communication Server to disconnect and release a device.
    /// </summary>
    [DataContract]
    public sealed class HartDisconnectRequest : DisconnectRequest
    {
        public HartDisconnectRequest ()
        { }

        /// <summary>
        /// Creates HartDisconnectRequest instance.
        /// </summary>
        /// <param name="communicationRef">Unique string identifying the request</param>
        public HartDisconnectRequest (Guid communicationRef)
        {
            this.CommunicationReference = communicationRef;
        }
    }
}
