using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// DPV0 specific class for a transaction response
    /// </summary>
    [DataContract]
    [KnownType( typeof(Dpv0ReadConfigurationDataResponse) )]
    [KnownType( typeof(Dpv0ReadDiagnosisDataResponse) )]
    [KnownType( typeof(Dpv0ReadInputDataResponse) )]
    [KnownType( typeof(Dpv0ReadOutputDataResponse) )]
    [KnownType( typeof(Dpv0ReadUserParameterResponse) )]
    [KnownType( typeof(Dpv0WriteOutputDataResponse) )]
    [KnownType( typeof(Dpv0WriteUserParameterResponse) )]
    public abstract class Dpv0TransactionResponse : TransactionResponse
	{
        #region Public fields, properties
        #region Static
        #endregion
        #region Instance
        /// <summary>
		/// Error code when the transaction fails
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte[] ErrorCode { get; set; }

		#endregion
		#endregion
    }
}
