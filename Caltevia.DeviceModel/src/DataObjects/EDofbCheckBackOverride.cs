/*
 * Flag set of check-back conditions for a discrete output, stored as a uint bit mask so several
 * conditions can be active at once. Every member carries a localized label, and all except
 * CB_FAIL_SAFE also carry a help text. The twelve members occupy bit 0, bits 5 and 6, and bits 14
 * through 22. No member has the value 0, so an empty mask has no named member and formats as the
 * number 0. Combined values format as a comma-separated list of names; for example,
 * CB_LEAD_BREAK_VALVE | CB_SHORT_CIRCUIT_VALVE is 0x60 and prints both names.
 */
using System;
using BrinoLin.Infrastructure.Localization;
using PrireLin;
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// VCTB valueConstants for 'DOFB_CHECK_BACK_OVERRIDE'
    /// </summary>
   [Flags]
    public enum EDofbCheckBackOverride : uint
    { /// <summary> Output is set to fail-safe state</summary>
        /// <summary>
        /// Bit 0 is the only member without an EnumEntryHelp attribute, so only a label is
        /// available for it. The next member starts at bit 5, leaving bits 1 to 4 unnamed. A mask
        /// containing any unnamed bit cannot be split into member names, so flag formatting prints
        /// the whole value as a number.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_FAIL_SAFE.Label", @"89360cd6-98d5-4b3b-8ca8-db24c8978c5c", @"Output is set to fail-safe state", @".")]
        CB_FAIL_SAFE = 0x00000001,
        /// <summary> Check-back Call: LeadBreakValve</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_LEAD_BREAK_VALVE.Label", @"a9ed23b6-e68f-47fa-ae66-a9b3b490a890", @"Lead breakage at valve connection", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_LEAD_BREAK_VALVE.Help", @"7abead0a-f47a-45a0-8aba-25c9eabdb256", @"Indicates a lead breakage of the valve connection.", @".")]
        CB_LEAD_BREAK_VALVE = 0x00000020,
        /// <summary> Check-back Call: ShortCircuitValve</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_SHORT_CIRCUIT_VALVE.Label", @"50cc3fd8-655f-4930-8f8a-3dbb2ed63052", @"Lead short circuit at valve connection", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_SHORT_CIRCUIT_VALVE.Help", @"bdc57841-7f46-4c74-b7ec-aed4656ba2b6", @"Indicates a lead short circuit of the valve connection.", @".")]
        CB_SHORT_CIRCUIT_VALVE = 0x00000040,
        /// <summary> Check-back Call: check valve inact</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_CONTR_INACT.Label", @"3b2190bc-5eb2-455f-be33-d7b0b3344ef0", @"Valve in mechanical fail-safe position", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_CONTR_INACT.Help", @"d7fe0ef1-a26a-4d8c-a02e-11ac38e889f9", @"Valve moved into mechanical fail-safe position", @".")]
        CB_CONTR_INACT = 0x00004000,
        /// <summary>
        /// Bit 15 follows CB_CONTR_INACT at bit 14. From here up to CB_TRAVEL_BLOCKED at bit 22 the
        /// bits run without gaps; for example, CB_SELFTEST | CB_TOT_VALVE_TRAV is 0x18000. Its
        /// label and help text are the same sentence.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_SELFTEST.Label", @"37e50524-d008-4afc-a6a4-327507db9ed4", @"Cyclic function test in progress", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_SELFTEST.Help", @"2b773c2b-6562-4541-ac39-d7a15b051240", @"Cyclic function test in progress", @".")]
        CB_SELFTEST = 0x00008000,
        /// <summary> Check-back Call: total valve travel</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TOT_VALVE_TRAV.Label", @"799c2512-f2eb-4e00-8669-da10e52e4f61", @"Stroke count limit exceeded", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TOT_VALVE_TRAV.Help", @"78bcae3e-80e8-4e4d-b4b0-5d4351139ae7", @"Indicates that the total valve stroke count limit is exceeded", @".")]
        CB_TOT_VALVE_TRAV = 0x00010000,
        /// <summary> Check-back Call: Breakaway_time fail safe position</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_BREAK_TIME_OPEN_TO_CLOSE.Label", @"e0635149-0382-4b64-82f9-413f8c8a3ced", @"Open to Close breakaway time limit exceeded", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_BREAK_TIME_OPEN_TO_CLOSE.Help", @"56b61467-6713-45a1-bc98-8f199dfe1aaa", @"Limit for breakaway time of change from OPEN to CLOSE exceeded.", @".")]
        CB_BREAK_TIME_OPEN_TO_CLOSE = 0x00020000,
        /// <summary> Check-back Call: Breakaway_time process position</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_BREAK_TIME_CLOSE_TO_OPEN.Label", @"05c8d927-a013-436f-9423-5a2a19bfa82d", @"Close to Open breakaway time limit exceeded", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_BREAK_TIME_CLOSE_TO_OPEN.Help", @"efa17b69-c573-4dfc-832f-4b271782b647", @"Limit for breakaway time of change from CLOSE to OPEN exceeded.", @".")]
        CB_BREAK_TIME_CLOSE_TO_OPEN = 0x00040000,
        /// <summary>
        /// Bit 19 sits beside CB_SELFTEST at bit 15 in meaning: one reports a cyclic test in
        /// progress, this one a failed test. Being separate flags, both can be set at once, giving
        /// 0x88000.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_CYCLE_TEST.Label", @"6f42058d-627e-4e2e-8513-516198d37d0c", @"Cyclic function test error", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_CYCLE_TEST.Help", @"de08ae6b-aa35-4d6a-86d6-ed0afdac3c25", @"An error occurred during the cyclic function test.", @".")]
        CB_CYCLE_TEST = 0x00080000,
        /// <summary> Check-back Call: Travel_time fail safe position</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TRAVEL_TIME_OPEN_TO_CLOSE.Label", @"e876d922-1335-4c14-ae57-eb9d570adeaa", @"Open to Close transit time limit exceeded", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TRAVEL_TIME_OPEN_TO_CLOSE.Help", @"edd105cb-4f32-40dd-a518-419aedf01510", @"Limit for transit time from OPEN to CLOSE exceeded.", @".")]
        CB_TRAVEL_TIME_OPEN_TO_CLOSE = 0x00100000,
        /// <summary> Check-back Call: Travel_time process position</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TRAVEL_TIME_CLOSE_TO_OPEN.Label", @"f842a981-3212-4591-a709-a55fde110c40", @"Close to Open transit time limit exceeded", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TRAVEL_TIME_CLOSE_TO_OPEN.Help", @"fdf54912-3237-4f53-aeeb-b3ba502fad6c", @"Limit for transit time from CLOSE to OPEN exceeded.", @".")]
        CB_TRAVEL_TIME_CLOSE_TO_OPEN = 0x00200000,
        /// <summary> Check-back Call: Travel</summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TRAVEL_BLOCKED.Label", @"d43501f7-c6f4-4e30-a8e1-71734b45a8ab", @"Pilot valve or actuator mechanically blocked", @".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", @"EDofbCheckBackOverride.CB_TRAVEL_BLOCKED.Help", @"d5f69da5-2de7-4c61-86fb-433f779d533e", @"Pilot valve or actuator mechanically blocked.", @".")]
        CB_TRAVEL_BLOCKED = 0x00400000,
    }
}
