using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Infrastructure.Exceptions;


namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Exit
{
    /// <summary>
    /// Interface definition to handle asynchronous execution responses
    /// </summary>
    public interface IAsyncCallExecutionClient
    {
        #region Methods
        /// <summary>
        /// Injects execution of responses
        /// </summary>
        /// <remarks>
        /// Implement this method to handle asynchronous responses
        /// </remarks>
        /// <param name="requestId">requestId is a unique id to identify the previous call and return a corresponding response</param>
        /// <param name="result">Stores the result of the previous call or an exception that has happened during asynchronous execution</param>
        /// <param name="responseCall">Contains the call response</param>
        void ExecuteResponse(int requestId, CoDIAException result, IAsyncCallContainer responseCall);
        #endregion
    }


    /// <summary>
    /// Interface definition to handle asynchronous execution requests
    /// </summary>
    public interface IAsyncCallExecutionServer
    {
        #region Methods
        /// <summary>
        /// Implement this method to handle asynchronous calls
        /// </summary>
        /// <remarks>
        /// Implement this method to handle asynchronous requests
        /// </remarks>
        /// <param name="requestId"> requestId is a unique id to identify the previous call and return a corresponding response</param>
        /// <param name="requestCall">Contains the call request</param>
        void ExecuteRequest(int requestId, ICallContainer requestCall);
        #endregion
    }
}
