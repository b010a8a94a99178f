// Stand-in for the FDT 2 core library: the request, response and abort message bases of
// Fdt.Communication that the protocol libraries derive their messages from.
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication
{
    /// <summary>
    /// A message on a communication link, which the reference names.
    /// </summary>
    [DataContract]
    public abstract class CommunicationMessage
    {
        [DataMember(IsRequired = true)]
        public Guid CommunicationReference { get; set; }
    }

    /// <summary>
    /// Asks to connect a device for the DTM named by its system tag, over one protocol.
    /// </summary>
    [DataContract]
    public abstract class ConnectRequest : CommunicationMessage
    {
        [DataMember(IsRequired = true)]
        public Guid DtmSystemTag { get; set; }

        public abstract Guid ProtocolId { get; }
    }

    [DataContract]
    public abstract class ConnectResponse : CommunicationMessage
    {
    }

    /// <summary>
    /// Asks to close a link; pending transactions are aborted or finished first.
    /// </summary>
    [DataContract]
    public abstract class DisconnectRequest : CommunicationMessage
    {
        [DataMember(IsRequired = false)]
        public bool AbortPendingTransactions { get; set; }
    }

    [DataContract]
    public abstract class DisconnectResponse : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class TransactionRequest : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class TransactionResponse : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class SubscribeRequest : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class SubscribeResponse : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class UnsubscribeRequest : CommunicationMessage
    {
    }

    [DataContract]
    public abstract class UnsubscribeResponse : CommunicationMessage
    {
    }

    /// <summary>
    /// Tells that a link was aborted, and why.
    /// </summary>
    [DataContract]
    public abstract class AbortMessage : CommunicationMessage
    {
        [DataMember(IsRequired = false)]
        public FdtList<AbortDetails> Details { get; set; }
    }

    /// <summary>
    /// One cause of an abort and who reported it.
    /// </summary>
    [DataContract]
    public class AbortDetails
    {
        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = false)]
        public string Source { get; set; }

        public AbortDetails(string description, string source)
        {
            this.Description = description;
            this.Source = source;
        }
    }
}
