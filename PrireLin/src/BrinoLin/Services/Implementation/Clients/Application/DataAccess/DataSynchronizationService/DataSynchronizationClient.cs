namespace BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService
{
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;

    /// <summary>
    /// Client of data synchronization service:
    /// <list type="bullet">
    /// <item>
    /// 	<description>Executes requests from server</description>
    /// </item>
    /// <item>
    /// 	<description>Sends responses to server</description>
    /// </item>
    /// <item>
    /// 	<description>Sends notifications to sender of subscribe requests</description>
    /// </item>
    /// </list>
    /// </summary>
    /// <remarks>A class can implement multiple clients. Every client is exactly defined through its interface.</remarks>
    public class DataSynchronizationClient : StimulusServiceBase, IDataSynchronizationClient
    {
        #region Events
        /// <summary>
        /// Receives the previous and the new lock state of the dataset.
        /// </summary>
        public delegate void LockStateChangedEventHandler(
            DatasetLockState oldLockState, DatasetLockState newLockState);

        public event LockStateChangedEventHandler LockStateChanged;
        #endregion

        #region IDataSynchronizationServerClient Members
        public void LockStateChangedNotification(
        DatasetLockState oldLockState, DatasetLockState newLockState)
        {
            LogTrace.Method.Enter(this, "LockStateChangedNotification", oldLockState, newLockState);

            // With no subscribers the notification is only logged, but the stimulus is still
            // marked finished.
            if (LockStateChanged != null)
            {
                LockStateChanged(oldLockState, newLockState);
            }
            // StimulusFinished is called on every path so the synchronized clock can continue.
            StimulusFinished();
        }
        #endregion

        /// <summary>
        /// Resumes the sequence waiting on requestId with the lock outcome; a non-null result
        /// carries the failure.
        /// </summary>
        public void LockDatasetResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "LockDatasetResponse", requestId, result);

            var response = new DataSynchronizationClientData.LockDatasetResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }

        /// <summary>
        /// Resumes the sequence waiting on requestId with the unlock outcome.
        /// </summary>
        public void UnlockDatasetResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "UnlockDatasetResponse", requestId, result);

            var response = new DataSynchronizationClientData.UnlockDatasetResponse(requestId, result);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }
    }
}
