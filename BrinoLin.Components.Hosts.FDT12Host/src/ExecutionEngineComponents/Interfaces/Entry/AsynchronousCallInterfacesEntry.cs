using BrinoLin.Infrastructure.Exceptions;


namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry
{
    /// <summary>
    /// Interface definition to handle asynchronous execution responses
    /// </summary>
    public interface IAsyncCallExecutionClient
    {
        #region Methods
        /// <summary>
        /// Handles responses of an asynchronous execution
        /// </summary>
        /// <remarks>
        /// Defines a constraint: a method called ExecuteRequest with parameters "(int, object[])" must be available to inject execution.
        /// The user has to specify a call container that represents all necessary parameters to actually execute the function.
        /// Error handling can be specified by using the InvocationException class. In this case the execution is placed into the exception,
        /// intentionally to ease developing.
        /// </remarks>
        /// <param name="requestId">requestId is a unique id to identify the previous call and return a corresponding response</param>
        /// <param name="result">Stores the result of the previous call or an exception that has happened during asynchronous execution</param>
        /// <param name="responseCall">Contains the call response</param>
        /// <exception cref="InvocationException">
        /// This exception can be raised in order to handle errors during the asynchronous execution phase.
        /// </exception>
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
        /// Defines a constraint: a method called ExecuteRequest with parameters "(int, object[])" must be available to inject execution.
        /// The user has to specify a call container that represents all necessary parameters to actually execute the function.
        /// Error handling can be specified by using the InvocationException class. In this case the execution is placed into the exception,
        /// intentionally to ease developing.
        /// </remarks>
        /// <param name="requestId">requestId is a unique id to identify the previous call and return a corresponding response</param>
        /// <param name="requestCall">Contains the call response</param>
        /// <exception cref="InvocationException">
        /// This exception can be raised in order to handle errors during the asynchronous execution phase.
        /// </exception>
        void ExecuteRequest(int requestId, IAsyncCallContainer requestCall);
        #endregion
    }
}
