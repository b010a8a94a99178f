using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "RalveZo.Gui.Measurement" that the function manager's function names: the screen, connected through the GUI
// framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(RalveZo.Gui.Measurement.MeasurementGui),
	ControlPort = typeof(GuiBaseControlPort))]
