using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using PrireLin.Frameworks.FunctionManager;

namespace Calveto.Dortador.FunctionManager
{
    /// <summary>
    /// The function manager's main port: the Dortador's functions are its two screens, which the
    /// GUI base control port opens by their assembly names.
    /// </summary>
    [RequiredService("Messaging", typeof(IMessagingServer))]
    [OptionallyRequiredService("HostProgress", typeof(IProgressInformationServer))]
    [RequiredService("HostFunctionExecution", typeof(IFunctionExecutionServer))]
    [RequiredService("HostData", typeof(IBaseSubscriptionServer))]
    public class StaticMainPort : FunctionManagerStaticMainPortBase
    {
        private readonly FunctionManagerHooks _hooks = new FunctionManagerHooks();

        /// <summary>
        /// See <see cref="FunctionManagerStaticMainPortBase.GetHooks"/>
        /// </summary>
        protected override IFunctionManagerHooks GetHooks()
        {
            return _hooks;
        }
    }
}
