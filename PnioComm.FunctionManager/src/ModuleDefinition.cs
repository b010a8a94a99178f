using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PnioComm.FunctionManager;
using PrireLin.Frameworks.FunctionManager;

// The function manager module of the PNIO communication DTM: its main port (the DTM's functions
// and menus) and the framework's function execution port.
[assembly: ModuleDefinition(
	typeof(FunctionExecutionServerPort),
	StaticMainPort = typeof(StaticMainPort))]
