using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PnpbDtm.FdtAdapter;
using PrireLin.Frameworks.FdtParametersAdapter;

// The FDT adapter module of the PnpbDtm DTM: its main port and dataset, the framework's ports towards
// the host (FDT parameters) and the device model (parameters adapter), and the PA segments' scanning
// and topology events ports.
[assembly: ModuleDefinition(
	typeof(HostPort),
	typeof(DeviceModelPort),
	typeof(ScanningPort),
	typeof(TopologyEventsServerPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(PnpbDataset))]
