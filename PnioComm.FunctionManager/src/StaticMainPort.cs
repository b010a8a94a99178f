#region usings
// System
using System.Collections.Generic;

// Core
// Infrastructure
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Threading;
// Services
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
// DeviceApplicationModules
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
// FDT 2.0. and 1.2.x Compatibility
using PrireLin.Frameworks.FunctionManager;

#endregion

namespace PnioComm.FunctionManager
{
    /// <summary>
    /// Supplies the function manager with a fixed set of three function descriptors and one root
    /// menu; all of them are built once in the constructor and never change afterwards.
    /// </summary>
    public class FunctionManagerHooks : IFunctionManagerHooks
    {
        /// <summary>
        /// Holds the same text as the name in the DynamicRequiredService attribute on
        /// StaticMainPort, so changing one without the other leaves them out of step.
        /// </summary>
        public const string OfflinePrintPortAlias = "OfflinePrint";

        #region functions

        /// <summary>
        /// Both GUI descriptors are also reached through menu entries, while the print descriptor
        /// is only returned by GetFunctions.
        /// </summary>
        readonly PrireLinFunctionDescriptor _offlineGuiFunction;
        readonly PrireLinFunctionDescriptor _topologyGuiFunction;
        readonly PrireLinFunctionDescriptor _offlinePrintFunction;
        #endregion functions


        #region menus

        /// <summary>
        /// Each entry wraps the descriptor field of the same name and is added to the root menu in
        /// the constructor.
        /// </summary>
        readonly PrireLin.DataTypes.FunctionReferenceMenuEntry _offlineGuiMenuEntry;
        readonly PrireLin.DataTypes.FunctionReferenceMenuEntry _topologyGuiMenuEntry;
        #endregion menus


        /// <summary>
        /// The accessors store no handler, so subscribers are dropped and the event is never raised
        /// from this class, which fits a function list that stays fixed.
        /// </summary>
        event OnFunctionsChangedDelegate IFunctionManagerHooks.OnFunctionsChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Filled once in the constructor with a single root menu descriptor.
        /// </summary>
        readonly List<PrireLin.DataTypes.MenuDescriptor> _menus = new List<PrireLin.DataTypes.MenuDescriptor>();

        /// <summary>
        /// Order matters here: the print descriptor is built from the offline GUI descriptor, and
        /// each menu entry from its function, so those descriptors must exist first.
        /// </summary>
        public FunctionManagerHooks()
        {
            #region function instances

            _offlineGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor(
                    "OfflineGui",
                    new LocalizedString("PnioComm.FunctionManager.Strings","OfflineGui","62c247d5-e1bd-40e3-9740-1351967b37bd",
                        "Offline Parameterization",
                        "Function Name"),
                    new LocalizedString("PnioComm.FunctionManager.Strings","OfflineGui_Help","f1bb71fa-d50b-4fd7-a2d4-e69b7e6007da",
                        "Offline Parameterization - work on dataset",
                        "Function Help text"),
                    0,
                    PrireLin.DataTypes.FunctionDescriptor.EApplicationId.Offline_Frame,
                    "PnioComm.Gui.Offline");
            // Set right after creation, before the menu entry for this function is built.
            _offlineGuiFunction.RequiredUserCapabilities = PrireLin.DataTypes.EUserCapabilities.RequiresPID;

            _offlineGuiMenuEntry = new PrireLin.DataTypes.FunctionReferenceMenuEntry(_offlineGuiFunction);

            _topologyGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor(
                    "TopologyGui",
                    new LocalizedString("PnioComm.FunctionManager.Strings","TopologyGui","c265a0c4-3a55-460f-b9ed-304cf2bf3408",
                        "Topology Scan",
                        "Function Name"),
                    new LocalizedString("PnioComm.FunctionManager.Strings","TopologyGui_Help","37c516c0-40f8-4a5c-8816-6a84b7a49e40",
                        "Topology Scan - discover and configure new devices",
                        "Function Help text"),
                    1,
                    PrireLin.DataTypes.FunctionDescriptor.EApplicationId.DTM_Frame,
                    "PnioComm.Gui.Topology");
            _topologyGuiFunction.RequiredUserCapabilities =  PrireLin.DataTypes.EUserCapabilities.RequiresPID;

            _topologyGuiMenuEntry = new PrireLin.DataTypes.FunctionReferenceMenuEntry(_topologyGuiFunction);

            // Derived from the offline GUI descriptor and registered under OfflinePrintPortAlias.
            _offlinePrintFunction = PrireLinFunctionDescriptor.CreatePrintFunctionDescriptor(_offlineGuiFunction,
                OfflinePrintPortAlias,
                1003);

            #endregion function instances


            #region menus

            // The root menu gets the offline and topology entries in that order; the print
            // function is given no menu entry here.
            var rootMenuDescriptor = PrireLin.DataTypes.MenuDescriptor.CreateFdtRootMenuDescriptor();
            rootMenuDescriptor.AddEntry(_offlineGuiMenuEntry);
            rootMenuDescriptor.AddEntry(_topologyGuiMenuEntry);
            _menus.Add(rootMenuDescriptor);

            #endregion menus
        }

        #region getter

        /// <summary>
        /// Builds a new array on each call with the three descriptors in a fixed order (offline
        /// GUI, topology, print), so callers can reorder or replace items without touching the
        /// fields.
        /// </summary>
        public PrireLinFunctionDescriptor[] GetFunctions()
        {
            var functionList = new List<PrireLinFunctionDescriptor>
                               {
                                   _offlineGuiFunction,
                                   _topologyGuiFunction,
                                   _offlinePrintFunction
                               };

            return functionList.ToArray();
        }

        /// <summary>
        /// ToArray copies the list, so a caller cannot add or remove menus in _menus; the result
        /// always holds the one root menu.
        /// </summary>
        public PrireLin.DataTypes.MenuDescriptor[] GetMenus()
        {
            return _menus.ToArray();
        }

        #endregion getter

        /// <summary>
        /// This notification and the two that follow have empty bodies, so state changes and
        /// function starts or ends are ignored.
        /// </summary>
        public void OnlineAllowedStateChangedEvent(bool isOnlineAllowed, RunningFunctionDescriptor[] runningFunctions)
        {
        }
        public void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        public void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor,
            RunningFunctionDescriptor[] runningFunctions)
        {
        }
    }

    /// <summary>
    /// The DynamicRequiredService name matches OfflinePrintPortAlias; HostProgress is listed as
    /// optionally required, unlike the three services above it.
    /// </summary>
    [RequiredService("HostData", typeof (IBaseSubscriptionServer))]
    [RequiredService("HostFunctionExecution", typeof (IFunctionExecutionServer))]
    [RequiredService("Messaging", typeof (IMessagingServer))]
    [DynamicRequiredService("OfflinePrint", typeof(IFunctionExecutionServer))]
    [OptionallyRequiredService("HostProgress", typeof (IProgressInformationServer))]
    public class StaticMainPort : FunctionManagerStaticMainPortBase
    {
        /// <summary>
        /// Created once per port, so the descriptors and menus are also built only once.
        /// </summary>
        readonly FunctionManagerHooks _hooks = new FunctionManagerHooks();
        /// <summary>
        /// Returns the same instance on every call rather than a new set of hooks.
        /// </summary>
        protected override IFunctionManagerHooks GetHooks()
        {
            return _hooks;
        }
    }

}
