/*
 * Holds the response objects for data-persistency requests, each built from a server reply and
 * carrying requestId and result through ServiceClientBaseData. A waiting asynchronous sequence
 * receives them and reads them back from its ExecutionResult.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.Base
{
	public static class DataPersistencyClientData
	{
		#region responses

		public class SetDefaultDataResponse : ServiceClientBaseData
		{
			public SetDefaultDataResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }
		}

		public class GetPersistentDataResponse : ServiceClientBaseData
		{
			public readonly byte[] Data;
			public readonly int DataEncodingVersion;
			public readonly int DataEncodingFormat;

			public GetPersistentDataResponse(int requestId, CoDIAException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat)
				: base(requestId, result)
			{
				Data = data;
				DataEncodingFormat = dataEncodingFormat;
				DataEncodingVersion = dataEncodingVersion;
			}

			public static GetPersistentDataResponse FromResult(ExecutionResult executionResult)
			{
				// The as-cast gives null when the async result is of any other type, and
				// DbC.Ensure then rejects it instead of returning null.
				GetPersistentDataResponse retValue = executionResult.Result as GetPersistentDataResponse;
				DbC.Ensure(typeof(GetPersistentDataResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}

		public class SetPersistentDataResponse : ServiceClientBaseData
		{
			public SetPersistentDataResponse(int requestId, CoDIAException result)
				: base(requestId, result)
			{ }
		}
		#endregion
	}
}
