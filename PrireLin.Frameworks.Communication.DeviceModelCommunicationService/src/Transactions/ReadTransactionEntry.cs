/*
 * Read entry for one client request. The parameter count passed to the base is the number of
 * requested parameters. CheckResponse stores the value array once the base checks pass, and
 * GetValue returns values from it by transaction-parameter index when SingleTransactionEntry
 * builds the answers.
 */
using System.Collections;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{
	public class ReadTransactionEntry : SingleTransactionEntry
	{
		private CoDIAValue[] _responseValues;

		public ReadTransactionEntry(Transaction t, IDictionary context,
			DeviceParameterDescription[] parameters,
			ReadParameterRequestDescription clientRequest)
			: base(t, context, parameters, parameters.Length, clientRequest, TransactionDirection.Read)
		{}

		protected override void CheckResponse(CoDIAValue[] values, CoDIAException ex)
		{
			// The base check runs first, so the length check against the transaction's parameters
			// happens before the values are kept. On a failed read the array may be null.
			base.CheckResponse(values, ex);
			_responseValues = values;
		}

		protected override CoDIAValue GetValue(int index)
		{
			// GetValue is only meaningful after a CheckResponse that stored values.
			DbC.RequireMemberNotNull(this, _responseValues);
			DbC.Require(this, index < _responseValues.Length, "Invalid index");
			return _responseValues[index];
		}
	}
}
