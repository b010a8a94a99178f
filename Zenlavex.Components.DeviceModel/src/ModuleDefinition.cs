using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.BaseModules;
using Zenlavex.Components.DeviceModel;

// The device model module of the Zenlavex DTM (the device application server loads it by this
// assembly's name): the Obtanor main port with its offline dataset, the offline, online and firmware
// download GUI ports, the print port, the upload, download and device command ports, and the FDT
// adapter's port on the offline dataset (065's ParametersPort: the frame's parameters written straight
// into the dataset, whatever a session's writability).
[assembly: ModuleDefinition(
	typeof(OfflineGuiPort),
	typeof(OnlineGuiPort),
	typeof(FirmwareDownloadGuiPort),
	typeof(OfflinePrintPort),
	typeof(UploadPort),
	typeof(DownloadPort),
	typeof(CommandsPort),
	typeof(ParametersPort),
	StaticMainPort = typeof(StaticMainPort),
	Dataset = typeof(Dataset))]
