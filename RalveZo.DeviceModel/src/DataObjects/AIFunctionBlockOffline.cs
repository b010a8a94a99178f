/*
 * Declares the analog-input function block as a tree of data objects whose behaviour comes almost
 * entirely from attributes, not from code. Each field is a device parameter, and its attributes
 * set its refresh context, write priority, defaults, limits, unit, display format, and the
 * dependencies that tie it to its neighbours. The nested classes subclass shared data-record types
 * only to attach per-member attributes through ApplyTo. The one piece of code is the Decorate
 * override, which runs the base decoration and then narrows the block's permitted modes. The
 * class-level TreenodeCommContext pairs the area with "AiFctBlock".
 */
using System.Diagnostics.CodeAnalysis;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Services.Implementation.Application.Communication;
using ContextEnum = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// Public AIFunctionBlockOffline class
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Class Name Is According To XML")]
    [TreenodeCommContext("Area", "AiFctBlock")]
    public class AIFunctionBlockOffline : DataObjectContainerBase
    {
        /// <summary>
        /// Public StdAiBlockParameters class
        /// </summary>
        [ApplyTo("TAG_DESC", typeof(ConstantDeviceFilterAttribute), 1, typeof(StringPadAndTrimRight), 32)]
        [ApplyTo("TAG_DESC", typeof(ConstantDeviceFilterAttribute), 0, typeof(ByteArrayToASCIIString))]
        [ApplyTo("TAG_DESC", typeof(ConstantStringValidationRegexAttribute), @"[ -~]*", 0, 32)]
        [ApplyTo("TAG_DESC", typeof(ConstraintAttribute), typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [ApplyTo("TARGET_MODE", typeof(DAWritableAttribute))]
        [ApplyTo("TAG_DESC", typeof(DynamicHelpAttribute), "RalveZo.DeviceModel.Strings", "AIFunctionBlock.TAG_DESC.Help", "34f72023-21bb-4517-b877-d441a82f90b4", "Tag of channel", ".")]
        [ApplyTo("STRATEGY", typeof(DAWritableAttribute))]
        [ApplyTo("TARGET_MODE", typeof(ConstantWritePriorityAttribute), 199)]
        [ApplyTo("TAG_DESC", typeof(DAWritableAttribute))]
        [ApplyTo("ALERT_KEY", typeof(DAWritableAttribute))]
        public class StdAiBlockParameters : PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.StdBlockParameters
        {
        }

        /// <summary>
        /// Public DS_67_Batch class
        /// </summary>
        [ApplyTo("Phase", typeof(PersistentAttribute))]
        [ApplyTo("Batch_ID", typeof(DAWritableAttribute))]
        [ApplyTo("Batch_ID", typeof(PersistentAttribute))]
        [ApplyTo("Rup", typeof(PersistentAttribute))]
        [ApplyTo("Operation", typeof(PersistentAttribute))]
        [ApplyTo("Operation", typeof(DAWritableAttribute))]
        [ApplyTo("Rup", typeof(DAWritableAttribute))]
        [ApplyTo("Phase", typeof(DAWritableAttribute))]
        public class DS_67_Batch : PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.DS_67_DataRecord
        {
        }

        /// <summary>
        /// Typed as the nested StdAiBlockParameters, which adds attributes to four inherited
        /// members. TARGET_MODE, STRATEGY, TAG_DESC and ALERT_KEY are made DA-writable. TARGET_MODE
        /// gets write priority 199, lower than any other priority in this class. TAG_DESC goes
        /// through ByteArrayToASCIIString at filter index 0 and a 32-wide StringPadAndTrimRight at
        /// index 1. It is checked against the printable-ASCII regex [ -~]* with a length range of 0
        /// to 32. This field carries no attributes of its own and is not assigned in this class,
        /// yet Decorate dereferences it.
        /// </summary>
        public StdAiBlockParameters StdBlockParameters;

        /// <summary>
        /// Every field from here down has the event-based RefreshType context entry and
        /// DeviceParameterWritable. Persistence and DA-writability vary, so check each field. The
        /// nested DS_67_Batch type makes each of its four members, Batch_ID, Rup, Operation and
        /// Phase, both persistent and DA-writable. The field itself has neither attribute. Its
        /// write priority 221 is the highest number in the class.
        /// </summary>
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantWritePriority(221)]
        [DeviceParameterWritable]
        public DS_67_Batch BATCH;

        /// <summary>
        /// DS_36_OUT_SCALE defaults EU_at_0pct to 0 and EU_at_100pct to 100. EU_at_0pct has a
        /// dynamic maximum of 100 and EU_at_100pct a dynamic minimum of 0, so the defaults sit
        /// inside each other's bounds. A MinMaxSetterDependency links the two ends, and both use
        /// format "{0:0.#}", which is rebuilt from Decimal_Point (default 2). Both take their unit
        /// from Units_Index plus "^.OUT_UNIT_TEXT". Units_Index defaults to 1342, one of the nine
        /// values its enumeration offers.
        /// </summary>
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantWritePriority(202)]
        [DeviceParameterWritable]
        [ProcessClassAttributes]
        public DS_36_OUT_SCALE OUT_SCALE;

        /// <summary>
        /// PV_SCALE_DEF mirrors the OUT_SCALE range pattern: defaults of 0 and 100, the same
        /// cross-linked bounds, and the same MinMaxSetterDependency pair. There are two
        /// differences. It uses the fixed format "{0:0.###}", so 12.3456 shows as "12.346" and 12.3
        /// as "12.3". Its unit is forwarded from PRIMARY_VALUE_UNIT of a TempTransducerBlock found
        /// through the "^.^[x]" path, not from a Units_Index of its own. Its priority 201 is one
        /// below OUT_SCALE's 202.
        /// </summary>
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantWritePriority(201)]
        [DeviceParameterWritable]
        [ProcessClassAttributes]
        public PV_SCALE_DEF PV_SCALE;

        /// <summary>
        /// Defaults to 0 and has a constant minimum of 0 but no maximum attribute. The constraint
        /// is checked by MinMaxConstraintIfModified, so a negative entry is measured against that
        /// minimum. Unlike the limit fields, its unit is the constant 1054 rather than a dynamic
        /// one. Its format "{0:0.###}" is also fixed, so 1.23456 displays as "1.235".
        /// </summary>
        [DeviceParameterWritable]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantFloatDefault(0f)]
        [ConstantFloatMin(0f)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [ConstantFormatString("{0:0.###}")]
        [ConstantUnit(typeof(EUnit), 1054)]
        [ConstantWritePriority(220)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.PV_FTIME.Label", "f0a94322-c54e-4440-8488-e41d1cd589c3", "PV Filter Time", "Label of AI Function Block 'PV_FTIME' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.PV_FTIME.Help", "8479fda9-e62d-445f-aec9-34e04f53a958", "Filter time of the Process Variable", "Help for AI Function Block 'PV_FTIME' field")]
        [Persistent]
        [DAWritable]
        public PrireLin.Frameworks.DataObjects.FloatDataObject PV_FTIME;

        /// <summary>
        /// The device filters run at index 0 (ByteArrayToASCIIString) and index 1
        /// (StringPadAndTrimRight padded to 16). The regex length range of 0 to 16 matches that pad
        /// width. DA writes are allowed only while OUT_SCALE.Units_Index equals 1995. That is one
        /// of the nine values offered for Units_Index, but not its default of 1342. In the default
        /// state this field is therefore not DA-writable. The unit forwarders on the limits and the
        /// scale ends name this field alongside Units_Index.
        /// </summary>
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        [ConstantWritePriority(203)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.OUT_UNIT_TEXT.Label", "bf095ef9-478f-4270-9f07-7bdfb0a26b42", "Custom OUT unit", "Label of AI Function Block 'OUT_UNIT_TEXT' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.OUT_UNIT_TEXT.Help", "c49f66b8-ff4a-438c-8496-77152039d82d", "Custom textual OUT unit text", "Help for AI Function Block 'OUT_UNIT_TEXT' field")]
        [ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
        [DeviceParameterWritable]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.DAWritableIfArgumentsAndParametersEqual("OUT_SCALE.Units_Index", 1995)]
        [Persistent]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        public StringDataObject OUT_UNIT_TEXT;

        /// <summary>
        /// The device value passes through the U8ToI32 filter. The enumeration default is 1.
        /// FSAFE_VALUE below becomes DA-writable only when this field equals 0, so at the default
        /// of 1 that value stays read-only to DA. NoConstraints is set, so no range rule is
        /// declared here beyond the set of values in EFsafeTypeXIFB.
        /// </summary>
        [ConstantEnumerationDefault(1)]
        [NoConstraints]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantWritePriority(210)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.FSAFE_TYPE.Label", "91c5b9d8-9c53-4fd4-9d83-dbb1343de2de", "Fail-safe behavior", "Label of AI Function Block 'FSAFE_TYPE' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.FSAFE_TYPE.Help", "6ce52dd9-f219-4393-aa26-c40ec6adf705", "Defines the reaction of the device, if a fault is detected.", "Help for AI Function Block 'FSAFE_TYPE' field")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DeviceParameterWritable]
        [Persistent]
        [DAWritable]
        public GenericNonExtendableEnumerationDataObject<EFsafeTypeXIFB> FSAFE_TYPE;

        /// <summary>
        /// This field has the same unit and format wiring as the limit fields: a unit forwarded
        /// from OUT_SCALE.Units_Index and OUT_UNIT_TEXT, and a dynamic "{0:0.#}" format rebuilt
        /// from OUT_SCALE.Decimal_Point. It has NoConstraints and no min, max or default
        /// attributes. Writability through DA depends on FSAFE_TYPE being 0. Write priority 211
        /// places it directly after FSAFE_TYPE's 210.
        /// </summary>
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.DAWritableIfArgumentsAndParametersEqual("FSAFE_TYPE", 0)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "OUT_SCALE.Units_Index", "OUT_UNIT_TEXT")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "OUT_SCALE.Decimal_Point")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.FSAFE_VALUE.Help", "74b9efd2-1544-4947-8463-48ec15563bec", "Value used in case of a fault, when Fail-safe type is adjusted to use this value.", "Help for AI Function Block 'FSAFE_VALUE' field")]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.FSAFE_VALUE.Label", "4e53d91b-035f-4e0f-a415-60fe15db6800", "Fail-safe Value", "Label of AI Function Block 'FSAFE_VALUE' field")]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantWritePriority(211)]
        [DynamicUnit(typeof(EUnit), 1998)]
        [DeviceParameterWritable]
        [DynamicFormatString("{0:0.#}")]
        [Persistent]
        [NoConstraints]
        public PrireLin.Frameworks.DataObjects.FloatDataObject FSAFE_VALUE;

        /// <summary>
        /// The constant range runs from 0 to positive infinity, with a default of 0.5 checked by
        /// MinMaxConstraintIfModified. Its unit follows OUT_SCALE like the limits do. Its format,
        /// however, is the constant "{0:0.###}" with no FormatStringBuilderDependency, so a change
        /// to OUT_SCALE.Decimal_Point does not alter how it displays. For example, 0.5 always shows
        /// as "0.5".
        /// </summary>
        [ConstantFloatMin(0)]
        [ConstantFloatDefault(0.5f)]
        [ConstantFloatMax(float.PositiveInfinity)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.ALARM_HYS.Label", "00f0c857-c027-4131-a8f8-225e4615f1aa", "Limit Hysteresis", "Label of AI Function Block 'ALARM_HYS' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.ALARM_HYS.Help", "1218fc88-6d6a-4d8f-80ba-470674f07e5c", "Hysteresis for Limit Values.", "Help for AI Function Block 'ALARM_HYS' field")]
        [ConstantWritePriority(208)]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [ConstantFormatString("{0:0.###}")]
        [DynamicUnit(typeof(EUnit), 1998)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "OUT_SCALE.Units_Index", "OUT_UNIT_TEXT")]
        [DeviceParameterWritable]
        [DAWritable]
        [Persistent]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        public PrireLin.Frameworks.DataObjects.FloatDataObject ALARM_HYS;

        /// <summary>
        /// This field and the three below form one chain in the order LO_LO_LIM, LO_LIM, HI_LIM,
        /// HI_HI_LIM. In each MinMaxSetterDependency, the first argument names the field before it
        /// in the chain and the second names the field after it, with "" at either end. Because
        /// this field ends the chain, it uses the NonExistingArgumentTolerant variant. It defaults
        /// to positive infinity, which is also the extra argument passed to
        /// MinMaxExtConstraintIfModified.
        /// </summary>
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "OUT_SCALE.Units_Index", "OUT_UNIT_TEXT")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "OUT_SCALE.Decimal_Point")]
        [Persistent]
        [ConstantWritePriority(204)]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.HI_HI_LIM.Help", "a0b95df1-8a23-40f8-979e-930a374f0aa2", "Value for upper limit of alarms.", "Help for AI Function Block 'HI_HI_LIM' field")]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.HI_HI_LIM.Label", "4a18ae71-66c8-4308-8254-8462dc4bb655", "High Limit Alarm", "Label of AI Function Block 'HI_HI_LIM' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), 1998)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.ParameterConstraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxExtConstraintIfModified), EConstraintDependencyUsage.Both, new object[] { float.PositiveInfinity }, new string[] { })]
        [DynamicFloatMin(float.NegativeInfinity)]
        [DynamicFloatMax(float.PositiveInfinity)]
        [DynamicFloatDefault(float.PositiveInfinity)]
        [DAWritable]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [DeviceParameterWritable]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxSetterDependency), EConstraintDependencyUsage.Both, "HI_LIM", "")]
        public FloatDataObject HI_HI_LIM;

        /// <summary>
        /// This is an interior link of the limit chain, so it uses the plain Dependency form with
        /// both neighbours named: LO_LIM before it and HI_HI_LIM after it. Like HI_HI_LIM, it
        /// defaults to positive infinity, and that value is also the extra argument to its
        /// ParameterConstraint. Its write priority is 205, between HI_HI_LIM's 204 and LO_LIM's
        /// 206.
        /// </summary>
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "OUT_SCALE.Units_Index", "OUT_UNIT_TEXT")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxSetterDependency), EConstraintDependencyUsage.Both, "LO_LIM", "HI_HI_LIM")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "OUT_SCALE.Decimal_Point")]
        [ConstantWritePriority(205)]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.HI_LIM.Label", "1a625df0-e0ad-4343-b3b5-f5889eb2cdc6", "High Limit Warning", "Label of AI Function Block 'HI_LIM' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.HI_LIM.Help", "b7f8d1b4-f18e-4fd0-a039-bd2b636980d6", "Value for upper limit of warnings.", "Help for AI Function Block 'HI_LIM' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), 1998)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.ParameterConstraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxExtConstraintIfModified), EConstraintDependencyUsage.Both, new object[] { float.PositiveInfinity }, new string[] { })]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [DeviceParameterWritable]
        [DAWritable]
        [Persistent]
        [DynamicFloatMin(float.NegativeInfinity)]
        [DynamicFloatMax(float.PositiveInfinity)]
        [DynamicFloatDefault(float.PositiveInfinity)]
        public FloatDataObject HI_LIM;

        /// <summary>
        /// This is the other interior link, with LO_LO_LIM before it and HI_LIM after it. The
        /// low-side fields default to negative infinity and pass negative infinity as the
        /// constraint's extra argument, the opposite of the high-side fields. The four limit fields
        /// therefore start out at opposite infinities. In every limit field, the unit follows
        /// OUT_SCALE.Units_Index and OUT_UNIT_TEXT.
        /// </summary>
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "OUT_SCALE.Units_Index", "OUT_UNIT_TEXT")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxSetterDependency), EConstraintDependencyUsage.Both, "LO_LO_LIM", "HI_LIM")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "OUT_SCALE.Decimal_Point")]
        [ConstantWritePriority(206)]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.LO_LIM.Help", "64e3a74f-163d-4c8b-ad74-8355b9b58961", "Value for lower limit of warnings.", "Help for AI Function Block 'LO_LIM' field")]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.LO_LIM.Label", "6b9bc5dc-53fd-42ad-b137-9d10e201a87c", "Low Limit Warning", "Label of AI Function Block 'LO_LIM' field")]
        [DynamicFloatMin(float.NegativeInfinity)]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), 1998)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.ParameterConstraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxExtConstraintIfModified), EConstraintDependencyUsage.Both, new object[] { float.NegativeInfinity }, new string[] { })]
        [DynamicFloatMax(float.PositiveInfinity)]
        [DynamicFloatDefault(float.NegativeInfinity)]
        [DAWritable]
        [DeviceParameterWritable]
        [Persistent]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        public FloatDataObject LO_LIM;

        /// <summary>
        /// This field is the start of the limit chain, so its MinMaxSetterDependency leaves the
        /// first argument empty and names only LO_LIM. It uses the tolerant variant, as HI_HI_LIM
        /// does at the other end. Its dynamic bounds run from negative to positive infinity, and
        /// its default is negative infinity. Its write priority 207 is the last of the four limits,
        /// which are numbered 204 to 207.
        /// </summary>
        [DynamicFloatMin(float.NegativeInfinity)]
        [ConstantWritePriority(207)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "OUT_SCALE.Decimal_Point")]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.LO_LO_LIM.Label", "cc77a109-f885-4ac6-b51f-0d7f4bf9ca9a", "Low Limit Alarm", "Label of AI Function Block 'LO_LO_LIM' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "AIFunctionBlock.LO_LO_LIM.Help", "711770d5-2845-41ba-88cc-e8750a4b0d59", "Value for the lower limit of alarms.", "Help for AI Function Block 'LO_LO_LIM' field")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxSetterDependency), EConstraintDependencyUsage.Both, "", "LO_LIM")]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.ParameterConstraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.MinMaxExtConstraintIfModified), EConstraintDependencyUsage.Both, new object[] { float.NegativeInfinity }, new string[] { })]
        [DynamicFloatMax(float.PositiveInfinity)]
        [DynamicUnit(typeof(EUnit), 1998)]
        [DAWritable]
        [DynamicFormatString("{0:0.#}")]
        [DeviceParameterWritable]
        [DynamicFloatDefault(float.NegativeInfinity)]
        [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "OUT_SCALE.Units_Index", "OUT_UNIT_TEXT")]
        [ConstantContextEntry("RefreshType", ContextEnum.EventBased)]
        [Persistent]
        public FloatDataObject LO_LO_LIM;

        /// <summary>
        /// Completes initialisation of the block by running the base decoration first and then
        /// overriding one value that the base leaves in place.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            // Must stay first. The next line dereferences StdBlockParameters and its MODE_BLK
            // member, and nothing in this class assigns them. They have to exist once the base
            // decoration has run.
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            // Replaces the Permitted set with the bitwise OR of exactly three modes: OutOfService,
            // Manual and Automatic. Any mode flag that the base decoration may have set is
            // dropped. This assignment overwrites the value rather than adding to it.
            StdBlockParameters.MODE_BLK.Permitted.Value = EBlockMode.OutOfService | EBlockMode.Manual | EBlockMode.Automatic;
        }

        /// <summary>
        /// Class DS_36_OUT_SCALE
        /// </summary>
        [ApplyTo("EU_at_0pct", typeof(DynamicFloatMaxAttribute), 100f)]
        [ApplyTo("EU_at_100pct", typeof(NonExistingArgumentTolerantDependencyAttribute), typeof(FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "Decimal_Point")]
        [ApplyTo("EU_at_0pct", typeof(PersistentAttribute))]
        [ApplyTo("EU_at_0pct", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_100pct", typeof(ConstraintAttribute), typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [ApplyTo("EU_at_100pct", typeof(DependencyAttribute), typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "Units_Index", "^.OUT_UNIT_TEXT")]
        [ApplyTo("EU_at_0pct", typeof(ConstraintAttribute), typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [ApplyTo("EU_at_0pct", typeof(DynamicUnitAttribute), typeof(EUnit), 1998)]
        [ApplyTo("EU_at_100pct", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_0pct", typeof(DynamicFormatStringAttribute), "{0:0.#}")]
        [ApplyTo("EU_at_0pct", typeof(NonExistingArgumentTolerantDependencyAttribute), typeof(FormatStringBuilderDependency), EConstraintDependencyUsage.Both, "", "Decimal_Point")]
        [ApplyTo("EU_at_100pct", typeof(NonExistingArgumentTolerantDependencyAttribute), typeof(MinMaxSetterDependency), EConstraintDependencyUsage.Both, "EU_at_0pct", "")]
        [ApplyTo("Units_Index", typeof(ConstantEnumerationDefaultAttribute), 1342)]
        [ApplyTo("Decimal_Point", typeof(PersistentAttribute))]
        [ApplyTo("EU_at_0pct", typeof(ConstantFloatDefaultAttribute), 0f)]
        [ApplyTo("EU_at_0pct", typeof(ConstantFloatMinAttribute), float.NegativeInfinity)]
        [ApplyTo("Decimal_Point", typeof(ConstantU8DefaultAttribute), (byte)2)]
        [ApplyTo("EU_at_100pct", typeof(PersistentAttribute))]
        [ApplyTo("EU_at_100pct", typeof(DynamicUnitAttribute), typeof(EUnit), 1998)]
        [ApplyTo("EU_at_100pct", typeof(ConstantFloatDefaultAttribute), 100f)]
        [ApplyTo("EU_at_100pct", typeof(ConstantFloatMaxAttribute), float.PositiveInfinity)]
        [ApplyTo("EU_at_100pct", typeof(DynamicFloatMinAttribute), 0f)]
        [ApplyTo("EU_at_0pct", typeof(NonExistingArgumentTolerantDependencyAttribute), typeof(MinMaxSetterDependency), EConstraintDependencyUsage.Both, "", "EU_at_100pct")]
        [ApplyTo("Units_Index", typeof(PersistentAttribute))]
        [ApplyTo("Decimal_Point", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_0pct", typeof(DependencyAttribute), typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both, "Units_Index", "^.OUT_UNIT_TEXT")]
        [ApplyTo("EU_at_100pct", typeof(DynamicFormatStringAttribute), "{0:0.#}")]
        [ApplyTo("Units_Index", typeof(DAWritableAttribute))]
        [ApplyTo("Units_Index", typeof(DynamicEnumerationEnumAttribute), typeof(EUnit), new[] { 1000, 1001, 1002, 1003, 1240, 1243, 1281, 1342, 1995 })]
        public class DS_36_OUT_SCALE : DS_36_DataRecord {}

        /// <summary>
        /// Class PV_SCALE_DEF
        /// </summary>
        [ApplyTo("EU_at_0pct", typeof(ConstraintAttribute), typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [ApplyTo("EU_at_100pct", typeof(DynamicFloatMinAttribute), 0f)]
        [ApplyTo("EU_at_100pct", typeof(NonExistingArgumentTolerantDependencyAttribute), typeof(MinMaxSetterDependency), EConstraintDependencyUsage.Both, "EU_at_0pct", "")]
        [ApplyTo("EU_at_100pct", typeof(ConstraintAttribute), typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both)]
        [ApplyTo("EU_at_100pct", typeof(ConstantFormatStringAttribute), "{0:0.###}")]
        [ApplyTo("EU_at_100pct", typeof(DynamicUnitAttribute), typeof(EUnit), 1998)]
        [ApplyTo("EU_at_100pct", typeof(DependencyAttribute), typeof(UnitForwarderWhenSessionModifiedDependency), EConstraintDependencyUsage.Both, "^.^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT")]
        [ApplyTo("EU_at_0pct", typeof(PersistentAttribute))]
        [ApplyTo("EU_at_0pct", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_0pct", typeof(ConstantFloatDefaultAttribute), 0f)]
        [ApplyTo("EU_at_0pct", typeof(ConstantFloatMinAttribute), float.NegativeInfinity)]
        [ApplyTo("EU_at_0pct", typeof(DynamicFloatMaxAttribute), 100f)]
        [ApplyTo("EU_at_0pct", typeof(NonExistingArgumentTolerantDependencyAttribute), typeof(MinMaxSetterDependency), EConstraintDependencyUsage.Both, "", "EU_at_100pct")]
        [ApplyTo("EU_at_0pct", typeof(ConstantFormatStringAttribute), "{0:0.###}")]
        [ApplyTo("EU_at_0pct", typeof(DynamicUnitAttribute), typeof(EUnit), 1998)]
        [ApplyTo("EU_at_0pct", typeof(DependencyAttribute), typeof(UnitForwarderWhenSessionModifiedDependency), EConstraintDependencyUsage.Both, "^.^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT")]
        [ApplyTo("EU_at_100pct", typeof(PersistentAttribute))]
        [ApplyTo("EU_at_100pct", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_100pct", typeof(ConstantFloatDefaultAttribute), 100f)]
        [ApplyTo("EU_at_100pct", typeof(ConstantFloatMaxAttribute), float.PositiveInfinity)]
        public class PV_SCALE_DEF : PV_SCALE_DataRecord {}
    }
}
