using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "Zenlavex.Components.DiagnosisGui" that the function manager's function names: the screen,
// connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(Zenlavex.Components.DiagnosisGui.DiagnosisGui),
	ControlPort = typeof(GuiBaseControlPort))]
