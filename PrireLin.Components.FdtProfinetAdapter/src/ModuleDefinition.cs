using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Components.FdtProfinetAdapter;

// The FDT Profinet adapter module (the device application server loads it by this assembly's name):
// no main port of its own, the ports that translate between Profinet IO transactions and FDT
// communication documents in both directions, and the FDT translation port.
[assembly: ModuleDefinition(
	typeof(FdtToProfinetPort),
	typeof(ProfinetToFdtPort),
	typeof(FdtTranslationPort))]
