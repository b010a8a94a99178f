/*
 * Lists the module types that can be assigned to a slot, with one uint value per type and a label
 * attribute pointing into the Caltevia.DeviceModel.Strings resources. It is not a Flags enum, so a
 * slot takes a single one of these values, not a combination. The values do not follow the
 * declaration order.
 */
namespace Caltevia.DeviceModel.DataObjects
{
    using PrireLin.Infrastructure.Helper;

    public enum ESlotModule : uint
    {
        /// <summary>
        /// EmptyModule is 257 (0x101), right after Ci_Reset at 0x100 and Ci at 0xff, so 0xff to
        /// 0x101 are all taken and a new member needs a value outside them.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.EmptyModule", "36a1b80f-8803-41f6-ba9d-01304702da3f", "No Module", ".")]
        EmptyModule = 257,
        /// <summary>
        /// Di is 769 (0x301) and the analog inputs are 513 and 514 (0x201, 0x202), so the hex
        /// values group by their second byte, with the discrete outputs at 0x4xx.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Di", "d7912c40-da0d-46dc-90a0-d44aab00c9d1", "Discrete Input (DI) [0x91]", ".")]
        Di = 769,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Ai_Short", "164975ac-8c3f-4bd1-a8c5-9d70799f07c1", "Analog Input (AI, short) [0x94] ", ".")]
        Ai_Short = 513,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Ai_Long", "3d739d72-4595-47dc-88e2-f19260e462f8", "Analog Input (AI, long) [0x42, 0x84, 0x08, 0x05]", ".")]
        Ai_Long = 514,
        /// <summary>
        /// Ci (255) and Ci_Reset (256) sit outside that grouping, and their labels end with a
        /// descriptive phrase instead of a dot.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Ci", "e002f78a-c57e-471a-b254-52a22c82652f", "Counter Input [0x42, 0x84, 0x07, 0x05]", "counter input")]
        Ci = 0xff,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Ci_Reset", "5fa96f89-702d-4672-8771-29ca3a5393c8", "Counter Input (with reset option) [0xC3, 0x80, 0x84, 0x05, 0x07, 0x05]", "counter input with reset option in output data")]
        Ci_Reset = 0x100,
        /// <summary>
        /// The seven discrete output variants run from 0x401 to 0x407 without gaps, in the order
        /// listed.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_Sp", "728df29b-2d7b-4248-90ae-9fb50043658d", "Discrete Output (DO, SP_D) [0xA1]", ".")]
        Do_Sp = 0x401,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_SpRb", "41da4248-16a1-497c-a3b8-37ba2475c186", "Discrete Output (DO, SP_D + READBACK_D) [0xC1, 0x81, 0x81, 0x83]", ".")]
        Do_SpRb = 0x402,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_SpCb", "6668117a-ce34-47d5-9ba9-43d10182ffe4", "Discrete Output (DO, SP_D + CHECK_BACK) [0xC1, 0x81, 0x82, 0x92]", ".")]
        Do_SpCb = 0x403,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_SpRbCb", "4c894168-9899-4f31-a56d-2b685114e657", "Discrete Output (DO, SP_D + READBACK_D + CHECK_BACK) [0xC1, 0x81, 0x84, 0x93]", ".")]
        Do_SpRbCb = 0x404,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_RinRout", "2f89d677-3bfa-487e-8c5c-b5ce05383e40", "Discrete Output (DO, RCAS_IN_D + RCAS_OUT_D) [0xC1, 0x81, 0x81, 0x8C]", ".")]
        Do_RinRout = 0x405,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_RinRoutCb", "386eb5b0-4f2a-41da-a7a0-7461a94e9f1e", "Discrete Output (DO, RCAS_IN_D + RCAS_OUT_D + CHECK_BACK) [0xC1, 0x81, 0x84, 0x9C]", ".")]
        Do_RinRoutCb = 0x406,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ChannelAssignment.ESlotModule.Do_SpRbRinRoutCb", "3ac3608b-482f-41e1-9ccb-8f7980656e18", "Discrete Output (DO, SP_D + READBACK_D + RCAS_IN_D + RCAS_OUT_D + CHECK_BACK) [0xC1, 0x83, 0x86, 0x9F]", ".")]
        Do_SpRbRinRoutCb = 0x407,
    }
}
