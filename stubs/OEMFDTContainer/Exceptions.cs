// Stand-in for the FDT container runtime (OEMFDTContainer): the runtime's exceptions.
using System;

namespace OEMFDTContainer.Runtime.Exceptions
{
    /// <summary>An error of the runtime frame, with an optional detail text.</summary>
    public class RuntimeFrameException : Exception
    {
        public RuntimeFrameException(string message, string detailMessage = null, Exception inner = null) : base(message, inner)
        {
            this.DetailMessage = detailMessage;
        }

        public string DetailMessage { get; private set; }
    }

    /// <summary>A DTM does not support the requested culture.</summary>
    public class DTMLanguageNotSupportedException : RuntimeFrameException
    {
        public DTMLanguageNotSupportedException(string message) : base(message)
        {
        }
    }
}
