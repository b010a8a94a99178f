/*
 * Names two general input fault conditions, bit 0 and bit 1, as a uint flag set. Each bit is
 * labelled through the Strings resource under an InputFaultGen key.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;
    /// <summary>
    /// Both bits set gives 0x3, which prints as RJ_Error, HardwareError. Zero has no member.
    /// </summary>
    [System.Flags()]
    public enum EInputFaultGen : uint
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputFaultGen.RJ_Error", "1414b380-13a3-4869-9eb8-e73a7c15340c", "Rj error", ".")]
        RJ_Error = 0x1,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputFaultGen.Hardware_Error", "f6c64fb7-87fb-4892-af93-e1a1f720ca2d", "Hardware error", ".")]
        HardwareError = 0x2,
    }
}
