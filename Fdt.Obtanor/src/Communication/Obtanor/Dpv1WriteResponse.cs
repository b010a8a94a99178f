using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
	/// <summary>
	/// This datatype is expected by the Master predecessor in its OnDataCompleted() method.
	/// </summary>
	[DataContract]
    public class Dpv1WriteResponse : Dpv1TransactionResponse
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1WriteResponse()
        {
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        /// <param name="slot">The owning slot provided by the request.</param>
        /// <param name="index">The owning index provided by the request.</param>
        /// <param name="errorCode">The response's error, or empty if there's no error.</param>
        /// <param name="communicationReference">The owning subscription provided by the request.</param>
        public Dpv1WriteResponse(byte slot, byte index, byte[] errorCode, Guid communicationReference) : base(slot, index, errorCode, communicationReference)
        {
        }
    }
}
