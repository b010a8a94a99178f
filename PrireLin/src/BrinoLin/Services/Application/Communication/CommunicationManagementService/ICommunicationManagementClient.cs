using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Client side of the communication management service: receives the responses to the
    /// requests of <see cref="ICommunicationManagementServer"/> and the notification of a
    /// connection aborted by the server.
    /// </summary>
    public interface ICommunicationManagementClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="ICommunicationManagementServer.OpenConnectionRequest"/>.
        /// </summary>
        void OpenConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, OpenResponseParameters parameters);

        /// <summary>
        /// Answer to <see cref="ICommunicationManagementServer.CloseConnectionRequest"/>.
        /// </summary>
        void CloseConnectionResponse(int requestId, CoDIAException result, CloseResponseParameters parameters);

        /// <summary>
        /// Answer to <see cref="ICommunicationManagementServer.AbortConnectionRequest"/>.
        /// </summary>
        void AbortConnectionResponse(int requestId, CoDIAException result, AbortResponseParameters parameters);

        /// <summary>
        /// Sent when the server side aborted the connection on its own.
        /// </summary>
        void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters);
    }
}
