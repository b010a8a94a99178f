namespace PWTopologyScan.Controls
{
	using PWBaseAddin.TopologyScan.Classes;
	using System;

	/// <summary>
	/// Delegate to pass topology node.
	/// </summary>
	public delegate void DelegateOnNodeSelected(object source, clsTopologyNode node);
}
