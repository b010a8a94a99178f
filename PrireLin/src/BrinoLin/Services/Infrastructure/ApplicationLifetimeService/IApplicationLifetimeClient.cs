using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Services.Infrastructure.ApplicationLifetimeService
{
    /// <summary>
    /// Client side of <see cref="IApplicationLifetimeServer"/>; also told about changed data and fatal errors.
    /// </summary>
    public interface IApplicationLifetimeClient : IApplicationInitializationClient, IDataPersistencyClient, ISystemFailureClient
    {
    }
}
