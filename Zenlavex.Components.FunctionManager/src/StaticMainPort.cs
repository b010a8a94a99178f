/*
 * Exposes the function manager's hooks to the framework base class and declares, through
 * attributes, the services the port depends on. Each port alias passed in FunctionManagerHooks
 * appears here as a dynamic function execution service.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using PrireLin.Frameworks.FunctionManager;

namespace Zenlavex.Components.FunctionManager
{
    /// <summary>
    /// The dynamic entries mirror the descriptors' port aliases, so an alias added to a descriptor
    /// needs a matching attribute here. HostProgress and ReadDeviceParameter are declared optional.
    /// </summary>
    [RequiredService("HostData",                    typeof(IBaseSubscriptionServer))]
    [DynamicRequiredService("DumpMonitoredParams",  typeof(IFunctionExecutionServer))]
    [RequiredService("Messaging",                   typeof(IMessagingServer))]
    [OptionallyRequiredService("HostProgress",      typeof(IProgressInformationServer))]
    [DynamicRequiredService(FunctionManagerHooks.Sk3UploadPortAlias,     typeof(IFunctionExecutionServer))]
    [RequiredService("HostFunctionExecution",       typeof(IFunctionExecutionServer))]
    [DynamicRequiredService(FunctionManagerHooks.Sk3DownloadPortAlias,   typeof(IFunctionExecutionServer))]
    [DynamicRequiredService(FunctionManagerHooks.Sk3CommandsPortAlias,   typeof(IFunctionExecutionServer))]
    [DynamicRequiredService(FunctionManagerHooks.Sk3OfflinePrintPortAlias, typeof(IFunctionExecutionServer))]
    [OptionallyDynamicRequiredService(FunctionManagerHooks.ReadDeviceParameterPortAlias, typeof(IFunctionExecutionServer))]
    public class StaticMainPort : FunctionManagerStaticMainPortBase 
    {
        /// <summary>
        /// Returns the single hooks instance created with this port, so every call sees the same
        /// descriptors and menus.
        /// </summary>
        protected override IFunctionManagerHooks GetHooks()
		{
			return _hooks;
        }

        /// <summary>
        /// Initialized with the field, so the hooks' constructor, and with it all descriptor and
        /// menu building, runs when this port is constructed.
        /// </summary>
        private readonly FunctionManagerHooks _hooks=new FunctionManagerHooks();
    }
}
