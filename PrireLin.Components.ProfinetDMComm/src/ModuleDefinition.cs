using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Components.ProfinetDMComm;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService;

// The Profinet device-model communication module (the device application server loads it by this assembly's
// name): its main port with the Profinet master server, the device model's communication port and the debug
// support port of the communication framework.
[assembly: ModuleDefinition(
	typeof(DeviceModelCommunicationServerPort),
	typeof(DebugSupportPort),
	StaticMainPort = typeof(StaticMainPort))]
