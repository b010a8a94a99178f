/*
 * Enumerates the linearization settings a device stores in one byte, with a label attribute on
 * each member that holds, among other arguments, a key built from the member name and readable
 * text. The numbers are sparse: 0, then a run from 101 to 138 with gaps, then 240 to 247. Casting
 * a device byte to this type can give a value no member names, and ToString then prints the bare
 * number.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// Linearization type of a PA transducer or AI block (LIN_TYPE), one byte on the device.
    /// </summary>
    public enum ELinType : int
    {
        /// <summary>
        /// Zero is the value of an unset ELinType field or of default(ELinType). Its key follows
        /// the rule every member here keeps: 'LinType.' followed by the member's own name.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_of_linearization__Not_initialized_", "ae0a934d-3865-453d-bba1-2e648a48001d", "Not initialized", ".")]
        Type_of_linearization__Not_initialized_ = 0,

        /// <summary>
        /// 101 opens the numbered run. Values 1 to 100 have no member, so casting 50 gives an
        /// unnamed ELinType.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Linear__no_T_C_conversion_", "52db5e1f-92b7-432f-8246-77abf2961d18", "Linear (no T/C conversion)", ".")]
        Linear__no_T_C_conversion_ = 101,

        /// <summary>
        /// 102 follows 101 directly, and the run stays unbroken up to 105.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Electromotive_force__mV_", "f756cc8b-4fc5-45fb-8ffa-e422ea31ee82", "Electromotive force (mV)", ".")]
        Electromotive_force__mV_ = 102,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_B__Pt30Rh6___Pt6Rh__IEC_584__", "39ff9e3d-7c57-44e3-b002-6cd11e5ee2a4", "Type B: Pt30Rh6-Pt6Rh (IEC 584)", ".")]
        Type_B__Pt30Rh6___Pt6Rh__IEC_584__ = 103,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_E__Ni10Cr___Cu45Ni__IEC_584__", "efc1fdb2-0b53-4ef6-9c34-acf1898771dd", "Type E: Ni10Cr-Cu45Ni (IEC 584)", ".")]
        Type_E__Ni10Cr___Cu45Ni__IEC_584__ = 104,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_J__Fe___Cu45Ni__IEC_584__", "a88e4afa-8118-4537-b8c5-b5b483f01801", "Type J: Fe-Cu45Ni (IEC 584)", ".")]
        Type_J__Fe___Cu45Ni__IEC_584__ = 105,

        /// <summary>
        /// 106 and 107 are skipped, so this member sits at 108. Casting 106 is legal in C# and
        /// gives an ELinType whose ToString is "106".
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_K__Ni10Cr___Ni__IEC_584__", "baa18303-5ded-44fa-8145-8e1c1a1f0d27", "Type K: Ni10Cr-Ni (IEC 584)", ".")]
        Type_K__Ni10Cr___Ni__IEC_584__ = 108,

        /// <summary>
        /// Next gap: nothing from 109 to 122, so this member is 123.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_N__Ni_Cr_Si___Ni_Si__IEC_584__", "6cb2297b-7b4f-42a8-9fa3-7f6fae8890f8", "Type N: NiCrSi-NiSi (IEC 584)", ".")]
        Type_N__Ni_Cr_Si___Ni_Si__IEC_584__ = 123,

        /// <summary>
        /// 124 and 125 are skipped; this member is 126.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_R__Pt13Rh___Pt__IEC_584__", "30795668-9aaa-4e72-9eaa-d20ff0104c04", "Type R: Pt13Rh-Pt (IEC 584)", ".")]
        Type_R__Pt13Rh___Pt__IEC_584__ = 126,

        /// <summary>
        /// 127 is skipped; this member is 128.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_S__Pt10Rh___Pt__IEC_584__", "e1a0aeb7-5902-4cf1-9f22-6d1c36f0bfbf", "Type S: Pt10Rh-Pt (IEC 584)", ".")]
        Type_S__Pt10Rh___Pt__IEC_584__ = 128,

        /// <summary>
        /// 129 and 130 are skipped; this member is 131.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_T__Cu___Cu45Ni__IEC_584__", "92c2c12a-f665-4e79-9634-ca2af5047aef", "Type T: Cu-Cu45Ni (IEC 584)", ".")]
        Type_T__Cu___Cu45Ni__IEC_584__ = 131,

        /// <summary>
        /// 132 is skipped. From 133 to 138 every value has a member.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_U__Cu___Cu45Ni_DIN_43710_", "b7ccfd2d-8dea-4485-bad0-cc4e9963fe6f", "Type U: Cu-Cu45Ni (DIN 43710)", ".")]
        Type_U__Cu___Cu45Ni_DIN_43710_ = 133,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_L__Fe___Cu45Ni_DIN_43710_", "6b52ffed-a888-4e68-9c89-f04017133907", "Type L: Fe-Cu45Ni (DIN 43710)", ".")]
        Type_L__Fe___Cu45Ni_DIN_43710_ = 134,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_W3__W3Re25_W25Re25__Hoskins_", "ecac1c50-bf28-43f5-82ed-b78cc68cd849", "Type W3: W3Re25-W25Re25 (Hoskins)", ".")]
        Type_W3__W3Re25_W25Re25__Hoskins_ = 135,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_W5__W5Re26_W26Re26__Hoskins_", "bd5e2a5f-1248-47fa-af5c-a5990e18ddb8", "Type W5: W5Re26-W26Re26 (Hoskins)", ".")]
        Type_W5__W5Re26_W26Re26__Hoskins_ = 136,

        /// <summary>
        /// From 137 on, each member name ends with its own value, and the label key carries the
        /// same suffix. Renaming such a member means editing the key text as well if the two are to
        /// stay matched.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_LR__Ni18Cr18Co___NiSi_Cu43Ni_CN50__Applied_Rsrch_Lab__137", "48a59091-af00-48ef-b8a2-5aef77daf812", "Type LR: Ni18Cr18Co-NiSi/Cu43Ni CN50 (Applied Rsrch Lab)", ".")]
        Type_LR__Ni18Cr18Co___NiSi_Cu43Ni_CN50__Applied_Rsrch_Lab__137 = 137,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Type_XK__NiCr___CuNi_Cu56Ni44__GOST_R_8_585_2001_138", "61ee1b52-008a-4598-bc0f-b3f715c1f876", "Type XK: NiCr-CuNi Cu56Ni44 (GOST R 8.585-2001)", ".")]
        Type_XK__NiCr___CuNi_Cu56Ni44__GOST_R_8_585_2001_138 = 138,

        /// <summary>
        /// The values jump from 138 to 240, so 139 to 239 have no members. From 240 to 247 the run
        /// is unbroken, one member per value, and every name starts with 'Other_Based_on_'.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_PT100__IEC_751__240", "fddd127c-cc6d-463b-8855-d8af4c8ba9c6", "Other, based on PT100 (IEC 751)", ".")]
        Other_Based_on_PT100__IEC_751__240 = 240,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_PT200__IEC_751__241", "78ae7a5d-7c5a-4d27-bf6e-28e5f0fc8f4e", "Other, based on PT200 (IEC 751)", ".")]
        Other_Based_on_PT200__IEC_751__241 = 241,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_PT500__IEC_751__242", "60b4f7e5-dab4-4cf4-b0a7-8785cb8f85a9", "Other, based on PT500 (IEC 751)", ".")]
        Other_Based_on_PT500__IEC_751__242 = 242,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_PT1000__IEC_751__243", "0a37538a-c8dc-494d-bf1f-3da89a26bfc7", "Other, based on PT1000 (IEC 751)", ".")]
        Other_Based_on_PT1000__IEC_751__243 = 243,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_NICKEL_100__DIN_43760__244", "308bb78a-7fd1-496f-ba75-4782a2bfe0ad", "Other, based on NICKEL 100 (DIN 43760)", ".")]
        Other_Based_on_NICKEL_100__DIN_43760__244 = 244,

        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_NICKEL_120__MIL_3768__245", "da736ab6-b2af-474f-9e31-2a4449c290a1", "Other, based on NICKEL 120 (MIL 3768)", ".")]
        Other_Based_on_NICKEL_120__MIL_3768__245 = 245,

        /// <summary>
        /// The COPPER members spell part of their names with underscores between single letters,
        /// and their keys repeat that spelling exactly.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_COPPER_10__G_O_S_T__6651___94__246", "4c52dfd4-4cc6-4524-89d2-a7767beeb2ef", "Other, based on COPPER 10 (GOST 6651-94)", ".")]
        Other_Based_on_COPPER_10__G_O_S_T__6651___94__246 = 246,

        /// <summary>
        /// 247 is the highest value, so every member fits in the single byte the device stores,
        /// although the declared base type is int.
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabelAttribute("PrireLin.Services.ProtocolSpecific.Obtanor.Strings", "LinType.Other_Based_on_COPPER_100__G_O_S_T__6651___94__247", "26066ffd-95dd-4838-8c3a-67a97363d7c9", "Other, based on COPPER 100 (GOST 6651-94)", ".")]
        Other_Based_on_COPPER_100__G_O_S_T__6651___94__247 = 247
    }
}
