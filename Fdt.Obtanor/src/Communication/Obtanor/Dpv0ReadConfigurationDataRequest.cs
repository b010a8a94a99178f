using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// class for transaction request reading configuration data
    /// </summary>
    [DataContract]
    public class Dpv0ReadConfigurationDataRequest : Dpv0TransactionRequest
	{
		/// <summary>
		/// Create a new instance
		/// </summary>
		public Dpv0ReadConfigurationDataRequest() : base()
		{ }
	}
}
