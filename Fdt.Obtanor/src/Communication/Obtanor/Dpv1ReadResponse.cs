using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
	/// <summary>
	/// This datatype is expected by the Master predecessor in its OnDataCompleted()
	/// method corresponding with the SendDataExchangeRequest() in its Datatype property.
	/// </summary>
    [DataContract]
    public class Dpv1ReadResponse : Dpv1TransactionResponse
    {
        /// <summary>
        /// The response's communication data.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] CommunicationData
        {
            // This is required by the contract. It may be empty on error, with the failure
            // reported through ErrorCode.
            get; set;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1ReadResponse()
        {
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="slot">The request's slot to be returned again.</param>
        /// <param name="index">The request's index to be returned again.</param>
        /// <param name="communicationData">The requested data.</param>
        /// <param name="errorCode">The resulting response error, or empty if there's no error.</param>
        /// <param name="communicationReference">The subscription reference to be returned again.</param>
        public Dpv1ReadResponse(byte slot, byte index, byte[] communicationData, byte[] errorCode, Guid communicationReference) : base(slot, index, errorCode, communicationReference)
        {
            // Slot, index, error code and reference are set by the base constructor. Only the
            // payload is stored here.
            this.CommunicationData = communicationData;
        }
    }
}
