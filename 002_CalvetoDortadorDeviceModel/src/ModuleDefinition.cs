using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using Calveto.Dortador.DeviceModel;

// The device model module of the Calveto (Dortador) DTM (the device application server loads it by
// this assembly's name): the main port with its dataset, the offline GUI port (spur plan), the
// address management GUI port, and the ports that hand out the Profinet and Obtanor bridges.
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(PbAddressManagementGuiPort),
	typeof(ProfinetBridgePort),
	typeof(ObtanorBridgePort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
