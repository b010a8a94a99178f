using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.DataPersistencyService
{
    /// <summary>
    /// Loads and saves the persistent data of a module or application.
    /// </summary>
    public interface IDataPersistencyServer : IAbstractServer
    {
        /// <summary>
        /// Asks for the persistent data; answered by <see cref="IDataPersistencyClient.GetPersistentDataResponse"/>.
        /// </summary>
        void GetPersistentDataRequest(int requestId);

        /// <summary>
        /// Resets the data to its defaults; answered by <see cref="IDataPersistencyClient.SetDefaultDataResponse"/>.
        /// </summary>
        void SetDefaultDataRequest(int requestId);

        /// <summary>
        /// Loads the given persistent data; answered by <see cref="IDataPersistencyClient.SetPersistentDataResponse"/>.
        /// </summary>
        void SetPersistentDataRequest(int requestId, byte[] data, int dataEncodingVersion, int dataEncodingFormat);
    }
}
