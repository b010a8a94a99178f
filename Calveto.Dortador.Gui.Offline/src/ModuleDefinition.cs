using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.GUIBaseModule;

// The offline screen (spur plan) of the Calveto (Dortador) DTM as a GUI module.
[assembly: ModuleDefinition(
	Control = typeof(Calveto.Dortador.Gui.Offline.OfflineGui),
	ControlPort = typeof(GuiBaseControlPort))]
