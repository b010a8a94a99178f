using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using Caltevia.DeviceModel;

// The device model module of the Caltevia DTM (the device application server loads it by this assembly's
// name): the Obtanor main port with its offline dataset, the offline, online and firmware update GUI ports,
// the print port, and the upload and download ports.
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OnlineGuiPort),
	typeof(FirmwareUpdateGuiPort),
	typeof(OfflinePrintPort),
	typeof(UploadPort),
	typeof(DownloadPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
