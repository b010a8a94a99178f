/*
 * Passes each function execution callback (invoke and cancel responses, progress, finished
 * notification) unchanged to a wrapped IFunctionExecutionClient, so that client can be used where
 * a ServiceBase and IAbstractClient are required.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation;

namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
public class FunctionExecutionClientWrapper : ServiceBase, IFunctionExecutionClient, IAbstractClient
{
	private IFunctionExecutionClient _implementation;

	/// <summary>
	/// Stored without a null check; a null implementation fails only when the first callback is
	/// forwarded.
	/// </summary>
	public FunctionExecutionClientWrapper(IFunctionExecutionClient implementation) {
		_implementation = implementation;
	}

	/// <summary>
	/// Arguments and call order reach the wrapped client exactly as received.
	/// </summary>
	public void InvokeFunctionResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle) {
		_implementation.InvokeFunctionResponse(requestId, result, functionHandle);
	}

	public void FunctionFinishedNotification(CoDIAException error, FunctionInstanceHandle functionHandle, FunctionResult functionResult) {
		_implementation.FunctionFinishedNotification(error, functionHandle, functionResult);
	}

	public void CancelResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle) {
		_implementation.CancelResponse(requestId, result, functionHandle);
	}

	public void ProgressNotification(FunctionInstanceHandle functionHandle, uint percent) {
		_implementation.ProgressNotification(functionHandle, percent);
	}
}
}
