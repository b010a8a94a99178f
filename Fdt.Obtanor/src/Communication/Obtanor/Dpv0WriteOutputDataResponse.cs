using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for writing output data response
    /// </summary>
    [DataContract]
    public class Dpv0WriteOutputDataResponse : Dpv0TransactionResponse
	{
        #region Construction
        /// <summary>
        /// constructor
        /// </summary>
        public Dpv0WriteOutputDataResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">provide Write Output data error code</param>
        public Dpv0WriteOutputDataResponse(Guid communicationReference, byte[] errorCode) : this()
		{
			// This response carries no data, only the error code and the reference of the write it
			// answers.
			ErrorCode = errorCode;
			// The reference identifies the connection whose output write this answers.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
