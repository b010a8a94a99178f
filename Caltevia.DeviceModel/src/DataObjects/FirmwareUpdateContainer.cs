using PrireLin.Frameworks.DataObjects;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// This container holds all DataObjects that are necessary for firmware update
	/// and are already part of the automatic firmware update mechanism or have a 
	/// own implementation in the infrastructure because they are generic enough.
	/// </summary>
	[TreenodeCommContext("Area", "PhysicalBlock")]
    public class FirmwareUpdateContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Command writes may fail without aborting, and reads of other data never send it
        /// implicitly.
        /// </summary>
        [DeviceParameterWritable]
        [NoConstraints]
        [ConstantContextEntry("MayFail", true)]
        [ConstantContextEntry("IgnoreImplicitCommunication", true)]
        public U32DataObject FIRMWAREDL_CMD;

        /// <summary>
        /// Read-only status; a failed read is tolerated.
        /// </summary>
        [DeviceParameter]
        [NoConstraints]
        [ConstantContextEntry("MayFail", true)]
        public U8DataObject FIRMWAREDL_STATUS;

        /// <summary>
        /// Download data is written only when sent on purpose, never as part of implicit
        /// communication.
        /// </summary>
        [DeviceParameterWritable]
        [NoConstraints]
        [ConstantContextEntry("MayFail", true)]
        [ConstantContextEntry("IgnoreImplicitCommunication", true)]
        public ByteArrayDataObject FIRMWAREDL_DATA;
    }
}
