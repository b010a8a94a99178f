/*
 * Builds a fixed catalogue of device functions and the menus that show them, and hands both to the
 * function manager framework through IFunctionManagerHooks. The constructor does all the work in
 * one pass. It creates each function descriptor, wraps most of them in menu entries, then places
 * those entry instances into three menus, so one entry object can appear in several menus.
 * GetFunctions and GetMenus only read what the constructor stored. The change event and the
 * lifecycle callbacks do nothing, so the function set and menus stay as built for the life of the
 * object.
 */
using System.Collections.Generic;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;

namespace Caltevia.FunctionManager
{
    /// <summary>
    /// Holds every descriptor and menu entry in readonly fields, so nothing can be added or swapped
    /// after construction; all variation between menus is in which entries each one receives.
    /// </summary>
    public class FunctionManagerHooks : IFunctionManagerHooks
    {
        /// <summary>
        /// These alias strings are passed to the upload, download and print descriptor factories
        /// below. The same literal text appears in the DynamicRequiredService attributes on
        /// StaticMainPort, so renaming a value here leaves those attributes naming the old text.
        /// </summary>
        public const string CalteviaUploadPortAlias = "CalteviaUploadPortAlias";
        public const string CalteviaDownloadPortAlias = "CalteviaDownloadPortAlias";
        public const string CalteviaOfflinePrintPortAlias = "CalteviaOfflinePrintPortAlias";

        /// <summary>
        /// GUI functions; each one also gets a FunctionReferenceMenuEntry field below.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _offlineGuiFunction;
        private readonly PrireLinFunctionDescriptor _onlineGuiFunction;
        private readonly PrireLinFunctionDescriptor _diagnosisGuiFunction;
        private readonly PrireLinFunctionDescriptor _measurementGuiFunction;
        private readonly PrireLinFunctionDescriptor _simulateGuiFunction;
        private readonly PrireLinFunctionDescriptor _firmwareUpdateGuiFunction;

        /// <summary>
        /// Transfer and mode functions. _offlinePrint and _serviceMode get no menu entry, so they
        /// appear only in the array returned by GetFunctions.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _offlinePrint;
        private readonly PrireLinFunctionDescriptor _uploadFunction;
        private readonly PrireLinFunctionDescriptor _downloadFunction;
        private readonly PrireLinFunctionDescriptor _serviceMode;

        private readonly FunctionReferenceMenuEntry _offlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _onlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _diagnosisGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _measurementGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _simulateGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _firmwareUpdateGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _uploadMenuEntry;
        private readonly FunctionReferenceMenuEntry _downloadMenuEntry;
        /// <summary>
        /// Declared among the menu entries but created in the constructor by its own factory; its
        /// menu entry carries a capability mask instead of the descriptor.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _dumpMonitoredParams;
        private readonly FunctionReferenceMenuEntry _dumpMonitoredParamsMenuEntry;


        /// <summary>
        /// Always three slots: 0 is the standalone main menu, 1 the FDT root menu, 2 the standalone
        /// toolbar. GetMenus returns this array itself.
        /// </summary>
        private readonly MenuDescriptor[] _menus;
        /// <summary>
        /// Implemented explicitly, so the event is reachable only through the interface. Neither
        /// accessor stores the handler, so subscribing succeeds silently and no handler is ever
        /// invoked.
        /// </summary>
        event OnFunctionsChangedDelegate IFunctionManagerHooks.OnFunctionsChanged
        {
            add
            {
                // This event handler is not used, because the driver's function set 
                // for all application modes are fixed.
            }
            remove
            {
                // This event handler is not used, because the driver's function set 
                // for all application modes are fixed.
            }
        }

        /// <summary>
        /// Order matters here: each descriptor must exist before the menu entry that wraps it, all
        /// entries must exist before the menus are filled, and _offlineGuiFunction must be created
        /// before the print descriptor that takes it as an argument.
        /// </summary>
        public FunctionManagerHooks()
        {
            // Each GUI descriptor gets a name and a help text from the same string table, a
            // function id and an application id from framework enums, and a final string argument.
            // This one, unlike diagnosis, measurement, simulate and firmware update, does not set
            // RequiredUserCapabilities, so it keeps whatever the factory assigned.
            _onlineGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("OnlineGui", 
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings", 
                                                                                            "OnlineGui", "585449c3-3c40-42b0-9c26-46d9cf179c4a", 
                                                                                            "Online Parameterization", "Function Name"), 
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings", 
                                                                            "OnlineGui_Help", "caac07e5-b759-4477-9e78-35b128629e6f", 
                                                                                            "Online Parameterization - work directly on device", 
                                                                                            "Function Help text"), 
                                                                       (int)FunctionDescriptor.EFunctionId.OnlineParameterization,
                                                                       FunctionDescriptor.EApplicationId.OnlineView,
                                                                   "Caltevia.Gui.Online");
            // Built without a capability argument, unlike the dump entry further down, so only the
            // descriptor's own settings apply.
            _onlineGuiMenuEntry = new FunctionReferenceMenuEntry(_onlineGuiFunction);

            // Same factory as the online GUI with the Diagnosis ids; RequiredUserCapabilities is
            // set right after creation, replacing the factory's value.
            _diagnosisGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("DiagnosisGui",
                                                                         new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                                "DiagnosisGui", "b7228d33-95d8-4acf-b02c-5af5ef719e99",
                                                                                                "Diagnostics", "Function Name"),
                                                                         new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                             "DiagnosisGui_Help", "05b4c406-a93f-4c72-8446-88fba50eac97",
                                                                                             "Diagnostics",
                                                                                             "Function Help text"),
                                                                        (int)FunctionDescriptor.EFunctionId.Diagnosis,
                                                                        FunctionDescriptor.EApplicationId.DiagnosisView,
                                                                    "Caltevia.Gui.Diagnosis");
            /* Users with the following Capabilities may use this function */
            _diagnosisGuiFunction.RequiredUserCapabilities = EUserCapabilities.None;
            _diagnosisGuiMenuEntry = new FunctionReferenceMenuEntry(_diagnosisGuiFunction);

  
            // Measurement GUI; as with diagnosis, capabilities are set to None after creation.
            _measurementGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("MeasurementGui",
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                            "MeasurementGui", "f7d84167-a7e3-476a-92e9-de8ebe761b25",
                                                                                            "Measurement", "Function Name"),
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                            "MeasurementGui_Help", "cf695a8a-8eb6-46b5-a916-6a5017fc9035",
                                                                                            "Measurement",
                                                                                            "Function Help text"),
                                                                        (int)FunctionDescriptor.EFunctionId.Measurement,
                                                                        FunctionDescriptor.EApplicationId.MeasurementView,
                                                                    "Caltevia.Gui.Measurement");
            
            /* Users with the following Capabilities may use this function */
            _measurementGuiFunction.RequiredUserCapabilities = EUserCapabilities.None;
            _measurementGuiMenuEntry = new FunctionReferenceMenuEntry(_measurementGuiFunction);

     
            // Simulate is the only GUI function here whose descriptor requires Maintenance
            // capability; the other explicit assignments set None.
            _simulateGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("SimulateGui",
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                            "SimulateGui", "9c0afcfc-75b6-43eb-98b3-eaf95ec90e73",
                                                                                            "Simulate", "Function Name"),
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                            "SimulateGui_Help", "3bd2285f-1db1-4207-8956-8fc5aa5a97ca",
                                                                                            "Simulate",
                                                                                            "Function Help text"),
                                                                        (int)FunctionDescriptor.EFunctionId.Simulate,
                                                                        FunctionDescriptor.EApplicationId.SimulateView,
                                                                    "Caltevia.Gui.Simulate");

            /* Users with the following Capabilities may use this function */
            _simulateGuiFunction.RequiredUserCapabilities = EUserCapabilities.Maintenance;
      
            _simulateGuiMenuEntry = new FunctionReferenceMenuEntry(_simulateGuiFunction);


            

            // Unlike the other online GUIs, its application id is FirmwareUpdate rather than a
            // value ending in View.
            _firmwareUpdateGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("FirmwareUpdateGui",
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                            "FirmwareUpdateGui", "87c17d88-d9b8-415e-902d-5b352555056d",
                                                                                            "Firmware update", "Function Name"),
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings",
                                                                                            "FirmwareUpdateGui_Help", "370a7c7a-2cf3-4389-af11-083f249ddd66",
                                                                                            "Updates the firmware of the device",
                                                                                            "Function Help text"),
                                                                        (int)FunctionDescriptor.EFunctionId.FirmwareUpdate,
                                                                        FunctionDescriptor.EApplicationId.FirmwareUpdate,
                                                                    "Caltevia.Gui.FirmwareUpdate");
            /* Users with the following Capabilities may use this function */
            _firmwareUpdateGuiFunction.RequiredUserCapabilities = EUserCapabilities.None;
            _firmwareUpdateGuiMenuEntry = new FunctionReferenceMenuEntry(_firmwareUpdateGuiFunction);

         

            
            // Uses the offline factory rather than the online one. Although it is created last
            // among the GUIs, it is listed first in the main menu and toolbar. The print
            // descriptor is built from this instance, so it has to be assigned before that call.
            _offlineGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor("OfflineGui", 
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings", 
                                                                                            "OfflineGui", "11723c44-7011-486e-97bb-e1153efa1c9a", 
                                                                                            "Offline Parameterization", "Function Name"), 
                                                                        new LocalizedString("Caltevia.FunctionManager.Strings", 
                                                                            "OfflineGui_Help", "3d2f1a93-2682-4c84-97c9-ab1872435c30", 
                                                                                            "Work on DTM dataset and download later", 
                                                                                            "Function Help text"), 
                                                                       (int)FunctionDescriptor.EFunctionId.OfflineParameterization,
                                                                       FunctionDescriptor.EApplicationId.OfflineView,
                                                                   "Caltevia.Gui.Offline");
            _offlineGuiMenuEntry = new FunctionReferenceMenuEntry(_offlineGuiFunction);



            // dump monitored parameters
            _dumpMonitoredParams = PrireLinFunctionDescriptor.CreateDumpMonitoredParametersFunctionDescriptor(7);
            // The capability mask Maintenance | Safety goes to the menu entry, not the descriptor.
            // This entry is placed in the main and FDT menus but not in the toolbar.
            _dumpMonitoredParamsMenuEntry = new FunctionReferenceMenuEntry(_dumpMonitoredParams, EUserCapabilities.Maintenance | EUserCapabilities.Safety);    

            // Transfer/ Print functions

            // create UPLOAD function
            _uploadFunction = PrireLinFunctionDescriptor.CreateUploadDescriptor(CalteviaUploadPortAlias, 1001);
            // The numeric arguments 1001, 1002, 1003 and 1004 give the upload, download, print and
            // service mode functions four different values; upload and download are tied to the
            // port alias constants declared above.
            _uploadMenuEntry = new FunctionReferenceMenuEntry(_uploadFunction);


            // create DOWNLOAD function
            _downloadFunction = PrireLinFunctionDescriptor.CreateDownloadDescriptor(CalteviaDownloadPortAlias, 1002);
            // Download mirrors upload, with the download alias and the next number in the
            // sequence.
            _downloadMenuEntry = new FunctionReferenceMenuEntry(_downloadFunction);

            // create Print function
            _offlinePrint = PrireLinFunctionDescriptor.CreatePrintFunctionDescriptor(_offlineGuiFunction, CalteviaOfflinePrintPortAlias, 1003);

            // create ToggleServiceMode function
            _serviceMode = PrireLinFunctionDescriptor.CreateToggleServiceModeFunctionDescriptor(1004);



            // The size must match the three index assignments below; a fourth menu would need a
            // larger array, or its assignment would throw IndexOutOfRangeException.
            _menus = new MenuDescriptor[3];

            // Standalone main menu
            MenuDescriptor mainMenu = MenuDescriptor.CreateStandaloneMainMenuDescriptor();
            // Main menu order: offline GUI, separator, the five online-side GUIs, separator,
            // upload, download and the dump entry. Each separator is a new instance, while the
            // function entries are the shared field instances.
            mainMenu.AddEntry(_offlineGuiMenuEntry);
            mainMenu.AddEntry(new SeparatorMenuEntry());
            mainMenu.AddEntry(_onlineGuiMenuEntry);
            mainMenu.AddEntry(_diagnosisGuiMenuEntry);
            mainMenu.AddEntry(_measurementGuiMenuEntry);
            mainMenu.AddEntry(_simulateGuiMenuEntry);
            mainMenu.AddEntry(_firmwareUpdateGuiMenuEntry);
            mainMenu.AddEntry(new SeparatorMenuEntry());
            mainMenu.AddEntry(_uploadMenuEntry);
            mainMenu.AddEntry(_downloadMenuEntry);
            mainMenu.AddEntry(_dumpMonitoredParamsMenuEntry);
            // Slot 0; slot positions are fixed by these assignments and do not depend on what the
            // factories return.
            _menus[0] = mainMenu;

            // Standalone FDT root menu
            MenuDescriptor fdtMenu = MenuDescriptor.CreateFdtRootMenuDescriptor();
            // The FDT root menu has no separators and no upload or download entries, and it lists
            // the offline GUI after the online ones, which is the reverse of the main menu.
            fdtMenu.AddEntry(_onlineGuiMenuEntry);
            fdtMenu.AddEntry(_diagnosisGuiMenuEntry);
            fdtMenu.AddEntry(_measurementGuiMenuEntry);
            fdtMenu.AddEntry(_simulateGuiMenuEntry);
            fdtMenu.AddEntry(_firmwareUpdateGuiMenuEntry);
            fdtMenu.AddEntry(_offlineGuiMenuEntry);
            fdtMenu.AddEntry(_dumpMonitoredParamsMenuEntry);
            _menus[1] = fdtMenu;

            // Standalone ApplicationToolbar menu
            MenuDescriptor applicationToolbar = MenuDescriptor.CreateStandaloneToolbarDescriptor();
            // The toolbar repeats the main menu's first seven entries, separator included, but
            // leaves out upload, download and the dump entry.
            applicationToolbar.AddEntry(_offlineGuiMenuEntry);
            applicationToolbar.AddEntry(new SeparatorMenuEntry());
            applicationToolbar.AddEntry(_onlineGuiMenuEntry);
            applicationToolbar.AddEntry(_diagnosisGuiMenuEntry);
            applicationToolbar.AddEntry(_measurementGuiMenuEntry);
            applicationToolbar.AddEntry(_simulateGuiMenuEntry);
            applicationToolbar.AddEntry(_firmwareUpdateGuiMenuEntry);
          
            // Last slot filled; all three slots are set before the constructor returns, so
            // GetMenus never sees a null element.
            _menus[2] = applicationToolbar;

        }

        /// <summary>
        /// Builds a new list on every call and returns a copy as an array, so callers cannot alter
        /// these fields through it. The eleven descriptors include print and service mode, which no
        /// menu references, and their order differs from every menu.
        /// </summary>
        public PrireLinFunctionDescriptor[] GetFunctions()
        {
            List<PrireLinFunctionDescriptor> idFuncsList = new List<PrireLinFunctionDescriptor>();
            idFuncsList.Add(_onlineGuiFunction);
            idFuncsList.Add(_diagnosisGuiFunction);
            idFuncsList.Add(_measurementGuiFunction);
            idFuncsList.Add(_simulateGuiFunction);
            idFuncsList.Add(_firmwareUpdateGuiFunction);
            idFuncsList.Add(_offlineGuiFunction);
            idFuncsList.Add(_uploadFunction);
            idFuncsList.Add(_downloadFunction);
            idFuncsList.Add(_offlinePrint);
            idFuncsList.Add(_serviceMode);
            idFuncsList.Add(_dumpMonitoredParams);
            return idFuncsList.ToArray();
        }

        /// <summary>
        /// Returns the stored array itself rather than a copy, so a caller that writes into it
        /// changes what every later call returns.
        /// </summary>
        public MenuDescriptor[] GetMenus()
        {
            return _menus;
        }
        public void OnlineAllowedStateChangedEvent(bool isOnlineAllowed, RunningFunctionDescriptor[] runningFunctions)
        {
            // This event handler is not used, because the drivers behavior does not depend on the online allowed state.
        }
        /// <summary>
        /// Empty body: starting a function changes no state here.
        /// </summary>
        public void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }
        /// <summary>
        /// Empty body: as with FunctionStarted, termination leaves the descriptors and menus as
        /// they are.
        /// </summary>
        public void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }
    }
}
