using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWBaseAddin.TopologyScan.Interfaces;
using PWID.EventArgs;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes.Issues
{
	/// <summary>The node has no issue.</summary>
	public class clsIssueNoIssue : clsIssueBase
	{
		public clsIssueNoIssue(clsTopologyNode node)
			: base(node, enumIssueType.NoIssue, node != null ? node.ExtendedDeviceName : "", "")
		{
		}
	}

	/// <summary>The issues of a node that has more than one.</summary>
	public class clsIssueList : clsIssueBase
	{
		public clsIssueList(clsTopologyNode node)
			: base(node, enumIssueType.List, node.ExtendedDeviceName, "")
		{
		}

		public ReadOnlyCollection<clsIssueBase> Issues => Node.IssueList;
	}

	/// <summary>A scan is running.</summary>
	public class clsIssueScanActive : clsIssueBase
	{
		public clsIssueScanActive(clsScanEngine engine)
			: base(null, enumIssueType.ScanActive, "", "")
		{
			ScanEngine = engine;
		}

		public clsScanEngine ScanEngine { get; private set; }
	}

	/// <summary>The node's DTM has no channel that can scan.</summary>
	public class clsIssueScanNotSupported : clsIssueBase
	{
		public clsIssueScanNotSupported(clsTopologyNode node, string title, string reason)
			: base(node, enumIssueType.ScanNotSupported, title, reason)
		{
		}
	}

	/// <summary>
	/// A found device and the catalogue DTMs that fit it (all, and those with a full match); resolved by the
	/// DTM chosen (SelectedMatch).
	/// </summary>
	public class clsIssueDeviceMatch : clsIssueBase
	{
		public clsIssueDeviceMatch(clsTopologyNode node, enumIssueType issuetype, string title, string reason, clsSemanticIdList semanticidlist, List<clsCatalogueMatch> cataloguematchlist)
			: base(node, issuetype, title, reason)
		{
			SemanticIdList = semanticidlist;
			CatalogueMatchList = cataloguematchlist ?? new List<clsCatalogueMatch>();
			FullCatalogueMatchList = CatalogueMatchList.FindAll(m => m.MatchValue >= 100);
		}

		/// <summary>The identification the scan read from the device.</summary>
		public clsSemanticIdList SemanticIdList { get; private set; }

		public List<clsCatalogueMatch> CatalogueMatchList { get; private set; }

		public List<clsCatalogueMatch> FullCatalogueMatchList { get; private set; }

		public clsCatalogueMatch SelectedMatch { get; set; }
	}

	/// <summary>At the address of a configured device another device was found.</summary>
	public class clsIssueOtherDeviceFound : clsIssueDeviceMatch
	{
		public clsIssueOtherDeviceFound(clsTopologyNode node, string title, string reason, clsSemanticIdList semanticidlist, List<clsCatalogueMatch> cataloguematchlist)
			: base(node, enumIssueType.OtherDeviceFound, title, reason, semanticidlist, cataloguematchlist)
		{
		}

		public IQuaneVelCatalogueNode ConfiguredCatalogueNode => Node.ProjectNode != null ? Node.ProjectNode.CatalogueObject : null;
	}

	/// <summary>
	/// Below the node some devices are configured but not plugged and some plugged but not configured: for
	/// which side the DTMs are made.
	/// </summary>
	public class clsIssueMasterConfiguration : clsIssueBase
	{
		public clsIssueMasterConfiguration(clsTopologyNode node, string title, string reason, enumMasterConfiguration masterconfiguration)
			: base(node, enumIssueType.MasterConfiguration, title, reason)
		{
			MasterConfiguration = masterconfiguration;
		}

		public enumMasterConfiguration MasterConfiguration { get; set; }
	}

	/// <summary>A message the frame showed for a device during the scan.</summary>
	public class clsIssueMessageBox : clsIssueBase
	{
		public clsIssueMessageBox(clsTopologyNode node, QuaneVelEventShowMessageBoxValidArgs args)
			: base(node, enumIssueType.MessageBox, args.Title, args.Message)
		{
			MessageType = args.Typ;
		}

		public PWID.Enumerations.QuaneVelEnumMessageTypes MessageType { get; private set; }
	}
}
