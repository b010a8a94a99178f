using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace BrinoLin.Services.Application.Communication.TransactionManagementService
{
    /// <summary>
    /// Server side of the transaction management service: executes transactions on an open
    /// connection and locks/unlocks the connection for exclusive use. Answers go to
    /// <see cref="ITransactionManagementClient"/> under the request id.
    /// </summary>
    public interface ITransactionManagementServer : ICommunicationManagementServer
    {
        /// <summary>
        /// Executes the transactions in the given order; answered by
        /// <see cref="ITransactionManagementClient.ExecuteTransactionsResponse"/>.
        /// </summary>
        void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions);

        /// <summary>
        /// Locks the connection; answered by <see cref="ITransactionManagementClient.LockConnectionResponse"/>.
        /// </summary>
        void LockConnectionRequest(int requestId, ConnectionHandle handle);

        /// <summary>
        /// Unlocks the connection; answered by <see cref="ITransactionManagementClient.UnlockConnectionResponse"/>.
        /// </summary>
        void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference);
    }
}
