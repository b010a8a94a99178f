/*
 * A 32-bit flag set of device diagnosis conditions with one bit per condition, so a raw UInt32 can
 * be cast to this type and tested member by member with HasFlag or a bitwise AND. Bits 0 to 19
 * each have a member, bit 31 is EXTENSION_AVAILABLE, and bits 20 to 30 are unnamed. Every member
 * carries an EnumEntryLabel and an EnumEntryHelp with a key, a GUID-form string and default
 * English text. Four of the maintenance and condition bits also carry an EnumEntryImage naming an
 * icon key under DataTypes.Namur.Icons.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    #region Using Directives
    using System;
    using PrireLin.Infrastructure.Helper;
    #endregion Using Directives

    /// <summary>
    /// Flags makes ToString list each set bit: 0x00012001 names DIA_HW_ELECTR, DIA_MAINTENANCE and
    /// DIA_MAINTENANCE_ALARM, separated by commas. 0 prints as "0", since no member has that value.
    /// </summary>
    [Flags()]
    public enum EDiagnosis_PAProfile : UInt32
    {
        /// <summary>
        /// This is bit 0. Each member from here to DIA_INV_PRO_COND takes the next higher bit, so
        /// these twenty members fill 0x00000001 through 0x00080000 with no gap or overlap.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_HW_ELECTR.Label", "97fc07f6-5407-4ce7-83bd-f15d8c9404f3", "Hardware failure electronics", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_HW_ELECTR.Help", "d3b8e127-9ab8-460d-b6e7-ac3e2811ee74", "Hardware failure of the electronic", "n.a.")]
        DIA_HW_ELECTR = 0x00000001,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_HW_MECH.Label", "eb76ee90-742e-4110-9ec6-80a849211c59", "Hardware failure mechanics", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_HW_MECH.Help", "ae15ab49-9d7a-4b95-bbad-31dcb66df131", "Hardware failure mechanics", "n.a.")]
        DIA_HW_MECH = 0x00000002,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_TEMP_MOTOR.Label", "49d9ea35-e0dc-4cec-a53d-fa63af1ebf66", "Motor temperature too high", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_TEMP_MOTOR.Help", "126b9246-d674-4c69-a9c6-c2e2a42b58b1", "Motor temperature too high", "n.a.")]
        DIA_TEMP_MOTOR = 0x00000004,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_TEMP_ELECTR.Label", "f91484ab-314b-4d7d-8764-1bca4080f3a8", "Electronic temperature too high", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_TEMP_ELECTR.Help", "7b771c68-b84e-4f7d-ad7b-d16a11197c00", "Electronic temperature too high", "n.a.")]
        DIA_TEMP_ELECTR = 0x00000008,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MEM_CHKSUM.Label", "b08a9571-4752-4c8f-b4f2-f1ec7e9a2419", "Memory error", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MEM_CHKSUM.Help", "d574fecd-28e0-47db-b8e4-a5236c49559c", "Memory error", "n.a.")]
        DIA_MEM_CHKSUM = 0x00000010,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MEASUREMENT.Label", "39cac748-e852-4ce7-a04e-1d2f695ee1c4", "Measurement failure", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MEASUREMENT.Help", "fa886a2b-15e7-4684-8c87-5ffdad99df9f", "Failure in measurement", "n.a.")]
        DIA_MEASUREMENT = 0x00000020,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_NOT_INIT.Label", "09ae9d6e-bde6-444b-af51-332dfcabe5bf", "Device not initialized", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_NOT_INIT.Help", "8b8c830d-4537-4c1c-bcd5-b6d2d6a0e7bd", "Device not initialized (No self calibration)", "n.a.")]
        DIA_NOT_INIT = 0x00000040,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_INIT_ERR.Label", "08914a06-e206-42aa-aaf6-77e429d59e5b", "Device initialization failed", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_INIT_ERR.Help", "4e1f6178-dde8-4f8a-b85d-2db72451eb47", "Self calibration failed", "n.a.")]
        DIA_INIT_ERR = 0x00000080,

        /// <summary>
        /// Bit 8 (0x100) is the first bit past the low byte. Any check that reads only that byte
        /// misses this member and every later one.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_ZERO_ERR.Label", "e1cfc88e-652a-4994-a882-7430a54b0f26", "Zero point error", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_ZERO_ERR.Help", "a7a7a599-aaad-4d9e-b580-6d2a0a14d92b", "Zero point error (limit position)", "n.a.")]
        DIA_ZERO_ERR = 0x00000100,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_SUPPLY.Label", "20523007-e51e-4cb4-983f-b9bb08e9f57f", "Power supply failed", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_SUPPLY.Help", "5cfc17fe-c8c6-4767-8b42-9c80919f39a9", "Power supply failed (electrical, pneumatic)", "n.a.")]
        DIA_SUPPLY = 0x00000200,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_CONF_INVAL.Label", "6063066a-21ad-4554-a193-277e1208153d", "Configuration invalid", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_CONF_INVAL.Help", "e971fd4a-aef6-4e2e-8c13-333a3dda2a32", "Configuration not valid", "n.a.")]
        DIA_CONF_INVAL = 0x00000400,

        /// <summary>
        /// DIA_WARMSTART (bit 11, 0x800) and DIA_COLDSTART (bit 12, 0x1000) are separate bits, so
        /// one value can hold both. Detecting any restart means testing each bit or masking with
        /// 0x1800.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_WARMSTART.Label", "b4a598b1-6c9e-4827-a7c8-2d14b7ee0035", "Restart", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_WARMSTART.Help", "dbf2ce74-79c4-4a3e-ac13-6f3ba7a84555", "Bit is set after power-on or after FACTORY_RESET = 2506 has been executed.", "n.a.")]
        DIA_WARMSTART = 0x00000800,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_COLDSTART.Label", "7d888d81-e6be-4ef3-a741-d9989c8e478b", "Coldstart", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_COLDSTART.Help", "f8abdcef-567f-4e99-a457-8e794403328d", "Bit is set after FACTORY_RESET = 1 has been executed.", "n.a.")]
        DIA_COLDSTART = 0x00001000,

        /// <summary>
        /// This is the first member with an EnumEntryImage and the only one keyed
        /// MaintenanceRequired. Attribute order in C# carries no meaning, so placing the image
        /// before or after the help attribute changes nothing.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MAINTENANCE.Label", "eccff69e-d7f1-4ff9-8746-5ff46154f28f", "Maintenance required", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.MaintenanceRequired")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MAINTENANCE.Help", "3650b9ed-5eba-4389-8fb3-46a407072132", "Maintenance required", "n.a.")]
        DIA_MAINTENANCE = 0x00002000,

        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_CHARACT.Label", "c73db2e1-ac05-42a7-a5cf-adbcb6d023f9", "Characteristics invalid", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_CHARACT.Help", "d3a1591b-b954-487e-9ccf-8de669b45d57", "Characterization invalid", "n.a.")]
        DIA_CHARACT = 0x00004000,

        /// <summary>
        /// Bit 15 (0x8000) closes the low 16 bits. A 16-bit view of the value covers DIA_HW_ELECTR
        /// through this member but none of the maintenance and condition bits that follow.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.IDENT_NUMBER_VIOLATION.Label", "4005290e-5740-469e-a2ff-34cb717de4ca", "Ident number violation", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.IDENT_NUMBER_VIOLATION.Help", "9621bcbd-17de-496c-9886-09487d4888b8", "Bit is set if the Ident_Number of the running cyclic data transfer and the value of Physical Block IDENT_NUMBER_SELECTOR parameter do not correspond. If IDENT_NUMBER_SELECTOR = 127 (adaption mode) then the DIAGNOSIS bit IDENT_NUMBER_VIOLATION is cleared / not set.", "n.a.")]
        IDENT_NUMBER_VIOLATION = 0x00008000,

        /// <summary>
        /// DIA_MAINTENANCE_ALARM through DIA_INV_PRO_COND (0x10000, 0x20000, 0x40000, 0x80000)
        /// share one hex digit, so masking the value with 0x000F0000 isolates all four. This is the
        /// only member keyed to the Failure icon.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MAINTENANCE_ALARM.Label", "55bfaa80-7a6a-4bea-84d0-44339002593a", "Maintenance alarm", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MAINTENANCE_ALARM.Help", "c762ba47-a5a8-4cbc-a411-752019db5daf", "Failure of the device or armature", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.Failure")]
        DIA_MAINTENANCE_ALARM = 0x00010000,

        /// <summary>
        /// This member and DIA_INV_PRO_COND both use the OutOfSpecification icon key, so the icon
        /// alone cannot tell these two bits apart. The matching member in EDiagStatusLinkDiagnosis
        /// is spelled DIA_MAINTENANCE_DEMAND, so the two names differ.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MAINTENANCE_DEMANDED.Label", "9e38d1c9-a919-4013-98a6-54606d7bc953", "Maintenance demanded", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_MAINTENANCE_DEMANDED.Help", "a9bd05cf-9789-451d-a35b-662951e8f920", "Maintenance demanded", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification")]
        DIA_MAINTENANCE_DEMANDED = 0x00020000,

        /// <summary>
        /// Within the 0x000F0000 group, DIA_FUNCTION_CHECK (bit 18, 0x40000) is the only member
        /// without an EnumEntryImage. Code that looks up one icon per set bit therefore finds none
        /// for it.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_FUNCTION_CHECK.Label", "3ea4cabe-e781-4892-ad4d-9823e5ce3356", "Function check", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_FUNCTION_CHECK.Help", "e03ed88c-fed9-4617-a4ff-cc8446e07017", "Device is in function check mode or in simulation or under local control e.g. maintenance", "n.a.")]
        DIA_FUNCTION_CHECK = 0x00040000,

        /// <summary>
        /// Bit 19 (0x80000) is the last of the contiguous members. DIA_INV_PRO_COND is 4 in
        /// EDiagStatusLinkDiagnosis but 0x80000 here, so a numeric cast between the two enums does
        /// not map one member to its namesake.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_INV_PRO_COND.Label", "98a44fc2-8136-4d1a-a9ad-2d2d93cf183c", "Invalid values", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.DIA_INV_PRO_COND.Help", "b8a4d75a-298c-43aa-917d-3c34b85cc2ac", "The process conditions do not allow to return valid values. (Set if a value has the quality 'Uncertain - Process related, no maintenance' or 'Bad - Process related, no maintenance')", "n.a.")]
        [EnumEntryImage("DataTypes.Namur.Icons", "DeviceStatus.OutOfSpecification")]
        DIA_INV_PRO_COND = 0x00080000,

        /// <summary>
        /// Bit 31 (0x80000000) is above int.MaxValue, and as a uint literal it does not implicitly
        /// convert to an int-based enum, which is why the underlying type is UInt32. Bits 20 to 30
        /// have no member, and with any of them set, ToString falls back to the plain number.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.EXTENSION_AVAILABLE.Label", "25c4dfab-2145-47a0-8993-657f3a1c8938", "Extension available", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.PAProfileDiagnosis.EXTENSION_AVAILABLE.Help", "d791ceea-6c6b-47ed-a07b-5b676f918829", "More diagnosis information is available", "n.a.")]
        EXTENSION_AVAILABLE = 0x80000000,
    } // EDiagnosis_PAProfile
} // PrireLin.Services.ProtocolSpecific.Obtanor
