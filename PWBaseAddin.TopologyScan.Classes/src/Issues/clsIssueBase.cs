using PWBaseAddin.BaseClasses;

namespace PWBaseAddin.TopologyScan.Classes.Issues
{
	/// <summary>An issue of a topology node that the scan raised: its kind, title, reason and whether it is resolved.</summary>
	public class clsIssueBase : clsPWBaseClass
	{
		public clsIssueBase(clsTopologyNode node, enumIssueType issuetype, string title, string reason)
		{
			Node = node;
			IssueType = issuetype;
			Title = title ?? "";
			Reason = reason ?? "";
		}

		public clsTopologyNode Node { get; private set; }

		public enumIssueType IssueType { get; private set; }

		public string Title { get; protected set; }

		public string Reason { get; protected set; }

		public enumIssueState State { get; set; }
	}
}
