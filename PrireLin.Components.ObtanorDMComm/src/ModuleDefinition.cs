using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Components.ObtanorDMComm;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService;

// The Obtanor device-model communication module (the device application server loads it by this assembly's
// name): its main port with the Obtanor master server, the device model's communication port and the debug
// support port of the communication framework.
[assembly: ModuleDefinition(
	typeof(DeviceModelCommunicationServerPort),
	typeof(DebugSupportPort),
	StaticMainPort = typeof(StaticMainPort))]
