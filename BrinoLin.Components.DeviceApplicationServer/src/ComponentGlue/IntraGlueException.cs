using System;
using System.Runtime.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
    /// <summary>
    /// Wraps an exception that a component threw while a glue thread ran a queued call; it is
    /// handed to the caller's system-failure client.
    /// </summary>
    [Serializable]
    public class IntraGlueException : ApplicationServerException
    {
        public IntraGlueException(string message, Exception innerException) : base(message, innerException) {}
        protected IntraGlueException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
