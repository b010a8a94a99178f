/*
 * Lists three fail-safe choices whose labels say how the setpoint is set: the fail-safe value, the
 * last valid setpoint, or the position defined by the actuator action. It is a plain int enum with
 * values 0 to 2 and a label per member under FsafeTypeXOFB keys.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Values 0 and 1 share their names with EFsafeTypeXIFB, but value 2 carries a different label
    /// and there is no 3. Converting between the two types by number therefore does not keep the
    /// label.
    /// </summary>
    public enum EFsafeTypeXOFB : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXOFB.FsafeValue", "7e42f025-6a35-4142-be8d-df158b67c409", "Use fail-safe value as Setpoint", ".")]
        FsafeValue = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXOFB.UseLastValidValue", "4f8d39ea-d709-4a91-9bff-efddf045b4af", "Use last valid Setpoint value", ".")]
        UseLastValidValue = 1,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FsafeTypeXOFB.UseActuatorAction", "077e1f77-6ba9-488c-aa90-cc3ea5680c6b", "Use position defined by Actuator action", ".")]
        UseActuatorAction = 2,
    }
}
