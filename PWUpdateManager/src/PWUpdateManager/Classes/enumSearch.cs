using System.ComponentModel;
using PWID.Interfaces;

// ReSharper disable once CheckNamespace
namespace PWUpdateManager.Classes
{
    /// <summary>
    /// Negative value marks the step before a download or install begins.
    /// </summary>
    public enum enumDownloadState
    {
        /// <summary>
        /// Prepare action. (Download or Install)
        /// </summary>
        ID_PREPARE_ACTION = -1,

        /// <summary>
        /// Not downloaded.
        /// </summary>
        ID_NOT_DOWNLOADED = 0,

        /// <summary>
        /// Downloading ...
        /// </summary>
        ID_DOWNLOADING = 1,

        /// <summary>
        /// Downloading pausiert
        /// </summary>
        ID_PAUSED = 2,

        /// <summary>
        /// Available to install.
        /// </summary>
        ID_AVAILABLE = 3
    }

    /// <summary>
    /// Member names must match the grid column names. Description is the fallback header and the
    /// label in the search summary.
    /// </summary>
    public enum enumUpdateColumn
    {
        /// <summary>
        /// Component
        /// </summary>
        [Description("Component")]
        ColumnComponent,
        /// <summary>
        /// Vendor
        /// </summary>
        [Description("Vendor")]
        ColumnVendor,
        /// <summary>
        /// Product
        /// </summary>
        [Description("Product")]
        ColumnProduct,
        /// <summary>
        /// Description
        /// </summary>
        [Description("Description")]
        ColumnDescription,
        /// <summary>
        /// Version
        /// </summary>
        [Description("Version")]
        ColumnVersion,
        /// <summary>
        /// Installed version
        /// </summary>
        [Description("Installed version")]
        ColumnInstalledVersion,                
        /// <summary>
        /// State
        /// </summary>
        [Description("State")]
        ColumnState        
    }
}
