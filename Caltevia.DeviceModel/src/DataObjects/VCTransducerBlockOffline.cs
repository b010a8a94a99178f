/*
 * Describes a transducer block and its grouped sensor parameters as public data-object fields.
 * Attributes on each field set its device filters, limits, defaults and the conditions under which
 * it is writable or applicable. Most fields become writable only when other fields hold given
 * values, mainly SELF_CALIB_CMD, bits of VALVE_MONITORING and the physical block's
 * TEMP_WRITE_LOCK.OldBIMode. The nested dependency classes at the end recompute results from other
 * fields: bit writability for VALVE_MONITORING, entry visibility for SENSOR_WIRE_CHECK, the sensor
 * summary strings, and the Min or Max limit that links each time setpoint to its tolerance.
 * SELF_CALIB_CMD and SENSOR_USAGE are shared inputs, so changing either can alter the writability
 * of many fields at once.
 */
using System;
using System.Linq;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Units;
using PrireLin.Infrastructure.Helper;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = global::PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.DataTypes;
using RulesAndDependencies = PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// Tags the class with the communication context pair Area / VCTransducerBlock, which all of
	/// its fields share.
	/// </summary>
	[TreenodeCommContext("Area", "VCTransducerBlock")]
	public class VCTransducerBlockOffline : DataObjectContainerBase
	{
		private const int TIME_SCALE_FACTOR = 10;

		/// <summary>
		/// The constructor is empty: every field takes its behaviour from its attributes, not from
		/// code here.
		/// </summary>
		public VCTransducerBlockOffline()
		{ }

		#region Transducer Block

		/// <summary>
		/// A bitfield record over EValveMonitoring whose bits other fields reference by path, such
		/// as VALVE_MONITORING.TravelCount and VALVE_MONITORING.TravelTime. Writability for each
		/// bit comes from the dependency attribute passed to the base constructor.
		/// </summary>
		public class VALVE_MONITORING_VirtRecord : VirtualBitfieldRecord
		{
			/// <summary>
			/// Passes the enum type, a writability dependency reading SELF_CALIB_CMD and
			/// SENSOR_USAGE in that order, and a persistence attribute. The record is persisted
			/// through this PersistentAttribute, not through an attribute on the VALVE_MONITORING
			/// field.
			/// </summary>
			public VALVE_MONITORING_VirtRecord()
				: base(
					typeof(EValveMonitoring),
					new ValveMonitoringWritableDependencyAttribute(
						RulesAndDependencies.EConstraintDependencyUsage.Both,
						"^.SELF_CALIB_CMD",
						"^.SENSOR_USAGE"),
						new PersistentAttribute()
					)
			{ }

			/// <summary>
			/// The base stores the record as a U32Value, while this property exposes and accepts a
			/// U8Value, so the conversion happens in both directions.
			/// </summary>
			public override BrinoLin.BasicDataTypes.CoDIAValue RecordDeviceValue
			{
				get
				{
					// Narrows the stored U32 with Convert.ToByte, which is checked: a stored 5
					// comes back as U8 5, but any value above 255 throws OverflowException. If the
					// base value is not a U32Value, the as cast yields null and reading .Value
					// throws.
					return new U8Value(Convert.ToByte((base.RecordDeviceValue as U32Value).Value));
				}
				set
				{
					// Widens the incoming byte to U32 before storing. The value must be a U8Value;
					// any other CoDIAValue makes the as cast null, and reading .Value then throws
					// NullReferenceException.
					base.RecordDeviceValue = new U32Value(Convert.ToUInt32((value as U8Value).Value));
				}
			}
		}

		/// <summary>
		/// Accepts 0 to 16 characters from the ASCII range between space and tilde. The same 16 is
		/// the width given to StringPadAndTrimRight, so the validation limit and the filter width
		/// must be changed together.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.VALVE_MAN.Help", "7c1117d6-9028-4eb2-8032-1ed3bde4de5c", "Name of the valve manufacturer", "Help for DVC Transducer Block 'VALVE_MAN' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.VALVE_MAN.Label", "69eda044-4692-4316-94b9-7616c8b3a9a9", "Valve manufacturer", "Label of DVC Transducer Block 'VALVE_MAN' field")]
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public StringDataObject VALVE_MAN;


		/// <summary>
		/// The device filters carry explicit positions: 0 is ByteArrayToASCIIString and 1 is
		/// StringPadAndTrimRight with width 16. Several sensor string fields list these two
		/// attributes in the reverse order, so the sequence has to come from the index and not from
		/// the attribute order.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_MAN.Help", "0d433539-60d6-4f39-9b82-684218ed8574", "Name of the actuator manufacturer", "Help for DVC Transducer Block 'ACTUATOR_MAN' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_MAN.Label", "61381d92-878a-4849-96c3-a5ae01eb4424", "Actuator manufacturer", "Label of DVC Transducer Block 'ACTUATOR_MAN' field")]
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public StringDataObject ACTUATOR_MAN;


		/// <summary>
		/// Uses the same attribute set as VALVE_MAN; only the resource keys and the label and help
		/// texts differ.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.VALVE_SER_NUM.Help", "8f8176a6-f87d-4c6a-9144-16774d89b6f1", "Serial number of the valve belonging to the device.", "Help for DVC Transducer Block 'VALVE_SER_NUM' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.VALVE_SER_NUM.Label", "e0d27719-cfbe-489d-b452-e6992e77a76b", "Valve serial number", "Label of DVC Transducer Block 'VALVE_SER_NUM' field")]
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public StringDataObject VALVE_SER_NUM;

		/// <summary>
		/// Same string handling as the other identification fields: printable ASCII, at most 16
		/// characters, writable from both sides, and persisted.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_SER_NUM.Help", "5e3324b8-94d2-48ed-90eb-8c4d47db7529", "Serial number of the actuator belonging to the device.", "Help for DVC Transducer Block 'ACTUATOR_SER_NUM' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_SER_NUM.Label", "cce4e5df-18b9-4c39-90a1-d5caa45c34a6", "Actuator serial number", "Label of DVC Transducer Block 'ACTUATOR_SER_NUM' field")]
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public StringDataObject ACTUATOR_SER_NUM;

		/// <summary>
		/// Carries both DAWritable and DeviceParameterWritable with no condition, so unlike the
		/// time fields its writability does not depend on SELF_CALIB_CMD or VALVE_MONITORING.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.VALVE_ID.Help", "dc67e8b2-7b97-4528-9794-1f123af10032", "Identification of the valve (-type)", "Help for DVC Transducer Block 'VALVE_ID' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.VALVE_ID.Label", "75e96922-2506-4320-9810-c469aff592f8", "Valve identification", "Label of DVC Transducer Block 'VALVE_ID' field")]
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public StringDataObject VALVE_ID;


		/// <summary>
		/// Last of the six identical string fields in this block. A change to the validation or
		/// filters of one usually belongs in all six.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_ID.Help", "8fd28c8a-1039-45d7-a36e-68d5a8b317f0", "Identification of the actuator (-type)", "Help for DVC Transducer Block 'ACTUATOR_ID' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_ID.Label", "6e076e5a-d4fd-4a13-a89d-b783d5e8b4fc", "Actuator identification", "Label of DVC Transducer Block 'ACTUATOR_ID' field")]
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public StringDataObject ACTUATOR_ID;


		/// <summary>
		/// Converts the device byte with U8ToI32 into an enumeration over EActuatorAction, built
		/// with the extra arguments 2 and 1. NoConstraints means no value check runs beyond the
		/// enumeration itself, and the default entry is the one with value 2.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_ACTION.Help", "893136e2-7e5d-4b5d-870d-e85ac9b4bf07", "Fail-safe position for power-loss of the actuator respectively the valve", "Help for DVC Transducer Block 'ACTUATOR_ACTION' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.ACTUATOR_ACTION.Label", "bb3cbd98-3740-48e0-8608-c94c81d1797c", "Mechanical fail-safe position", "Label of DVC Transducer Block 'ACTUATOR_ACTION' field")]
		[NoConstraints]
		[DAWritable]
		[ConstantDeviceFilter(typeof(U8ToI32))]
		[DeviceParameterWritable]
		[ConstantEnumerationEnum(typeof(EActuatorAction), 2, 1)]
		[ConstantEnumerationDefault(2)]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public NonExtendableEnumerationDataObject ACTUATOR_ACTION;


		/// <summary>
		/// Writable only while the TravelCount bit of VALVE_MONITORING is true. Without a
		/// SELF_CALIB_CMD condition, calibration does not lock this limit. The default is 50000 and
		/// no range constraint applies.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_COUNT_LIM.Help", "b29e759b-f91a-4bd2-8295-d8bef764b7d0", "Maximum allowed value for stroke counter", "Help for DVC Transducer Block 'TRAVEL_COUNT_LIM' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_COUNT_LIM.Label", "d301873a-5f90-4b29-a5ef-3fd0c51d655e", "Stroke count limit", "Label of DVC Transducer Block 'TRAVEL_COUNT_LIM' field")]
		[DeviceParameterWritable]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelCount", true)]
		[NoConstraints]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantU32Default(50000)]
		[Persistent]
		public U32DataObject TRAVEL_COUNT_LIM;

		/// <summary>
		/// The minimum is dynamic, copied from BREAK_TIME_OPEN_CLOSE_TOL by
		/// TimesConstraintDependency, and the maximum is a constant 60000. With the default
		/// tolerance of 150, a setpoint of 100 fails MinMaxConstraintIfModified and the default 500
		/// passes. The attribute pairs both paths with both values in order: TravelTime must be
		/// true and SELF_CALIB_CMD must be the byte 0.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE.Help", "1c3ee383-f812-4b8c-9d95-2e2ea002c0b6", "Setpoint for the time between setting 'Positioning value' to CLOSE and the indication that the valve leaves the state OPEN.", "Help for DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE.Label", "92f4b015-2474-4ae5-9fd4-073880743f67", "Breakaway time, open to close", "Label of DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE' field")]
		[ConstantUnit(UnitEnum.s)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[AttributeDependency("Min", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "BREAK_TIME_OPEN_CLOSE_TOL")]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DynamicU32Min(0)]
		[ConstantU32Max(60000)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantU32Default(500)]
		public U32DataObject BREAK_TIME_OPEN_CLOSE;


		/// <summary>
		/// Mirror of BREAK_TIME_OPEN_CLOSE for the opposite direction: same range, default 500, and
		/// the same scaled U16 device filter with factor 10. Its dynamic minimum follows
		/// BREAK_TIME_CLOSE_OPEN_TOL.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN.Help", "064aac99-be93-405f-9625-d0fe902cd475", "Setpoint for the time between setting 'Positioning value' to OPEN and the indication that the valve leaves the state CLOSE.", "Help for DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN.Label", "cc6865b0-ad2e-4723-a63c-6501452925bf", "Breakaway time, close to open", "Label of DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN' field")]
		[ConstantUnit(UnitEnum.s)]
		[DynamicU32Min(0)]
		[ConstantU32Max(60000)]
		[AttributeDependency("Min", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "BREAK_TIME_CLOSE_OPEN_TOL")]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantU32Default(500)]
		public U32DataObject BREAK_TIME_CLOSE_OPEN;


		/// <summary>
		/// The maximum is dynamic, copied from BREAK_TIME_OPEN_CLOSE, and the minimum is a constant
		/// 0. The pair therefore keeps tolerance at or below setpoint from both sides: with a
		/// setpoint of 500, a tolerance of 600 fails, and with a tolerance of 150, a setpoint under
		/// 150 fails.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_TOL.Help", "bc194322-a4b1-47c3-8078-3cbcca947e92", "Maximal allowed time difference between regular breakaway time and measured breakaway time (both open to close).", "Help for DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_TOL' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_TOL.Label", "219c489f-bc1f-4caf-8f2a-644e06c50a5d", "Breakaway time tolerance, open to close", "Label of DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_TOL' field")]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantUnit(UnitEnum.s)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[ConstantU32Min(0)]
		[DynamicU32Max(60000)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantU32Default(150)]
		[AttributeDependency("Max", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "BREAK_TIME_OPEN_CLOSE")]
		public U32DataObject BREAK_TIME_OPEN_CLOSE_TOL;


		/// <summary>
		/// Tolerance for BREAK_TIME_CLOSE_OPEN, with a default of 150. It sits under the same
		/// TravelTime and SELF_CALIB_CMD write condition as its setpoint, so both lock and unlock
		/// together.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_TOL.Help", "aec1d4da-1ec2-4d02-bdfb-68ce8a4a63a2", "Maximal allowed time difference between regular breakaway time and measured breakaway time (both close to open).", "Help for DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_TOL' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_TOL.Label", "2b8e0be4-15d6-4e23-b299-0932a794e63a", "Breakaway time tolerance, close to open", "Label of DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_TOL' field")]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[DynamicU32Max(60000)]
		[ConstantU32Min(0)]
		[ConstantUnit(UnitEnum.s)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantU32Default(150)]
		[AttributeDependency("Max", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "BREAK_TIME_CLOSE_OPEN")]
		public U32DataObject BREAK_TIME_CLOSE_OPEN_TOL;


		/// <summary>
		/// A boolean carried as a byte through U8ToBoolean. It is writable on both sides without
		/// conditions and has no constraints.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.CYCLE_TEST_CMD.Help", "69750bb9-e87f-4dad-950a-5a3b4d10956e", "Enabled state of the cyclic function test.", "Help for DVC Transducer Block 'CYCLE_TEST_CMD' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.CYCLE_TEST_CMD.Label", "1878bcfb-9481-4914-9316-7bf65bd07a6b", "Test enabled", "Label of DVC Transducer Block 'CYCLE_TEST_CMD' field")]

		[NoConstraints]
		[DAWritable]
		[ConstantDeviceFilter(typeof(U8ToBoolean))]
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		public BooleanDataObject CYCLE_TEST_CMD;

		/// <summary>
		/// Only label, help and device-writable are declared here. Unlike its neighbours it has no
		/// Persistent, filter or refresh attribute on the field, so whatever it does in those
		/// respects sits in CycleTestTimeRecord.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Help", "39e90beb-03c9-4777-a401-dfaeb021df94", "Time between the single function test cycles.", ".")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "CYCLE_TEST_TIME.Label", "cd615a21-6d85-4d92-aa29-23632cecb0ef", "Test interval", ".")]
		[DeviceParameterWritable]
		public CycleTestTimeRecord CYCLE_TEST_TIME;

		/// <summary>
		/// The constant maximum is 180000 and the dynamic minimum follows
		/// TRAVEL_TIME_CLOSE_OPEN_TOL. With the default tolerance of 600, the default setpoint of
		/// 2000 passes and 500 would fail. Editing is allowed only when TravelTime is true and
		/// SELF_CALIB_CMD is 0.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN.Help", "4fa7fc59-3e27-4abd-94a6-a960cc015ce5", "Setpoint for the time between the changes of the state from CLOSE to OPEN.", "Help for DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN.Label", "99319038-0e8b-4cba-96e9-272bcd7e1d6a", "Transit time, close to open", "Label of DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN' field")]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantUnit(UnitEnum.s)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantU32Default(2000)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[AttributeDependency("Min", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "TRAVEL_TIME_CLOSE_OPEN_TOL")]
		[DynamicU32Min(0)]
		[ConstantU32Max(180000)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		public U32DataObject TRAVEL_TIME_CLOSE_OPEN;

		/// <summary>
		/// Same limits and default as TRAVEL_TIME_CLOSE_OPEN, for the opposite direction. Its
		/// minimum is tied to TRAVEL_TIME_OPEN_CLOSE_TOL.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE.Help", "0cf87387-22b5-4e96-836c-ff9bcfdaba11", "Setpoint for the time between the changes of the state from OPEN to CLOSE.", "Help for DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE.Label", "97f5e173-c832-48dc-bfbe-23a5be2162b6", "Transit time, open to close", "Label of DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE' field")]
		[AttributeDependency("Min", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "TRAVEL_TIME_OPEN_CLOSE_TOL")]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantU32Max(180000)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantUnit(UnitEnum.s)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[Persistent]
		[DeviceParameterWritable]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[ConstantU32Default(2000)]
		[DynamicU32Min(0)]
		public U32DataObject TRAVEL_TIME_OPEN_CLOSE;


		/// <summary>
		/// The maximum is dynamic, taken from TRAVEL_TIME_CLOSE_OPEN, and the minimum is a constant
		/// 0. The default of 600 stays below the setpoint default of 2000, so both defaults satisfy
		/// each other's limits.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_TOL.Help", "2f49840d-e50c-4692-8b31-d4df236b18bc", "Maximal allowed time difference between regular transit time and measured transit time (both close to open).", "Help for DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_TOL' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_TOL.Label", "4e52b277-23b5-400e-b634-e9e8fe844e5e", "Transit time tolerance, close to open", "Label of DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_TOL' field")]
		[ConstantUnit(UnitEnum.s)]
		[DeviceParameterWritable]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[AttributeDependency("Max", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "TRAVEL_TIME_CLOSE_OPEN")]
		[Persistent]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantU32Default(600)]
		[ConstantU32Min(0)]
		[DynamicU32Max(180000)]
		public U32DataObject TRAVEL_TIME_CLOSE_OPEN_TOL;


		/// <summary>
		/// Tolerance for TRAVEL_TIME_OPEN_CLOSE, capped by the current setpoint through
		/// TimesConstraintDependency. The constraint type is the IfModified variant, like its
		/// partner's.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_TOL.Help", "a6a73b69-1da3-48c6-ba3f-378fb217f1a7", "Maximal allowed time difference between regular transit time and measured transit time (both open to close).", "Help for DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_TOL' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_TOL.Label", "387b9279-e876-4a93-b794-6c52f31a3d03", "Transit time tolerance, open to close", "Label of DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_TOL' field")]
		[ConstantUnit(UnitEnum.s)]
		[Constraint(typeof(MinMaxConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", "SELF_CALIB_CMD", true, (byte)0)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[DynamicU32Max(180000)]
		[AttributeDependency("Max", typeof(TimesConstraintDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "TRAVEL_TIME_OPEN_CLOSE")]
		[Persistent]
		[ConstantU32Default(600)]
		[ConstantU32Min(0)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameterWritable]
		public U32DataObject TRAVEL_TIME_OPEN_CLOSE_TOL;

		/// <summary>
		/// Default 0, no constraints and no DAWritable attribute. A value of 0 is what the eight
		/// time fields, SENSOR_USAGE and the VALVE_MONITORING writability dependency all require
		/// before they allow editing.
		/// </summary>
		[ConstantLabel("SELF_CALIB_CMD")]
		[ConstantU8Default(0)]
		[NoConstraints]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[DeviceParameterWritable]
		public U8DataObject SELF_CALIB_CMD;

		/// <summary>
		/// Only the label, refresh context and device-writable flag sit here; the record type
		/// supplies persistence and the per-bit writability rule.
		/// </summary>
		[ConstantLabel("VALVE_MONITORING")]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[DeviceParameterWritable]
		public VALVE_MONITORING_VirtRecord VALVE_MONITORING;


		#endregion Transducer Block

		#region Physical Block

		/// <summary>
		/// A bit enumeration over ESensorWireCheck, exchanged as a byte and widened by U8ToU32. The
		/// default 0 sets no bits. Unlike SENSOR_WIRE_CHECK, no dependency changes which of its
		/// items are visible.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.VALVE_WIRE_CHECK.Help", "7fffd7c7-821c-44b3-989f-946e621f5476", "Enabled state of the single wire checks", "Help for CALTEVIA VCTB 'VALVE_WIRE_CHECK' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.VALVE_WIRE_CHECK.Label", "20ead5cb-43f9-4473-b900-aaa5411cc0ac", "Valve wire check", "Label of CALTEVIA VCTB 'VALVE_WIRE_CHECK' field")]
		[DAWritable]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[NoConstraints]
		[ConstantBitEnumerationDefault(0)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> VALVE_WIRE_CHECK;

		/// <summary>
		/// Writable only while SELF_CALIB_CMD is 0, with default value 4. The VALVE_MONITORING
		/// dependency reads this field: the value 7 makes the monitoring bits read-only and resets
		/// any bit that is still set.
		/// </summary>
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_USAGE.Help", "20fd4a0a-613c-4fe1-b58d-1ce699352d3b", "Defines the mapping between sensor values and valve position", "Help for CALTEVIA VCTB 'SENSOR_USAGE' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_USAGE.Label", "573e2e90-4349-480f-9ad9-d64535a8b1ce", "Sensor usage", "Label of CALTEVIA VCTB 'SENSOR_USAGE' field")]
		[ConstantDeviceFilter(typeof(U8ToI32))]
		[ConstantEnumerationEnum(typeof(ESensorUsage))]
		[ConstantEnumerationDefault(4)]
		[NoConstraints]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "SELF_CALIB_CMD", (byte)0)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		[DeviceParameterWritable]
		public NonExtendableEnumerationDataObject SENSOR_USAGE;

		/// <summary>
		/// Writable only while TEMP_WRITE_LOCK.OldBIMode of the physical block is false; the same
		/// guard covers the other sensor mode, on-time and wire-check fields. As Argument1 of the
		/// SENSOR_CONFIG summary, a false value turns the summary into the Disabled text.
		/// </summary>
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[Persistent]
		[DeviceParameterWritable]
		[ConstantDeviceFilter(typeof(U8ToBoolean))]
		public BooleanDataObject SENSOR_MODE;

		/// <summary>
		/// Exchanged with the device under the parameter name BI_MODE, not the field name. Its
		/// EBiMode value feeds both the SENSOR_CONFIG summary and the visibility rule of
		/// SENSOR_WIRE_CHECK, where Counter hides entry 1.
		/// </summary>
		[NoConstraints]
		[DeviceParameterWritable("BI_MODE")]
		[ConstantDeviceFilter(typeof(U8ToI32))]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[Persistent]
		public GenericNonExtendableEnumerationDataObject<EBiMode> SENSOR_BI_MODE;

		/// <summary>
		/// Limited to 10 through 11000 s with default 1000. The constraint also receives 65535 as
		/// an extra argument, the same value the summary dependency shows as constantly on, so that
		/// value must stay accepted here for the summary's special case to be reachable.
		/// </summary>
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[DeviceParameterWritable]
		[Persistent]
		[ConstantU16Min(10)]
		[ConstantUnit(UnitEnum.s)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantU16Default(1000)]
		[ConstantU16Max(11000)]
		[ParameterConstraint(typeof(MinMaxExtConstraintIfModified), RulesAndDependencies.EConstraintDependencyUsage.Both, new object[] { (ushort)65535 }, new string[] { })]
		public U16DataObject SENSOR_ON_TIME;

		/// <summary>
		/// Computed per session and never written to the device. It is rebuilt from SENSOR_MODE,
		/// SENSOR_BI_MODE and SENSOR_ON_TIME, follows SENSOR_MODE's source-synchronized state, and
		/// applies only when CALTEVIA_MODE is 1.
		/// </summary>
		[NoConstraintsAttribute]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.Label", "2382d8e0-14b6-46ab-a3c9-443e32eca822", "Sensor configuration", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.Help", "e73ca85e-0f14-4cd3-b752-47e39cf1a99f", "Summarized sensor configuration", ".")]
		[DependencyAttribute(typeof(SensorConfigSummaryCreationDependency), "SENSOR_MODE", "SENSOR_BI_MODE", "SENSOR_ON_TIME")]
		[ApplicableIfArgumentsAndParametersEqual("^.PhysicalBlock.CALTEVIA_MODE", 1)]
		[SourceSynchronizedForwarderAttribute("SENSOR_MODE")]
		[VirtualDeviceParameter]
		[SessionOnlyDataObject]
		public LocalizedStringDataObject SENSOR_CONFIG;

		/// <summary>
		/// This field is mapped to the device parameter SENSOR_WIRE_CHECK_2. The visibility of its
		/// items follows CALTEVIA_MODE and SENSOR_BI_MODE through SensorWireCheckBitEnumItemDependency.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_WIRE_CHECK.Label", "c02efe62-3804-49c4-9afb-be0790dd06df", "Sensor wire check", "Label of CALTEVIA VCTB 'SENSOR_WIRE_CHECK' field")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_WIRE_CHECK.Help", "50fee81f-ae68-48e9-853f-cf814979b123", "Enabled state of the single wire checks", "Help for CALTEVIA VCTB 'SENSOR_WIRE_CHECK' field")]
		[DependencyAttribute(typeof(SensorWireCheckBitEnumItemDependency), RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.CALTEVIA_MODE", "SENSOR_BI_MODE")]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[NoConstraints]
		[DeviceParameterWritable("SENSOR_WIRE_CHECK_2")]
		[Persistent]
		[ConstantBitEnumerationDefault(0)]
		[DynamicBitEnumerationEnum(typeof(ESensorWireCheck))]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public NonExtendableBitEnumerationDataObject SENSOR_WIRE_CHECK;

		/// <summary>
		/// String settings match the other 16-character identification fields. These three sensor
		/// strings have no write condition tied to OldBIMode, unlike the sensor mode fields.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_ID.Label", "c5e86e9f-86aa-4525-909f-254cbebdb77b", "Sensor ID", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_ID.Help", "4b9a1e78-964a-48f1-95ff-0feeaeb0c455", "Sensor ID", ".")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DAWritable]
		[Persistent]
		[DeviceParameterWritable]
		public StringDataObject SENSOR_ID;

		/// <summary>
		/// Printable ASCII, at most 16 characters, persisted and writable on both sides, the same
		/// as SENSOR_ID.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_SER_NUM.Label", "a9859577-60a9-4293-b0d1-bd9e3ea341c3", "Sensor serial number", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_SER_NUM.Help", "046a8af4-9ecb-4567-8e56-135bd5074c83", "Sensor serial number", ".")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		[DAWritable]
		public StringDataObject SENSOR_SER_NUM;

		/// <summary>
		/// Same string handling as SENSOR_ID and SENSOR_SER_NUM; only the resource keys and texts
		/// differ.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_MAN.Label", "339ace39-b798-4ea2-8a60-f75993eef6f7", "Sensor manufacturer", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_MAN.Help", "52e9a40e-eadf-42fa-9f72-ace7f0be710b", "Sensor manufacturer", ".")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		[DAWritable]
		public StringDataObject SENSOR_MAN;


		/// <summary>
		/// The sensor A counterpart of SENSOR_CONFIG. Its inputs are SENSOR_A_MODE, which goes to
		/// the device, and SENSOR_A_BI_MODE and SENSOR_A_ON_TIME, which are session-only. The
		/// summary therefore reflects session values for the last two and is not refreshed from the
		/// device.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.Label", "41e0bb06-8b62-4b38-99b3-2a649ca97399", "Sensor configuration", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.Help", "dba5f751-ed04-406c-b88e-7a901496ee54", "Summarized sensor configuration", ".")]
		[DependencyAttribute(typeof(SensorConfigSummaryCreationDependency), "SENSOR_A_MODE", "SENSOR_A_BI_MODE", "SENSOR_A_ON_TIME")]
		[ApplicableIfArgumentsAndParametersEqual("^.PhysicalBlock.CALTEVIA_MODE", 1)]
		[SourceSynchronizedForwarderAttribute("SENSOR_A_MODE")]
		[VirtualDeviceParameter]
		[SessionOnlyDataObject]
		[NoConstraintsAttribute]
		public LocalizedStringDataObject SENSOR_A_CONFIG;

		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[Persistent]
		[DeviceParameterWritable]
		[ConstantDeviceFilter(typeof(U8ToBoolean))]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public BooleanDataObject SENSOR_A_MODE;

		/// <summary>
		/// A session-only virtual value with no device filter. The default is default(int), which
		/// is 0, and the summary switch turns it into the label at index 0.
		/// </summary>
		[VirtualDeviceParameter]
		[SourceSynchronizedForwarderAttribute("SENSOR_A_MODE")]
		[ConstantEnumerationDefault(default(int))]
		[NoConstraintsAttribute]
		[SessionOnlyDataObject]
		public GenericNonExtendableEnumerationDataObject<EBiMode> SENSOR_A_BI_MODE;

		/// <summary>
		/// A session-only on-time with default 10 and no constraints. Unlike SENSOR_ON_TIME, no
		/// range or 65535 rule is declared, so the summary shows whatever number is set here.
		/// </summary>
		[VirtualDeviceParameter]
		[SessionOnlyDataObject]
		[ConstantU16Default(10)]
		[ConstantUnit(UnitEnum.s)]
		[SourceSynchronizedForwarderAttribute("SENSOR_A_MODE")]
		[NoConstraintsAttribute]
		public U16DataObject SENSOR_A_ON_TIME;


		/// <summary>
		/// The mode flag of sensor B, with the same guard, byte filter and default true as
		/// SENSOR_A_MODE. It is the source-synchronized forwarder for SENSOR_B_CONFIG,
		/// SENSOR_B_BI_MODE and SENSOR_B_ON_TIME.
		/// </summary>
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[Persistent]
		[DeviceParameterWritable]
		[ConstantDeviceFilter(typeof(U8ToBoolean))]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public BooleanDataObject SENSOR_B_MODE;

		/// <summary>
		/// Built from SENSOR_B_MODE, SENSOR_B_BI_MODE and SENSOR_B_ON_TIME by the same summary
		/// dependency as the other two configs. It applies only when the physical block's mode
		/// argument equals 1.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.Label", "c8c602bf-b7f9-4dec-bf4a-e49c831c543d", "Sensor configuration", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.Help", "ae04e4f2-5785-4889-9495-74b2e9bd3ff5", "Summarized sensor configuration", ".")]
		[DependencyAttribute(typeof(SensorConfigSummaryCreationDependency), "SENSOR_B_MODE", "SENSOR_B_BI_MODE", "SENSOR_B_ON_TIME")]
		[ApplicableIfArgumentsAndParametersEqual("^.PhysicalBlock.CALTEVIA_MODE", 1)]
		[SourceSynchronizedForwarderAttribute("SENSOR_B_MODE")]
		[VirtualDeviceParameter]
		[SessionOnlyDataObject]
		[NoConstraintsAttribute]
		public LocalizedStringDataObject SENSOR_B_CONFIG;

		/// <summary>
		/// Session-only and defaulting to entry 0, like SENSOR_A_BI_MODE, so with sensor B enabled
		/// a fresh session shows the index-0 label.
		/// </summary>
		[VirtualDeviceParameter]
		[SourceSynchronizedForwarderAttribute("SENSOR_B_MODE")]
		[ConstantEnumerationDefault(default(int))]
		[NoConstraints]
		[SessionOnlyDataObject]
		public GenericNonExtendableEnumerationDataObject<EBiMode> SENSOR_B_BI_MODE;

		/// <summary>
		/// The session-only on-time for sensor B, with default 10 and no constraints.
		/// </summary>
		[VirtualDeviceParameter]
		[SessionOnlyDataObject]
		[ConstantU16Default(10)]
		[ConstantUnit(UnitEnum.s)]
		[SourceSynchronizedForwarderAttribute("SENSOR_B_MODE")]
		[NoConstraintsAttribute]
		public U16DataObject SENSOR_B_ON_TIME;

		/// <summary>
		/// It reuses the SENSOR_ID label and help resource keys with its own entry identifiers, so
		/// it shows the same text as the other sensor ID fields.
		/// </summary>
		[DAWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_ID.Label", "a5ca9927-3df2-40f9-8898-b232fe6cbe5e", "Sensor ID", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_ID.Help", "8f91099f-7ac2-4bc5-a3b1-db89e29d4f2f", "Sensor ID", ".")]
		[Persistent]
		[DeviceParameterWritable]
		public StringDataObject SENSOR_B_ID;

		/// <summary>
		/// Uses the same attributes as SENSOR_SER_NUM in a different order; attribute order does
		/// not affect the filters, because each filter carries its index.
		/// </summary>
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_SER_NUM.Help", "348b7de2-e5e0-4c85-8be9-6dcc835cfce3", "Sensor serial number", ".")]
		[Persistent]
		[DAWritable]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_SER_NUM.Label", "e289db48-b3a7-48b3-8ce2-acaff90fdd8f", "Sensor serial number", ".")]
		public StringDataObject SENSOR_B_SER_NUM;

		/// <summary>
		/// The filter at index 1 is listed first here, but index 0, the ASCII conversion, still
		/// comes before the pad and trim.
		/// </summary>
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[DeviceParameterWritable]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_MAN.Label", "b96d61ed-0635-4d03-b799-980dfccf7b9a", "Sensor manufacturer", ".")]
		[DAWritable]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_MAN.Help", "ed3ca0a4-b8d1-46b4-909a-a0664f02618f", "Sensor manufacturer", ".")]
		[Persistent]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		public StringDataObject SENSOR_B_MAN;

		/// <summary>
		/// A bit enumeration over ESensorWireCheck for sensor B, defaulting to no bits set. Its
		/// items have no visibility dependency, unlike SENSOR_WIRE_CHECK.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_B_WIRE_CHECK.Label", "b64250af-fc22-42a1-b5e9-60a8fd6bb78a", "Sensor B wire check", "Label of CALTEVIA VCTB 'SENSOR_B_WIRE_CHECK' field")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_B_WIRE_CHECK.Help", "26cab1ca-dcda-4a67-ba2b-edaf8b4a9cb2", "Enabled state of the single wire checks", "Help for CALTEVIA VCTB 'SENSOR_B_WIRE_CHECK' field")]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[NoConstraints]
		[Persistent]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[DeviceParameterWritable]
		[ConstantBitEnumerationDefault(0)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> SENSOR_B_WIRE_CHECK;

		/// <summary>
		/// The sensor A manufacturer string; its attributes match SENSOR_B_MAN in a different
		/// order.
		/// </summary>
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_MAN.Label", "beca009b-cae8-4138-a948-8110586001cb", "Sensor manufacturer", ".")]
		[DAWritable]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_MAN.Help", "e032d045-0b9f-4260-bc22-74f26262da39", "Sensor manufacturer", ".")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		public StringDataObject SENSOR_A_MAN;

		/// <summary>
		/// Printable ASCII, at most 16 characters, persisted; the same as the other sensor serial
		/// number fields.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_SER_NUM.Label", "e13881da-038a-4d7b-b4c3-c4a3859dae43", "Sensor serial number", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_SER_NUM.Help", "b786a67b-5a92-4e58-bd9b-7dd0e5b0a95a", "Sensor serial number", ".")]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		[DAWritable]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		public StringDataObject SENSOR_A_SER_NUM;

		/// <summary>
		/// The sensor A ID, with the shared SENSOR_ID label and help keys and the same two indexed
		/// filters.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_ID.Label", "eab9c5b2-df80-43cb-bf78-4b1ad1c011c7", "Sensor ID", ".")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_ID.Help", "6a48cac4-e36d-45d2-9d54-5daaaf0ae978", "Sensor ID", ".")]
		[DAWritable]
		[ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), RulesAndDependencies.EConstraintDependencyUsage.Both)]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[Persistent]
		[DeviceParameterWritable]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		public StringDataObject SENSOR_A_ID;

		/// <summary>
		/// Uses the same attributes as SENSOR_B_WIRE_CHECK: writable only while OldBIMode is false,
		/// exchanged as a byte widened to U32, default 0.
		/// </summary>
		[DeviceParameterWritable]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.ExecutingSessionContext)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_A_WIRE_CHECK.Help", "458cc030-6fa8-41e5-9622-2622bbb1c281", "Enabled state of the single wire checks", "Help for CALTEVIA VCTB 'SENSOR_A_WIRE_CHECK' field")]
		[DAWritableIfArgumentsAndParametersEqual(RulesAndDependencies.EConstraintDependencyUsage.Both, "^.PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode", false)]
		[Persistent]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[NoConstraints]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_A_WIRE_CHECK.Label", "2ab2c583-3fed-4e60-a22d-84d5123eaf41", "Sensor A wire check", "Label of CALTEVIA VCTB 'SENSOR_A_WIRE_CHECK' field")]
		[ConstantBitEnumerationDefault(0)]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> SENSOR_A_WIRE_CHECK;

		#endregion Physical Block

		#region Helper

		/// <summary>
		/// Used here only by the VALVE_MONITORING_VirtRecord constructor. Its job is to set
		/// writability flags on the data object before creating the dependency.
		/// </summary>
		private class ValveMonitoringWritableDependencyAttribute : DependencyAttribute
		{
			/// <summary>
			/// Fixes the dependency type to ValveMonitoringWritableDependency. The two paths become
			/// its arguments in the order given: SELF_CALIB_CMD first, SENSOR_USAGE second.
			/// </summary>
			public ValveMonitoringWritableDependencyAttribute(RulesAndDependencies.EConstraintDependencyUsage usage, string argumentDataObject1, string argumentDataObject2)
				: base(typeof(ValveMonitoringWritableDependency), usage, argumentDataObject1, argumentDataObject2)
			{ }

			/// <summary>
			/// Before the dependency exists, it sets three flags: the object becomes freezable,
			/// FreezeBeforeWrite is set, and the object is not DA-writable, so nothing can be
			/// edited until Calculate decides otherwise. The as casts assume the object implements
			/// both flag interfaces; otherwise the member access throws NullReferenceException.
			/// </summary>
			public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
			{
				(dataObject as IDataObjectFlagsWritable).IsFreezable = true;
				(dataObject as IDataObjectFlagsWritable).FreezeBeforeWrite = true;
				(dataObject as IDataObjectStateWritable).IsDAWritable = false;
				// Returns what the base factory builds from the type and argument paths given in
				// the constructor.
				return base.Create(dataObject, tree);
			}
		}

		/// <summary>
		/// The target is a boolean item of the record. Argument1 is the U8 SELF_CALIB_CMD and
		/// Argument2 is the SENSOR_USAGE enumeration, matching the order of the paths in the
		/// attribute.
		/// </summary>
		private class ValveMonitoringWritableDependency : ArgumentListeningDependencyBase<BooleanDataObject, U8DataObject, NonExtendableEnumerationDataObject>
		{
			/// <summary>
			/// Each call either forces the target to false or sets its writability, never both.
			/// Repeated calls with unchanged inputs therefore reach a stable read-only state in at
			/// most two steps.
			/// </summary>
			public override void Calculate(object sender)
			{
				// The target is writable only when SELF_CALIB_CMD is 0 and SENSOR_USAGE is not 7.
				// For example, inputs 0 and 4 give true, 1 and 4 give false, and 0 and 7 give
				// false.
				bool writable = ((Argument1.Value == 0) ? true : false) && (Argument2.Value != 7);
				// When SENSOR_USAGE is 7 and the bit is still set, the bit is forced to false and
				// the Freezable flag is cleared instead of changing writability. In that branch
				// IsDAWritable keeps whatever it had before. The bit is set to false only while it
				// is true, so the next calculation with the same inputs falls through to the else
				// branch and makes the item read-only.
				if (Argument2.Value == 7 && TargetObject.Value == true)
				{
					// The third argument clears Freezable, so the forced value is not held back by
					// the freeze that Create set up with FreezeBeforeWrite.
					TargetObject.SetVariantValueAndFlags(new BooleanValue(false), EDataObjectFlags.None, EDataObjectFlags.Freezable);
				}
				else
				{
					// Also reached when SENSOR_USAGE is 7 but the target is already false;
					// writable is false then, so the item becomes read-only.
					TargetObject.IsDAWritable = writable;
				}
			}
		}

		/// <summary>
		/// Argument1 is CALTEVIA_MODE and Argument2 is SENSOR_BI_MODE. When CALTEVIA_MODE is 1 and the sensor
		/// works as a counter, the entry at index 1 of SENSOR_WIRE_CHECK is hidden; otherwise both
		/// entries are shown. The check on EnumEntries[1].Visible prevents reassigning the list,
		/// and so re-raising change notifications, when the visibility already matches.
		/// </summary>
		private class SensorWireCheckBitEnumItemDependency
			: ArgumentListeningDependencyBase<NonExtendableBitEnumerationDataObject, NonExtendableEnumerationDataObject, GenericNonExtendableEnumerationDataObject<EBiMode>>
		{
			/// <summary>
			/// Changes EnumEntries only when the visibility of entry 1 differs from what the two
			/// arguments require. Otherwise it returns without touching the list.
			/// </summary>
			public override void Calculate(object sender)
			{
				// Hides the entry only when both conditions hold. A mode of 1 with any other bi
				// mode, or a mode other than 1, leads to the branch that shows the entry.
				if (Argument1.Value == 1 && Argument2.Value == EBiMode.Counter)
				{
					if (!this.TargetObject.EnumEntries[1].Visible)
					{
						// Item already invisible, so we can skip further processing
						return;
					}

					// EnumEntries[1] is the entry of value 1 (bit 0); the mask 2u hides it and
					// keeps the entry of value 2 (bit 1) visible.
					this.TargetObject.EnumEntries = new BitEnumerationListValue(
						EnumListGenerator.SetBitEnumerationListVisibility(this.TargetObject.EnumEntries.Value,
							2u)
						);
				}
				else
				{
					// Restores with mask 3u, bits 0 and 1, and only when entry 1 is hidden. When
					// entry 1 is already visible, the list is left unchanged.
					if (!this.TargetObject.EnumEntries[1].Visible)
						this.TargetObject.EnumEntries = new BitEnumerationListValue(
							EnumListGenerator.SetBitEnumerationListVisibility(this.TargetObject.EnumEntries.Value,
								3u)
							);
				}
			}
		}

		/// <summary>
		/// Shared by SENSOR_CONFIG, SENSOR_A_CONFIG and SENSOR_B_CONFIG, each with its own mode,
		/// bi-mode and on-time fields. Argument2 is typed as EnumerationDataObjectBase so that it
		/// accepts the generic EBiMode enumeration objects.
		/// </summary>
		private class SensorConfigSummaryCreationDependency
			: ArgumentListeningDependencyBase<LocalizedStringDataObject, BooleanDataObject, EnumerationDataObjectBase, U16DataObject>
		{
			/// <summary>
			/// Rebuilds the summary from scratch on every call. The result is either the Disabled
			/// text or the sensor-type label combined with the on-time text.
			/// </summary>
			public override void Calculate(object sender)
			{
				// A disabled sensor ends the calculation here, so neither the bi-mode value nor
				// the on-time is read.
				if (!Argument1.Value)
				{
					TargetObject.Value = new LocalizedStringValue(
						"Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.SensorDisabledString", "547e22a2-1ef9-48c4-9998-81d50abeba25", "Disabled", "."
						);
					return;
				}

				// Stays null until the switch assigns a label.
				LocalizedString sensorType = null;

				// Uses the enumeration value as the index into EnumEntries. This assumes entry i
				// carries value i; a list in any other order would pick the wrong label.
				switch (Argument2.Value)
				{
					// Value 0 is also the default of the session-only A and B bi modes, so fresh
					// sessions take this case.
					case 0:
						sensorType = Argument2.EnumEntries[0].Label.Value;
						break;
					// Value 1 uses the label at index 1.
					case 1:
						sensorType = Argument2.EnumEntries[1].Label.Value;
						break;
					// Value 2 uses the label at index 2, the last value the switch handles.
					case 2:
						sensorType = Argument2.EnumEntries[2].Label.Value;
						break;
					// Any value other than 0, 1 or 2 goes to DbC.Fail with no label assigned.
					default:
						DbC.Fail(this, "Unknown SensorBiMode!");
						break;
				}

				// Holds either the constantly-on text or the number with its unit.
				LocalizedString pulseTime;
				// 0xFFFF is 65535, the extra value passed to SENSOR_ON_TIME's constraint beyond
				// its normal maximum of 11000, and this branch shows it as constantly on.
				if (Argument3.Value == 0xFFFF)
				{
					// A localized text replaces the number, so the summary never shows 65535 as a
					// time.
					pulseTime = new LocalizedString(
						"Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.SensorConstantlyOnString", "f37189d8-a899-49b7-af36-604c0a1a8407", "constantly on", "."
						);
				}
				else
				{
					// Formats the value and the unit's value with a space between them; an on-time
					// of 1000 with unit s gives 1000 followed by the unit text.
					pulseTime = new UnlocalizedString("{0} {1}", Argument3.Value, Argument3.Unit.Value);
				}

				// The sensor-type label fills {0} and the pulse-time text fills {1}, giving for
				// example the label, then "(Sensor-on time: 1000 s)".
				TargetObject.Value = new LocalizedStringValue(
					"Caltevia.DeviceModel.Strings", "VCTransducerBlock.SummarizedBiSensorConfig.FormatString", "7ffd97eb-3edf-417c-b16f-8bb8bf565337", "{0} (Sensor-on time: {1})", "{0} is replaced by sensor type; {1} is replaced by time value or ConstantlyOnString",
					sensorType, pulseTime
					);
			}
		}

		/// <summary>
		/// Both the target and the single argument are U32 data objects. The AttributeDependency
		/// attributes on the four time pairs choose whether the copied value becomes a Min or a Max
		/// limit.
		/// </summary>
		private class TimesConstraintDependency : ArgumentListeningDependencyBase<U32DataObject, U32DataObject>
		{
			/// <summary>
			/// Blocks the copy until every non-null argument is source-synchronized, has
			/// calculatable dependencies and is applicable. One failing argument is enough to
			/// return false.
			/// </summary>
			public override bool Calculatable()
			{
				foreach (IAttribute arg in this.Arguments)
				{
					// Null entries are skipped instead of blocking the calculation.
					if (arg != null)
						if (!(arg as IDataObjectStateWritable).IsSourceSynchronized
							|| (arg as IDataObjectStateWritable).DependenciesNotCalculatable
							|| (arg as IDataObjectStateWritable).IsNotApplicable)
							return false;
				}
				// Also returned when there are no arguments, or when all of them are null.
				return true;
			}

			/// <summary>
			/// Copies the value with no scaling or margin. A tolerance of 150 makes the setpoint's
			/// minimum 150, and a setpoint of 500 makes the tolerance's maximum 500.
			/// </summary>
			public override void Calculate(object sender)
			{
				// Assigns the argument's current value to the target each time the calculation
				// runs.
				this.TargetObject.Value = this.Argument1.Value;
			}
		}

		#endregion Helper
	}
}
