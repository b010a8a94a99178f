using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction response reading device configuration data
    /// </summary>
    [DataContract]
    public class Dpv0ReadConfigurationDataResponse : Dpv0TransactionResponse
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance

        /// <summary>
        /// The configuration data read from device
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// constructor
        /// </summary>
        public Dpv0ReadConfigurationDataResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">byte array with errorcode</param>
		public Dpv0ReadConfigurationDataResponse(Guid communicationReference, byte[] errorCode) : this()
		{
			// CommunicationData is optional and is left unset here, since this constructor builds
			// the error or empty form of the response.
			ErrorCode = errorCode;
			// The reference ties this response to the connection that issued the read.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
