/*
 * Wraps a Profinet error code in a transaction-management exception, built from an error response
 * or from plain messages. GetObjectData and the serialization constructor carry the code through
 * one named entry, and ToString appends it.
 */
using System;
using System.Runtime.Serialization;
using BrinoLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
    [Serializable]
    public class ProfinetCommunicationException : TransactionManagementException
    {
        /// <summary>
        /// Key shared by GetObjectData and the serialization constructor; changing it stops earlier
        /// serialized instances from being read.
        /// </summary>
        private const string _serializeErrorCodeName = "ProfinetCommunicationException_errorCode";

        public readonly uint ErrorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetCommunicationException"/> class.
        /// </summary>
        /// <param name="errorResponse">The error response.</param>
        public ProfinetCommunicationException(ProfinetErrorResponse errorResponse)
            : base(errorResponse.Description)
        {
            // Only ErrorCode1 of the response is kept; the message comes from its Description.
            ErrorCode = errorResponse.ErrorCode1;
        }

        /// <summary>
        /// Constructors without an error response leave ErrorCode at 0.
        /// </summary>
        public ProfinetCommunicationException()
            : base()
        {
        }

        public ProfinetCommunicationException(string msg)
            : base(msg)
        {
        }

        public ProfinetCommunicationException(string msg, System.Exception inner)
            : base(msg, inner)
        {
        }

        protected ProfinetCommunicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetUInt32 throws if the serialized data lacks this entry.
            ErrorCode = info.GetUInt32(_serializeErrorCodeName);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(_serializeErrorCodeName, ErrorCode);
            base.GetObjectData(info, context);
        }

        public override string ToString()
        {
            // An ErrorCode of 17 makes the text end in ": Error Code: 17".
            return base.ToString() + ": Error Code: " + ErrorCode;
        }
    }
}
