using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteraction;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

// The host module of every device application (the module its configuration marks as the host
// module, named after this assembly): the business object's main port with its data set, and the
// ports through which the managers offer their services to the other modules.
[assembly: ModuleDefinition(
	typeof(DataSynchronizationPort),
	typeof(FunctionExecutionPort),
	typeof(MessagingPort),
	typeof(ProgressInformationPort),
	typeof(TopologyManagementPort),
	typeof(ParentCommunicationPort),
	typeof(HostInformationPort),
	StaticMainPort = typeof(DTMBusinessObjectMainPort),
	Dataset = typeof(DTMBusinessObjectDataset))]
