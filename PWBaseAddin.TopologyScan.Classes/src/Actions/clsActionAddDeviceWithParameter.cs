using PWBaseAddin.BaseClasses;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes.Actions
{
	/// <summary>
	/// Adds the DTM of a catalogue node for a device the scan found, below the parent project node (its channel), and gives it
	/// the address and tag the scan read; NewDevice is the added node (also the topology node's project node).
	/// </summary>
	public class clsActionAddDeviceWithParameter : clsBaseAction
	{
		public readonly clsTopologyNode TopologyNode;
		public readonly IQuaneVelProjectNode ParentNode;
		public readonly IQuaneVelCatalogueNode CatalogueNode;
		public readonly clsSemanticIdList SemanticIdList;
		private readonly bool m_TriggerSetDeviceAddress;
		private readonly bool m_Verbose;
		private IQuaneVelProjectNode m_NewDevice;

		public clsActionAddDeviceWithParameter(clsPWBaseAddin addin, clsTopologyNode topologynode, IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, clsSemanticIdList semanticidlist, bool triggersetdeviceaddress, bool verbose)
			: base(addin)
		{
			TopologyNode = topologynode;
			ParentNode = parent;
			CatalogueNode = cataloguenode;
			SemanticIdList = semanticidlist;
			m_TriggerSetDeviceAddress = triggersetdeviceaddress;
			m_Verbose = verbose;
		}

		public IQuaneVelProjectNode NewDevice => m_NewDevice;

		protected override bool DoAction()
		{
			IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
			IQuaneVelProjectNode parent = clsActionScanHelper.GetChannel(TopologyNode, ParentNode, CatalogueNode);
			string id = project.EndAddProjectNodeFromCatalogue(project.BeginAddProjectNodeFromCatalogue("", parent != null ? parent.Id : "", CatalogueNode.Id, m_TriggerSetDeviceAddress, m_Verbose, null, null));
			if (string.IsNullOrEmpty(id))
			{
				return false;
			}
			m_NewDevice = project.GetProjectNode(id);
			clsActionScanHelper.SetScanData(parent, m_NewDevice, SemanticIdList);
			return m_NewDevice != null;
		}
	}
}
