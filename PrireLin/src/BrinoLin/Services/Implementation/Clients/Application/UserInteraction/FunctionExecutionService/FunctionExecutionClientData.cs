namespace BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService
{
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Implementation.Clients;

    /// <summary>
    /// The <c>FunctionExecutionClientData</c> class contains the defintions of all data structures used by the
    /// asynchronous function execution service implementation.
    /// </summary>
    public static class FunctionExecutionClientData
    {
        #region Responses

        /// <summary>
        /// The function cancel response is returned by the function executer after the function request has been
        /// cancelled or withdrawn. The response will indicate the result of the request processing.
        /// </summary>
        public sealed class CancelResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Readonly, so the handle cannot change after the reply has been handed to the
            /// sequence.
            /// </summary>
            public readonly FunctionInstanceHandle FunctionHandle;

            /// <summary>
            /// Request id and result go to the shared base data, which keeps them in the same form
            /// as every other service reply.
            /// </summary>
            public CancelResponse( int requestId, CoDIAException result, FunctionInstanceHandle functionHandle ) : base(requestId, result)
            {
                FunctionHandle = functionHandle;
            }
        }

        /// <summary>
        /// The function invoke response from the function execution server will contain the result of a funciton
        /// invocation and the instance handle of the funciton that is presently executing.
        /// </summary>
        public sealed class InvokeFunctionResponse : ServiceClientBaseData
        {
            public readonly FunctionInstanceHandle FunctionHandle;

            /// <summary>
            /// Same layout as CancelResponse, but a distinct type, so a sequence that waits for one
            /// kind of reply can tell it from the other.
            /// </summary>
            public InvokeFunctionResponse( int requestId, CoDIAException result, FunctionInstanceHandle functionHandle ) : base(requestId, result)
            {
                FunctionHandle = functionHandle;
            }
        }

        #endregion // Responses
    }
}
