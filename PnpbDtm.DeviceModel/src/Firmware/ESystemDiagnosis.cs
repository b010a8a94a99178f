/*
 * Defines the system diagnosis word as a 32-bit flag set. Each named member owns one bit, so a
 * single value can hold several conditions at once and is tested bit by bit. Bits 0 to 11 are used
 * in sequence, then bits 29 and 30, and the other bits have no name. Each member carries
 * attributes from PrireLin.Infrastructure.Helper for a label, an optional status icon and, on most
 * members, visibility.
 */
using System;
using System.Linq;
using PrireLin.Infrastructure.Helper;


namespace PnpbDtm.DeviceModel.Firmware
{
    /// <summary>
    /// With [Flags], ToString on a combined value lists the names of the set bits, e.g. 0x30 gives
    /// "FwUpdated, AdmMissing". If any set bit has no name, such as 0x1000, the plain number is
    /// printed instead.
    /// </summary>
    [Flags]
    public enum ESystemDiagnosis : UInt32
    {
        /// <summary>
        ///  Not used in device
        /// </summary>
        [EnumEntryLabel()]
        [EnumEntryVisible(false)]
        None = (UInt32)0x00000000,

        /// <summary>
        ///  Gateway primary device
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.GwPrimary", "705b1cbb-cc4c-4d8d-9a6d-9723cd45a3b6"  , "Gateway primary device", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        GwPrimary           = (UInt32)0x00000001,

        /// <summary>
        /// Bit 1 carries the OutOfSpecification icon but is hidden by EnumEntryVisible(false), as
        /// are the two bits after it.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.RedundancyError", "b254bcaf-32c4-4d02-ab85-17869f91f19c"  , "Redundancy not operative", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        [EnumEntryVisible(false)]
        RedundancyError     = (UInt32)0x00000002,

        /// <summary>
        /// Bit 2 is marked hidden and out of specification, the same as RedundancyError.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.RedundancyPartnerMissing", "59166f5d-ba4d-4ce1-a1a8-7635327ee946"  , "Redundancy gateway missing", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        [EnumEntryVisible(false)]
        RedundancyPartnerMissing = (UInt32)0x00000004,

        /// <summary>
        /// Bit 3: 0x08 ORed with 0x02 gives 0x0A, a version mismatch together with redundancy not
        /// operative.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.FwVersionMismatch", "e785acd0-7c94-4ca4-b28e-9542c79416b9"  , "Firmware version mismatch", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        [EnumEntryVisible(false)]
        FwVersionMismatch   = (UInt32)0x00000008,

        /// <summary>
        /// Bit 4 starts the run of four members, up to AdmSystemOos, that have no
        /// EnumEntryVisible(false) attribute.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.FwUpdated", "bdde5ac5-f775-4ed4-890d-deb72d5b4c52"  , "Firmware updated, need reboot", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.MaintenanceRequired")]
        FwUpdated           = (UInt32)0x00000010,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.AdmMissing", "1e637198-2536-46cf-8204-eb68366fba0a"  , "ADM error or module missing", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.MaintenanceRequired")]
        AdmMissing          = (UInt32)0x00000020,

        /// <summary>
        /// The Mr and Oos pair splits the module state into maintenance required (0x40) and out of
        /// specification (0x80).
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.AdmSystemMr", "c3cc6195-02d9-4d1e-8d22-1319edf9efdb"  , "ADM: system maintenance required", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.MaintenanceRequired")]
        AdmSystemMr      = (UInt32)0x00000040,

        /// <summary>
        /// Bit 7 is the last visible member and the only visible one with the OutOfSpecification
        /// icon.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.AdmSystemOos", "af41c4b4-3f04-4d91-b91f-b1c8acf10310"  , "ADM: system out of specification", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        AdmSystemOos      = (UInt32)0x00000080,

        /// <summary>
        /// Bit 8 has a label but no icon, like GwPrimary, and is hidden.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.AdmAvailable", "28c5b6c1-6cd4-4232-b06b-37fb39ed03a1"  , "ADM module plugged", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryVisible(false)]
        AdmAvailable            = (UInt32)0x00000100,

        /// <summary>
        /// Bits 9 to 11 form the summary group, one bit per severity: fault with the Failure icon,
        /// then maintenance demanded and maintenance required.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.SummaryStatusFault", "ae76f6c1-4b33-415e-a71b-551f7aa2643c"  , "One or more fault diagnosis", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.Failure")]
        [EnumEntryVisible(false)]
        SummaryStatusFault = (UInt32)0x00000200,

        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.SummaryStatusMaintenanceDemanded", "85a24580-c551-413e-b4ac-46910713b9f0"  , "One or more maintenance demanded diagnosis", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.OutOfSpecification")]
        [EnumEntryVisible(false)]
        SummaryStatusMaintenanceDemanded = (UInt32)0x00000400,

        /// <summary>
        /// Bit 11 is the highest bit of the low run; the next named bit is 29.
        /// </summary>
        [EnumEntryLabel ("PnpbDtm.DeviceModel.Strings", "Firmware.ESystemDiagnosis.SummaryStatusMaintenanceRequired", "187fa3e0-39db-41ec-ba8a-d1089b4788bd"  , "One or more maintenance required diagnosis", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface")]
        [EnumEntryImage  ("DataTypes.Namur.Icons","DeviceStatus.MaintenanceRequired")]
        [EnumEntryVisible(false)]
        SummaryStatusMaintenanceRequired = (UInt32)0x00000800,

        /// <summary>
        /// Bit 29 has an EnumEntryLabel with no arguments, as None does, and shows the Failure icon
        /// while hidden.
        /// </summary>
        [EnumEntryLabel()]
        [EnumEntryImage  ("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        [EnumEntryVisible(false)]
        DbEmcError = (UInt32)0x20000000,

        /// <summary>
        /// Bit 30 pairs with DbEmcError, so 0x60000000 has both set. Bit 31 has no member.
        /// </summary>
        [EnumEntryLabel()]
        [EnumEntryImage  ("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        [EnumEntryVisible(false)]
        RedCommEmcError = (UInt32)0x40000000,
    }
}
