/*
 * Names four input fault conditions as a uint flag set, so several can be reported in one value.
 * Each bit is labelled through the Strings resource under an InputFault key.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;
    /// <summary>
    /// Bits 0 to 3 are used, 0xF in all. Zero has no member and prints as 0, meaning no fault bit
    /// is set. Example: 0x1 | 0x4 = 0x5 prints as UnderRange, LeadBreakage.
    /// </summary>
    [System.Flags()]
    public enum EInputFault : uint
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputFault.UnderRange", "5e0c764b-3ca4-47af-bc75-e9f802060214", "Under Range", ".")]
        UnderRange = 0x1,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputFault.OverRange", "fe9ffee0-9c26-4356-bf27-a265dfc49029", "Over Range", ".")]
        OverRange = 0x2,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputFault.LeadBreakage", "edda5474-d882-4433-b11b-56c548b0e7bf", "Lead Breakage", ".")]
        LeadBreakage = 0x4,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "InputFault.ShortCircuit", "105821aa-2603-428c-9872-c88b5aab2203", "Short Circuit", ".")]
        ShortCircuit = 0x8,
    }
}
