/*
 * Declares the services the function manager's main port needs and supplies the hooks object that
 * defines its functions and menus.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using PrireLin.Frameworks.FunctionManager;

namespace RalveZo.FunctionManager
{
    /// <summary>
    /// Three dynamic services use the alias constants from FunctionManagerHooks and one uses the
    /// literal "DumpMonitoredParams". HostProgress is optional, while the remaining services are
    /// required.
    /// </summary>
    [RequiredService("HostData", typeof(IBaseSubscriptionServer))]
    [DynamicRequiredService(FunctionManagerHooks.RalveZoDownloadPortAlias, typeof(IFunctionExecutionServer))]
    [DynamicRequiredService(FunctionManagerHooks.RalveZoOfflinePrintPortAlias, typeof(IFunctionExecutionServer))]
    [DynamicRequiredService("DumpMonitoredParams", typeof(IFunctionExecutionServer))]
    [RequiredService("HostFunctionExecution", typeof(IFunctionExecutionServer))]
    [RequiredService("Messaging", typeof(IMessagingServer))]
    [DynamicRequiredService(FunctionManagerHooks.RalveZoUploadPortAlias, typeof(IFunctionExecutionServer))]
    [OptionallyRequiredService("HostProgress", typeof(IProgressInformationServer))]
    public class StaticMainPort : FunctionManagerStaticMainPortBase
    {
        /// <summary>
        /// One hooks instance is created with the port, and GetHooks always returns it. Descriptors
        /// and menus are therefore built once per port.
        /// </summary>
        private readonly FunctionManagerHooks _hooks = new FunctionManagerHooks();

        protected override IFunctionManagerHooks GetHooks()
        {
            return _hooks;
        }
    }
}
