/*
 * Names the bits of the PhysicalBlock FEATURE entry as a uint flag set, so one value can record
 * several features at once. Each bit carries a label attribute with the Strings resource base, a
 * key under PhysicalBlock.FEATURE, an identifier and an English text.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;
    /// <summary>
    /// The five members use bits 0 to 4, so all of them together equal 0x1F. Any higher bit has no
    /// name and makes ToString print the plain number. Example: 0x01 | 0x08 = 0x09 prints as
    /// Condensed_Status, MS1_AR.
    /// </summary>
    [System.Flags()]
    public enum EFeature : uint
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FEATURE.Condensed_Status.Label", "889d1cdf-790d-4688-aeef-7bc121fd811a", "Condensed Status/Diagnosis", "Label for entry of PhysicalBlock 'FEATURE' field")]
        Condensed_Status = 0x01,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FEATURE.Classic_Status.Label", "f73038d7-3b6e-4fc6-b879-2bfddc8ab0e1", "Classic Status/Diagnosis", "Label for entry of PhysicalBlock 'FEATURE' field")]
        Classic_Status = 0x02,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FEATURE.DxB.Label", "534c2fc0-bdb6-4a38-b207-be849d4b3b9b", "Data Exchange Broadcast", "Label for entry of PhysicalBlock 'FEATURE' field")]
        DxB = 0x04,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FEATURE.MS1_AR.Label", "9d2ffa60-96d0-41a0-99f6-afcb18ff3474", "MS1 Application Relationship", "Label for entry of PhysicalBlock 'FEATURE' field")]
        MS1_AR = 0x08,
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.FEATURE.PROFIsafe.Label", "ff57bef4-045f-4479-b566-433971ead3fa", "PROFIsafe Communication", "Label for entry of PhysicalBlock 'FEATURE' field")]
        PROFIsafe = 0x10,
    }
}
