/*
 * Names the four feedback positions as a plain int enum with consecutive values 0 to 3. Each
 * member is labelled through the Strings resource under a FeedbackPosition key.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// This is not a Flags enum, so Open and Closed are separate states rather than combinable
    /// bits. Because NotInitialized is 0, a newly created field or array element of this type reads
    /// as NotInitialized until it is set.
    /// </summary>
    public enum EFeedbackPosition : int
    {
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FeedbackPosition.NotInitialized", "470385bc-4bed-429d-a9e6-e5ea7d0663bd", "Not initialized", ".")]
        NotInitialized = 0,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FeedbackPosition.Closed", "e36ad453-eae2-4fe5-ac05-5b9776c9d294", "Closed", ".")]
        Closed = 1,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FeedbackPosition.Open", "1dcd1ef5-fc24-4705-a45b-55ed0da9d57c", "Open", ".")]
        Open = 2,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "FeedbackPosition.Intermediate", "6a3cacfc-efe6-4881-ac84-76f6bf2df735", "Intermediate", ".")]
        Intermediate = 3,
    }
}
