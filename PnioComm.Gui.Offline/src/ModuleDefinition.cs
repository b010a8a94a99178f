using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "PnioComm.Gui.Offline" that the function manager's offline function names: the
// offline screen, connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(PnioComm.Gui.Offline.OfflineGui),
	ControlPort = typeof(GuiBaseControlPort))]
