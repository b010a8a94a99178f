/*
 * Defines the diagnosis conditions reported for one segment as a uint flag set, so any mix of
 * conditions fits in one value and is tested with bitwise AND. Each member also carries display
 * metadata through attributes: a label and help text, each given as resource name, key, id,
 * default text and description, plus an optional status icon. EnumEntryVisible(false) hides an
 * entry from listings. The eight conditions use bits 0x01 to 0x80 in a row, so the lowest free bit
 * for a new entry is 0x00000100.
 */
using System;

using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    /// <summary>
    /// Segment diagnosis bit field. Several conditions can be set at once, and None (zero) means no
    /// bit is set. Each new entry must take an unused single bit.
    /// </summary>
    [Flags]
    public enum ESegmentDiagnosis : uint
    {
        /// <summary>
        /// Hidden, so an empty diagnosis lists no entry instead of showing "None".
        /// </summary>
        [EnumEntryVisible(false)]
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ESegmentDiagnosis_None", "be4690a1-f54a-4cfc-b723-0c0d9c2a34ff",
            "None", "None")]
        None                    = 0x00000000,

        /// <summary>
        /// Image names map each bit to a status icon: Failure, MaintenanceRequired or
        /// OutOfSpecification.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "NoDevInLiveList", "f29be120-1e63-45b5-99e4-cd238ea66c24", 
            "No slave in live list", "No device in live list segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "NoDevInLiveList_Help", "d8803691-f505-4c56-9da8-ff3d02d17e54",
          "There is no device connected to this segment. MAY indicate an error.", "No device in live list segment diagnosis helptext")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "d7ba1406-1f01-4991-80cf-2ddff431520d")]
        NoDeviceInLiveList      = 0x00000001,

        /// <summary>
        /// Bit 0x02. The help text asks for a longer watchdog time. Its MaintenanceRequired icon
        /// sets it apart from Failure conditions such as NoDeviceInLiveList, so a value of 0x03
        /// shows one icon of each kind.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "WatchdogTimeTooSmall", "3e89506b-a5a8-4c94-ba93-a02e60da4da9", 
            "DP Watchdog time too short", "Watchdog time too small segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "WatchdogTimeTooSmall_Help", "5ad399d1-da7b-455f-b5db-4b289c30c50d",
            "Increase watchdog time", "Watchdog time too small segment diagnosis helptext")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.MaintenanceRequired", "7a3f968c-2fa7-49c2-9272-dddd9bf1731f")]
        WatchdogTimeTooSmall    = 0x00000002,

        /// <summary>
        /// Bit 0x04. It combines with the other bits like any flag: with WatchdogTimeTooSmall set
        /// too, the value is 0x02 | 0x04 = 0x06. The help text points to two devices sharing an
        /// address, one of which must be changed.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "DuplicateAddress", "8043780f-45bd-4786-983c-ec6e0a86b9f6", 
            "Duplicate slave address", "Duplicate address segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "DuplicateAddress_Help", "49e3a49d-a387-449f-beea-0f7dc135f266",
            "Change the address of one of the two affected devices", "Duplicate address segment diagnosis helptext")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.MaintenanceRequired", "41d008a6-79ae-4e3d-a362-b7843f95d2d1")]
        DuplicateAddress        = 0x00000004,

        /// <summary>
        /// Hidden, and unlike the other bits it has no icon attribute.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "NoVoltage", "9d15e8b4-e180-48df-976a-787f9feb90f3", 
            "No segment power", "No voltage segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "NoVoltage_Help", "26a4cee9-6922-4df2-9a65-b86a21d0fe28", 
            "Check segment power supply", "No voltage segment diagnosis helptext")]
        [EnumEntryVisible(false)]
        NoVoltage               = 0x00000008,

        /// <summary>
        /// Bit 0x10 follows NoVoltage (0x08), so the bits stay contiguous. A value of 0x11 decodes
        /// to NoDeviceInLiveList plus MasterNotInRing, both marked with the Failure icon.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "MasterNotInRing", "7ba6c8e4-f298-4775-a1ab-ff34e80af687", 
            "PA master not in token ring", "Master not in ring segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "MasterNotInRing_Help", "8e4aa553-1d66-4be0-806c-04da26aa8a76",
            "Check for address collision with a slave device or physical layer problems", "Master not in ring segment diagnosis helptext")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "6d1682dd-40bd-4a9b-af0d-0be1eae4541f")]
        MasterNotInRing         = 0x00000010,

        /// <summary>
        /// Bit 0x20 here, while ESystemDiagnosis has its own HardwareError at 0x10. The two enums
        /// are separate types whose values must not be cast into each other, or 0x20 would read as
        /// RedundancyLinkError.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "HardwareError", "05e1223d-97ef-4134-a1bd-a1c646326816", 
            "Hardware error", "Hardware error segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "HardwareError_Help", "cc36c72b-5f2f-4292-a983-397ca0cda871", 
            "Contact device vendor", "Hardware error segment diagnosis helptext")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "1cd5d5b6-154e-456f-a09d-db3620dbfc6f")]
        HardwareError           = 0x00000020,

        /// <summary>
        /// Member name and label differ: SegmentWarning is the ADM maintenance-required condition.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "AdmSegmentWarning", "e1c30078-5b06-4d01-b036-9d655005cce8", 
            "ADM: Segment maintenance required", "ADM segment warning segment diagnosis")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "AdmSegmentWarning_Help", "68033dc5-d5a8-452c-9a8f-5fcabc7aa203", 
            "Use ADM DTM for to obtain further diagnosis information", "ADM segment warning segment diagnosis helptext")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.MaintenanceRequired", "e38ede9b-7980-4f89-b453-b0019cefae38")]
        SegmentWarning          = 0x00000040,

        /// <summary>
        /// SegmentError is the ADM out-of-specification condition; the attribute order here has no
        /// effect on the value.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "AdmSegmentOutOfSpec", "d91500f4-4774-4a99-b50e-479eace00adb", 
            "ADM: Segment out of specification", "ADM segment out of spec segment diagnosis")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.OutOfSpecification", "72042e3b-ddb2-4c2f-a074-fa6498cd8478")]
        [EnumEntryHelp("Sk3DeviceModel.Strings", "AdmSegmentOutOfSpec_Help", "162bdb7a-d60c-423c-b599-974ec3175c70", 
            "Use ADM DTM to obtain further diagnosis information", "ADM segment out of spec segment diagnosis helptext")]
        SegmentError            = 0x00000080,
    };
}
