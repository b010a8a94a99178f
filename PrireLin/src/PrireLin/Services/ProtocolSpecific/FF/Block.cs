/*
 * Defines two bit-flag enumerations, one for block error conditions (BLOCK_ERR) and one for block
 * modes (MODE_BLK), each backed by uint so several members can be combined in one value. Every
 * member carries an EnumEntryLabel attribute. Its first argument is the shared string resource
 * name, and its second is a key built as enum name, dot, member name. Some members also carry
 * EnumEntryVisible(false).
 */
using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.FF
{
    /// <summary>
    /// BitEnumeration BLOCK_ERR
    /// </summary>
    [FlagsAttribute]
    public enum EBlockError : uint
    {
        /// <summary>
        /// None is zero and sets no bit, and it is marked not visible. As a zero flag,
        /// HasFlag(EBlockError.None) returns true for every value, so testing for it that way says
        /// nothing.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.None", "a01c0adf-3299-4f42-9f20-721ae098d92b", "", @"Enumeration Entry")]
        [EnumEntryVisible(false)]
        None = 0,
        /// <summary>
        /// Each member from here on is a distinct power of two, one bit each, from bit 0 (Other =
        /// 1) up to bit 15 (OutOfService = 32768). A combined value such as ConfigError |
        /// SimulateActive = 2 | 8 = 10 therefore reports both conditions at once.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.Other", "a0112e01-20b1-4530-9811-da09bdb47d27", "Other", @"Enumeration Entry")]
        Other = 1,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.ConfigError", "a40ff6a7-755e-47c0-9e42-a08b72a36f69", "Config Error", @"Enumeration Entry")]
        ConfigError = 2,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.LinkConfigError", "4a329ee0-4c46-493a-8a77-961480733573", "Link Config Error", @"Enumeration Entry")]
        LinkConfigError = 4,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.SimulateActive", "087e9db6-6bdf-4011-af74-402ec62598cb", "Simulate Active", @"Enumeration Entry")]
        SimulateActive = 8,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.LocalOverride", "afeb7247-c37d-4777-956a-4ff060ca60f6", "Local Override", @"Enumeration Entry")]
        LocalOverride = 16,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.DefaultFaultState", "13a82eac-9eb2-4a50-99af-7b68a87ce819", "Default Fault State", @"Enumeration Entry")]
        DefaultFaultState = 32,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.DeviceNeedsMaintenanceSoon", "e4573b4d-088c-4a02-959a-7612ec9b646b", "Device Needs Maintenance Soon", @"Enumeration Entry")]
        DeviceNeedsMaintenanceSoon = 64,
        /// <summary>
        /// The fourth attribute argument here, "Sensor Failure", differs from the member name
        /// SensorFailureDetected, so member names and these texts cannot be assumed to match.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.SensorFailureDetected", "d9d23576-fe15-4600-9d99-ef61a1840ed0", "Sensor Failure", @"Enumeration Entry")]
        SensorFailureDetected = 128,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.OutputFailureDetected", "a7d55d2b-0c32-47c3-8b9b-3d2dac26cdb9", "Output Failure", @"Enumeration Entry")]
        OutputFailureDetected = 256,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.MemoryFailure", "401885f5-d513-4d21-b454-778d6eab773d", "Memory Failure", @"Enumeration Entry")]
        MemoryFailure = 512,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.LostStaticData", "cb1619ee-5e55-4e86-88dd-865f6cea2ea4", "Lost static data", @"Enumeration Entry")]
        LostStaticData = 1024,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.LostNVData", "41aeb0d3-cd72-4543-86d6-7f4899802fab", "Lost NV data", @"Enumeration Entry")]
        LostNVData = 2048,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.ReadbackCheckFailed", "8ad0cf40-a4b6-4b07-b0bf-4eee42a0cb17", "Readback Check Failed", @"Enumeration Entry")]
        ReadbackCheckFailed = 4096,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.DeviceNeedsMaintenanceNow", "364ff1e3-a9e7-4210-888f-621bb76d903c", "Device needs Maintenance now", @"Enumeration Entry")]
        DeviceNeedsMaintenanceNow = 8192,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.PowerUp", "2f3b607d-9061-4f99-a442-1f0f1dc71ac6", "Power Up", @"Enumeration Entry")]
        PowerUp = 16384,
        /// <summary>
        /// Unlike the entries above, the last argument here is "Out of Service" rather than
        /// "Enumeration Entry", and the fourth is the abbreviation "OOS". As bit 15 (1 &lt;&lt;
        /// 15), this is the highest error bit, so all sixteen defined bits fit in the low 16 bits
        /// of the uint.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockError.OutOfService", "5431cedc-c362-44b5-bc17-d5b20f781096", "OOS", "Out of Service")]
        OutOfService = 32768
    }

    /// <summary>
    /// BitEnumeration MODE_BLK
    /// </summary>
    [FlagsAttribute]
    public enum EBlockMode : uint
    {
        /// <summary>
        /// Zero and hidden like EBlockError.None; a mode value of 0 has no mode bit set.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.None", "8f0c0cbe-dd66-468f-9bbc-dda8a0e356f7", "", @"Enumeration Entry")]
        [EnumEntryVisible(false)]
        None = 0,
        /// <summary>
        /// Mode bits run from 1 (Rout) to 128 (Oos), eight bits in all, so every defined
        /// combination fits in the low byte even though the type is uint. For example, Auto | Man |
        /// Oos = 8 + 16 + 128 = 152.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.Rout", "67f9f7fa-0af9-4181-a999-b8d0b221f107", "Rout", "Rout")]
        Rout = 1,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.RCas", "06e955d6-4e96-4a7f-8c91-dcbc348a6e80", "RCas", "RCas")]
        RCas = 2,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.Cas", "390f3e45-e375-4b86-a4c4-c3dc783cd0e9", "Cas", "Cas")]
        Cas = 4,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.Auto", "d115ba2c-a8dd-4cea-9547-d9c63e5704a5", "Auto", "Auto")]
        Auto = 8,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.Man", "1fa18739-46bf-48d7-b576-e824fe75f15b", "Man", "Man")]
        Man = 16,
        /// <summary>
        /// LO is hidden with EnumEntryVisible(false), as is IMan below, while the other five named
        /// modes carry no such attribute.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.LO", "1bbc2ba9-7912-48be-8ea9-b842bcf9abb9", "LO", "LO")]
        [EnumEntryVisible(false)]
        LO = 32,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.IMan", "f8090e90-1790-49aa-bf0e-60826c2c7f87", "IMan", "IMan")]
        [EnumEntryVisible(false)]
        IMan = 64,
        /// <summary>
        /// Oos is the highest mode bit, 1 &lt;&lt; 7.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockMode.Oos", "401a56fe-9c38-48bc-aed4-ff6afbd1226c", "Oos", "Oos")]
        Oos = 128
    }
}
