/*
 * Holds a gateway's system diagnosis as a 32-bit set of flags, one bit per condition, so one value
 * can report several conditions at once. Each member has a label in the Sk3DeviceModel.Strings
 * table. Many members also carry an EnumEntryImage that names a DeviceStatus icon of the Failure,
 * MaintenanceRequired or OutOfSpecification kind, and the rest carry only a label. The members use
 * the bits 0x1 through 0x20000, so 18 bits are taken.
 */
using System;
using System.Collections.Generic;

using PrireLin.Infrastructure.Helper;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    /// <summary>
    /// With Flags, ToString lists every set member, so 0x0000000A gives "RedundancyNotAvailable,
    /// RemoteDeviceMissing". The uint base lets bit 31 be used without a sign.
    /// </summary>
    [Flags]
    public enum ESystemDiagnosis : uint
    {
        /// <summary>
        /// None is 0 and is hidden with EnumEntryVisible(false). HasFlag(ESystemDiagnosis.None) is
        /// true for every value, so test for "no conditions" with value == None instead.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ESystemDiagnosis_NONE", "590cd699-8142-41d1-8030-0a7892631e95", 
            "None", "System Diagnosis Enum List Entry")]
        [EnumEntryVisible(false)]
        None                            = 0x00000000,

        /// <summary>
        /// Primary sets bit 0 and has no icon. Test it with (value &amp; Primary) != 0 rather than
        /// with equality, because other bits may be set at the same time.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "PRIMARY", "b19318b5-33dc-4fad-bcd7-0276756b5f39", 
            "Gateway primary device", "System Diagnosis Enum List Entry")]
        Primary                         = 0x00000001,

        /// <summary>
        /// Six bits carry the Failure icon: RedundancyNotAvailable, RemoteDeviceMissing,
        /// HardwareError, RedundancyLinkError, NoBaudrateFound and AdmErrorOrAdmMissing.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "REDUNDANCY_NOT_AVAILABLE", "684eb9b0-5580-4905-a5da-fcdda69c52c5", 
            "Redundancy not operative", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "951c232f-2dbd-407d-8be9-9fdd64c39275")]
        RedundancyNotAvailable          = 0x00000002,

        /// <summary>
        /// RedundancySynchronizing carries no icon, unlike the redundancy bits on either side of
        /// it, so only its label marks it out when it is shown.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "REDUNDANCY_SYNCRONIZING", "168b0d3e-9f91-4075-9e7a-98fce9cf398c", 
            "Redundancy is syncronizing", "System Diagnosis Enum List Entry")]
        RedundancySynchronizing         = 0x00000004,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "REMOTE_DEVICE_MISSING", "622c20cc-3a8d-40ad-b8c3-8bb12da40b88", 
            "Redundancy gateway missing", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "6818bf8f-6273-4801-828e-99bc95eb2a6c")]
        RemoteDeviceMissing             = 0x00000008,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "HARDWARE_ERROR", "394c7290-8e16-4c3f-879e-eb496a260a3d", 
            "Hardware error detected", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "c7a48836-f48a-4fa1-8cd8-852e5fd7059a")]
        HardwareError                   = 0x00000010,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "REDLINK_ERROR", "6ed9283a-77c9-4c1a-97ab-5206af99faee", 
            "Redundancy link error", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "81ff9ae5-4556-4d36-9687-555a8550b445")]
        RedundancyLinkError             = 0x00000020,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "NO_BAUDRATE", "74681378-c721-4e6a-a8e7-16f0df8f48e4", 
            "No baudrate detected", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "c1fac490-8b8a-4d7c-9ba6-c702caeccdd4")]
        NoBaudrateFound                 = 0x00000040,

        /// <summary>
        /// BisNotInDataExchange, OneOrMoreMastersNotInRing, CyclicParametersLocked and
        /// OneOrMoreSegmentMauErrors carry only a label.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "BIS_NO_DX", "234b3141-5fc9-43ac-b0a6-cd31b71c9790", 
            "BuiltIn slave not in data exchange", "System Diagnosis Enum List Entry")]
        BisNotInDataExchange            = 0x00000080,

        /// <summary>
        /// Three bits carry the MaintenanceRequired icon: FirmwareVersionMismatch,
        /// FirmwareUpdatedRestart and AdmSystemWarning.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "FIRMWARE_VERSION_MISMATCH", "a686d8d0-e763-41c4-aa3f-5f6aade73b16", 
            "Firmware version mismatch", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.MaintenanceRequired", "e7766a1d-b08d-4998-835e-8bab126141c0")]
        FirmwareVersionMismatch         = 0x00000100,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "FIRMWARE_UPDATE_REBOOT", "7ea45ac4-ef91-4d98-b161-4fcd4c059fb3", 
            "Firmware updated, need reboot", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.MaintenanceRequired", "ee2e43ba-d1f6-46bb-b9e4-7b08dd3f9bd6")]
        FirmwareUpdatedRestart          = 0x00000200,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "PA_MASTER_NOT_IN_RING", "4985608e-cd8f-431c-a904-1c20baaf454a", 
            "A PA master not in token ring", "System Diagnosis Enum List Entry")]
        OneOrMoreMastersNotInRing       = 0x00000400,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "CYCLIC_PARAMETERS_LOCKED", "8a6adaf7-5da7-402a-8985-aa6dec79f984", 
            "PA Bus parameters write locked", "System Diagnosis Enum List Entry")]
        CyclicParametersLocked          = 0x00000800,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "SEGMENT_MAU_ERROR", "3b9644bb-d698-4eb0-955e-76433fa06a41", 
            "Segment MAU error", "System Diagnosis Enum List Entry")]
        OneOrMoreSegmentMauErrors       = 0x00001000,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "ADM_ERROR_OR_MISSING", "e30e2de3-6405-49b5-9fd2-939589df7dc5", 
            "ADM error or module missing", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.Failure", "d51b2d61-108b-460a-bae7-0f5a07a90ade")]
        AdmErrorOrAdmMissing            = 0x00002000,

        [EnumEntryLabel("Sk3DeviceModel.Strings", "ADM_MAINTENANCE_REQ", "6b17b153-790e-4884-b1bc-b163850987a5", 
            "ADM: system maintenance required", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.MaintenanceRequired", "29bb4f83-67a6-4e9d-a5c7-55e4c34f65e9")]
        AdmSystemWarning                = 0x00004000,
 
        /// <summary>
        /// AdmSystemAlarm is the only member with the OutOfSpecification icon. The segment-level
        /// ADM bits after it have no icon.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ADM_SYSTEM_OUT_OF_SPEC", "1dafbc50-bed2-4710-9ad3-0b1aea99f842", 
            "ADM: system out of specification", "System Diagnosis Enum List Entry")]
        [EnumEntryImage("Namur.Icons", "DeviceStatus.OutOfSpecification", "45c47562-84e5-4160-ae45-6d9c20588782")]
        AdmSystemAlarm                  = 0x00008000,
    
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ADM_SEGMENT_MAINTENANCE", "acbe57e1-210c-4cda-be2c-164e586bbf3f", 
            "ADM: segment maintenance required", "System Diagnosis Enum List Entry")]
        AdmOneOrMoreSegmentWarnings     = 0x00010000,
 
        /// <summary>
        /// AdmOneOrMoreSegmentAlarms is the highest bit (0x20000), so a new condition would take
        /// 0x40000. A value cast with a higher bit set keeps that bit, and ToString then prints a
        /// number instead of member names.
        /// </summary>
        [EnumEntryLabel("Sk3DeviceModel.Strings", "ADM_SEG_OUT_OF_SPEC", "579e96f7-75d1-4e94-9351-28ddca880fb0", 
            "ADM: segment out of specification", "System Diagnosis Enum List Entry")]
        AdmOneOrMoreSegmentAlarms       = 0x00020000,
    }
}
