/*
 * Defines five enums whose members carry localized label and help attributes. Two of them are
 * FlagsAttribute bit sets over uint: EFStateStatus with eight bits and EIoOpts with sixteen. The
 * other three are plain int value enums that start at Uninitialized = 0. On every member, the
 * label and help attributes name the same resource set and follow a per-member key with an
 * identifier, a default text and a description, and some also take a trailing number. The types
 * share no state and need no call order.
 */
using System;
using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.ProtocolSpecific.FF
{
    /// <summary>
    /// EnumeratedType FSTATE_STATUS
    /// </summary>
    [FlagsAttribute]
    public enum EFStateStatus : uint
    {
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "3827555c-3523-461a-8791-ba099785b0a6", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 1)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "87b14ff8-b329-4a3f-bed0-7392ffed0197", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 1)]
        Value1 = 0x00000001,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "910a535b-1af2-43a5-844a-cd52efb5452a", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 2)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "1d626433-8bec-4153-9c0d-6b19d4228776", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 2)]
        Value2 = 0x00000002,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "16cd72ee-b26c-4ab8-b7f3-d0a39948dea6", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 3)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "7b95f91c-f439-467e-b1a0-4821087c11fa", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 3)]
        Value3 = 0x00000004,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "54e25d80-e10f-40a4-b592-4522550fef3c", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 4)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "204518c8-c2ea-4ae3-aa8c-f2a5e9a8d5d2", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 4)]
        Value4 = 0x00000008,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "57c22844-5f0c-4839-87e1-ee20b00f16d0", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 5)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "30382748-eb67-4c5f-bb6a-3fa4245a3da7", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 5)]
        Value5 = 0x00000010,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "0e4fa554-d6ab-429d-8e3c-35909a601670", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 6)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "1f2e6b75-2f7a-4be2-a7a1-eb9e2e5b34d7", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 6)]
        Value6 = 0x00000020,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "d8dc64cb-a4f1-49d1-84a2-a9047fd0dcc8", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 7)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "eef0d72b-b146-4c37-9a10-dadc6ec23513", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 7)]
        Value7 = 0x00000040,
        /// <summary>
        /// FSTATE_STATUS
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFStateStatus.Value", "820fc9d5-cd17-4d90-935c-c759e33258ef", "Value {0} is in Faultstate", "BitEnumeration FSTATE_STATUS", 8)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFStateStatus.Value.Help", "3d56aa34-fbb8-44e3-99d5-30998408c61a", "Value {0} is in Faultstate", "Help BitEnumeration FSTATE_STATUS", 8)]
        Value8 = 0x00000080,
    }

    /// <summary>
    /// EnumeratedType CLR_FSTATE as Items in Selection for BindingListView
    /// </summary>
    public enum EClrFState : int
    {
        /// <summary>
        /// The three value enums below are plain int selections, not flags, so exactly one member
        /// applies at a time and values are not combined.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EClrFState.Uninitialized", "81bc1df9-f386-42ab-b162-e4870069d314", "Unintialized", @"EClrFState used in CLR_FSTATE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EClrFState.Uninitialized.Help", "c8dafc9a-faff-4797-8495-03ab0c5568d7", "Unintialized", @"EClrFState used in CLR_FSTATE")]
        Uninitialized = 0,
        /// <summary>
        /// Off at 1 and Clear at 2 are single values, not bits. A cast from an int outside 0 to 2,
        /// such as (EClrFState)3, still compiles and gives a value with no named member, whose
        /// ToString() is "3". Enum.IsDefined is what tells such a value apart from a real member.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EClrFState.Off", "0fde492d-0c4b-4e54-96f4-a5d93338aa74", "Off", @"EClrFState used in CLR_FSTATE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EClrFState.Off.Help", "51dba0ae-18e2-4912-aa25-605ca90a79ff", "Off", @"EClrFState used in CLR_FSTATE")]
        Off = 1,
        /// <summary>
        /// Clear is the highest value, so the defined range is exactly 0 through 2. Adding a member
        /// after it keeps values already held as ints meaning the same. Renumbering the existing
        /// members would silently change what those values mean.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EClrFState.Clear", "7b1bee3c-489f-45e5-b457-57fe263bcc66", "Clear", @"EClrFState used in CLR_FSTATE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EClrFState.Clear.Help", "ba6bdbf8-3b1e-4bdb-84dc-9c86e13981a2", "Clear", @"EClrFState used in CLR_FSTATE")]
        Clear = 2
    }

    /// <summary>
    /// EnumeratedType FD_SIMULATE.Enable_Disable as Items in Selection for BindingListView
    /// </summary>
    public enum EFDSimulation : int
    {
        /// <summary>
        /// Zero maps to Uninitialized for the same reason as in EClrFState, keeping Disabled at 1
        /// and Active at 2.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFDSimulation.Uninitialized", "cc107ff3-bf83-40e0-916c-d28e64bc023d", "Unintialized", @"EFDSimulation for FD_SIMULATE.ENABLE_DISABLE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFDSimulation.Uninitialized.Help", "7471dd53-b42e-49cf-a12c-f9d8ebdcde9c", "Unintialized", @"EFDSimulation for FD_SIMULATE.ENABLE_DISABLE")]
        Uninitialized = 0,
        /// <summary>
        /// Because Disabled is 1, default(EFDSimulation) is 0, which is Uninitialized. A field that
        /// was never set therefore reads as Uninitialized and cannot be taken for a deliberate
        /// Disabled.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFDSimulation.Disabled", "0ebe6495-6cd2-4c05-8edc-c15b241a7aec", "Disabled", @"EFDSimulation for FD_SIMULATE.ENABLE_DISABLE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFDSimulation.Disabled.Help", "f55f3348-d42f-4787-bdc8-4113ed528aa7", "Disabled", @"EFDSimulation for FD_SIMULATE.ENABLE_DISABLE")]
        Disabled = 1,
        /// <summary>
        /// Active has the value 2, which is also EFaultState.Active and EClrFState.Clear. Comparing
        /// these enums after casting them to int would treat those three as equal, so comparisons
        /// have to stay within one enum type.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFDSimulation.Active", "ccf717c8-a73b-4d81-ba8f-c891a61d8fb7", "Active", @"EFDSimulation for FD_SIMULATE.ENABLE_DISABLE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFDSimulation.Active.Help", "deb707d8-b2fb-4685-b41c-f6118b83c2d9", "Active", @"EFDSimulation for FD_SIMULATE.ENABLE_DISABLE")]
        Active = 2
    }

    /// <summary>
    /// EnumeratedType F_STATE as Items in Selection for BindingListView
    /// </summary>
    public enum EFaultState : int
    {
        /// <summary>
        /// The numbering differs from EClrFState: here Clear is 1 and Active is 2, while in
        /// EClrFState Off is 1 and Clear is 2, so the two enums cannot be cast into each other by
        /// value.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFaultState.Uninitialized", "1b136426-babe-4844-b1b9-d1cfad9dc0da", "Unintialized", @"EFaultState for FAULT_STATE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFaultState.Uninitialized.Help", "25567109-a1ba-4211-a5c1-2884a49af3a3", "Unintialized", @"EFaultState for FAULT_STATE")]
        Uninitialized = 0,
        /// <summary>
        /// Worked example of the mismatch: EClrFState.Clear is 2, and (EFaultState)2 is Active. So
        /// (EFaultState)(int)EClrFState.Clear yields Active, not Clear. Mapping between the two
        /// enums has to go by name or an explicit switch.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFaultState.Clear", "056fc976-0417-42ab-87be-4638c4ddf164", "Clear", @"EFaultState for FAULT_STATE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFaultState.Clear.Help", "6e98524d-3e40-457d-ba4e-b8cbb995416f", "Clear", @"EFaultState for FAULT_STATE")]
        Clear = 1,
        /// <summary>
        /// Active is the top value here. With no FlagsAttribute on this enum, Clear | Active
        /// evaluates to 3, which is not a member and prints as "3".
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EFaultState.Active", "c1adeb61-27be-4ac7-af9e-4f6a4331a84c", "Active", @"EFaultState for FAULT_STATE")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EFaultState.Active.Help", "24d707d7-cfc0-46b9-a048-e4a8b7d32ca8", "Active", @"EFaultState for FAULT_STATE")]
        Active = 2
    }

    /// <summary>
    /// BitEnumeration IO_OPTS
    /// </summary>
    [FlagsAttribute]
    public enum EIoOpts : uint
    {
        /// <summary>
        /// The bits 0x1 through 0x8000 cover all 16 low bits, one member per bit, so any
        /// combination of options maps to a set of named flags.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.Invert", "a6538d13-caf0-4575-8627-4815142c5b2c", "Invert", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.Invert.Help", "de92fd40-94c6-421c-a2c9-89c6fb37825e", "Invert", @"Help BitEnumeration IO_OPTS")]
        Invert = 0x00000001,
        /// <summary>
        /// Because the enum carries FlagsAttribute, a combined value prints as member names joined
        /// by commas. For example, Invert | TrackInMan is 0x3 and its ToString() is "Invert,
        /// TrackInMan". A single option is tested with (value &amp; EIoOpts.TrackInMan) != 0 or
        /// with HasFlag.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.TrackInMan", "68bee517-2013-49da-a2db-578645e5e84c", "SP-PV Track in Man", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.TrackInMan.Help", "c030b515-51e0-4144-943e-8652847aec52", "SP-PV Track in Man", @"Help BitEnumeration IO_OPTS")]
        TrackInMan = 0x00000002,
        /// <summary>
        /// Reserved entries share one resource key and fill "{0}" with the trailing number, which
        /// is the bit position; Reserved2 is 0x4, that is 1 &lt;&lt; 2.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.Reserved", "50df9827-9943-4c8a-b50f-44b5dd380336", "Reserved {0}", @"BitEnumeration IO_OPTS Bit 2", 2)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.Reserved.Help", "7e0397c7-0ec8-45aa-bde2-cd6bcfd9f894", "Reserved {0}", @"Help BitEnumeration IO_OPTS Bit 2", 2)]
        [EnumEntryVisible(false)]
        Reserved2 = 0x00000004,
        /// <summary>
        /// TrackInLo is bit 3, 0x8. Like the other named options, it passes no trailing number
        /// because its default text holds no "{0}". Neither flag enum defines a zero member, so a
        /// value with no bits set, default(EIoOpts) included, prints as "0".
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.TrackInLo", "f6f0916d-7f61-4fb8-be56-bab8164c8117", "SP-PV Track in LO", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.TrackInLo.Help", "1c38bf60-971e-4575-a1ee-82e65d3dd34b", "SP-PV Track in LO", @"Help BitEnumeration IO_OPTS")]
        TrackInLo = 0x00000008,
        /// <summary>
        /// Each value is a distinct power of two, so a mask splits back into its members without
        /// ambiguity. For example, TrackInMan | TrackInLo | TrackRetainedTarget is 0x2 + 0x8 + 0x10
        /// = 0x1A, and it decodes to exactly those three names.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.TrackRetainedTarget", "f3af5d62-869b-4707-befc-89fdb61b0f7d", "SP Track retained target", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.TrackRetainedTarget.Help", "65625cd6-f08f-41f4-9a6a-d9228bbb1bca", "SP Track retained target", @"Help BitEnumeration IO_OPTS")]
        TrackRetainedTarget = 0x00000010,
        /// <summary>
        /// The hex values double from one member to the next. If two members shared a value,
        /// ToString() and parsing would use one name for both. A new option must therefore take a
        /// bit no other member holds, which here means replacing a Reserved entry rather than
        /// adding a second member with the same value.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.IncreaseToClose", "1f561aa6-f872-452e-a3b0-250b9d306ac4", "Increase to close", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.IncreaseToClose.Help", "6f282bea-e7a2-43e3-8ba5-b932695f0360", "Increase to close", @"Help BitEnumeration IO_OPTS")]
        IncreaseToClose = 0x00000020,
        /// <summary>
        /// Worked example: a raw value of 0x41 casts to Invert | FaultStateToValue and prints as
        /// "Invert, FaultStateToValue".
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.FaultStateToValue", "8d71ad07-31f2-4a16-b4d8-78390abe469e", "Fault state to value", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.FaultStateToValue.Help", "0e0a7362-a746-410f-ad2f-8bd8326a0642", "Fault state to value", @"Help BitEnumeration IO_OPTS")]
        FaultStateToValue = 0x00000040,
        /// <summary>
        /// UseFaultStateValueOnRestart is bit 7, 0x80, which completes the low byte. A mask of 0xFF
        /// therefore covers every member from Invert through this one, Reserved2 included.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.UseFaultStateValueOnRestart", "072f0276-07c8-4295-9cd6-72640b17ce1c", "Use fault state value on restart", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.UseFaultStateValueOnRestart.Help", "a7bf9a06-59ad-4966-82d6-1cb571b9800d", "Use fault state value on restart", @"Help BitEnumeration IO_OPTS")]
        UseFaultStateValueOnRestart = 0x00000080,
        /// <summary>
        /// TargetToManIfFaultState is 0x100, the first option above the low byte. Any narrowing of
        /// these options to a byte would drop it and every higher bit. The uint underlying type
        /// keeps all sixteen.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.TargetToManIfFaultState", "69ab3787-5b8b-4d99-97d8-35e3bdd6437d", "Target to Man if Fault State activated", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.TargetToManIfFaultState.Help", "4672c62e-1ec2-4dfa-b287-a6001c7314e7", "Target to Man if Fault State activated", @"Help BitEnumeration IO_OPTS")]
        TargetToManIfFaultState = 0x00000100,
        /// <summary>
        /// Stored options are the numbers alone. Editing a default text such as the BKCAL_OUT
        /// wording changes only what is displayed, not how a saved 0x200 decodes.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.UsePVForBkcalOut", "1fe50039-1636-430d-8f17-847b7f921394", "Use PV for BKCAL_OUT", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.UsePVForBkcalOut.Help", "5ae66482-f60a-4578-9295-cf885c0a71b6", "Use PV for BKCAL_OUT", @"Help BitEnumeration IO_OPTS")]
        UsePVForBkcalOut = 0x00000200,
        /// <summary>
        /// LowCutoff is bit 10, 0x400, just below Reserved11. The next named option,
        /// UnitsConversion, jumps to bit 12.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.LowCutoff", "855ad063-4c16-4e3d-8537-1a4770677d2d", "Low cutoff", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.LowCutoff.Help", "8dec77ab-0927-4909-a40f-8c52c9ff86e5", "Low cutoff", @"Help BitEnumeration IO_OPTS")]
        LowCutoff = 0x00000400,
        /// <summary>
        /// Reserved11 has no EnumEntryVisible(false), unlike the other reserved bits, so it is the
        /// only reserved entry left visible in selection lists.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.Reserved", "28280112-b5a4-44c6-9349-734a30ae2098", "Reserved {0}", @"BitEnumeration IO_OPTS Bit 11", 11)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.Reserved.Help", "83abf3c2-eb25-46c0-a9db-0c49617b6068", "Reserved {0}", @"Help BitEnumeration IO_OPTS Bit 11", 11)]
        Reserved11 = 0x00000800,
        /// <summary>
        /// UnitsConversion at 0x1000 is the highest option with its own meaning, since every bit
        /// above it up to 0x8000 is a Reserved entry. Bits from 0x10000 upward have no member at
        /// all. A value carrying one of them prints as a plain number; for example, 0x11000 prints
        /// as "69632", not as a list of names.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.UnitsConversion", "a74720c4-8425-44ea-9901-bcb83f02df25", "Units Conversion", @"BitEnumeration IO_OPTS")]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.UnitsConversion.Help", "70cd206a-601a-4bcf-a09d-70b5a01a2886", "Units Conversion", @"Help BitEnumeration IO_OPTS")]
        UnitsConversion = 0x00001000,
        /// <summary>
        /// Bit 13 gives 1 &lt;&lt; 13 = 0x2000; the number passed to the attribute must match the
        /// member's bit position or the label will name the wrong bit.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.Reserved", "c7f96e70-248b-4611-a01e-5a919e46b9ae", "Reserved {0}", @"BitEnumeration IO_OPTS Bit 13", 13)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.Reserved.Help", "7b438917-3400-4cd8-84b9-7cbb01c5408a", "Reserved {0}", @"Help BitEnumeration IO_OPTS Bit 13", 13)]
        [EnumEntryVisible(false)]
        Reserved13 = 0x00002000,
        /// <summary>
        /// Reserved14 is 1 &lt;&lt; 14 = 0x4000 and passes 14, the same bit-position rule as
        /// Reserved2 and Reserved13. The EFStateStatus entries instead pass the position plus one;
        /// for example, Value3 is 0x4 at bit 2 and passes 3. Check which rule an enum uses before
        /// adding a numbered entry.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.Reserved", "ee547c94-124d-4f4a-a47b-9fdc7e020abb", "Reserved {0}", @"BitEnumeration IO_OPTS Bit 14", 14)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.Reserved.Help", "86c4b497-f23e-43bd-8f73-bb6c213b288b", "Reserved {0}", @"Help BitEnumeration IO_OPTS Bit 14", 14)]
        [EnumEntryVisible(false)]
        Reserved14 = 0x00004000,
        /// <summary>
        /// Reserved15 is the top bit used, 0x8000; since the underlying type is uint, no value here
        /// can go negative.
        /// </summary>
        [EnumEntryLabel("PrireLin.Services.FF.Strings", "EIoOpts.Reserved", "7e7f3459-c20d-46ab-9f4f-d72a50e6d6bc", "Reserved {0}", @"BitEnumeration IO_OPTS Bit 15", 15)]
        [EnumEntryHelp("PrireLin.Services.FF.Strings", "EIoOpts.Reserved.Help", "10a91e15-a548-461a-8aad-6f11777b3a66", "Reserved {0}", @"Help BitEnumeration IO_OPTS Bit 15", 15)]
        [EnumEntryVisible(false)]
        Reserved15 = 0x00008000
    }
}
