using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.DataAccess.DataSynchronizationService
{
    /// <summary>
    /// Server side of the data synchronization service: locks the dataset for exclusive changes.
    /// </summary>
    public interface IDataSynchronizationServer : IAbstractServer
    {
        /// <summary>
        /// Locks the dataset; answered by <see cref="IDataSynchronizationClient.LockDatasetResponse"/>.
        /// </summary>
        void LockDatasetRequest(int requestId);

        /// <summary>
        /// Unlocks the dataset; answered by <see cref="IDataSynchronizationClient.UnlockDatasetResponse"/>.
        /// </summary>
        void UnlockDatasetRequest(int requestId);
    }
}
