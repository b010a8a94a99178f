/*
 * Connects the function manager framework to these hooks by returning one FunctionManagerHooks
 * instance from GetHooks, and uses attributes to declare the services the port needs.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

// ReSharper disable EmptyNamespace
namespace PnpbDtm.FunctionManager
{
    /// <summary>
    /// The two dynamic services are keyed by FunctionManagerHooks constants, so their names stay
    /// equal to the aliases used by the descriptors.
    /// </summary>
    [RequiredService("Messaging",typeof(IMessagingServer))]
    [OptionallyRequiredService("HostProgress", typeof(IProgressInformationServer))]
    [DynamicRequiredService(FunctionManagerHooks.PnpbCommandsPortAlias, typeof(IFunctionExecutionServer))]
    [RequiredService("HostFunctionExecution", typeof(IFunctionExecutionServer))]
    [RequiredService("HostData", typeof(IBaseSubscriptionServer))]
    [DynamicRequiredService(FunctionManagerHooks.DumpParamsPortAlias, typeof(IFunctionExecutionServer))]
    public class StaticMainPort : FunctionManagerStaticMainPortBase
    {
        #region FunctionManagerStaticMainPortBase

        /// <summary>
        /// See <see cref="FunctionManagerStaticMainPortBase.GetHooks"/>
        /// </summary>
        protected override IFunctionManagerHooks GetHooks()
        {
            return _hooks;
        }

        /// <summary>
        /// The field initializer creates the hooks once per port, so GetHooks returns the same
        /// instance on every call.
        /// </summary>
        private readonly FunctionManagerHooks _hooks = new FunctionManagerHooks();

        #endregion
    }
}
