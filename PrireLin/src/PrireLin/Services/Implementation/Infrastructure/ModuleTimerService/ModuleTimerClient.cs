namespace PrireLin.Services.Implementation.Infrastructure.ModuleTimerService
{
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;

    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services;
    using BrinoLin.Services.Implementation;
    using BrinoLin.Services.Implementation.Clients;
    using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
    using TimerClientData = BrinoLin.Services.Implementation.Clients.Infrastructure.Base.TimerClientData;

    /// <summary>
    /// The module timer service client interface provides methods and functionality for receiving
    /// response notification from the module timer service server.
    /// </summary>
    public class ModuleTimerClient : StimulusServiceBase, PrireLin.Services.Infrastructure.ModuleTimerService.IModuleTimerClient
    {
        #region IModuleTimerClient implementation

        /// <summary>
        /// The response to a within request.
        /// </summary>
        /// <param name="requestId">The id of the request</param>
        /// <param name="result">Result of the operation</param>
        public void DelayResponse( int requestId, CoDIAException result )
        {
            LogTrace.Method.Enter(this, System.Reflection.MethodBase.GetCurrentMethod().Name, requestId, result);

            // The request id is both stored in the reply and used as the key that selects which
            // waiting sequence resumes, so the two must match the id sent with the original
            // request.
            TimerClientData.DelayResponse responseData = new TimerClientData.DelayResponse(requestId, result);
            // The sequence is resumed before StimulusFinished, so the sequence sees the reply
            // while this stimulus is still counted as active.
            CoRoutine.ContinueSequence(requestId, responseData);

            // Every handler ends by reporting the stimulus as finished, even when no sequence was
            // waiting for this id.
            StimulusFinished();
        }

        /// <summary>
        /// The response to a wait until request.
        /// </summary>
        /// <param name="requestId">The id of the request</param>
        /// <param name="result">Result of the operation</param>
        public void SynchronizeResponse( int requestId, CoDIAException result )
        {
            LogTrace.Method.Enter(this, System.Reflection.MethodBase.GetCurrentMethod().Name, requestId, result);

            // A wait-until reply is wrapped in its own type so the resumed sequence can tell it
            // apart from a delay reply that carries the same id and result.
            TimerClientData.SynchronizeResponse responseData = new TimerClientData.SynchronizeResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, responseData);

            StimulusFinished();
        }

        #endregion // IModuleTimerClient
    }
}
