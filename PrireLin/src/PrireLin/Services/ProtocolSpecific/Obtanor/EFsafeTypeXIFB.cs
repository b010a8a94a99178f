/*
 * Lists four fail-safe choices whose labels say how OUT is set: the fail-safe value, the last
 * valid value, the current value kept, or fail-safe after FSAFE_TIME. It is a plain int enum with
 * a label per member under FsafeTypeXIFB keys.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// FsafeValue is 0 and therefore the type's default, so an unset field selects it. The values
    /// run 0 to 3 without gaps, so 0 &lt;= value &lt;= 3 covers exactly the members.
    /// </summary>
    public enum EFsafeTypeXIFB : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXIFB.FsafeValue", "8c910c44-12c3-44d3-b201-0b2a257dc6fb", "Use fail-safe value as OUT", ".")]
        FsafeValue = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXIFB.UseLastValidValue", "4cc8897d-af3a-410d-aacc-d30b20b0a589", "Use last valid OUT value", ".")]
        UseLastValidValue = 1,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXIFB.KeepCurrentWrongValue", "ec2e795c-dd22-452a-b3ec-066b506b666a", "Keep (wrong calculated) OUT value", ".")]
        KeepCurrentWrongValue = 2,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXIFB.Fsafe_Time", "3f0d4c7e-5a51-4b8e-9c1d-6e2b7a9f0c34", "Fail-safe after FSAFE_TIME", ".")]
        Fsafe_Time = 3,
    }
}
