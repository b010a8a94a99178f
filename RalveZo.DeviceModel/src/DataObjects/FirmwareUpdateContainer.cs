/*
 * Declares the device parameters of a firmware download in the PhysicalBlock communication area: a
 * 32-bit command, an 8-bit status and a byte array of data.
 */
using PrireLin.Frameworks.DataObjects;
using System.Xml.Serialization;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Services.Implementation.Application.Communication;
using PrireLin.Frameworks.DataObjects.Filters;

namespace RalveZo.DeviceModel.DataObjects
{
    [TreenodeCommContextAttribute("Area", "PhysicalBlock")]
    public class FirmwareUpdateContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Command and data carry IgnoreImplicitCommunication and MayFail context entries and no
        /// constraints, so neither value is range-checked here.
        /// </summary>
        [DeviceParameterWritable]
        [ConstantContextEntry("IgnoreImplicitCommunication", true)]
        [NoConstraints]
        [ConstantContextEntry("MayFail", true)]
        public U32DataObject FIRMWAREDL_CMD;

        /// <summary>
        /// Status is only a DeviceParameter, not writable, and is also marked MayFail.
        /// </summary>
        [DeviceParameter]
        [ConstantContextEntry("MayFail", true)]
        [NoConstraints]
        public U8DataObject FIRMWAREDL_STATUS;

        [DeviceParameterWritable]
        [ConstantContextEntry("IgnoreImplicitCommunication", true)]
        [NoConstraints]
        [ConstantContextEntry("MayFail", true)]
        public ByteArrayDataObject FIRMWAREDL_DATA;
    }
}
