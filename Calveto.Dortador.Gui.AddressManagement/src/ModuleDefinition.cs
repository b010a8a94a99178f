using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The address management screen of the Calveto (Dortador) DTM as a GUI module.
[assembly: ModuleDefinition(
	Control = typeof(Calveto.Dortador.Gui.AddressManagement.AddressManagementGui),
	ControlPort = typeof(GuiBaseControlPort))]
