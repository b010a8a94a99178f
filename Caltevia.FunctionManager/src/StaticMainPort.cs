using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;

// DO NOT EDIT ANYTHING BELOW THIS LINE!
namespace Caltevia.FunctionManager
{
    #region Type: StaticMainPort
    [RequiredService("HostData", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
    [DynamicRequiredService("CalteviaDownloadPortAlias", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    [RequiredService("HostFunctionExecution", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    [DynamicRequiredService("CalteviaOfflinePrintPortAlias", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    [DynamicRequiredService("DumpMonitoredParams", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    [RequiredService("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))]
    [OptionallyRequiredService("HostProgress", typeof(BrinoLin.Services.Application.UserInteraction.ProgressInformationService.IProgressInformationServer))]
    [DynamicRequiredService("CalteviaUploadPortAlias", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    public class StaticMainPort : FunctionManagerStaticMainPortBase
    {
        protected override IFunctionManagerHooks GetHooks()
        {
            return _hooks;
        }

        private readonly FunctionManagerHooks _hooks = new FunctionManagerHooks();
    }
    #endregion
}
