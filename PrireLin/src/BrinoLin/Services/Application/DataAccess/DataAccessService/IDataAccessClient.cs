using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
    /// <summary>
    /// Client side of the data access service.
    /// </summary>
    public interface IDataAccessClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IDataAccessServer.SetAccessModeRequest"/>.
        /// </summary>
        void SetAccessModeResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IDataAccessServer.ReadDataObjectsRequest"/>.
        /// </summary>
        void ReadDataObjectsResponse(int requestId, CoDIAException result, ReadResponseData[] dataObjects);

        /// <summary>
        /// Answer to <see cref="IDataAccessServer.WriteDataObjectsRequest"/>; lists the client references of the written objects.
        /// </summary>
        void WriteDataObjectsResponse(int requestId, CoDIAException result, int[] clientReferences);

        /// <summary>
        /// Answer to <see cref="IDataAccessServer.CommitRequest"/>.
        /// </summary>
        void CommitResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IDataAccessServer.RollbackRequest"/>.
        /// </summary>
        void RollbackResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IDataAccessServer.FreezeRequest"/>.
        /// </summary>
        void FreezeResponse(int requestId, CoDIAException result);
    }
}
