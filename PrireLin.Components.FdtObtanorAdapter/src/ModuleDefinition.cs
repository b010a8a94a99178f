using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Components.FdtObtanorAdapter;

// The FDT Obtanor adapter module (the device application server loads it by this assembly's name):
// no main port of its own, the ports that translate between Obtanor DPV1 transactions and FDT
// communication documents in both directions, and the FDT translation port.
[assembly: ModuleDefinition(
	typeof(FdtToObtanorPort),
	typeof(ObtanorToFdtPort),
	typeof(FdtTranslationPort))]
