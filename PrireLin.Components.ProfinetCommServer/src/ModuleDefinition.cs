using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Components.ProfinetCommServer;

// The Profinet communication server module (the device application server loads it by this assembly's
// name): its one port offers the transaction management of the Profinet connections.
[assembly: ModuleDefinition(typeof(ProfinetCommunicationServerPort))]
