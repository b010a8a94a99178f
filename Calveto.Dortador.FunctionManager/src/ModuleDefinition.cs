using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using Calveto.Dortador.FunctionManager;
using PrireLin.Frameworks.FunctionManager;

// The function manager module of the Calveto (Dortador) DTM: its main port (the DTM's functions and
// menu) and the framework's function execution port.
[assembly: ModuleDefinition(
	typeof(FunctionExecutionServerPort),
	StaticMainPort = typeof(StaticMainPort))]
