using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FdtParametersAdapter;
using RalveZo.FdtAdapter;

// The FDT adapter module of the RalveZo DTM: its main port and dataset, and the framework's ports towards
// the host (FDT parameters) and the device model (parameters adapter).
[assembly: ModuleDefinition(
	typeof(HostPort),
	typeof(DeviceModelPort),
	typeof(PrireLin.Frameworks.FdtParametersAdapter.FdtPrint.OfflinePrintPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
