using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;

namespace BrinoLin.Services.Infrastructure.ModuleLifetimeService
{
    /// <summary>
    /// Lifetime of one module as the application server sees it: its life cycle, its persistent
    /// data and its ports.
    /// </summary>
    public interface IModuleLifetimeServer : IModuleInitializationServer, IDataPersistencyServer, IServiceProviderServer
    {
    }
}
