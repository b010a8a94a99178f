using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using RalveZo.DeviceModel;

// The device model module of the RalveZo DTM (the device application server loads it by this assembly's
// name): the Obtanor main port with its offline dataset, the offline, online and firmware update GUI ports,
// the print port, the upload and download ports, and the FDT adapter's port on the offline dataset (065's
// ParametersPort: the frame's parameters written straight into the dataset, whatever a session's writability).
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OnlineGuiPort),
	typeof(FirmwareUpdateGuiPort),
	typeof(OfflinePrintPort),
	typeof(UploadPort),
	typeof(DownloadPort),
	typeof(PrireLin.Frameworks.BaseModules.ParametersPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
