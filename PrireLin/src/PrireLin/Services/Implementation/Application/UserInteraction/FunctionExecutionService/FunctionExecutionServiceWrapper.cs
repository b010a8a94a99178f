/*
 * Exposes an IFunctionExecutionServer as a ServiceBase service by handing each call straight to
 * the inner server given at construction, adding no checks or translation of its own.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;


namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
	/// <summary>
	/// Forwards function invocation and cancellation unchanged; unlike the other wrappers it does
	/// not dispose the implementation.
	/// </summary>
	public class FunctionExecutionServiceWrapper : ServiceBase, IFunctionExecutionServer
	{
		/// <summary>
		/// Set once by the constructor and never changed, so every request goes to the same inner
		/// server.
		/// </summary>
		private IFunctionExecutionServer	_implementation;

		/// <summary>
		/// No null check is made, so a null implementation surfaces as a NullReferenceException at
		/// the first forwarded request.
		/// </summary>
		public FunctionExecutionServiceWrapper(IFunctionExecutionServer implementation)
		{
			this._implementation = implementation;
		}


		public void InvokeFunctionRequest(int requestId, FunctionIdentifier function, FunctionParameters parameters)
		{
			this._implementation.InvokeFunctionRequest(requestId, function, parameters);
		}

		public void CancelRequest(int requestId, FunctionInstanceHandle functionHandle)
		{
			this._implementation.CancelRequest(requestId, functionHandle);
		}
	}
}
