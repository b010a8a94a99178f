using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
	/// <summary>
	/// This datatype is expected by the Master predecessor in its OnDataCompleted().
	/// </summary>
	[DataContract]
	[KnownType(typeof(Dpv1ReadResponse))]
    [KnownType(typeof(Dpv1WriteResponse))]
    public abstract class Dpv1TransactionResponse : TransactionResponse
    {
        /// <summary>
        /// Index that can be used to locate a specific record (e.g. in acyclic communication).
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Index
        {
            // This echoes the request's Index so that the response can be matched to its request.
            get; set;
        }

        /// <summary>
        /// The slot that identifies the addressed component within a device or
        /// station (e.g. in acyclic communication).
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Slot
        {
            // This echoes the request's Slot for the same matching purpose.
            get; set;
        }

        /// <summary>
        /// Code indicating actual response's error status.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] ErrorCode
        {
            // This is required by the contract. Per the constructor docs, an empty array means no
            // error.
            get; set;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1TransactionResponse()
        {
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="slot">The slot that identifies the data element within the device.</param>
        /// <param name="index">The index that identifies the data element together with the slot parameter.</param>
        /// <param name="errorCode">The resulting response error, or empty if there's no error.</param>
        /// <param name="communicationReference">The unique communication reference establishing the subscription object.</param>
        public Dpv1TransactionResponse(byte slot, byte index, byte[] errorCode, Guid communicationReference)
        {
            // All four values are copied into the response. CommunicationReference is inherited
            // from the base class.
            this.Slot = slot;
            this.Index = index;
            this.ErrorCode = errorCode;
            this.CommunicationReference = communicationReference;
        }
    }
}
