/*
 * Lists the connection states that IInformationManager reports through ConnectionState and
 * ConnectionStateChanged. Each member carries a label attribute with display text and an icon
 * attribute.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using PrireLin.Infrastructure.Helper;
    using System.ComponentModel;

    /// <summary>
    /// Members take implicit values 0 to 6 in declaration order, so reordering them changes the
    /// stored numbers; Uninitialized, at 0, is what an unset field holds.
    /// </summary>
    public enum ConnectionState
    {
        [EnumEntryLabel("FdtStrings", "ConnectionState.NoConnection", "dfb32c49-a9ee-4388-9c2d-2dab2b646359", "No Connection", "Description for FDT connection state 'NoConnection'"), EnumEntryImage("FdtIcons", "ConnectionState.NoConnection")]
        Uninitialized,
        [EnumEntryLabel("FdtStrings", "ConnectionState.Connecting", "9d0b7bf5-9fb1-4403-b593-44efce10ef63", "Connecting...", "Description for FDT connection state 'Connecting...'"), EnumEntryImage("FdtIcons", "ConnectionState.Connecting")]
        Connecting,
        [EnumEntryLabel("FdtStrings", "ConnectionState.Connected", "d0150c3e-1cb0-4a45-9369-d98d34c9a583", "Connected", "Description for FDT connection state 'Connected'"), EnumEntryImage("FdtIcons", "ConnectionState.Connected")]
        Connected,
        [EnumEntryLabel("FdtStrings", "ConnectionState.Disconnecting", "eb616936-69f8-4313-a1e7-49ea4f46bf35", "Disconnecting...", "Description for FDT connection state 'Disconnecting'"), EnumEntryImage("FdtIcons", "ConnectionState.Disconnecting")]
        Disconnecting,
        /// <summary>
        /// Shares the label key, text and icon key with Uninitialized, so both states get the same
        /// 'No Connection' caption and image.
        /// </summary>
        [EnumEntryLabel("FdtStrings", "ConnectionState.NoConnection", "af818ccb-05f1-4e28-9bca-fab9db00394b", "No Connection", "Description for FDT connection state 'NoConnection'"), EnumEntryImage("FdtIcons", "ConnectionState.NoConnection")]
        Disconnected,
        [EnumEntryImage("FdtIcons", "ConnectionState.StandBy"), EnumEntryLabel("FdtStrings", "ConnectionState.StandBy", "0215f2da-d8c0-45aa-be1a-51957e388940", "StandBy", "Description for FDT connection state 'StandBy'")]
        StandBy,
        /// <summary>
        /// Displayed under the ConnectionError key and the 'Communication Error' text rather than
        /// under its own member name.
        /// </summary>
        [EnumEntryLabel("FdtStrings", "ConnectionState.ConnectionError", "80ac0abe-86d1-4794-9283-9aa69ff4e702", "Communication Error", "Description for FDT connection state 'ConnectionError'"), EnumEntryImage("FdtIcons", "ConnectionState.ConnectionError")]
        Defective
    }
}
