using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
	/// <summary>
	/// This type is listed as a KnownType on Dpv1TransactionRequest, so it can be serialized
	/// through the base type.
	/// </summary>
	[DataContract]
    public class Dpv1WriteRequest : Dpv1TransactionRequest
    {
        /// <summary>
        /// The data to be transmitted.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] CommunicationData
        {
            get; set;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1WriteRequest()
        {
        }

        /// <summary>
        /// Convenience constructor with required parameters.
        /// </summary>
        /// <param name="slot">The slot identifying the record to be accessed.</param>
        /// <param name="index">The index identifying the record to be accessed together with the slot parameter.</param>
        /// <param name="communicationData">The data to transmit.</param>
        public Dpv1WriteRequest(byte slot, byte index, byte[] communicationData) : base(slot, index)
        {
            // The array is stored as given, without a length or null check.
            this.CommunicationData = communicationData;
        }
    }
}
