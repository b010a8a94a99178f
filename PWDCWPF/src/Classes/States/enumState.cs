/*
 * Lists the steps or screens a scan session can be in, each with a display text in its Description
 * attribute.
 */
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using System.ComponentModel;

namespace PWDCWPF.Classes.States
{

    /// <summary>
    /// all scan states
    /// </summary>
    public enum enumState
    {
        [Description("Start")] Start,
        [Description("Select connection")] SelectCommunication,
        [Description("Connection Parameter")] CommunicationParameter,
        [Description("Search")] Search,
        [Description("Search Bridge")] SearchBridge,
        [Description("Select Bridge")] SelectBridgeDevice,
        [Description("Select Device")] SelectDevice,
        [Description("Select DTM")] SelectDtm,
        [Description("Device Parameter")] DeviceParameter,
        /// <summary>
        /// Error is fixed at 20, so the members after it count on from there: DTMWindow is 21 and
        /// RefreshDeviceCatalogue is 27.
        /// </summary>
        [Description("Error")] Error = 20,
        [Description("DTM window")] DTMWindow,
        [Description("Dashboard")] Dashboard,
        [Description("Favorites")] Favorites,
        [Description("Edit favorites")] EditFavorites,
        [Description("Import favorites")] ImportFavorites,
        [Description("Settings")] Settings,
        [Description("Refresh device catalogue")] RefreshDeviceCatalogue,
        /// <summary>
        /// The values are fixed again here at 30 and below at 40, so 9 to 19, 28, 29 and 31 to 39
        /// belong to no member.
        /// </summary>
        [Description("Exchange Device")] PrepareDeviceExchange = 30,
        [Description("Administrate device catalogue")] DeviceCatalogueAdmin = 40,
    };

}
