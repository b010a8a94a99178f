/*
 * Holds the device-setup values for twelve binary input channels, together with the device mode,
 * the ident number selector, two progress containers and a write command. Each field is a
 * framework data object, and its attributes set its default, label, writability and the fields it
 * depends on. Channels 1, 4, 7 and 10 each have their own sensor-on time, while the other eight
 * channels share one. Initialize must run first, because it fetches the session manager from the
 * init data and fails the contract check if none is supplied. ResetValuesToDefaults and
 * ResetSessionModified act on the same seventeen fields: the first restores their defaults and
 * reruns the rules, and the second clears their session-modified flags.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using PrireLin.Frameworks;
using BrinoLin.Infrastructure;

using PrireLin.Frameworks.DataObjects;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.BaseModules;
using Caltevia.DeviceModel.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;

namespace Caltevia.DeviceModel.DataObjects
{
	#region DataObjects
	/// <summary>
	/// Nearly all behaviour comes from the attributes on the fields and is driven by the framework
	/// base class; the only code here is the session manager lookup and the two reset helpers.
	/// </summary>
	public class DeviceSetupContainer : DataObjectContainerBase
	{
		/// <summary>
		/// Source field for IDENT_NUMBER_SELECTOR and for all twelve channel tag dependencies, so a
		/// change here reaches each of those fields.
		/// </summary>
		[NoConstraints]
		[DAWritable]
		[ConstantEnumerationDefault(0)]
		[ConstantEnumerationEnum(typeof(ECalteviaMode))]
		public NonExtendableEnumerationDataObject CALTEVIA_MODE;
		
		/// <summary>
		/// Follows CALTEVIA_MODE through IdentNumberAdaptionDependency; 127 is only the starting value
		/// before the dependency runs.
		/// </summary>
		[NoConstraints]
		[DAWritable]
		[DynamicEnumerationDefault(127)]
		[DynamicEnumerationEnum(typeof(EIdentNumber))]
		[Dependency(typeof(IdentNumberAdaptionDependency), "CALTEVIA_MODE")]
		public NonExtendableEnumerationDataObject IDENT_NUMBER_SELECTOR;
		
		/// <summary>
		/// Declared not applicable at the start; BiChannelHintApplicableDependency reads channel
		/// 1's enabled flag and mode, the same two inputs that drive the enabled flags of channels
		/// 4, 7 and 10.
		/// </summary>
		[NoConstraints]
		[ConstantLocalizedStringDefault("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Channel4710DisabledHint", "e78d8467-842d-42e3-84ab-af27e7de6f97", "Channels 4, 7 and 10 are disabled as long as channel 1 is used as counter/frequency input.", "Hint shown next to input 1 when being enabled and counter/frequency as explanation why inputs 4,7,10 are disabled")]
		[Dependency(typeof(BiChannelHintApplicableDependency), "BI_Channel1_Enabled", "BI_Channel1_Mode")]
		[IsNotApplicable]
		public LocalizedStringDataObject Channel4710DisabledHint;
		
		/// <summary>
		/// Channels 1, 4, 7 and 10 take their tags from DOFunctionBlock indices 0 to 3. The other
		/// channels take theirs from DIFunctionBlock indices 0 to 7 in channel order, so channel 2
		/// uses index 0 and channel 12 uses index 7. NoRevert is set on every tag.
		/// </summary>
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DOFunctionBlock[0].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel1_Tag;
		
		/// <summary>
		/// The label argument is the channel number, which fills in the shared "Enabled" label
		/// resource.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "055dfbcb-d363-4ae0-abdc-2a3d0e021330", "Enabled", ".", new object[] {1})]
		[DAWritable]
		[ConstantBooleanDefault(true)]
		[NoConstraints]
		public BooleanDataObject BI_Channel1_Enabled;
		
		/// <summary>
		/// Carries DAWritable and also a writability condition on BI_Channel1_Enabled being true,
		/// so the mode can be edited only while channel 1 is enabled.
		/// </summary>
		[ConstantEnumerationDefault(0)]
		[ConstantEnumerationEnum(typeof(EBiMode))]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Mode.Label", "ecc05c05-7ec1-406d-8df1-b17a402eecf6", "Mode", ".", new object[] {1})]
		[NoConstraints]
		[DAWritableIfArgumentsAndParametersEqual("BI_Channel1_Enabled", true)]
		[DAWritable]
		public NonExtendableEnumerationDataObject BI_Channel1_Mode;
		
		/// <summary>
		/// The default 0x03e8 is 1000. The dependency arguments list this channel's own mode and
		/// enabled flag first, then the enabled flags of the other three channels in the 1/4/7/10
		/// group; the channel 4, 7 and 10 variants keep this same order with their own fields
		/// first.
		/// </summary>
		[DAWritableIfArgumentsAndParametersEqual("BI_Channel1_Enabled", true)]
		[Dependency(typeof(BiChannelSensorOnTimeDependency), "BI_Channel1_Mode", "BI_Channel1_Enabled", "BI_Channel4_Enabled", "BI_Channel7_Enabled", "BI_Channel10_Enabled")]
		[ConstantEnumerationDefault(0x03e8)]
		[DAWritable]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.SensorOnTime.Label", "3050db56-40fb-4939-9a7e-d89601bf445f", "Sensor-on time", ".", new object[] {1})]
		[DynamicEnumerationEnum(typeof(ESensorOnTime))]
		[NoConstraints]
		public EnumerationDataObject BI_Channel1_SensorOnTime;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[0].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel2_Tag;
		
		/// <summary>
		/// Channels 2, 3, 5, 6, 8, 9, 11 and 12 have only a tag and an enabled flag here; their
		/// sensor-on time is the shared I32 field further down.
		/// </summary>
		[NoConstraints]
		[DAWritable]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "0434f093-b6c8-4767-872a-8d7f4cb1011b", "Enabled", ".", new object[] {2})]
		public BooleanDataObject BI_Channel2_Enabled;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[1].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel3_Tag;
		
		[NoConstraints]
		[DAWritable]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "daee723c-807f-42b5-ab61-cecf6a880df8", "Enabled", ".", new object[] {3})]
		public BooleanDataObject BI_Channel3_Enabled;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DOFunctionBlock[1].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel4_Tag;
		
		/// <summary>
		/// Has the same dependency and inputs as channels 7 and 10, so all three follow channel 1's
		/// enabled flag and mode.
		/// </summary>
		[NoConstraints]
		[DAWritable]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "b5cd992d-88f9-4505-81ea-9e38616128ff", "Enabled", ".", new object[] {4})]
		[Dependency(typeof(BiChannelEnabledDependency), "BI_Channel1_Enabled", "BI_Channel1_Mode")]
		public BooleanDataObject BI_Channel4_Enabled;
		
		/// <summary>
		/// Unlike BI_Channel1_Mode, this field has no writability attribute and passes an extra
		/// argument 0 to ConstantEnumerationEnum; BI_Channel4_SensorOnTime takes it as its first
		/// dependency input.
		/// </summary>
		[NoConstraints]
		[ConstantEnumerationDefault(0)]
		[ConstantEnumerationEnum(typeof(EBiMode), 0)]
		public NonExtendableEnumerationDataObject BI_Channel4_Mode;
		
		/// <summary>
		/// Writable only while BI_Channel4_Enabled is true, which is itself a dependency target of
		/// channel 1.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.SensorOnTime.Label", "59be0b0a-b357-46f6-a907-2b3e2a963a5a", "Sensor-on time", ".", new object[] {4})]
		[DAWritableIfArgumentsAndParametersEqual("BI_Channel4_Enabled", true)]
		[DynamicEnumerationEnum(typeof(ESensorOnTime))]
		[ConstantEnumerationDefault(0x03e8)]
		[Dependency(typeof(BiChannelSensorOnTimeDependency), "BI_Channel4_Mode", "BI_Channel4_Enabled", "BI_Channel1_Enabled", "BI_Channel7_Enabled", "BI_Channel10_Enabled")]
		[DAWritable]
		[NoConstraints]
		public EnumerationDataObject BI_Channel4_SensorOnTime;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[2].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel5_Tag;
		
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "e79798c4-9800-421b-9711-450911c66639", "Enabled", ".", new object[] {5})]
		[NoConstraints]
		[DAWritable]
		public BooleanDataObject BI_Channel5_Enabled;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[3].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel6_Tag;
		
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "fd576c86-a695-469f-92a3-9f9e6097086a", "Enabled", ".", new object[] {6})]
		[DAWritable]
		public BooleanDataObject BI_Channel6_Enabled;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DOFunctionBlock[2].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel7_Tag;
		
		[DAWritable]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "116ae5ed-0970-421c-97f9-c224eb24acfc", "Enabled", ".", new object[] {7})]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[Dependency(typeof(BiChannelEnabledDependency), "BI_Channel1_Enabled", "BI_Channel1_Mode")]
		public BooleanDataObject BI_Channel7_Enabled;
		
		/// <summary>
		/// Declared in the same way as BI_Channel4_Mode and read first by
		/// BI_Channel7_SensorOnTime's dependency.
		/// </summary>
		[NoConstraints]
		[ConstantEnumerationDefault(0)]
		[ConstantEnumerationEnum(typeof(EBiMode), 0)]
		public NonExtendableEnumerationDataObject BI_Channel7_Mode;
		
		[NoConstraints]
		[DAWritableIfArgumentsAndParametersEqual("BI_Channel7_Enabled", true)]
		[Dependency(typeof(BiChannelSensorOnTimeDependency), "BI_Channel7_Mode", "BI_Channel7_Enabled", "BI_Channel1_Enabled", "BI_Channel4_Enabled", "BI_Channel10_Enabled")]
		[DynamicEnumerationEnum(typeof(ESensorOnTime))]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.SensorOnTime.Label", "dbe52093-52cb-4bf1-b6be-b9fdb2447b93", "Sensor-on time", ".", new object[] {2})]
		[DAWritable]
		[ConstantEnumerationDefault(0x03e8)]
		public EnumerationDataObject BI_Channel7_SensorOnTime;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[4].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel8_Tag;
		
		[DAWritable]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "5a162b6b-421e-43cf-b8a6-2902db0ef84f", "Enabled", ".", new object[] {8})]
		public BooleanDataObject BI_Channel8_Enabled;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[5].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel9_Tag;
		
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "b9aa46ca-4445-4348-9291-b9fec55fc0f7", "Enabled", ".", new object[] {9})]
		[DAWritable]
		public BooleanDataObject BI_Channel9_Enabled;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DOFunctionBlock[3].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel10_Tag;
		
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "58a2ffc0-cf56-44de-b81a-7279d6903f46", "Enabled", ".", new object[] {10})]
		[Dependency(typeof(BiChannelEnabledDependency), "BI_Channel1_Enabled", "BI_Channel1_Mode")]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		[DAWritable]
		public BooleanDataObject BI_Channel10_Enabled;
		
		/// <summary>
		/// Declared in the same way as BI_Channel4_Mode and read first by
		/// BI_Channel10_SensorOnTime's dependency.
		/// </summary>
		[NoConstraints]
		[ConstantEnumerationDefault(0)]
		[ConstantEnumerationEnum(typeof(EBiMode), 0)]
		public NonExtendableEnumerationDataObject BI_Channel10_Mode;
		
		[ConstantEnumerationDefault(0x03e8)]
		[DAWritableIfArgumentsAndParametersEqual("BI_Channel10_Enabled", true)]
		[NoConstraints]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.SensorOnTime.Label", "a980fd49-eeb2-4cb9-b9bd-c8fe3c6e6648", "Sensor-on time", ".", new object[] {3})]
		[Dependency(typeof(BiChannelSensorOnTimeDependency), "BI_Channel10_Mode", "BI_Channel10_Enabled", "BI_Channel1_Enabled", "BI_Channel4_Enabled", "BI_Channel7_Enabled")]
		[DynamicEnumerationEnum(typeof(ESensorOnTime))]
		[DAWritable]
		public EnumerationDataObject BI_Channel10_SensorOnTime;
		
		[NoConstraints]
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[6].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		public LocalizedStringDataObject BI_Channel11_Tag;
		
		[DAWritable]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "ec5351e1-d483-4b2e-b3bb-11309a78e572", "Enabled", ".", new object[] {11})]
		[NoConstraints]
		[ConstantBooleanDefault(true)]
		public BooleanDataObject BI_Channel11_Enabled;
		
		[NoRevert]
		[Dependency(typeof(TaggedChannelNameDependency), "^.DIFunctionBlock[7].StdBlockParameters.TAG_DESC", "CALTEVIA_MODE")]
		[NoConstraints]
		public LocalizedStringDataObject BI_Channel12_Tag;
		
		[NoConstraints]
		[DAWritable]
		[ConstantBooleanDefault(true)]
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BinaryInputs.Enabled.Label", "d946bec6-bada-44a1-ad39-62bda4688f67", "Enabled", ".", new object[] {12})]
		public BooleanDataObject BI_Channel12_Enabled;
		
		/// <summary>
		/// The channel numbers {1, 4, 7, 10} line up by position with the name array, which lists
		/// one enabled field and one sensor-on time per channel. For example, channel 7 is entry 2,
		/// so its names sit at positions 4 and 5. Adding a channel means extending both arrays in
		/// step.
		/// </summary>
		[ParameterDependency(typeof(BiChannelMeasurementCycleDependency), new object[] {1, 4, 7, 10}, new string[] {"BI_Channel1_Enabled", "BI_Channel1_SensorOnTime", "BI_Channel4_Enabled", "BI_Channel4_SensorOnTime", "BI_Channel7_Enabled", "BI_Channel7_SensorOnTime", "BI_Channel10_Enabled", "BI_Channel10_SensorOnTime"})]
		[ConstantStringDefault("")]
		[NoConstraints]
		public StringDataObject BI_Channel_1_4_7_10_MeasurementCycle;
		
		/// <summary>
		/// Uses the same eight source fields, in the same order, as the ParameterDependency on
		/// BI_Channel_1_4_7_10_MeasurementCycle.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BI_Channel_1_4_7_10_MeasurementCycleTime.Label", "4636aa62-6cd7-498e-9b19-6f9a54ddf26e", "Measurement cycle time", ".")]
		[Dependency(typeof(BiChannelMeasurementCycleTimeDependency), "BI_Channel1_Enabled", "BI_Channel1_SensorOnTime", "BI_Channel4_Enabled", "BI_Channel4_SensorOnTime", "BI_Channel7_Enabled", "BI_Channel7_SensorOnTime", "BI_Channel10_Enabled", "BI_Channel10_SensorOnTime")]
		[NoConstraints]
		public LocalizedStringDataObject BI_Channel_1_4_7_10_MeasurementCycleTime;
		
		/// <summary>
		/// The pairing works as in the 1/4/7/10 group, but every second name is the shared
		/// BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime. All eight channels therefore pair their
		/// enabled flag with one common value.
		/// </summary>
		[NoConstraints]
		[ConstantStringDefault("")]
		[ParameterDependency(typeof(BiChannelMeasurementCycleDependency), new object[] {2, 3, 5, 6, 8, 9, 11, 12}, new string[] {"BI_Channel2_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel3_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel5_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel6_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel8_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel9_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel11_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel12_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime"})]
		public StringDataObject BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycle;
		
		/// <summary>
		/// Uses BiChannelMeasurementCycleTime2Dependency instead of the type used for the 1/4/7/10
		/// group, with the same sixteen inputs as the string field above.
		/// </summary>
		[ConstantLabel("Caltevia.DeviceModel.Strings", "BasicDeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycleTime.Label", "8555945e-368e-4e0c-b0a9-28b70beecc09", "Measurement cycle time", ".")]
		[NoConstraints]
		[Dependency(typeof(BiChannelMeasurementCycleTime2Dependency), "BI_Channel2_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel3_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel5_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel6_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel8_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel9_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel11_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime", "BI_Channel12_Enabled", "BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime")]
		public LocalizedStringDataObject BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycleTime;
		
		/// <summary>
		/// Has a default of 10 but no label and no DAWritable attribute, unlike the per-channel
		/// sensor-on times. Its value feeds both measurement-cycle fields of the second group.
		/// </summary>
		[ConstantI32Default(10)]
		[NoConstraints]
		public I32DataObject BI_Channel_2_3_5_6_8_9_11_12_SensorOnTime;
		
		/// <summary>
		/// Uses the nested subclass, so its Progress child gets the marquee flag and the 50 default
		/// applied at the end of this class.
		/// </summary>
		public ProgessStatusCommandContainer_ InitializeValuesProgressContainer;
		
		public ProgessStatusCommandContainer_ WriteValuesProgressContainer;
		
		/// <summary>
		/// A writable command object; no attributes in this class tie it to the progress containers
		/// or to the reset helpers.
		/// </summary>
		[DAWritable]
		[NoConstraints]
		public CommandDataObject WriteValues;
		

		/// <summary>
		/// Stays null until Initialize runs; after a successful Initialize, the contract check
		/// guarantees it is set.
		/// </summary>
		protected IDatasetSessionManager _datasetSessionManager = null;

		public override void Initialize(IDictionary initData)
		{
			// The base initialization runs before the lookup, so the framework setup of the
			// container is done before this subclass reads its own entry.
			base.Initialize (initData);
			// Because of the as cast, a value under "SessionManager" that does not implement
			// IDatasetSessionManager is stored as null, and the next line's contract check then
			// rejects it.
			this._datasetSessionManager = initData["SessionManager"] as IDatasetSessionManager;	
			DbC.RequireMemberNotNull(this, _datasetSessionManager);
		}

		/// <summary>
		/// Only the channel enablings, the per-channel sensor-on times and channel 1 mode are
		/// reset; tags, CALTEVIA_MODE, IDENT_NUMBER_SELECTOR and the shared sensor-on time keep their
		/// values.
		/// </summary>
		protected void ResetValuesToDefaults()
		{
			// BI_Channel2 ... 
			BI_Channel2_Enabled.InitialVariantValue = BI_Channel2_Enabled.DefaultValue;
			// Writing InitialVariantValue sets the starting value of each field; this block covers
			// the eight channels outside the 1/4/7/10 group.
			BI_Channel3_Enabled.InitialVariantValue = BI_Channel3_Enabled.DefaultValue;
			BI_Channel5_Enabled.InitialVariantValue = BI_Channel5_Enabled.DefaultValue;
			BI_Channel6_Enabled.InitialVariantValue = BI_Channel6_Enabled.DefaultValue;
			BI_Channel8_Enabled.InitialVariantValue = BI_Channel8_Enabled.DefaultValue;
			BI_Channel9_Enabled.InitialVariantValue = BI_Channel9_Enabled.DefaultValue;
			BI_Channel11_Enabled.InitialVariantValue = BI_Channel11_Enabled.DefaultValue;
			BI_Channel12_Enabled.InitialVariantValue = BI_Channel12_Enabled.DefaultValue;
			// SensorOnTimes
			BI_Channel1_SensorOnTime.InitialVariantValue = BI_Channel1_SensorOnTime.DefaultValue;
			// Only the four per-channel sensor-on times are reset; the shared I32 sensor-on time
			// keeps its value.
			BI_Channel4_SensorOnTime.InitialVariantValue = BI_Channel4_SensorOnTime.DefaultValue;
			BI_Channel7_SensorOnTime.InitialVariantValue = BI_Channel7_SensorOnTime.DefaultValue;
			BI_Channel10_SensorOnTime.InitialVariantValue = BI_Channel10_SensorOnTime.DefaultValue;
			// Channel 1,4,7,10 enablings
			BI_Channel1_Enabled.InitialVariantValue = BI_Channel1_Enabled.DefaultValue;
			// Channels 4, 7 and 10 are set to their default here even though their enabled flags
			// are dependency targets; the rule pass below may recompute them from channel 1.
			BI_Channel4_Enabled.InitialVariantValue = BI_Channel4_Enabled.DefaultValue;
			BI_Channel7_Enabled.InitialVariantValue = BI_Channel7_Enabled.DefaultValue;
			BI_Channel10_Enabled.InitialVariantValue = BI_Channel10_Enabled.DefaultValue;
			// Channel 1 mode
			BI_Channel1_Mode.InitialVariantValue = BI_Channel1_Mode.DefaultValue;
			// Runs the rules once, after every initial value above has been set, so dependent
			// fields such as the hint, the sensor-on times and the measurement-cycle strings are
			// computed from the complete reset state.
			Treenode.InitialCalculateRules();
		}

		/// <summary>
		/// Covers the same seventeen fields as ResetValuesToDefaults, in the same order: eight
		/// enabled flags, four sensor-on times, four enabled flags and channel 1's mode. It changes
		/// no values and runs no rules, and fields outside that set keep their flags.
		/// </summary>
		protected void ResetSessionModified()
		{
			// BI_Channel2 ... 
			BI_Channel2_Enabled.IsSessionModified = false;
			BI_Channel3_Enabled.IsSessionModified = false;
			BI_Channel5_Enabled.IsSessionModified = false;
			BI_Channel6_Enabled.IsSessionModified = false;
			BI_Channel8_Enabled.IsSessionModified = false;
			BI_Channel9_Enabled.IsSessionModified = false;
			BI_Channel11_Enabled.IsSessionModified = false;
			BI_Channel12_Enabled.IsSessionModified = false;
			// SensorOnTimes
			BI_Channel1_SensorOnTime.IsSessionModified = false;
			BI_Channel4_SensorOnTime.IsSessionModified = false;
			BI_Channel7_SensorOnTime.IsSessionModified = false;
			BI_Channel10_SensorOnTime.IsSessionModified = false;
			// Channel 1,4,7,10 enablings
			BI_Channel1_Enabled.IsSessionModified = false;
			BI_Channel4_Enabled.IsSessionModified = false;
			BI_Channel7_Enabled.IsSessionModified = false;
			BI_Channel10_Enabled.IsSessionModified = false;
			// Channel 1 mode
			BI_Channel1_Mode.IsSessionModified = false;
		}
		
		#region DataObject Class Implementation

		#region ProgessStatusCommandContainer_ Class Implementation
		/// <summary>
		/// The two ApplyTo attributes set the marquee flag to true and a U32 default of 50u on the
		/// inherited child named "Progress". The subclass adds no members, so it exists only to
		/// carry these attributes for the two progress fields above.
		/// </summary>
		[ApplyTo("Progress", typeof(DynamicProgressIsMarqueeAttribute), true)]
		[ApplyTo("Progress", typeof(DynamicU32DefaultAttribute), 50u)]
		public class ProgessStatusCommandContainer_ : PrireLin.Frameworks.DataObjects.DefaultTrees.ProgessStatusCommandContainer
		{
		}
		#endregion


		#endregion
	}
	#endregion
}
