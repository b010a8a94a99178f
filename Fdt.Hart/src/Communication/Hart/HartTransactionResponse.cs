/*
 * Transaction response contract. Its four-argument constructor sets the inherited
 * CommunicationReference along with the command number, burst-frame flag and status. The optional
 * CommunicationData payload stays null until it is assigned.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    [DataContract]
    public sealed class HartTransactionResponse : TransactionResponse
    {
        [DataMember(IsRequired = true)]
        public byte CommandNumber { get; set; }

        [DataMember(IsRequired = true)]
        public bool BurstFrame { get; set; }

        [DataMember(IsRequired = true)]
        public HartStatus Status { get; set; }

        /// <summary>
        /// Optional, so it stays null when absent from the input.
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

        public HartTransactionResponse()
        {
        }

        public HartTransactionResponse(Guid communicationRef, byte commandNumber, bool burstFrame, HartStatus status)
        {
            CommunicationReference = communicationRef;
            CommandNumber = commandNumber;
            BurstFrame = burstFrame;
            Status = status;
        }
    }
}
