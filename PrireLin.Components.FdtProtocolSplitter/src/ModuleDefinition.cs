using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Components.FdtProtocolSplitter;

// The FDT protocol splitter module (the device application server loads it by this assembly's name):
// the main port holds the merged dummy parent connection that the merger ports share; the child ports
// route translation and transaction requests to the protocol named by the "Namespace.<ns>" config keys.
[assembly: ModuleDefinition(
	typeof(ChildTranslationPort),
	typeof(ChildCommunicationPort),
	typeof(ObtanorDummyParentCommunicationMergerPort),
	typeof(ProfinetDummyParentCommunicationMergerPort),
	StaticMainPort = typeof(FdtProtocolSplitterMainPort))]
