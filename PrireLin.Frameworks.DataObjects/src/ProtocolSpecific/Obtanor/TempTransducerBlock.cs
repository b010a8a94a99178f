/*
 * Declares the parameter layout of a temperature transducer block as a container of data objects
 * whose behaviour is set entirely by attributes, since the only code here is a set of empty
 * constructors. Three nested record types extend DS_101_DataRecord and attach a label, help text,
 * NaN default, one-decimal format, unit and unit dependency to their inherited Value member, and
 * the fields of those types carry ProcessClassAttributes. Every other public field is an
 * enumeration, bit-enumeration or float data object. Each is either writable, marked DAWritable
 * plus DeviceParameterWritable, or a device parameter marked DeviceParameter alone. All three
 * records and most float fields declare unit 1998 and a UnitForwarderDependency naming
 * PRIMARY_VALUE_UNIT, so that enumeration field is the one point they all depend on.
 */
#region Using directives

using System;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

#endregion

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// Holds the block's parameters as public fields on a DataObjectContainerBase. The Dependency
    /// attributes refer to PRIMARY_VALUE_UNIT only through string literals, which the compiler does
    /// not check against field names. Renaming that field therefore also means editing every
    /// "PRIMARY_VALUE_UNIT" and "^.PRIMARY_VALUE_UNIT" string in this class.
    /// </summary>
    public class TempTransducerBlock : DataObjectContainerBase
    {
        /// <summary>
        /// Assigns nothing, and the class has no field initializers either, so no data-object field
        /// has been given a value by this class once this body returns.
        /// </summary>
        public TempTransducerBlock()
        {
        }

        #region Sub-Classes

        /// <summary>
        /// Each ApplyTo here targets the member named "Value" inherited from DS_101_DataRecord,
        /// passing an attribute type followed by that attribute's arguments. The default is
        /// Single.NaN rather than 0. The format "{0:0.#}" keeps at most one decimal place, so 21.46
        /// shows as "21.5" and 20.0 as "20". The dependency path is written "^.PRIMARY_VALUE_UNIT",
        /// with a "^." prefix that the float fields declared one level up, directly on the
        /// container, leave out.
        /// </summary>
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.PRIMARY_VALUE.Label", "b333b1ff-cf71-4002-81d1-4b3263dd1ad8", "Primary Value", "Label of Temperature Transducer Block 'PRIMARY_VALUE' field")]
        [ApplyTo("Value", typeof(ConstantFloatDefaultAttribute), Single.NaN)]
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.PRIMARY_VALUE.Help", "5fae7ca5-14aa-4fd7-bb59-dad9473b0183", "Primary Value", "Help for Temperature Transducer Block 'PRIMARY_VALUE' field")]
        [ApplyTo("Value", typeof(DynamicFormatStringAttribute), "{0:0.#}")]
        [ApplyTo("Value", typeof(DynamicUnitAttribute), typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [ApplyTo("Value", typeof(DependencyAttribute), typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "^.PRIMARY_VALUE_UNIT")]
        public class DS_101_PRIMARY_VALUE : DS_101_DataRecord
        {
            /// <summary>
            /// Empty parameterless constructor; everything specific to this record comes from the
            /// ApplyTo attributes on the class.
            /// </summary>
            public DS_101_PRIMARY_VALUE() { }
        }

        /// <summary>
        /// Same attribute set as DS_101_PRIMARY_VALUE, listed in a different order, with only the
        /// resource keys and texts changed to SECONDARY_VALUE_1. The value still names
        /// PRIMARY_VALUE_UNIT rather than a unit field of its own, so all three records point at
        /// the same unit field.
        /// </summary>
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SECONDARY_VALUE_1.Help", "86fdbdec-b583-498c-a084-253b19e35e66", "Secondary Value 1", "Help for Temperature Transducer Block 'SECONDARY_VALUE_1' field")]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SECONDARY_VALUE_1.Label", "eaca3930-9cd3-449c-bff2-9da1daa5c54b", "Secondary Value 1", "Label of Temperature Transducer Block 'SECONDARY_VALUE_1' field")]
        [ApplyTo("Value", typeof(ConstantFloatDefaultAttribute), Single.NaN)]
        [ApplyTo("Value", typeof(DynamicUnitAttribute), typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [ApplyTo("Value", typeof(DynamicFormatStringAttribute), "{0:0.#}")]
        [ApplyTo("Value", typeof(DependencyAttribute), typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "^.PRIMARY_VALUE_UNIT")]
        public class DS_101_SECONDARY_VALUE_1 : DS_101_DataRecord
        {
            /// <summary>
            /// Empty parameterless constructor, as in the other two records.
            /// </summary>
            public DS_101_SECONDARY_VALUE_1() { }
        }

        /// <summary>
        /// Third copy of the record pattern, for SECONDARY_VALUE_2. Apart from the resource keys
        /// and texts, its ApplyTo arguments match those of the other two records one for one: NaN
        /// default, "{0:0.#}" format, unit 1998 and the "^.PRIMARY_VALUE_UNIT" dependency.
        /// </summary>
        [ApplyTo("Value", typeof(ConstantFloatDefaultAttribute), Single.NaN)]
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SECONDARY_VALUE_2.Help", "06b77b23-7b88-4f4f-8cfc-354dc6143342", "Secondary Value 2", "Help for Temperature Transducer Block 'SECONDARY_VALUE_2' field")]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SECONDARY_VALUE_2.Label", "7b202b95-e60d-45c7-8c58-eb8c9a3f087c", "Secondary Value 2", "Label of Temperature Transducer Block 'SECONDARY_VALUE_2' field")]
        [ApplyTo("Value", typeof(DynamicFormatStringAttribute), "{0:0.#}")]
        [ApplyTo("Value", typeof(DynamicUnitAttribute), typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [ApplyTo("Value", typeof(DependencyAttribute), typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "^.PRIMARY_VALUE_UNIT")]
        public class DS_101_SECONDARY_VALUE_2 : DS_101_DataRecord
        {
            public DS_101_SECONDARY_VALUE_2() { }
        }

        #endregion

        /// <summary>
        /// Typed as the nested record rather than as a plain data object, and marked
        /// ProcessClassAttributes, a marker that only the three record fields carry. It is a
        /// DeviceParameter without DAWritable or DeviceParameterWritable.
        /// </summary>
        [DeviceParameter]
        [ProcessClassAttributes]
        public DS_101_PRIMARY_VALUE PRIMARY_VALUE;

        /// <summary>
        /// The unit field named by the three records and by nine float fields in their
        /// UnitForwarderDependency attributes. It is writable through both DAWritable and
        /// DeviceParameterWritable, and takes its choices from EUnit with default entry 1342. It is
        /// also the only enumeration here whose device filter is U16ToI32 instead of U8ToI32.
        /// </summary>
        [DAWritable]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.PRIMARY_VALUE_UNIT.Help", "eb7ac070-c4f6-48cc-9966-73a32a2397ad", "Primary Value Unit", "Help for Temperature Transducer Block 'PRIMARY_VALUE_UNIT' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.PRIMARY_VALUE_UNIT.Label", "35ece307-6893-4970-8a45-7f91c694a02f", "Primary Value Unit", "Label of Temperature Transducer Block 'PRIMARY_VALUE_UNIT' field")]
        [DynamicEnumerationDefault(1342)]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit))]
        [ConstantDeviceFilter(typeof(U16ToI32))]
        [DeviceParameterWritable]
        public EnumerationDataObject PRIMARY_VALUE_UNIT;

        /// <summary>
        /// Device parameter of record type DS_101_SECONDARY_VALUE_1, with no writable marker; its
        /// Value gets the NaN default and the unit dependency declared on that nested class.
        /// </summary>
        [DeviceParameter]
        [ProcessClassAttributes]
        public DS_101_SECONDARY_VALUE_1 SECONDARY_VALUE_1;

        /// <summary>
        /// Declared like SECONDARY_VALUE_1, using the DS_101_SECONDARY_VALUE_2 record type.
        /// </summary>
        [DeviceParameter]
        [ProcessClassAttributes]
        public DS_101_SECONDARY_VALUE_2 SECONDARY_VALUE_2;

        /// <summary>
        /// Writable enumeration over ESensorMeasType with default 0, using U8ToI32 as its device
        /// filter like the other one-byte enumerations. Its help text mentions PRIMARY_VALUE, but
        /// no Dependency attribute in this class connects the two fields.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(0)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_MEAS_TYPE.Help", "9c160026-c101-48ee-8bd9-ba91f5381a6c", "Mathematical function to calculate PRIMARY_VALUE (PV).", "Help for Temperature Transducer Block 'SENSOR_MEAS_TYPE' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_MEAS_TYPE.Label", "560443e1-073c-4e9c-9196-d4ad218b68c8", "SENSOR_MEAS_TYPE", "Label of Temperature Transducer Block 'SENSOR_MEAS_TYPE' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ESensorMeasType))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject SENSOR_MEAS_TYPE;

        /// <summary>
        /// Writable EInputRange enumeration whose default is 251, whereas every other plain
        /// enumeration with a U8ToI32 filter in this class defaults to 0.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(251)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_RANGE.Help", "84214fd2-7112-42a6-899b-833edbbdba63", "Input Range", "Help for Temperature Transducer Block 'INPUT_RANGE' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_RANGE.Label", "995e4c35-28b8-4d6e-837a-316bdc48614f", "Input Range", "Label of Temperature Transducer Block 'INPUT_RANGE' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EInputRange))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject INPUT_RANGE;

        /// <summary>
        /// Writable ELinType enumeration, default 0, declaring no Dependency on any other field.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(0)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.LIN_TYPE.Help", "737446d3-cfad-4792-bc98-6d566fc2d0f4", "Type of linearization", "Help for Temperature Transducer Block 'LIN_TYPE' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.LIN_TYPE.Label", "171a127a-245d-42b5-8c78-92ddebcc0bdd", "Linearization Type", "Label of Temperature Transducer Block 'LIN_TYPE' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ELinType))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject LIN_TYPE;

        /// <summary>
        /// Writable float with default 0.0 and unit 1998. Its UnitForwarderDependency names
        /// PRIMARY_VALUE_UNIT directly, without the "^." prefix that the nested records use.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.BIAS_1.Help", "ffa2ea91-1fee-42ad-ab5d-339173add80e", "BIAS 1", "Help for Temperature Transducer Block 'BIAS_1' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.BIAS_1.Label", "320813b9-14aa-49a7-9f7f-cfe6768610d6", "BIAS 1", "Label of Temperature Transducer Block 'BIAS_1' field")]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject BIAS_1;

        /// <summary>
        /// Second bias, declared exactly like BIAS_1 apart from its resource keys and texts.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.BIAS_2.Help", "c783c8f1-674f-4f9e-a864-4db21e532965", "BIAS 2", "Help for Temperature Transducer Block 'BIAS_2' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.BIAS_2.Label", "46ee7cad-c4d2-446c-a1a3-c75714e1bb6c", "BIAS 2", "Label of Temperature Transducer Block 'BIAS_2' field")]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject BIAS_2;

        /// <summary>
        /// Unlike the bias fields, it has no DAWritable or DeviceParameterWritable, only
        /// DeviceParameter, the same marker the record fields carry. It still declares unit 1998
        /// and the dependency on PRIMARY_VALUE_UNIT.
        /// </summary>
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.UPPER_SENSOR_LIMIT.Help", "b18818ba-e93c-413f-acd9-29499508d6c2", "Upper Sensor Limit", "Help for Temperature Transducer Block 'UPPER_SENSOR_LIMIT' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.UPPER_SENSOR_LIMIT.Label", "14f15bc4-31ba-4a3b-aaf1-437c7e42215a", "Upper Sensor Limit", "Label of Temperature Transducer Block 'UPPER_SENSOR_LIMIT' field")]
        [DeviceParameter]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject UPPER_SENSOR_LIMIT;

        /// <summary>
        /// Lower counterpart of UPPER_SENSOR_LIMIT with the same attribute set. Both fields carry
        /// NoConstraints, and no attribute here relates one limit to the other.
        /// </summary>
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.LOWER_SENSOR_LIMIT.Help", "536b3448-79a7-4335-b256-09e8c103f27a", "Lower Sensor Limit", "Help for Temperature Transducer Block 'LOWER_SENSOR_LIMIT' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.LOWER_SENSOR_LIMIT.Label", "d43fc977-3fae-45fd-9d52-e98adf9f4f49", "Lower Sensor Limit", "Label of Temperature Transducer Block 'LOWER_SENSOR_LIMIT' field")]
        [DeviceParameter]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject LOWER_SENSOR_LIMIT;

        /// <summary>
        /// Bit enumeration over EInputFaultGen with default 0u, so no bit is set in the default
        /// value. Its device filter is U8ToU32, an unsigned target unlike the U8ToI32 filter of the
        /// plain enumerations, and it carries only DeviceParameter.
        /// </summary>
        [DynamicBitEnumerationDefault(0u)]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_FAULT_GEN.Help", "e8821315-6769-44f6-b834-aa684f926ef5", "Input malfunction", "Help for Temperature Transducer Block 'SENSOR_MEAS_TYPE' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_FAULT_GEN.Label", "c326ac78-6824-4cce-8fe0-8f3af2769936", "Input malfunction", "Label of Temperature Transducer Block 'SENSOR_MEAS_TYPE' field")]
        [DynamicBitEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EInputFaultGen))]
        [ConstantDeviceFilter(typeof(U8ToU32))]
        [DeviceParameter]
        public BitEnumerationDataObject INPUT_FAULT_GEN;

        /// <summary>
        /// Per-sensor fault bits over EInputFault. INPUT_FAULT_1 and INPUT_FAULT_2 share this enum
        /// type, while INPUT_FAULT_GEN uses EInputFaultGen; all three default to 0u and use
        /// U8ToU32.
        /// </summary>
        [DynamicBitEnumerationDefault(0u)]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_FAULT_1.Help", "b95e3f78-015f-4647-be07-c9cafc2e5a89", "Input malfunction SV_1", "Help for Temperature Transducer Block 'INPUT_FAULT_1' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_FAULT_1.Label", "e1675a19-d32f-4286-b23b-de0dfd415967", "Input malfunction SV_1", "Label of Temperature Transducer Block 'INPUT_FAULT_1' field")]
        [DynamicBitEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EInputFault))]
        [ConstantDeviceFilter(typeof(U8ToU32))]
        [DeviceParameter]
        public BitEnumerationDataObject INPUT_FAULT_1;

        /// <summary>
        /// Same declaration as INPUT_FAULT_1 for the second sensor, differing only in resource keys
        /// and texts.
        /// </summary>
        [DynamicBitEnumerationDefault(0u)]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_FAULT_2.Help", "8b28068f-c132-440e-ab1e-6cd6564f6fcc", "Input malfunction SV_2", "Help for Temperature Transducer Block 'INPUT_FAULT_2' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.INPUT_FAULT_2.Label", "ca5433e7-8b59-4ce8-8cf3-c6a93c62014c", "Input malfunction SV_2", "Label of Temperature Transducer Block 'INPUT_FAULT_2' field")]
        [DynamicBitEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EInputFault))]
        [ConstantDeviceFilter(typeof(U8ToU32))]
        [DeviceParameter]
        public BitEnumerationDataObject INPUT_FAULT_2;

        /// <summary>
        /// Writable ESensorWireCheck enumeration for sensor 1 with default 0. SENSOR_WIRE_CHECK_2
        /// uses the same enum, default and U8ToI32 filter.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(0)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_WIRE_CHECK_1.Help", "eaeffad9-28d4-49de-8b65-e9ae7cb442fa", "Sensor 1 Wire Checks", "Help for Temperature Transducer Block 'SENSOR_WIRE_CHECK_1' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_WIRE_CHECK_1.Label", "92a16246-64b3-4710-826b-f8e220aaa8c1", "Sensor 1 Wire Checks", "Label of Temperature Transducer Block 'SENSOR_WIRE_CHECK_1' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ESensorWireCheck))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject SENSOR_WIRE_CHECK_1;

        /// <summary>
        /// Second-sensor copy of SENSOR_WIRE_CHECK_1 with its own resource keys.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(0)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_WIRE_CHECK_2.Help", "2c49db29-ec36-4f06-b980-7114c200a4a3", "Sensor 2 Wire Checks", "Help for Temperature Transducer Block 'SENSOR_WIRE_CHECK_2' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_WIRE_CHECK_2.Label", "76305e5e-41fc-4401-8323-04e910f38192", "Sensor 2 Wire Checks", "Label of Temperature Transducer Block 'SENSOR_WIRE_CHECK_2' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ESensorWireCheck))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject SENSOR_WIRE_CHECK_2;

        /// <summary>
        /// Writable float tied to PRIMARY_VALUE_UNIT. The maximum and minimum fields share the
        /// default 0.0, unlike the records, which default to NaN. With defaults in place,
        /// MAX_SENSOR_VALUE_1 therefore equals MIN_SENSOR_VALUE_1.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MAX_SENSOR_VALUE_1.Help", "48d36d26-a8ca-44d3-98cf-27ff62733ed6", "Sensor 1 maximum value", "Help for Temperature Transducer Block 'MAX_SENSOR_VALUE_1' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MAX_SENSOR_VALUE_1.Label", "8c856d00-99f1-486e-a173-719b68c1bb63", "Sensor 1 maximum value", "Label of Temperature Transducer Block 'MAX_SENSOR_VALUE_1' field")]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject MAX_SENSOR_VALUE_1;

        /// <summary>
        /// Minimum partner of MAX_SENSOR_VALUE_1, with the same unit, default, writable markers and
        /// dependency.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MIN_SENSOR_VALUE_1.Help", "36aede31-9305-4020-8cfc-91617a5bb3e8", "Sensor 1 minimum value", "Help for Temperature Transducer Block 'MIN_SENSOR_VALUE_1' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MIN_SENSOR_VALUE_1.Label", "aaaeee90-f245-49b0-a580-3f23cae7b2ef", "Sensor 1 minimum value", "Label of Temperature Transducer Block 'MIN_SENSOR_VALUE_1' field")]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject MIN_SENSOR_VALUE_1;

        /// <summary>
        /// Sensor-2 maximum, declared like MAX_SENSOR_VALUE_1 apart from resource keys and texts.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MAX_SENSOR_VALUE_2.Help", "198fa4f6-ff0d-421f-8980-f788748abb85", "Sensor 2 maximum value", "Help for Temperature Transducer Block 'MAX_SENSOR_VALUE_2' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MAX_SENSOR_VALUE_2.Label", "0ed83928-f08b-417e-982d-78a3be245e9c", "Sensor 2 maximum value", "Label of Temperature Transducer Block 'MAX_SENSOR_VALUE_2' field")]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject MAX_SENSOR_VALUE_2;

        /// <summary>
        /// Sensor-2 minimum, declared like MIN_SENSOR_VALUE_1 apart from resource keys and texts.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MIN_SENSOR_VALUE_2.Help", "2f7efc61-3d3f-40f4-ad31-56604af14a50", "Sensor 2 minimum value", "Help for Temperature Transducer Block 'MIN_SENSOR_VALUE_2' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.MIN_SENSOR_VALUE_2.Label", "c605e610-ab55-4c58-aa69-b53e58afa925", "Sensor 2 minimum value", "Label of Temperature Transducer Block 'MIN_SENSOR_VALUE_2' field")]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject MIN_SENSOR_VALUE_2;

        /// <summary>
        /// Marked DeviceParameter only, like the sensor limits, and tied to PRIMARY_VALUE_UNIT.
        /// EXTERNAL_RJ_VALUE further down is instead writable and carries no Dependency.
        /// </summary>
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.RJ_TEMP.Help", "b91a7a94-b11d-4049-830f-233c67004536", "Reference junction temperature", "Help for Temperature Transducer Block 'RJ_TEMP' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.RJ_TEMP.Label", "2aa8cacd-3bfd-4888-81e3-373acfe14676", "Reference junction temperature", "Label of Temperature Transducer Block 'RJ_TEMP' field")]
        [DeviceParameter]
        [Dependency(typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "PRIMARY_VALUE_UNIT")]
        public FloatDataObject RJ_TEMP;

        /// <summary>
        /// Writable ERjType enumeration, default 0, using the same U8ToI32 device filter as the
        /// other plain one-byte enumerations.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(0)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.RJ_TYPE.Help", "6189da86-4f0d-426b-bb87-19db500b2aa3", "Reference junction type", "Help for Temperature Transducer Block 'RJ_TYPE' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.RJ_TYPE.Label", "9582a510-f9b6-4ac1-8580-b0e64c8ad2fc", "Reference junction type", "Label of Temperature Transducer Block 'RJ_TYPE' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ERjType))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject RJ_TYPE;

        /// <summary>
        /// Writable float declared with unit 1998, like the other floats that depend on
        /// PRIMARY_VALUE_UNIT, but without a Dependency attribute, so it names no unit field.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1998)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.EXTERNAL_RJ_VALUE.Help", "f0dfa8d1-716e-4b1c-8886-66954c1b869a", "External reference junction value", "Help for Temperature Transducer Block 'EXTERNAL_RJ_VALUE' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.EXTERNAL_RJ_VALUE.Label", "4365b5ed-3a54-42fa-a9e7-b31e8b1362d7", "External reference junction value", "Label of Temperature Transducer Block 'EXTERNAL_RJ_VALUE' field")]
        public FloatDataObject EXTERNAL_RJ_VALUE;

        /// <summary>
        /// Writable ESensorConnection enumeration, default 0, with a U8ToI32 device filter and no
        /// Dependency.
        /// </summary>
        [DAWritable]
        [DynamicEnumerationDefault(0)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_CONNECTION.Help", "80001300-f2be-4fa1-8b73-7091b83c2b92", "Sensor connection", "Help for Temperature Transducer Block 'SENSOR_CONNECTION' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.SENSOR_CONNECTION.Label", "3deffc85-b539-49da-8d90-2d2488a214dc", "Sensor connection", "Label of Temperature Transducer Block 'SENSOR_CONNECTION' field")]
        [DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ESensorConnection))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public EnumerationDataObject SENSOR_CONNECTION;

        /// <summary>
        /// Writable float whose DynamicUnit value is 1281, while the other ten float fields all use
        /// 1998. It has no Dependency attribute, so it names no unit field.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1281)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.COMP_WIRE1.Help", "6b184c81-0fe6-4915-8054-8a2eeed5ae0b", "Sensor 1 Wire Compensation", "Help for Temperature Transducer Block 'COMP_WIRE1' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.COMP_WIRE1.Label", "3578ca49-89b4-4544-99a3-a5ac6c42a5b3", "Sensor 1 Wire Compensation", "Label of Temperature Transducer Block 'COMP_WIRE1' field")]
        public FloatDataObject COMP_WIRE1;

        /// <summary>
        /// Sensor-2 copy of COMP_WIRE1 with the same unit 1281, default 0.0 and writable markers.
        /// </summary>
        [DAWritable]
        [DynamicUnit(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit), 1281)]
        [DynamicFloatDefault(0.0f)]
        [NoConstraints]
        [DeviceParameterWritable]
        [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.COMP_WIRE2.Help", "dac395f3-89ee-43de-888d-9ee52baaedd9", "Sensor 2 Wire Compensation", "Help for Temperature Transducer Block 'COMP_WIRE2' field")]
        [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "TempTransducerBlock.COMP_WIRE2.Label", "6ac4f837-bc26-4389-acca-408d727509a0", "Sensor 2 Wire Compensation", "Label of Temperature Transducer Block 'COMP_WIRE2' field")]
        public FloatDataObject COMP_WIRE2;

    }
}
