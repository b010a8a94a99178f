using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using Zenlavex.Components.DeviceModel;

// The device model module of the Zenlavex DTM (the device application server loads it by this
// assembly's name): the Obtanor main port with its offline dataset, the offline, online and firmware
// download GUI ports, the print port, and the upload, download and device command ports.
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OnlineGuiPort),
	typeof(FirmwareDownloadGuiPort),
	typeof(OfflinePrintPort),
	typeof(UploadPort),
	typeof(DownloadPort),
	typeof(CommandsPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
