using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "PnpbDtm.Gui.Topology" that the function manager's topology function names: the screen,
// connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(PnpbDtm.Gui.Topology.TopologyGui),
	ControlPort = typeof(GuiBaseControlPort))]
