/*
 * Names the reference junction settings a device byte can hold, each with a label attribute
 * carrying its key and readable text.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Reference junction of a thermocouple input (RJ_TYPE), one byte on the device.
    /// </summary>
    public enum ERjType : int
    {
        /// <summary>
        /// Zero is the default of any enum field, so an ERjType that was never set reads as
        /// NO_REFERENCE.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "RjType.NO_REFERENCE", "bb9077a3-58e6-4252-b5cb-114b29a46db7", "No reference junction", ".")]
        NO_REFERENCE = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "RjType.INTERNAL", "ed989371-2759-48a3-8835-a03a8d52252a", "Internal", ".")]
        INTERNAL = 1,

        /// <summary>
        /// 2 is the highest value; casting 3 or above gives an unnamed value.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "RjType.EXTERNAL_FIXED", "97739435-c5a2-4dee-85bb-d70d459c161c", "External, fixed value", ".")]
        EXTERNAL_FIXED = 2
    }
}
