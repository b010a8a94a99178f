using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "PnioComm.Gui.Topology" that the function manager's topology function names: the
// topology scan wizard, connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(PnioComm.Gui.Topology.TopologyGui),
	ControlPort = typeof(GuiBaseControlPort))]
