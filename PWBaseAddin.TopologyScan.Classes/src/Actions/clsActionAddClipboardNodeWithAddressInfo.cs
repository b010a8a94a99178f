using PWBaseAddin.BaseClasses;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes.Actions
{
	/// <summary>
	/// Adds a clipboard copy of a device below the parent project node and, when a scan found the device, gives
	/// it the address and tag the scan read; NewDevice is the added node.
	/// </summary>
	public class clsActionAddClipboardNodeWithAddressInfo : clsBaseAction
	{
		public readonly clsTopologyNode TopologyNode;
		public readonly IQuaneVelProjectNode ParentNode;
		public readonly IQuaneVelClipboardNode ClipboardNode;
		public readonly clsSemanticIdList SemanticIdList;
		private readonly bool m_Verbose;
		private IQuaneVelProjectNode m_NewDevice;

		public clsActionAddClipboardNodeWithAddressInfo(clsPWBaseAddin addin, clsTopologyNode topologynode, IQuaneVelProjectNode parent, IQuaneVelClipboardNode clipboardnode, clsSemanticIdList semanticidlist, bool verbose)
			: base(addin)
		{
			TopologyNode = topologynode;
			ParentNode = parent;
			ClipboardNode = clipboardnode;
			SemanticIdList = semanticidlist;
			m_Verbose = verbose;
		}

		public IQuaneVelProjectNode NewDevice => m_NewDevice;

		protected override bool DoAction()
		{
			IQuaneVelProject project = Addin.UIKernel.QuaneVelKernel.Project;
			string id = project.EndAddProjectNodeFromClipboard(project.BeginAddProjectNodeFromClipboard("", ParentNode != null ? ParentNode.Id : "", ClipboardNode.Id, null, null));
			if (string.IsNullOrEmpty(id))
			{
				return false;
			}
			m_NewDevice = project.GetProjectNode(id);
			clsActionScanHelper.SetScanData(ParentNode, m_NewDevice, SemanticIdList);
			return m_NewDevice != null;
		}
	}
}
