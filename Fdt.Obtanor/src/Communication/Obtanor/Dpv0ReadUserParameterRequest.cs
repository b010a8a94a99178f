using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction request reading user parameters
    /// </summary>
    [DataContract]
    public class Dpv0ReadUserParameterRequest : Dpv0TransactionRequest
	{
		/// <summary>
		/// Create a new instance
		/// </summary>
		public Dpv0ReadUserParameterRequest() : base()
		{ }
	}
}
