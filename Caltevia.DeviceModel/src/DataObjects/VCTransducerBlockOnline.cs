/*
 * Models a transducer block whose values come from a live device connection and adds a
 * self-calibration command on top of the offline model it extends. Nested record types and field
 * attributes decide which sensor records and travel statistics apply for the current mode and
 * monitoring flags. Dependencies join travel times, tolerances and counts into string objects that
 * are kept for the session only. When the command is executed, one coroutine sequence writes
 * SELF_CALIB_CMD to the device and starts a second sequence. That second sequence polls the device
 * every 500 ms until the value returns to 0, then rereads the calibration results in one batch.
 * ChangedIndication starts the same polling if the device already reports a running calibration
 * when the block first synchronizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.Filters;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure;
using PrireLin.Services.Units;
using PrireLin.DataTypes;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = global::PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// The setting is valid from the time the connection is established.
	/// </summary>
	public class VCTransducerBlockOnline : VCTransducerBlockOffline, ISyncSubscriber
	{
		/// <summary>
		/// All Transducer blocks have to work with the same bus parameters.
		/// </summary>
		[ApplyTo("TARGET_MODE",typeof(DeviceAccessDeniedAttribute))]
		[ApplyTo("ALERT_KEY",typeof(DeviceAccessDeniedAttribute))]
		[ApplyTo("STRATEGY",typeof(DeviceAccessDeniedAttribute))]
		[ApplyTo("TAG_DESC",typeof(DeviceAccessDeniedAttribute))]
		public class StdTbBlockParameters : StdBlockParameters
		{
		}

		/// <summary>
		/// The digital sensor value applies only when CALTEVIA_MODE or SENSOR_BI_MODE equals 0. The
		/// frequency and counter records below use their own values, so only the record matching
		/// the mode is shown.
		/// </summary>
		[ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
		[ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersAnyEqualAttribute), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.SENSOR_BI_MODE", 0, 0)]
		[ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersAnyEqualAttribute), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.SENSOR_BI_MODE", 0, 0)]
		[ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
		public class DS_102_SENSOR_VALUE_D : DS_102_St_DataRecord
		{
		}

		/// <summary>
		/// Value and Status use the plain Equal variant with 1 and 1, where the digital record uses
		/// the AnyEqual variant with 0 and 0, so the frequency record is shown in a different mode
		/// from the digital one.
		/// </summary>
		[ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.SENSOR_BI_MODE", 1, 1)]
		[ApplyTo("Value", typeof(ConstantHelpAttribute), "Caltevia.DeviceModel.Strings", "VCTransducerBlock.FREQUENCY_VALUE.Help", "dcefc7ff-c59c-4275-b4cc-fa93ba656a5b", "", "Help for CALTEVIA VCTB 'FREQUENCY_VALUE' field")]
		[ApplyTo("Value", typeof(ConstantUnitAttribute), (object)(UnitEnum.FrequencyPerSecond))]
		[ApplyTo("Value", typeof(ConstantLabelAttribute), "Caltevia.DeviceModel.Strings", "VCTransducerBlock.FREQUENCY_VALUE.Label", "67b29288-601d-4a0e-9863-3491207fb514", "Sensor value", "Label of CALTEVIA VCTB 'FREQUENCY_VALUE' field")]
		[ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.SENSOR_BI_MODE", 1, 1)]
		[ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
		[ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
		public class DS_101_SENSOR_VALUE_F : DS_101_St_DataRecord
		{
		}

		/// <summary>
		/// Counter uses 1 for CALTEVIA_MODE and 2 for SENSOR_BI_MODE, unlike the frequency record, which
		/// uses 1 for both.
		/// </summary>
		[ApplyTo("Value", typeof(ConstantLabelAttribute), "Caltevia.DeviceModel.Strings", "VCTransducerBlock.COUNTER_VALUE.Label", "c12e7698-c95c-4fea-b295-2727ff5a3318", "Sensor value", "Label of CALTEVIA VCTB 'COUNTER_VALUE' field")]
		[ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.SENSOR_BI_MODE", 1, 2)]
		[ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
		[ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.SENSOR_BI_MODE", 1, 2)]
		[ApplyTo("Value", typeof(ConstantHelpAttribute), "Caltevia.DeviceModel.Strings", "VCTransducerBlock.COUNTER_VALUE.Help", "7c684e46-d0e2-499d-a242-fbfe12c0fa24", "", "Help for CALTEVIA VCTB 'COUNTER_VALUE' field")]
		[ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
		public class DS_U32Status_SENSOR_VALUE_C : DS_U32Status_St_DataRecord
		{
		}

		/// <summary>
		/// Both Value and Status of the sensor A frequency record are marked not applicable, so
		/// this record is never shown.
		/// </summary>
		[ApplyTo("Status", typeof(IsNotApplicableAttribute))]
		[ApplyTo("Value", typeof(IsNotApplicableAttribute))]
		public class DS_101_SENSOR_A_VALUE_F : DS_101_St_DataRecord
		{
		}

		/// <summary>
		/// Both members of the sensor A counter record are marked not applicable in the same way as
		/// the frequency record above.
		/// </summary>
		[ApplyTo("Status", typeof(IsNotApplicableAttribute))]
		[ApplyTo("Value", typeof(IsNotApplicableAttribute))]
		public class DS_U32Status_SENSOR_A_VALUE_C : DS_U32Status_St_DataRecord
		{
		}

		/// <summary>
		/// Both members of the sensor B frequency record are marked not applicable, which matches
		/// sensor A.
		/// </summary>
		[ApplyTo("Status", typeof(IsNotApplicableAttribute))]
		[ApplyTo("Value", typeof(IsNotApplicableAttribute))]
		public class DS_101_SENSOR_B_VALUE_F : DS_101_St_DataRecord
		{
		}

		/// <summary>
		/// Both members of the sensor B counter record are marked not applicable. Only the digital
		/// record of sensor B carries values.
		/// </summary>
		[ApplyTo("Value", typeof(IsNotApplicableAttribute))]
		[ApplyTo("Status", typeof(IsNotApplicableAttribute))]
		public class DS_U32Status_SENSOR_B_VALUE_C : DS_U32Status_St_DataRecord
		{
		}

		/// <summary>
		/// All Transducer blocks have to work with the same bus parameters.
		/// </summary>
		public StdTbBlockParameters StdBlockParameters = new StdTbBlockParameters();


		/// <summary>
		/// Number of cycles until valve opens and closes (sum of both)
		/// </summary>
		[NoConstraints]
		[DeviceParameterWritable]
		[ConstantU32Default(0)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_COUNT.Help", "3ff0b236-c06b-49fe-a61b-6ceb073019e9", "Number of cycles from OPEN to CLOSE and CLOSE to OPEN (Sum of both)", "Help for DVC Transducer Block 'TRAVEL_COUNT' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_COUNT.Label", "f38d9a9c-93d1-496e-95bb-826a062ad513", "Stroke count", "Label of DVC Transducer Block 'TRAVEL_COUNT' field")]
		[DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelCount", true)]
		public U32DataObject TRAVEL_COUNT = new U32DataObject();

		/// <summary>
		/// Actual, measured breakaway time from open to close state. Time from controller output to first indication of state change, solenoid valve off.
		/// </summary>
		[NoConstraints]
		[ApplicablePropagationInhibited]
		[ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", true)]
		[DeviceParameter]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[ConstantUnit(UnitEnum.Time)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_ACT.Help", "3a881431-d7c6-4f84-a21a-e110ea6782bd", "Actual time between setting 'Positioning value' to CLOSE and the indication that the valve leaves the state OPEN.", "Help for DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_ACT' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_OPEN_CLOSE_ACT.Label", "83f78567-a01e-4c62-a02e-cd8d1f043693", "Measured breakaway time, open to close", "Label of DVC Transducer Block 'BREAK_TIME_OPEN_CLOSE_ACT' field")]
		public U32DataObject BREAK_TIME_OPEN_CLOSE_ACT = new U32DataObject();

		/// <summary>
		/// Actual, measured breakaway time from closed to open state. Time from controller output to first indication of state change, solenoid valve on.
		/// </summary>
		[NoConstraints]
		[ApplicablePropagationInhibited]
		[DeviceParameter]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[ConstantUnit(UnitEnum.Time)]
		[ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", true)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_ACT.Help", "4f858125-79f8-42b8-9bed-8cc0fe404023", "Actual time between setting 'Positioning value' to OPEN and the indication that the valve leaves the state CLOSE.", "Help for DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_ACT' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.BREAK_TIME_CLOSE_OPEN_ACT.Label", "b57af62f-65a2-4ad2-ac7c-69a00fedd8b4", "Measured breakaway time, close to open", "Label of DVC Transducer Block 'BREAK_TIME_CLOSE_OPEN_ACT' field")]
		public U32DataObject BREAK_TIME_CLOSE_OPEN_ACT = new U32DataObject();

		/// <summary>
		/// The actual, measured transit time from closed to open state.
		/// </summary>
		[NoConstraints]
		[ApplicablePropagationInhibited]
		[ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", true)]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[DeviceParameter]
		[ConstantUnit(UnitEnum.Time)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_ACT.Help", "9f345c56-1200-41c0-af8a-ca612db761b1", "The last transit time from close to open.", "Help for DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_ACT' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_CLOSE_OPEN_ACT.Label", "d1df438a-e07b-48bf-b5e2-1e06f222b51f", "Measured transit time, close to open", "Label of DVC Transducer Block 'TRAVEL_TIME_CLOSE_OPEN_ACT' field")]
		public U32DataObject TRAVEL_TIME_CLOSE_OPEN_ACT = new U32DataObject();

		/// <summary>
		/// The actual, measured transit time from open to closed state.
		/// </summary>
		[DeviceParameter]
		[ApplicablePropagationInhibited]
		[ConstantUnit(UnitEnum.Time)]
		[ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "VALVE_MONITORING.TravelTime", true)]
		[NoConstraints]
		[ConstantDeviceFilter(typeof(U16ToU32Scaled), 10)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_ACT.Help", "83fdad01-33b5-4091-9a53-ba4a0879fa85", "The last transit time from open to close.", "Help for DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_ACT' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_TIME_OPEN_CLOSE_ACT.Label", "86fa5f67-79f0-47a8-9f48-775b6aa91518", "Measured transit time, open to close", "Label of DVC Transducer Block 'TRAVEL_TIME_OPEN_CLOSE_ACT' field")]
		public U32DataObject TRAVEL_TIME_OPEN_CLOSE_ACT = new U32DataObject();

		/// <summary>
		/// The operation starts a device- and manufacturer specific calibration-procedure during which the operating status of the device blocks cycles processing. Other values than the CALIBRATION are not able to write between start of the calibration and the finishing within the state DS_91_00_ACTIVE_99. (Refer to chapter 4
		/// </summary>
		[NoConstraints]
		[DAWritable(FreezeSessionBeforeWrite = false)]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.SELF_CALIB_CMD.Help", "c3915c88-d10b-4f0b-b45d-f8bdf8824941", "Initiates a device- and manufacturer specific calibration-procedure.", "Help for DVC Transducer Block 'SELF_CALIB_CMD' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.SELF_CALIB_CMD.Label", "50533c83-d8bf-496b-934b-3393f8802b40", "Start initialization run", "Label of DVC Transducer Block 'SELF_CALIB_CMD' field")]
		[SourceSynchronizedForwarder("SELF_CALIB_CMD")]
		[VirtualDeviceParameter]
		public CommandDataObject SELF_CALIB_COMMAND = new CommandDataObject();


		/// <summary>
		/// Set only in Initialize and only for the non-session instance. The self-calibration
		/// sequences use it for every device read and write, so it is null on session copies.
		/// </summary>
		private IExplicitDataObjectCommunicationServer _explicitCommServer;
		/// <summary>
		/// This domain string is given to every SequenceContext that the command handler and
		/// ChangedIndication create, so both sequences run in the same domain.
		/// </summary>
		private string _sequenceDomain;
		/// <summary>
		/// Supplies the 500 ms delay between polls of SELF_CALIB_CMD.
		/// </summary>
		private IModuleTimerServer _moduleTimerServer;

		/// <summary>
		/// The polling loop checks this flag before each delay. Setting it to true ends the wait
		/// without the final batch read.
		/// </summary>
		public bool GuiPortClosing { get; set; }

		/// <inheritdoc />
		public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
		{
			// The base class is decorated first, so the inherited SELF_CALIB_CMD object exists
			// before a listener is attached to it.
			base.Decorate(name, forceInternal, initializationFinished, isSession);
			// Session instances stop here. Only the non-session block listens to SELF_CALIB_CMD
			// and handles the command, which matches Initialize filling the services only when
			// there is no session manager.
			if (isSession)
			{
				return;
			}
			// Registers this block for ChangedIndication, which checks whether a calibration is
			// already running once the device value is synchronized.
			SELF_CALIB_CMD.AddListeningSubscriber(this);
			SELF_CALIB_COMMAND.AllowDirectActiveTransition = true;
			// Executing the command runs SELF_CALIB_COMMAND_ExecuteCommandEvent, which starts the
			// write-then-poll sequence.
			SELF_CALIB_COMMAND.ExecuteCommandEvent += SELF_CALIB_COMMAND_ExecuteCommandEvent;
		}

		/// <inheritdoc />
		public override void Initialize(System.Collections.IDictionary initData)
		{
			base.Initialize(initData);
			// A null SessionManager entry marks the non-session instance. Only that instance looks
			// up the communication, sequence domain and timer services, and the contract check
			// then requires all three to be non-null.
			if (initData["SessionManager"] == null)
			{
				_explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
				_sequenceDomain = initData["SequenceDomain"] as string;
				_moduleTimerServer = initData["ModuleTimerServer"] as IModuleTimerServer;
				DbC.RequireMemberNotNull(this, _explicitCommServer, _sequenceDomain, _moduleTimerServer);
			}
		}

		/// <summary>
		/// Builds a three-part string for a bar display from three U32 arguments, given in the
		/// order of the Dependency attribute: the setpoint, its _TOL counterpart and the measured
		/// _ACT value.
		/// </summary>
		private class XxxTimeBarValueDependency : ArgumentListeningDependencyBase<StringDataObject, U32DataObject, U32DataObject, U32DataObject>
		{
			public override void Calculate(object sender)
			{
				// Worked example: the arguments 120, 15 and 118 produce "120;15;118". The
				// dependency recalculates whenever any of the three arguments changes.
				TargetObject.Value = $"{Argument1.Value};{Argument2.Value};{Argument3.Value}";
			}
		}

		/// <summary>
		/// Applies only while VALVE_MONITORING.TravelTime is true, and it is never written to the
		/// device. Its value comes only from the dependency over the three open-to-close travel
		/// time objects.
		/// </summary>
		[ApplicableIfArgumentsAndParametersEqual("VALVE_MONITORING.TravelTime", true)]
		[Dependency(typeof(XxxTimeBarValueDependency), "TRAVEL_TIME_OPEN_CLOSE","TRAVEL_TIME_OPEN_CLOSE_TOL","TRAVEL_TIME_OPEN_CLOSE_ACT")]
		[VirtualDeviceParameter]
		[SourceSynchronizedForwarder("TRAVEL_TIME_OPEN_CLOSE","TRAVEL_TIME_OPEN_CLOSE_TOL","TRAVEL_TIME_OPEN_CLOSE_ACT")]
		[SessionOnlyDataObject]
		[NoConstraints]
		public StringDataObject TravelTimeOpenCloseBarValues = new StringDataObject();
		/// <summary>
		/// Same pattern as the open-to-close travel bar, fed by the close-to-open travel time,
		/// tolerance and measured value.
		/// </summary>
		[VirtualDeviceParameter]
		[ApplicableIfArgumentsAndParametersEqual("VALVE_MONITORING.TravelTime", true)]
		[Dependency(typeof(XxxTimeBarValueDependency), "TRAVEL_TIME_CLOSE_OPEN","TRAVEL_TIME_CLOSE_OPEN_TOL","TRAVEL_TIME_CLOSE_OPEN_ACT")]
		[NoConstraints]
		[SessionOnlyDataObject]
		[SourceSynchronizedForwarder("TRAVEL_TIME_CLOSE_OPEN","TRAVEL_TIME_CLOSE_OPEN_TOL","TRAVEL_TIME_CLOSE_OPEN_ACT")]
		public StringDataObject TravelTimeCloseOpenBarValues = new StringDataObject();
		/// <summary>
		/// Same pattern, fed by the open-to-close breakaway time, its tolerance and the measured
		/// value.
		/// </summary>
		[ApplicableIfArgumentsAndParametersEqual("VALVE_MONITORING.TravelTime", true)]
		[Dependency(typeof(XxxTimeBarValueDependency), "BREAK_TIME_OPEN_CLOSE","BREAK_TIME_OPEN_CLOSE_TOL","BREAK_TIME_OPEN_CLOSE_ACT")]
		[SourceSynchronizedForwarder("BREAK_TIME_OPEN_CLOSE","BREAK_TIME_OPEN_CLOSE_TOL","BREAK_TIME_OPEN_CLOSE_ACT")]
		[VirtualDeviceParameter]
		[NoConstraints]
		[SessionOnlyDataObject]
		public StringDataObject BreakTimeOpenCloseBarValues = new StringDataObject();
		/// <summary>
		/// Same pattern, fed by the close-to-open breakaway time, its tolerance and the measured
		/// value.
		/// </summary>
		[Dependency(typeof(XxxTimeBarValueDependency), "BREAK_TIME_CLOSE_OPEN","BREAK_TIME_CLOSE_OPEN_TOL","BREAK_TIME_CLOSE_OPEN_ACT")]
		[ApplicableIfArgumentsAndParametersEqual("VALVE_MONITORING.TravelTime", true)]
		[SourceSynchronizedForwarder("BREAK_TIME_CLOSE_OPEN","BREAK_TIME_CLOSE_OPEN_TOL","BREAK_TIME_CLOSE_OPEN_ACT")]
		[SessionOnlyDataObject]
		[VirtualDeviceParameter]
		[NoConstraints]
		public StringDataObject BreakTimeCloseOpenBarValues = new StringDataObject();
		/// <summary>
		/// Builds the bar string for the stroke count. The first argument is TRAVEL_COUNT_LIM and
		/// the second is TRAVEL_COUNT.
		/// </summary>
		private class TravelCountBarValueDependency : ArgumentListeningDependencyBase<StringDataObject, U32DataObject, U32DataObject>
		{
			public override void Calculate(object sender)
			{
				// The fixed -1 fills the middle slot, which the time bars use for their tolerance,
				// so all bar strings keep three fields. Example: a limit of 5000 and a count of
				// 1234 give "5000;-1;1234".
				TargetObject.Value = $"{Argument1.Value};-1;{Argument2.Value}";
			}
		}

		/// <summary>
		/// Applies only while VALVE_MONITORING.TravelCount is true. TRAVEL_COUNT_RO below maps to
		/// the same device parameter "TRAVEL_COUNT" with the same condition but has no writable
		/// attribute, whereas TRAVEL_COUNT is writable only under that condition.
		/// </summary>
		[Dependency(typeof(TravelCountBarValueDependency), "TRAVEL_COUNT_LIM", "TRAVEL_COUNT")]
		[ApplicableIfArgumentsAndParametersEqual("VALVE_MONITORING.TravelCount", true)]
		[VirtualDeviceParameter]
		[SourceSynchronizedForwarder("TRAVEL_COUNT", "TRAVEL_COUNT_LIM")]
		[NoConstraints]
		[SessionOnlyDataObject]
		public StringDataObject TravelCountBarValues = new StringDataObject();
		/// <summary>
		/// Number of cycles until valve opens and closes (sum of open and close times)
		/// </summary>
		[ApplicableIfArgumentsAndParametersEqual("VALVE_MONITORING.TravelCount", true)]
		[NoConstraints]
		[ApplicablePropagationInhibited]
		[ConstantU32Default(0)]
		[DeviceParameter("TRAVEL_COUNT")]
		[ConstantHelp("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_COUNT.Help", "d28b131d-91bd-405d-899f-931687665ea2", "Number of cycles from OPEN to CLOSE and CLOSE to OPEN (Sum of both)", "Help for DVC Transducer Block 'TRAVEL_COUNT' field")]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "DVCTransducerBlock.TRAVEL_COUNT.Label", "96c7ddfd-952e-469e-85c8-03bdce806bc7", "Stroke count", "Label of DVC Transducer Block 'TRAVEL_COUNT' field")]
		public U32DataObject TRAVEL_COUNT_RO = new U32DataObject();



		/// <summary>
		/// Status of the self-calibration of the transducer block.
		/// </summary>
		[ConstantContextEntry("RefreshType", (object)DeviceModelCommunicationService.CommunicationContext.RefreshType.AutomaticRefresh)]
		[ConstantDeviceFilter(typeof(U8ToI32))]
		[NoConstraints]
		[DeviceParameter]
		[ConstantLabel("SELF_CALIB_STATUS")]
		[DynamicEnumerationEnum(typeof(ESelfCalibStatus))]
		public EnumerationDataObject SELF_CALIB_STATUS= new EnumerationDataObject();

		/// <summary>
		/// Detected connection cable status of the valve. Differs from the 'SENSOR_FAULT' in Ready for Force Commissioning (RFFC) state, where a wire broken is displayed.
		/// </summary>
		[ConstantBitEnumerationDefault(0)]
		[NoConstraints]
		[DeviceParameter]
		[ConstantLabel("VALVE_FAULT")]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> VALVE_FAULT = new GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck>();


		/// <summary>
		/// The digital sensor record maps to the device parameter of the same name. Its
		/// applicability comes from the ApplyTo rules on the nested DS_102_SENSOR_VALUE_D type.
		/// </summary>
		[DeviceParameter]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_VALUE_D.Label", "793ac4fe-a5bb-43fa-aacf-552471d862fa", "Sensor value", ".")]
		[ProcessClassAttributes]
		public DS_102_SENSOR_VALUE_D SENSOR_VALUE_D = new DS_102_SENSOR_VALUE_D();

		/// <summary>
		/// The frequency record is read from the device parameter "FREQUENCY_VALUE", not from a
		/// parameter named after the field.
		/// </summary>
		[ProcessClassAttributes]
		[DeviceParameter("FREQUENCY_VALUE")]
		public DS_101_SENSOR_VALUE_F SENSOR_VALUE_F = new DS_101_SENSOR_VALUE_F();

		/// <summary>
		/// The counter record is read from the device parameter "COUNTER_VALUE". Its mode rules are
		/// declared on the nested type.
		/// </summary>
		[ProcessClassAttributes]
		[DeviceParameter("COUNTER_VALUE")]
		public DS_U32Status_SENSOR_VALUE_C SENSOR_VALUE_C = new DS_U32Status_SENSOR_VALUE_C();

		/// <summary>
		/// This is a bit enumeration whose device byte is widened by U8ToU32. With the default of
		/// 0, no ESensorWireCheck bit is set until the device is read.
		/// </summary>
		[DeviceParameter]
		[ConstantLabel("SENSOR_FAULT")]
		[NoConstraints]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[ConstantBitEnumerationDefault(0)]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> SENSOR_FAULT = new GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck>();

		/// <summary>
		/// Sensor A's digital record uses the base record type directly, so none of the nested mode
		/// rules apply to it, unlike SENSOR_VALUE_D.
		/// </summary>
		[ProcessClassAttributes]
		[DeviceParameter]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_VALUE_D.Label", "973ec8a4-269e-46e4-9c1c-15fd11ea3035", "Sensor value", ".")]
		public DS_102_St_DataRecord SENSOR_A_VALUE_D = new DS_102_St_DataRecord();

		/// <summary>
		/// Session-only, and its nested type marks both members as not applicable.
		/// </summary>
		[ProcessClassAttributes]
		[SessionOnlyDataObject]
		public DS_101_SENSOR_A_VALUE_F SENSOR_A_VALUE_F = new DS_101_SENSOR_A_VALUE_F();

		/// <summary>
		/// Session-only, and not applicable through its nested type in the same way as the
		/// frequency record.
		/// </summary>
		[SessionOnlyDataObject]
		[ProcessClassAttributes]
		public DS_U32Status_SENSOR_A_VALUE_C SENSOR_A_VALUE_C = new DS_U32Status_SENSOR_A_VALUE_C();

		/// <summary>
		/// Wire-check bits for sensor A, decoded like SENSOR_FAULT.
		/// </summary>
		[DeviceParameter]
		[ConstantLabel("SENSOR_A_FAULT")]
		[ConstantBitEnumerationDefault(0)]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[NoConstraints]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> SENSOR_A_FAULT = new GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck>();

		/// <summary>
		/// Sensor B's digital record uses the base record type directly, the same as sensor A's.
		/// </summary>
		[ProcessClassAttributes]
		[DeviceParameter]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "VCTransducerBlock.SENSOR_VALUE_D.Label", "824e1be5-fbae-4345-bdfe-65c405a03640", "Sensor value", ".")]
		public DS_102_St_DataRecord SENSOR_B_VALUE_D = new DS_102_St_DataRecord();

		/// <summary>
		/// Session-only, and its nested type marks both members as not applicable.
		/// </summary>
		[ProcessClassAttributes]
		[SessionOnlyDataObject]
		public DS_101_SENSOR_B_VALUE_F SENSOR_B_VALUE_F = new DS_101_SENSOR_B_VALUE_F();

		/// <summary>
		/// Session-only, and not applicable through its nested type.
		/// </summary>
		[SessionOnlyDataObject]
		[ProcessClassAttributes]
		public DS_U32Status_SENSOR_B_VALUE_C SENSOR_B_VALUE_C = new DS_U32Status_SENSOR_B_VALUE_C();

		/// <summary>
		/// Wire-check bits for sensor B, decoded like SENSOR_FAULT.
		/// </summary>
		[DeviceParameter]
		[ConstantLabel("SENSOR_B_FAULT")]
		[ConstantBitEnumerationDefault(0)]
		[ConstantDeviceFilter(typeof(U8ToU32))]
		[NoConstraints]
		public GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck> SENSOR_B_FAULT = new GenericNonExtendableBitEnumerationDataObject<ESensorWireCheck>();


		#region ### SELF_CALIB_COMMAND - EXECUTE COMMAND HANDLER ###

		/// <summary>
		/// Each execution starts a new sequence context in the block's domain. The command object
		/// travels with the sequence, so the polling sequence can report completion on it.
		/// </summary>
		private void SELF_CALIB_COMMAND_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
		{
			Sequence_StartSelfCalibration(new SequenceContext(_sequenceDomain), e.Command);
		}

		#endregion

		#region ### Start Self Calibration ###
		/// <summary>
		/// This is a resumable coroutine. ExecutionPosition says where to continue: 0 is the first
		/// entry, 1 follows the device write, and 2 follows the polling child sequence. Each
		/// suspension stores the command in SequenceParameters[0] and returns, and the proxy later
		/// re-enters with the next position.
		/// </summary>
		private void Sequence_StartSelfCalibration_Impl_FA40F524(SequenceContext context, CommandDataObject command)
		{
			// A negative position means the framework has not started the sequence.
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionInProgress;
			// Positions above 2 have no resume point, so entering there is rejected.
			if (context.ExecutionPosition > 2)
			{
				throw new ExecutionFinishedException();
			}

			// Positions 0 and 1 still have steps left to run, while position 2 jumps straight to
			// the finished state.
			if (context.ExecutionPosition < 2)
			{
				if (context.ExecutionPosition == 0)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						System.Diagnostics.Debugger.Break();
					}
					// Both values are set locally before the write. The value 1 in SELF_CALIB_CMD
					// is what the write sends to the device, and the polling loop then waits for
					// it to return to 0.
					SELF_CALIB_STATUS.Value = 1;
					SELF_CALIB_CMD.Value = 1;

					// The write runs as a child sequence. Its completion resumes this sequence at
					// position 1.
					_explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), SELF_CALIB_CMD);
					context.Yield();
					// True means the response is still pending, so the sequence suspends. False
					// means it arrived at once, and execution falls through to the position 1 code
					// in the same call.
					if (context.WaitForResponse(1))
					{
						context.SequenceParameters[0] = command;
						return;
					}
					context.BreakAfterYield = true;
				}

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
				// At position 1 the child response must be a WriteDataObjectResponse. Any other
				// response fails the contract assertion.
				DbC.AssertResponseType(typeof(PhysicalBlockOnline), context, typeof(PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData.WriteDataObjectResponse));

				// Polling runs as a child with the same command. This sequence resumes at position
				// 2 only after the whole wait sequence, including the batch read, has completed.
				Sequence_WaitSelfCalibration(context.NewChild(), command);
				context.Yield();
				if (context.WaitForResponse(2))
				{
					context.SequenceParameters[0] = command;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			// Reaching this point marks only this outer sequence as finished. The command itself
			// is completed inside the wait sequence.
			context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinishedSuccess;
		}

		/// <summary>
		/// The framework calls this when it re-enters the sequence. It recovers the command from
		/// SequenceParameters[0], which the implementation stores before every suspension.
		/// </summary>
		[SequenceImplementationFoundAttribute]
		private void Sequence_StartSelfCalibration_Proxy_FA40F524(SequenceContext context)
		{
			var parameters = context.SequenceParameters;
			Sequence_StartSelfCalibration_Impl_FA40F524(context, (CommandDataObject)parameters[0]);
		}
		/// <summary>
		/// Entry point that starts the self-calibration sequence. A null context is replaced by a
		/// new one, while a disposed context is rejected because a finished sequence cannot be
		/// restarted on it.
		/// </summary>
		private void Sequence_StartSelfCalibration(SequenceContext context, CommandDataObject command)
		{
			var sequenceFunction = new SequenceFunction(Sequence_StartSelfCalibration_Proxy_FA40F524);
		
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			// The command given here becomes the first sequence parameter, which the proxy reads
			// back as a CommandDataObject.
			CoRoutine.ExecuteSequence(context, command);
		}
		#endregion Start Self Calibration


		#region ### Polling Self Calibration Status ###
		/// <summary>
		/// Resume positions: 0 is the first entry, 1 follows the 500 ms delay, 2 follows the read
		/// of SELF_CALIB_CMD, and 3 follows the batch read of results. The local dataObjects array
		/// is saved with PushObject before each suspension and restored on re-entry.
		/// </summary>
		private void Sequence_WaitSelfCalibration_Impl_C2B378EF(SequenceContext context, CommandDataObject command)
		{
			IDataObjectBase[] dataObjects = null;
		
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionInProgress;
			// On any re-entry the saved array is popped, even when it was null, so the push before
			// each suspension and this pop always come in pairs.
			if (context.ExecutionPosition != 0)
			{
				dataObjects = (IDataObjectBase[])context.PopObject();
			}
			// Positions above 3 have no resume point.
			if (context.ExecutionPosition > 3)
			{
				throw new ExecutionFinishedException();
			}

			// The local step starts at the resume position and is then changed inside the loop, so
			// one call can run several poll rounds when responses arrive at once.
			int step = context.ExecutionPosition;
			if (step == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					System.Diagnostics.Debugger.Break();
				}
			}

			// Step 3 means the batch read has already returned, so the code goes straight to the
			// completion checks.
			if (step != 3)
			{
				// Each round waits 500 ms, reads SELF_CALIB_CMD, then checks it again. Example:
				// after the write sets it to 1, device readings of 92, 92 and then 0 leave the
				// loop on the check after the third read, after about 1.5 s of delays.
				while (true)
				{
					if (step == 0)
					{
						//While running self calibration handshake write 91 or stays 92 until finish 0
						if (GuiPortClosing || SELF_CALIB_CMD.Value == 0)
						{
							// The loop ends only here: either the GUI port is closing or the
							// device reports 0.
							break;
						}

						// The delay is requested under this context's request identifier, so its
						// completion resumes this sequence at position 1.
						_moduleTimerServer.DelayRequest(context.RequestIdentifier, TimeSpan.FromMilliseconds(500)); //Wait for 0.5s before reading again
						context.Yield();
						if (context.WaitForResponse(1))
						{
							context.PushObject(dataObjects);
							context.SequenceParameters[0] = command;
							return;
						}
						context.BreakAfterYield = true;
						// The delay finished without suspending, so execution continues straight
						// to the read step.
						step = 1;
					}

					if (step == 1)
					{
						if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
						{
							System.Diagnostics.Debugger.Break();
						}
						// The read refreshes SELF_CALIB_CMD from the device. The response resumes
						// the sequence at position 2.
						_explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), SELF_CALIB_CMD);
						context.Yield();
						if (context.WaitForResponse(2))
						{
							context.PushObject(dataObjects);
							context.SequenceParameters[0] = command;
							return;
						}
						context.BreakAfterYield = true;
					}

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						System.Diagnostics.Debugger.Break();
					}
					// Checks that a read response came back, then returns to step 0 so the new
					// value is tested before the next delay.
					DbC.AssertResponseType(GetType(), context, typeof(PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData.ReadDataObjectResponse));
					step = 0;
				}

				// A closing port ends the sequence as finished straight away, without the batch
				// read and without calling ExecutionFinishedWithSuccess on the command.
				if (GuiPortClosing)
				{
					context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinishedSuccess;
					return;
				}
#region InhibitEdits

				// The source-synchronized flags are cleared on ten of the eleven objects in the
				// batch below. SELF_CALIB_STATUS is the only one left unchanged.
				SENSOR_USAGE.IsSourceSynchronized = false; // Prohibit event propagation.
				VALVE_MONITORING.RecordIsSourceSynchronized = false; // Prohibit event propagation.
				BREAK_TIME_CLOSE_OPEN.IsSourceSynchronized = false; // Prohibit event propagation.
				BREAK_TIME_CLOSE_OPEN_TOL.IsSourceSynchronized = false; // Prohibit event propagation.
				BREAK_TIME_OPEN_CLOSE.IsSourceSynchronized = false; // Prohibit event propagation.
				BREAK_TIME_OPEN_CLOSE_TOL.IsSourceSynchronized = false; // Prohibit event propagation.
				TRAVEL_TIME_CLOSE_OPEN.IsSourceSynchronized = false; // Prohibit event propagation.
				TRAVEL_TIME_CLOSE_OPEN_TOL.IsSourceSynchronized = false; // Prohibit event propagation.
				TRAVEL_TIME_OPEN_CLOSE.IsSourceSynchronized = false; // Prohibit event propagation.
				TRAVEL_TIME_OPEN_CLOSE_TOL.IsSourceSynchronized = false; // Prohibit event propagation.
#endregion InhibitEdits

				// The array has to be created before the request and pushed on suspension. After
				// resuming at position 3 it is restored by the pop at the top of the method.
				dataObjects = new IDataObjectBase[] { SELF_CALIB_STATUS, SENSOR_USAGE, VALVE_MONITORING, BREAK_TIME_CLOSE_OPEN, BREAK_TIME_CLOSE_OPEN_TOL, BREAK_TIME_OPEN_CLOSE, BREAK_TIME_OPEN_CLOSE_TOL, TRAVEL_TIME_CLOSE_OPEN, TRAVEL_TIME_CLOSE_OPEN_TOL, TRAVEL_TIME_OPEN_CLOSE, TRAVEL_TIME_OPEN_CLOSE_TOL };
				// One request rereads the calibration status, sensor usage, monitoring settings
				// and all breakaway and travel times with their tolerances, in the order of the
				// array.
				_explicitCommServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 817, dataObjects);
				context.Yield();
				// The response resumes the sequence at position 3, which skips the loop and goes
				// to the completion below.
				if (context.WaitForResponse(3))
				{
					context.PushObject(dataObjects);
					context.SequenceParameters[0] = command;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				System.Diagnostics.Debugger.Break();
			}
			// The batch read must have produced a ReadMultipleDataObjectsResponse before the
			// command is reported as done.
			DbC.AssertResponseType(GetType(), context, typeof(PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse));
			// The command is completed with an empty message array. This is where
			// SELF_CALIB_COMMAND leaves its active state after a normal run.
			command.ExecutionFinishedWithSuccess(new string[0]);
			context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinishedSuccess;
		}

		/// <summary>
		/// Restores the command from SequenceParameters[0] and re-enters the wait implementation at
		/// the stored position.
		/// </summary>
		[SequenceImplementationFoundAttribute]
		private void Sequence_WaitSelfCalibration_Proxy_C2B378EF(SequenceContext context)
		{
			var parameters = context.SequenceParameters;
			Sequence_WaitSelfCalibration_Impl_C2B378EF(context, (CommandDataObject)parameters[0]);
		}
		/// <summary>
		/// Started both as a child of the start sequence and directly from ChangedIndication.
		/// Contexts are handled as in Sequence_StartSelfCalibration: a null one is replaced and a
		/// disposed one is rejected.
		/// </summary>
		private void Sequence_WaitSelfCalibration(SequenceContext context, CommandDataObject command)
		{
			var sequenceFunction = new SequenceFunction(Sequence_WaitSelfCalibration_Proxy_C2B378EF);

			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, command);
		}
		#endregion ### Polling Self Calibration Status ###

        /// <summary>
        /// Called for changes of SELF_CALIB_CMD, which Decorate subscribes to. This lets the block
        /// pick up a calibration that was already running on the device before any command was
        /// issued here.
        /// </summary>
        public void ChangedIndication(object sender, IPublishingReasons reason, object argument)
        {
            // Only SELF_CALIB_CMD is expected to publish to this subscriber.
            DbC.Assert(this, sender == SELF_CALIB_CMD, "Invalid sender");
            // Changes before the value is synchronized with the device are ignored. The first
            // synchronized change unsubscribes, so this check runs at most once per subscription.
            if (SELF_CALIB_CMD.IsSourceSynchronized)
            {
                SELF_CALIB_CMD.RemoveListeningSubscriber(this);
                // A non-zero device value means a calibration is in progress. The command is set
                // to active and the wait sequence polls until the value returns to 0, then
                // completes the command just as after a normal start.
                if (SELF_CALIB_CMD.Value != 0)
                {
                    SELF_CALIB_COMMAND.VariantValue = new CommandValue(ECommandState.Active, new string[0]);
                    SequenceContext _schedulerContext;
                    // A new context is needed because this starts a top-level sequence rather than
                    // a child of the start sequence.
                    _schedulerContext = new SequenceContext(_sequenceDomain);
                    Sequence_WaitSelfCalibration(_schedulerContext, SELF_CALIB_COMMAND);
                }
            }
        }

	}
}
