using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.DataAccess.DataSynchronizationService
{
    /// <summary>
    /// Client side of the data synchronization service.
    /// </summary>
    public interface IDataSynchronizationClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IDataSynchronizationServer.LockDatasetRequest"/>.
        /// </summary>
        void LockDatasetResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IDataSynchronizationServer.UnlockDatasetRequest"/>.
        /// </summary>
        void UnlockDatasetResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Sent when the lock state of the dataset changed.
        /// </summary>
        void LockStateChangedNotification(DatasetLockState oldLockState, DatasetLockState newLockState);
    }
}
