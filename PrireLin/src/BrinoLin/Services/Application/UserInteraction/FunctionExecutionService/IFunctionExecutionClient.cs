using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// Client side of the function execution service.
    /// </summary>
    public interface IFunctionExecutionClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IFunctionExecutionServer.InvokeFunctionRequest"/>.
        /// </summary>
        void InvokeFunctionResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle);

        /// <summary>
        /// Answer to <see cref="IFunctionExecutionServer.CancelRequest"/>.
        /// </summary>
        void CancelResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle);

        /// <summary>
        /// Sent when a function instance has ended, with its result.
        /// </summary>
        void FunctionFinishedNotification(CoDIAException error, FunctionInstanceHandle functionHandle, FunctionResult functionResult);

        /// <summary>
        /// Progress of a running function instance in percent.
        /// </summary>
        void ProgressNotification(FunctionInstanceHandle functionHandle, uint percent);
    }
}
