using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction request for writing user parameters
    /// </summary>
    [DataContract]
    public class Dpv0WriteUserParameterRequest : Dpv0TransactionRequest
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance
        /// <summary>
        /// User parameters to write to device
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] CommunicationData { get; set; }

		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// Create a new instance
        /// </summary>
		public Dpv0WriteUserParameterRequest() : base()
		{ }

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="communicationData">user parameters to write</param>
        public Dpv0WriteUserParameterRequest(byte[] communicationData)
            : this()
        {
            // CommunicationData is required; passing null produces a request that fails
            // deserialization on the receiving side.
            CommunicationData = communicationData;
        }
        #endregion
	}
}
