using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Diagnosis station status3 model.
    /// </summary>
    [Flags]
    public enum EDiagnosis_StationStatus3 : byte
    {
        /// <summary>
        /// Reserved0.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved0.Label", "9626a290-f49b-449a-bf31-0cfc340104aa", "Reserved0", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved0.Help", "dc167186-24dc-4f05-b609-3433e480f4c8", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved0 = 0x01,
        /// <summary>
        /// Reserved1.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved1.Label", "f5366162-9e9a-4a90-8aba-a53bad000ab2", "Reserved1", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved1.Help", "0aa8065c-fc1b-463b-92e6-0367117ae776", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved1 = 0x02,
        /// <summary>
        /// Reserved2.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved2.Label", "a6e16b8e-d1b9-44b4-88e2-7c9572cf065a", "Reserved2", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved2.Help", "cf0fa4b2-80ad-43b1-833f-13840fdf918b", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved2 = 0x04,
        /// <summary>
        /// Reserved3.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved3.Label", "c600872e-459f-4a88-8a2b-49465587dfc5", "Reserved3", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved3.Help", "0b559a79-a9cd-4801-9807-e9804c2ac595", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved3 = 0x08,
        /// <summary>
        /// Reserved4.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved4.Label", "e94f69f1-c35f-4183-bede-1e5b653f83a8", "Reserved4", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved4.Help", "1d7a6391-9a32-437e-8a2b-2c1db3a01f84", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved4 = 0x10,
        /// <summary>
        /// Reserved5.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved5.Label", "409336f8-7724-482b-8136-ae03bfd0dcac", "Reserved5", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved5.Help", "dd51d0ed-aa85-4ee6-8e6f-7a6e9e0aa5d6", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved5 = 0x20,
        /// <summary>
        /// Reserved6.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved6.Label", "099ea113-79e4-448e-8bdc-0b38cf37e4d3", "Reserved6", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Reserved6.Help", "6cd0ce5c-7b09-43e0-b23f-6fa5f24b3bed", "Reserved bit, always 0.", "n.a.")]
        [EnumEntryVisible(false)]
        Reserved6 = 0x40,
        /// <summary>
        /// Ext_Diag_Overflow.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Ext_Diag_Overflow.Label", "dea30a81-1817-4087-8b00-1f5402016313", "Ext diag overflow", "n.a.")]
        [EnumEntryHelp("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "Diagnosis.StationStatus3.Ext_Diag_Overflow.Help", "45c024b4-ca4e-42a1-a05e-5917c7363cfc", "If this bit is set there exists more diagnostic information than specified in Ext_Diag_Data. For Example, the DP-Slave sets this bit if there are more channel diagnostics than the DP-Slave can enter in its send buffer; or the DP-Master sets this bit if the DP-Slave sends more diagnostic information than the DP-Master can enter in its diagnostic buffer.", "n.a.")]
        Ext_Diag_Overflow = 0x80,
    }
}
