/*
 * Declares the Physical Block parameters that can be set offline and written to the device, plus
 * the read-only diagnostic event switch record, which PhysicalBlock extends with device data. The
 * three text fields are checked against the printable-ASCII pattern [ -~]* with numbers 0 and 32
 * or 16. These numbers match the width passed to their StringPadAndTrimRight filter. The three
 * text fields are checked only for session edits, through
 * StringRegexValidationMatchWhenSessionModifiedConstraint.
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
	/// Labels and help here use the Constant attributes. Apart from DIAG_EVENT_SWITCH, every field
	/// is marked DeviceParameterWritable and DAWritable. LOCAL_OP_ENA defaults to true through
	/// U16ToBoolean with arguments 1 and 0. The two selector enumerations convert through U8ToI32
	/// with their own enumeration defaults. The class assigns none of its fields, so each stays
	/// null until populated from outside.
	/// </summary>
	public class PhysicalBlockOffline : DataObjectContainerBase
	{	
		#region data members 
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DESCRIPTOR_field", Help : "_Help_for_Physical_Block_DESCRIPTOR_field"
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DESCRIPTOR.Label",
		"2b1f236a-0097-4433-ad3f-f35423b23542","Description","Label of Physical Block 'DESCRIPTOR' field")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DESCRIPTOR.Help",
		"d43fa594-6256-4369-92c1-6c639fe9223e","An additional description of the measuring point can be entered within the plant or process via this parameter","Help for Physical Block 'DESCRIPTOR' field")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 32)] 
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint),EConstraintDependencyUsage.SessionOnly)]
		[DAWritable]		
		[DeviceParameterWritable]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
		public StringDataObject DESCRIPTOR = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DEVICE_MESSAGE_field", Help : "_Help_for_Physical_Block_DEVICE_MESSAGE_field"
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_MESSAGE.Label",
		"03489219-1cad-46dc-a09c-9cb460c350e3","Message","Label of Physical Block 'DEVICE_MESSAGE' field")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_MESSAGE.Help",
		"a175214a-7a94-4751-8d4b-cdd7c9bea744","An additional description of the device can be entered within the plant or process via this parameter","Help for Physical Block 'DEVICE_MESSAGE' field")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 32)] 
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint),EConstraintDependencyUsage.SessionOnly)]
		[DAWritable]		
		[DeviceParameterWritable]
		public StringDataObject DEVICE_MESSAGE = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_DEVICE_INSTAL_DATE_field", Help : "_Help_for_Physical_Block_DEVICE_INSTAL_DATE_field"
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_INSTAL_DATE.Label",
		"f75779ca-62dd-46fa-8ecb-320a847659b8","Installation date","Label of Physical Block 'DEVICE_INSTAL_DATE' field")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.DEVICE_INSTAL_DATE.Help",
		"cd510413-d857-477d-a0b5-fdb32dd22006","User parameter to enter the date on which the device has been installed in the plant","Help for Physical Block 'DEVICE_INSTAL_DATE' field")]
		[ConstantStringValidationRegex(@"[ -~]*", 0, 16)] 
		[DAWritable]		
		[Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint),EConstraintDependencyUsage.SessionOnly)]
		[DeviceParameterWritable]		
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 16)]
		[ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
		public StringDataObject DEVICE_INSTAL_DATE = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_LOCAL_OP_ENA_field", Help : "_Help_for_Physical_Block_LOCAL_OP_ENA_field"
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.LOCAL_OP_ENA.Label",
		"59dec4f3-b5d1-4236-a53d-07371e4bb8f2","Local Operation Enabled","Label of Physical Block 'LOCAL_OP_ENA' field")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.LOCAL_OP_ENA.Help",
		"a267aeae-18a9-402f-9906-34565c492f71","Local Operation Enabled","Help for Physical Block 'LOCAL_OP_ENA' field")]
		[ConstantBooleanDefault(true)]
		[NoConstraints]
		[DeviceParameterWritable]		
		[ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.U16ToBoolean),1,0)]
		[DAWritable]
		public BooleanDataObject LOCAL_OP_ENA = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_IDENT_NUMBER_SELECTOR_field", Help : "_Help_for_Physical_Block_IDENT_NUMBER_SELECTOR_field"
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.IDENT_NUMBER_SELECTOR.Label",
		"247c66a1-a9a9-4edb-9f5c-afc8448cf956","Ident Number","Label of Physical Block 'IDENT_NUMBER_SELECTOR' field")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.IDENT_NUMBER_SELECTOR.Help",
		"a0b75d48-b007-4b48-9c6f-c56534c709ce","OBTANOR Ident Number","Help for Physical Block 'IDENT_NUMBER_SELECTOR' field")]
		[DynamicEnumerationDefault(127)]
		[DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.EIdentNumberSelection))]
		[NoConstraints]
		[DAWritable]		
		[DeviceParameterWritable]		
		[ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToI32))]
		public NonExtendableEnumerationDataObject IDENT_NUMBER_SELECTOR = null;
		
		/// <summary>
		/// Label : "_Label_of_Physical_Block_COND_STATUS_DIAG_field", Help : "_Help_for_Physical_Block_COND_STATUS_DIAG_field"
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.COND_STATUS_DIAG.Label",
		"59b6d29d-63bc-46f1-88b9-49f029a9779f","Diagnostic mode","Label of Physical Block 'COND_STATUS_DIAG' field")]
		[ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings","PhysicalBlock.COND_STATUS_DIAG.Help",
		"9b92e338-c2f0-4125-aaec-fd4a8cbd026c","Indicates whether Classic or Condensed diagnosis information is generated by device","Help for Physical Block 'COND_STATUS_DIAG' field")]
		[DynamicEnumerationDefault(1)]
		[DynamicEnumerationEnum(typeof(PrireLin.Services.ProtocolSpecific.Obtanor.ECondensedStatusDiag))]
		[NoConstraints]
		[DAWritable]		
		[DeviceParameterWritable]		
		[ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToI32))]
		public NonExtendableEnumerationDataObject COND_STATUS_DIAG = null;
		
		/// <summary>
		/// DIAG_EVENT_SWITCH is only a DeviceParameter, so it is read but not written. Its 50-byte
		/// layout is packed and unpacked by DiagEventSwitchRecord.RecordDeviceValue, not by filter
		/// attributes.
		/// </summary>
		[DeviceParameter]
		public DiagEventSwitchRecord DIAG_EVENT_SWITCH = null;
		#endregion
	}
}
