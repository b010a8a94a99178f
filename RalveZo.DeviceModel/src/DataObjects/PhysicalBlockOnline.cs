/*
 * Describes the device's online physical block as fields on a subclass of PhysicalBlockOffline.
 * Each field's attributes tell the data-object framework how to read the parameter, convert its
 * raw value, label it and constrain it. Device filters run in the order of their filter index, so
 * raw identification bytes become an ASCII string before the padding step. The class-level ApplyTo
 * attaches ReadParametersAfterWriteAttribute, with argument "BODY_TEMP", to BODY_TEMP_UNIT; the
 * temperature's Value also depends on that unit parameter. The service-mode fields use write
 * priorities 50 to 57, and every writable one except SI_SERVICE_MODE carries a dynamic attribute
 * that compares SI_SERVICE_MODE with 38008.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using C = RalveZo.DeviceModel.RalveZoConst;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// Data objects for slot 0 index 16 subindex 0
    /// </summary>
    [ApplyTo("BODY_TEMP_UNIT", typeof(ReadParametersAfterWriteAttribute), "BODY_TEMP")]
    public class PhysicalBlockOnline : PhysicalBlockOffline
    {
        /// <summary>
        /// Raw bytes pass first through ByteArrayToASCIIString at filter index 0, then through
        /// StringPadAndTrimRight with argument 16 at index 1; the indices fix this order, so the
        /// padding step always receives the converted string. The field is declared only as
        /// DeviceParameter, not DeviceParameterWritable, and its RefreshType context entry is
        /// ReadAll.
        /// </summary>
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        [DeviceParameter]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.SOFTWARE_REVISION.Label", "7f464020-9855-4d72-838a-248c1d1de940",
            "Software revision", "Label of Physical Block 'SOFTWARE_REVISION' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.SOFTWARE_REVISION.Help", "0234efad-5e4c-4dc7-9761-c97bad6249d1",
            "Software revision", "Help for Physical Block 'SOFTWARE_REVISION' field")]
        [NoConstraints]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        public StringDataObject SOFTWARE_REVISION;

        /// <summary>
        /// Uses the same two-step conversion and ReadAll refresh entry as SOFTWARE_REVISION. Its
        /// label and help keys are its own, in the Obtanor strings resource.
        /// </summary>
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        [DeviceParameter]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.HARDWARE_REVISION.Label", "170d0e22-9cce-4dc8-a630-e3c9253289db",
            "Hardware revision", "Label of Physical Block 'HARDWARE_REVISION' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.HARDWARE_REVISION.Help", "00bcb735-08e5-4316-8563-a800ea1de7c8",
            "Hardware revision", "Help for Physical Block 'HARDWARE_REVISION' field")]
        [NoConstraints]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        public StringDataObject HARDWARE_REVISION;


        /// <summary>
        /// Read-only, like the other identification strings, and uses the same byte-to-ASCII then
        /// length-16 filter chain. Both the label and help texts read Device ID.
        /// </summary>
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        [DeviceParameter]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.DEVICE_ID.Label", "00cd7da8-27a3-4687-81df-cbc101ea787a", "Device ID",
            "Label of Physical Block 'DEVICE_ID' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.DEVICE_ID.Help", "483587ab-3844-4cfa-b35e-8e1665956198", "Device ID",
            "Help for Physical Block 'DEVICE_ID' field")]
        [NoConstraints]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        public StringDataObject DEVICE_ID;

        /// <summary>
        /// The label text is Serial number and the help text is Device Serial number. The filter
        /// chain and refresh entry match the other identification strings.
        /// </summary>
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        [DeviceParameter]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.DEVICE_SER_NUM.Label", "bd3657fb-3517-4e70-bf8b-077f3ab01144", "Serial number",
            "Label of Physical Block 'DEVICE_SER_NUM' field")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.DEVICE_SER_NUM.Help", "ce6f6e3a-7608-414e-8b32-a9860dc83e89",
            "Device Serial number", "Help for Physical Block 'DEVICE_SER_NUM' field")]
        [NoConstraints]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 16)]
        public StringDataObject DEVICE_SER_NUM;

        /// <summary>
        /// The device byte goes through U8ToI32, and the resulting integer selects a member of
        /// EWriteProtection, with 0 as the enumeration default. Unlike the identification strings,
        /// it has no ReadAll refresh entry and no label or help attributes on this field.
        /// </summary>
        [DeviceParameter]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [NoConstraints]
        [DynamicEnumerationDefault(0)]
        [DynamicEnumerationEnum(typeof(EWriteProtection))]
        public NonExtendableEnumerationDataObject HW_WRITE_PROTECTION;

        /// <summary>
        /// Marked with ProcessClassAttributes so that the ApplyTo attributes declared on its nested
        /// type DS_101_BodyTemperature configure this field's Value.
        /// </summary>
        [ProcessClassAttributes]
        [DeviceParameter]
        public DS_101_BodyTemperature BODY_TEMP;

        /// <summary>
        /// Every ApplyTo here targets Value, which the nested class does not declare itself, since
        /// its only member is a constructor. Label and help come from the
        /// RalveZo.DeviceModel.Strings resource, not the Obtanor one used above. The format
        /// {0:0.0#} keeps one or two decimals: 21.456 shows as 21.46 and 21 as 21.0. The default
        /// float.NaN keeps an unread value apart from a real reading of 0. Both dependencies point
        /// at ^.BODY_TEMP_UNIT, so the unit given here as EUnit 1001 is subject to
        /// UnitForwarderDependency from that parameter.
        /// </summary>
        [ApplyTo("Value", typeof(DependencyAttribute), typeof(NotSourceSynchronizedWhenWrittenDependency), EConstraintDependencyUsage.Both, "^.BODY_TEMP_UNIT")]
        [ApplyTo("Value", typeof(ConstantHelpAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.BODY_TEMP.Help", "e489aac5-ba49-42de-baf5-bde6db149799",
            "Body Temperature", "Help for Physical Block 'BODY_TEMP' field")]
        [ApplyTo("Value", typeof(ConstantLabelAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.BODY_TEMP.Label", "f560db31-bcfe-472f-9bf9-6247f8c035b3",
            "Body Temperature", "Label of Physical Block 'BODY_TEMP' field")]
        [ApplyTo("Value", typeof(ConstantFormatStringAttribute), "{0:0.0#}")]
        [ApplyTo("Value", typeof(DynamicUnitAttribute), typeof(EUnit), 1001)]
        [ApplyTo("Value", typeof(DependencyAttribute), typeof(UnitForwarderDependency), EConstraintDependencyUsage.Both, "^.BODY_TEMP_UNIT")]
        [ApplyTo("Value", typeof(ConstantFloatDefaultAttribute), float.NaN)]
        public class DS_101_BodyTemperature : DS_101_DataRecord
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public DS_101_BodyTemperature()
            {
            }
        }

        // ###########################################################################################
        //
        // ---------------------> Block specific parameters <---------------------------------------
        //
        // ###########################################################################################
        [ConstantDeviceFilter(0, typeof(U16ToBoolean),0,2457)]
        [DeviceParameterWritable]
        [NoConstraints]
        [DAWritable]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        public BooleanDataObject WRITE_LOCKING;

        /// <summary>
        /// A read-only record parameter. No filter, label, constraint or refresh attributes are set
        /// on this field.
        /// </summary>
        [DeviceParameter]
        public NE107StatusRecord NE107_STATUS_ARRAY;

        /// <summary>
        /// Unlike DTM_COMM_PROFILE_REV below, this U16 value has no ReadAll refresh entry. Its
        /// label is the raw parameter name rather than a resource key.
        /// </summary>
        [DeviceParameter]
        [NoConstraints]
        [ConstantLabel("IM_STATIC_REVISION")]
        public U16DataObject IM_STATIC_REVISION;

        /// <summary>
        /// DTM Communication Profile revision
        /// </summary>
        [DeviceParameter]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        [NoConstraints]
        [ConstantLabel("DTM_COMM_PROFILE_REV")]
        public U16DataObject DTM_COMM_PROFILE_REV;

        /// <summary>
        /// A device byte becomes a boolean through U8ToBoolean. The label string repeats the field
        /// name's spelling as it stands.
        /// </summary>
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.ReadAll)]
        [DeviceParameter]
	    [ConstantLabel("SET_ADDRRESS_SUPPORTED")]
	    [NoConstraints]
        [ConstantDeviceFilter(typeof(U8ToBoolean))]
        public BooleanDataObject SET_ADDRRESS_SUPPORTED;

        /// <summary>
        /// Uses the same U8ToBoolean conversion as SET_ADDRRESS_SUPPORTED, but has no ReadAll
        /// refresh entry.
        /// </summary>
        [ConstantLabel("DX_ACTIVE")]
        [NoConstraints]
        [ConstantDeviceFilter(typeof(U8ToBoolean))]
        [DeviceParameter]
        public BooleanDataObject DX_ACTIVE;

        /// <summary>
        /// Virtual CommRev Command, virtual data object
        /// </summary>
        [ConstantGenericEnumerationDefault(typeof(C.VirtualCommandRevision), C.VirtualCommandRevision.VCR0)]
        [ConstantLabel("CommandRevision")]
        [NoConstraints]
        [VirtualDeviceParameter]
        public GenericEnumDataObject<C.VirtualCommandRevision> CommandRevision;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Enter Service Mode
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(50)]
        [NoConstraints]
        [DAWritable]
        [ConstantLabel("SI_SERVICE_MODE")]
        public U16DataObject SI_SERVICE_MODE;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Set channel for service access
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(51)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_CHANNEL")]
        public U8DataObject SI_CHANNEL;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Provide temperature value for a channel manually
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(52)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_VALUE")]
        public I32DataObject SI_VALUE;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): mesured ADC Value
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("SI_ADC_VALUE")]
        [NoConstraints]
        public I32DataObject SI_ADC_VALUE;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Set Diagnosis
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(53)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_DIAGNOSIS")]
        public U8DataObject SI_DIAGNOSIS;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Input terminal temperature value
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(54)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_TERMINAL_TEMP")]
        public FloatDataObject SI_TERMINAL_TEMP;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE):  ADC Input gain factor
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(55)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_ADC_PGA")]
        public U8DataObject SI_ADC_PGA;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): cycle time for all channels minus command overhead time
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("SI_CYCLE_TIME")]
        [NoConstraints]
        public U16DataObject SI_CYCLE_TIME;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Set Channel update timeout
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(56)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_MAX_CYCLE_TIME")]
        public U16DataObject SI_MAX_CYCLE_TIME;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Set Values for gapless polling
        /// </summary>
        [DeviceParameterWritable]
        [ConstantWritePriority(57)]
        [NoConstraints]
        [DynamicIfArgumentsAndParametersUnequal(EConstraintDependencyUsage.Both, "SI_SERVICE_MODE", (ushort)38008)]
        [ConstantLabel("SI_EVENT_CHAIN_ERRORS")]
        public U32DataObject SI_EVENT_CHAIN_ERRORS;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Current measured through selected input chanel
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("SI_MEAS_CURRENT")]
        [NoConstraints]
        public I32DataObject SI_MEAS_CURRENT;

        /// <summary>
        /// Service Mode (OUTOFSERVICEONLINE): Burnout detection method
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("SI_BURNOUT_DETECTION")]
        [NoConstraints]
        public U8DataObject SI_BURNOUT_DETECTION;
    }
}
