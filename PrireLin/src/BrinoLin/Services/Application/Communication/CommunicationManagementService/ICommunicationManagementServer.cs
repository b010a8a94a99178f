using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Server side of the communication management service: opens, closes and aborts connections.
    /// Every request is answered asynchronously through the matching response of
    /// <see cref="ICommunicationManagementClient"/> with the same request id.
    /// </summary>
    public interface ICommunicationManagementServer : IAbstractServer
    {
        /// <summary>
        /// Opens a connection; answered by <see cref="ICommunicationManagementClient.OpenConnectionResponse"/>.
        /// Callers that need no parameters leave them out (null).
        /// </summary>
        void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters = null);

        /// <summary>
        /// Closes a connection; answered by <see cref="ICommunicationManagementClient.CloseConnectionResponse"/>.
        /// Callers that need no parameters leave them out (null).
        /// </summary>
        void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters = null);

        /// <summary>
        /// Aborts a connection; answered by <see cref="ICommunicationManagementClient.AbortConnectionResponse"/>.
        /// </summary>
        void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters);
    }
}
