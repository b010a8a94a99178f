using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction request reading device diagnosis data
    /// </summary>
    [DataContract]
    public class Dpv0ReadDiagnosisDataRequest : Dpv0TransactionRequest
	{
		/// <summary>
		/// Create a new instance
		/// </summary>
		public Dpv0ReadDiagnosisDataRequest() : base()
		{ }
	}

}
