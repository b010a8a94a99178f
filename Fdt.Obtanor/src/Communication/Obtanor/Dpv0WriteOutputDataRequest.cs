using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction request of writing output data
    /// </summary>
    [DataContract]
    public class Dpv0WriteOutputDataRequest : Dpv0TransactionRequest
	{
        #region Public fields, properties
        #region Static
        #endregion

        #region Instance
        /// <summary>
        /// The data to write into device
        /// </summary>
		[DataMember(IsRequired = true)]
		public byte[] CommunicationData { get; set; }

        /// <summary>
        /// The process data item to which the data shall be written
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid ProcessDataId {get; set;}
		#endregion
		#endregion
        #region Construction
        /// <summary>
        /// Create a new instance
        /// </summary>
		public Dpv0WriteOutputDataRequest() : base()
		{ }

        /// <summary>
        /// Create a new <see cref="Dpv0WriteOutputDataRequest"/> instance
        /// </summary>
        /// <param name="processDataId">The process data id from device description file</param>
        /// <param name="communicationData">Communication data of transaction</param>
		public Dpv0WriteOutputDataRequest(Guid processDataId, byte[] communicationData) 
            : this()
		{
			// The data and target id are both required members, so neither may be left null or
			// empty when the request is serialized.
			CommunicationData = communicationData;
			// ProcessDataId selects the process data item in the device description that receives
			// these bytes.
			ProcessDataId = processDataId;
		}
		#endregion
	}
}
