using System;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// Represents Obtanor abort message.
    /// </summary>
    public sealed class ObtanorAbortMessage : AbortMessage
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ObtanorAbortMessage()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="communicationRef">CommunicationReference</param>
        public ObtanorAbortMessage(Guid communicationRef)
        {
            // Details always gets one fixed entry. It carries the concrete type name, so readers
            // can tell which protocol raised the abort; the parameterless constructor leaves
            // Details unset.
            CommunicationReference = communicationRef;
            this.Details = new Fdt.FdtList<AbortDetails>(
                new AbortDetails("Unknown cause of abort due to mixed topology",
                    this.GetType().Name));
        }
    }
}
