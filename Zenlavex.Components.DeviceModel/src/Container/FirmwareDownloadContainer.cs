/*
 * Declares the device parameters for firmware download: a writable 32-bit command, a status read
 * from the device as an EFirmwareDownloadStatus value, and a writable data block.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using Zenlavex.Components.DeviceModel.DataObjects;

namespace Zenlavex.Components.DeviceModel.Container
{
    public class FirmwareDownloadContainer : DataObjectContainerBase
    {
        /// <summary>
        /// The two writable members, this and FIRMWAREDL_DATA, both carry MayFail and
        /// IgnoreImplicitCommunication.
        /// </summary>
        [ConstantContextEntry("MayFail", true)]
        [ConstantContextEntry("IgnoreImplicitCommunication", true)]
        [NoConstraints]
        [DeviceParameterWritable]
        public U32DataObject FIRMWAREDL_CMD;

        [NoConstraints]
        [DeviceParameter]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        public GenericNonExtendableEnumerationDataObject<EFirmwareDownloadStatus> FIRMWAREDL_STATUS;

        [NoConstraints]
        [ConstantContextEntry("IgnoreImplicitCommunication", true)]
        [DeviceParameterWritable]
        [ConstantContextEntry("MayFail", true)]
        public ByteArrayDataObject FIRMWAREDL_DATA;
    }
}
