/*
 * An int on/off switch with Disabled as 0 and Enabled as 1, each with a display label.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    #region Using Directives
    using PrireLin.Infrastructure.Helper;
    #endregion Using Directives

    public enum ECycleTestCmd : int
    {
        /// <summary>
        /// Disabled is 0, the value default(ECycleTestCmd) holds. Any other int casts without error
        /// but matches no member.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "CycleTestCmd.Disabled", "6cac6dd8-989f-418b-9dce-69782f842f73", "Disabled", ".")]
        Disabled = 0x0,
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "CycleTestCmd.Enabled", "3b8c8b50-c734-414c-bce6-c6cad81b3f21", "Enabled", ".")]
        Enabled = 0x1,
    } // ECycleTestCmd
} // PrireLin.Services.ProtocolSpecific.Obtanor
