using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FdtParametersAdapter;
using Zenlavex.Components.FdtAdapter;

// The FDT adapter module of the Zenlavex DTM: its main port and dataset, the framework's ports
// towards the host (FDT parameters) and the device model (parameters adapter), the topology events
// port that writes the ADM tags into the child DTM, and the direct execution port of the Adm2
// topology service.
[assembly: ModuleDefinition(
	typeof(HostPort),
	typeof(DeviceModelPort),
	typeof(FdtTopologyAdapterPort),
	typeof(DirectExecutionPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
