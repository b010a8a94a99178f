using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// Server side of the function execution service: starts and cancels the functions a module
    /// offers. Answers and notifications go to <see cref="IFunctionExecutionClient"/>.
    /// </summary>
    public interface IFunctionExecutionServer : IAbstractServer
    {
        /// <summary>
        /// Starts the identified function; answered by <see cref="IFunctionExecutionClient.InvokeFunctionResponse"/>
        /// with the handle of the running instance, its end is told by
        /// <see cref="IFunctionExecutionClient.FunctionFinishedNotification"/>.
        /// </summary>
        void InvokeFunctionRequest(int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters);

        /// <summary>
        /// Cancels a running function; answered by <see cref="IFunctionExecutionClient.CancelResponse"/>.
        /// </summary>
        void CancelRequest(int requestId, FunctionInstanceHandle functionHandle);
    }
}
