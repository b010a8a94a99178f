using System.Runtime;
using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
	/// <summary>
	/// This datatype is pushed by the Master predecessor to the DTM via the
	/// Channel.Execute() method when calling SendDataExchangeRequest().
	/// </summary>
	[DataContract]
    public class Dpv1ReadRequest : Dpv1TransactionRequest
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Dpv1ReadRequest()
        {
        }

        /// <summary>
        /// Convenience constructor for required parameter.
        /// </summary>
        /// <param name="slot">Required parameter.</param>
        /// <param name="index">Required parameter.</param>
        public Dpv1ReadRequest(byte slot, byte index) : base(slot, index)
        {
        }
    }
}
