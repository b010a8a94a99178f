using PrireLin.Infrastructure.Helper;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
    /// <summary>
    /// Quality of the status byte that leads an FF output parameter (value and status record): the two
    /// highest bits of the byte.
    /// </summary>
    public enum EOutputParameterStatus
    {
        [EnumEntryLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "EOutputParameterStatus.Bad", "c6ab05a4-bc1d-42c5-8890-f6fadc3756aa", "Bad", @"Enumeration Entry")]
        Bad = 0x00,
        [EnumEntryLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "EOutputParameterStatus.Uncertain", "be61aef8-8106-42f0-946d-9ef75ba0781c", "Uncertain", @"Enumeration Entry")]
        Uncertain = 0x40,
        [EnumEntryLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "EOutputParameterStatus.GoodNonCascade", "a861aa47-ff13-46d7-8776-e03fdf60c9ad", "Good (Non-Cascade)", @"Enumeration Entry")]
        GoodNonCascade = 0x80,
        [EnumEntryLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "EOutputParameterStatus.GoodCascade", "cf257245-4b2f-4abd-8e90-b6901c76e150", "Good (Cascade)", @"Enumeration Entry")]
        GoodCascade = 0xC0
    }
}
