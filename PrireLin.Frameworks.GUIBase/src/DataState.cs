/*
 * Names the per-value data states that IDataStateProvider and IInformationManager report. Each
 * member carries a label attribute and an icon attribute for display.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using PrireLin.Infrastructure.Helper;
    using System.ComponentModel;

    /// <summary>
    /// Every non-zero member is a single distinct bit (1, 2, 4, then 0x10 up to 0x200, with no 8),
    /// yet the enum has no Flags attribute, so ToString on a combined value yields a number rather
    /// than names.
    /// </summary>
    public enum DataState
    {
        [EnumEntryLabel("FdtStrings", "DataState.None", "a1a0ea73-6f98-4ad6-9fb8-0289b8d2cb73", "Not initialized", "Description for the datastate when actually no datastate is avaiable."), EnumEntryImage]
        None = 0,
        /// <summary>
        /// NotModified, NotModifiedDynamic and NotModifiedDataset share the DataState.NotModified
        /// label key and the 'Not Modified' text but differ in icon key; the dataset one reuses the
        /// DataSource.Dataset icon.
        /// </summary>
        [EnumEntryLabel("FdtStrings", "DataState.NotModified", "4dfc29c9-07ca-4562-86d8-ea0bf952f534", "Not Modified", "Description for datastate 'NotModifiedStatic'"), EnumEntryImage("FdtIcons", "DataState.NotModified")]
        NotModified = 1,
        [EnumEntryLabel("FdtStrings", "DataState.NotModified", "0ea6b698-dbeb-4100-ac5a-3ed6c8874f49", "Not Modified", "Description for datastate 'NotModifiedDynamic'"), EnumEntryImage("FdtIcons", "DataState.NotModifiedDynamic")]
        NotModifiedDynamic = 2,
        [EnumEntryLabel("FdtStrings", "DataState.NotModified", "09368379-5285-4eee-b213-52c838f3ba42", "Not Modified", "Description for the datastates 'Frozen', 'Initial' and 'NotModifiedXXX'"), EnumEntryImage("FdtIcons", "DataSource.Dataset")]
        NotModifiedDataset = 4,
        /// <summary>
        /// Pending is shown with the DataState.Insecure icon, the same image key that Insecure
        /// uses.
        /// </summary>
        [EnumEntryLabel("FdtStrings", "DataState.Pending", "48d959da-8791-47a2-88e1-164162d4b009", "Pending", "Description for the FDT datastate 'Pending'"), EnumEntryImage("FdtIcons", "DataState.Insecure")]
        Pending = 0x10,
        [EnumEntryLabel("FdtStrings", "DataState.ValidModified", "02b90beb-6692-46df-8409-073a49fd7334", "Modified", "Description for the FDT datastate 'Modified'"), EnumEntryImage("FdtIcons", "DataState.ValidModified")]
        ValidModified = 0x20,
        [EnumEntryLabel("FdtStrings", "DataState.InvalidModified", "870f4ad4-9b9e-4913-92df-eb34c40f8d97", "Invalid Modified", "Description for the FDT datastate 'Invalid Modified'"), EnumEntryImage("FdtIcons", "DataState.InvalidModified")]
        InvalidModified = 0x40,
        [EnumEntryLabel("FdtStrings", "DataState.Insecure", "9b0e0b59-47f8-41a8-9067-95072b2fe4b6", "Insecure", "Description for the FDT datastate 'Insecure'"), EnumEntryImage("FdtIcons", "DataState.Insecure")]
        Insecure = 0x80,
        // A state the standard controls show with the default image; nothing sets it here
        Intermediate = 0x100,
        // The PnpbDtm online screen (089) checks a command button for it: the command ran successfully.
        CommandExecutionSuccessful = 0x200
    }
}
