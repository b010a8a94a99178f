/*
 * Defines a 32-bit unsigned bit set of device and valve conditions, as described by the attached
 * texts. Each member owns a single bit, so several conditions can sit in one value and be tested
 * on their own, for example with HasFlag or a bitwise AND. Each member carries a label attribute
 * and a help attribute that name the same resource base, a key of the form
 * DofbCheckBack.<member>.Label or .Help, an identifier and an English text. Code that reads these
 * attributes can therefore show a short name and a longer description for each bit. Members occupy
 * bits 0 to 6, 8 to 11 and 13 to 23; bits 7, 12 and 24 to 31 have none.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;
    /// <summary>
    /// With Flags, ToString lists every set member, joined by commas. A value holding any bit
    /// without a member, such as 128 or 4096, prints as its plain number instead. Example: 1 | 16 =
    /// 17 prints as CB_FAIL_SAFE, CB_DISC_DIR, while 1 | 128 = 129 prints as 129.
    /// </summary>
    [System.Flags()]
    public enum EDofbCheckBack : uint
    {
        /// <summary>
        /// Bit 0, value 1. Zero has no member, so a value with no condition set has no name of its
        /// own and prints as 0.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_FAIL_SAFE.Help", "987e8258-340f-4ec7-b25d-85af5bdd91c3", "Field device in fail-safe active", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_FAIL_SAFE.Label", "e46148fd-445e-41a2-87c3-0369346e510a", "Fail-safe active", ".")]
        CB_FAIL_SAFE = 1,

        /// <summary>
        /// Bit 1, value 2, which marks a request. Bit 2 (CB_LOCAL_OP) is the separate bit for local
        /// control being in effect, and nothing in the type stops both from being set at once.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_REQ_LOC_OP.Help", "f115a780-fe70-4d4b-be5c-d89cab9b0ec9", "Request for local operation at device ", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_REQ_LOC_OP.Label", "bf7a5256-7ebb-488d-946f-ee789753740b", "Local operation requested", ".")]
        CB_REQ_LOC_OP = 2,

        /// <summary>
        /// Bit 2, value 4. Combined with the request bit it gives 2 | 4 = 6.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_LOCAL_OP.Help", "6a61c993-11ad-46d1-953b-7f19e875e03d", "Field device under local control", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_LOCAL_OP.Label", "9463f791-0ae8-44d3-a3d2-867dbb9fbf51", "Local operation enabled", ".")]
        CB_LOCAL_OP = 4,

        /// <summary>
        /// Bit 3, value 8. Its label and help text are the same words.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_OVERRIDE.Help", "b4b79aaa-ae31-41c0-b987-24928be814e2", "Emergency override active", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_OVERRIDE.Label", "152ea168-5f4c-412f-8d7e-fa2ab19a3fba", "Emergency override active", ".")]
        CB_OVERRIDE = 8,

        /// <summary>
        /// Bit 4, value 16. By its text it reports that the measured position differs from the
        /// expected one.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_DISC_DIR.Help", "0c47dfcd-4e03-4008-8a0c-6fc197c7ca63", "Actual position feedback different from expected position", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_DISC_DIR.Label", "df9f5a93-7322-427f-ba33-791b95440dfb", "Position feedback mismatch", ".")]
        CB_DISC_DIR = 16,

        /// <summary>
        /// Bit 5, value 32, is the lead-break bit for the valve connection. Together with the
        /// short-circuit bit that follows, it gives 32 | 64 = 96.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_LEAD_BREAK_VALVE.Help", "9ac289ba-7e4f-4129-bf4b-855e85d363b4", "Indicates a lead break of the valve connection.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_LEAD_BREAK_VALVE.Label", "d280f798-c4de-483f-ab3f-83559f4b6133", "Lead break at valve connection", ".")]
        CB_LEAD_BREAK_VALVE = 32,

        /// <summary>
        /// Bit 6, value 64. The next member jumps to 256, so value 128 (bit 7) has no name.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_SHORT_CIRCUIT_VALVE.Help", "3eb6bc57-1be6-47de-b494-8f3e9dc60ed2", "Indicates a short circuit of the valve connection.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_SHORT_CIRCUIT_VALVE.Label", "511f1f9e-7977-40b6-a542-308fa4693093", "Short circuit at valve connection", ".")]
        CB_SHORT_CIRCUIT_VALVE = 64,

        /// <summary>
        /// Bit 8, value 256, is the open-direction movement bit. The close direction has its own
        /// bit, 512, and both together read as 768.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_ACT_OPEN.Help", "2d8a5d18-b35a-4fc9-b0aa-f1194aa76705", "Actuator is moving towards open direction", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_ACT_OPEN.Label", "994f708d-59bf-45c1-8f28-7da4b1641ad0", "Actuator moving towards open", ".")]
        CB_ACT_OPEN = 256,

        /// <summary>
        /// Bit 9, value 512, is the close-direction movement bit, kept apart from the open bit at
        /// 256.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_ACT_CLOSE.Help", "33cf0599-2546-42a9-8d66-6c042e3f9ce6", "Actuator is moving towards close direction", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_ACT_CLOSE.Label", "8cf51f1c-0a62-4c9d-8be4-8dc71598d102", "Actuator moving towards close", ".")]
        CB_ACT_CLOSE = 512,

        /// <summary>
        /// Bit 10, value 1024. By its text it signals any change to static data.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_UPDATE_EVT.Help", "865bc3fb-9825-4fba-8b39-a7171de85dcd", "The alert generated by any change to the static data of FB and TB", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_UPDATE_EVT.Label", "935928a6-28ad-49bc-aadf-9a3d6045c25b", "Static data changed", ".")]
        CB_UPDATE_EVT = 1024,

        /// <summary>
        /// Bit 11, value 2048. The next member jumps to 8192, so value 4096 (bit 12) has no name.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_SIMULATE.Help", "3a1eca3c-ff20-4969-9295-268bd03c402e", "Simulation of process values is enabled", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_SIMULATE.Label", "85086553-dbfa-44c1-9e4d-7c192af886be", "Simulation enabled", ".")]
        CB_SIMULATE = 2048,

        /// <summary>
        /// Bit 13, value 8192. Its label and help text are the same words.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_CONTR_ERR.Help", "24f84efb-aadb-422b-ab99-1165e21fff09", "Internal control loop disturbed", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_CONTR_ERR.Label", "ee5a31d8-a777-4b0d-8050-04ea77acd4bb", "Internal control loop disturbed", ".")]
        CB_CONTR_ERR = 8192,

        /// <summary>
        /// Bit 14, value 16384. Its help text ties it to a BAD status of OUT_D.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_CONTR_INACT.Help", "c4c1f8fd-743c-42c4-b902-4b81e9750900", "Valve inactive (status OUT_D BAD)", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_CONTR_INACT.Label", "d999c750-68aa-474e-8dd3-cc3177407c9d", "Valve inactive", ".")]
        CB_CONTR_INACT = 16384,

        /// <summary>
        /// Bit 15, value 32768, is the highest member that fits in 16 bits. Every member after it
        /// needs the upper half of the uint.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_SELFTEST.Help", "f3610f7c-e4bf-455a-a590-22d2de447528", "Device under self-test", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_SELFTEST.Label", "8d340e0f-10dd-4ae7-9711-2b13aae85d19", "Device under self-test", ".")]
        CB_SELFTEST = 32768,

        /// <summary>
        /// Bit 16, value 65536, is the first member above 16 bits. Narrowing a value of this type
        /// to ushort would drop this bit and all higher ones.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TOT_VALVE_TRAV.Help", "08a7b610-d766-4ffd-803f-2e80d3103e1e", "Indicates that the total valve travel limit is exceeded", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TOT_VALVE_TRAV.Label", "b05579c4-2125-4e24-975a-11f32fe12f25", "Valve travel limit exceeded", ".")]
        CB_TOT_VALVE_TRAV = 65536,

        /// <summary>
        /// Bit 17, value 131072, is the OPEN to CLOSE break-time bit. The opposite direction is bit
        /// 18, and both together give 393216.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_BREAK_TIME_OPEN_TO_CLOSE.Help", "a8ebe3e0-61d4-455e-a744-22370d7a903c", "Limit for break time of change from OPEN to CLOSE exceeded.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_BREAK_TIME_OPEN_TO_CLOSE.Label", "17daf9b3-1de9-44a0-90cd-4d4db82f2f6a", "Open to Close break time limit exceeded", ".")]
        CB_BREAK_TIME_OPEN_TO_CLOSE = 131072,

        /// <summary>
        /// Bit 18, value 262144. It is the CLOSE to OPEN counterpart of bit 17.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_BREAK_TIME_CLOSE_TO_OPEN.Help", "94bab69a-2624-48fb-85bc-fd80ac028d7a", "Limit for break time of change from CLOSE to OPEN exceeded.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_BREAK_TIME_CLOSE_TO_OPEN.Label", "3507edd4-9776-464f-b661-4c1e7b2662be", "Close to Open break time limit exceeded", ".")]
        CB_BREAK_TIME_CLOSE_TO_OPEN = 262144,

        /// <summary>
        /// Bit 19, value 524288. By its text it reports an error in the internal cycle test.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_CYCLE_TEST.Help", "461ef45a-58e9-420d-bbe4-b9ab6bab8ed5", "Error occurred in the internal cycle test.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_CYCLE_TEST.Label", "458eb720-6c6d-48ad-a698-3e1de6d80ccd", "Cycle test error", ".")]
        CB_CYCLE_TEST = 524288,

        /// <summary>
        /// Bit 20, value 1048576, is the OPEN to CLOSE travel-time bit. The reverse direction is
        /// bit 21, and both together give 3145728.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TRAVEL_TIME_OPEN_TO_CLOSE.Help", "712dfa45-de86-4432-a7b0-a1a5b5fa47e6", "Limit for travel time from OPEN to CLOSE exceeded.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TRAVEL_TIME_OPEN_TO_CLOSE.Label", "f1b0ec91-3dab-4ff1-8ab1-2fb003efb184", "Open to Close travel time limit exceeded", ".")]
        CB_TRAVEL_TIME_OPEN_TO_CLOSE = 1048576,

        /// <summary>
        /// Bit 21, value 2097152. It is the CLOSE to OPEN counterpart of bit 20.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TRAVEL_TIME_CLOSE_TO_OPEN.Help", "c2b2d482-650c-424c-ad83-5c1048288966", "Limit for travel time from CLOSE to OPEN exceeded.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TRAVEL_TIME_CLOSE_TO_OPEN.Label", "7963b8b2-130d-41ec-8c88-0f65899c441d", "Close to Open travel time limit exceeded", ".")]
        CB_TRAVEL_TIME_CLOSE_TO_OPEN = 2097152,

        /// <summary>
        /// Bit 22, value 4194304. Its label and help text both state that the valve is mechanically
        /// blocked.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TRAVEL_BLOCKED.Help", "99748fda-2710-4e23-bebc-6d213733c94d", "Valve mechanically blocked.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_TRAVEL_BLOCKED.Label", "ece9a2c3-f6be-4650-b2d4-bd99b187001f", "Valve mechanically blocked", ".")]
        CB_TRAVEL_BLOCKED = 4194304,

        /// <summary>
        /// Bit 23, value 8388608, is the highest member. All members ORed together give 0xFFEF7F
        /// (16772991), so (value &amp; ~0xFFEF7Fu) != 0 finds any set bit that has no member.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryHelpAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_ZERO_POINT_ERROR.Help", "dd4f4650-70a5-4afc-a832-d98a8c4a130c", "Zero point position cannot be reached.", ".")]
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "DofbCheckBack.CB_ZERO_POINT_ERROR.Label", "2368501f-df81-444e-8894-6eedaca4c73b", "Zero point position error", ".")]
        CB_ZERO_POINT_ERROR = 8388608,
    }
}
