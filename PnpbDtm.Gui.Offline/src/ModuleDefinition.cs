using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "PnpbDtm.Gui.Offline" that the function manager's offline function names: the screen,
// connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(PnpbDtm.Gui.Offline.OfflineGui),
	ControlPort = typeof(GuiBaseControlPort))]
