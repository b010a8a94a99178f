using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Obtanor
{
    /// <summary>
    /// Obtanor Device Address datatype.
    /// </summary>
    [DataContract]
    public sealed class ObtanorDeviceAddress : ProtocolDeviceAddress
    {
        /// <summary>
        /// Bus address of a device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte BusAddress { get; set; }

        /// <summary>
        /// Device Readible (Required by NIs)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsReadable { get; set; }

        /// <summary>
        /// Device Writeable (Required by NIs)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsWritable { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public ObtanorDeviceAddress() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="busAddress">BusAddress</param>
        public ObtanorDeviceAddress(byte busAddress)
        {
            // A byte admits 0 to 255; no range check is made here, so any byte is stored.
            BusAddress = busAddress;
        }

        /// <summary>
        /// The address text is the decimal bus address only, for example 5 becomes "5", with no
        /// padding.
        /// </summary>
        protected override string TransformDeviceAddress()
        {
            return BusAddress.ToString();
        }


    }
}
