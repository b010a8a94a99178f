using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for response on a disconnect request of a Dpv0 device
    /// </summary>
    [DataContract]
    public class Dpv0DisconnectResponse : DisconnectResponse
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public Dpv0DisconnectResponse()
            : base()
        {}

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="communicationReference">The communication reference of the corresponding <see cref="Dpv0DisconnectRequest"/></param>
        public Dpv0DisconnectResponse(Guid communicationReference)
            : this()
        {
            // Echoes the reference of the disconnect request so the caller can correlate the two
            // messages.
            CommunicationReference = communicationReference;
        }
    }
}
