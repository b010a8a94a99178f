using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FunctionManager;
using RalveZo.FunctionManager;

// The function manager module of the RalveZo DTM: its main port (the DTM's functions and menus) and the
// framework's function execution port.
[assembly: ModuleDefinition(
	typeof(FunctionExecutionServerPort),
	StaticMainPort = typeof(StaticMainPort))]
