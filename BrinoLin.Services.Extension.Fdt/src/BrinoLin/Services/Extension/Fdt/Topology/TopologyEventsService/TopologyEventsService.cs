/*
 * Declares an abstract exception base derived from BaseServicesException and two concrete
 * exceptions for an invalid channel and an invalid DTM reference, so callers can catch the base to
 * handle both. Each concrete type falls back to its own fixed message when none is given and
 * passes any message or inner exception straight to the base. The protected SerializationInfo
 * constructors let these [Serializable] types be rebuilt during runtime deserialization.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

using BrinoLin.Infrastructure.Exceptions.ApplicationModule;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService
{
    [Serializable]
    public abstract class TopologyEventsException : BaseServicesException
    {
        protected TopologyEventsException(String message)
            : base(message)
        {
        }

        protected TopologyEventsException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor, chained by both subclasses.
        /// </summary>
        protected TopologyEventsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidChannelException : TopologyEventsException
    {
        /// <summary>
        /// Used by the parameterless and inner-exception-only constructors.
        /// </summary>
        private const String ExceptionMessage = "Invalid channel found.";

        public InvalidChannelException()
            : base(ExceptionMessage)
        {
        }

        public InvalidChannelException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        /// <summary>
        /// A caller-supplied message replaces the default text entirely.
        /// </summary>
        public InvalidChannelException(String message)
            : base(message)
        {
        }

        public InvalidChannelException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidChannelException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidDtmReferenceException : TopologyEventsException
    {
        /// <summary>
        /// Default text when no message is passed.
        /// </summary>
        private const String ExceptionMessage = "Invalid DTM reference found.";

        public InvalidDtmReferenceException()
            : base(ExceptionMessage)
        {
        }

        public InvalidDtmReferenceException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        public InvalidDtmReferenceException(String message)
            : base(message)
        {
        }

        public InvalidDtmReferenceException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidDtmReferenceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
