using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// This datatype is expected by the Master predecessor in its OnDisconnectCompleted().
    /// </summary>
    [DataContract]
    public class Dpv1DisconnectResponse : DisconnectResponse
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1DisconnectResponse()
        {
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="communicationReference">The unique communication reference establishing the Channel object.</param>
        public Dpv1DisconnectResponse(Guid communicationReference)
        {
            // This echoes the reference of the disconnected Channel back to the master.
            this.CommunicationReference = communicationReference;
        }
    }
}
