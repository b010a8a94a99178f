using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PnpbDtm.DeviceModel;

// The device model module of the PnpbDtm DTM (the device application server loads it by this
// assembly's name): the Profinet main port with its offline dataset, the offline, online and topology
// GUI ports, the device command port and the port that takes the PA children's transactions through
// the gateway (Obtanor bridge).
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OnlineGuiPort),
	typeof(TopologyGuiPort),
	typeof(CommandsPort),
	typeof(ObtanorBridgePort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
