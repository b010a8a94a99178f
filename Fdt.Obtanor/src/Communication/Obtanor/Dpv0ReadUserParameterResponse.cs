using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for response on a User parameter read request
    /// </summary>
    [DataContract]
    public class Dpv0ReadUserParameterResponse : Dpv0TransactionResponse
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance
        /// <summary>
        /// The user parameters read from device
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// constructor
        /// </summary>
        public Dpv0ReadUserParameterResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">byte array with errorcode</param>
        public Dpv0ReadUserParameterResponse(Guid communicationReference, byte[] errorCode) : this()
		{
			// The parameter bytes are not filled in here; CommunicationData stays null until
			// assigned.
			ErrorCode = errorCode;
			// The reference ties the parameters to the connection that read them.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
