using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    using Dtm.Network.Hart;

    /// <summary>
    /// Represents device shut down response
    /// </summary>
    [DataContract]
    public sealed class HartDisconnectResponse : DisconnectResponse
    {
        public HartDisconnectResponse()
        { }

        /// <summary>
        /// Creates HartDisconnectResponse instance.
        /// </summary>
        /// <param name="communicationRef">Unique string identifying the request</param>
        public HartDisconnectResponse (Guid communicationRef)
        {
            this.CommunicationReference = communicationRef;
        }
    }
}
