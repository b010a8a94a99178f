using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
    /// <summary>
    /// Server side of the data access service: reads and writes data objects of a dataset.
    /// Every request is answered through <see cref="IDataAccessClient"/> under the request id.
    /// </summary>
    public interface IDataAccessServer : IAbstractServer
    {
        /// <summary>
        /// Sets how writes are applied (see <see cref="DataAccessMode"/>); answered by
        /// <see cref="IDataAccessClient.SetAccessModeResponse"/>.
        /// </summary>
        void SetAccessModeRequest(int requestId, DataAccessMode accessMode);

        /// <summary>
        /// Reads the referenced data objects; answered by <see cref="IDataAccessClient.ReadDataObjectsResponse"/>.
        /// </summary>
        void ReadDataObjectsRequest(int requestId, DataReference[] dataReferences);

        /// <summary>
        /// Writes data objects; answered by <see cref="IDataAccessClient.WriteDataObjectsResponse"/>.
        /// </summary>
        void WriteDataObjectsRequest(int requestId, WriteRequestData[] writeRequestDatas);

        /// <summary>
        /// Commits the pending writes; answered by <see cref="IDataAccessClient.CommitResponse"/>.
        /// </summary>
        void CommitRequest(int requestId);

        /// <summary>
        /// Discards the pending writes; answered by <see cref="IDataAccessClient.RollbackResponse"/>.
        /// </summary>
        void RollbackRequest(int requestId);

        /// <summary>
        /// Freezes the data; answered by <see cref="IDataAccessClient.FreezeResponse"/>.
        /// </summary>
        void FreezeRequest(int requestId);
    }
}
