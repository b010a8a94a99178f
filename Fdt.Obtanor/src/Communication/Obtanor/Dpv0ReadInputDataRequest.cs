using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction request reading input data
    /// </summary>
    [DataContract]
    public class Dpv0ReadInputDataRequest : Dpv0TransactionRequest
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance
        /// <summary>
        /// The process data id in the device description
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ProcessDataId { get; set; } 

		#endregion
		#endregion
		/// <summary>
		/// Create a new instance
		/// </summary>
		public Dpv0ReadInputDataRequest() : base()
		{ }
	}

}
