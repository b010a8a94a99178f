namespace PrireLin.Frameworks.GUIBase
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Picks which data source a session works against; the labels reuse the DataSource.Device and
    /// DataSource.Dataset resource keys, so wording changes there show here too.
    /// </summary>
    public enum ApplicationType
    {
        [EnumEntryLabel("FdtStrings", "DataSource.Device", "2dac05ad-42d6-47a6-8e3b-12adf9fa21b5", "Device", " "), EnumEntryImage("FdtIcons", "DataSource.Device")]
        OnlineApplication,
        [EnumEntryLabel("FdtStrings", "DataSource.Dataset", "a37054e2-61d9-406a-9ad4-956f23a8190e", "Dataset", " "), EnumEntryImage("FdtIcons", "DataSource.Dataset")]
        OfflineApplication,
        /// <summary>
        /// Synchronized reuses the plain Device icon rather than the DatasetAndDevice one.
        /// </summary>
        [EnumEntryLabel("FdtStrings", "DataSource.DatasetAndDevice", "2214b37d-9241-49d2-8827-4fef598f316f", "Dataset and Device", " "), EnumEntryImage("FdtIcons", "DataSource.Device")]
        SynchronizedApplication,
        // Application types that the parameter state and the wizard check for and that no GUI here sets
        FDTGroup,
        Client
    }
}
