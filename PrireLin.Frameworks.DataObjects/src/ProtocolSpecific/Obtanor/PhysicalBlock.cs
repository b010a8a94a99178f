/*
 * Declares the device-side parameters of the Physical Block on top of the writable offline set it
 * inherits. Each field is configured only through attributes: labels and help, constraints,
 * defaults and the filters that convert raw device values. String fields pass through a two-step
 * chain: ByteArrayToASCIIString at index 0 decodes the bytes and drops trailing NULs, then
 * StringPadAndTrimRight at index 1 is given the width, 16 for most fields and 32 for
 * DEVICE_CERTIFICATION. The two diagnosis fields decode through ByteArrayToU32 into
 * EDiagnosis_PAProfile bit sets, and their extensions stay raw byte arrays.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Most members are marked DeviceParameter and are read-only. WRITE_LOCKING and FACTORY_RESET
	/// are the only ones also marked DAWritable and DeviceParameterWritable, and they convert
	/// through U16ToBoolean and U16ToI32 respectively. The class assigns none of its fields, so
	/// each stays null until something outside this code populates it. Unlike the offline base,
	/// labels and help here use the Dynamic attributes.
	/// </summary>
	public class PhysicalBlock : PhysicalBlockOffline
	{
		#region data members
		/// <summary>
		/// Label : "_Label_of_Physical_Block_SOFTWARE_REVISION_field", Help : "_Help_for_Physical_Block_SOFTWARE_REVISION_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.SOFTWARE_REVISION.Label",
		"0ef5a6cc-d875-498f-8896-7da0e0987da4","Software revision","Label of Physical Block 'SOFTWARE_REVISION' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.SOFTWARE_REVISION.Help",
		"b5151a4b-1528-4bfc-b398-792ceda78e1e","Software revision","Help for Physical Block 'SOFTWARE_REVISION' field")]
		[DeviceParameter]
		[NoConstraints]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 16)]
		public StringDataObject SOFTWARE_REVISION = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_HARDWARE_REVISION_field", Help : "_Help_for_Physical_Block_HARDWARE_REVISION_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.HARDWARE_REVISION.Label",
		"07f46d66-c3de-40cb-97ed-47b3deabd754","Hardware revision","Label of Physical Block 'HARDWARE_REVISION' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.HARDWARE_REVISION.Help",
		"f34bc485-4391-4ef8-9f28-7690459a6596","Hardware revision","Help for Physical Block 'HARDWARE_REVISION' field")]
		[DeviceParameter]
		[NoConstraints]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 16)]
		public StringDataObject HARDWARE_REVISION = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DEVICE_MAN_ID_field", Help : "_Help_for_Physical_Block_DEVICE_MAN_ID_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_MAN_ID.Label",
		"392d14ad-72ae-467f-ba9b-926214a66b4f","Manufacturer","Label of Physical Block 'DEVICE_MAN_ID' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_MAN_ID.Help",
		"6cee4f9b-454d-42ac-92f2-424b2797f936","Manufacturer","Help for Physical Block 'DEVICE_MAN_ID' field")]
		[DeviceParameter]
		[NoConstraints]
		public U16DataObject DEVICE_MAN_ID = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DEVICE_ID_field", Help : "_Help_for_Physical_Block_DEVICE_ID_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_ID.Label",
		"40e81d08-a9e6-4414-b5c2-c2ea24caa425","Device ID","Label of Physical Block 'DEVICE_ID' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_ID.Help",
		"2cc2660f-cca6-44e8-8ecf-d7dcf344ee01","Device ID","Help for Physical Block 'DEVICE_ID' field")]
		[DeviceParameter]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 16)]
		[NoConstraints]
		public StringDataObject DEVICE_ID = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DEVICE_SER_NUM_field", Help : "_Help_for_Physical_Block_DEVICE_SER_NUM_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_SER_NUM.Label",
		"1a4e89e0-b93a-4f0a-8c0b-80eaa7b3f912","Serial number","Label of Physical Block 'DEVICE_SER_NUM' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_SER_NUM.Help",
		"4d779b1b-59d5-40ab-8ea0-9b93d30a02c0","Device Serial number","Help for Physical Block 'DEVICE_SER_NUM' field")]
		[DeviceParameter]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 16)]
		[NoConstraints]
		public StringDataObject DEVICE_SER_NUM = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DIAGNOSIS_field", Help : "_Help_for_Physical_Block_DIAGNOSIS_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS.Label",
		"fb38ce6a-d516-47f4-9abf-5826b6b86bc1","Diagnosis","Label of Physical Block 'DIAGNOSIS' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS.Help",
		"ac960b8b-4720-41d2-a899-a237c345ab0c","","Help for Physical Block 'DIAGNOSIS' field")]
		[DeviceParameter]
		[DynamicBitEnumerationDefault(0)]
		[NoConstraints]
		[ConstantDeviceFilter(typeof(ByteArrayToU32))]
		public GenericNonExtendableBitEnumerationDataObject<EDiagnosis_PAProfile> DIAGNOSIS = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DIAGNOSIS_EXTENSION_field", Help : "_Help_for_Physical_Block_DIAGNOSIS_EXTENSION_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS_EXTENSION.Label",
		"51b433bf-f2ec-4212-8206-c446cc56e0e3","Extended diagnosis","Label of Physical Block 'DIAGNOSIS_EXTENSION' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS_EXTENSION.Help",
		"c70992a4-dcde-4538-80e0-1737a0f92f18","","Help for Physical Block 'DIAGNOSIS_EXTENSION' field")]
		[DeviceParameter]
		[NoConstraints]
		public ByteArrayDataObject DIAGNOSIS_EXTENSION = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DIAGNOSIS_MASK_field", Help : "_Help_for_Physical_Block_DIAGNOSIS_MASK_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS_MASK.Label",
		"53c1dfed-7d68-4028-bd98-8d92dc1ce5ad","Diagnosis mask","Label of Physical Block 'DIAGNOSIS_MASK' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS_MASK.Help",
		"3c561a23-b70c-4c02-991b-e05b94fbcbd6","","Help for Physical Block 'DIAGNOSIS_MASK' field")]
		[DeviceParameter]
		[DynamicBitEnumerationDefault(0)]
		[NoConstraints]
		[ConstantDeviceFilter(typeof(ByteArrayToU32))]
		public GenericNonExtendableBitEnumerationDataObject<EDiagnosis_PAProfile> DIAGNOSIS_MASK = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DIAGNOSIS_MASK_EXTENSION_field", Help : "_Help_for_Physical_Block_DIAGNOSIS_MASK_EXTENSION_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS_MASK_EXTENSION.Label",
		"1b1a11ab-19f6-4791-8a6b-f2f9566556d8","Extended diagnosis mask","Label of Physical Block 'DIAGNOSIS_MASK_EXTENSION' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DIAGNOSIS_MASK_EXTENSION.Help",
		"82ad685c-49d7-423f-a076-86981def052a","","Help for Physical Block 'DIAGNOSIS_MASK_EXTENSION' field")]
		[DeviceParameter]
		[NoConstraints]
		public ByteArrayDataObject DIAGNOSIS_MASK_EXTENSION = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DEVICE_CERTIFICATION_field", Help : "_Help_for_Physical_Block_DEVICE_CERTIFICATION_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_CERTIFICATION.Label",
		"9069e517-6eda-4c37-a755-53fa8d4e49c8","Certification","Label of Physical Block 'DEVICE_CERTIFICATION' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_CERTIFICATION.Help",
		"379c7c0d-4a21-4493-ada6-bba89eada5d7","Device Certification","Help for Physical Block 'DEVICE_CERTIFICATION' field")]
		[DeviceParameter]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
		[NoConstraints]
		public StringDataObject DEVICE_CERTIFICATION = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_WRITE_LOCKING_field", Help : "_Help_for_Physical_Block_WRITE_LOCKING_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.WRITE_LOCKING.Label",
		"3547f5f1-0632-475a-b4e2-ff56fd777897","Write protection","Label of Physical Block 'WRITE_LOCKING' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.WRITE_LOCKING.Help",
		"97acc593-b0be-4e72-ad31-54228b4ba488","Software write protection","Help for Physical Block 'WRITE_LOCKING' field")]
		[NoConstraints]
		[DAWritable]		
		[DeviceParameterWritable]		
		[ConstantDeviceFilter(0, typeof(U16ToBoolean),0,2457)]
		public BooleanDataObject WRITE_LOCKING = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_FACTORY_RESET_field", Help : "_Help_for_Physical_Block_FACTORY_RESET_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.FACTORY_RESET.Label",
		"b2f4ea31-f572-4e83-b86c-95b37ec2a849","Reset","Label of Physical Block 'FACTORY_RESET' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.FACTORY_RESET.Help",
		"cd6678bb-5e58-4615-b382-c9493fbf034c","Reset","Help for Physical Block 'FACTORY_RESET' field")]
		[DynamicEnumerationDefault(0)]
		[DynamicEnumerationEnum(typeof(EFactoryReset))]
		[NoConstraints]
		[DAWritable]		
		[DeviceParameterWritable]		
		[ConstantDeviceFilter(0, typeof(U16ToI32))]
		public EnumerationDataObject FACTORY_RESET = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_HW_WRITE_PROTECTION_field", Help : "_Help_for_Physical_Block_HW_WRITE_PROTECTION_field"
		/// </summary>
		[DynamicLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.HW_WRITE_PROTECTION.Label",
		"614bee87-ee5a-4e75-9228-f248b6727731","Write protection","Label of Physical Block 'HW_WRITE_PROTECTION' field")]
		[DynamicHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.HW_WRITE_PROTECTION.Help",
		"279feee3-9d46-445d-a062-c7aac2892007","Hardware write protection","Help for Physical Block 'HW_WRITE_PROTECTION' field")]
		[DynamicEnumerationDefault(0)]
		[DynamicEnumerationEnum(typeof(EWriteProtection))]
		[NoConstraints]
		[DeviceParameter]
		[ConstantDeviceFilter(typeof(U8ToI32))]
		public NonExtendableEnumerationDataObject HW_WRITE_PROTECTION = null;
		
		/// <summary>
		/// FEATURE is a composite DS_68_DataRecord. It carries only DeviceParameter, with no label,
		/// help, constraint or filter attribute, unlike every other field in this class.
		/// </summary>
		[DeviceParameter]
		public DS_68_DataRecord FEATURE = null;
		#endregion
	}
}
