using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction response after reading output data from a device
    /// </summary>
    [DataContract]
    public class Dpv0ReadOutputDataResponse : Dpv0TransactionResponse
	{
        #region Public fields, properties
        #region Static
        #endregion

        #region Instance

        /// <summary>
        /// Data read from a Obtanor device
        /// </summary>
		[DataMember(IsRequired = false)]
		public byte[] CommunicationData { get; set; } 

		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// Create a new instance
        /// </summary>
        public Dpv0ReadOutputDataResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">returned error code</param>
		public Dpv0ReadOutputDataResponse(Guid communicationReference, byte[] errorCode) : this()
		{
			// The output bytes are left unset here; CommunicationData is optional and assigned
			// separately on success.
			ErrorCode = errorCode;
			// The reference identifies which device connection the output data belongs to.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
