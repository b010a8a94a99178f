/*
 * Declares four string parameters, each marked device-writable, persisted and DA-writable, and
 * tagged with the Offline refresh type. Each field runs a ByteArrayToASCIIString filter at
 * position 0 and a StringPadRight filter at position 1, and is checked by a
 * StringRegexValidationMatchConstraint. The fields differ only in their labels, help texts and
 * length values.
 */
using System;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    /// <summary>
    /// The order of the attributes differs from field to field. The explicit ConstantDeviceFilter
    /// positions, not their listing order, set which filter is 0 and which is 1.
    /// </summary>
    public class OfflineIdentificationMaintenanceContainer: DataObjectContainerBase
    {
		/// <summary>
		/// The pad width given to StringPadRight (54) equals the last ConstantStringValidationRegex
		/// argument, so change both together when resizing this field.
		/// </summary>
		[DeviceParameterWritable()]
		[ConstantStringValidationRegex(".*", 0, 54)]
		[ConstantHelp("PrireLin.DataObjects.Strings", "IM_Descriptor_Help", "42ad1014-fccf-46c3-807d-78f8121907f9", "Descriptor (I&M)", "System device model parameter")]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadRight), new Object[] { 54 })]
		[ConstantLabel("PrireLin.DataObjects.Strings", "IM_Descriptor", "b21a1a0e-046b-493e-85ef-1e421b418d3e", "Descriptor", "System device model parameter")]
		[ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
		[Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.StringRegexValidationMatchConstraint))]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Offline)]
		[Persistent(), DAWritable()]
		public StringDataObject DESCRIPTOR;
		/// <summary>
		/// Same pattern, with a width of 22 in both the pad filter and the regex arguments.
		/// </summary>
		[ConstantLabel("PrireLin.DataObjects.Strings", "IM_Location", "8fa0dc43-78a6-4ed1-af5d-3fdd3c5f7e25", "Location", "System device model parameter")]
		[DeviceParameterWritable()]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadRight), new Object[] { 22 })]
		[Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.StringRegexValidationMatchConstraint))]
		[Persistent(), DAWritable()]
		[ConstantStringValidationRegex(".*", 0, 22)]
		[ConstantHelp("PrireLin.DataObjects.Strings", "IM_Location_Help", "535a0674-7cf0-4478-86dc-48972d14e50e", "Mounting Location for the devices", "System device model parameter")]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Offline)]
        [ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
		public StringDataObject LOCATION;
		/// <summary>
		/// Width 16 in both the pad filter and the regex arguments, again to be kept in step.
		/// </summary>
		[DeviceParameterWritable()]
		[ConstantStringValidationRegex(".*", 0, 16)]
		[ConstantHelp("PrireLin.DataObjects.Strings", "IM_InstallDate_Help", "f8291827-f48a-4886-aa81-0abe22eba4ea", "Installation date of the devices", "System device model parameter")]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadRight), new Object[] { 16 })]
		[ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
		[ConstantLabel("PrireLin.DataObjects.Strings", "IM_InstallDate", "79162c42-c937-499b-9948-1516af6e0cd1", "Installation Date", "System device model parameter")]
		[Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.StringRegexValidationMatchConstraint))]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Offline)]
		[Persistent(), DAWritable()]
		public StringDataObject INSTALL_DATE;
		/// <summary>
		/// Width 54, matching DESCRIPTOR; the attributes are listed in yet another order but carry
		/// the same settings.
		/// </summary>
		[ConstantHelp("PrireLin.DataObjects.Strings", "IM_Signature_Help", "6b16cdec-f2b6-4aca-910c-46a588c85ae1", "Signature (I&M)", "System device model parameter")]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadRight), new Object[] { 54 })]
		[ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
		[DeviceParameterWritable()]
		[Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.StringRegexValidationMatchConstraint))]
		[ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Offline)]
		[Persistent(), DAWritable()]
		[ConstantStringValidationRegex(".*", 0, 54)]
		[ConstantLabel("PrireLin.DataObjects.Strings", "IM_Signature", "5cf35ca6-01ee-4d8b-b2e4-a403a3fc45d1", "Signature", "System device model parameter")]
		public StringDataObject SIGNATURE;
    }
}
