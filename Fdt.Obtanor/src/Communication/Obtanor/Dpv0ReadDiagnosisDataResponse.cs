using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// DPV0 class for read diagnosis data response
    /// </summary>
    [DataContract]
    public class Dpv0ReadDiagnosisDataResponse : Dpv0TransactionResponse
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance
        /// <summary>
        /// The diagnosis data read from device
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// Create a new instance
        /// </summary>
        public Dpv0ReadDiagnosisDataResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">returned error code</param>
		public Dpv0ReadDiagnosisDataResponse(Guid communicationReference, byte[] errorCode): this()
		{
			// The diagnosis bytes are not set by this constructor; assign CommunicationData
			// separately when the read succeeds.
			ErrorCode = errorCode;
			// The reference identifies the device connection the diagnosis came from.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
