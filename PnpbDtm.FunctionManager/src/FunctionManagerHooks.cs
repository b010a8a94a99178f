/*
 * Builds a fixed catalogue of device functions and one root menu that references them, all inside
 * the constructor, and hands both out on request. Each descriptor gets a localized name and help
 * text, a distinct integer from 0 to 7, and a required user capability, set either on the
 * descriptor or, for the parameter dump, on its menu entry. GetFunctions and GetMenus return a
 * fresh array on every call, but the descriptor and menu objects inside are the same each time.
 * The framework callbacks for online state and for function start or end are empty, so nothing
 * changes after construction.
 */
using System.Collections.Generic;
using System.Linq;
using PrireLin.Frameworks.FunctionManager;
using PrireLin.DataTypes;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

namespace PnpbDtm.FunctionManager
{
    public class FunctionManagerHooks: IFunctionManagerHooks
    {
        /// <summary>
        /// Explicit interface event with empty accessors: handlers passed to add are dropped and
        /// nothing raises the event, so subscribers are never told of changes, which fits a
        /// function set that is fixed once the constructor ends.
        /// </summary>
        event OnFunctionsChangedDelegate IFunctionManagerHooks.OnFunctionsChanged { add {} remove {} }
        /// <summary>
        /// Holds the menus returned by GetMenus; the constructor adds the one root menu and nothing
        /// else writes to the list.
        /// </summary>
        private readonly List<MenuDescriptor> _menus = new List<MenuDescriptor>();

        /// <summary>
        /// Port alias passed as the last argument to both restart descriptors and reused in
        /// StaticMainPort's DynamicRequiredService attribute; it has to be const because attribute
        /// arguments must be compile-time constants, and both uses must keep the same text.
        /// </summary>
        public const string PnpbCommandsPortAlias = "PnpbCommands";

        /// <summary>
        /// Descriptors for every function offered here; each is assigned once in the constructor
        /// and returned by GetFunctions.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _offlineGuiFunction;
        private readonly PrireLinFunctionDescriptor _onlineGuiFunction;
        private readonly PrireLinFunctionDescriptor _diagnosisGuiFunction;
        private readonly PrireLinFunctionDescriptor _topologyGuiFunction;
        private readonly PrireLinFunctionDescriptor _toggleServiceModeFunction;

        private readonly PrireLinFunctionDescriptor _restartWithDefaults;
        private readonly PrireLinFunctionDescriptor _restart;

        /// <summary>
        /// Menu entries wrapping the matching descriptors; the constructor places them in the root
        /// menu after all of them exist.
        /// </summary>
        private readonly FunctionReferenceMenuEntry _offlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _onlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _diagnosisGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _topologyGuiMenuEntry;

        private readonly FunctionReferenceMenuEntry _restartMenuEntry;
        private readonly FunctionReferenceMenuEntry _restartWithDefaultsMenuEntry;

        private readonly PrireLinFunctionDescriptor _dumpMonitoredParams;
        private readonly FunctionReferenceMenuEntry _dumpMonitoredParamsMenuEntry;
        /// <summary>
        /// Within this code, this alias is used only by StaticMainPort's DynamicRequiredService
        /// attribute; like PnpbCommandsPortAlias, it is const so that an attribute can take it.
        /// </summary>
        public const string DumpParamsPortAlias = "DumpMonitoredParams";

        /// <summary>
        /// Each descriptor is created and given its capability before a menu entry is built from
        /// it, and the root menu is assembled last, once every entry exists.
        /// </summary>
        public FunctionManagerHooks() {

            // The GUI factory takes an identifier string, a localized name and a help text keyed
            // as Name and Name_Help in the PnpbDtm.FunctionManager.Strings set, an integer, an
            // application id and a dotted GUI name; the later GUI descriptors follow the same
            // pattern.
            _offlineGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor(
                "OfflineGui",
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "OfflineGui", "559374d2-8e7c-457b-a371-73031241f8ae",
                                    "Offline Parameterization", "Function Name"),
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "OfflineGui_Help", "f037a74a-bacb-4c80-ae04-ac0cf7f9d6eb",
                                    "Offline Parameterization - work on dataset", "Function Help text"),
                0, FunctionDescriptor.EApplicationId.PNPB_OFFLINE, @"PnpbDtm.Gui.Offline"
            );
            // Offline and topology require CanLoadSaveAndEditParameters, while online and
            // diagnosis only require CanReadDeviceParameters.
            _offlineGuiFunction.RequiredUserCapabilities = EUserCapabilities.CanLoadSaveAndEditParameters;

            _offlineGuiMenuEntry = new FunctionReferenceMenuEntry(_offlineGuiFunction);
            
            _onlineGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
                "OnlineGui",
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "OnlineGui", "92bee7d8-ecf7-4041-aa21-aaebf46dad85",
                                    "Online Parameterization", "Function Name"),
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "OnlineGui_Help", "aba6429c-1b04-4d8e-9e80-6868aa527a9e",
                                    "Online Parameterization - work directly on device", "Function Help text"),
                1, FunctionDescriptor.EApplicationId.PNPB_ONLINE, @"PnpbDtm.Gui.Online"
            );
            _onlineGuiFunction.RequiredUserCapabilities = EUserCapabilities.CanReadDeviceParameters;
            _onlineGuiMenuEntry = new FunctionReferenceMenuEntry(_onlineGuiFunction);

            // Diagnosis reuses the online GUI factory but under the DIAGNOSIS application id.
            _diagnosisGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
                "DiagnosisGui",
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "DiagnosisGui", "f693606a-edec-4d07-96fb-4def5ecb915e",
                                    "Diagnosis", "Function Name"),
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "DiagnosisGui_Help", "f75a2eec-a636-4d42-9eb6-8793852f956e",
                                    "Diagnosis view", "Function Help text"),
                2, FunctionDescriptor.EApplicationId.DIAGNOSIS, @"PnpbDtm.Gui.Diagnosis"
            );
            _diagnosisGuiFunction.RequiredUserCapabilities = EUserCapabilities.CanReadDeviceParameters;
            _diagnosisGuiMenuEntry = new FunctionReferenceMenuEntry(_diagnosisGuiFunction);

            // Topology is also built with the online GUI factory, but under EApplicationId.OTHERS
            // and with the edit capability rather than the read capability that diagnosis gets.
            _topologyGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
                "TopologyGui",
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "TopologyGui", "4bc9f55f-2e8b-4fc2-be7b-ef143b729408",
                                    "Topology Scan", "Function Name"),
                new LocalizedString("PnpbDtm.FunctionManager.Strings", "TopologyGui_Help", "548c9179-5027-4d69-9574-83ad4a6993e9",
                                    "Topology Scan - update project topology to match real devices", "Function Help text"),
                3, FunctionDescriptor.EApplicationId.OTHERS, @"PnpbDtm.Gui.Topology"
            );
            _topologyGuiFunction.RequiredUserCapabilities = EUserCapabilities.CanLoadSaveAndEditParameters;
            _topologyGuiMenuEntry = new FunctionReferenceMenuEntry(_topologyGuiFunction);

            // A dedicated factory makes the service-mode toggle from just the integer 4; no
            // capability is set and no menu entry is made, so it appears in GetFunctions but not
            // in the root menu.
            _toggleServiceModeFunction = PrireLinFunctionDescriptor.CreateToggleServiceModeFunctionDescriptor(4);
           
            _dumpMonitoredParams = PrireLinFunctionDescriptor.CreateDumpMonitoredParametersFunctionDescriptor(5);
            // Unlike the other functions, the dump's capabilities are passed to its menu entry
            // constructor as the read and edit flags combined with a bitwise OR, and are not set
            // on the descriptor's RequiredUserCapabilities.
            _dumpMonitoredParamsMenuEntry = new FunctionReferenceMenuEntry(_dumpMonitoredParams, EUserCapabilities.CanReadDeviceParameters | EUserCapabilities.CanLoadSaveAndEditParameters);

            // Non-GUI online commands take the port alias where the GUI descriptors take a dotted
            // GUI name; both restart commands share PnpbCommandsPortAlias and differ only in
            // identifier, texts and integer.
            _restart = PrireLinFunctionDescriptor.CreateOnlineNonGuiFunctionDescriptor("Restart",
                                                                                      new LocalizedString(
                                                                                          "PnpbDtm.FunctionManager.Strings",
                                                                                          "RestartCommand",
                                                                                          "962766ae-cde9-4bee-9dd8-38dec7360582",
                                                                                          "Restart",
                                                                                          "PNPB Command"),
                                                                                      new LocalizedString(
                                                                                          "PnpbDtm.FunctionManager.Strings",
                                                                                          "RestartCommand_Help",
                                                                                          "36bedf64-98f4-4509-9e93-71848038ccf7",
                                                                                          "Restart the device (Reboot)",
                                                                                          "PNPB Command"), 6,
                                                                                      FunctionDescriptor
                                                                                          .EApplicationId.OTHERS,
                                                                                      PnpbCommandsPortAlias);
            _restart.RequiredUserCapabilities = EUserCapabilities.CanLoadSaveAndEditParameters;
            _restartMenuEntry = new FunctionReferenceMenuEntry(_restart);
            _restartWithDefaults = PrireLinFunctionDescriptor.CreateOnlineNonGuiFunctionDescriptor("RestartWithDefaults",
                                                                                                  new LocalizedString(
                                                                                                  "PnpbDtm.FunctionManager.Strings",
                                                                                                  "RestartWithDefaultsCommand",
                                                                                                  "13021c93-5f06-45aa-a6f6-4c58d8a38821",
                                                                                                  "Restart With Default Settings",
                                                                                                  "PNPB Command"),
                                                                                                  new LocalizedString(
                                                                                                  "PnpbDtm.FunctionManager.Strings",
                                                                                                  "RestartWithDefaultsCommand_Help",
                                                                                                  "9cd42ccf-6389-424a-99d8-a431350bc0b0",
                                                                                                  "Restart the device and set all parameters to default value",
                                                                                                  "PNPB Command"), 7,
                                                                                                  FunctionDescriptor
                                                                                                  .EApplicationId.OTHERS,
                                                                                                  PnpbCommandsPortAlias);
            _restartWithDefaults.RequiredUserCapabilities = EUserCapabilities.CanLoadSaveAndEditParameters;
            _restartWithDefaultsMenuEntry = new FunctionReferenceMenuEntry(_restartWithDefaults);

            // Menu order: the four GUI entries, a separator, the two restart commands and then the
            // dump; the service-mode toggle is left out.
            var rootMenu = MenuDescriptor.CreateFdtRootMenuDescriptor();
            rootMenu.AddEntry(_offlineGuiMenuEntry);
            rootMenu.AddEntry(_onlineGuiMenuEntry);
            rootMenu.AddEntry(_diagnosisGuiMenuEntry);
            rootMenu.AddEntry(_topologyGuiMenuEntry);
            rootMenu.AddEntry(new SeparatorMenuEntry());
            rootMenu.AddEntry(_restartMenuEntry);
            rootMenu.AddEntry(_restartWithDefaultsMenuEntry);
            rootMenu.AddEntry(_dumpMonitoredParamsMenuEntry);
            // The root menu is the only menu ever stored, so GetMenus always returns a one-element
            // array.
            _menus.Add(rootMenu);
        }

        /// <summary>
        /// Returns all available functions
        /// </summary>
        /// <returns>all available functions</returns>
        public PrireLinFunctionDescriptor[] GetFunctions() {
            // A new array is built on each call, so callers can overwrite its slots without
            // affecting these fields, though the descriptor objects are shared; the order follows
            // the integers 0 to 7 given at creation.
            return new[] {
                _offlineGuiFunction,
                _onlineGuiFunction,
                _diagnosisGuiFunction,
                _topologyGuiFunction,
                _toggleServiceModeFunction,
                _dumpMonitoredParams,
                _restart,
                _restartWithDefaults
            };
        }

        /// <summary>
        /// Returns all available menus
        /// </summary>
        /// <returns>all available menus</returns>
        public MenuDescriptor[] GetMenus() {
            // ToArray copies the list into a new array, so callers cannot add or remove stored
            // menus, but they receive the same MenuDescriptor objects.
            return _menus.ToArray();
        }

        /// <param name="isOnlineAllowed">FDT implementation is in online mode</param>
        /// <param name="runningFunctions">all functions currently running</param>
        public void OnlineAllowedStateChangedEvent(bool isOnlineAllowed, RunningFunctionDescriptor[] runningFunctions) {
        }

        /// <summary>
        /// Empty, like OnlineAllowedStateChangedEvent and FunctionTerminated: no record of running
        /// functions is kept, and the handle and list passed in are ignored.
        /// </summary>
        public void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions) {
        }

        /// <summary>
        /// Nothing needs undoing on termination, because FunctionStarted stores nothing.
        /// </summary>
        public void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions) {
        }
    }
}
