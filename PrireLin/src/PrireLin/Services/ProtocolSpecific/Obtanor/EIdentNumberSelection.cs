/*
 * Lists the choices for the PhysicalBlock IDENT_NUMBER_SELECTOR entry as a plain int enum, one
 * choice per value. Each choice is labelled through the Strings resource under a
 * PhysicalBlock.IDENT_NUMBER_SELECTOR key. The labels separate profile-specific from
 * manufacturer-specific ident numbers and name the profile version each one follows.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;
    /// <summary>
    /// Values 0 to 3 are consecutive, then AdaptionMode jumps to 127. Code that maps a stored
    /// number must not treat 4 to 126 as members, because such a number still casts to this type
    /// and prints as the bare number.
    /// </summary>
    public enum EIdentNumberSelection : int
    {
        /// <summary>
        /// Zero is the default, so an unset field selects ProfileSpecific.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.ProfileSpecific.Label", "5ca61557-7abb-4b28-bbe8-465701067440", "Profile Specific Ident Number", "Label for entry of PhysicalBlock 'IDENT_NUMBER_SELECTOR' field")]
        ProfileSpecific = 0,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.ManufacturerSpecific_v3x.Label", "f04a8166-5a7d-403a-a9f4-87c393d01140", "Manufacturer Specific Ident Number acc. to PA Profile 3.x", "Label for entry of PhysicalBlock 'IDENT_NUMBER_SELECTOR' field")]
        ManufacturerSpecific_v3x = 1,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.ManufacturerSpecific_v20.Label", "97f30e46-5807-46f4-baa8-7e8e02a2d4eb", "Manufacturer Specific Ident Number acc. to PA Profile 2.0", "Label for entry of PhysicalBlock 'IDENT_NUMBER_SELECTOR' field")]
        ManufacturerSpecific_v20 = 2,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.ProfileSpecificMultiVar.Label", "927abb89-b758-4377-a0c2-648a527da7ae", "Profile Specific Ident Number of Multi-Variable Device", "Label for entry of PhysicalBlock 'IDENT_NUMBER_SELECTOR' field")]
        ProfileSpecificMultiVar = 3,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.AdaptionMode.Label", "19f6e4f1-64a2-4540-b80f-000f87f9e205", "Adaption Mode", "Label for entry of PhysicalBlock 'IDENT_NUMBER_SELECTOR' field")]
        AdaptionMode = 127,
    }
}
