/*
 * Turns each response from the progress information service into a response object and hands it to
 * the coroutine sequence that waits on the same request id. StimulusFinished is called after every
 * response. The three methods follow one order: trace the call, build the response, continue the
 * sequence, then finish the stimulus.
 */
namespace BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService
{
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;

    /// <summary>
    /// Client of the progress information service: every response resumes the sequence that
    /// waits on its request id.
    /// </summary>
    public sealed class ProgressInformationClient : StimulusServiceBase, IProgressInformationClient
    {
        #region IProgressInformationClient Members

        public void CreateProgressResponse(int requestId, CoDIAException result, ProgressInformationHandle handle)
        {
            // Logs the entry with every argument, including the error result and the handle.
            LogTrace.Method.Enter(this, "CreateProgressResponse", requestId, result, handle);
            var response = new ProgressInformationClientData.CreateProgressResponse(requestId, result, handle);
            // The request id picks the waiting sequence, which receives the response as its resume
            // value.
            CoRoutine.ContinueSequence(requestId, response);
            // Called only after the sequence has been continued.
            StimulusFinished();
        }

        public void UpdateProgressResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "UpdateProgressResponse", requestId, result);
            // The response carries only the request id and the error result; nothing else is
            // returned for an update.
            var response = new ProgressInformationClientData.UpdateProgressResponse(requestId, result);
            // The request id selects which waiting sequence resumes.
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }

        public void CloseProgressResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "CloseProgressResponse", requestId, result);
            // As with update, only the request id and the error result are passed on.
            var response = new ProgressInformationClientData.CloseProgressResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, response);
            // Runs after the close response has been delivered.
            StimulusFinished();
        }

        #endregion
    }
}
