using BrinoLin.Services.Infrastructure.Base.ModuleInformationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.TimerService;

namespace BrinoLin.Services.Infrastructure.ApplicationService
{
    /// <summary>
    /// Client side of <see cref="IApplicationServer"/>: receives the answers of all its services.
    /// </summary>
    public interface IApplicationClient : IModuleInformationClient, IServiceProviderClient, ITimerClient
    {
    }
}
