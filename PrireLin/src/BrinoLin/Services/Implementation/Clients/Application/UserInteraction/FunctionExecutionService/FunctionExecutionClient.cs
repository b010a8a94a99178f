namespace BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;

    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services;
    using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
    using BrinoLin.Services.Implementation.Clients;
    using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;

    /// <summary>
    /// The function execution signal slot client implements the client interface of the function execution service.
    /// </summary>
    public class FunctionExecutionClient : StimulusServiceBase, IFunctionExecutionClient
    {
        #region Types

        /// <summary>
        /// The function finished event handler is called when a function instance has finished its task.
        /// </summary>
        /// <param name="result">The result of the operation, which includes track exception and error messages</param>
        /// <param name="functionHandle">The unique instance handle of the function that has finished its task</param>
        /// <param name="functionResult">The results of the function's operations</param>
        public delegate void FunctionFinishedEventHandler( CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult );

        /// <summary>
        /// The progress event handler is called when a funciton instance wants to report progress information
        /// to the service user.
        /// </summary>
        /// <param name="handle">The unique instance handle of the function</param>
        /// <param name="percent">In the range from 0 to 100, the progress of the function's operation</param>
        public delegate void ProgressEventHandler( FunctionInstanceHandle handle, uint percent );

        #endregion // Types

        #region IFunctionExecutionClient implementation

        /// <summary>
        /// The progress event handler is called when a funciton instance wants to report progress information
        /// to the service user.
        /// </summary>
        public event ProgressEventHandler Progress;

        /// <summary>
        /// The function finished event handler is called when a function instance has finished its task.
        /// </summary>
        public event FunctionFinishedEventHandler FunctionFinished;

        /// <summary>
        /// The function cancel response is returned by the function executer after the function request has been
        /// cancelled or withdrawn. The response will indicate the result of the request processing.
        /// </summary>
        /// <param name="requestId">The identifier of the cancelled request</param>
        /// <param name="result">Result of the request processing</param>
        /// <param name="functionHandle">The unique instance handle of the function that has been cancelled</param>
        public void CancelResponse( int requestId, CoDIAException result, FunctionInstanceHandle functionHandle )
        {
            LogTrace.Method.Enter(this, System.Reflection.MethodBase.GetCurrentMethod().Name, requestId, result, functionHandle);

            // The handle is passed on with the reply, so the resumed sequence learns which
            // instance the cancel request applied to.
            FunctionExecutionClientData.CancelResponse responseData = new FunctionExecutionClientData.CancelResponse(requestId, result, functionHandle);
            // The cancel reply resumes the sequence that sent the cancel request under this
            // request id, not the sequence that invoked the function.
            CoRoutine.ContinueSequence(requestId, responseData);

            StimulusFinished();
        }

        /// <summary>
        /// Sent when a client has finished its task.
        /// </summary>
        /// <param name="result">
        /// The result of the operation, which includes track exception and error messages
        /// </param>
        /// <param name="functionHandle">The unique instance handle of the function that has finished its task.</param>
        /// <param name="functionResult">The results of the function's operations</param>
        public void FunctionFinishedNotification( CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult )
        {
            LogTrace.Method.Enter(this, System.Reflection.MethodBase.GetCurrentMethod().Name, result, functionHandle, functionResult);

            // Finished notifications carry no request id and resume no sequence; they reach only
            // the handlers attached to FunctionFinished, and are dropped when none are attached.
            if (this.FunctionFinished != null)
                this.FunctionFinished(result, functionHandle, functionResult);

            // StimulusFinished runs after the handlers return, so a handler that throws leaves
            // this stimulus unfinished.
            StimulusFinished();
        }

        /// <summary>
        /// The function invoke response from the function execution server will contain the result of a funciton
        /// invocation and the instance handle of the funciton that is presently executing.
        /// </summary>
        /// <param name="requestId">The request identifier for correlation of requests and responses.</param>
        /// <param name="result">The result of the invoke request will indicate success or failure.</param>
        /// <param name="functionHandle">The unique instance handle of the function thta has been invoked</param>
        public void InvokeFunctionResponse( int requestId, CoDIAException result, FunctionInstanceHandle functionHandle )
        {
            // The function handle is left out of the trace here, unlike the cancel reply, which
            // logs it.
            LogTrace.Method.Enter(this, System.Reflection.MethodBase.GetCurrentMethod().Name, requestId, result);

            FunctionExecutionClientData.InvokeFunctionResponse responseData = new FunctionExecutionClientData.InvokeFunctionResponse(requestId, result, functionHandle);
            // The sequence that asked for the invocation gets the handle through this reply; it
            // needs that handle to cancel the running instance later.
            CoRoutine.ContinueSequence(requestId, responseData);

            StimulusFinished();
        }

        /// <summary>
        /// The progress event handler is called when a funciton instance wants to report progress information
        /// to the service user.
        /// </summary>
        /// <param name="functionHandle">The unique instance handle of the function that is sending a progress notification</param>
        /// <param name="percent">In the range from 0 to 100, the progress of the function's operation</param>
        public void ProgressNotification( FunctionInstanceHandle functionHandle, uint percent )
        {
            // Progress notifications are not traced and are passed through unchecked, so a percent
            // above 100 reaches the handlers unchanged.
            if (this.Progress != null)
                this.Progress(functionHandle, percent);

            StimulusFinished();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="FunctionExecutionClient"/> and optionally 
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">Indicates whether the Dispose method was invoked by the user.</param>
        protected override void Dispose( bool disposing )
        {
            // Handlers are cleared only on an explicit dispose, so a disposed client no longer
            // holds references to its subscribers.
            if (disposing)
            {
                this.FunctionFinished = null;
                this.Progress = null;
            }

            // The base class is disposed in both cases and last, after this class has released its
            // own state.
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionExecutionClient"/> class.
        /// </summary>
        public FunctionExecutionClient()
        {
        }

        #endregion // IFunctionExecutionClient
    }
}
