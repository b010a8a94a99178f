using PWBaseAddin.TopologyScan.Classes.Issues;

namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>An issue to show (null: show the selected node's issues).</summary>
	public delegate void DelegateOnDoIssue(object source, clsIssueBase issue);

	public delegate void DelegateOnScanStarted(object source);

	public delegate void DelegateOnScanFinished(object source);

	/// <summary>A topology node was added, removed, changed or started scanning.</summary>
	public delegate void DelegateOnNodeAction(object source, clsTopologyNode node);

	/// <summary>A property of the topology node (the source) changed.</summary>
	public delegate void DelegateOnTopologyNodePropertyChange(object source);

	/// <summary>Scan progress of a node in percent, with a message.</summary>
	public delegate void DelegateScanProgress(object source, clsTopologyNode node, int progress, string msg);
}
