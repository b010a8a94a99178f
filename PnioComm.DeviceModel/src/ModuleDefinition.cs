using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PnioComm.DeviceModel;

// The device model module of the PNIO communication DTM (the device application server loads it by
// this assembly's name): the offline-only main port with its dataset, the offline GUI and print
// ports, and the port that passes the children's transactions on to the parent communication.
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OfflinePrintPort),
	typeof(PnioCommTransformerPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
