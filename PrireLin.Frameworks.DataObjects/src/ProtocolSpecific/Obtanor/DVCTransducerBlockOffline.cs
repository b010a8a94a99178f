/*
 * Describes the writable parameters of a valve transducer block as attribute-decorated fields of a
 * data-object container, with no code of its own. Attributes on each field give its label and help
 * text, unit, default, cap, the filters that convert between device and data-object form, and the
 * constraint that checks edits. Most time fields are 16-bit words on the device, shown as 32-bit
 * values scaled by 10 and capped to match. Counts are unconverted 32-bit values, and modes are
 * enumerations held as bytes. Names and serial numbers are 16-character printable-ASCII strings
 * converted from device bytes.
 */
using System; using System.Collections.Generic; using System.Text;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Services.Units;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
  /// <summary>
  /// Every field is marked both DAWritable and DeviceParameterWritable, so changing a parameter's
  /// range, unit, conversion or validation means editing its attributes. Each DynamicLabel and
  /// DynamicHelp passes a resource name, a key built from the field name (for example
  /// DVCTransducerBlock.TRAVEL_COUNT.Label), an identifier, a default text and a note describing
  /// that text.
  /// </summary>
  public class DVCTransducerBlockOffline : DataObjectContainerBase
  {
    /// <summary>
    /// No device filter is declared, so the 32-bit value passes between device and data object
    /// without conversion. NoConstraints leaves the whole uint range from 0 to 4294967295 open to
    /// edits.
    /// </summary>
    [DAWritable, NoConstraints]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_COUNT.Help", "e29c233a-d64e-4a81-9ab2-d5b3271a61d0", "Number of cycles from OPEN to CLOSE and CLOSE to OPEN (Sum of both)", "Help for DVC Transducer Block 'TRAVEL_COUNT' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_COUNT.Label", "98f02f51-c92c-416f-93ca-7f1cb55df8fa", "Travel count", "Label of DVC Transducer Block 'TRAVEL_COUNT' field")]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.U32DataObject TRAVEL_COUNT;
    /// <summary>
    /// Built the same way as TRAVEL_COUNT: an unconverted 32-bit value with no constraint, so no
    /// rule in this class relates the limit to the current count.
    /// </summary>
    [NoConstraints]
    [DAWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_COUNT_LIM.Help", "9ac7f56d-01c7-4812-92e1-8418f741c67b", "Limit for travel count", "Help for DVC Transducer Block 'TRAVEL_COUNT_LIM' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_COUNT_LIM.Label", "2c8223fa-6497-4a4e-b87f-b7c44910e472", "Travel count limit", "Label of DVC Transducer Block 'TRAVEL_COUNT_LIM' field")]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.U32DataObject TRAVEL_COUNT_LIM;
    /// <summary>
    /// The device holds this time as an unsigned 16-bit word, and U16ToU32Scaled with factor 10
    /// maps it to the 32-bit data object. The cap 655350 is 65535 × 10, the largest 16-bit word
    /// times the factor, so any value up to the cap maps onto the device range.
    /// MinMaxConstraintIfModified is registered with SessionOnly usage, and no minimum is declared
    /// here, so the floor is the uint floor of 0.
    /// </summary>
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [DAWritable]
    [DynamicUnit(UnitEnum.s)]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE.Label", "5924a470-b5c8-4a4f-965b-1acf2130f9b3", "Regular break time for transition from open to close", "Label of DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE' field")]
    [DynamicU32Max((uint)655350)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE.Help", "33156273-6ea4-4e1f-ab0c-11a85448b68a", "Setpoint for the time between setting 'Positioning value' to CLOSE and the indication that the valve leaves the state OPEN.", "Help for DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE' field")]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.U32DataObject BREAK_TIME_OPEN_CLOSE;
    /// <summary>
    /// Mirrors BREAK_TIME_OPEN_CLOSE for the other direction, with the same set of attributes
    /// written in a different order. All eight scaled time fields repeat the factor and cap, so
    /// changing the factor f on one field means changing its cap to 65535 × f.
    /// </summary>
    [DynamicUnit(UnitEnum.s)]
    [DynamicU32Max((uint)655350)]
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN.Help", "4c416eb2-beb9-4db1-bae3-7c3753799bec", "Setpoint for the time between setting 'Positioning value' to OPEN and the indication that the valve leaves the state CLOSE.", "Help for DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN.Label", "cb786bbd-799a-4a30-ad29-c800c72e1c37", "Regular break time for transition from close to open", "Label of DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN' field")]
    [DAWritable]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.U32DataObject BREAK_TIME_CLOSE_OPEN;
    /// <summary>
    /// The tolerance uses the same unit, factor and cap as the break time it bounds, so both are
    /// entered on one scale. Nothing here keeps the tolerance below the break time itself.
    /// </summary>
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [DAWritable]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_TOL.Label", "88f06cff-6152-45e0-82ef-b55ba39fc839", "Break time tolerance for transition from open to close", "Label of DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_TOL' field")]
    [DynamicU32Max((uint)655350)]
    [DynamicUnit(UnitEnum.s)]
    [DeviceParameterWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_TOL.Help", "3e992c0a-af86-4302-a3c3-d2cf817050da", "Maximal allowed time difference between regular break time and measured break time (both open to close).", "Help for DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_TOL' field")]
    public PrireLin.Frameworks.DataObjects.U32DataObject BREAK_TIME_OPEN_CLOSE_TOL;
    /// <summary>
    /// The scaling filter takes no position index and is the field's only device filter, unlike the
    /// string fields below, which chain two filters.
    /// </summary>
    [DynamicU32Max((uint)655350)]
    [DynamicUnit(UnitEnum.s)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_TOL.Help", "5b287e0f-30c4-43b2-8970-e1dad97c325f", "Maximal allowed time difference between regular break time and measured break time (both close to open).", "Help for DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_TOL' field")]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DeviceParameterWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_TOL.Label", "3bf4268a-cfd8-4740-a1ac-be22c1a6db27", "Break time tolerance for transition from open to close", "Label of DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_TOL' field")]
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [DAWritable]
    public PrireLin.Frameworks.DataObjects.U32DataObject BREAK_TIME_CLOSE_OPEN_TOL;
    /// <summary>
    /// U8ToI32 widens the device byte to the int the enumeration data object works with, so device
    /// values 0 to 255 arrive unchanged and are matched against ECycleTestCmd. The starting value
    /// is 0, and NoConstraints adds no check beyond what the non-extendable enumeration accepts.
    /// </summary>
    [DynamicEnumerationDefault(0)]
    [DeviceParameterWritable]
    [DynamicEnumerationEnum(typeof(ECycleTestCmd))]
    [DAWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.CYCLE_TEST_CMD.Help", "80e32f47-1f08-4615-898e-9fc9770784c2", "Enables/disables an internal function test procedure.", "Help for DVC Transducer Block 'CYCLE_TEST_CMD' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.CYCLE_TEST_CMD.Label", "acc07004-3028-43dd-96bd-8a3035f68ebe", "Cyclic internal test", "Label of DVC Transducer Block 'CYCLE_TEST_CMD' field")]
    [NoConstraints]
    [ConstantDeviceFilter(typeof(U8ToI32))]
    public PrireLin.Frameworks.DataObjects.NonExtendableEnumerationDataObject CYCLE_TEST_CMD;
    /// <summary>
    /// Unlike the times above there is no scaling filter or maximum, so the full 16-bit range is
    /// accepted unchanged, in seconds as the device holds it.
    /// </summary>
    [DynamicUnit(UnitEnum.s)]
    [NoConstraints]
    [DeviceParameterWritable]
    [DAWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.CYCLE_TEST_TIME.Label", "5e0993d6-6192-4eb8-ab27-0871c8c77d05", "Cyclic internal test interval", "Label of DVC Transducer Block 'CYCLE_TEST_TIME' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.CYCLE_TEST_TIME.Help", "3669ccc9-78fa-4041-ae9e-b0a621f81eb9", "Time in seconds between two internal test cycles.", "Help for DVC Transducer Block 'CYCLE_TEST_TIME' field")]
    public PrireLin.Frameworks.DataObjects.U16DataObject CYCLE_TEST_TIME;
    /// <summary>
    /// Travel-time setpoint with the same ×10 scaling and 655350 cap as the break times. For
    /// example, the largest device word, 65535, corresponds to 655350 here, exactly the cap, and 0
    /// stays 0 in both forms.
    /// </summary>
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DynamicUnit(UnitEnum.s)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN.Help", "6605c39f-a317-4b16-a687-d8e43b1480f9", "Setpoint for the time between the changes of the state from CLOSE to OPEN.", "Help for DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN.Label", "b2e3ebc7-c5e6-4158-a6c6-0c76f4943321", "Regular travel time from close to open", "Label of DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN' field")]
    [DAWritable]
    [DeviceParameterWritable]
    [DynamicU32Max((uint)655350)]
    public PrireLin.Frameworks.DataObjects.U32DataObject TRAVEL_TIME_CLOSE_OPEN;
    /// <summary>
    /// Opposite direction of TRAVEL_TIME_CLOSE_OPEN. No constraint in this class links the two
    /// travel times to each other or to the break times for the same transition.
    /// </summary>
    [DAWritable]
    [DynamicUnit(UnitEnum.s)]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE.Label", "1969cbdc-3ae9-45c1-b2d9-d805455a877d", "Regular travel time from open to close", "Label of DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE.Help", "32fb4e57-11b6-4e4e-a47c-2fd3dfdcfc88", "Setpoint for the time between the changes of the state from OPEN to CLOSE.", "Help for DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE' field")]
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [DynamicU32Max((uint)655350)]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.U32DataObject TRAVEL_TIME_OPEN_CLOSE;
    /// <summary>
    /// Tolerance for TRAVEL_TIME_CLOSE_OPEN on the same scale and cap, so it may be entered as
    /// large as the setpoint. Its min/max check is registered with SessionOnly usage, like the
    /// other time fields.
    /// </summary>
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_TOL.Help", "cd0a932d-fa66-441d-9166-7fb6e05a2bcf", "Maximal allowed time difference between regular travel time and measured travel time (both close to open).", "Help for DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_TOL' field")]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    [DynamicUnit(UnitEnum.s)]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_TOL.Label", "35be177b-b807-4104-a2fa-73cea5a3a30e", "Travel time tolerance from close to open", "Label of DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_TOL' field")]
    [DeviceParameterWritable]
    [DAWritable]
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [DynamicU32Max((uint)655350)]
    public PrireLin.Frameworks.DataObjects.U32DataObject TRAVEL_TIME_CLOSE_OPEN_TOL;
    /// <summary>
    /// Last of the eight scaled time fields. A cap above 65535 × 10 would admit values that the
    /// 16-bit device word cannot carry once the factor is applied.
    /// </summary>
    [DeviceParameterWritable]
    [DynamicU32Max((uint)655350)]
    [DynamicUnit(UnitEnum.s)]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_TOL.Label", "ba0bd99a-7ef3-43f4-a582-00a3ca839bf7", "Travel time tolerance from open to close", "Label of DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_TOL' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_TOL.Help", "b90ed00e-4502-4461-b5bd-bf0b0e3db606", "Maximal allowed time difference between regular travel time and measured travel time (both open to close).", "Help for DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_TOL' field")]
    [DAWritable]
    [ConstantDeviceFilter(typeof(U16ToU32Scaled), new object[] { 10 })]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.SessionOnly)]
    public PrireLin.Frameworks.DataObjects.U32DataObject TRAVEL_TIME_OPEN_CLOSE_TOL;
    /// <summary>
    /// A device byte widened by U8ToI32 like the other enumerations, with ESensorWireCheck as the
    /// value set. Unlike CYCLE_TEST_CMD and ACTUATOR_ACTION, its declared default is 3, not 0.
    /// </summary>
    [DynamicEnumerationDefault(3)]
    [DynamicEnumerationEnum(typeof(ESensorWireCheck))]
    [ConstantDeviceFilter(typeof(U8ToI32))]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.SENSOR_WIRE_CHECK.Help", "e4b59dfe-30ba-4df9-9db6-14b59fa1b6ea", "Enables the lead breakage and short circuit detection.", "Help for DVC Transducer Block 'SENSOR_WIRE_CHECK' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.SENSOR_WIRE_CHECK.Label", "98d1914e-1a12-4cc8-8ce2-ab383f1c9c4e", "Sensor wire check", "Label of DVC Transducer Block 'SENSOR_WIRE_CHECK' field")]
    [NoConstraints]
    [DAWritable]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.NonExtendableEnumerationDataObject SENSOR_WIRE_CHECK;
    /// <summary>
    /// Two device filters run in the order their first argument gives. At position 0,
    /// ByteArrayToASCIIString turns the device bytes into text; at position 1,
    /// StringPadAndTrimRight with 16 fits that text to 16 characters on the right. The pattern's
    /// character class spans printable ASCII from space (0x20) to tilde (0x7E), and 0 and 16 are
    /// the length range passed with it, the same 16 the padding filter uses.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
    [ConstantStringValidationRegex("[ -~]*", 0, 16)]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), new object[] { 16 })]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.VALVE_MAN.Label", "72dc99e3-6fb1-4549-8644-61764a2325a0", "Valve manufacturer", "Label of DVC Transducer Block 'VALVE_MAN' field")]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.VALVE_MAN.Help", "17d0f6d8-c88b-48ae-978a-b5713165a5a2", "Name of the valve manufacturer", "Help for DVC Transducer Block 'VALVE_MAN' field")]
    [DeviceParameterWritable]
    [DAWritable]
    public PrireLin.Frameworks.DataObjects.StringDataObject VALVE_MAN;
    /// <summary>
    /// Same two-step conversion and pattern as VALVE_MAN. The attributes are written in a different
    /// order here, so it is the position numbers 0 and 1 that fix which filter comes first.
    /// </summary>
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), new object[] { 16 })]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.VALVE_SER_NUM.Label", "3c6b1cb2-c3cb-40a0-a81c-79157a3215d8", "Valve serial number", "Label of DVC Transducer Block 'VALVE_SER_NUM' field")]
    [DAWritable]
    [DeviceParameterWritable]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.VALVE_SER_NUM.Help", "35a5a79a-f0d9-48f1-b7cb-bd92deb9f052", "Serial number of the valve belonging to the device.", "Help for DVC Transducer Block 'VALVE_SER_NUM' field")]
    [ConstantStringValidationRegex("[ -~]*", 0, 16)]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    public PrireLin.Frameworks.DataObjects.StringDataObject VALVE_SER_NUM;
    /// <summary>
    /// The 16 in the pattern's length range and the 16 in the padding filter have to agree.
    /// Otherwise a value could pass validation and then be trimmed or padded to a different length
    /// on its way to the device.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.VALVE_ID.Help", "ea9d9e5e-dc66-400e-9086-cade91d54aea", "Identification of the valve (-type)", "Help for DVC Transducer Block 'VALVE_ID' field")]
    [DeviceParameterWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.VALVE_ID.Label", "75c20d7d-a0a7-4242-be28-6507ac853933", "Valve identification", "Label of DVC Transducer Block 'VALVE_ID' field")]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), new object[] { 16 })]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [ConstantStringValidationRegex("[ -~]*", 0, 16)]
    [DAWritable]
    public PrireLin.Frameworks.DataObjects.StringDataObject VALVE_ID;
    /// <summary>
    /// First of three actuator strings built exactly like the valve strings: bytes to ASCII text at
    /// position 0, fitted to 16 characters at position 1, and checked against the printable-ASCII
    /// pattern by a session-only constraint.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), new object[] { 16 })]
    [DAWritable]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_MAN.Label", "844897ca-dfce-42bb-b0de-1461c1461ca1", "Actuator manufacturer", "Label of DVC Transducer Block 'ACTUATOR_MAN' field")]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_MAN.Help", "fb22a9af-5b4b-49e5-9124-a080ec283e1e", "Name of the actuator manufacturer", "Help for DVC Transducer Block 'ACTUATOR_MAN' field")]
    [ConstantStringValidationRegex("[ -~]*", 0, 16)]
    [DeviceParameterWritable]
    public PrireLin.Frameworks.DataObjects.StringDataObject ACTUATOR_MAN;
    /// <summary>
    /// Held as a string rather than a numeric type, so letters and leading zeros within the
    /// pattern's character range are allowed.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_SER_NUM.Help", "eff4548d-14f6-4a21-b4c6-e71f5aee4142", "Serial number of the actuator belonging to the device.", "Help for DVC Transducer Block 'ACTUATOR_SER_NUM' field")]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_SER_NUM.Label", "f8ca1e48-5599-4909-a8e1-2870a30b0556", "Actuator serial number", "Label of DVC Transducer Block 'ACTUATOR_SER_NUM' field")]
    [DeviceParameterWritable]
    [DAWritable]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), new object[] { 16 })]
    [ConstantStringValidationRegex("[ -~]*", 0, 16)]
    public PrireLin.Frameworks.DataObjects.StringDataObject ACTUATOR_SER_NUM;
    /// <summary>
    /// Same conversion and validation as VALVE_ID; only the resource keys and texts differ.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.SessionOnly)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_ID.Help", "55f7b4b9-b3b7-48c8-8a7b-50b66662f0b2", "Identification of the actuator (-type)", "Help for DVC Transducer Block 'ACTUATOR_ID' field")]
    [ConstantStringValidationRegex("[ -~]*", 0, 16)]
    [DeviceParameterWritable]
    [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), new object[] { 16 })]
    [DAWritable]
    [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_ID.Label", "1fcd810c-df72-4ab9-8782-7a711ce16279", "Actuator identification", "Label of DVC Transducer Block 'ACTUATOR_ID' field")]
    public PrireLin.Frameworks.DataObjects.StringDataObject ACTUATOR_ID;
    /// <summary>
    /// A device byte widened by U8ToI32 to the enumeration's int. The default of 0 and
    /// EActuatorAction give its starting value and allowed members, and NoConstraints adds no
    /// further check on edits.
    /// </summary>
    [ConstantDeviceFilter(typeof(U8ToI32))]
    [DynamicEnumerationDefault(0)]
    [DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_ACTION.Help", "9666d76d-f71d-460c-afab-9c11e0493aa9", "Fail-safe position for power-loss of the actuator respectively the valve", "Help for DVC Transducer Block 'ACTUATOR_ACTION' field")]
    [DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "DVCTransducerBlock.ACTUATOR_ACTION.Label", "12eae7b7-98b9-4f62-959c-7c756e1a9a92", "Actuator action", "Label of DVC Transducer Block 'ACTUATOR_ACTION' field")]
    [NoConstraints]
    [DeviceParameterWritable]
    [DynamicEnumerationEnum(typeof(EActuatorAction))]
    [DAWritable]
    public PrireLin.Frameworks.DataObjects.NonExtendableEnumerationDataObject ACTUATOR_ACTION;
  }
}
