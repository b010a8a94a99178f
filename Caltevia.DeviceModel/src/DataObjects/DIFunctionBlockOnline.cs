/*
 * Extends the offline digital-input block with the parameters used online. It does this only
 * through fields and nested record types, whose behaviour comes from attributes. The ApplyTo
 * attributes on each record attach labels, help, applicability and writability to the inherited
 * members named Value, Limits, Quality, Status and Enabled. Most of these conditions read the same
 * two paths, MODE_BLK.Actual and TARGET_MODE, so OUT_D and SIMULATE_D react to the same block
 * values. OUT, OUT_C and SIMULATE_F are kept as session-only records with every listed member
 * marked not applicable.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = global::PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace Caltevia.DeviceModel.DataObjects
{
    public class DIFunctionBlockOnline : DIFunctionBlockOffline
    {
        /// <summary>
        /// Its text comes from CombinedStRevDependency, which reads the StdBlockParameters.ST_REV
        /// path. Unlike OUT_D and SIMULATE_D, it carries no writable attribute and is marked
        /// NoRevert.
        /// </summary>
        [VirtualDeviceParameter]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.CombinedStRev.Label", "b330c877-97a2-4240-ba42-c1fcf8cadcdf", "Static revision", ".")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DIFunctionBlock.CombinedStRev.Help", "5458fb86-1fc0-4076-b874-10f71b39718f", "Shows the static revision of the transducer block as well as function block of this channel.", ".")]
        [Dependency(typeof(CombinedStRevDependency), "StdBlockParameters.ST_REV")]
        [NoConstraints]
        [NoRevert]
        [SessionOnlyDataObject]
        public LocalizedStringDataObject CombinedStRev;

        #region Obtanor stuff

        #region Operation

        /// <summary>
        /// Only the field-level label is set here. Per-member labels, help and conditions come from
        /// the ApplyTo list on DS_102_OUT_D.
        /// </summary>
        [DeviceParameterWritable]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.OUT_D.Label", "", "Out", ".")]
        [ProcessClassAttributes]
        public DS_102_OUT_D OUT_D;

        /// <summary>
        /// Value gets the AnyUnequal form of the MODE_BLK.Actual and TARGET_MODE comparison against
        /// 16, 16, while Limits and Quality get the Equal form of that same comparison. Changing
        /// the paths or the constants in one place without the others breaks that pairing.
        /// DynamicIfNotApplicableAttribute is the nested type of DOFunctionBlockOnline, so this
        /// record depends on that class keeping it.
        /// </summary>
        [ApplyTo("Value", typeof(DynamicHelpAttribute), "Caltevia.DeviceModel.Strings", "DIFunctionBlock.OUT_D.Value.Help", "", "", ".")]
        [ApplyTo("Value", typeof(DynamicLabelAttribute),
            "Caltevia.DeviceModel.Strings", "DIFunctionBlock.OUT_D.Value.Label", "", "Out", ".")]
        [ApplyTo("Value", typeof(DynamicIfArgumentsAndParametersAnyUnequalAttribute), EConstraintDependencyUsage.Both,
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            16, 16)]
        [ApplyTo("Limits", typeof(DOFunctionBlockOnline.DynamicIfNotApplicableAttribute),
            EConstraintDependencyUsage.Both)]
        [ApplyTo("Limits", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both,
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            16, 16)]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute),
            "Caltevia.DeviceModel.Strings", "DIFunctionBlock.OUT_D.Status.Label", "", "Status", ".")]
        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]

        [ApplyTo("Quality", typeof(DOFunctionBlockOnline.DynamicIfNotApplicableAttribute),
            EConstraintDependencyUsage.Both)]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute),
            "Caltevia.DeviceModel.Strings", "DIFunctionBlock.OUT_D.Quality.Label", "", "Status", ".")]
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo("Quality", typeof(ApplicableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both,
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            16, 16)]

        [ApplyTo("Status", typeof(SessionOnlyDataObjectAttribute))]
        public class DS_102_OUT_D : DS_102_St_DataRecord
        {
            // StatusBuilderDependency builds this text from Quality and Limits. It takes the same
            // AnyUnequal comparison as Value, which is the opposite form of the condition on the
            // two members it is built from.
            [NoConstraints]
            [ApplicableIfArgumentsAndParametersAnyUnequal(
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16, 16)]
            [Dependency(typeof(PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.StatusBuilderDependency), "Quality", "Limits")]
            [SessionOnlyDataObject]
            public LocalizedStringDataObject StatusAutoModeOnly;
        }

        /// <summary>
        /// A HighPriorityRefresh RefreshType is put into the communication context for this
        /// parameter. The alias declared above keeps that nested enum reference short.
        /// </summary>
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.HighPriorityRefresh)]
        [DeviceParameterWritable]
        public DS_51_SIMULATE_D SIMULATE_D;

        /// <summary>
        /// In each DAWritable list the arguments pair up in order. For Value, Quality and Limits
        /// that means Enabled with true, then the two mode paths with 8 and 8. Enabled itself gets
        /// only the mode comparison, so it does not depend on its own value.
        /// SimulationEnabledDependency derives Enabled from the same two paths.
        /// </summary>
        [ApplyTo("Value", typeof(DynamicLabelAttribute), "Caltevia.DeviceModel.Strings", "DIFunctionBlock.SIMULATE_D.Value.Label", "", "Value", ".")]
        [ApplyTo("Limits", typeof(DynamicLabelAttribute), "Caltevia.DeviceModel.Strings", "DIFunctionBlock.SIMULATE_D.Limits.Label", "", "Limits", ".")]
        [ApplyTo("Quality", typeof(DynamicLabelAttribute), "Caltevia.DeviceModel.Strings", "DIFunctionBlock.SIMULATE_D.Quality.Label", "", "Status", ".")]
        [ApplyTo("Enabled", typeof(DependencyAttribute), typeof(SimulationEnabledDependency), EConstraintDependencyUsage.Both,
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE")]
        [ApplyTo("Value", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both,
            "Enabled",
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            true,
            8, 8)]
        [ApplyTo("Enabled", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both,
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            8, 8)]
        [ApplyTo("Quality", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both,
            "Enabled",
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            true,
            8, 8)]
        [ApplyTo("Limits", typeof(DAWritableIfArgumentsAndParametersEqualAttribute), EConstraintDependencyUsage.Both,
            "Enabled",
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE",
            true,
            8, 8)]
        public class DS_51_SIMULATE_D : DS_51_DataRecord
        {
            // SimulationActiveDependency reads Enabled and MODE_BLK.Actual only. TARGET_MODE is
            // not an input here, unlike in the writability rules above.
            [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.SIMULATE_D.Activated.Label", "", "Simulation active", ".")]
            [Dependency(typeof(SimulationActiveDependency), EConstraintDependencyUsage.Both,
                "Enabled",
                "^.StdBlockParameters.MODE_BLK.Actual")]
            [NoConstraints]
            public PrireLin.Frameworks.DataObjects.BooleanDataObject IsActive;
        }

        /// <summary>
        /// Kept for the session only and never marked writable. Every member is declared not
        /// applicable by DS_101_OUT.
        /// </summary>
        [SessionOnlyDataObject]
        [ProcessClassAttributes]
        public DS_101_OUT OUT;

        /// <summary>
        /// All four inherited members are marked not applicable here at class level.
        /// </summary>
        [ApplyTo("Value", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Status", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Limits", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Quality", typeof(IsNotApplicableAttribute))]
        public class DS_101_OUT : DS_101_St_DataRecord
        {
            /// <summary>
            /// Redeclared so this record exposes the same StatusAutoModeOnly member as
            /// DS_102_OUT_D, but marked not applicable.
            /// </summary>
            [IsNotApplicable]
            [NoConstraints]
            public LocalizedStringDataObject StatusAutoModeOnly;
        }

        /// <summary>
        /// Same treatment as OUT, applied to the U32 status record type.
        /// </summary>
        [SessionOnlyDataObject]
        [ProcessClassAttributes]
        public DS_U32Status_OUT_C OUT_C;

        /// <summary>
        /// All four inherited members are marked not applicable, as in DS_101_OUT.
        /// </summary>
        [ApplyTo("Value", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Status", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Limits", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Quality", typeof(IsNotApplicableAttribute))]
        public class DS_U32Status_OUT_C : DS_U32Status_St_DataRecord
        {
            /// <summary>
            /// Mirrors the StatusAutoModeOnly member of DS_102_OUT_D but is not applicable.
            /// </summary>
            [IsNotApplicable]
            [NoConstraints]
            public LocalizedStringDataObject StatusAutoModeOnly;
        }

        /// <summary>
        /// A Boolean tied to the session target named INVERT. Its label and help use
        /// DOFunctionBlock string keys, so those resource entries are shared with that block.
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.OutInverted.Label", "840c9dc8-ed8b-4a45-90fd-bbe9cc83c33b", "Inverted", ".")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.OutInverted.Help", "2fb65e13-2d06-4bc2-a710-5d036041a40a", "Indicates whether the Setpoint is logically inverted before writing to Out in mode AUTO or RCAS.", ".")]
        [SessionOnlyDataObject]
        [NoConstraints]
        [SessionManagementBaseTarget("INVERT")]
        public PrireLin.Frameworks.DataObjects.BooleanDataObject OutInverted;

        /// <summary>
        /// Session-only like OUT, with Value, Enabled, Limits and Quality disabled by
        /// DS_50_SIMULATE_F.
        /// </summary>
        [SessionOnlyDataObject]
        [ProcessClassAttributes]
        public DS_50_SIMULATE_F SIMULATE_F;

        /// <summary>
        /// Enabled is included here, in place of Status, because that is the member the DS_50
        /// record is given conditions on.
        /// </summary>
        [ApplyTo("Value", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Enabled", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Limits", typeof(IsNotApplicableAttribute))]
        [ApplyTo("Quality", typeof(IsNotApplicableAttribute))]
        public class DS_50_SIMULATE_F : DS_50_DataRecord
        {
            /// <summary>
            /// Mirrors the IsActive member of DS_51_SIMULATE_D but has no dependency and is marked
            /// not applicable.
            /// </summary>
            [NoConstraints]
            [IsNotApplicable]
            public PrireLin.Frameworks.DataObjects.BooleanDataObject IsActive;
        }

        #endregion

        #endregion
    }
}
