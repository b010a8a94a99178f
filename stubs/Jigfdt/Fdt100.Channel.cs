// Stand-in for the FDT 1.2 interface assembly (Jigfdt.Fdt100): the channel and communication interfaces of
// FDT 1.2 (IFdtChannel, IFdtChannelCollection, IFdtCommunication, IFdtCommunicationEvents, IFdtChannelSubTopology),
// as plain .NET interfaces, with the members that the DTM base classes (033) implement and their callers use.
using System.Collections;

namespace Jigfdt.Fdt100
{
    /// <summary>FDT 1.2 IFdtChannel: one channel of a DTM and its channel parameters.</summary>
    public interface IFdtChannel
    {
        string GetChannelPath();

        string GetChannelParameters(string parameterPath, string protocolId);

        bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument);
    }

    /// <summary>FDT 1.2 IFdtChannelCollection: the channels of a DTM, by name or 1-based index.</summary>
    public interface IFdtChannelCollection : IEnumerable
    {
        int Count { get; }

        /// <summary>The channel with the name (string) or the 1-based index (number) given; null when there is none.</summary>
        IFdtChannel get_Item(ref object pvarIndex);
        /// <summary>The channels one by one (the collection's own enumerator, as COM's _NewEnum).</summary>
        new IEnumerator GetEnumerator();
    }

    /// <summary>FDT 1.2 IFdtCommunication: the communication a channel offers to its child DTMs.</summary>
    public interface IFdtCommunication
    {
        void Abort(string communicationReference);

        bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame);

        bool DisconnectRequest(string invokeId, string fieldbusFrame);

        /// <summary>The protocols (bus categories XML) of the channel.</summary>
        string GetSupportedProtocols();

        bool SequenceBegin(string fieldbusFrame);

        bool SequenceEnd(string fieldbusFrame);

        bool SequenceStart(string fieldbusFrame);

        bool TransactionRequest(string invokeId, string fieldbusFrame);
    }

    /// <summary>FDT 1.2 IFdtCommunicationEvents: the responses a channel sends back to the child DTM that asked.</summary>
    public interface IFdtCommunicationEvents
    {
        void OnAbort(string communicationReference);

        void OnConnectResponse(string invokeId, string response);

        void OnDisconnectResponse(string invokeId, string response);

        void OnTransactionResponse(string invokeId, string response);
    }

    /// <summary>FDT 1.2 IFdtChannelSubTopology: the children below a channel (scan, add and remove checks).</summary>
    public interface IFdtChannelSubTopology
    {
        void OnAddChild(string childSystemTag);

        void OnRemoveChild(string childSystemTag);

        bool ScanRequest(string invokeId);

        bool ValidateAddChild(string childSystemTag);

        bool ValidateRemoveChild(string childSystemTag);
    }

    /// <summary>FDT 1.2 IFdtTopology: the frame's project topology as a DTM sees it (implemented by the frame's container).</summary>
    public partial interface IFdtTopology
    {
        /// <summary>The children of a DTM's channel as a DTMSystemTagListSchema document.</summary>
        string GetChildNodes(string parentSystemTag, string channelPath);

        /// <summary>The parents of a DTM as a DTMSystemTagListSchema document.</summary>
        string GetParentNodes(string childSystemTag);

        /// <summary>The DTMs of the project as a DTMInfoListSchema document.</summary>
        string GetDtmInfoList();

        /// <summary>The DTM object of a system tag (null when there is none); each call is ended by ReleaseDtmForSystemTag.</summary>
        IDtm GetDtmForSystemTag(string systemTag);

        /// <summary>Ends the use of a DTM object that GetDtmForSystemTag gave.</summary>
        bool ReleaseDtmForSystemTag(string systemTag);
    }
}
