/*
 * Immutable response data that carries the outcome of one function execution to a waiting
 * sequence. It holds the function handle and the function result alongside the base requestId and
 * result exception. FunctionWaiter creates it when the awaited function finishes.
 */
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation.Clients;

namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
	public sealed class FunctionExecutionResultData : ServiceClientBaseData
	{
		private readonly FunctionInstanceHandle _functionHandle;
		private readonly FunctionResult _functionResult;

		#region Properties

		public FunctionInstanceHandle FunctionHandle { get { return _functionHandle; } }
		public FunctionResult FunctionResult { get { return _functionResult; } }

		#endregion

		#region Methods

		/// <summary>
		/// Both values are stored as given, with no null checks.
		/// </summary>
		public FunctionExecutionResultData(int requestId, BrinoLinException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
			: base(requestId, result)
		{
			_functionHandle = functionHandle;
			_functionResult = functionResult;
		}

		#endregion
	}
}
