/*
 * Extends the offline session with an address container. Address, PDTag, LinkId and Selector are
 * persistent, writable fields. Each has localized label and help text and its own top-level
 * context entry. PDTagDevice is a device parameter without a label. Its value passes through two
 * ordered filters, and it carries a "MayFail" context entry set to true.
 */
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
    /// <summary>
    /// Base class for all FF Session classes.
    /// </summary>
    public class FFOfflineSessionBase : OfflineSessionBase
    {
        public FFAddressContainer FFAddress;
    }

    public class FFAddressContainer : DataObjectContainerBase
    {
        /// <summary>
        /// ToplevelContextInformationAttribute is the same attribute as the shorter
        /// ToplevelContextInformation form used on the other fields.
        /// </summary>
        [ToplevelContextInformationAttribute("FFAddress")]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "Address", "339507b6-0af2-4810-91f1-8f7d9932bbdf", "Address", "Device Model Parameter")]
        [NoConstraints]
        [DAWritable]
        [Persistent]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "Address_Help", "6c11c37d-9d63-484a-9cd5-b61a52110d7d", "Address of the device", "Device Model Parameter")]
        public U8DataObject Address;
        
        /// <summary>
        /// PDTag is the persistent, writable field; PDTagDevice below is a separate device
        /// parameter.
        /// </summary>
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFPdTag", "5b2d9c17-7851-422f-a275-c6b418530381", "PD Tag", "Device Model Parameter")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFPdTag_Help", "4309cf19-8696-4833-b241-2d88adf929e7", "PD Tag of the device", "Device Model Parameter")]
        [DAWritable]
        [ToplevelContextInformation("FFPDTags")]
        [NoConstraints]
        [Persistent]
        public StringDataObject PDTag;

        /// <summary>
        /// The filters are numbered 0 and 1, and the second is given 32 as its extra argument.
        /// Unlike PDTag, this field is not labelled, writable or persistent.
        /// </summary>
        [NoConstraints]
        [ConstantDeviceFilter(0, typeof(Filters.ByteArrayToASCIIString))]
        [ConstantDeviceFilter(1, typeof(Filters.StringPadAndTrimRight), new object[] { 32 })]
        [ConstantContextEntry("MayFail", true)]
        [DeviceParameter]
        public StringDataObject PDTagDevice;
        
        /// <summary>
        /// LinkId uses U16DataObject, while Address and Selector use U8DataObject.
        /// </summary>
        [NoConstraints]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFLinkId", "1b9e9f7a-4d4c-47fb-ab27-287eb229da04", "Link Id", "Device Model Parameter")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFLink_Help", "bffba4e4-c67c-49a0-96a8-6df7b6185952", "Id of the link the device is connected to (see communication device)", "Device Model Parameter")]
        [DAWritable]
        [ToplevelContextInformation("FFLinkId")]
        [Persistent]
        public U16DataObject LinkId;

        [NoConstraints]
        [DAWritable]
        [ConstantLabel("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFSelector", "2736b54e-a6cf-43f9-b9a2-71e1e2ee206f", "Selector", "Device Model Parameter")]
        [ConstantHelp("PrireLin.DataObjects.ProtocolSpecific.FF.Strings", "FFSelector_Help", "e3922a37-7bac-44ab-ae06-4a389698b27b", "VCR Selector for HSE/H1 Bridges (see communication device)", "Device Model Parameter")]
        [ToplevelContextInformation("FFSelector")]
        [Persistent]
        public U8DataObject Selector;
    }
}
