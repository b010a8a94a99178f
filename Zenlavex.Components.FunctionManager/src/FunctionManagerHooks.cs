/*
 * Defines the device functions a function manager can run and the menus that show them, all built
 * once in the constructor and then handed out unchanged. The constructor creates each function
 * descriptor, wraps most of them in a menu entry, and places those entries into three menus.
 * GetFunctions lists all thirteen descriptors, including three that appear in no menu, and
 * GetMenus returns the menu array. Non-GUI functions are routed by port alias strings that
 * StaticMainPort also names in its service attributes. The change event and the three lifecycle
 * callbacks do nothing.
 */
using System.Collections;

using BrinoLin.Infrastructure.Localization;

using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;

using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;

namespace Zenlavex.Components.FunctionManager
{
	public class FunctionManagerHooks: IFunctionManagerHooks
	{
		#region constants

		/// <summary>
		/// Shared by the force switchover, restart and restart-with-defaults descriptors, so all
		/// three commands go through one port; StaticMainPort declares a dynamic service under this
		/// same constant.
		/// </summary>
		public const string Sk3CommandsPortAlias = "Sk3Commands";
        public const string Sk3UploadPortAlias = "Sk3UploadPortAlias";
        public const string Sk3DownloadPortAlias = "Sk3DownloadPortAlias";
		
		#endregion

		#region Members statics

		public const string Sk3DeviceModelDamName = "Zenlavex.Components.DeviceModel";

        #endregion

		#region Functions descriptors Members

		private readonly PrireLinFunctionDescriptor _onlineGuiFunction;
		private readonly PrireLinFunctionDescriptor _diagnosisGuiFunction;
		private readonly PrireLinFunctionDescriptor _offlineGuiFunction;
        private readonly PrireLinFunctionDescriptor _offlinePrint;
        private readonly PrireLinFunctionDescriptor _fwdlGuiFunction;

		private readonly PrireLinFunctionDescriptor _uploadFunction;
		private readonly PrireLinFunctionDescriptor _downloadFunction;
		private readonly PrireLinFunctionDescriptor _forceSwitchover;

		private readonly PrireLinFunctionDescriptor _restartWithDefaults;
		private readonly PrireLinFunctionDescriptor _restart;
        private readonly PrireLinFunctionDescriptor _serviceMode;

        private readonly PrireLinFunctionDescriptor _readDeviceParameter;

		#endregion

		#region Function references

		/// <summary>
		/// Each menu entry is built once, and that same instance is added to every menu that lists
		/// the function.
		/// </summary>
		private readonly FunctionReferenceMenuEntry _onlineGuiMenuEntry;
		private readonly FunctionReferenceMenuEntry _diagnosisGuiMenuEntry;
		private readonly FunctionReferenceMenuEntry _offlineGuiMenuEntry;
        private readonly FunctionReferenceMenuEntry _fwdlGuiMenuEntry;

		private readonly FunctionReferenceMenuEntry _uploadMenuEntry;
		private readonly FunctionReferenceMenuEntry _downloadMenuEntry;

		private readonly FunctionReferenceMenuEntry _forceSwitchoverMenuEntry;
		private readonly FunctionReferenceMenuEntry _restartMenuEntry;
		private readonly FunctionReferenceMenuEntry _restartWithDefaultsMenuEntry;
        #endregion

        #region Constants

        /// <summary>
        /// Created as an offline non-GUI function; its menu entry carries its own capability flags,
        /// instead of a RequiredUserCapabilities value set on the descriptor.
        /// </summary>
        private readonly PrireLinFunctionDescriptor _dumpMonitoredParams;
        #region ZENLAVEX snippets
        /// <summary>
        /// StaticMainPort declares this alias as an optional dynamic service, while it declares the
        /// upload, download, commands and print aliases as non-optional.
        /// </summary>
        public const string ReadDeviceParameterPortAlias = "ReadDeviceParameter";
        public const string Sk3OfflinePrintPortAlias = "OfflinePrint";
        #endregion

        private readonly FunctionReferenceMenuEntry _dumpMonitoredParamsMenuEntry;

        #endregion

        /// <summary>
        /// Each descriptor must exist before its menu entry is built, and _offlineGuiFunction must
        /// exist before _offlinePrint, which is created from it. All three menus are filled last,
        /// once every entry exists.
        /// </summary>
        public FunctionManagerHooks()
		{
			_onlineGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("OnlineGui",
				new LocalizedString("Sk3FunctionManager.Strings", 
				"OnlineGui", 
				"f6fa5e93-eea5-4756-9238-0ce68163c1f1", 
				"Online Parameterization",
				"Function Name"),
				new LocalizedString("Sk3FunctionManager.Strings", 
				"OnlineGui_Help", 
				"d019c646-debb-40cc-9d9b-2e2e83e58449", 
				"Online Parameterization - work directly on device",
				"Function Help text"),
                0,
				PrireLinFunctionDescriptor.EApplicationId.FieldCare,
				"Zenlavex.Components.OnlineGui"
				);

            // Set before the menu entry is created. The online, firmware download, force
            // switchover and both restart descriptors require authenticated expert access, while
            // diagnosis and offline parameterization set no requirement here.
            _onlineGuiFunction.RequiredUserCapabilities = EUserCapabilities.ExpertAccessAuthenticated;
			_onlineGuiMenuEntry = new FunctionReferenceMenuEntry(_onlineGuiFunction);

            _diagnosisGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("Diagnosis",
                new LocalizedString("Sk3FunctionManager.Strings", 
                "DiagnosisFunction", 
                "ca39e304-728e-4287-a264-5603822f07bd", 
                "Diagnosis",
                "Device Function"),
                new LocalizedString("Sk3FunctionManager.Strings", 
                "DiagnosisFunction_Help", 
                "3d6657ee-b7e3-4977-a469-8f19383005fa", 
                "Diagnosis View",
                "Device Function"),
                1,
                PrireLinFunctionDescriptor.EApplicationId.AssetManagement,
				"Zenlavex.Components.DiagnosisGui"
				);
			_diagnosisGuiMenuEntry = new FunctionReferenceMenuEntry(_diagnosisGuiFunction);

            _fwdlGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor("FirmwareDownload",
                new LocalizedString("Sk3FunctionManager.Strings",
                "FirmwareDownload",
                "023fb1cc-7962-4f41-9b74-d541221b0057",
                "Firmware Download",
                "Function Name"),
                new LocalizedString("Sk3FunctionManager.Strings",
                "FirmwareDownload_Help",
                "8ecae91a-63b6-458e-a084-e2dfa2a29079",
                "Performs a firmware update on the device",
                "Function Help text"),
                2,
 				PrireLinFunctionDescriptor.EApplicationId.BasicUi,
                "Zenlavex.Components.FirmwareDownloadGui"
                );
            _fwdlGuiFunction.RequiredUserCapabilities = EUserCapabilities.ExpertAccessAuthenticated;
            _fwdlGuiMenuEntry = new FunctionReferenceMenuEntry(_fwdlGuiFunction);

			_offlineGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor("OfflineGui",
				new LocalizedString("Sk3FunctionManager.Strings", 
				"OfflineGui", 
				"d708b379-0751-4b1f-9ff4-950fcc48611d", 
				"Offline Parameterization",
				"Function Name"),
				new LocalizedString("Sk3FunctionManager.Strings", 
				"OfflineGui_Help", 
				"08ca3d3b-fe73-47d3-83c3-110634e0dacc", 
				"Work on DTM dataset and download later",
				"Function Help text"),
                3,
				PrireLinFunctionDescriptor.EApplicationId.OfflineTool,
				"Zenlavex.Components.OfflineGui"
				);

			_offlineGuiMenuEntry = new FunctionReferenceMenuEntry(_offlineGuiFunction);

            // Non-GUI online functions pass a port alias as their last argument, where the GUI
            // descriptors above pass a Zenlavex.Components name.
            _forceSwitchover = PrireLinFunctionDescriptor.CreateOnlineNonGuiFunctionDescriptor(
                "ForceSwitchover",
                new LocalizedString("Sk3FunctionManager.Strings",
                "ForceSwitchOverCommand",
                "76316fc8-ec64-41f8-9b8d-e05bfef80a4f",
                "Force Redundancy Switchover",
                "ZENLAVEX Command"),
                new LocalizedString("Sk3FunctionManager.Strings",
                "ForceSwitchOverCommand_Help",
                "4b68d531-dfcf-4b4d-9853-9cccb5573cbf",
                "Force Redundancy Switchover",
                "ZENLAVEX Command"),
                4,
                PrireLinFunctionDescriptor.EApplicationId.BasicUi,
				Sk3CommandsPortAlias
				);

            _forceSwitchover.RequiredUserCapabilities = EUserCapabilities.ExpertAccessAuthenticated;
			_forceSwitchoverMenuEntry = new FunctionReferenceMenuEntry(_forceSwitchover);

            _restart = PrireLinFunctionDescriptor.CreateOnlineNonGuiFunctionDescriptor("Restart",
				new LocalizedString("Sk3FunctionManager.Strings", 
				"RestartCommand", 
				"adeb0bb2-0591-4a2e-a89c-6dc344f2ec6b", 
				"Restart",
				"ZENLAVEX Command"),
				new LocalizedString("Sk3FunctionManager.Strings", 
				"RestartCommand_Help", 
				"99d73d8e-fa0e-4a1e-8611-22760c51cf6e", 

                "Restart the device (Reboot)",
				"ZENLAVEX Command"),
                5,
				PrireLinFunctionDescriptor.EApplicationId.BasicUi,
				Sk3CommandsPortAlias
				);

            _restart.RequiredUserCapabilities = EUserCapabilities.ExpertAccessAuthenticated;
			_restartMenuEntry = new FunctionReferenceMenuEntry(_restart);

			_restartWithDefaults = PrireLinFunctionDescriptor.CreateOnlineNonGuiFunctionDescriptor(
                "RestartWithDefaults",
				new LocalizedString("Sk3FunctionManager.Strings", 
				"RestartWithDefaultsCommand", 
				"0591a938-ff3e-4f88-a439-035bfa7d486f",
				"Restart With Default Settings",
				"ZENLAVEX Command"),
				new LocalizedString("Sk3FunctionManager.Strings", 
				"RestartWithDefaultsCommand_Help", 
				"85d56e8d-208b-44bd-a012-554d521ae152", 
                "Restart the device and set all parameters to default value",
				"ZENLAVEX Command"),
                6,
				PrireLinFunctionDescriptor.EApplicationId.BasicUi,
				Sk3CommandsPortAlias
				);

            _restartWithDefaults.RequiredUserCapabilities = EUserCapabilities.ExpertAccessAuthenticated;
			_restartWithDefaultsMenuEntry = new FunctionReferenceMenuEntry(_restartWithDefaults);

            // Upload, download, print, service mode and read-parameter descriptors come from
            // dedicated factory methods. Each takes an integer from a separate 1001–1005 sequence
            // rather than the 0–7 used by the other descriptors.
            _uploadFunction = PrireLinFunctionDescriptor.CreateUploadDescriptor(Sk3UploadPortAlias, 1001); 
			_uploadMenuEntry = new FunctionReferenceMenuEntry(_uploadFunction);

            _downloadFunction = PrireLinFunctionDescriptor.CreateDownloadDescriptor(Sk3DownloadPortAlias, 1002); 
			_downloadMenuEntry = new FunctionReferenceMenuEntry(_downloadFunction);

            // Built from _offlineGuiFunction, so that descriptor must already exist; it is added
            // to no menu below, only to the GetFunctions list.
            _offlinePrint = PrireLinFunctionDescriptor.CreatePrintFunctionDescriptor(_offlineGuiFunction, Sk3OfflinePrintPortAlias, 1003);
           
            // Takes no port alias, and like _readDeviceParameter it gets no menu entry.
            _serviceMode = PrireLinFunctionDescriptor.CreateToggleServiceModeFunctionDescriptor(1004);

            _readDeviceParameter = PrireLinFunctionDescriptor.CreateReadDeviceParameterFunctionDescriptor(ReadDeviceParameterPortAlias, 1005);

            // Uses unlocalized text. Its last argument is a literal that must match the
            // "DumpMonitoredParams" alias in StaticMainPort's attributes, because the two sides
            // share no constant.
            _dumpMonitoredParams = PrireLinFunctionDescriptor.CreateOfflineNonGuiFunctionDescriptor(
                "DumpMonitoredParameters",
                new UnlocalizedString("Communication Info"),
                new UnlocalizedString("Debug function"),
                7,
                PrireLinFunctionDescriptor.EApplicationId.BasicUi,
                "DumpMonitoredParams");
            // The two capability flags are combined with a bitwise OR and given to the entry
            // rather than to the descriptor.
            _dumpMonitoredParamsMenuEntry = new FunctionReferenceMenuEntry(_dumpMonitoredParams,
                EUserCapabilities.ExpertAccess  | EUserCapabilities.ExpertAccessAuthenticated);

            // Three slots: 0 is the standalone main menu, 1 the FDT root menu, and 2 the
            // standalone toolbar.
            _menus = new MenuDescriptor[3];

            // Lists offline parameterization first, then the online GUIs, then upload and
            // download, then the device commands, with separators between the groups.
            MenuDescriptor stMenu = MenuDescriptor.CreateStandaloneMainMenuDescriptor();
            stMenu.AddEntry(_offlineGuiMenuEntry);
            stMenu.AddEntry(new SeparatorMenuEntry());
            stMenu.AddEntry(_onlineGuiMenuEntry);
            stMenu.AddEntry(_diagnosisGuiMenuEntry);
            stMenu.AddEntry(_fwdlGuiMenuEntry);
            stMenu.AddEntry(new SeparatorMenuEntry());
			stMenu.AddEntry(_uploadMenuEntry);
			stMenu.AddEntry(_downloadMenuEntry);
            stMenu.AddEntry(new SeparatorMenuEntry());
            stMenu.AddEntry(_forceSwitchoverMenuEntry);
			stMenu.AddEntry(_restartMenuEntry);
			stMenu.AddEntry(_restartWithDefaultsMenuEntry);
            stMenu.AddEntry(_dumpMonitoredParamsMenuEntry);
			_menus[0] = stMenu;

            
			// Unlike the standalone menu, this one omits upload and download, puts online before
			// offline, and gives force switchover its own separator group.
			MenuDescriptor rootMenu = MenuDescriptor.CreateFdtRootMenuDescriptor();
			rootMenu.AddEntry(_onlineGuiMenuEntry);
            rootMenu.AddEntry(_offlineGuiMenuEntry);
            rootMenu.AddEntry(_diagnosisGuiMenuEntry);
            rootMenu.AddEntry(_fwdlGuiMenuEntry);
            rootMenu.AddEntry(new SeparatorMenuEntry());
            rootMenu.AddEntry(_forceSwitchoverMenuEntry);
            rootMenu.AddEntry(new SeparatorMenuEntry());
            rootMenu.AddEntry(_restartMenuEntry);
			rootMenu.AddEntry(_restartWithDefaultsMenuEntry);
            rootMenu.AddEntry(_dumpMonitoredParamsMenuEntry);
			_menus[1] = rootMenu;

			// Holds only the four GUI functions: offline, then a separator, then online, diagnosis
			// and firmware download.
			MenuDescriptor toolbar = MenuDescriptor.CreateStandaloneToolbarDescriptor();
            toolbar.AddEntry(_offlineGuiMenuEntry);
            toolbar.AddEntry(new SeparatorMenuEntry());
            toolbar.AddEntry(_onlineGuiMenuEntry);
            toolbar.AddEntry(_diagnosisGuiMenuEntry);
            toolbar.AddEntry(_fwdlGuiMenuEntry);
			_menus[2] = toolbar;
		}

        #region IFunctionManagerHooks Members

		/// <summary>
		/// Builds a fresh array on each call from the thirteen descriptor fields. ToArray with the
		/// element type yields a typed array, so the as cast succeeds. The order follows the Add
		/// calls, not the menu layout.
		/// </summary>
		public PrireLinFunctionDescriptor[] GetFunctions()
		{
			ArrayList list = new ArrayList();
			list.Add(_onlineGuiFunction);
			list.Add(_offlineGuiFunction);
            list.Add(_diagnosisGuiFunction);
            list.Add(_fwdlGuiFunction);
			list.Add(_uploadFunction);
			list.Add(_downloadFunction);
			list.Add(_forceSwitchover);
			list.Add(_restart);
			list.Add(_restartWithDefaults);
            list.Add(_dumpMonitoredParams);
            list.Add(_offlinePrint);
            list.Add(_serviceMode);
            list.Add(_readDeviceParameter);
			return list.ToArray(typeof(PrireLinFunctionDescriptor)) as PrireLinFunctionDescriptor[];
        }

        /// <summary>
        /// Explicit implementation with empty accessors: subscribers are dropped and nothing here
        /// raises the event, which matches a function set that does not change after construction.
        /// </summary>
        event OnFunctionsChangedDelegate IFunctionManagerHooks.OnFunctionsChanged
        {
            add { }
            remove {  }
        }

        /// <summary>
        /// Assigned once in the constructor; every caller of GetMenus receives this same array
        /// instance, not a copy.
        /// </summary>
        private readonly MenuDescriptor[] _menus;

        public MenuDescriptor[] GetMenus()
		{
			return _menus;
		}

        #endregion


        #region IFunctionManagerHooks Members


        /// <summary>
        /// This and the two callbacks below have empty bodies: the hooks keep no state about online
        /// permission or running functions, so these calls have no effect.
        /// </summary>
        public void OnlineAllowedStateChangedEvent(bool isOnlineAllowed, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        public void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        public void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        #endregion
    }
}
