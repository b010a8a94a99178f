using System;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;
using BrinoLin.Services.Infrastructure.Base.ModuleInitializationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;

namespace BrinoLin.Services.Infrastructure.ModuleLifetimeService
{
    /// <summary>
    /// Lifetime of one module as the application server sees it: its life cycle, its persistent
    /// data and its ports. The application server disposes it when the module is released.
    /// </summary>
    public interface IModuleLifetimeServer : IModuleInitializationServer, IDataPersistencyServer, IServiceProviderServer, IDisposable
    {
        /// <summary>
        /// Stops the worker threads of the module (when the application shuts down without the
        /// regular release of the module).
        /// </summary>
        void AbortWorkerThreads();
    }
}
