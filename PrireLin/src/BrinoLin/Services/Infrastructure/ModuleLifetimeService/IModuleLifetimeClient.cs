using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Services.Infrastructure.ModuleLifetimeService
{
    /// <summary>
    /// Client side of <see cref="IModuleLifetimeServer"/>; also told about changed data and fatal errors.
    /// </summary>
    public interface IModuleLifetimeClient : IModuleInitializationClient, IDataPersistencyClient, IServiceProviderClient, ISystemFailureClient
    {
    }
}
