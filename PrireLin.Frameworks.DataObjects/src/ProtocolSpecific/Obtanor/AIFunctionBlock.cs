/*
 * Describes one analog-input function block as public data-object fields, one per device
 * parameter, all marked DeviceParameterWritable; every behaviour comes from attributes rather than
 * code. Scalars take resource-keyed labels and help, defaults, units, device filters and
 * dependencies. The upper limits default to positive infinity and the lower ones to negative
 * infinity. LIN_TYPE and FSAFE_TYPE pass through U8ToI32. OUT_UNIT_TEXT must match printable ASCII
 * of 0 to 16 characters and goes through two ordered filters, ByteArrayToASCIIString then
 * StringPadAndTrimRight with 16. The unit and format dependencies of OUT, FSAFE_VALUE, ALARM_HYS
 * and the four limits all read OUT_SCALE.Units_Index, OUT_UNIT_TEXT and OUT_SCALE.Decimal_Point,
 * so those three fields drive how the block's values are shown.
 */
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Services.Units;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// see Obtanor PA Profile for Temperature Transmitter, Annex B.8 Parameters of the guided mode
    /// </summary>
    public class AIFunctionBlock : DataObjectContainerBase
    {
        /// <summary>
        /// Batch Identification
        /// </summary>
        [DeviceParameterWritable]
        public DS_67_DataRecord BATCH;


        /// <summary>
        /// Process Variable
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public DS_101_OUT OUT;


        /// <summary>
        /// Output scaling record, the shared source that OUT, FSAFE_VALUE, ALARM_HYS and the four
        /// limit fields read through their dependencies. Units_Index sets the unit shown on all of
        /// them, and Decimal_Point feeds the format-string dependencies of every one except
        /// ALARM_HYS. Changing the unit here therefore relabels every dependent value in the block.
        /// The nested type DS_36_OUT_SCALE gives this record its defaults and writability.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public DS_36_OUT_SCALE OUT_SCALE;


        /// <summary>
        /// Process-variable scale, stored as an 8-byte record: the big-endian float at 100% in
        /// bytes 0 to 3 and the float at 0% in bytes 4 to 7. Setting a device value of any other
        /// length fails the size check in PV_SCALE_DataRecord. Unlike OUT_SCALE, its units come
        /// from the temperature transducer block through the nested PV_SCALE_DEF, not from
        /// OUT_SCALE or OUT_UNIT_TEXT. For example, the defaults 100.0 and 0.0 are written as two
        /// 4-byte big-endian floats in that order.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public PV_SCALE_DEF PV_SCALE;


        /// <summary>
        /// Linearization type
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.LIN_TYPE.Label",
            "22500c2a-2d12-4667-8107-00e2035e7091",
            "Linearization Type",
            "Label of AI Function Block 'LIN_TYPE' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.LIN_TYPE.Help",
            "1f792c56-5293-47c9-b948-6e1e2a425d31",
            "Type of linearization",
            "Help for AI Function Block 'LIN_TYPE' field")]
        [DynamicEnumerationDefault(0)]
        [DynamicEnumerationEnum(typeof(ELinType))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [NoConstraints]
        [DAWritable]
        [DeviceParameterWritable]
        public EnumerationDataObject LIN_TYPE;


        /// <summary>
        /// Channel
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.CHANNEL.Label",
            "ea4d440e-35cf-4fa4-a641-94d374f397f2",
            "Channel",
            "Label of AI Function Block 'CHANNEL' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.CHANNEL.Help",
            "3de1002b-a5e8-4192-8899-e3d719f0b4e5",
            "Channel",
            "Help for AI Function Block 'CHANNEL' field")]
        [NoConstraints]
        [DAWritable]
        [DeviceParameterWritable]
        public U16DataObject CHANNEL;


        /// <summary>
        /// Filter time of the process variable
        /// </summary>
        [DynamicFloatDefault(0)]
        [DynamicUnit(UnitEnum.SECONDS)]
        [DAWritable]
        [NoConstraints]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.PV_FTIME.Label",
            "208a8ad8-ac44-447b-a127-baa94560bed3",
            "PV Filter Time",
            "Label of AI Function Block 'PV_FTIME' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.PV_FTIME.Help",
            "9a9f80a6-5c72-42a8-af32-649af1a43458",
            "Filter time of the Process Variable",
            "Help for AI Function Block 'PV_FTIME' field")]
        [DeviceParameterWritable]
        public FloatDataObject PV_FTIME;


        /// <summary>
        /// Fail-safe type
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.FSAFE_TYPE.Label",
            "aa6b3d7c-658d-4874-960e-9220246f6fa9",
            "Fail-safe behavior",
            "Label of AI Function Block 'FSAFE_TYPE' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.FSAFE_TYPE.Help",
            "a5afedfc-8de8-4762-b197-f23c43b75fa6",
            "Defines the reaction of the device, if a fault is detected.",
            "Help for AI Function Block 'FSAFE_TYPE' field")]
        [DynamicEnumerationDefault((int) (EFsafeTypeXIFB.Fsafe_Time))]
        [DynamicEnumerationEnum(typeof (EFsafeTypeXIFB))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [NoConstraints]
        [DAWritable]
        [DeviceParameterWritable]
        public EnumerationDataObject FSAFE_TYPE;

        /// <summary>
        /// Fail-safe value
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.FSAFE_VALUE.Label",
            "483d2140-2d9e-4be2-9dab-a38223e432ae",
            "Fail-safe Value",
            "Label of AI Function Block 'FSAFE_VALUE' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.FSAFE_VALUE.Help",
            "9040242c-340b-49fc-a84f-74f2e741411e",
            "Value used in case of a fault, when Fail-safe type is adjusted to use this value.",
            "Help for AI Function Block 'FSAFE_VALUE' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [DAWritable]
        [NonExistingArgumentTolerantDependency(typeof(FormatStringBuilderDependency),
            EConstraintDependencyUsage.Both,
            "", // for the argument text, which is to construct
            "OUT_SCALE.Decimal_Point")] // relevant argument path
        [Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "OUT_SCALE.Units_Index",
            "OUT_UNIT_TEXT")]
        [NoConstraints]
        [DeviceParameterWritable]
        public FloatDataObject FSAFE_VALUE;

        /// <summary>
        /// Limit hysteresis
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.ALARM_HYS.Label",
            "37066c9a-8493-48f1-9a87-24fc4dff03cd",
            "Limit Hysteresis",
            "Label of AI Function Block 'ALARM_HYS' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.ALARM_HYS.Help",
            "8954e233-b6e3-483c-b2f3-b8c5d8f93fb1",
            "Hysteresis for Limit Values.",
            "Help for AI Function Block 'ALARM_HYS' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [DAWritable]
        [Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "OUT_SCALE.Units_Index",
            "OUT_UNIT_TEXT")]
        [NoConstraints]
        [DeviceParameterWritable]
        public FloatDataObject ALARM_HYS;

        /// <summary>
        ///  HI_HI_LIM
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.HI_HI_LIM.Label",
            "a757c180-a1d1-449d-a4c0-ef7dd17797b5",
            "High Limit Alarm",
            "Label of AI Function Block 'HI_HI_LIM' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.HI_HI_LIM.Help",
            "ae9b3fee-be59-4449-8869-5dbb5140dab7",
            "Value for upper limit of alarms.",
            "Help for AI Function Block 'HI_HI_LIM' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [DAWritable]
        [DynamicFloatDefault(float.PositiveInfinity)]
        [NonExistingArgumentTolerantDependency(typeof(FormatStringBuilderDependency),
            EConstraintDependencyUsage.Both,
            "", // for the argument text, which is to construct
            "OUT_SCALE.Decimal_Point")] // relevant argument path
        [Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "OUT_SCALE.Units_Index",
            "OUT_UNIT_TEXT")]
        [NoConstraints]
        [DeviceParameterWritable]
        public FloatDataObject HI_HI_LIM;

        /// <summary>
        /// HI_LIM
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.HI_LIM.Label",
            "ea9318b4-09d0-4b0c-875c-13485fb2795d",
            "High Limit Warning",
            "Label of AI Function Block 'HI_LIM' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.HI_LIM.Help",
            "70f92833-daaf-4177-a8f6-0cf3f7adead0",
            "Value for upper limit of warnings.",
            "Help for AI Function Block 'HI_LIM' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [DAWritable]
        [Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "OUT_SCALE.Units_Index",
            "OUT_UNIT_TEXT")]
        [NonExistingArgumentTolerantDependency(typeof(FormatStringBuilderDependency),
            EConstraintDependencyUsage.Both,
            "", // for the argument text, which is to construct
            "OUT_SCALE.Decimal_Point")] // relevant argument path
        [DynamicFloatDefault(float.PositiveInfinity)]
        [NoConstraints]
        [DeviceParameterWritable]
        public FloatDataObject HI_LIM;

        /// <summary>
        ///  LO_LIM
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.LO_LIM.Label",
            "6380a677-6bf8-4ac3-860d-adee02b05100",
            "Low Limit Warning",
            "Label of AI Function Block 'LO_LIM' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.LO_LIM.Help",
            "7c6c05db-ec36-48e9-a916-82d604425424",
            "Value for lower limit of warnings.",
            "Help for AI Function Block 'LO_LIM' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [DAWritable]
        [DeviceParameterWritable]
        [Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "OUT_SCALE.Units_Index",
            "OUT_UNIT_TEXT")]
        [NonExistingArgumentTolerantDependency(typeof(FormatStringBuilderDependency),
            EConstraintDependencyUsage.Both,
            "", // for the argument text, which is to construct
            "OUT_SCALE.Decimal_Point")] // relevant argument path
        [DynamicFloatDefault(float.NegativeInfinity)]
        [NoConstraints]
        public FloatDataObject LO_LIM;

        /// <summary>
        /// LO_LO_LIM
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.LO_LO_LIM.Label",
            "c91ea8b0-4ae0-4e3f-b1d6-ded67573aab4",
            "Low Limit Alarm",
            "Label of AI Function Block 'LO_LO_LIM' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.LO_LO_LIM.Help",
            "38ffa8df-ae04-4c91-b186-ca89f829839a",
            "Value for the lower limit of alarms.",
            "Help for AI Function Block 'LO_LO_LIM' field")]
        [DynamicFormatString("{0:0.#}")]
        [DynamicUnit(typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [DAWritable]
        [DynamicFloatDefault(float.NegativeInfinity)]
        [DeviceParameterWritable]
        [Dependency(typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "OUT_SCALE.Units_Index",
            "OUT_UNIT_TEXT")]
        [NonExistingArgumentTolerantDependency(typeof(FormatStringBuilderDependency),
            EConstraintDependencyUsage.Both,
            "", // for the argument text, which is to construct
            "OUT_SCALE.Decimal_Point")] // relevant argument path
        [NoConstraints]
        public FloatDataObject LO_LO_LIM;

        /// <summary>
        /// High limit alarm object with all information required for handling
        ///  HI_HI_ALM
        /// </summary>
        [DeviceParameterWritable]
        public DS_39_DataRecord HI_HI_ALM;

        /// <summary>
        /// High limit warning alert object
        /// </summary>
        [DeviceParameterWritable]
        public DS_39_DataRecord HI_ALM;

        /// <summary>
        /// Low limit warning alert object
        /// </summary>
        [DeviceParameterWritable]
        public DS_39_DataRecord LO_ALM;

        /// <summary>
        /// Low low limit alert alarm object
        /// </summary>
        [DeviceParameterWritable]
        public DS_39_DataRecord LO_LO_ALM;

        /// <summary>
        /// Data simulation for OUT in AI functions block
        /// </summary>
        [DeviceParameterWritable]
        public DS_50_DataRecord SIMULATE;


        /// <summary>
        /// Custom OUT unit
        /// </summary>
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.OUT_UNIT_TEXT.Label",
            "476d6188-269e-43dd-aafb-5d8fc38192c1",
            "Custom OUT unit",
            "Label of AI Function Block 'OUT_UNIT_TEXT' field")]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.OUT_UNIT_TEXT.Help",
            "0e6f3616-55f1-4a54-b23a-d0395a09d19d",
            "Custom textual OUT unit text",
            "Help for AI Function Block 'OUT_UNIT_TEXT' field")]
        [ConstantStringValidationRegex("[ -~]*", 0, 16)]
        [Constraint(typeof (StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
        [ConstantDeviceFilter(0, typeof (ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof (StringPadAndTrimRight), new object[] {16})]
        [DAWritable]
        [DeviceParameterWritable]
        public StringDataObject OUT_UNIT_TEXT;


        /// <summary>
        /// Only chains to the base constructor, with no setup of its own, so the fields above are
        /// not assigned here.
        /// </summary>
        public AIFunctionBlock():
            base()
        {
        }


        /// <summary>
        /// Record type of OUT that uses ApplyTo to attach attributes by name to its inner Value
        /// field rather than declaring them on a field. Value defaults to NaN, not to a number. It
        /// takes its unit from OUT_SCALE.Units_Index with OUT_UNIT_TEXT, and its format from
        /// OUT_SCALE.Decimal_Point. The base format "{0:0.#}" shows at most one decimal: 12.345
        /// prints as "12.3" and 12.0 as "12". The paths name the same targets as the block's own
        /// fields but begin with "^.", while fields declared directly on the block use them without
        /// that prefix.
        /// </summary>
        [ApplyTo( "Value", typeof(ConstantLabelAttribute), 
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", 
                "AIFunctionBlock.OUT.Label", 
                "134a6aa2-2252-4605-b254-08aa974b0b50", 
                "OUT", 
                "Label of AI Function Block 'OUT' field" )]
        [ApplyTo( "Value", typeof(ConstantHelpAttribute), 
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", 
                "AIFunctionBlock.OUT.Help", 
                "29ecf384-9c92-47dd-a4c6-e62fb74adbb1", 
                "OUT", 
                "Help for AI Function Block 'OUT' field" )]
        [ApplyTo("Value", typeof(DynamicUnitAttribute), typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [ApplyTo("Value", typeof(DynamicFormatStringAttribute), "{0:0.#}")]
        [ApplyTo("Value", typeof(ConstantFloatDefaultAttribute), float.NaN)]
        [ApplyTo("Value", typeof(DependencyAttribute),
            typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
            "^.OUT_SCALE.Units_Index", "^.OUT_UNIT_TEXT")]
        [ApplyTo("Value", typeof(NonExistingArgumentTolerantDependencyAttribute), 
            typeof(FormatStringBuilderDependency), EConstraintDependencyUsage.Both, 
            "",
            "^.OUT_SCALE.Decimal_Point")]
        public class DS_101_OUT:
                DS_101_DataRecord
        {
        }

        /// <summary>
        /// Gives the OUT_SCALE record its defaults: Units_Index is an EUnit defaulting to PERCENT,
        /// EU_at_100pct defaults to 100.0, EU_at_0pct to 0.0 and Decimal_Point to byte 0. All four
        /// fields are DAWritable. Both EU fields read their unit from "Units_Index" with no prefix,
        /// a field of this same record, and from "^.OUT_UNIT_TEXT" with the prefix, the block
        /// field. Picking another Units_Index therefore relabels the scale's own endpoints as well
        /// as the block values that depend on it.
        /// </summary>
        [ApplyTo("Units_Index", typeof(DynamicEnumerationEnumAttribute), typeof(EUnit))]
        [ApplyTo("Units_Index", typeof(ConstantEnumerationDefaultAttribute), (int) EUnit.PERCENT)]
        [ApplyTo("Units_Index", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_100pct", typeof(DynamicUnitAttribute), typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [ApplyTo("EU_at_100pct", typeof(ConstantFloatDefaultAttribute), 100.0)]
        [ApplyTo("EU_at_100pct", typeof(DependencyAttribute),
                typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
                "Units_Index",
                "^.OUT_UNIT_TEXT")]
        [ApplyTo("EU_at_100pct", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_0pct", typeof(DependencyAttribute),
                typeof(UnitWithCustomTextForwarderDependency), EConstraintDependencyUsage.Both,
                "Units_Index",
                "^.OUT_UNIT_TEXT")]
        [ApplyTo("EU_at_0pct", typeof(DynamicUnitAttribute), typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [ApplyTo("EU_at_0pct", typeof(ConstantFloatDefaultAttribute), 0.0)]
        [ApplyTo("EU_at_0pct", typeof(DAWritableAttribute))]
        [ApplyTo("Decimal_Point", typeof(ConstantU8DefaultAttribute), (byte) (0))]
        [ApplyTo("Decimal_Point", typeof(DAWritableAttribute))]
        public class DS_36_OUT_SCALE:
                DS_36_DataRecord
        {
        }

        /// <summary>
        /// Gives the PV_SCALE record the same 100.0 and 0.0 defaults as OUT_SCALE, but its
        /// endpoints use UnitForwarderDependency with no custom-text argument. The path
        /// "^.^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT" carries two "^" steps, one more than
        /// any OUT path, to reach PRIMARY_VALUE_UNIT of a TempTransducerBlock. The scale therefore
        /// follows the transducer's unit and ignores OUT_SCALE.Units_Index.
        /// </summary>
        [ApplyTo("EU_at_0pct", typeof(DynamicUnitAttribute), typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [ApplyTo("EU_at_0pct", typeof(ConstantFloatDefaultAttribute), 0.0)]
        [ApplyTo("EU_at_0pct", typeof(DependencyAttribute),
                typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both,
                                            "^.^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT")]
        [ApplyTo("EU_at_0pct", typeof(DAWritableAttribute))]
        [ApplyTo("EU_at_100pct", typeof(DependencyAttribute),
                typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both,
                                            "^.^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT")]
        [ApplyTo("EU_at_100pct", typeof(DynamicUnitAttribute), typeof(EUnit), (int) EUnit.COMMON_USE_UNITS)]
        [ApplyTo("EU_at_100pct", typeof(ConstantFloatDefaultAttribute), 100.0)]
        [ApplyTo("EU_at_100pct", typeof(DAWritableAttribute))]
        public class PV_SCALE_DEF:
                PV_SCALE_DataRecord
        {
        }
    }
}
