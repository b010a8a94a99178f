/*
 * Receives callbacks from the transaction management service and passes each one on. A lock-state
 * notification is raised as the public LockStateChanged event. The execute, lock and unlock
 * responses each wrap their arguments in a matching TransactionManagementClientData object and
 * hand it to CoRoutine.ContinueSequence along with the requestId. This lets the data reach
 * whatever is waiting on that request. Every callback here ends by calling the inherited
 * StimulusFinished. Dispose lets the base clean up first and then drops all lock-state
 * subscribers.
 */
using System;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService {
    /// <summary>
    /// Implementation of <see cref="ITransactionManagementClient"/>
    /// </summary>
    public class TransactionManagementClient : CommunicationManagementClient, ITransactionManagementClient {
        #region  member definitions 

        /// <summary>
        /// Delegate for recieving notification of state change in connection lock
        /// </summary>
        public delegate void LockStateChangedEventHandler(ConnectionHandle handle, bool newLockState);

        /// <summary>
        /// This event will be triggered when a lock state of the connection changes.
        /// </summary>
        public event LockStateChangedEventHandler LockStateChanged;

        #endregion

        #region  ITransactionManagementClient Members 

        /// <summary>
        /// <see cref="ITransactionManagementClient.LockStateChangedNotification"/>
        /// </summary>
        public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState) {
            // The event is raised only when at least one handler is subscribed. With no
            // subscribers the notification is dropped, but StimulusFinished below still runs.
            if (LockStateChanged != null) {
                LockStateChanged(handle, newLockState);
            }

            // This runs only after every subscribed handler has returned, so a handler that throws
            // stops it from being reached.
            StimulusFinished();
        }

        /// <summary>
        /// <see cref="ITransactionManagementClient.ExecuteTransactionsResponse"/>
        /// </summary>
        public void ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle,
                                                TransactionResponseBase[] transactionResponses) {
            // The entry is logged with all arguments as received, including the response array
            // reference.
            LogTrace.Method.Enter(this, "ExecuteTransactionsResponse", requestId, result, handle,
                                  transactionResponses);

            // Here requestId and result go to the ServiceClientBaseData base, while the handle and
            // responses go into readonly fields. The array is stored as the same reference, not
            // copied.
            TransactionManagementClientData.ExecuteTransactionsResponse clientData =
                new TransactionManagementClientData.ExecuteTransactionsResponse(requestId, result, handle,
                                                                                transactionResponses);
            // Each response method in this class uses the same order: the data is handed to the
            // waiting sequence first, and StimulusFinished is called after.
            CoRoutine.ContinueSequence(requestId, clientData);
            StimulusFinished();
        }

        /// <summary>
        /// <see cref="ITransactionManagementClient.LockConnectionResponse"/>
        /// </summary>
        public void LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle,
                                           string lockReference) {
            // Same pattern as ExecuteTransactionsResponse, but the lock reference string is
            // carried through.
            LogTrace.Method.Enter(this, "LockConnectionResponse", requestId, result, handle,
                                  lockReference);
            // The lock reference is stored unchanged, so it may be null if the service sent none.
            TransactionManagementClientData.LockConnectionResponse clientData =
                new TransactionManagementClientData.LockConnectionResponse(requestId, result, handle, lockReference);
            CoRoutine.ContinueSequence(requestId, clientData);
            StimulusFinished();
        }

        /// <summary>
        /// <see cref="ITransactionManagementClient.UnlockConnectionResponse"/>
        /// </summary>
        public void UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle) {
            // An unlock response carries only the connection handle on top of requestId and
            // result.
            LogTrace.Method.Enter(this, "UnlockConnectionResponse", requestId, result, handle);
            TransactionManagementClientData.UnlockConnectionResponse clientData =
                new TransactionManagementClientData.UnlockConnectionResponse(requestId, result, handle);
            CoRoutine.ContinueSequence(requestId, clientData);
            StimulusFinished();
        }

        #endregion

        #region  IDisposable overrides 

        /// <summary>
        /// <see cref="AbstractServiceClient.Dispose"/>
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Base disposal runs before the local event is cleared.
            base.Dispose(disposing);

            if (disposing) {
                // Setting the event to null releases every subscriber, so later lock-state
                // notifications reach no handler.
                LockStateChanged = null;
            }
        }

        #endregion
    } //TransactionManagementClient 
}
