using PWBaseAddin.BaseClasses;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes.Actions
{
	/// <summary>
	/// Puts the DTM of a chosen catalogue match in the place of a topology node's device: a configured device is
	/// exchanged in the project (IQuaneVelProject.ExchangeProjectNode), a found device without DTM gets one below
	/// the channel whose scan found it; the new node takes the address and tag the scan read and becomes the
	/// topology node's project node.
	/// </summary>
	public class clsActionExchangeNodeWithScanResult : clsBaseAction
	{
		public readonly clsTopologyNode TopologyNode;
		public readonly clsCatalogueMatch CatalogueMatch;
		public readonly clsSemanticIdList SemanticIdList;
		private IQuaneVelProjectNode m_NewDevice;

		public clsActionExchangeNodeWithScanResult(clsPWBaseAddin addin, clsTopologyNode topologynode, clsCatalogueMatch match, clsSemanticIdList semanticidlist)
			: base(addin)
		{
			TopologyNode = topologynode;
			CatalogueMatch = match;
			SemanticIdList = semanticidlist;
		}

		public IQuaneVelProjectNode NewDevice => m_NewDevice;

		protected override bool DoAction()
		{
			IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
			IQuaneVelProjectNode parent = clsActionScanHelper.GetChannel(TopologyNode, TopologyNode.ParentDevice != null ? TopologyNode.ParentDevice.ProjectNode : null, CatalogueMatch.CatalogueNode);
			string id;
			if (TopologyNode.ProjectNode != null)
			{
				id = project.EndExchangeProjectNode(project.BeginExchangeProjectNode("", TopologyNode.ProjectNode.Id, CatalogueMatch.CatalogueNode.Id, null, null));
			}
			else
			{
				id = project.EndAddProjectNodeFromCatalogue(project.BeginAddProjectNodeFromCatalogue("", parent != null ? parent.Id : "", CatalogueMatch.CatalogueNode.Id, false, false, null, null));
			}
			if (string.IsNullOrEmpty(id))
			{
				return false;
			}
			m_NewDevice = project.GetProjectNode(id);
			if (m_NewDevice == null)
			{
				return false;
			}
			clsActionScanHelper.SetScanData(parent, m_NewDevice, SemanticIdList);
			TopologyNode.ProjectNode = m_NewDevice;
			TopologyNode.NodeType = enumTopologyNodeType.Device;
			return true;
		}
	}
}
