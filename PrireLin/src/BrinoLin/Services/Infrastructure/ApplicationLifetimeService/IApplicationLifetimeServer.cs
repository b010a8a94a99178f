using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Infrastructure.Base.DataPersistencyService;

namespace BrinoLin.Services.Infrastructure.ApplicationLifetimeService
{
    /// <summary>
    /// Lifetime of a whole application as its host sees it: initialization, release and persistent data.
    /// </summary>
    public interface IApplicationLifetimeServer : IApplicationInitializationServer, IDataPersistencyServer
    {
    }
}
