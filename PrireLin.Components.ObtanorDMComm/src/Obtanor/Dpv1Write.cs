/*
 * Builds the request for a DPV1 write of a single parameter value. It takes slot, index and the
 * long-request flag from the transaction entry. It then converts the one value being written to
 * bytes, using the converter named by that parameter's class. The finished request goes to the
 * base transaction together with the caller's reference. A write yields no response values, so
 * asking for them reports a contract failure and returns null.
 */
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Components.ObtanorDMComm.Obtanor
{
	/// <summary>
	/// implements DPV1 write transaction
	/// </summary>
	public sealed class Dpv1Write : ObtanorTransaction
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="t">Transaction</param>
    public Dpv1Write(TransactionEntry t, uint reference) : base(t, CreateRequest(t, reference))
		{
		}

    /// <summary>
    /// Creates the request
    /// </summary>
    private static ObtanorRequest CreateRequest(TransactionEntry t, uint reference)
		{
			byte slotNumber;
			byte indexNumber;
			bool longRequest;
		    // Slot, index and the long-request flag are read before the entry's type is checked,
		    // so this step relies only on the base TransactionEntry.
		    GetTransactionParams(t, out slotNumber, out indexNumber, out longRequest);

            DbC.Assert(typeof(Dpv1Write), t is WriteTransactionEntry, "wrong TransactionEntry type");
            var wt = (WriteTransactionEntry)t;
            var parameterValue = wt.ParameterValue;
            // Both checks are needed because only parameterValue[0] and Parameters[0] are used
            // below; any further entries would be silently dropped.
            DbC.Assert(typeof(Dpv1Write), parameterValue.Length == 1, "Write only supports one value!");
            DbC.Assert(typeof(Dpv1Write), t.Transaction.Parameters.Length == 1, "Write only supports one value!");

		    // The converter type comes from the parameter's class, so the bytes follow the
		    // datatype declared for that parameter rather than the runtime type of the value.
		    var conversionInstanceType = t.Transaction.Parameters[0].deviceParameter._parameterclass.Tconversionclass;
			var conv = ConverterAllocationCache.GetDatatypeConverter(conversionInstanceType);

			DbC.Assert(typeof(Dpv1Write), conv != null, "Error creating conversion class instance.");
			var data = conv.ToByteArray(parameterValue[0].Data);

			// The reference is passed through unchanged so the response can be matched to this
			// request.
			return new ObtanorWriteRequest(reference, longRequest, slotNumber, indexNumber, data);
		}

		public override BrinoLin.BasicDataTypes.CoDIAValue[] GetResponseValues(ObtanorResponse obtanorResponse)
		{
			DbC.Fail(this, "No response values for Dpv1Write");
			return null;
		}
	}
}
