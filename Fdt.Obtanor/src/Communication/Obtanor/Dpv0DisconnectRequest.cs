using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for requesting disconnect of a obtanor DP/V0 device
    /// </summary>
    [DataContract]
    public class Dpv0DisconnectRequest : DisconnectRequest
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
		public Dpv0DisconnectRequest() : base()
		{}

        /// <summary>
        /// Create a new <see cref="Dpv0DisconnectRequest" /> instance
        /// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="abortPendingTransactions"><c>TRUE</c> pending Transactions shall be aborted, <c>FALSE</c> otherwise</param>
		public Dpv0DisconnectRequest(Guid communicationReference, bool abortPendingTransactions) : this()
		{
			// The reference must be the one returned in the Dpv0ConnectResponse, or the disconnect
			// targets no open connection.
			CommunicationReference = communicationReference;
			// When true, transactions still in progress on this connection are aborted rather than
			// allowed to complete first.
			AbortPendingTransactions = abortPendingTransactions;
		}
    }
}
