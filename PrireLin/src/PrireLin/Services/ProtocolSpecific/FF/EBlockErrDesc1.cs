/*
 * Bit set of block error description flags for the FF protocol-specific services. Each member is a
 * distinct power of two, covering bits 1 to 24 (2 through 16777216) plus bit 31 (2147483648). Bit
 * 0 and bits 25 to 30 therefore have no member, and no member stands for 0. Every member carries
 * two attributes in "PrireLin.Services.FF.Strings": a label keyed "EBlockErrDesc1.<Name>", whose
 * default text equals the member name, and a help entry keyed "EBlockErrDesc1.<Name>.Help", whose
 * default text repeats the summary. Several help texts are shared, such as the one used by the
 * five scale entries.
 */
using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.FF {
    /// <summary>
    /// The underlying type must be uint, because Period_Of_Exec_is_Zero is 2147483648, one past
    /// int.MaxValue. Combine and test flags with masks; for example, Channel_Not_Init |
    /// Wrong_Channel = 2 + 4 = 6. All named bits together give 33554430 (bits 1 to 24) + 2147483648
    /// = 2181038078. A value with bit 0 set, such as 3, cannot be fully named by members, so
    /// ToString returns the number. A new member needs an unused power of two, both keys and its
    /// own GUIDs, and its keys must stay in step with its name.
    /// </summary>
    [FlagsAttribute]
    public enum EBlockErrDesc1 : uint {
        /// <summary>
        /// Block channel is uninitialized
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Channel_Not_Init", "6b7bc6e1-c7ec-41d6-8a71-0bc57173f446", "Channel_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Channel_Not_Init.Help", "47929199-3c38-4aa3-9cc1-6b5086a740a9", "Block channel is uninitialized", "Help BitEnumeration EBlockErrDesc1")]
        Channel_Not_Init = 2,
        /// <summary>
        /// Block has a wrong channel setting
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Wrong_Channel", "93a156dd-a9b3-40e8-9aec-199350b91471", "Wrong_Channel", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Wrong_Channel.Help", "550e70f0-6f04-466e-92db-dc6623c74d61", "Block has a wrong channel setting", "Help BitEnumeration EBlockErrDesc1")]
        Wrong_Channel = 4,
        /// <summary>
        /// Block channel unit setting error
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Channel_Unit_Mismatch", "0a755f5e-66a7-42cd-9a46-37ba0617d5d5", "Channel_Unit_Mismatch", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Channel_Unit_Mismatch.Help", "b34611ad-869d-4ab6-bbcb-02e0ec924509", "Block channel unit setting error", "Help BitEnumeration EBlockErrDesc1")]
        Channel_Unit_Mismatch = 8,
        /// <summary>
        /// L-type is uninitialized
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.L_type_Not_Init", "9249d2c3-79a6-43b6-bb93-c067bc71bcc2", "L_type_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.L_type_Not_Init.Help", "67797311-ec6b-4465-84a7-9eca9dbcc512", "L-type is uninitialized", "Help BitEnumeration EBlockErrDesc1")]
        L_type_Not_Init = 16,
        /// <summary>
        /// The direct L-type requires same values in XD_SCALE and OUT_SCALE
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Wrong_L_type", "1d2d3dfe-e999-46ef-92fa-244ccc1354c7", "Wrong_L_type", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Wrong_L_type.Help", "2ff9dbc8-2377-4409-97f5-1fe61858f570", "The direct L-type requires same values in XD_SCALE and OUT_SCALE", "Help BitEnumeration EBlockErrDesc1")]
        Wrong_L_type = 32,
        /// <summary>
        /// Value EU_100 should be greater than EU_0
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.XD_Scale_Inconsist", "e3945300-60ae-43b7-94f8-c504edde236a", "XD_Scale_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.XD_Scale_Inconsist.Help", "75881e5e-c011-49aa-ab21-0411b5124d52", "Value EU_100 should be greater than EU_0", "Help BitEnumeration EBlockErrDesc1")]
        XD_Scale_Inconsist = 64,
        /// <summary>
        /// Value EU_100 should be greater than EU_0
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.OUT_Scale_Inconsist", "83eda199-4544-4de0-8d13-18a456c37440", "OUT_Scale_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.OUT_Scale_Inconsist.Help", "5febed01-862d-4d43-a706-89cf9f20c90d", "Value EU_100 should be greater than EU_0", "Help BitEnumeration EBlockErrDesc1")]
        OUT_Scale_Inconsist = 128,
        /// <summary>
        /// Value EU_100 should be greater than EU_0
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.PV_Scale_Inconsist", "94fd4d7e-a284-4c7a-abc8-dd860f75ff13", "PV_Scale_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.PV_Scale_Inconsist.Help", "0d693a00-4916-433c-aa68-b5d438935ab0", "Value EU_100 should be greater than EU_0", "Help BitEnumeration EBlockErrDesc1")]
        PV_Scale_Inconsist = 256,
        /// <summary>
        /// Value EU_100 should be greater than EU_0
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.TRK_Scale_Inconsist", "1335befd-8f72-4181-a94f-d9b4614694f0", "TRK_Scale_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.TRK_Scale_Inconsist.Help", "03175e70-fce5-4029-85c7-51d36cc72ce8", "Value EU_100 should be greater than EU_0", "Help BitEnumeration EBlockErrDesc1")]
        TRK_Scale_Inconsist = 512,
        /// <summary>
        /// Value EU_100 should be greater than EU_0
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.FF_Scale_Inconsist", "b875c9ed-31ce-4197-859a-f446dc40e97b", "FF_Scale_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.FF_Scale_Inconsist.Help", "02eb2e0f-1c1d-4df4-a694-04953d2300e4", "Value EU_100 should be greater than EU_0", "Help BitEnumeration EBlockErrDesc1")]
        FF_Scale_Inconsist = 1024,
        /// <summary>
        /// Bypass is not set
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Bypass_Not_Init", "e0851edb-000e-4315-9f32-0d35f5b13272", "Bypass_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Bypass_Not_Init.Help", "2b45ceb9-4729-4f0b-8905-a59e66ab9feb", "Bypass is not set", "Help BitEnumeration EBlockErrDesc1")]
        Bypass_Not_Init = 2048,
        /// <summary>
        /// Shed opt is not set
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Shed_Opt_Not_Init", "f967d307-17bf-49a4-9bc1-b803bc6e6848", "Shed_Opt_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Shed_Opt_Not_Init.Help", "6c0bd9ed-4439-409e-a13d-16ce022b42a3", "Shed opt is not set", "Help BitEnumeration EBlockErrDesc1")]
        Shed_Opt_Not_Init = 4096,
        /// <summary>
        /// Hi_Lim should be greater than or equal to Lo_Lim
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.SP_Limits_Inconsist", "bba8d849-8332-4eab-a1ee-7d2b6b3443d2", "SP_Limits_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.SP_Limits_Inconsist.Help", "78c36bab-edf6-4a6a-a4a6-378e90067aa5", "Hi_Lim should be greater than or equal to Lo_Lim", "Help BitEnumeration EBlockErrDesc1")]
        SP_Limits_Inconsist = 8192,
        /// <summary>
        /// Hi_Lim should be greater than or equal to Lo_Lim
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.OUT_Limits_Inconsist", "f6536ca4-086c-4b3b-b506-1d007c087273", "OUT_Limits_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.OUT_Limits_Inconsist.Help", "12779827-d6ab-4b6a-b956-d9f7b7f740c5", "Hi_Lim should be greater than or equal to Lo_Lim", "Help BitEnumeration EBlockErrDesc1")]
        OUT_Limits_Inconsist = 16384,
        /// <summary>
        /// No arithmetic algorithm is selected
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Arith_Type_Not_Init", "022944c8-397d-4bb0-808f-ed1ae4e106a5", "Arith_Type_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Arith_Type_Not_Init.Help", "fae64832-96ae-4f97-8f0a-45c5bae5d037", "No arithmetic algorithm is selected", "Help BitEnumeration EBlockErrDesc1")]
        Arith_Type_Not_Init = 32768,
        /// <summary>
        /// Selector processing type is not initialized
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Select_Type_Not_Init", "8e7e67e2-29ee-493a-b640-afe3b3ff2004", "Select_Type_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Select_Type_Not_Init.Help", "bd1d9ddd-8697-4608-ad86-7596224573d2", "Selector processing type is not initialized", "Help BitEnumeration EBlockErrDesc1")]
        Select_Type_Not_Init = 65536,
        /// <summary>
        /// Integration type is not initialized
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Integ_Type_Not_Init", "cb45d6f6-663d-4e15-8229-06656ab0b7bc", "Integ_Type_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Integ_Type_Not_Init.Help", "d69ff268-26a1-46b8-a460-08d6094ca76e", "Integration type is not initialized", "Help BitEnumeration EBlockErrDesc1")]
        Integ_Type_Not_Init = 131072,
        /// <summary>
        /// Hi should be greater than or equal to Lo
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Range_Inconsist", "65e6ea12-8db9-45b4-8490-38053f9811bb", "Range_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Range_Inconsist.Help", "22c810e3-c453-4439-b5d6-943e9a630c08", "Hi should be greater than or equal to Lo", "Help BitEnumeration EBlockErrDesc1")]
        Range_Inconsist = 262144,
        /// <summary>
        /// Hi_Lim should be greater than or equal to Lo_Lim
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Compensation_Inconsist", "191d4608-3261-4b48-9208-1ec28ec12760", "Compensation_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Compensation_Inconsist.Help", "39a20330-d727-4266-857f-f8e3cdab6e2a", "Hi_Lim should be greater than or equal to Lo_Lim", "Help BitEnumeration EBlockErrDesc1")]
        Compensation_Inconsist = 524288,
        /// <summary>
        /// Curve X is not continuous
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_X_Inconsist", "5c0e6dd7-0919-445e-8f07-79342a32f69b", "Curve_X_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_X_Inconsist.Help", "fcdaf27d-a35d-44ff-9a22-d8d8fcc98ff7", "Curve X is not continuous", "Help BitEnumeration EBlockErrDesc1")]
        Curve_X_Inconsist = 1048576,
        /// <summary>
        /// Curve X is not monotonic
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_X_Not_Monoton", "01d018e5-3694-405d-9759-b85bb52d751c", "Curve_X_Not_Monoton", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_X_Not_Monoton.Help", "82d18d5e-07ed-4581-86e2-ae14041fd925", "Curve X is not monotonic", "Help BitEnumeration EBlockErrDesc1")]
        Curve_X_Not_Monoton = 2097152,
        /// <summary>
        /// Curve Y is not continuous
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_Y_Inconsist", "8cc2b879-4504-44fc-b75a-f658bf22f6fe", "Curve_Y_Inconsist", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_Y_Inconsist.Help", "7b2168a6-e0f6-48e6-aa2c-5f3d7d4b7533", "Curve Y is not continuous", "Help BitEnumeration EBlockErrDesc1")]
        Curve_Y_Inconsist = 4194304,
        /// <summary>
        /// Swap 2 uninitialized
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Swap_2_Not_Init", "af2cad97-8808-40f6-84ef-01647bdb1105", "Swap_2_Not_Init", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Swap_2_Not_Init.Help", "f4844106-d331-47d9-b2fe-02b52700a72b", "Swap 2 uninitialized", "Help BitEnumeration EBlockErrDesc1")]
        Swap_2_Not_Init = 8388608,
        /// <summary>
        /// Curve Y is not monotonic
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_Y_Not_Monoton", "868709a4-da93-41ff-b6bd-52ca34c6d162", "Curve_Y_Not_Monoton", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Curve_Y_Not_Monoton.Help", "b76e509e-a6e8-44fb-bbdf-110adfb76b3b", "Curve Y is not monotonic", "Help BitEnumeration EBlockErrDesc1")]
        Curve_Y_Not_Monoton = 16777216,
        /// <summary>
        /// Period of execution must be greater than zero
        /// </summary>
        [PrireLin.Infrastructure.Helper.EnumEntryLabel("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Period_Of_Exec_is_Zero", "c7a8f38d-2e26-4f34-862a-0618ef821787", "Period_Of_Exec_is_Zero", "BitEnumeration EBlockErrDesc1 Enum")]
        [PrireLin.Infrastructure.Helper.EnumEntryHelp("PrireLin.Services.FF.Strings", "EBlockErrDesc1.Period_Of_Exec_is_Zero.Help", "a2f1acef-74ce-4ee4-b71e-9e34ecdcf52d", "Period of execution must be greater than zero", "Help BitEnumeration EBlockErrDesc1")]
        Period_Of_Exec_is_Zero = 2147483648,
    }
}
