using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for write Data response
    /// </summary>
    [DataContract]
    public class Dpv0WriteUserParameterResponse : Dpv0TransactionResponse
	{
        #region Construction
        /// <summary>
        /// constructor
        /// </summary>
        public Dpv0WriteUserParameterResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">provides WriteUserParameter error code</param>
        public Dpv0WriteUserParameterResponse(Guid communicationReference, byte[] errorCode) : this()
		{
			// This response carries no parameter data, only the error code of the write.
			ErrorCode = errorCode;
			// The reference ties this result to the connection that issued the parameter write.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
