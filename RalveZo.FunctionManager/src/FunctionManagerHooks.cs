/*
 * Defines a fixed set of device functions for the function manager and the menus that show them.
 * Field initializers create most descriptors. The constructor then sets capabilities, builds the
 * print descriptor from the offline GUI descriptor, wraps descriptors in menu entries and puts
 * those shared entries into three menus. GetFunctions and GetMenus return what was built. Nothing
 * is rebuilt afterwards: the change event discards its subscribers and the lifecycle callbacks do
 * nothing, so the function set stays as the constructor left it.
 */
using System.Collections;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;

namespace RalveZo.FunctionManager
{
    public class FunctionManagerHooks : IFunctionManagerHooks
    {
        /// <summary>
        /// The alias strings are public so StaticMainPort can use the same constants in its service
        /// attributes. The upload, download and print descriptors are created with these aliases,
        /// so each descriptor and its declared service share one value.
        /// </summary>
        public const string RalveZoUploadPortAlias = "RalveZoUploadPortAlias";
        public const string RalveZoDownloadPortAlias = "RalveZoDownloadPortAlias";
        public const string RalveZoOfflinePrintPortAlias = "RalveZoOfflinePrintPortAlias";

        /// <summary>
        /// The offline GUI descriptor is the only one built with the offline factory. Name and help
        /// texts come from the same resource set, keyed by the function id and by the id with an
        /// "_Help" suffix.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _offlineGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor(
            "OfflineGui",
            new LocalizedString("RalveZoFunctionManager.Strings", "OfflineGui", "11723c44-7011-486e-97bb-e1153efa1c9a", "Offline Parameterization", "Function Name"),
            new LocalizedString("RalveZoFunctionManager.Strings", "OfflineGui_Help", "3d2f1a93-2682-4c84-97c9-ab1872435c30", "Work on DTM dataset and download later", "Function Help text"),
            4, FunctionDescriptor.EApplicationId.OfflineParameterize, "RalveZo.Gui.Offline");

        private readonly PrireLinFunctionDescriptor _onlineGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
            "OnlineGui",
            new LocalizedString("RalveZoFunctionManager.Strings", "OnlineGui", "585449c3-3c40-42b0-9c26-46d9cf179c4a", "Online Parameterization", "Function Name"),
            new LocalizedString("RalveZoFunctionManager.Strings", "OnlineGui_Help", "caac07e5-b759-4477-9e78-35b128629e6f", "Online Parameterization - work directly on device", "Function Help text"),
            0, FunctionDescriptor.EApplicationId.Standard, "RalveZo.Gui.Online");

        private readonly PrireLinFunctionDescriptor _diagnosisGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
            "DiagnosisGui",
            new LocalizedString("RalveZoFunctionManager.Strings", "DiagnosisGui", "d6679f00-dce1-4b9c-908f-24818bd9abf7", "Diagnostics", "Function Name"),
            new LocalizedString("RalveZoFunctionManager.Strings", "DiagnosisGui_Help", "68b63a9f-f649-4c03-b541-8f831fb931f5", "Diagnostics", "Function Help text"),
            1, FunctionDescriptor.EApplicationId.Diagnosis, "RalveZo.Gui.Diagnosis");

        private readonly PrireLinFunctionDescriptor _measurementGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
            "MeasurementGui",
            new LocalizedString("RalveZoFunctionManager.Strings", "MeasurementGui", "ad9ea1db-9d48-4be0-bf55-26df22436a53", "Measurement", "Function Name"),
            new LocalizedString("RalveZoFunctionManager.Strings", "MeasurementGui_Help", "26aa3683-d485-466b-a6d8-5011fc6272ee", "Measurement", "Function Help text"),
            2, FunctionDescriptor.EApplicationId.Observe, "RalveZo.Gui.Measurement");

        private readonly PrireLinFunctionDescriptor _simulateGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
            "SimulateGui",
            new LocalizedString("RalveZoFunctionManager.Strings", "SimulateGui", "8ea72161-114c-4ca1-bfc4-5019f782a4d9", "Simulate", "Function Name"),
            new LocalizedString("RalveZoFunctionManager.Strings", "SimulateGui_Help", "39be4c5c-a1cb-4005-b96e-31b328fb03cc", "Simulate", "Function Help text"),
            3, FunctionDescriptor.EApplicationId.Force, "RalveZo.Gui.Simulate");

        /// <summary>
        /// Unlike the other GUI descriptors, firmware update is created with
        /// EApplicationId.Undefined. Its integer argument, 5, follows 0 to 4 used by the other GUI
        /// descriptors.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _firmwareUpdateGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
            "FirmwareUpdateGui",
            new LocalizedString("RalveZoFunctionManager.Strings", "FirmwareUpdateGui", "2a484593-fd8a-4e3e-9453-c1f3d3c09582", "Firmware update", "Function Name"),
            new LocalizedString("RalveZoFunctionManager.Strings", "FirmwareUpdateGui_Help", "f79fd78a-bfaa-44ea-92dd-384267f45bba", "Updates the firmware of the device", "Function Help text"),
            5, FunctionDescriptor.EApplicationId.Undefined, "RalveZo.Gui.FirmwareUpdate");

        /// <summary>
        /// This field has no initializer because its value refers to _offlineGuiFunction, and C#
        /// field initializers cannot read other instance fields. It is assigned in the constructor
        /// instead.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _offlinePrint;

        /// <summary>
        /// The integer arguments 1001 to 1004 for upload, download, print and service mode differ
        /// from each other and from the GUI values 0 to 5 and 7.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _uploadFunction = PrireLinFunctionDescriptor.CreateUploadDescriptor(
            RalveZoUploadPortAlias, 1001);
        private readonly PrireLinFunctionDescriptor _downloadFunction = PrireLinFunctionDescriptor.CreateDownloadDescriptor(
            RalveZoDownloadPortAlias, 1002);

        /// <summary>
        /// Service mode gets no menu entry, so it appears only in the list returned by
        /// GetFunctions.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _serviceMode =
            PrireLinFunctionDescriptor.CreateToggleServiceModeFunctionDescriptor(1004);

        /// <summary>
        /// Each entry object is created once and added to several menus. The online GUI entry, for
        /// example, is placed in all three.
        /// </summary>
        private readonly FunctionReferenceMenuEntry _offlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _onlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _diagnosisGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _measurementGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _simulateGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _firmwareUpdateGuiMenuEntry;

        private readonly FunctionReferenceMenuEntry _uploadMenuEntry;
        private readonly FunctionReferenceMenuEntry _downloadMenuEntry;

        /// <summary>
        /// The menu entry for this descriptor receives its capabilities through the entry
        /// constructor, not through the descriptor.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _dumpMonitoredParams =
                PrireLinFunctionDescriptor.CreateDumpMonitoredParametersFunctionDescriptor(7);
        private readonly FunctionReferenceMenuEntry _dumpMonitoredParamsMenuEntry;

        /// <summary>
        /// Index 0 holds the standalone main menu, 1 the FDT root menu and 2 the standalone
        /// toolbar.
        /// </summary>
        private readonly MenuDescriptor[] _menus;

        /// <summary>
        /// The accessors ignore the handler, so subscribers are never stored or called. The host is
        /// never told that the function list changed.
        /// </summary>
        event OnFunctionsChangedDelegate IFunctionManagerHooks.OnFunctionsChanged
        {
            add { }
            remove { }
        }

        public FunctionManagerHooks()
        {
            this._onlineGuiMenuEntry = new FunctionReferenceMenuEntry(this._onlineGuiFunction);

            this._diagnosisGuiMenuEntry = new FunctionReferenceMenuEntry(this._diagnosisGuiFunction);

            this._measurementGuiMenuEntry = new FunctionReferenceMenuEntry(this._measurementGuiFunction);

            // The Service requirement is set on the descriptor object itself, which is the same
            // instance GetFunctions returns. The simulate and firmware update functions therefore
            // carry it wherever they are listed.
            this._simulateGuiFunction.RequiredUserCapabilities = EUserCapabilities.Service;
            this._simulateGuiMenuEntry = new FunctionReferenceMenuEntry(this._simulateGuiFunction);

            this._offlineGuiMenuEntry = new FunctionReferenceMenuEntry(this._offlineGuiFunction);

            this._firmwareUpdateGuiFunction.RequiredUserCapabilities = EUserCapabilities.Service;
            this._firmwareUpdateGuiMenuEntry = new FunctionReferenceMenuEntry(this._firmwareUpdateGuiFunction);

            // The entry is given User | Service capabilities, while the dump descriptor keeps
            // whatever its factory set.
            this._dumpMonitoredParamsMenuEntry = new FunctionReferenceMenuEntry(this._dumpMonitoredParams, EUserCapabilities.User | EUserCapabilities.Service);

            this._uploadMenuEntry = new FunctionReferenceMenuEntry(this._uploadFunction);
            this._downloadMenuEntry = new FunctionReferenceMenuEntry(this._downloadFunction);

            // Instance field initializers run before the constructor body, so _offlineGuiFunction
            // is already assigned when the print descriptor is built from it.
            this._offlinePrint = PrireLinFunctionDescriptor.CreatePrintFunctionDescriptor(
                this._offlineGuiFunction,
                RalveZoOfflinePrintPortAlias, 1003);

            // Define Menus
            this._menus = new MenuDescriptor[3];
            // The main menu has three groups divided by separators: offline GUI first, then the
            // five online GUI functions, then upload, download and parameter dump.
            MenuDescriptor mainMenu = MenuDescriptor.CreateStandaloneMainMenuDescriptor();
            mainMenu.AddEntry(this._offlineGuiMenuEntry);
            mainMenu.AddEntry(new SeparatorMenuEntry());
            mainMenu.AddEntry(this._onlineGuiMenuEntry);
            mainMenu.AddEntry(this._diagnosisGuiMenuEntry);
            mainMenu.AddEntry(this._measurementGuiMenuEntry);
            mainMenu.AddEntry(this._simulateGuiMenuEntry);
            mainMenu.AddEntry(this._firmwareUpdateGuiMenuEntry);
            mainMenu.AddEntry(new SeparatorMenuEntry());
            mainMenu.AddEntry(this._uploadMenuEntry);
            mainMenu.AddEntry(this._downloadMenuEntry);
            mainMenu.AddEntry(this._dumpMonitoredParamsMenuEntry);
            this._menus[0] = mainMenu;

            // The FDT menu lists online before offline, has no separators and leaves out upload
            // and download.
            MenuDescriptor fdtMenu = MenuDescriptor.CreateFdtRootMenuDescriptor();
            fdtMenu.AddEntry(this._onlineGuiMenuEntry);
            fdtMenu.AddEntry(this._offlineGuiMenuEntry);
            fdtMenu.AddEntry(this._diagnosisGuiMenuEntry);
            fdtMenu.AddEntry(this._measurementGuiMenuEntry);
            fdtMenu.AddEntry(this._simulateGuiMenuEntry);
            fdtMenu.AddEntry(this._firmwareUpdateGuiMenuEntry);
            fdtMenu.AddEntry(this._dumpMonitoredParamsMenuEntry);
            this._menus[1] = fdtMenu;

            // The toolbar repeats the first two groups of the main menu but has no upload,
            // download or dump entries.
            MenuDescriptor mainToolBar = MenuDescriptor.CreateStandaloneToolbarDescriptor();
            mainToolBar.AddEntry(this._offlineGuiMenuEntry);
            mainToolBar.AddEntry(new SeparatorMenuEntry());
            mainToolBar.AddEntry(this._onlineGuiMenuEntry);
            mainToolBar.AddEntry(this._diagnosisGuiMenuEntry);
            mainToolBar.AddEntry(this._measurementGuiMenuEntry);
            mainToolBar.AddEntry(this._simulateGuiMenuEntry);
            mainToolBar.AddEntry(this._firmwareUpdateGuiMenuEntry);
            this._menus[2] = mainToolBar;
        }

        /// <summary>
        /// A new array is built on every call and holds the 11 descriptors in this order. Service
        /// mode and offline print are included even though no menu shows them.
        /// </summary>
        public PrireLinFunctionDescriptor[] GetFunctions()
        {
            ArrayList retListResult = new ArrayList();
            retListResult.Add(this._onlineGuiFunction);
            retListResult.Add(this._offlineGuiFunction);
            retListResult.Add(this._diagnosisGuiFunction);
            retListResult.Add(this._measurementGuiFunction);
            retListResult.Add(this._simulateGuiFunction);
            retListResult.Add(this._firmwareUpdateGuiFunction);
            retListResult.Add(this._uploadFunction);
            retListResult.Add(this._downloadFunction);
            retListResult.Add(this._offlinePrint);
            retListResult.Add(_serviceMode);
            retListResult.Add(this._dumpMonitoredParams);
            // ToArray with a type argument creates an array of that element type, so the "as" cast
            // yields a typed array rather than null.
            return retListResult.ToArray(typeof (PrireLinFunctionDescriptor)) as PrireLinFunctionDescriptor[];
        }

        /// <summary>
        /// The array built in the constructor is returned directly, without a copy. Every caller
        /// gets the same instance and the same three menus.
        /// </summary>
        public MenuDescriptor[] GetMenus()
        {
            return this._menus;
        }

        /// <summary>
        /// The body is empty, so changes to whether online work is allowed have no effect here.
        /// </summary>
        public void OnlineAllowedStateChangedEvent(bool isOnlineAllowed, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        /// <summary>
        /// The body is empty. Starting a function changes nothing in this class.
        /// </summary>
        public void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor,
                                    RunningFunctionDescriptor[] runningFunctions)
        {
        }

        /// <summary>
        /// The body is empty. Termination is accepted without any cleanup here.
        /// </summary>
        public void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor,
                                       RunningFunctionDescriptor[] runningFunctions)
        {
        }
    }
}
