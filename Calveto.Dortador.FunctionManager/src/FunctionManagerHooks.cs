using System.Collections.Generic;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.DataTypes;
using PrireLin.Frameworks.FunctionManager;

namespace Calveto.Dortador.FunctionManager
{
    /// <summary>
    /// The Dortador's functions: the offline spur plan (Calveto.Dortador.Gui.Offline, on the device
    /// model's OfflineGuiPort) and the Obtanor address management of the spurs
    /// (Calveto.Dortador.Gui.AddressManagement, on its online PbAddressManagementGuiPort). The device
    /// model offers no upload or download port, so there are no such functions.
    /// </summary>
    public class FunctionManagerHooks : IFunctionManagerHooks
    {
        /// <summary>The function list is fixed after construction: the event is never raised.</summary>
        event OnFunctionsChangedDelegate IFunctionManagerHooks.OnFunctionsChanged { add { } remove { } }

        private const string Strings = "Calveto.Dortador.FunctionManager.Strings";

        private readonly PrireLinFunctionDescriptor _offlineGuiFunction;
        private readonly PrireLinFunctionDescriptor _addressManagementGuiFunction;
        private readonly List<MenuDescriptor> _menus = new List<MenuDescriptor>();

        public FunctionManagerHooks()
        {
            _offlineGuiFunction = PrireLinFunctionDescriptor.CreateOfflineGuiFunctionDescriptor(
                "OfflineGui",
                new LocalizedString(Strings, "OfflineGui", "6b0f3c1e-2a4d-4e8b-9f17-3c5d7a9e1b20", "Offline Parameterization", "Function Name"),
                new LocalizedString(Strings, "OfflineGui_Help", "8d2e4f60-1b3c-4a5d-8e9f-0a1b2c3d4e5f", "Offline Parameterization - plan the devices on the spurs", "Function Help text"),
                0, FunctionDescriptor.EApplicationId.OfflineParameterize, @"Calveto.Dortador.Gui.Offline");
            // The spur plan changes the dataset: edit rights.
            _offlineGuiFunction.RequiredUserCapabilities = EUserCapabilities.CanLoadSaveAndEditParameters;

            _addressManagementGuiFunction = PrireLinFunctionDescriptor.CreateOnlineGuiFunctionDescriptor(
                "AddressManagementGui",
                new LocalizedString(Strings, "AddressManagementGui", "3f6a8b1c-5d2e-4f7a-9b0c-1d2e3f4a5b6c", "Address Management", "Function Name"),
                new LocalizedString(Strings, "AddressManagementGui_Help", "a1b2c3d4-e5f6-4a7b-8c9d-0e1f2a3b4c5d", "Address Management - give the Obtanor devices on the spurs new addresses", "Function Help text"),
                1, FunctionDescriptor.EApplicationId.OTHERS, @"Calveto.Dortador.Gui.AddressManagement");
            // A new address is written to the device: edit rights.
            _addressManagementGuiFunction.RequiredUserCapabilities = EUserCapabilities.CanLoadSaveAndEditParameters;

            MenuDescriptor rootMenu = MenuDescriptor.CreateFdtRootMenuDescriptor();
            rootMenu.AddEntry(new FunctionReferenceMenuEntry(_offlineGuiFunction));
            rootMenu.AddEntry(new FunctionReferenceMenuEntry(_addressManagementGuiFunction));
            _menus.Add(rootMenu);
        }

        public PrireLinFunctionDescriptor[] GetFunctions()
        {
            return new[] { _offlineGuiFunction, _addressManagementGuiFunction };
        }

        public MenuDescriptor[] GetMenus()
        {
            return _menus.ToArray();
        }

        public void OnlineAllowedStateChangedEvent(bool isOnlineAllowed, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        public void FunctionStarted(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }

        public void FunctionTerminated(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions)
        {
        }
    }
}
