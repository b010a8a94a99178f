/*
 * Models the online parameter set of a function block as data-object fields, each bound by
 * attributes to a device parameter, a session-only value or a dependency. Nested record types use
 * ApplyTo entries to make each part (Value, Quality, Limits, Status, Enabled and so on)
 * applicable, DA-writable, labelled or helped only under given block modes, CALTEVIA_MODE and
 * channel SENSOR_BI_MODE values. ApplicableAttribute.Create clears IsApplicable on its part,
 * builds an ApplicableDependency and copies three settings into it; that dependency then
 * recomputes IsApplicable from four listened-to arguments. On parts that also carry
 * DynamicIfNotApplicable, a flags change makes DynamicIfNotApplicableDependency copy IsApplicable
 * into the freeze and DA-write flags. OutDTooltipDependency separately swaps the help text of
 * OUT_D.Value whenever the value of CALTEVIA_MODE changes.
 */
namespace Caltevia.DeviceModel.DataObjects
{
    using global::BrinoLin.BasicDataTypes;
    using global::PrireLin.Frameworks.DataObjects;
    using global::PrireLin.Frameworks.DataObjects.Framework;
    using global::PrireLin.Frameworks.DataObjects.RulesAndDependencies;
    using global::PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
    using global::PrireLin.Services.Implementation.Application.Communication;
    using DeviceModelCommunicationService = global::PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
    using System;

    /// <summary>
    /// Adds fields to the offline block: device parameters, some of them marked writable, and
    /// session-only fields such as CombinedStRev and OutInverted. Every field starts as null and no
    /// code in this class assigns any of them. The nested types below set the per-part rules for
    /// these fields, and the private dependency classes at the end carry out those rules at run
    /// time.
    /// </summary>
    public class DOFunctionBlockOnline : DOFunctionBlockOffline
    {
        /// <label path="CombinedStRev/Label" token="Static revision">
        /// Static revision
        /// </label>
        /// <description path="CombinedStRev/Description">
        /// </description>
        /// <help path="CombinedStRev/Help" token="Shows the static revision of the transducer block as well as function block of this channel.">
        /// Shows the static revision of the transducer block as well as function block of this channel.
        /// </help>
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.CombinedStRev.Label", "b330c877-97a2-4240-ba42-c1fcf8cadcdf", "Static revision", ".")]
        [NoRevert]
        [Dependency(typeof(CombinedStRevDependency), "StdBlockParameters.ST_REV")]
        [VirtualDeviceParameter]
        [NoConstraints]
        [SessionOnlyDataObject]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DIFunctionBlock.CombinedStRev.Help", "5458fb86-1fc0-4076-b874-10f71b39718f", "Shows the static revision of the transducer block as well as function block of this channel.", ".")]
        public LocalizedStringDataObject CombinedStRev = null;

        /// <label path="StdBlockParameters/OUT/Label" token="Out">
        /// Out
        /// </label>
        /// <description path="StdBlockParameters/OUT/Description">
        /// </description>
        [DeviceParameterWritable]
        [ProcessClassAttributes]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_D.Label", "b78dc435-a976-4444-9520-1f4cae601d6c", "Out", ".")]
        public DS_102_OUT_D OUT_D = null;

        /// <label path="StdBlockParameters/SP/Label" token="Setpoint">
        /// Setpoint
        /// </label>
        /// <description path="StdBlockParameters/SP/Description">
        /// </description>
        [DeviceParameterWritable]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.SP_D.Label", "8598497a-b158-4438-b2bd-e2b5ca868d9b", "Setpoint", ".")]
        public DS_102_St_DataRecord SP_D = null;

        /// <label path="StdBlockParameters/RCAS_IN/Label" token="Remote Cascade In">
        /// Remote Cascade In
        /// </label>
        /// <description path="StdBlockParameters/RCAS_IN/Description">
        /// </description>
        [DeviceParameterWritable]
        [ProcessClassAttributes]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.RCAS_IN_D.Label", "7384958b-7b10-49b0-9b74-d22c0426ce22", "Remote Cascade In", ".")]
        public DS_102_RCAS_IN_D RCAS_IN_D = null;

        /// <label path="StdBlockParameters/RCAS_OUT/Label" token="Remote Cascade Out">
        /// Remote Cascade Out
        /// </label>
        /// <description path="StdBlockParameters/RCAS_OUT/Description">
        /// </description>
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.RCAS_OUT_D.Label", "82fa6201-3560-4ee9-968f-e45fcb524b58", "Remote Cascade Out", ".")]
        [DeviceParameter]
        [ProcessClassAttributes]
        public DS_102_RCAS_OUT_D RCAS_OUT_D = null;

        /// <summary>
        /// READBACK_D carries no label, help or writable marker at field level. Its part labels and
        /// its two sensor label strings come entirely from the nested DS_102FB_READBACK_D type.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameter]
        public DS_102FB_READBACK_D READBACK_D = null;

        /// <label path="DI_FB_ADDITIONAL/CHECK_BACK/Label" token="Checkback">
        /// Checkback
        /// </label>
        /// <description path="DI_FB_ADDITIONAL/CHECK_BACK/Description">
        /// </description>
        /// <help path="DI_FB_ADDITIONAL/CHECK_BACK/Help" token="Detailed information of the device, bitwise coded. More than one message is possible at once.">
        /// Detailed information of the device, bitwise coded. More than one message is possible at once.
        /// </help>
        [DynamicLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.CHECK_BACK.Label", "741b6a88-b1ba-46d4-82eb-73c87f986ea2", "Checkback", "Label of DO Function Block 'CHECK_BACK' field")]
        [NoConstraints]
        [Dependency(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.EnumListTransformationMaskToVisibleDependency), EConstraintDependencyUsage.Both, "CHECK_BACK_MASK")]
        [DeviceParameter]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToU32), 3)]
        [DynamicHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.CHECK_BACK.Help", "203fe35e-f2eb-4271-9c54-1fc6cdf46b21", "Detailed information of the device, bitwise coded. More than one message is possible at once.", "Help for DO Function Block 'CHECK_BACK' field")]
        [DynamicBitEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EDofbCheckBack), typeof(EDofbCheckBackOverride), 0u)]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject CHECK_BACK = null;

        /// <label path="DI_FB_ADDITIONAL/CHECK_BACK_MASK/Label" token="CHECK_BACK_MASK">
        /// CHECK_BACK_MASK
        /// </label>
        /// <description path="DI_FB_ADDITIONAL/CHECK_BACK_MASK/Description">
        /// </description>
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnceAfterWrite)]
        [DeviceParameter]
        [DynamicBitEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EDofbCheckBack))]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToU32), 3)]
        [ConstantLabel("CHECK_BACK_MASK")]
        [NoConstraints]
        public PrireLin.Frameworks.DataObjects.BitEnumerationDataObject CHECK_BACK_MASK = null;

        /// <summary>
        /// SIMULATE_D gets its applicability and DA-write rules per part from DS_51_SIMULATE_D. Its
        /// RefreshType OnceAfterWrite context entry is the same one given to CHECK_BACK_MASK,
        /// SIMULATE_FB and SIMULATE_F.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnceAfterWrite)]
        public DS_51_SIMULATE_D SIMULATE_D = null;

        /// <summary>
        /// DeviceParameterWritable is given the string SIMULATE_D here, unlike the bare form used
        /// on the other writable fields. That string matches the name of the field above, so
        /// renaming either one needs care.
        /// </summary>
        [ProcessClassAttributes]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnceAfterWrite)]
        [DeviceParameterWritable("SIMULATE_D")]
        public DS_51FB_SIMULATE_FB SIMULATE_FB = null;

        /// <label path="StdFunctionBlockParameters/OutInverted/Label" token="Inverted">
        /// Inverted
        /// </label>
        /// <description path="StdFunctionBlockParameters/OutInverted/Description">
        /// </description>
        /// <help path="StdFunctionBlockParameters/OutInverted/Help" token="Indicates whether the Setpoint is logically inverted before writing to Out in mode AUTO or RCAS.">
        /// Indicates whether the Setpoint is logically inverted before writing to Out in mode AUTO or RCAS.
        /// </help>
        [SessionManagementBaseTarget("INVERT")]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.OutInverted.Label", "840c9dc8-ed8b-4a45-90fd-bbe9cc83c33b", "Inverted", ".")]
        [SessionOnlyDataObject]
        [NoConstraints]
        [DeviceParameter]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.OutInverted.Help", "2fb65e13-2d06-4bc2-a710-5d036041a40a", "Indicates whether the Setpoint is logically inverted before writing to Out in mode AUTO or RCAS.", ".")]
        [ApplicableIfArgumentsAndParametersAnyEqual(EConstraintDependencyUsage.Both, "^.PhysicalBlock.CALTEVIA_MODE", "^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 0, 0)]
        public PrireLin.Frameworks.DataObjects.BooleanDataObject OutInverted = null;

        /// <summary>
        /// OUT carries the frequency variant of the block output. DS_101_OUT limits its Value to
        /// CALTEVIA_MODE 1 with SENSOR_BI_MODE 1, while OUT_D and OUT_C declare the rules for the
        /// other modes.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public DS_101_OUT OUT = null;

        /// <summary>
        /// SIMULATE_F is the frequency counterpart of SIMULATE_D. Its parts apply only with
        /// CALTEVIA_MODE 1 and SENSOR_BI_MODE 1, the same condition that OUT uses for its Value.
        /// </summary>
        [DeviceParameterWritable]
        [ProcessClassAttributes]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OnceAfterWrite)]
        public DS_50_SIMULATE_F SIMULATE_F = null;

        /// <summary>
        /// OUT_C uses the U32-with-status record type. It has no RefreshType context entry, just
        /// like OUT and OUT_D.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameterWritable]
        public DS_U32Status_OUT_C OUT_C = null;

        /// <summary>
        /// The getter takes no state into account, so every reader of IsOnline on an instance of
        /// this class gets true. A further subclass would have to override it again to change that.
        /// </summary>
        protected override bool IsOnline
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// OUT_D Quality and Limits apply only with manual mode required, in CALTEVIA_MODE 0 or in BI
        /// Binary. For example, with CALTEVIA_MODE 0 and actual 16 / target 16 they apply, and in
        /// automatic mode they do not. Status uses the short overload and ignores the block mode.
        /// Value is applicable when either CALTEVIA_MODE or SENSOR_BI_MODE equals 0.
        /// </summary>
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Quality", typeof(DynamicIfNotApplicableAttribute), new object[] { EConstraintDependencyUsage.Both })]
        [ApplyTo("Value", typeof(DynamicIfArgumentsAndParametersAnyUnequalAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", 16, 16 })]
        [ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
        [ApplyTo("Quality", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, true, true, EBiMode.Binary })]
        [ApplyTo("Value", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_D.Value.Label", "0f4d7513-77c5-4bd2-9b97-f359d55796ea", "Out", "Label of DO Function Block 'OUT_D' field" })]
        [ApplyTo("Value", typeof(DynamicHelpAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_D.Value.Help", "0fe454d4-6a4c-48ed-81fb-7e8b1b5fa1b2", "This parameter is the process variable of the discrete output block in AUTO and RCAS mode and is the value specified by the operator/engineer in MAN and LO. In case of BAD status the valve goes to the position specified in ACTUATOR_ACTION.", "Help for DO Function Block 'OUT_D' field" })]
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Value", typeof(DependencyAttribute), new object[] { typeof(OutDTooltipDependency), EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE" })]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersAnyEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 0, 0 })]
        [ApplyTo("Limits", typeof(DynamicIfNotApplicableAttribute), new object[] { EConstraintDependencyUsage.Both })]
        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_D.Limits.Label", "e7238ee5-2c87-49a0-927d-7a05f422fd5e", "Limits", "." })]
        [ApplyTo("Status", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, true, EBiMode.Binary })]
        [ApplyTo("Limits", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, true, true, EBiMode.Binary })]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_D.Quality.Label", "4508c804-c491-4e08-8a43-6ec74e5bc5a8", "Status", "." })]
        public class DS_102_OUT_D : DS_102_St_DataRecord
        {
            // This field uses false as the first flag, the reverse of Quality and Limits, so it
            // applies only when the manual block-mode check fails, with CALTEVIA_MODE 0 or BI
            // Binary. For example, with actual 8 and target 8 the check gives false, which equals
            // the required false, so under CALTEVIA_MODE 0 this string applies while Quality and
            // Limits do not. StatusBuilderDependency computes its text from the Quality and Limits
            // parts.
            [NoConstraints]
            [Applicable(EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", false, true, true, EBiMode.Binary)]
            [Dependency(typeof(StatusBuilderDependency), "Quality", "Limits")]
            [SessionOnlyDataObject]
            public LocalizedStringDataObject StatusAutoModeOnly = null;
        }

        /// <summary>
        /// Value and Status are tied only to MODE_BLK.Actual compared against 2. No target-mode,
        /// CALTEVIA_MODE or SENSOR_BI_MODE condition is declared, and Quality and Limits keep
        /// whatever rules DS_102_St_DataRecord gives them.
        /// </summary>
        [ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", 2 })]
        [ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", 2 })]
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        public class DS_102_RCAS_IN_D : DS_102_St_DataRecord
        {
        }

        /// <summary>
        /// Declares the same four rules as DS_102_RCAS_IN_D, word for word, so any change to the
        /// mode condition for one should be weighed for the other.
        /// </summary>
        [ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", 2 })]
        [ApplyTo("Status", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", 2 })]
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        public class DS_102_RCAS_OUT_D : DS_102_St_DataRecord
        {
        }

        /// <summary>
        /// Only labels are set here. The Sensor1 and Sensor2 parts share the texts Lead breakage,
        /// Lead short circuit and State, so the session-only Sensor1Label and Sensor2Label strings,
        /// which default to Sensor A and Sensor B, are the only fields that name which sensor a
        /// group belongs to.
        /// </summary>
        [ApplyTo("Sensor2ShortCircuit", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor2ShortCircuit.Label", "7eb68c45-6e0b-4b29-a6e4-a000c87ebcb3", "Lead short circuit", "." })]
        [ApplyTo("Sensor1LeadBreak", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor1LeadBreak.Label", "4e1acfda-b0d9-4cfa-89ca-ad5fc656bf46", "Lead breakage", "." })]
        [ApplyTo("Sensor2LeadBreak", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor2LeadBreak.Label", "db4600da-c999-432f-b730-5de9f4ceec28", "Lead breakage", "." })]
        [ApplyTo("Sensor1State", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor1State.Label", "bd50484f-fd78-4459-aaa7-532b89aac9d3", "State", "." })]
        [ApplyTo("Sensor1ShortCircuit", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor1ShortCircuit.Label", "37cba2c0-53c7-4290-813a-abf7eabde67e", "Lead short circuit", "." })]
        [ApplyTo("Status", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Status.Label", "7fda0396-77fa-42b7-adb9-0c7400d38cf3", "Status", "." })]
        [ApplyTo("Sensor2State", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor2State.Label", "d0ff6ea4-a6d6-4977-8649-69c95883451d", "State", "." })]
        public class DS_102FB_READBACK_D : DS_102_Feedback_St_DataRecord
        {
            /// <label path="DI_FB_ADDITIONAL/READBACK_D/Sensor1/Label" token="Sensor A">
            /// Sensor A
            /// </label>
            /// <description path="DI_FB_ADDITIONAL/READBACK_D/Sensor1/Description">
            /// </description>
            [SessionOnlyDataObject]
            [ConstantLocalizedStringDefault("Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor1.Label", "d75912de-de39-4f32-a66d-4ef1ad698af0", "Sensor A", ".")]
            [NoConstraints]
            public LocalizedStringDataObject Sensor1Label = null;

            /// <label path="DI_FB_ADDITIONAL/READBACK_D/Sensor2/Label" token="Sensor B">
            /// Sensor B
            /// </label>
            /// <description path="DI_FB_ADDITIONAL/READBACK_D/Sensor2/Description">
            /// </description>
            [ConstantLocalizedStringDefault("Caltevia.DeviceModel.Strings", "DOFunctionBlock.READBACK_D.Sensor2.Label", "3aa55a80-d042-4f45-9597-4865a3d4d1c0", "Sensor B", ".")]
            [NoConstraints]
            [SessionOnlyDataObject]
            public LocalizedStringDataObject Sensor2Label = null;
        }

        /// <summary>
        /// State simulation parts apply when CALTEVIA_MODE equals 1 and SENSOR_BI_MODE equals 0, and are
        /// DA-writable only with Enabled true and both actual and target modes equal to 8. Enabled
        /// itself needs only the mode pair equal to 8.
        /// </summary>
        [ApplyTo("Value", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Quality", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 0 })]
        [ApplyTo("Quality", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Limits", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 0 })]
        [ApplyTo("Enabled", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 0 })]
        [ApplyTo("Enabled", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", 8, 8 })]
        [ApplyTo("Enabled", typeof(DependencyAttribute), new object[] { typeof(SimulationEnabledDependency), EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE" })]
        [ApplyTo("Value", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_D.Value.Label", "e39d1e25-8733-4dc3-9c92-dce052eabd55", "Value", "." })]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_D.Limits.Label", "f8a53ba4-f353-45d0-b929-ee45f67b1966", "Limits", "." })]
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Limits", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 0 })]
        [ApplyTo("Enabled", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_D.Quality.Label", "96269f69-1690-42dc-be54-3e657681f205", "Status", "." })]
        public class DS_51_SIMULATE_D : DS_51_DataRecord
        {
            /// <label path="DI_FB_ADDITIONAL/SIMULATE_D/Activated/Label" token="Simulation active">
            /// Simulation active
            /// </label>
            /// <description path="DI_FB_ADDITIONAL/SIMULATE_D/Activated/Description">
            /// </description>
            [NoConstraints]
            [ApplicablePropagationInhibited]
            [ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 0)]
            [Dependency(typeof(SimulationActiveDependency), EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual")]
            [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_D.Activated.Label", "6bef4961-23b2-4452-924e-5b0ddfdc1cbb", "Simulation active", ".")]
            public BooleanDataObject IsActive = null;
        }

        /// <summary>
        /// Every feedback simulation part, including Position, is DA-writable only with Enabled
        /// true and actual and target modes both equal to 8. Unlike SIMULATE_D, no CALTEVIA_MODE or
        /// SENSOR_BI_MODE applicability is declared here.
        /// </summary>
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Quality.Label", "fec895ed-cef0-46d4-9c0f-19c758959a8f", "Status", "." })]
        [ApplyTo("Sensor1ShortCircuit", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor1ShortCircuit.Label", "a9f6e911-d471-467e-b1f7-c1fd1fc223ea", "Lead short circuit", "." })]
        [ApplyTo("Sensor1LeadBreak", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor1LeadBreak.Label", "6ed52431-d26a-4dd3-b749-861a446b6a99", "Lead breakage", "." })]
        [ApplyTo("Sensor1LeadBreak", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Sensor2State", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor2State.Label", "d1f85285-b4b5-4d24-be5f-e4c223cf6cea", "State", "." })]
        [ApplyTo("Sensor2State", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Quality", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Enabled", typeof(DependencyAttribute), new object[] { typeof(SimulationEnabledDependency), EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE" })]
        [ApplyTo("Sensor2LeadBreak", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor2LeadBreak.Label", "0ec0d48f-fd88-458c-a6d0-377f811b3c71", "Lead breakage", "." })]
        [ApplyTo("Sensor2LeadBreak", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Sensor1ShortCircuit", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Sensor2ShortCircuit", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Limits.Label", "a7d8eae5-6ce4-468a-bed7-273d337ebe85", "Limits", "." })]
        [ApplyTo("Limits", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Enabled", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", 8, 8 })]
        [ApplyTo("Position", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Sensor2ShortCircuit", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor2ShortCircuit.Label", "68e81c37-81bb-4974-a1f7-4753c23eb9cf", "Lead short circuit", "." })]
        [ApplyTo("Sensor1State", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor1State.Label", "100a43ab-d91d-4842-8473-248cb7057566", "State", "." })]
        [ApplyTo("Sensor1State", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        public class DS_51FB_SIMULATE_FB : DS_51_Feedback_DataRecord
        {
            /// <label path="DI_FB_ADDITIONAL/SIMULATE_FB/Sensor1/Label" token="Sensor A">
            /// Sensor A
            /// </label>
            /// <description path="DI_FB_ADDITIONAL/SIMULATE_FB/Sensor1/Description">
            /// </description>
            [ConstantLocalizedStringDefault("Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor1.Label", "8ca34a25-6a14-4015-bcbd-eb44a5bcfb3f", "Sensor A", ".")]
            [SessionOnlyDataObject]
            [NoConstraints]
            public LocalizedStringDataObject Sensor1Label = null;

            /// <label path="DI_FB_ADDITIONAL/SIMULATE_FB/Sensor2/Label" token="Sensor B">
            /// Sensor B
            /// </label>
            /// <description path="DI_FB_ADDITIONAL/SIMULATE_FB/Sensor2/Description">
            /// </description>
            [ConstantLocalizedStringDefault("Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_FB.Sensor2.Label", "be8aac04-684d-4350-83d8-33f0f378dc3f", "Sensor B", ".")]
            [SessionOnlyDataObject]
            [NoConstraints]
            public LocalizedStringDataObject Sensor2Label = null;

            /// <label path="DI_FB_ADDITIONAL/SIMULATE_FB/Activated/Label" token="Simulation active">
            /// Simulation active
            /// </label>
            /// <description path="DI_FB_ADDITIONAL/SIMULATE_FB/Activated/Description">
            /// </description>
            [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.SIMULATE_FB.Activated.Label", "4343567f-5ea7-4460-bca6-01ab766e14ca", "Simulation active", ".")]
            [NoConstraints]
            [Dependency(typeof(SimulationActiveDependency), EConstraintDependencyUsage.Both, "Enabled")]
            public BooleanDataObject IsActive = null;
        }

        /// <summary>
        /// Value applies only with CALTEVIA_MODE 1 and SENSOR_BI_MODE 1, has a float minimum of 0,
        /// and is dynamic unless actual and target modes both equal 16. Quality and Limits use the
        /// long ApplicableAttribute form with VC support off and manual mode required, so they
        /// apply only in BI Frequency with the manual check passing. Status uses the short form and
        /// ignores block mode. Example: in BI Frequency with actual 8 and target 8, Status applies
        /// but Quality and Limits do not.
        /// </summary>
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
        [ApplyTo("Status", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", false, true, EBiMode.Frequency })]
        [ApplyTo("Value", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT.Value.Label", "96306ee8-1c19-4539-ae14-3593892f85ca", "Out", "Label of CALTEVIA DO Function Block 'OUT' field" })]
        [ApplyTo("Value", typeof(DynamicHelpAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT.Value.Help", "5015ef94-aab3-4d13-a821-e28071a0d573", "OUT is the output of the Function Block. The value is specified by the operator in MODE Man.", "Help for CALTEVIA DO Function Block 'OUT' field" })]
        [ApplyTo("Quality", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, false, true, EBiMode.Frequency })]
        [ApplyTo("Limits", typeof(DynamicIfNotApplicableAttribute), new object[] { EConstraintDependencyUsage.Both })]
        [ApplyTo("Value", typeof(DynamicIfArgumentsAndParametersAnyUnequalAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", 16, 16 })]
        [ApplyTo("Value", typeof(ConstantFloatMinAttribute), new object[] { 0f })]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT.Quality.Label", "265d7c3c-88b8-4387-9555-cbb4c1741514", "Status", "." })]
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1 })]
        [ApplyTo("Quality", typeof(DynamicIfNotApplicableAttribute), new object[] { EConstraintDependencyUsage.Both })]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT.Limits.Label", "aab1696b-90bd-44c1-866a-59438544d8f9", "Limits", "." })]
        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Limits", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, false, true, EBiMode.Frequency })]
        public class DS_101_OUT : DS_101_St_DataRecord
        {
            // Applies in the case opposite to Quality and Limits. In BI Frequency with actual 8
            // and target 8, the manual check gives false, which equals the required false, so this
            // applies. With VC support off, CALTEVIA_MODE 0 never makes it applicable, whatever
            // the block modes are. The text itself is built by StatusBuilderDependency from
            // Quality and Limits.
            [Applicable(EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", false, false, true, EBiMode.Frequency)]
            [SessionOnlyDataObject]
            [Dependency(typeof(StatusBuilderDependency), "Quality", "Limits")]
            [NoConstraints]
            public LocalizedStringDataObject StatusAutoModeOnly = null;
        }

        /// <summary>
        /// Frequency simulation parts apply when CALTEVIA_MODE equals 1 and SENSOR_BI_MODE equals 1.
        /// Value, Limits and Quality are DA-writable only with Enabled true and both modes equal to
        /// 8. Value has a lower limit of 0.
        /// </summary>
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_F.Limits.Label", "6ac27e50-9020-413c-9b47-72ad01d1f23f", "Limits", "." })]
        [ApplyTo("Value", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Limits", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1 })]
        [ApplyTo("Value", typeof(ConstantFloatMinAttribute), new object[] { 0f })]
        [ApplyTo("Limits", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        [ApplyTo("Enabled", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", 8, 8 })]
        [ApplyTo("Enabled", typeof(DependencyAttribute), new object[] { typeof(SimulationEnabledDependency), EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE" })]
        [ApplyTo("Value", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_F.Value.Label", "9667832c-f8ae-457f-b3be-6ab1671bc828", "Value", "." })]
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Enabled", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Enabled", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1 })]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_F.Quality.Label", "06fa9508-e299-434e-a1a7-3385a7f49e90", "Status", "." })]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1 })]
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Quality", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1 })]
        [ApplyTo("Quality", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", true, 8, 8 })]
        public class DS_50_SIMULATE_F : DS_50_DataRecord
        {
            /// <label path="DI_FB_ADDITIONAL/SIMULATE_F/Activated/Label" token="Simulation active">
            /// Simulation active
            /// </label>
            [ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1)]
            [ApplicablePropagationInhibited]
            [NoConstraints]
            [Dependency(typeof(SimulationActiveDependency), EConstraintDependencyUsage.Both, "Enabled", "^.StdBlockParameters.MODE_BLK.Actual")]
            [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.SIMULATE_F.Activated.Label", "61910617-29d4-400e-8235-d052186592da", "Simulation active", ".")]
            public BooleanDataObject IsActive = null;
        }

        /// <summary>
        /// OUT_C follows the same scheme as OUT, but for BI Counter mode. Value applies when
        /// CALTEVIA_MODE equals 1 and SENSOR_BI_MODE equals 2.
        /// </summary>
        [ApplyTo("Limits", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, false, true, EBiMode.Counter })]
        [ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
        [ApplyTo("Status", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", false, true, EBiMode.Counter })]
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_C.Quality.Label", "e6898c20-2d88-4227-ab90-f819c17df796", "Status", "." })]
        [ApplyTo("Value", typeof(DynamicIfArgumentsAndParametersAnyUnequalAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", 16, 16 })]
        [ApplyTo("Quality", typeof(DynamicIfNotApplicableAttribute), new object[] { EConstraintDependencyUsage.Both })]
        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Value", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_C.Value.Label", "11266313-833a-4d51-bb9f-6da4f5d5a18c", "Out", "Label of CALTEVIA DO Function Block 'OUT_C' field" })]
        [ApplyTo("Value", typeof(DynamicHelpAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_C.Value.Help", "04252666-6f87-48cc-94e5-c8881762cdec", "OUT is the output of the Function Block. The value is specified by the operator in MODE Man.", "Help for CALTEVIA DO Function Block 'OUT_C' field" })]
        [ApplyTo("Value", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), new object[] { EConstraintDependencyUsage.Both, "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 2 })]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), new object[] { "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_C.Limits.Label", "893e98b7-f71d-4dcc-8d37-a0a5f29d71ca", "Limits", "." })]
        [ApplyTo("Value", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Quality", typeof(ApplicableAttribute), new object[] { EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", true, false, true, EBiMode.Counter })]
        [ApplyTo("Limits", typeof(DynamicIfNotApplicableAttribute), new object[] { EConstraintDependencyUsage.Both })]
        public class DS_U32Status_OUT_C : DS_U32Status_St_DataRecord
        {
            // Mirrors StatusAutoModeOnly of OUT, with Counter in place of Frequency. It has no
            // explicit initializer, but a reference-type field starts as null in C#, just as the
            // fields initialized to null do.
            [NoConstraints]
            [Applicable(EConstraintDependencyUsage.Both, "^.StdBlockParameters.MODE_BLK.Actual", "^.StdBlockParameters.TARGET_MODE", "^.^.PhysicalBlock.CALTEVIA_MODE", "^.^[i].VCTransducerBlock[i].SENSOR_BI_MODE", false, false, true, EBiMode.Counter)]
            [SessionOnlyDataObject]
            [Dependency(typeof(StatusBuilderDependency), "Quality", "Limits")]
            public LocalizedStringDataObject StatusAutoModeOnly;
        }

        /// <summary>
        /// Switches the help text of OUT_D.Value between two texts depending on CALTEVIA_MODE. CALTEVIA_MODE
        /// 0 gets the output-block text, and any other value gets the DI-block text.
        /// </summary>
        private class OutDTooltipDependency : ArgumentListeningDependencyBase<U8DataObject, NonExtendableEnumerationDataObject>
        {
            /// <summary>
            /// Returns true without looking at Argument1 or the target, so this dependency never
            /// reports that it cannot be calculated.
            /// </summary>
            public override bool Calculatable()
            {
                return true;
            }

            /// <summary>
            /// Both sender and argument are ignored here. Only the publishing reason decides
            /// whether Calculate runs.
            /// </summary>
            protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
            {
                // Only value changes of CALTEVIA_MODE trigger a new help text. Flag or status changes
                // leave the current text in place.
                return reason.ValueChanged;
            }

            /// <summary>
            /// Each run replaces the target's Help with a new LocalizedStringValue, overriding what
            /// the DynamicHelpAttribute on OUT_D.Value declared. The CALTEVIA_MODE 0 branch uses
            /// the same key and default text as that attribute, so the help reads the same before
            /// any change and after CALTEVIA_MODE returns to 0. For example, moving from 0 to 1
            /// switches to the DIFunctionBlock key, and moving back to 0 restores the
            /// DOFunctionBlock text.
            /// </summary>
            public override void Calculate(object sender)
            {
                // Argument1 is CALTEVIA_MODE, the only path given in the Dependency on OUT_D.Value. It
                // is read as I32DataObject even though the generic argument type says
                // U8DataObject.
                if (((I32DataObject)Argument1).Value == 0)
                {
                    ((DataObjectBase)TargetObject).Help = new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings", "DOFunctionBlock.OUT_D.Value.Help",
                        "aa9f74f6-568b-470b-b7f1-59769760b00e",
                        "This parameter is the process variable of the discrete output block in AUTO and RCAS mode and is the value specified by the operator/engineer in MAN and LO. In case of BAD status the valve goes to the position specified in ACTUATOR_ACTION.",
                        "Help for DO Function Block 'OUT_D' field");
                }
                else
                {
                    ((DataObjectBase)TargetObject).Help = new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings", "DIFunctionBlock.OUT_D.Value.Help",
                        "2b2531b0-079a-4183-862d-28e5e426bd4c",
                        "OUT_D is the output of the Function Block. The value is specified by the operator in MODE Man.",
                        "Help for DI Function Block 'OUT_D' field");
                }
            }
        }

        /// <summary>
        /// Decides whether a parameter part applies from four listened-to arguments, in this order:
        /// actual block mode, target block mode, CALTEVIA_MODE and the channel's SENSOR_BI_MODE. The
        /// three public fields are not arguments. Create fills them in from ApplicableAttribute.
        /// </summary>
        private class ApplicableDependency : ArgumentListeningDependencyBase<DataObjectBase, NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject, NonExtendableEnumerationDataObject>
        {
            /// <summary>
            /// These three are copied from ApplicableAttribute by Create. Null here skips the
            /// block-mode check, VcModeSupported opens the CALTEVIA_MODE 0 branch, and
            /// BiModeSupported names the one SENSOR_BI_MODE the BI branch accepts. With all three
            /// left at their defaults, neither branch of the second part can hold, so the target
            /// would never become applicable.
            /// </summary>
            public bool? ManualBlockModeRequired = null;
            public bool VcModeSupported = false;
            public EBiMode? BiModeSupported = null;

            /// <summary>
            /// Has no NeedsCalculate override, so the base class alone decides when it runs. Worked
            /// with the OUT_D Quality settings (manual required true, VC true, BI Binary): actual
            /// 24, target 16 and CALTEVIA_MODE 0 give a manual check of true, which matches the
            /// requirement, and the VC branch holds, so the part is applicable. With actual 8 and
            /// target 8, the manual check is false and the part is not applicable, whatever
            /// CALTEVIA_MODE is.
            /// </summary>
            public override void Calculate(object sender)
            {
                // The actual mode is tested by bit and the target mode by exact equality. Actual
                // 24 gives 24 & 16 = 16, so with target 16 the check is true. Actual 24 with
                // target 24 is false, and actual 8 is false whatever the target is.
                bool manualBlockModeIsSelected =
                    (((Argument1.Value & 16) != 0) &&
                     (Argument2.Value == 16));
                // Argument3 and Argument4 follow the order of the path strings in the attribute:
                // CALTEVIA_MODE and then SENSOR_BI_MODE. Changing that order in an attribute swaps the
                // meaning of the two.
                ECalteviaMode calteviaMode = (ECalteviaMode)Argument3.Value;
                // C# enum casts do not validate their input, so a number with no named member
                // simply fails the comparisons below. A SENSOR_BI_MODE like that only shuts the BI
                // branch, and the CALTEVIA_MODE 0 branch still works.
                EBiMode biMode = (EBiMode)Argument4.Value;

                // Applicability needs both parts to pass. The first part is the block-mode
                // condition, which is skipped when ManualBlockModeRequired is null. The second
                // part needs either CALTEVIA_MODE 0 with VC support, or CALTEVIA_MODE BI with the channel's
                // SENSOR_BI_MODE equal to the supported BI mode. A null BiModeSupported never
                // matches, so it turns off the BI branch.
                TargetObject.IsApplicable =
                    (ManualBlockModeRequired == null || manualBlockModeIsSelected == (bool)ManualBlockModeRequired) &&
                    (((int)calteviaMode == 0 && VcModeSupported) ||
                     (calteviaMode == ECalteviaMode.BI && BiModeSupported != null && biMode == (EBiMode)BiModeSupported));
            }
        }

        /// <summary>
        /// Makes the freeze and DA-write flags of a part follow its applicability, so a part that
        /// stops applying can no longer be frozen or written. It is attached through
        /// DynamicIfNotApplicableAttribute to the Quality and Limits parts of OUT_D, OUT and OUT_C,
        /// each of which also carries an ApplicableAttribute.
        /// </summary>
        private class DynamicIfNotApplicableDependency : ExtendedListeningDependencyBase<DataObjectBase>
        {
            /// <summary>
            /// Only notifications that report changed flags trigger a recalculation. A value change
            /// alone leaves the three flags as they are.
            /// </summary>
            protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
            {
                return reason.FlagsChanged;
            }

            /// <summary>
            /// One pass sets all three flags from IsApplicable and overwrites whatever they held
            /// before. For example, when IsApplicable turns false, IsFreezable, FreezeBeforeWrite
            /// and IsDAWritable all become false, and they all return to true with it.
            /// </summary>
            public override void Calculate(object sender)
            {
                TargetObject.IsFreezable = TargetObject.IsApplicable;
                TargetObject.FreezeBeforeWrite = TargetObject.IsApplicable;
                TargetObject.IsDAWritable = TargetObject.IsApplicable;
            }
        }

        /// <summary>
        /// AllowMultiple false limits direct use to one per class or field. The record parts above
        /// get this attribute by type through ApplyTo entries instead.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
        public class DynamicIfNotApplicableAttribute : DependencyAttribute
        {
            /// <summary>
            /// Passes only the dependency type and usage, with no argument paths. The dependency
            /// therefore reads nothing but its own target's IsApplicable.
            /// </summary>
            public DynamicIfNotApplicableAttribute(EConstraintDependencyUsage usage)
                : base(typeof(DynamicIfNotApplicableDependency), usage)
            {
            }
        }

        /// <summary>
        /// Builds an ApplicableDependency for the part it is applied to. The number of bool
        /// arguments picks the constructor: three bools before the EBiMode select the form with a
        /// block-mode check, as in the Quality and Limits entries, and two select the form without
        /// one, as in the Status entries.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
        public class ApplicableAttribute : DependencyAttribute
        {
            /// <summary>
            /// These public fields only hold the settings until Create copies them, unchanged, into
            /// each dependency it builds.
            /// </summary>
            public bool? ManualBlockModeRequired;
            public bool VcModeSupported;
            public EBiMode? BiModeSupported;

            /// <summary>
            /// The short form for parts that ignore block mode. For example, Status on OUT_D passes
            /// true and true with EBiMode.Binary, which gives VC support on, BiModeSupported Binary
            /// and, after the body runs, no block-mode condition.
            /// </summary>
            public ApplicableAttribute(EConstraintDependencyUsage usage,
                                       String argumentDataObject1,
                                       String argumentDataObject2,
                                       String argumentDataObject3,
                                       String argumentDataObject4,
                                       bool vcModeSupported,
                                       bool biModeSupported,
                                       EBiMode biMode)
                : this(usage, argumentDataObject1, argumentDataObject2, argumentDataObject3, argumentDataObject4,
                       false, vcModeSupported, biModeSupported, biMode)
            {
                // The chained constructor stored false, which would require the manual check to
                // fail. Resetting to null makes ApplicableDependency skip the block-mode part
                // altogether.
                ManualBlockModeRequired = null;
            }

            /// <summary>
            /// The four paths go into the argument array in this order, and ApplicableDependency
            /// reads them back as Argument1 to Argument4: actual mode, target mode, CALTEVIA_MODE
            /// and SENSOR_BI_MODE. Every use above passes them in that order.
            /// </summary>
            public ApplicableAttribute(EConstraintDependencyUsage usage,
                                       String argumentDataObject1,
                                       String argumentDataObject2,
                                       String argumentDataObject3,
                                       String argumentDataObject4,
                                       bool manualBlockModeRequired,
                                       bool vcModeSupported,
                                       bool biModeSupported,
                                       EBiMode biMode)
                : base(typeof(ApplicableDependency), usage, new string[] 
                       {
                           argumentDataObject1,
                           argumentDataObject2,
                           argumentDataObject3,
                           argumentDataObject4
                       })
            {
                ManualBlockModeRequired = manualBlockModeRequired;
                VcModeSupported = vcModeSupported;
                // When biModeSupported is false, the biMode argument is discarded and the BI
                // branch is turned off. For example, false with EBiMode.Binary gives
                // BiModeSupported null, so only CALTEVIA_MODE 0 with VC support could make the
                // part applicable.
                if (biModeSupported)
                {
                    BiModeSupported = biMode;
                }
                else
                {
                    BiModeSupported = null;
                }
            }

            /// <summary>
            /// IsApplicable is cleared on the target before the dependency is built. The part
            /// therefore starts out not applicable and stays that way until ApplicableDependency
            /// first calculates.
            /// </summary>
            public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
            {
                ((IDataObjectStateWritable)dataObject).IsApplicable = false;
                // The as-cast depends on base.Create building the ApplicableDependency type that
                // the constructor passed to the base class. Any other result would be null here,
                // and the assignments below would then fail.
                ApplicableDependency dependency =
                    base.Create(dataObject, tree) as ApplicableDependency;
                // Each dependency gets its own copy of the settings, so parts that share the same
                // attribute arguments still get separate dependency objects, while the attribute
                // itself stays unchanged.
                dependency.ManualBlockModeRequired = ManualBlockModeRequired;
                dependency.VcModeSupported = VcModeSupported;
                dependency.BiModeSupported = BiModeSupported;
                return dependency;
            }
        }
    }
}
