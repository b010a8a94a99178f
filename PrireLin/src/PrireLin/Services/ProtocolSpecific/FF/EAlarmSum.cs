using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.FF {
    /// <summary>
    /// Bit set of alarm summary flags. Members occupy bits 0 to 11, DiscreteAlarm = 1 through
    /// CheckAlarm = 2048, each a distinct power of two. With every flag set the value is 4095, and
    /// 0 means no alarm. Combine and test flags with masks; for example, HighAlarm | LowAlarm = 4 +
    /// 16 = 20. The underlying type is uint, so bits above 11 can occur in a value read as a
    /// number, but they have no member and no label. Each member has only a label attribute keyed
    /// "EAlarmSum.&lt;Name&gt;" in "PrireLin.Services.FF.Strings", with no help attribute. Code
    /// that expects help text for every enum entry will find none here. The default label texts
    /// contain spaces, unlike the member names, so they cannot be derived from the names. Keep each
    /// key in step with its member name when renaming, and give a new member its own power of two,
    /// key and GUID.
    /// </summary>
    [FlagsAttribute]
    public enum EAlarmSum : uint {
        /// <summary>
        /// Discrete Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.DiscreteAlarm", "491620fb-2f64-4998-9a41-59d33b2e15b7", "Discrete Alarm", "EAlarmSum")]
        DiscreteAlarm = 1,
        /// <summary>
        /// High High Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.HighHighAlarm", "41b277b1-62d2-430b-8b6a-0b13966c829f", "High High Alarm", "EAlarmSum")]
        HighHighAlarm = 2,
        /// <summary>
        /// High Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.HighAlarm", "9d4d6925-87e2-4507-8860-7523202d9d8d", "High Alarm", "EAlarmSum")]
        HighAlarm = 4,
        /// <summary>
        /// Low Low Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.LowLowAlarm", "5948aa74-f777-45c3-aaf4-fab634409ad8", "Low Low Alarm", "EAlarmSum")]
        LowLowAlarm = 8,
        /// <summary>
        /// Low Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.LowAlarm", "a6eab6a9-4c30-4a26-a8d4-3acdd9075584", "Low Alarm", "EAlarmSum")]
        LowAlarm = 16,
        /// <summary>
        /// Deviation High Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.DeviationHighAlarm", "f51f886a-6334-4aa0-b1e7-6bc701ac106a", "Deviation High Alarm", "EAlarmSum")]
        DeviationHighAlarm = 32,
        /// <summary>
        /// Deviation Low Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.DeviationLowAlarm", "2bee7ff3-5935-4b19-a3f8-22fdc0c039b9", "Deviation Low Alarm", "EAlarmSum")]
        DeviationLowAlarm = 64,
        /// <summary>
        /// Block Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.BlockAlarm", "e60c3cd7-2570-4ef9-9972-5126f37dde3a", "Block Alarm", "EAlarmSum")]
        BlockAlarm = 128,
        /// <summary>
        /// Fail Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.FailAlarm", "eaf18da8-1e65-4a7c-9650-38ac2b7bd30c", "Fail Alarm", "EAlarmSum")]
        FailAlarm = 256,
        /// <summary>
        /// Off Spec Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.OffSpecAlarm", "9a0f1078-19a0-4ca3-89cb-a47d81d098ae", "Off Spec Alarm", "EAlarmSum")]
        OffSpecAlarm = 512,
        /// <summary>
        /// Maintenance Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.MaintenanceAlarm", "1a04069c-2cd6-4461-800d-659b0317ee4c", "Maintenance Alarm", "EAlarmSum")]
        MaintenanceAlarm = 1024,
        /// <summary>
        /// Check Alarm
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EAlarmSum.CheckAlarm", "0d634b17-f376-4ffd-b720-8a549dfa7289", "Check Alarm", "EAlarmSum")]
        CheckAlarm = 2048,
    }
}
