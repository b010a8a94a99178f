using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
	/// <summary>
	/// This datatype is pushed by a DTM to the Master predecessor via the
	/// Channel.Execute() method when calling SendDataExchangeRequest().
	/// </summary>
	[DataContract]
    [KnownType(typeof(Dpv1ReadRequest))]
    [KnownType(typeof(Dpv1WriteRequest))]
    public abstract class Dpv1TransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Index that can be used to locate a specific record (e.g. in acyclic communication).
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Index
        {
            // Index and Slot together address one record. Both are required and are 0 after the
            // default constructor.
            get; set;
        }

        /// <summary>
        /// The slot that identifies the addressed component within a device or
        /// station (e.g. in acyclic communication).
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Slot
        {
            // A slot value of 0 is valid as a byte, so an unset slot cannot be told apart from
            // slot 0.
            get; set;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1TransactionRequest()
        {
        }

        /// <summary>
        /// Convenience constructor with required parameters.
        /// </summary>
        /// <param name="slot">The slot identifying the record to be accessed.</param>
        /// <param name="index">The index identifying the record to be accessed together with the slot parameter.</param>
        public Dpv1TransactionRequest(byte slot, byte index)
        {
            // The parameter order is slot then index. Swapping the two arguments would still
            // compile, because both are bytes.
            this.Slot = slot;
            this.Index = index;
        }
    }
}
