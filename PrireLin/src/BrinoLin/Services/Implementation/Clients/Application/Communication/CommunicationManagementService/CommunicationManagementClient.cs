/*
 * Receives responses and notifications from the communication management service and routes them
 * onward. Each response method logs entry, packs its arguments into the matching
 * CommunicationManagementClientData object, resumes the sequence waiting on that request id
 * through CoRoutine.ContinueSequence, and then calls StimulusFinished. An aborted-connection
 * notification is not tied to a request, so it goes to ConnectionAborted subscribers instead of a
 * sequence. Disposing clears those subscribers.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;

namespace BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Client of the communication management service. Responses are passed on to the waiting sequences.
    /// </summary>
    public class CommunicationManagementClient : StimulusServiceBase, ICommunicationManagementClient, IAbstractClient
    {
        /// <summary>
        /// Handler for an aborted connection.
        /// </summary>
        public delegate void ConnectionAbortedEventHandler(ConnectionHandle handle, AbortResponseParameters parameters);

        /// <summary>
        /// Raised when a connection has been aborted.
        /// </summary>
        public event ConnectionAbortedEventHandler ConnectionAborted;

        public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            ConnectionAbortedEventHandler handler = ConnectionAborted;
            if (handler != null)
                handler(handle, parameters);
            // Runs after every handler returns, and also when no handler is attached.
            StimulusFinished();
        }

        public void AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters)
        {
            LogTrace.Method.Enter(this, "AbortConnectionResponse", requestId, result, parameters);
            CommunicationManagementClientData.AbortConnectionResponse response = new CommunicationManagementClientData.AbortConnectionResponse(requestId, result, parameters);
            // The request id is the only link to the waiting sequence, so it must match the id of
            // the original abort request.
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }

        public void CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters)
        {
            LogTrace.Method.Enter(this, "CloseConnectionResponse", requestId, result, parameters);
            // The response carries the service's result and close parameters unchanged to the
            // sequence keyed by requestId.
            CommunicationManagementClientData.CloseConnectionResponse response = new CommunicationManagementClientData.CloseConnectionResponse(requestId, result, parameters);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }

        public void OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters responseData)
        {
            LogTrace.Method.Enter(this, "OpenConnectionResponse", requestId, result, handle, responseData);
            // Handle and response data travel together, so the resumed sequence gets the new
            // connection's handle in the same object.
            CommunicationManagementClientData.OpenConnectionResponse response = new CommunicationManagementClientData.OpenConnectionResponse(requestId, result, handle, responseData);
            CoRoutine.ContinueSequence(requestId, response);
            StimulusFinished();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Dropping the event's invocation list releases references to subscribers, so aborted
            // notifications after disposal reach no one.
            if (disposing)
                ConnectionAborted = null;
        }
    }
}
