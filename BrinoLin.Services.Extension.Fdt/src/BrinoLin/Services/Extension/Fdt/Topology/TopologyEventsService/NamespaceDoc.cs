namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService
{
	/// <remarks>
	/// The package <b>CoDIA.Services.Extension.Fdt.Topology.TopologyEventsService</b> 
	/// defines the service interface for the Topology service of the FDT Services Extension, 
	/// version 2.2.1. It includes the service client declaration (ITopologyEventsClient) 
	/// and the service server definition (ITopologyEventsServer). Furthermore, all data 
	/// structures used in these interfaces are defined here.
	/// </remarks>
	public class NamespaceDoc
	{
	}
}
