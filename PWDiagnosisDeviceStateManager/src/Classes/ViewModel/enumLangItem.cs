/*
 * Declares interface texts and column keys as enum members, each carrying its English text in a
 * Description attribute. Texts containing %s1, %s2 or %s3 are templates whose markers are replaced
 * by the caller. enumNodeColumn repeats the texts of the Column* items of enumLangItem, one member
 * per column.
 */
using System.ComponentModel;

namespace PWDiagnosisDeviceStateManager.Classes.ViewModel
{
    internal enum enumLangItem
    {
        /// <summary>
        /// %s1 marks where the state text is inserted.
        /// </summary>
        [Description("One or more devices are in state '%s1'")]
        SummaryState,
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
        [Description("No nodes available.")]
        SearchNothingFound,
        [Description("%s1 nodes available.")]
        SearchItemsFound,
        [Description("searchtext <%s1>")]
        SearchText,
        /// <summary>
        /// Three markers filled in order; for example %s1=3, %s2=10 and %s3=&lt;pump&gt; give "3
        /// from 10 available nodes for search criteria &lt;pump&gt; found."
        /// </summary>
        [Description("%s1 from %s2 available nodes for search criteria %s3 found.")]
        SearchSummary,
        [Description("Selected")]
        ScanSelected,
        [Description("Not selected")]
        ScanNotSelected,
        [Description("Select in projectview")]
        SelectInProjectView,
        [Description("Visible")]
        ColumnVisible,
        [Description("Device tag")]
        ColumnDevice,
        [Description("Timestamp")]
        ColumnTimeStamp,
        [Description("Protocol")]
        ColumnProtocol,
        [Description("Namur state")]
        ColumnNamurState,
        [Description("Devicetype")]
        ColumnDevicetype,
        [Description("Address")]
        ColumnAddress,
        [Description("No device selected. Please select at least one device!")]
        MessageBoxTextNoDeviceSelected,
        [Description("Error")]
        MessageBoxTitleNoDeviceSelected
    }
    /// <summary>
    /// Same order and texts as the ColumnVisible to ColumnAddress run in enumLangItem.
    /// </summary>
    internal enum enumNodeColumn
    {
        [Description("Visible")]
        Visible,
        [Description("Device tag")]
        Device,
        [Description("Timestamp")]
        TimeStamp,
        [Description("Protocol")]
        Protocol,
        [Description("Namur state")]
        NamurState,
        [Description("Devicetype")]
        Devicetype,
        [Description("Address")]
        Address
    }
}
