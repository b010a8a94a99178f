using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FdtParametersAdapter;
using Caltevia.FdtAdapter;

// The FDT adapter module of the Caltevia DTM: its main port and dataset, and the framework's ports towards
// the host (FDT parameters) and the device model (parameters adapter), and the FDT print port.
[assembly: ModuleDefinition(
	typeof(HostPort),
	typeof(DeviceModelPort),
	typeof(PrireLin.Frameworks.FdtParametersAdapter.FdtPrint.OfflinePrintPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
