/*
 * Lists the actions selectable for the PhysicalBlock FACTORY_RESET entry as a plain int enum, one
 * value per action. Each value carries a label attribute naming the Strings resource base, a key
 * under PhysicalBlock.FACTORY_RESET, an identifier and an English text.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;
    /// <summary>
    /// This is not a Flags enum, so a stored value is a single action, never a combination. The
    /// values are not contiguous (0 to 3, then 2506 and 2712), so a range check such as value &lt;=
    /// 3 misses the last two. Enum.IsDefined tests membership, and casting any other int still
    /// compiles and prints as the number.
    /// </summary>
    public enum EFactoryReset : int
    {
        /// <summary>
        /// Zero is default(EFactoryReset), so an unset field or a new array element reads as None.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FACTORY_RESET.None.Label", "88ce0ada-05fc-428c-be7e-b1f1780c42c4", "No action", "Label for entry of PhysicalBlock 'FACTORY_RESET' field")]
        None = 0,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FACTORY_RESET.ResetToDefaults.Label", "1dd2426b-6315-4332-a08d-e218f92836b9", "Reset To Defaults", "Label for entry of PhysicalBlock 'FACTORY_RESET' field")]
        ResetToDefaults = 1,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FACTORY_RESET.ResetInformationalParams.Label", "5b0cab1d-ed94-44fc-8b1c-cfe24c4395d5", "Reset Informational Params", "Label for entry of PhysicalBlock 'FACTORY_RESET' field")]
        ResetInformationalParams = 2,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FACTORY_RESET.ResetDeviceParams", "112249d6-3c0b-4a79-9977-6925c75988aa", "Reset Device Parameters", "Label for entry of PhysicalBlock 'FACTORY_RESET' field")]
        ResetDeviceParams = 3,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FACTORY_RESET.Restart.Label", "6abd0a55-5534-435d-af96-d5975a3c7b5b", "Restart", "Label for entry of PhysicalBlock 'FACTORY_RESET' field")]
        Restart = 2506,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FACTORY_RESET.ResetBusAddress.Label", "5ed61a27-7813-4480-b2dc-05a06107fa33", "Reset Bus Address", "Label for entry of PhysicalBlock 'FACTORY_RESET' field")]
        ResetBusAddress = 2712,
    }
}
