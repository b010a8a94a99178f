using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Diagnosis station status2 model.
    /// </summary>
    [Flags]
    public enum EDiagnosis_StationStatus2 : byte
    {
        /// <summary>
        /// Prm_Req.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Prm_Req.Label", "d83cd6e3-5c2a-41d1-b5fe-d6338878b630", "Parameter request", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Prm_Req.Help", "d9fb58ce-8710-41c8-a2e6-b6495498aa33", "If the DP-Slave sets this bit the respective DP-Slave shall be reparameterized and reconfigured. The bit remains set until parameterization is finished.", "n.a.")]
        Prm_Req = 0x01,
        /// <summary>
        /// Stat_Diag.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Stat_Diag.Label", "84e41005-4dd8-4d51-b6f5-d88dce074b6f", "Static diag", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Stat_Diag.Help", "79d2a37f-8042-4d93-8bb7-278dc3357d22", "If the DP-Slave sets this bit the DP-Master shall fetch diagnostic informations as long as this bit is reset again. For Example, the DP- Slave sets this bit if it is not able to provide valid user data.", "n.a.")]
        Stat_Diag = 0x02,
        /// <summary>
        /// Fixed_To_1.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Fixed_To_1.Label", "b5f05458-ada1-4ca6-98f3-23e0547ebb4c", "Fixed_To_1", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Fixed_To_1.Help", "2f5d0f4f-5691-4a0d-873a-97633e7608d2", "This bit is set to 1 by the DP-Slave.", "n.a.")]
        [EnumEntryVisible(false)]
        Fixed_To_1 = 0x04,
        /// <summary>
        /// WD_On.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.WD_On.Label", "1b8dac69-1e9e-406c-a558-686e5f7c900e", "Watchdog on", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.WD_On.Help", "e820f7dc-bcf0-4f5f-ac32-b459b129a059", "This bit is set by the DP-Slave as soon as his watchdog control has been activated.", "n.a.")]
        WD_On = 0x08,
        /// <summary>
        /// Freeze_Mode.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Freeze_Mode.Label", "c00ab712-d2b3-41cf-b182-129392f1be72", "Freeze mode", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Freeze_Mode.Help", "c2ffd403-b32b-4188-a4c9-f9b5267a8c71", "This bit is set by the DP-Slave as soon as the respective DP-Slave has received the freeze control command.", "n.a.")]
        Freeze_Mode = 0x10,
        /// <summary>
        /// Sync_Mode.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Sync_Mode.Label", "11b32a1e-9687-4255-82ef-900c95751113", "Sync mode", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Sync_Mode.Help", "09369a50-f725-4d25-ab4f-6c44cf1bd0c9", "This bit is set by the DP-Slave as soon as the respective DP-Slave has received the sync control command.", "n.a.")]
        Sync_Mode = 0x20,
        /// <summary>
        /// Reserved6.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Reserved6.Label", "b3613748-03bf-4855-8788-a28da79d45a3", "Reserved6", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Reserved6.Help", "a263eb11-0379-44c6-9097-bdec8b3a1d06", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved6 = 0x40,
        /// <summary>
        /// Deactivated.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Deactivated.Label", "8bba977f-d900-4578-b4d5-2a260d1e25fe", "Deactivated", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus2.Deactivated.Help", "03928b59-523e-4209-891c-eff52f4145f8", "This bit is set by the DP-Master as soon as the DP-Slave has been marked inactive within the DP-Slave parameter set and has been removed from cyclic processing. The DP-Slave sets this bit always to zero.", "n.a.")]
        Deactivated = 0x80,
    }
}
