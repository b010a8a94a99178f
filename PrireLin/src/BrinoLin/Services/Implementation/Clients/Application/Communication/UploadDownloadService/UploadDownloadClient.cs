/*
 * Receives the answers and notifications of the upload/download service. Each of the three
 * responses is wrapped in the matching UploadDownloadClientData object and passed to
 * CoRoutine.ContinueSequence under its request id. The finished and progress notifications carry
 * no request id, so they reach the program only through the three events. Every handler calls
 * StimulusFinished as its last step, and Dispose drops all event subscribers before the base class
 * disposes.
 */
namespace BrinoLin.Services.Implementation.Clients.Application.Communication.UploadDownloadService
{
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication.UploadDownloadService;

    /// <summary>
    /// Client of the upload/download service. Responses resume the sequence that waits on the
    /// request id; notifications are passed on as events.
    /// </summary>
    public class UploadDownloadClient : StimulusServiceBase, IUploadDownloadClient
    {
        #region Types

        /// <summary>
        /// Handler for the end of an upload or download.
        /// </summary>
        public delegate void FinishedEventHandler(CoDIAException result, UploadDownloadHandle handle);

        /// <summary>
        /// Handler for the progress of an upload or download.
        /// </summary>
        public delegate void ProgressEventHandler(UploadDownloadHandle handle, uint percent);

        #endregion // Types

        #region IUploadDownloadClient implementation

        /// <summary>
        /// Raised when an upload has ended.
        /// </summary>
        public event FinishedEventHandler UploadFinished;

        /// <summary>
        /// Raised when a download has ended.
        /// </summary>
        public event FinishedEventHandler DownloadFinished;

        /// <summary>
        /// Raised on progress of an upload or download.
        /// </summary>
        public event ProgressEventHandler Progress;

        public void StartUploadResponse(int requestId, CoDIAException result, UploadDownloadHandle handle)
        {
            LogTrace.Method.Enter(this, "StartUploadResponse", requestId, result, handle);
            // The wrapper carries the request id, result and handle together, so the resumed
            // sequence gets all three as one value; with a null result the wrapper counts as
            // successful.
            CoRoutine.ContinueSequence(requestId, new UploadDownloadClientData.StartUploadResponse(requestId, result, handle));
            // Called only after the waiting sequence has been resumed.
            StimulusFinished();
        }

        public void StartDownloadResponse(int requestId, CoDIAException result, UploadDownloadHandle handle)
        {
            LogTrace.Method.Enter(this, "StartDownloadResponse", requestId, result, handle);
            CoRoutine.ContinueSequence(requestId, new UploadDownloadClientData.StartDownloadResponse(requestId, result, handle));
            StimulusFinished();
        }

        public void CancelResponse(int requestId, CoDIAException result, UploadDownloadHandle handle)
        {
            LogTrace.Method.Enter(this, "CancelResponse", requestId, result, handle);
            CoRoutine.ContinueSequence(requestId, new UploadDownloadClientData.CancelResponse(requestId, result, handle));
            StimulusFinished();
        }

        public void UploadFinishedNotification(CoDIAException error, UploadDownloadHandle handle)
        {
            LogTrace.Method.Enter(this, "UploadFinishedNotification", error, handle);
            // Copying the event into a local before the null check means a handler removed between
            // the check and the call cannot cause a NullReferenceException.
            FinishedEventHandler handler = UploadFinished;
            if (handler != null)
                handler(error, handle);
            StimulusFinished();
        }

        public void DownloadFinishedNotification(CoDIAException error, UploadDownloadHandle handle)
        {
            LogTrace.Method.Enter(this, "DownloadFinishedNotification", error, handle);
            FinishedEventHandler handler = DownloadFinished;
            if (handler != null)
                handler(error, handle);
            StimulusFinished();
        }

        public void ProgressNotification(UploadDownloadHandle handle, uint percent)
        {
            // The percent value goes to subscribers exactly as the server sent it.
            ProgressEventHandler handler = Progress;
            if (handler != null)
                handler(handle, percent);
            StimulusFinished();
        }

        #endregion // IUploadDownloadClient implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the events releases every subscriber, so a disposed client keeps none
                // of them reachable. This happens only when disposing is true; the finalizer path
                // leaves the events alone.
                UploadFinished = null;
                DownloadFinished = null;
                Progress = null;
            }
            // Runs in both paths, after this class has done its own cleanup.
            base.Dispose(disposing);
        }
    }
}
