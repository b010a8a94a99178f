/*
 * Says where a control's values come from (dataset, device or both) as bit flags, read through
 * IManagedDataControl.DataSource.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using PrireLin.Infrastructure.Helper;
    using System;

    /// <summary>
    /// Flags lets values combine: Dataset | Device gives 3, which is DatasetAndDevice, and
    /// HasFlag(Device) is true for it.
    /// </summary>
    [Flags]
    public enum DataSource
    {
        [EnumEntryLabel("FdtStrings", "DataSource.None", "c0f67ac9-0057-49be-a32c-0e5dd4594d78", "Not initialized", " "), EnumEntryImage]
        None = 0,
        [EnumEntryLabel("FdtStrings", "DataSource.Dataset", "e1a5623b-a385-458a-b093-2c058dd2418d", "Dataset", " "), EnumEntryImage("FdtIcons", "DataSource.Dataset")]
        Dataset = 1,
        [EnumEntryLabel("FdtStrings", "DataSource.Device", "5270181b-219e-48ff-97ed-4804e15610a7", "Device", " "), EnumEntryImage("FdtIcons", "DataSource.Device")]
        Device = 2,
        [EnumEntryLabel("FdtStrings", "DataSource.DatasetAndDevice", "f2a157a2-3ece-4d9f-a54c-6bb82e353482", "Dataset and Device", " "), EnumEntryImage("FdtIcons", "DataSource.DatasetAndDevice")]
        DatasetAndDevice = 3
    }
}
