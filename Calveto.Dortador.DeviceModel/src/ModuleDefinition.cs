using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using Calveto.Dortador.DeviceModel;
using PrireLin.Frameworks.BaseModules;

// The device model module of the Calveto (Dortador) DTM (the device application server loads it by
// this assembly's name): the main port with its dataset, the offline GUI port (spur plan), the
// address management GUI port, the ports that hand out the Profinet and Obtanor bridges, and the FDT adapter's port on
// the offline dataset (065's ParametersPort: the frame's parameters written straight into the dataset); 065's
// MergingPassthroughCommPort: the FDT adapter's spur scan through the device model's one client of 064.
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(PbAddressManagementGuiPort),
	typeof(ProfinetBridgePort),
	typeof(ObtanorBridgePort),
	typeof(ParametersPort),
	typeof(MergingPassthroughCommPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
