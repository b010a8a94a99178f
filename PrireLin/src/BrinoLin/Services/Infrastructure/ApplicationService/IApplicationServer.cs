using BrinoLin.Services.Infrastructure.Base.ModuleInformationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.TimerService;

namespace BrinoLin.Services.Infrastructure.ApplicationService
{
    /// <summary>
    /// The services the application server offers to its modules: module information, the
    /// service provider and the timer service.
    /// </summary>
    public interface IApplicationServer : IModuleInformationServer, IServiceProviderServer, ITimerServer
    {
    }
}
