using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// Client side of the transaction management service.
    /// </summary>
    public interface ITransactionManagementClient : ICommunicationManagementClient
    {
        /// <summary>
        /// Answer to <see cref="ITransactionManagementServer.ExecuteTransactionsRequest"/>.
        /// </summary>
        void ExecuteTransactionsResponse(int requestId, CoDIAException result, ConnectionHandle handle, TransactionResponseBase[] transactionResponses);

        /// <summary>
        /// Answer to <see cref="ITransactionManagementServer.LockConnectionRequest"/>.
        /// </summary>
        void LockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle, string lockReference);

        /// <summary>
        /// Answer to <see cref="ITransactionManagementServer.UnlockConnectionRequest"/>.
        /// </summary>
        void UnlockConnectionResponse(int requestId, CoDIAException result, ConnectionHandle handle);

        /// <summary>
        /// Sent when the lock state of the connection changed.
        /// </summary>
        void LockStateChangedNotification(ConnectionHandle handle, bool newLockState);
    }
}
