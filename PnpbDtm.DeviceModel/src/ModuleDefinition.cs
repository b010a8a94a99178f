using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PnpbDtm.DeviceModel;

// The device model module of the PnpbDtm DTM (the device application server loads it by this
// assembly's name): the Profinet main port with its offline dataset, the offline, online and topology
// GUI ports, the device command port and the port that takes the PA children's transactions through
// the gateway (Obtanor bridge), and 065's ParametersPort: the FDT adapter's parameters written straight into
// the dataset, whatever a session's writability; 065's MergingPassthroughCommPort: the FDT adapter's segment scan through
// the device model's one client of 064.
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OnlineGuiPort),
	typeof(TopologyGuiPort),
	typeof(CommandsPort),
	typeof(ObtanorBridgePort),
	typeof(PrireLin.Frameworks.BaseModules.ParametersPort),
	typeof(PrireLin.Frameworks.BaseModules.MergingPassthroughCommPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
