namespace PWTopologyScan.Controls.Issues
{
	using System;

	/// <summary>
	/// Delegate called if user click on OK or outside the UI.
	/// </summary>
	public delegate void DelegateOnIssueUIClosed(object source);
}
