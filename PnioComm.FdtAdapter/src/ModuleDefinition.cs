using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PnioComm.FdtAdapter;
using PrireLin.Frameworks.FdtParametersAdapter;

// The FDT adapter module of the PNIO communication DTM: its main port and dataset, the framework's
// ports towards the host (FDT parameters) and the device model (parameters adapter), and the
// topology scan and topology events ports.
[assembly: ModuleDefinition(
	typeof(HostPort),
	typeof(DeviceModelPort),
	typeof(ScanningPort),
	typeof(TopologyEventsServerPort),
	typeof(PrireLin.Frameworks.FdtParametersAdapter.FdtPrint.OfflinePrintPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
