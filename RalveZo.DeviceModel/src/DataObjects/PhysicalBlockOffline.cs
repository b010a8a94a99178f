/*
 * Describes a physical block of a device as a container of data objects. The class has no logic of
 * its own: all it adds is declared in attribute metadata on its fields. That metadata sets labels
 * and help texts from a string resource, converters for values going to and from the device,
 * validation rules, persistence, refresh type and a relative write priority. Three constant
 * strings act as fallback identity text. The remaining fields are editable device parameters
 * grouped by the data-structure regions named in the file. The class attribute files this
 * container under the "Area" / "PhysicalBlock" tree node context.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using CommContext = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext;

namespace RalveZo.DeviceModel.DataObjects
{
	/// <summary>
	/// Integrated Physical Block
	/// </summary>
    [TreenodeCommContext("Area", "PhysicalBlock")]
    public class PhysicalBlockOffline : DataObjectContainerBase
	{
        /// <summary>
        /// Partial standard container for standard physical block parameters
        /// </summary>
        [ApplyTo("TAG_DESC", typeof(ConstantStringValidationRegexAttribute), "[ -~]*", 0, 32)]
        [ApplyTo("TAG_DESC", typeof(DynamicHelpAttribute), "RalveZo.DeviceModel.Strings", "PhysicalBlock.TAG_DESC.Help", "72313544-3724-4260-b22c-de8225a12439", @"Tag of device", ".")]
        [ApplyTo("TAG_DESC", typeof(ConstantDeviceFilterAttribute), 1, typeof(StringPadAndTrimRight), 32)]
        [ApplyTo("STRATEGY", typeof(DAWritableAttribute))]
        [ApplyTo("TARGET_MODE", typeof(DeviceAccessDeniedAttribute))]
        [ApplyTo("ALERT_KEY", typeof(DAWritableAttribute))]
        [ApplyTo("TAG_DESC", typeof(ConstraintAttribute), typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [ApplyTo("TAG_DESC", typeof(ConstantDeviceFilterAttribute), 0, typeof(ByteArrayToASCIIString))]
        [ApplyTo("TAG_DESC", typeof(DAWritableAttribute))]
        public class StdPhyBlockParameters : PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.StdBlockParameters
		{
		}

        /// <summary>
        /// The nested StdPhyBlockParameters type adds nothing but attributes. Its ApplyTo entries
        /// target members it inherits by name. TAG_DESC gets the same treatment as DESCRIPTOR
        /// below: a printable-ASCII pattern with bounds 0 and 32, a byte-array-to-ASCII filter at
        /// index 0, a pad-and-trim filter with 32 at index 1, a session-modified regex constraint
        /// and DA write access. STRATEGY and ALERT_KEY are only marked DA-writable, while
        /// TARGET_MODE is marked with DeviceAccessDenied. Renaming an inherited member silently
        /// detaches its ApplyTo entry, because the link is a plain string.
        /// </summary>
        public StdPhyBlockParameters StdBlockParameters;

		#region static parameters
		/// <summary>
		/// "last resort" for getting a valid device description if everything else fails
		/// </summary>
        [ConstantStringDefault("Dordevel+Quadalio")]
		[ConstantLabel("RalveZo.DeviceModel.Strings", "Manufacturer_Static.Label", "442f893b-c083-4478-8df2-9b153474c03b", "Manufacturer", "Label for (static) text shown as manufacturer in various places of DTM.")]
		[ConstantHelp("RalveZo.DeviceModel.Strings", "Manufacturer_Static.Help", "cf346098-08f8-4cd7-8fc0-a9abed14bdc5", "Manufacturer", "Help for (static) text shown as manufacturer in various places of DTM.")]
        [NoConstraints]
		public StringDataObject Manufacturer_Static;

		/// <summary>
		/// "last resort" for getting a valid device description if everything else fails
		/// </summary>
        [ConstantStringDefault("*D0-TI-Ex8.PA.*")]
        [ConstantLabel("RalveZo.DeviceModel.Strings", "DeviceId_Static.Label", "15724e76-b2b9-4641-8491-9f56a0fa70f2", "Device ID", "Label for (static) text shown as device description in various places of DTM.")]
        [ConstantHelp("RalveZo.DeviceModel.Strings", "DeviceId_Static.Help", "8cffea0f-14fa-4cb9-838b-a3dc7aff2504", "Device ID", "Help for (static) text shown as device description in various places of DTM.")]
        [NoConstraints]
		public StringDataObject DeviceId_Static;
		
		/// <summary>
		/// "last resort" for getting a valid device description if everything else fails
		/// </summary>
        [ConstantStringDefault("Temperature Multi Input Device")]
        [ConstantLabel("RalveZo.DeviceModel.Strings", "DeviceDescription_Static.Label", "9ea03586-f451-440a-b551-cf0d994d500b", "Device Description", "Label for (static) text shown as device description in various places of DTM.")]
		[ConstantHelp("RalveZo.DeviceModel.Strings", "DeviceDescription_Static.Help", "5e6b27e6-fafb-4dd1-ad0d-f288a9c7598f", "Device Description", "Help for (static) text shown as device description in various places of DTM.")]
        [NoConstraints]
		public StringDataObject DeviceDescription_Static;
        #endregion

		#region Standard and manufacturer specific parameters
        /// <summary>
        /// Free-text device parameter limited to printable ASCII, since the character class space
        /// through tilde covers codes 0x20 to 0x7E, with bounds 0 and 32. On receive, the raw bytes
        /// go through ByteArrayToASCIIString. On send, the text goes through StringPadAndTrimRight
        /// with 32, matching the validation bound. The constraint applies the regex check when the
        /// session value is modified, and the parameter is persisted and refreshed on idle.
        /// </summary>
        [ConstantWritePriority(1)]
        [ConstantLabel("RalveZo.DeviceModel.Strings", "PhysicalBlock.DESCRIPTOR.Label", "cdda5861-7e05-4ef3-b098-1c5fe4f1241e", "Description", "Label of Physical Block 'DESCRIPTOR' field")]
        [ConstantHelp("RalveZo.DeviceModel.Strings", "PhysicalBlock.DESCRIPTOR.Help", "9c1cc640-271b-4cb5-a216-4cbcf698fc09", "An additional description of the measuring point can be entered within the plant or process via this parameter", "Help for Physical Block 'DESCRIPTOR' field")]
       	[ConstantDeviceFilter((int)EDeviceFilterDirection.Receive, typeof(ByteArrayToASCIIString))]
       	[ConstantDeviceFilter((int)EDeviceFilterDirection.Send, typeof(StringPadAndTrimRight), 32)]
        [ConstantStringValidationRegex("[ -~]*", 0, 32)]
        [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [Persistent]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [DeviceParameterWritable]
        [DAWritable]
		public StringDataObject DESCRIPTOR;

		
        /// <summary>
        /// Uses the same attribute set as DESCRIPTOR, with write priority 2 instead of 1. The 32 in
        /// the send filter and the 32 in the validation bound must stay equal, or an accepted value
        /// could differ from what is sent.
        /// </summary>
        [ConstantWritePriority(2)]
        [ConstantLabel("RalveZo.DeviceModel.Strings", "PhysicalBlock.DEVICE_MESSAGE.Label", "ead6b57a-5455-4681-9f2e-593d327bb991", "Message", "Label of Physical Block 'DEVICE_MESSAGE' field")]
        [ConstantHelp("RalveZo.DeviceModel.Strings", "PhysicalBlock.DEVICE_MESSAGE.Help", "8458e14b-77a4-4c90-90d1-9d1020cc895c", "An additional description of the Valve Coupler can be entered within the plant or process via this parameter", "Help for Physical Block 'DEVICE_MESSAGE' field")]
		[ConstantDeviceFilter((int)EDeviceFilterDirection.Receive, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter((int)EDeviceFilterDirection.Send, typeof(StringPadAndTrimRight), 32)]
        [ConstantStringValidationRegex("[ -~]*", 0, 32)]
        [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [Persistent]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [DeviceParameterWritable]
        [DAWritable]
        public StringDataObject DEVICE_MESSAGE;

        /// <summary>
        /// Uses the same pattern as DESCRIPTOR, but the send filter and validation use 16 instead
        /// of 32. Any change to the length must update both attributes together. The regex only
        /// restricts characters, so no date format is enforced here.
        /// </summary>
        [ConstantWritePriority(3)]
        [ConstantLabel("RalveZo.DeviceModel.Strings", "PhysicalBlock.DEVICE_INSTAL_DATE.Label", "f0ca8530-ce97-4ab8-a458-33ac746d6feb", "Installation date", "Label of Physical Block 'DEVICE_INSTAL_DATE' field")]
        [ConstantHelp("RalveZo.DeviceModel.Strings", "PhysicalBlock.DEVICE_INSTAL_DATE.Help", "001179bb-cab8-4ec1-be9a-bcc592c05a45", "User parameter to enter the date on which the device has been installed in the plant", "Help for Physical Block 'DEVICE_INSTAL_DATE' field")]
		[ConstantDeviceFilter((int)EDeviceFilterDirection.Receive, typeof(ByteArrayToASCIIString))]
		[ConstantDeviceFilter((int)EDeviceFilterDirection.Send, typeof(StringPadAndTrimRight), 16)]
        [ConstantStringValidationRegex("[ -~]*", 0, 16)]
        [Constraint(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
        [Persistent]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [DeviceParameterWritable]
        [DAWritable]
        public StringDataObject DEVICE_INSTAL_DATE;

		/// <summary>
		/// Enumeration read through U8ToI32, with no direction given for the filter. The selectable
		/// values are limited to three entries of EIdentNumberSelection, and the default
		/// ProfileSpecificMultiVar is one of them. Its write priority of 999 places it far from the
		/// 1 to 7 used by the other parameters in this class.
		/// </summary>
		[ConstantWritePriority(999)]
        [PrireLin.Frameworks.DataObjects.ConstantLabel("RalveZo.DeviceModel.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.Label", "c59ec0c1-0686-4715-940c-9189d1dd3877", "OBTANOR Ident Number", "Label of Physical Block 'IDENT_NUMBER_SELECTOR' field")]
        [PrireLin.Frameworks.DataObjects.ConstantHelp("RalveZo.DeviceModel.Strings", "PhysicalBlock.IDENT_NUMBER_SELECTOR.Help", "99dc5a65-7056-46e7-a893-eb59fb20dc7a", "This parameter indicates whether the manufacturer specific or profile specific GSD file shall be used", "Help for Physical Block 'IDENT_NUMBER_SELECTOR' field")]
        [PrireLin.Frameworks.DataObjects.ConstantDeviceFilter(typeof(U8ToI32))]
        [PrireLin.Frameworks.DataObjects.ConstantEnumerationEnum(typeof(EIdentNumberSelection), new int[] { (int)EIdentNumberSelection.ManufacturerSpecific_v3x, (int)EIdentNumberSelection.ProfileSpecific, (int)EIdentNumberSelection.ProfileSpecificMultiVar })]
        [PrireLin.Frameworks.DataObjects.ConstantEnumerationDefault((int)EIdentNumberSelection.ProfileSpecificMultiVar)]
        [PrireLin.Frameworks.DataObjects.NoConstraints()]
        [Persistent]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [DeviceParameterWritable]
        [DAWritable]
        public NonExtendableEnumerationDataObject IDENT_NUMBER_SELECTOR;
		#endregion

		#region DS-54 vendor specific parameter Physical Block
        /// <summary>
        /// Diagnostic mode enumeration typed by ECondensedStatusDiag, with CondensedDiagnosis as
        /// the default. The MayFail context entry is set to true, and an implicit write error
        /// message is declared. Together they give the user a readable message when a write is
        /// refused, with the message text naming data exchange as the likely cause.
        /// </summary>
        [ConstantWritePriority(6)]
        [PrireLin.Frameworks.DataObjects.ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.COND_STATUS_DIAG.Label", "67c2452b-36c6-4ff4-9988-94d290d31413", "Diagnostic mode", "Label of Physical Block 'COND_STATUS_DIAG' field")]
        [PrireLin.Frameworks.DataObjects.ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.Obtanor.Strings", "PhysicalBlock.COND_STATUS_DIAG.Help", "10c02c93-9146-41c3-bbc0-99c585755fda", "Indicates whether Classic or Condensed diagnosis information is generated by device", "Help for Physical Block 'COND_STATUS_DIAG' field")]
        [PrireLin.Frameworks.DataObjects.ConstantDeviceFilter(typeof(U8ToI32))]
        [PrireLin.Frameworks.DataObjects.ConstantEnumerationDefault((int)ECondensedStatusDiag.CondensedDiagnosis)]
        [ConstantImplicitWriteErrorMessage("RalveZo.DeviceModel.Strings", "PhysicalBlock.COND_STATUS_DIAG.WriteError.Message", "37f69b47-4aaa-495a-a124-2b68c8e177bf", "Changing of value failed! Most probably device is currently in DataExchange and this value may only be changed when not being in DataExchange.", "Message shown to user when writing of diag.mode (classic or condensed) failed (most probably because device is in DX")]
        [PrireLin.Frameworks.DataObjects.ConstantContextEntry("MayFail", true)]
        [NoConstraints()]
        [Persistent]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [DeviceParameterWritable]
        [DAWritable]
        public GenericNonExtendableEnumerationDataObject<PrireLin.Services.ProtocolSpecific.Obtanor.ECondensedStatusDiag> COND_STATUS_DIAG;

		/// <summary>
		/// A record-typed parameter rather than a single value. It carries only the refresh type,
		/// device-writable and write-priority attributes plus ApplicablePropagationInhibited. It
		/// declares no label, Persistent or DAWritable attributes, unlike its neighbours.
		/// </summary>
		[ConstantWritePriority(7)]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [DeviceParameterWritable]
        [ApplicablePropagationInhibited]
        public DiagEventSwitchRecord DIAG_EVENT_SWITCH;
		#endregion

		#region DS-51 vendor specific parameter Physical Block
		/// <summary>
		/// Enumeration of EAsicRejection with Reject_50_Hertz as the default. Only a
		/// receive-direction U8ToI32 filter is declared. No ConstantEnumerationEnum subset is
		/// given, so the attributes here place no limit on which EAsicRejection values may be
		/// offered.
		/// </summary>
		[ConstantLabel("RalveZo.DeviceModel.Strings", "PhysicalBlock.ASIC_REJECTION.Label", "a5862ba3-e8b4-4462-a23a-2ce07f609243", @"Frequency Rejection", "Label of Physical Block 'ASIC_REJECTION' field")]
		[ConstantHelp("RalveZo.DeviceModel.Strings", "PhysicalBlock.ASIC_REJECTION.Help", "f2e4164a-1c4d-4b83-b49b-aad53a4dd242", @"Frequency Rejection", "Help for Physical Block 'ASIC_REJECTION' field")]
		[DeviceParameterWritable]
        [ConstantWritePriority(4)]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
		[Persistent]
		[DAWritable]
		[ConstantDeviceFilter((int)EDeviceFilterDirection.Receive, typeof (U8ToI32))]
		// standard: 0
        [ConstantEnumerationDefault((int) EAsicRejection.Reject_50_Hertz)]
        [NoConstraints()]
        public GenericNonExtendableEnumerationDataObject<EAsicRejection> ASIC_REJECTION;
		#endregion
		#region DS-57 Physical Block
		/// <summary>
		/// Unit enumeration read through U16ToI32 in the receive direction, a 16-bit conversion
		/// unlike the 8-bit ones used for the other enumerations. The allowed values are limited to
		/// DegreeC, DegreeF, DegreeR and Kelvin, and the default DegreeC lies inside that list.
		/// </summary>
		[ConstantLabel("RalveZo.DeviceModel.Strings", "PhysicalBlock.BODY_TEMP_UNIT.Label", "92d21c28-8f0f-4978-81e1-82b5830d5b66", "Body Temperature Unit", "Label of Physical Block 'BODY_TEMP_UNIT' field")]
		[ConstantHelp("RalveZo.DeviceModel.Strings", "PhysicalBlock.BODY_TEMP_UNIT.Help", "66c9cf6b-8262-4adc-bc44-db705569ab2d", "Body Temperature Unit", "Help for Physical Block 'BODY_TEMP_UNIT' field")]
		[DeviceParameterWritable]
        [ConstantWritePriority(5)]
        [ConstantContextEntry("RefreshType", CommContext.RefreshType.IdleParameterRefresh)]
        [Persistent]
        [DAWritable]
        [NoConstraints()]
		[ConstantDeviceFilter((int) EDeviceFilterDirection.Receive, typeof (U16ToI32))]
		// standard: C
        [ConstantEnumerationDefault((int) EUnit.DegreeC)]
        [ConstantEnumerationEnum(typeof(EUnit), new int[] { (int)EUnit.DegreeC, (int)EUnit.DegreeF, (int)EUnit.DegreeR, (int)EUnit.Kelvin })]
		public NonExtendableEnumerationDataObject BODY_TEMP_UNIT;
		#endregion
        #region Constructors
		/// <summary>
		/// The constructor body is empty and no field in this class has an initialiser. Every data
		/// object field therefore stays null unless the DataObjectContainerBase constructor or
		/// other code assigns it.
		/// </summary>
		public PhysicalBlockOffline()
		{
		}
		#endregion
	}
}
