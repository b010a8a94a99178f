/*
 * Six sequential int choices that name which diagnosis condition a status is tied to, with None
 * meaning no link. Each choice carries a display label.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    #region Using Directives
    using PrireLin.Infrastructure.Helper;
    #endregion Using Directives

    public enum EDiagStatusLinkDiagnosis : int
    {
        /// <summary>
        /// There are no explicit values, so None is 0 and each later member is one higher, ending
        /// with DIA_FUNCTION_CHECK at 5. Inserting a member mid-list shifts every later value.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkDiagnosis.None", "bcea8567-d836-45dc-b599-3aa26995715b", "No Effect", ".")]
        None, //Value = 0
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkDiagnosis.DIA_MAINTENANCE", "50d6a4bf-4558-4b60-9d3d-53781745d635", "DIA_MAINTENANCE", ".")]
        DIA_MAINTENANCE, 
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkDiagnosis.DIA_MAINTENANCE_DEMAND", "d956023f-b1f3-4a20-8057-4b6a55bcb054", "DIA_MAINTENANCE_DEMAND", ".")]
        DIA_MAINTENANCE_DEMAND,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkDiagnosis.DIA_MAINTENANCE_ALARM", "94a2a58b-8b16-4b54-8090-45334b9bcecf", "DIA_MAINTENANCE_ALARM", ".")]
        DIA_MAINTENANCE_ALARM, 
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkDiagnosis.DIA_INV_PRO_COND", "83991d16-9fad-445f-91ab-f079cff9d2dd", "DIA_INV_PRO_COND", ".")]
        DIA_INV_PRO_COND,
        /// <summary>
        /// These are ordinals, not bit masks, so OR gives another member: DIA_MAINTENANCE |
        /// DIA_MAINTENANCE_DEMAND is 1 | 2 = 3, which is DIA_MAINTENANCE_ALARM. Names shared with
        /// EDiagnosis_PAProfile do not share values; DIA_FUNCTION_CHECK is 5 here but 0x40000
        /// there.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DiagStatusLinkDiagnosis.DIA_FUNCTION_CHECK", "ef7ba153-ef8f-44b4-aff2-c53bdcc09029", "DIA_FUNCTION_CHECK", ".")]
        DIA_FUNCTION_CHECK
    } // EDiagStatusLinkDiagnosis 
} // PrireLin.Services.ProtocolSpecific.Obtanor
