using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FunctionManager;
using Caltevia.FunctionManager;

// The function manager module of the Caltevia DTM: its main port (the DTM's functions and menus), the
// framework's function execution port and its upload/download port (the host's FDT upload and download).
[assembly: ModuleDefinition(
	typeof(FunctionExecutionServerPort),
	typeof(UpDownloadServerPort),
	StaticMainPort = typeof(StaticMainPort))]
