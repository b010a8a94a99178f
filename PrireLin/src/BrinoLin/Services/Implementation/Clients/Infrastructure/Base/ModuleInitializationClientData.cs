/*
 * Holds the response objects for module initialization and the lifecycle steps that follow it:
 * activating, deactivating, stopping and releasing. Each carries requestId and result via
 * ServiceClientBaseData, and only InitializeModuleResponse adds a payload, the application client.
 * InitializeModuleResponse and InitializeResponse provide FromResult to recover themselves from an
 * ExecutionResult.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Infrastructure.ApplicationService;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.Base
{
	public static class ModuleInitializationClientData
	{
		#region responses

		public class InitializeModuleResponse : ServiceClientBaseData
		{
			/// <summary>
			/// Application client handed over with the reply; it is stored exactly as passed,
			/// including null.
			/// </summary>
			public readonly IApplicationClient ApplicationServiceClient;

			public InitializeModuleResponse(int requestId, CoDIAException result, IApplicationClient applicationServiceClient)
				: base(requestId, result)
			{
				ApplicationServiceClient = applicationServiceClient;
			}

			public static InitializeModuleResponse FromResult(ExecutionResult executionResult)
			{
				// A result of any other type makes the cast null, which DbC.Ensure rejects as an
				// "unexpected async result" contract failure.
				InitializeModuleResponse retValue = executionResult.Result as InitializeModuleResponse;
				DbC.Ensure(typeof(InitializeModuleResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}

		public class InitializeResponse : ServiceClientBaseData
		{
			public InitializeResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }

			public static InitializeResponse FromResult(ExecutionResult executionResult)
			{
				InitializeResponse retValue = executionResult.Result as InitializeResponse;
				DbC.Ensure(typeof(InitializeResponse), retValue != null, "unexpected async result");
				return retValue;
			}
		}

		public class ActivateResponse : ServiceClientBaseData
		{
			/// <summary>
			/// This and the following response types carry no data beyond requestId and result.
			/// </summary>
			public ActivateResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }
		}

		public class DeactivateResponse : ServiceClientBaseData
		{
			public DeactivateResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }
		}

		public class StopResponse : ServiceClientBaseData
		{
			public StopResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }
		}

		public class ReleasePortsResponse : ServiceClientBaseData
		{
			public ReleasePortsResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }
		}

		public class ReleaseResponse : ServiceClientBaseData
		{
			public ReleaseResponse(int requestId, CoDIAException result) : base(requestId, result)
			{ }
		}
		#endregion
	}
}
