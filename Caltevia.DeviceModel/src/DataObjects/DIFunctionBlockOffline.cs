/*
 * Describes the offline data model of a DI function block as a container of attribute-annotated
 * data objects: standard block parameters, a batch record, a derived channel name, and the
 * fail-safe and invert settings. The attributes supply labels, help texts, device filters,
 * defaults, writability and persistence for each field. Decorate finishes setup by limiting which
 * block modes are permitted.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = global::PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// This class is the container for the CALTEVIA DI function block.
	/// It is located below the PhysicalBlock.
	/// </summary>
	[TreenodeCommContext("Area", "DIFunctionBlock")]
	public class DIFunctionBlockOffline : DataObjectContainerBase
	{
        #region Attributes

        /// <summary>
        /// Standard block parameters shared by the block: Decorate writes MODE_BLK from this
        /// object, and TaggedChannelName depends on its TAG_DESC.
        /// </summary>
        public CalteviaFctBlockStdParameters StdBlockParameters;

        /// <summary>
        /// Batch record that is writable to the device and read in the FAST refresh context.
        /// </summary>
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.FAST)]
        [DeviceParameterWritable]
        public Caltevia_DS_67_DataRecord BATCH;

        /// <summary>
        /// Session-only and never reverted: the value is rebuilt from the tag description and the
        /// physical block's CALTEVIA_MODE instead of being stored or restored.
        /// </summary>
        [NoConstraints]
        [Dependency(typeof(TaggedChannelNameDependency), "StdBlockParameters.TAG_DESC", "^.PhysicalBlock.CALTEVIA_MODE")]
        [SessionOnlyDataObject]
        [NoRevert]
        public LocalizedStringDataObject TaggedChannelName;

        /// <summary>
        /// Enumeration over EFsafeTypeXIFB, passed through the U8ToI32 filter and defaulting to
        /// entry 2; its value also decides whether FSAFE_VAL_D can be written through data access.
        /// </summary>
        [DAWritable]
        [NoConstraints]
        [Persistent]
        [DeviceParameterWritable]
        [ConstantEnumerationEnum(typeof(EFsafeTypeXIFB))]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.FSAFE_TYPE.Label", "3fc29873-28be-44fe-8c7f-b88ecfe94381", "Fail-safe behavior", "Label of DI Function Block 'FSAFE_TYPE' field")]
        [ConstantEnumerationDefault(2)]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DIFunctionBlock.FSAFE_TYPE.Help", "d4643c56-25a5-4617-8f71-55877f888bdb", "Defines reaction of the device, if a fault is detected.", "Help for DI Function Block 'FSAFE_TYPE' field")]
        public NonExtendableEnumerationDataObject FSAFE_TYPE;

        /// <summary>
        /// Boolean passed through the U8ToBoolean filter; it is persistent and writable both
        /// through data access and to the device.
        /// </summary>
        [DAWritable]
        [NoConstraints]
        [Persistent]
        [DeviceParameterWritable]
        [ConstantDeviceFilter(typeof(U8ToBoolean))]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.INVERT.Label", "08c41464-034a-4b7d-8458-52c86179a00e", "Invert Out", "Label of DI Function Block 'INVERT' field")]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DIFunctionBlock.INVERT.Help", "2a7ae8dc-30c6-4399-83d5-3d93fd81d3b4", "Indicates whether the input value should be logically inverted before it is stored in OUT.", "Help for DI Function Block 'INVERT' field")]
        public BooleanDataObject INVERT;

        /// <summary>
        /// Writing through data access is allowed only while FSAFE_TYPE equals 0, checked on both
        /// arguments and parameters. Persistence and device writability are declared without that
        /// condition.
        /// </summary>
        [DeviceParameterWritable]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "FSAFE_TYPE", 0)]
        [ConstantLabel("Caltevia.DeviceModel.Strings", "DIFunctionBlock.FSAFE_VAL_D.Label", "35d13c6d-90b9-43ec-b26d-83f95c2a4a12", "Fail-safe value","Label of DI Function Block 'FSAFE_VAL_D' field")]
        [NoConstraints]
        [Persistent]
        [ConstantHelp("Caltevia.DeviceModel.Strings", "DIFunctionBlock.FSAFE_VAL_D.Help", "7cf76330-42d4-43f4-9898-ccec095560b5", "Default value for the OUT parameter, if a sensor or sensor electronic fault is detected. (Only used when Fail-safe behavior is set accordingly)", "Help for DI Function Block 'FSAFE_VAL_D' field")]
        public U8DataObject FSAFE_VAL_D;

        /// <summary>
        /// Float fail-safe value flagged as not applicable for this block; FSAFE_VAL_D is the
        /// fail-safe field that carries a label, help text and writability.
        /// </summary>
        [NoConstraints]
        [IsNotApplicable]
        public FloatDataObject FSAFE_VAL;
        
		
        #endregion

        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);
            // This runs after the base call, so it is the permitted set left when decoration
            // returns: Automatic, Manual and OutOfService combined as flags, and no other mode.
            StdBlockParameters.MODE_BLK.Permitted.Value = EBlockMode.Automatic | EBlockMode.Manual | EBlockMode.OutOfService;
        }

	}
}
