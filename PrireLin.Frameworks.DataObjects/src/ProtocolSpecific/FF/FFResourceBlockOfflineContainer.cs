/*
 * Declares the offline parameter set of a resource block as public data-object fields, with all
 * per-field behaviour stated in attributes: persistence, a PDIRefresh refresh context, label and
 * help resource keys, value limits, writability rules and, for bit fields, device filters between
 * the device value and the data object. The class has no code that reads or writes values itself.
 * Its only behaviour is the Decorate override, which lets the base container decorate the fields
 * and then narrows the visible bits of ALARM_SUM.DISABLED. WRITE_LOCK's writability is tied by
 * name to FEATURES_SEL, and the two compound records ALARM_SUM and FD_SIMULATE carry only the
 * device-writable marker.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using DOF = PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Services.Implementation;
using PrireLin.Services.ProtocolSpecific.FF;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Implementation.Application.Communication;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
    /// <summary>
    /// Offline parameter set of the fieldbus resource block. Each field's attributes declare its
    /// label, help text, device filters and write rules. Most fields may be written only while the
    /// block is in MODE_BLK_OOS.
    /// </summary>
    public class FFResourceBlockOfflineContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Alarm acknowledge option as a bit enumeration over EAlarmSum. Filters run by index: bits
        /// are reversed as a 16-bit value first, then widened to 32 bits. Swapping the indices
        /// would reverse the wrong width.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "ACK_OPTION", "98f21209-607e-48ae-ad9c-e7fe0f5666b9", "ACK_OPTION", "Label for ACK_OPTION")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "ACK_OPTION.Help", "5f913fd6-9f6b-4ca9-a746-6b634aaa368e", "ACK_OPTION", "Help for ACK_OPTION")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicBitEnumerationEnum(typeof(EAlarmSum))]
        [ConstantDeviceFilter(0, typeof(DOF.U16BitReverse))]
        [ConstantDeviceFilter(1, typeof(DOF.U16ToU32))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject ACK_OPTION;
 
        /// <summary>
        /// Writability starts false. The dependency on FEATURES_SEL then decides it through
        /// DAWritableIfFeatureWriteLockEnabled. This field has no block-mode rule, unlike its
        /// neighbours.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [ConstantImplicitWriteErrorMessage("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFSET_WriteLock_ImplicitWriteFail", "b6cecfea-c487-429d-9d86-8a7d5db26623", "Parameter is only writable when FEATURE_SEL.WriteLock is enabled", "Message shown when implicit write to WRITE_LOCK fails")]
        [ConstantContextEntry("MayFail", true)]
        [ConstantEnumerationDefault(1)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(DAWritableIfFeatureWriteLockEnabled), "FEATURES_SEL")]
        [DAWritable(Initial = false)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "WRITE_LOCK", "dffd6976-4368-4f33-80d8-5b182f0d92e6", "Write Lock", "WRITE_LOCK")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "WRITE_LOCK.Help", "09f6c56a-871b-4fed-98da-4f1830b609cb", "Write Lock", "Help WRITE_LOCK")]
        [NoConstraints]
        [DeviceParameterWritable]
        [ConstantDeviceFilter(typeof(DOF.U8ToI32))]
        public GenericNonExtendableEnumerationDataObject<EResourceWriteLock> WRITE_LOCK;

        /// <summary>
        /// Plain U8 with no constraints, so any byte value from 0 to 255 is accepted.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "WRITE_PRI", "0049e80f-2c97-40ed-b08d-f9955a528e47", "WRITE_PRI", "WRITE_PRI")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "WRITE_PRI.Help", "6e6a0c7a-ce62-44f4-aa1f-8a068cdae132", "WRITE_PRI", "Help WRITE_PRI")]
        [NoConstraints]
        [DeviceParameterWritable]
        public U8DataObject WRITE_PRI;

        /// <summary>
        /// Same attribute set as WRITE_PRI except the data type. This is a U32 with NoConstraints
        /// and no device filter, so the whole unsigned 32-bit range from 0 to 4294967295 is
        /// accepted, and no filter is declared to reorder its bits between the device and the data
        /// object.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "CONFIRM_TIME", "ca6a9d82-b829-4be4-83a0-32823c74f202", "CONFIRM_TIME", "CONFIRM_TIME")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "CONFIRM_TIME.Help", "f4099a8d-e7f7-4ca1-8ac5-40baefa2b6de", "CONFIRM_TIME", "Help CONFIRM_TIME")]
        [NoConstraints]
        [DeviceParameterWritable]
        public U32DataObject CONFIRM_TIME;

        /// <summary>
        /// LIM_NOTIFY is a U8 like the FD_*_PRI fields further down, but it carries NoConstraints
        /// instead of their min and max attributes and constraint. A value such as 200 is therefore
        /// not held to the 0 to 15 range that those fields declare.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "LIM_NOTIFY", "72b37771-fc12-4c91-89d2-9b9e2cd71dcb", "LIM_NOTIFY", "LIM_NOTIFY")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "LIM_NOTIFY.Help", "e58479b4-3a0e-4dfc-b3ee-166a23c37dda", "LIM_NOTIFY", "Help LIM_NOTIFY")]
        [NoConstraints]
        [DeviceParameterWritable]
        public U8DataObject LIM_NOTIFY;

        /// <summary>
        /// SHRED_RCAS and SHRED_ROUT repeat the CONFIRM_TIME declaration exactly: persistent,
        /// PDIRefresh context, the Oos block-mode rule, an unconstrained U32 and no device filter.
        /// Only the resource keys, identifier strings and field names differ.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "SHRED_RCAS", "b9c86acd-ba0b-4d05-9a19-e3d17b713091", "SHRED_RCAS", "SHRED_RCAS")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "SHRED_RCAS.Help", "f15b0716-6250-49e9-bdff-8eee5586b217", "SHRED_RCAS", "Help SHRED_RCAS")]
        [NoConstraints]
        [DeviceParameterWritable]
        public U32DataObject SHRED_RCAS;

        /// <summary>
        /// The identifier string passed as the third argument of ConstantLabel and ConstantHelp
        /// differs for every field, next to the resource key. Copying this block for a new field
        /// therefore means replacing both the key and that identifier, together with the field
        /// name.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "SHRED_ROUT", "37673818-6f08-4c3a-9031-f008cc05d044", "SHRED_ROUT", "SHRED_ROUT")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "SHRED_ROUT.Help", "68951b19-97ca-417e-87e7-ab69567ba322", "SHRED_ROUT", "Help SHRED_ROUT")]
        [NoConstraints]
        [DeviceParameterWritable]
        public U32DataObject SHRED_ROUT;

        /// <summary>
        /// Feature selection that the WRITE_LOCK dependency reads. Renaming this field breaks that
        /// dependency, because it refers to the field by the string "FEATURES_SEL". Its filters use
        /// the same 16-bit reverse-then-widen order as ACK_OPTION.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [DynamicBitEnumerationEnum(typeof(EResourceFeatures))]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FEATURES_SEL", "d6eec03e-6cc5-438b-8ffe-5abed3c60160", "FEATURES_SEL", "FEATURES_SEL")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FEATURES_SEL.Help", "c324b2ab-1694-48de-a778-56366d4efb47", "FEATURES_SEL", "Help FEATURES_SEL")]
        [NoConstraints]
        [DeviceParameterWritable]
        [ConstantDeviceFilter(0, typeof(DOF.U16BitReverse))]
        [ConstantDeviceFilter(1, typeof(DOF.U16ToU32))]
        public PrireLin.Frameworks.DataObjects.NonExtendableBitEnumerationDataObject FEATURES_SEL;
 
        //Compound Type
        [DeviceParameterWritable]
        public FFAlarmSumRecord ALARM_SUM;
 
        //Compound Type
        [DeviceParameterWritable]
        public FFFDSimulateRecord FD_SIMULATE;

        /// <summary>
        /// The bit list comes from the "BitEnumerationList" dynamic attribute rather than a fixed
        /// enum type. All 32 bits are reversed in a single filter. The same pattern repeats for
        /// every FD_*_MAP and FD_*_MASK field below.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_FAIL_MAP", "48f292f1-a38c-41ad-b37f-24f732ef1a89", "FD_FAIL_MAP", "FD_FAIL_MAP")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_FAIL_MAP.Help", "3acbbf4c-90c2-4c26-b1e8-edc1988a920c", "FD_FAIL_MAP", "Help FD_FAIL_MAP")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_FAIL_MAP;

        /// <summary>
        /// Declared with the same single U32BitReverse filter as FD_FAIL_MAP. Map and mask are
        /// therefore reversed the same way, and after filtering a given bit position stands for the
        /// same bit in both.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_FAIL_MASK", "b8f90700-a0a1-4309-b41a-5697a71ef4a1", "FD_FAIL_MASK", "FD_FAIL_MASK")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_FAIL_MASK.Help", "f73d2ff3-24b3-4100-a1c6-c35936169a0c", "FD_FAIL_MASK", "Help FD_FAIL_MASK")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_FAIL_MASK;

        /// <summary>
        /// The off-spec pair starts here. As with the fail pair, map and mask share one filter type
        /// and get their bit names only from the BitEnumerationList dynamic attribute, so no enum
        /// type in this class fixes which bits exist.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_OFFSPEC_MAP", "46bfffd6-e676-4c96-8d48-88abfce22c67", "FD_OFFSPEC_MAP", "FD_OFFSPEC_MAP")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_OFFSPEC_MAP.Help", "ea5b97fd-be3e-4b11-a2c7-31f8a7ffc599", "FD_OFFSPEC_MAP", "Help FD_OFFSPEC_MAP")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_OFFSPEC_MAP;

        /// <summary>
        /// Worked example of the one-step filter: device bit 0 (0x00000001) becomes bit 31
        /// (0x80000000). ACK_OPTION and FEATURES_SEL behave differently, because they reverse
        /// within 16 bits first, so 0x0001 becomes 0x8000, and widening then keeps it at 0x00008000
        /// rather than moving it to bit 31.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_OFFSPEC_MASK", "766976a4-0e54-4c1d-a2ce-aa66ac9c5cb8", "FD_OFFSPEC_MASK", "FD_OFFSPEC_MASK")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_OFFSPEC_MASK.Help", "369373f2-35bd-4a8f-9875-3a320f615458", "FD_OFFSPEC_MASK", "Help FD_OFFSPEC_MASK")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_OFFSPEC_MASK;

        /// <summary>
        /// The check pair follows the same declaration. Each of these fields lists one
        /// ConstantDeviceFilter without an index, unlike ACK_OPTION and FEATURES_SEL, so there is
        /// no order between filters to keep.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_CHECK_MAP", "ee17e9cd-ab4c-4c2e-a553-87e597ab6fed", "FD_CHECK_MAP", "FD_CHECK_MAP")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_CHECK_MAP.Help", "7e08a6d4-6d88-46ba-9a74-82eb1668b73a", "FD_CHECK_MAP", "Help FD_CHECK_MAP")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_CHECK_MAP;

        /// <summary>
        /// Reversal moves set bits but never adds or drops one, so the number of set bits is the
        /// same on both sides of the filter. For example, 0x00000003 becomes 0xC0000000, still two
        /// bits.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_CHECK_MASK", "33f9e321-f37b-4c0c-a94b-5c6bf2176c12", "FD_CHECK_MASK", "FD_CHECK_MASK")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_CHECK_MASK.Help", "6abd75c7-b4c9-4189-9be4-cc54b2b68354", "FD_CHECK_MASK", "Help FD_CHECK_MASK")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_CHECK_MASK;

        /// <summary>
        /// The maintenance pair is the last map and mask pair. Its declaration matches the fail,
        /// off-spec and check pairs attribute for attribute.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_MAINT_MAP", "04f4012d-989a-4ab0-ba75-c5c09bef6349", "FD_MAINT_MAP", "FD_MAINT_MAP")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_MAINT_MAP.Help", "6abc7479-35b0-4bc7-bdb6-5259631a8b92", "FD_MAINT_MAP", "Help FD_MAINT_MAP")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_MAINT_MAP;

        /// <summary>
        /// Last of the eight 32-bit bit fields that take their bit list from BitEnumerationList.
        /// The fields after it are the four U8 priorities, which use limits instead of filters.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_MAINT_MASK", "16422166-53e8-4a81-9016-c802ce6721f8", "FD_MAINT_MASK", "FD_MAINT_MASK")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_MAINT_MASK.Help", "36ccaeec-ce0b-46dd-bcdc-ae2a198a8815", "FD_MAINT_MASK", "Help FD_MAINT_MASK")]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicAttribute(new object[] { "BitEnumerationList" })]
        [ConstantDeviceFilter(typeof(DOF.U32BitReverse))]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject FD_MAINT_MASK;

        /// <summary>
        /// Priority is limited to 0 to 15 by the U8 min and max attributes. The limit is checked
        /// through MinMaxConstraintIfModified. The same rule applies to the other FD_*_PRI fields.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified))]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_FAIL_PRI", "dd7e7b74-074e-48ee-a3f6-39204a135ef2", "FD_FAIL_PRI", "FD_FAIL_PRI")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_FAIL_PRI.Help", "392a7c6b-1bf5-48c1-a4ac-efc8317520f3", "FD_FAIL_PRI", "Help FD_FAIL_PRI")]
        [ConstantU8Min(0)]
        [ConstantU8Max(15)]
        [DeviceParameterWritable]
        public PrireLin.Frameworks.DataObjects.U8DataObject FD_FAIL_PRI;

        /// <summary>
        /// Unlike the map and mask fields, the priority fields carry no NoConstraints attribute.
        /// Their limit comes from ConstantU8Min(0) and ConstantU8Max(15), which are read through
        /// the MinMaxConstraintIfModified constraint. A priority of 15 lies within the declared
        /// limits, while 16 is above ConstantU8Max.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified))]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_OFFSPEC_PRI", "1cc29480-959a-4992-a4b4-63bee2a8fa86", "FD_OFFSPEC_PRI", "FD_OFFSPEC_PRI")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_OFFSPEC_PRI.Help", "7e408d91-0ee9-4471-92fe-78b2524f9984", "FD_OFFSPEC_PRI", "Help FD_OFFSPEC_PRI")]
        [ConstantU8Min(0)]
        [ConstantU8Max(15)]
        [DeviceParameterWritable]
        public PrireLin.Frameworks.DataObjects.U8DataObject FD_OFFSPEC_PRI;

        /// <summary>
        /// Same limits as FD_FAIL_PRI. A U8 cannot hold a negative number, so ConstantU8Min(0)
        /// matches the type's own lower bound. Only the upper limit of 15 narrows the range,
        /// leaving 16 of the 256 byte values.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified))]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_MAINT_PRI", "3e3ed2a2-9680-4fe6-8408-59980ace4b45", "FD_MAINT_PRI", "FD_MAINT_PRI")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_MAINT_PRI.Help", "09e15759-5af0-45dd-a6e1-49940cc82819", "FD_MAINT_PRI", "Help FD_MAINT_PRI")]
        [ConstantU8Min(0)]
        [ConstantU8Max(15)]
        [DeviceParameterWritable]
        public PrireLin.Frameworks.DataObjects.U8DataObject FD_MAINT_PRI;

        /// <summary>
        /// Last of the four priority fields. Like the others it declares no device filter.
        /// WRITE_LOCK differs here: its device U8 goes through U8ToI32 to match the int value held
        /// by the enumeration object.
        /// </summary>
        [Persistent]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.PDIRefresh)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified))]
        [DAWritableInBlockMode(EBlockMode.Oos)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_CHECK_PRI", "d750426b-a47e-4de8-bb2d-2fb92651f42c", "FD_CHECK_PRI", "FD_CHECK_PRI")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FD_CHECK_PRI.Help", "983e0df2-9838-49c7-92fb-67c15d35a91e", "FD_CHECK_PRI", "Help FD_CHECK_PRI")]
        [ConstantU8Min(0)]
        [ConstantU8Max(15)]
        [DeviceParameterWritable]
        public PrireLin.Frameworks.DataObjects.U8DataObject FD_CHECK_PRI;

        /// <summary>
        /// Runs the base decoration first, then narrows which alarm-summary bits are shown.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            // All four arguments are passed through unchanged, including the
            // initializationFinished handler and the session flag. The line after this call
            // dereferences ALARM_SUM and its DISABLED member, so both must be non-null once base
            // decoration returns; this class never assigns them itself.
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Kept after the base call so that the visible mask is applied on top of whatever the
            // base decoration sets. The mask bits are interpreted against EAlarmSum.
            ALARM_SUM.DISABLED.SetVisibleMask(3969u, typeof(EAlarmSum));
        }
    }
}
