/*
 * Holds the response objects for port and service requests: opening and closing a port, and
 * getting and releasing a service. Each carries requestId and result via ServiceClientBaseData.
 * Each also provides FromResult, which recovers the typed response from an ExecutionResult and
 * fails a DbC contract if the result is of another type.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.Base
{
	public static class ServiceProviderClientData
	{
		#region responses

		public class OpenPortResponse : ServiceClientBaseData
		{
			/// <summary>
			/// Id of the opened port as reported in the reply, stored without any check.
			/// </summary>
			public readonly int PortId;

			public OpenPortResponse(int requestId, CoDIAException result, int portId)
				: base(requestId, result)
			{
				PortId = portId;
			}

			public static OpenPortResponse FromResult(ExecutionResult executionResult)
			{
				OpenPortResponse retValue = executionResult.Result as OpenPortResponse;
				DbC.Ensure(typeof(OpenPortResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}

		public class ClosePortResponse : ServiceClientBaseData
		{
			public ClosePortResponse(int requestId, CoDIAException result)
				: base(requestId, result)
			{ }

			public static ClosePortResponse FromResult(ExecutionResult executionResult)
			{
				ClosePortResponse retValue = executionResult.Result as ClosePortResponse;
				DbC.Ensure(typeof(ClosePortResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}

		public class GetServiceResponse : ServiceClientBaseData
		{
			/// <summary>
			/// Server object returned for the requested service, stored as passed.
			/// </summary>
			public readonly IAbstractServer ServiceServer;

			public GetServiceResponse(int requestId, CoDIAException result, IAbstractServer serviceServer)
				: base(requestId, result)
			{
				ServiceServer = serviceServer;
			}

			public static GetServiceResponse FromResult(ExecutionResult executionResult)
			{
				// Same pattern as the other FromResult methods: the as-cast yields null for a
				// foreign result type, and DbC.Ensure rejects that.
				GetServiceResponse retValue = executionResult.Result as GetServiceResponse;
				DbC.Ensure(typeof(GetServiceResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}

		public class ReleaseServiceResponse : ServiceClientBaseData
		{
			public ReleaseServiceResponse(int requestId, CoDIAException result)
				: base(requestId, result)
			{ }

			public static ReleaseServiceResponse FromResult(ExecutionResult executionResult)
			{
				ReleaseServiceResponse retValue = executionResult.Result as ReleaseServiceResponse;
				DbC.Ensure(typeof(ReleaseServiceResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}
		#endregion
	}
}
