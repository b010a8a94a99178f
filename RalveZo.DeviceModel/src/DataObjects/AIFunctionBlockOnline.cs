/*
 * Extends the offline AI function block with device-side parameters. Everything here is an
 * attributed field or nested type that a data-object framework reads; the file holds no executable
 * logic. OUT and SIMULATE are marked writable and carry write priorities 250 and 251, while the
 * four alarm records are only marked as device parameters. OUT's nested type takes its unit from
 * OUT_SCALE.Units_Index with OUT_UNIT_TEXT and its format from OUT_SCALE.Decimal_Point with the
 * "{0:0.#}" pattern, and gives Value a ConstantFloatDefaultAttribute of float.NaN. Its field rules
 * compare MODE_BLK.Actual and TARGET_MODE against 16. SIMULATE's rules compare the same two paths
 * against 8, with Enabled paired with true for Value, Quality and Limits but not for Enabled
 * itself. The class-level rule ties PV_SCALE to the transducer block's LIN_TYPE and
 * PRIMARY_VALUE_UNIT.
 */
namespace RalveZo.DeviceModel.DataObjects
{
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.Communication;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
    using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
    using PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies;
    using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

    /// <summary>
    /// Online version of the AI function block.
    /// </summary>
    /// <remarks>
    /// Online version of the AI function block.
    /// </remarks>
    [ApplyTo(
            "PV_SCALE",
            typeof(DependencyAttribute),
            typeof(NotSourceSynchronizedWhenWrittenDependency),
            PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
            "^[x].TempTransducerBlock[x].LIN_TYPE",
            "^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT")]
    public class AIFunctionBlockOnline : AIFunctionBlockOffline
    {
        #region Added Parameters

        /// <summary>
        /// Writes of OUT are ordered by this priority, so OUT (250) is written before SIMULATE
        /// (251) when both change together.
        /// </summary>
        [PrireLin.Frameworks.DataObjects.ConstantWritePriority(250)]
        [DeviceParameterWritable]
        [ProcessClassAttributes]
        public DS_101_OUT OUT;

        /// <summary>
        /// Only process values are refreshed after a SIMULATE write, not the whole block.
        /// </summary>
        [ProcessClassAttributes]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ProcessValueOnly)]
        [DeviceParameterWritable]
        [PrireLin.Frameworks.DataObjects.ConstantWritePriority(251)]
        public DS_50_Simulate SIMULATE;

        /// <summary>
        /// The four alarm records are read from the device but carry no writable attribute here.
        /// </summary>
        [DeviceParameter]
        public DS_39_DataRecord HI_HI_ALM;

        /// <summary>
        /// HI_ALM, like HI_HI_ALM, has no ConstantWritePriority or ConstantContextEntry. This class
        /// therefore declares no write order relative to OUT (250) and SIMULATE (251), and no
        /// refresh type, for any alarm record.
        /// </summary>
        [DeviceParameter]
        public DS_39_DataRecord HI_ALM;

        /// <summary>
        /// LO_ALM is typed directly as DS_39_DataRecord rather than as a nested subclass. Per-field
        /// ApplyTo rules like those on DS_101_OUT and DS_50_Simulate have nowhere to attach here.
        /// Adding such rules for one alarm record means introducing a nested subclass for it and
        /// changing this field's type.
        /// </summary>
        [DeviceParameter]
        public DS_39_DataRecord LO_ALM;

        /// <summary>
        /// LO_LO_ALM closes the added fields. The mode-dependent applicability, dynamic and
        /// writability rules declared below sit on the nested types used by OUT and SIMULATE, so
        /// none of them reach the four alarm records.
        /// </summary>
        [DeviceParameter]
        public DS_39_DataRecord LO_LO_ALM;


        #endregion

        #region Member Variables

        /// <summary>
        /// OUT's Value, Limits and Quality are enabled and made dynamic only when both the actual
        /// and target block mode equal 16; otherwise Status is shown instead. Changing that mode
        /// value means updating every attribute in this group together.
        /// </summary>
        [ApplyTo(
            "Value",
            typeof(ConstantHelpAttribute),
            "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
            "AIFunctionBlock.OUT.Help",
            "e38501bd-b670-45d6-8899-a8172cc9be15",
            "OUT",
            "Help for AI Function Block 'OUT' field"
        )]
        [ApplyTo(
                "Value",
                typeof(ConstantLabelAttribute),
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
                "AIFunctionBlock.OUT.Label",
                "c5154f05-c019-48ba-9790-74893225e943",
                "OUT",
                "Label of AI Function Block 'OUT' field" )]

        [ApplyTo("Limits", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo(
                "Limits",
                typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.ApplicableIfArgumentsAndParametersEqualAttribute),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16,
                16
                )]
        [ApplyTo("Status", typeof(ApplicablePropagationInhibitedAttribute))]
        [ApplyTo(
                "Value",
                typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.DynamicIfArgumentsAndParametersAnyUnequalAttribute),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16,
                16
                )]
        [ApplyTo(
                "Limits",
                typeof(ConstantHelpAttribute),
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
                "DS_101.Limits.Help",
                "b3bc1383-19d2-48cf-a8ee-c8d6c9bcc588",
                "Limits",
                "Help for DS_101 record 'Limits' field" )]
        
        [ApplyTo(
                "Value",
                typeof(DependencyAttribute),
                typeof(UnitWithCustomTextForwarderDependency),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.OUT_SCALE.Units_Index",
                "^.OUT_UNIT_TEXT")]
        [ApplyTo(
                "Limits",
                typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.DynamicIfArgumentsAndParametersAnyUnequalAttribute),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16,
                16
                )]

        // Desctiption to dynamic
        [ApplyTo(
             "Value",
             typeof(DynamicUnitAttribute),
             typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit),
             1998)]


        // Min/Max x decimal count to format
        [ApplyTo(
            "Value",
            typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.NonExistingArgumentTolerantDependencyAttribute),
            typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FormatStringBuilderDependency),
            PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
            "",
            "^.OUT_SCALE.Decimal_Point"
        )]
        [ApplyTo(
            "Value",
            typeof(DynamicFormatStringAttribute),
            "{0:0.#}"
            )]

        //static
        [ApplyTo("Quality", typeof(ApplicablePropagationInhibitedAttribute))]
        // Visibility
        [ApplyTo(
                "Status",
                typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.ApplicableIfArgumentsAndParametersAnyUnequalAttribute),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16,
                16
                )]
        [ApplyTo(
                "Quality",
                typeof(ConstantLabelAttribute),
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
                "DS_101.Quality.Label",
                "9598dfbd-dfa4-4168-8961-b1526d5d87ca",
                "Quality",
                "Label of DS_101 record 'Quality' field" )]
        [ApplyTo(
                "Quality",
                typeof(ConstantHelpAttribute),
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
                "DS_101.Quality.Help",
                "6f9899f2-3895-41dc-9cfa-88fe19c3e2e6",
                "Quality",
                "Help for DS_101 record 'Quality' field" )]
        [ApplyTo(
                "Value",
                typeof(ConstantFloatDefaultAttribute),
                float.NaN)]
        [ApplyTo(
                "Quality",
                typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.ApplicableIfArgumentsAndParametersEqualAttribute),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16,
                16
                )]
        [ApplyTo(
                "Limits",
                typeof(ConstantLabelAttribute),
                "PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings",
                "DS_101.Limits.Label",
                "fa346e67-d40a-4947-9a69-06ac71cc6b88",
                "Limits",
                "Label of DS_101 record 'Limits' field" )]
        [ApplyTo(
                "Quality",
                typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.DynamicIfArgumentsAndParametersAnyUnequalAttribute),
                PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
                "^.StdBlockParameters.MODE_BLK.Actual",
                "^.StdBlockParameters.TARGET_MODE",
                16,
                16
                )]
        public class DS_101_OUT : DS_101_St_DataRecord
        {
        }

        /// <summary>
        /// SIMULATE follows the transducer's PRIMARY_VALUE_UNIT for its unit, and its Enabled state
        /// is derived from the actual and target mode.
        /// </summary>
        [ApplyTo(
            "Value",
            typeof(DynamicUnitAttribute),
            typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EUnit),
            1998
            )]

        [ApplyTo(
            "Value",
            typeof(DependencyAttribute),
            typeof(UnitForwarderWhenSessionModifiedDependency),
            PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
            "^.^[x].TempTransducerBlock[x].PRIMARY_VALUE_UNIT")]

        [ApplyTo(
            "Enabled",
            typeof(DependencyAttribute),
            typeof(SimulationEnabledDependency),
            PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
            "^.StdBlockParameters.MODE_BLK.Actual",
            "^.StdBlockParameters.TARGET_MODE")]

        // Writable depending on MODE
        [ApplyTo(
        "Quality",
        typeof(DAWritableIfArgumentsAndParametersEqualAttribute),
        PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
        "^.StdBlockParameters.MODE_BLK.Actual",
        "^.StdBlockParameters.TARGET_MODE",
        "Enabled",
        8,
        8,
        true)]
        [ApplyTo(
       "Value",
       typeof(DAWritableIfArgumentsAndParametersEqualAttribute),
       PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
       "^.StdBlockParameters.MODE_BLK.Actual",
       "^.StdBlockParameters.TARGET_MODE",
       "Enabled",
       8,
       8,
       true)]
        [ApplyTo(
       "Enabled",
       typeof(DAWritableIfArgumentsAndParametersEqualAttribute),
       PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
       "^.StdBlockParameters.MODE_BLK.Actual",
       "^.StdBlockParameters.TARGET_MODE",
       8,
       8)]
        [ApplyTo(
       "Limits",
       typeof(DAWritableIfArgumentsAndParametersEqualAttribute),
       PrireLin.Frameworks.DataObjects.RulesAndDependencies.EConstraintDependencyUsage.Both,
       "^.StdBlockParameters.MODE_BLK.Actual",
       "^.StdBlockParameters.TARGET_MODE",
       "Enabled",
       8,
       8,
       true)]
        public class DS_50_Simulate : DS_50_DataRecord
        {
        }

        #endregion
    }
}
