/*
 * Numbers the node-list columns from 0, with Visible first; each Description holds the English
 * header text.
 */
namespace PWTopologyScan.Classes.ViewModel
{
	using System.ComponentModel;

	/// <summary>
	/// Columns of UI topology-node list.
	/// </summary>
	internal enum enumNodeColumn
	{
		[Description("Checked")]
		Visible=0,

		[Description("Device tag")]
		Device,

		[Description("State")]
		State,

		[Description("Address")]
		Address,

		[Description("Devicetype")]
		Devicetype,

		[Description("Message")]
		Message,
	}
}
