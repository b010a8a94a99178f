using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// DPV0 class for read input data response
    /// </summary>
    [DataContract]
    public class Dpv0ReadInputDataResponse : Dpv0TransactionResponse
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance
        /// <summary>
        /// The data read from device
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// Create a new instance
        /// </summary>
        public Dpv0ReadInputDataResponse() : base()
        { }

        /// <summary>
		/// Create a new instance
		/// </summary>
        /// <param name="communicationReference">Communication reference of Device</param>
        /// <param name="errorCode">returned error code</param>
		public Dpv0ReadInputDataResponse(Guid communicationReference, byte[] errorCode) : this()
		{
			// The input bytes are left unset; a successful reply assigns CommunicationData after
			// construction.
			ErrorCode = errorCode;
			// The reference ties the input data to the connection that requested it.
			CommunicationReference = communicationReference;
		}
		#endregion
	}
}
