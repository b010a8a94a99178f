/*
 * Transaction request contract that carries a required command number and an optional raw data
 * payload. The single-argument constructor leaves the payload null.
 */
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartTransactionRequest : TransactionRequest
    {
        [DataMember(IsRequired = true)]
        public byte CommandNumber { get; set; }

        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

        public HartTransactionRequest()
        {
        }

        public HartTransactionRequest(byte commandNumber)
        {
            CommandNumber = commandNumber;
        }
    }
}
