/*
 * Nine sequential int choices, each pairing a quality word (GOOD, UNCERTAIN or BAD) with a reason
 * such as maintenance, process condition or function check. Each choice carries a display label
 * giving that pairing as text.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    #region Using Directives
    using PrireLin.Infrastructure.Helper;
    #endregion Using Directives

    public enum EDiagStatusLinkStatus : int
    {
        /// <summary>
        /// With no explicit values, Good_Ok is 0 and each later member is one higher, up to
        /// Good_FunctionCheck at 8. Reordering members changes every value after the move.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Good_Ok", "d8b68467-8414-46a5-8551-246d1a2bc118", "GOOD - ok", ".")]
        Good_Ok,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Good_MaintenanceRequired", "de52f0b7-9844-4a72-9ba1-b9f77958d9b4", "GOOD - maintenance required", ".")]
        Good_MaintenanceRequired,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Good_MaintenanceDemanded", "cd964d23-5b9d-4d65-ba96-eaed517f819f", "GOOD - maintenance demanded", ".")]
        Good_MaintenanceDemanded,
        /// <summary>
        /// Quality words are interleaved rather than grouped: Uncertain_MaintenanceDemanded is 3,
        /// Bad_MaintenanceAlarm 4, Uncertain_ProcessRelated 5. A numeric comparison therefore does
        /// not rank quality.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Uncertain_MaintenanceDemanded", "ebaf4d06-73b2-4e8f-b624-6130a62635f3", "UNCERTAIN - maintenance demanded", ".")]
        Uncertain_MaintenanceDemanded,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Bad_MaintenanceAlarm", "1935d547-d5b0-4ff4-9d4a-ae467f01d4f5", "BAD - maintenance alarm", ".")]
        Bad_MaintenanceAlarm,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Uncertain_ProcessRelated", "ce9d45ee-9f01-41ed-8e3c-2b99c5c989f3", "UNCERTAIN - process related, no maintenance", ".")]
        Uncertain_ProcessRelated,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Bad_ProcessRelated", "99c20161-1be6-43a3-817c-a01324c4747a", "BAD - process related, no maintenance", ".")]
        Bad_ProcessRelated,
        /// <summary>
        /// Bad_FunctionCheck (7) is the only member whose label also names local override.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Bad_FunctionCheck", "fa9a75f4-472c-4a55-96c5-f6dd43fb051c", "BAD - function check / local override", ".")]
        Bad_FunctionCheck,
        /// <summary>
        /// Good_FunctionCheck (8) comes after Bad_FunctionCheck, so the two function-check members
        /// are neighbours with opposite quality words.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkStatus.Good_FunctionCheck", "3c65a897-eca4-40c5-88ea-635eec2766e4", "GOOD - function check", ".")]
        Good_FunctionCheck,
    } // EDiagStatusLinkStatus
} // PrireLin.Services.ProtocolSpecific.Obtanor
