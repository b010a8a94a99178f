using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Hart
{
    using Dtm.Network.Hart;

    /// <summary>
    /// Contains all information required to abort sending of a message.
    /// </summary>
    [DataContract]
    public sealed class HartAbortMessage : AbortMessage
    {
        public HartAbortMessage()
        { }

        public HartAbortMessage (Guid communicationRef, FdtList<AbortDetails> details)
        {
            this.CommunicationReference = communicationRef;
            this.Details = details;
        }
    }

}
