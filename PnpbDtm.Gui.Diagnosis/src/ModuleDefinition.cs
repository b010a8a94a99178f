using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The GUI module "PnpbDtm.Gui.Diagnosis" that the function manager's diagnosis function names: the
// online screen, read-only, connected through the GUI framework's control port.
[assembly: ModuleDefinition(
	Control = typeof(PnpbDtm.Gui.Diagnosis.DiagnosisGui),
	ControlPort = typeof(GuiBaseControlPort))]
