/*
 * Lists the catalogue's translatable texts and its grid columns, each member carrying its default
 * English text in a Description attribute. Texts holding %s1, %s2 or %s3 are templates with
 * numbered placeholders, matching the params string arrays that ICatalogueItemUI.GetString and
 * MessageBox take together with a text.
 */
using System.ComponentModel;

namespace IxmeLix.WPF.Interfaces
{
  /// <summary>
  /// Translatable texts of the catalogue
  /// </summary>
  public enum enumCatalogueItemText
  {
    /// <summary>
    /// NotDefined is 0, the default of an unset field of this type, and has no Description.
    /// </summary>
    NotDefined = 0,
    /// <summary>
    /// Relative time texts come in pairs, a fixed singular text and a %s1 template; for example
    /// TimeMinutesAgo with %s1 filled by 5 reads 5 minutes ago.
    /// </summary>
    [Description("one second ago")]
    TimeOneSecondAgo = 1,
    [Description("%s1 seconds ago")]
    TimeSecondsAgo = 2,
    [Description("one minute ago")]
    TimeOneMinuteAgo = 3,
    [Description("%s1 minutes ago")]
    TimeMinutesAgo = 4,
    [Description("one hour ago")]
    TimeOneHourAgo = 5,
    [Description("%s1 hours ago")]
    TimeHoursAgo = 6,
    [Description("yesterday")]
    TimeYesterday = 7,
    [Description("%s1 days ago")]
    TimeDaysAgo = 8,
    [Description("one month ago")]
    TimeOneMonthAgo = 9,
    [Description("%s1 months ago")]
    TimeMonthsAgo = 10,
    [Description("one year ago")]
    TimeOneYearAgo = 11,
    [Description("%s1 years ago")]
    TimeYearsAgo = 12,
    /// <summary>
    /// These four texts repeat the Description texts of enumCatalogueNodeInstallState member by
    /// member, in the same order.
    /// </summary>
    [Description("installed")]
    CatalogueNodeInstallStateInstalled = 13,
    [Description("not installed")]
    CatalogueNodeInstallStateNotInstalled = 14,
    [Description("in cloud")]
    CatalogueNodeInstallStateInCloud = 15,
    [Description("installed update available")]
    CatalogueNodeInstallStateInstalledUpdateAvailable = 16,
    [Description("Info")]
    CatalogueNodeActionInfo = 17,
    [Description("Install")]
    CatalogueNodeActionInstall = 18,
    [Description("Install update")]
    CatalogueNodeActionInstallUpdate = 19,
    [Description("Gateway")]
    DtmTypeGateway = 20,
    [Description("Communication")]
    DtmTypeCommunication = 21,
    [Description("Device")]
    DtmTypeDevice = 22,
    [Description("Install package %s1?")]
    MsgInstallPackage = 23,
    [Description("Update package %s1?")]
    MsgUpdatePackage = 24,
    [Description("Reset filter")]
    ColumnPopupResetFilter = 25,
    [Description("Ascending")]
    ColumnPopupAscending = 26,
    [Description("Descending")]
    ColumnPopupDescending = 27,
    [Description("Set search filter")]
    ColumnPopupSetSearchFilter = 28,
    [Description("Select all")]
    ColumnPopupSelectAll = 29,
    [Description("Unselect all")]
    ColumnPopupUnselectAll = 30,
    /// <summary>
    /// The Cataloguecol texts mirror enumCatalogueNodeColumn in the same order and with the same
    /// Description texts, offset by 31; for example colVendor at 2 matches CataloguecolVendor at
    /// 33.
    /// </summary>
    [Description("Visible")]
    CataloguecolVisible = 31,
    [Description("Protocol")]
    CataloguecolProtocol = 32,
    [Description("Vendor")]
    CataloguecolVendor = 33,
    [Description("Group")]
    CataloguecolGroup = 34,
    [Description("Last used")]
    CataloguecolChanged = 35,
    [Description("Device version")]
    CataloguecolDeviceVersion = 36,
    [Description("FDT version")]
    CataloguecolFDTVersion = 37,
    [Description("DTM version")]
    CataloguecolDTMVersion = 38,
    [Description("Device")]
    CataloguecolDevice = 39,
    [Description("Type")]
    CataloguecolType = 40,
    [Description("State")]
    CataloguecolInstallState = 41,
    [Description("Selected")]
    Selected = 42,
    [Description("Not selected")]
    NotSelected = 43,
    [Description("%s1 DTMs available.")]
    SearchItemsFound = 44,
    [Description("No DTMs available.")]
    SearchNothingFound = 45,
    /// <summary>
    /// SearchSummary takes three fill values in order; with 3, 40 and a device name it reads 3 from
    /// 40 compatible DTMs for that device available.
    /// </summary>
    [Description("%s1 from %s2 compatible DTMs for %s3 available.")]
    SearchSummary = 46,
    [Description("searchtext <%s1>")]
    SearchText = 47,
  }

  /// <summary>
  /// Columns of the catalogue grid
  /// </summary>
  public enum enumCatalogueNodeColumn
  {
    /// <summary>
    /// Numbered from 0 to 10 without gaps; members serve as keys of the column filter dictionaries
    /// in clsFilterSettings.
    /// </summary>
    [Description("Visible")]
    colVisible = 0,
    [Description("Protocol")]
    colProtocol = 1,
    [Description("Vendor")]
    colVendor = 2,
    [Description("Group")]
    colGroup = 3,
    [Description("Last used")]
    colChanged = 4,
    [Description("Device version")]
    colDeviceVersion = 5,
    [Description("FDT version")]
    colFDTVersion = 6,
    [Description("DTM version")]
    colDTMVersion = 7,
    [Description("Device")]
    colDevice = 8,
    [Description("Type")]
    colType = 9,
    [Description("State")]
    colInstallState = 10,
  }
}
