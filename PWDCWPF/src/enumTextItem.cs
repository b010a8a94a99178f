/*
 * Gives each user-facing text a fixed number and an English default text in its Description
 * attribute. Every value is written out, from None at zero to MsgExchangeReady at 50, so the
 * numbers run without gaps and no member depends on its position in the list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.Data.DataItem;
using IxmeLix5;

namespace PWDCWPF
{
    /// <summary>
    /// load settings_textitems.xml and convert this data to enum and defaultdata
    /// settings_textitems.xml could be overloaded with user specified pwdc_textitems.xml from pacware data folder.
    /// this data is used via .net localization function
    /// the keys in LocalizableStringData in the application must match enum values of this class
    /// </summary>
    public enum enumTextItem
    {
        /// <summary>
        /// None has an empty text and is the default value of the type.
        /// </summary>
        [Description("")] None = 0,
        [Description("Add device")] AddDevice = 1,
        /// <summary>
        /// The \n is a C# escape, so this default text breaks into two lines at that point;
        /// MsgActionError does the same between its two parts.
        /// </summary>
        [Description("Are you sure to cancel the rebuild of the device catalog?\nIf you cancel the rebuild no new devices will be available.")] CancelScanDtms = 2,
        [Description("Connect device")] ConnectDevice = 3,
        [Description("Download device")] DownloadDevice = 4,
        [Description("Create new QuaneVel device catalog?")] CreateDeviceCatalog = 5,
        [Description("Disconnect device")] DisconnectDevice = 6,
        [Description("Download")] Download = 7,
        [Description("One moment please")] OneMoment = 8,
        [Description("Remove device")] RemoveDevice = 9,
        /// <summary>
        /// The two representation texts label the Dark and Light members of enumRepresentation,
        /// with Dark marked as the standard one.
        /// </summary>
        [Description("Dark (Std)")] RepresentationDark = 10,
        [Description("Light")] RepresentationLight = 11,
        /// <summary>
        /// This text carries the marker %s1, as do several below; MsgActionError and
        /// MsgExchangeDevicesDoNotMatch carry both %s1 and %s2.
        /// </summary>
        [Description("Scan %s1")] ScanChannel = 12,
        [Description("Scan active one moment please")] ScanActive = 13,
        /// <summary>
        /// Same default text as the description of enumState.RefreshDeviceCatalogue, but the two
        /// members belong to different enums and nothing links them.
        /// </summary>
        [Description("Refresh device catalogue")] ScanDeviceCatalogue = 14,
        [Description("Template already exists. Overwrite template?")] TemplateAlreadyExists = 15,
        [Description("Close user interface")] UnloadWindow = 16,
        [Description("Upload")] Upload = 17,
        [Description("Upload device")] UploadDevice = 18,
        [Description("Internal Error no matching device found.")] NoMatchFound = 19,
        [Description("Start Scan failed")] StartScanFailed = 20,
        [Description("No communication topology node available")] NoTopologyNode = 21,
        [Description("Scan is not possible for communication dtm. Child dtms found.")] ScanEngineInvalidState = 22,
        [Description("Scan did not find a matching dtm")] ScanEngineNothingFound = 23,
        [Description("Reset PWDC project data")] ResetProjectData = 24,
        [Description("Load PWDC project data")] LoadProjectData = 25,
        [Description("Initialize communication")] InitializeCommunication = 26,
        [Description("No device found")] NoDeviceFound = 27,
        [Description("No dtm selected")] NoDtmSelected = 28,
        [Description("Upload not possible")] UploadFailed = 29,
        [Description("Shutdown PWDC")] Shutdown = 30,
        [Description("Last scan <%s1>")] LastScan = 31,
        [Description("Empty template project not supported.")] EmptyTemplateNotSupported = 32,
        [Description("Communication dtm not found (%s1)")] CommunicationDtmNotFound = 33,
        [Description("Device Error")] DeviceError = 34,
        [Description("Prepare device exchange")] PrepareDeviceExchange = 35,
        /// <summary>
        /// From here on every member has the Msg prefix; 36 to 42 are error reports, and 43 to 50
        /// are confirmation questions or notices.
        /// </summary>
        [Description("Add DTM %s1 failed")] MsgErrorAddDevice = 36,
        [Description("Load project failed")] MsgErrorLoadProject = 37,
        [Description("Connect %s1 failed")] MsgErrorConnectNode = 38,
        [Description("Disconnect %s1 failed")] MsgErrorDisconnectNode = 39,
        [Description("Download for device %s1 failed.")] MsgErrorDownloadNode = 40,
        [Description("Upload for device %s1 failed.")] MsgErrorUploadNode = 41,
        [Description("Action %s1 failed.\nError: %s2")] MsgActionError = 42,
        [Description("Are you sure to download data to device?")] MsgStartDownload = 43,
        [Description("Delete selected favorites?")] MsgDeleteFavorites = 44,
        [Description("Import selected favorites?")] MsgImportFavorites = 45,
        [Description("Start device exchange?")] MsgStartExchangeDevice = 46,
        /// <summary>
        /// %s1 and %s2 appear in angle brackets in that order, the new device first and then the
        /// old one.
        /// </summary>
        [Description("Device exchange is not possible. The new device <%s1> could not use device data of device <%s2>.")] MsgExchangeDevicesDoNotMatch = 47,
        [Description("Device exchange is not possible, there is no address infomation available for newly found device.")] MsgExchangeDevicesNotPossibleNoAddressInfo = 48,
        [Description("Device data was successfully exchanged. Please check device data of echanged device.")] MsgExchangeDeviceDone = 49,
        [Description("PWDC is now ready for device exchange, connect the new device with your PC. Press OK to complete the device exchange.")] MsgExchangeReady = 50,
    };
}
