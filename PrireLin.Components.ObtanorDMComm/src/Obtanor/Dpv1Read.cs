using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.ObtanorDMComm.Obtanor
{
	/// <summary>
	/// implements DPV1 read transaction: one read of slot/index whose returned bytes are split into
	/// all of the transaction's parameters in order
	/// </summary>
	public sealed class Dpv1Read : ObtanorTransaction
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="t">Transaction</param>
		public Dpv1Read(TransactionEntry t, uint reference) : base(t, CreateRequest(t, reference))
		{
		}

		/// <summary>
		/// Creates the request
		/// </summary>
		private static ObtanorRequest CreateRequest(TransactionEntry t, uint reference)
		{
			byte slotNumber;
			byte indexNumber;
			bool mayFail;
			GetTransactionParams(t, out slotNumber, out indexNumber, out mayFail);

			return new ObtanorReadRequest(reference, mayFail, slotNumber, indexNumber);
		}

		/// <summary>
		/// Converts the data of the read response into the values of the transaction's parameters
		/// </summary>
		/// <returns>Response Values</returns>
		public override CoDIAValue[] GetResponseValues(ObtanorResponse obtanorResponse)
		{
			var readResponse = obtanorResponse as ObtanorReadResponse;
			CoDIAValue[] parameterValues = new CoDIAValue[CommRequest.Transaction.Parameters.Length];

			// Parameters lie back to back in the data; each starts where the previous conversion
			// stopped.
			int offset = 0;
			for (int j = 0; j < CommRequest.Transaction.Parameters.Length; j++)
			{
				var parameterClass = CommRequest.Transaction.Parameters[j].deviceParameter._parameterclass;
				IConvertDatatype conv = ConverterAllocationCache.GetDatatypeConverter(parameterClass.Tconversionclass);

				DbC.Assert(this, conv != null, "Error creating IConvertDatatype instance.");
				DbC.Assert(this, parameterClass.Tdatatype == conv.GetSourceType(), "type mismatch!");

				int convertedLength;
				parameterValues[j] = conv.FromByteArray(readResponse.Data, offset, parameterClass.elementcount, out convertedLength);
				offset += convertedLength;
			}
			return parameterValues;
		}
	}
}
