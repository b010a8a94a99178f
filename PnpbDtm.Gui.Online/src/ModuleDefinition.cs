using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "PnpbDtm.Gui.Online" that the function manager's online function names: the
// online screen, connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(PnpbDtm.Gui.Online.OnlineGui),
	ControlPort = typeof(GuiBaseControlPort))]
