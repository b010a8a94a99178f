using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.DataPersistencyService
{
    /// <summary>
    /// Client side of the data persistency service.
    /// </summary>
    public interface IDataPersistencyClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IDataPersistencyServer.SetDefaultDataRequest"/>.
        /// </summary>
        void SetDefaultDataResponse(int requestId, CoDIAException result);

        /// <summary>
        /// Answer to <see cref="IDataPersistencyServer.GetPersistentDataRequest"/> with the data and its encoding.
        /// </summary>
        void GetPersistentDataResponse(int requestId, CoDIAException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat);

        /// <summary>
        /// Answer to <see cref="IDataPersistencyServer.SetPersistentDataRequest"/>.
        /// </summary>
        void SetPersistentDataResponse(int requestId, CoDIAException result);

        /// <summary>
        /// The persistent data (of the application or module) has changed.
        /// </summary>
        void DirtyNotification(string additionalInfo);
    }
}
