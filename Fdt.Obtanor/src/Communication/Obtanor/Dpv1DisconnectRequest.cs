using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// This datatype is pushed by the Master predecessor to the DTM via the
    /// Channel.Disconnect() method.
    /// </summary>
    [DataContract]
    public class Dpv1DisconnectRequest : DisconnectRequest
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1DisconnectRequest()
        {
        }

        /// <summary>
        /// Convenience constructor with required parameters.
        /// </summary>
        /// <param name="communicationRef">The unique communication reference establishing the Channel object.</param>
        /// <param name="abortPendingTransactions">Determines if pending requests shall be finished or cancelled.</param>
        public Dpv1DisconnectRequest(Guid communicationRef, bool abortPendingTransactions)
        {
            // The reference identifies which Channel is being closed. Both members are inherited
            // from the base request.
            this.CommunicationReference = communicationRef;
            // When this is true, pending requests are cancelled. When it is false, they are
            // finished first.
            this.AbortPendingTransactions = abortPendingTransactions;
        }
    }
}
