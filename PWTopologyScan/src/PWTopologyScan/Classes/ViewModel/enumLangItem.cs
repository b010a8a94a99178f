/*
 * Lists the translatable UI texts, each member carrying its English default text in a Description
 * attribute. The members fall into groups: scan summaries, message boxes, column popup entries,
 * column headers, node popup entries, search results, scan selection, node states and state
 * messages. Markers %s1, %s2 and %s3 mark where values go, numbered in the order they appear in
 * the sentence.
 */
namespace PWTopologyScan.Classes.ViewModel
{
	using System.ComponentModel;

	/// <summary>
	/// Language texts (translatable strings).
	/// </summary>
	internal enum enumLangItem
	{
		[Description("Scan not started.")]
		SummaryInitial,

		/// <summary>
		/// Takes three values in order: devices scanned, devices scanned with errors and devices
		/// added. The finished text below takes the same three.
		/// </summary>
		[Description("Scan active (%s1 device(s) scanned, %s2 device(s) scanned with errors, %s3 device(s) added).")]
		SummaryScanActive,

		[Description("Scan finished (%s1 device(s) scanned, %s2 device(s) scanned with errors, %s3 device(s) added).")]
		SummaryScanFinished,

		[Description("%s1 node(s) selected for scan")]
		SummarySelectedForScan,

		[Description("No device selected. Please select at least one device!")]
		MessageBoxTextNoDeviceSelected,

		[Description("Error")]
		MessageBoxTitleNoDeviceSelected,

		[Description("Scan avtive (%s1)")]
		MsgScanActive,

		[Description("Reset filter")]
		ColumnPopupResetFilter,

		[Description("Ascending")]
		ColumnPopupAscending,

		[Description("Descending")]
		ColumnPopupDescending,

		[Description("Set search filter")]
		ColumnPopupSetSearchFilter,

		[Description("Select all")]
		ColumnPopupSelectAll,

		[Description("Unselect all")]
		ColumnPopupUnselectAll,

		[Description("Project view (no sort, no filter)")]
		ColumnPopupProjectViewNoSort,

		/// <summary>
		/// These header texts repeat the Description strings of the enumNodeColumn members, so
		/// Visible appears as Checked.
		/// </summary>
		[Description("Checked")]
		ColumnVisible,

		[Description("Device tag")]
		ColumnDevice,

		[Description("State")]
		ColumnState,

		[Description("Address")]
		ColumnAddress,

		[Description("Devicetype")]
		ColumnDevicetype,

		[Description("Message")]
		ColumnMessage,

		[Description("Select device")]
		NodeColumnPopupSelectDevice,

		/// <summary>
		/// %s1 sits between angle brackets, so the inserted name shows as &lt;name&gt; in the menu
		/// entry.
		/// </summary>
		[Description("Exchange device with <%s1>")]
		NodeColumnPopupExchangeDeviceWith,

		[Description("Exchange device")]
		NodeColumnPopupExchangeDevice,

		[Description("Remove device")]
		NodeColumnPopupRemoveDevice,

		[Description("Remove children")]
		NodeColumnPopupRemoveChildren,

		[Description("No nodes available.")]
		SearchNothingFound,

		[Description("%s1 nodes available.")]
		SearchItemsFound,

		[Description(@"searchtext <%s1>")]
		SearchText,

		/// <summary>
		/// %s1 is the number of nodes found, %s2 the total of available nodes and %s3 the search
		/// criteria, for example "3 from 40 available nodes for search criteria x found."
		/// </summary>
		[Description("%s1 from %s2 available nodes for search criteria %s3 found.")]
		SearchSummary,

		//Other stuff
		[Description("Selected")]
		ScanSelected,

		[Description("Not selected")]
		ScanNotSelected,

		[Description("Not scannable")]
		ScanNotScannable,

		[Description("Scannable")]
		ScanScannable,

		/// <summary>
		/// The texts from "not scanned" through "other found" repeat the Description strings of the
		/// enumNodeState members in the same order.
		/// </summary>
		[Description("not scanned")]
		NodeStateNotScanned,

		[Description("scan active")]
		NodeStateScanActive,

		[Description("scanned")]
		NodeStateScanned,

		[Description("scanned with errors")]
		NodeStateIssue,

		[Description("verified")]
		NodeStateVerified,

		[Description("not verified")]
		NodeStateNotVerified,

		[Description("added")]
		NodeStateAdded,

		[Description("not found")]
		NodeStateNotFound,

		[Description("new found")]
		NodeStateNewFound,

		[Description("other found")]
		NodeStateOtherFound,

		[Description("Scan active.")]
		StateMsgScanActive,

		[Description("No valid device found in device catalogue.")]
		StateMsgNoValidDeviceFound,

		[Description("More than one valid device found.")]
		StateMsgMoreThanOneDeviceFound,

		[Description("Error occured.")]
		StateMsgErrorOccured,

		[Description("No matching device found.")]
		StateMsgNoMatchingDeviceFound,

		[Description("It was not possible to verify the device (Check connection, or address setting).")]
		StateMsgVerifyNotPossible,

		/// <summary>
		/// %s1 takes the parent node's name, shown between angle brackets.
		/// </summary>
		[Description("It is not possible to scan this nod, because scan of parent <%s1> failed.")]
		StateMsgScanNodeNotPossibleParentState,
	}
}
