/*
 * Contract for a function execution server serving several clients: one request invokes a function
 * by identifier with parameters, and a cancel request names a running instance by its
 * FunctionInstanceHandle.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;


namespace PrireLin.Services.Implementation.Application.UserInteraction {
	public interface IFunctionExecutionMultiClientServer {
		void Sequence_InvokeFunctionRequest(SequenceContext context, IFunctionExecutionClient client, int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters);
		void Sequence_CancelRequest(SequenceContext context, IFunctionExecutionClient client, int requestId, FunctionInstanceHandle functionHandle);
	}
}
