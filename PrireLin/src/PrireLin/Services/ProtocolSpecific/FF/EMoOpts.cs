/*
 * Defines a 16-bit flag set stored in a uint, split into two groups of eight: the Value members
 * fill the low byte and the Restart members fill the next byte. Callers combine members with
 * bitwise OR, so any mix of the sixteen bits forms one value. Each member carries a label
 * attribute and a help attribute. Both name the same resource set and give a key shared by the
 * whole group, a per-entry GUID, default text with a {0} placeholder, a context string and the
 * member's index within its group.
 */
using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.FF
{
    /// <summary>
    /// Because of Flags, ToString on a combined value lists the set member names separated by
    /// commas instead of printing a bare number. Zero has no named member, so an empty set prints
    /// as "0". Bits 16 to 31 of the uint are never used by any member.
    /// </summary>
    [Flags]
    public enum EMoOpts : uint
    {
        /// <summary>
        /// Every Value label in this group repeats the key "EMoOpts.Value" and the same default
        /// text. Entries differ only by GUID and by the trailing number, here 1, which matches the
        /// digit in the member name.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "f7b0b283-9fa1-4248-877b-4b975943f89b", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 1)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "92d0cf61-ff15-4d55-9360-e03c2aab37e5", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 1)]
        Value1 = 0x00001,
        /// <summary>
        /// Each Value member doubles the one before it, so no two members share a bit: Value2 is
        /// 0x02 and Value3 is 0x04.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "0a955c11-6245-49f0-9b6e-bddf26aa43cb", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 2)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "b061f659-c595-4a8e-8df0-561db2c08a0f", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 2)]
        Value2 = 0x00002,

        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "2e6d4b13-112e-4451-a739-f046f61a9293", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 3)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "64a409fd-4f93-428b-b890-daf3e1214b38", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 3)]
        Value3 = 0x00004,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "db93fe5c-e67a-4b11-800f-4bccb5e5a642", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 4)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "6bbd7fad-ed8f-47a0-a00d-9089e5fefccd", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 4)]
        Value4 = 0x00008,

        /// <summary>
        /// Value5 starts the upper half of the low byte. Masking with 0x00FF isolates the whole
        /// Value group: 0x00FF holds all eight Value bits, Value1 through Value8.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "288f91a6-e623-4c84-8273-6643e427ff35", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 5)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "1a5eb3bf-a8ba-42e1-b092-e3b7c0480d82", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 5)]
        Value5 = 0x00010,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "03f9cdf7-4163-4549-8b6e-cc9279d8172c", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 6)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "e8ab3b06-0759-47ee-b201-c86841d646c7", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 6)]
        Value6 = 0x00020,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "9208a3b8-5c78-4b66-8d3f-aea48ab0613d", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 7)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "9623edf2-c7d0-412b-b533-b701a57e6021", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 7)]
        Value7 = 0x00040,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Value", "40e83165-a587-49d3-93ae-d6de81d4522c", "Faulstate on Value {0}", "BitEnumeration MO_OPTS", 8)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Value.Help", "0178ef03-ae32-4f61-9d42-ffa9f81b00fd", "Use Faultstate on Value {0}", "Help BitEnumeration MO_OPTS", 8)]
        Value8 = 0x00080,
        /// <summary>
        /// Restart members mirror the Value group one byte higher, with Restart n equal to Value n
        /// shifted left by 8. For example, Restart1 is 0x100, which is 0x01 &lt;&lt; 8. Masking
        /// with 0xFF00 isolates the Restart group.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "fa5c52c4-c92a-405e-830d-3ac9b22002cd", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 1)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "3dd0964e-6f67-4490-a3ce-63eccabbe4f4", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 1)]
        Restart1 = 0x00100,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "1f522196-c9ac-420f-8b37-41211b31b160", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 2)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "53dfb71b-3d6c-4eb4-9a5a-2c87b0a512d5", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 2)]
        Restart2 = 0x00200,

        /// <summary>
        /// Example: Value3 | Restart3 gives 0x0004 | 0x0400, which is 0x0404. Shifting that right
        /// by 8 and masking with 0xFF gives 0x04, the same bit pattern as Value3.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "0e20116d-e149-4b2c-8539-b47834db2919", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 3)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "84d541d3-8227-4b2e-91c7-ac52f8898de9", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 3)]
        Restart3 = 0x00400,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "5d8249d7-dcdd-4c3f-b009-def4c93caab5", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 4)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "53cfec8a-9747-41f1-b654-6c2a5f98ae9f", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 4)]
        Restart4 = 0x00800,

        /// <summary>
        /// The help entries follow the label entries, using the key "EMoOpts.Restart.Help" with the
        /// same trailing index as the label.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "105c4ede-80d2-4008-b4f1-b09eb6d2812b", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 5)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "915d839a-2cdb-46f2-9971-e248782b1743", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 5)]
        Restart5 = 0x01000,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "e4c64fc9-bb97-407b-806d-8e68ad4bc13f", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 6)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "64148887-bfd1-4730-80cb-071931434fff", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 6)]
        Restart6 = 0x02000,
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "e5cea98a-109c-4376-b129-2a2b9d4a40e7", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 7)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "9806b720-f514-4e3b-b536-e8f48272a2a1", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 7)]
        Restart7 = 0x04000,
        /// <summary>
        /// Restart8 is the highest bit defined, 0x8000. OR-ing all sixteen members yields 0xFFFF.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EMoOpts.Restart", "3afeef30-50c1-453f-94bd-9c4c32e3740d", "Faulstate Value on restart {0}", "BitEnumeration MO_OPTS", 8)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EMoOpts.Restart.Help", "2235dbe2-38b0-4fe2-a70f-ed4c2e8ad0a0", "Use Faultstate Value on restart {0}", "Help BitEnumeration MO_OPTS", 8)]
        Restart8 = 0x08000,

    };
}
