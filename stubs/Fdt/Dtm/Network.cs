// Stand-in for the FDT 2 core library: Fdt.Dtm.Network (PhysicalLayer, DeviceAddress,
// DeviceAddress<T> and the protocol bases ProtocolDeviceAddress and ProtocolNetworkData).
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network
{
    /// <summary>
    /// A physical layer a protocol runs on, known to all components by its id.
    /// </summary>
    [DataContract]
    public class PhysicalLayer
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        public PhysicalLayer(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
    }

    /// <summary>
    /// Base of a protocol's device address; a protocol tells how its address reads as text.
    /// </summary>
    [DataContract]
    public abstract class ProtocolDeviceAddress : FdtDatatype<ProtocolDeviceAddress>
    {
        /// <summary>
        /// The address as text, in the form the protocol gives it.
        /// </summary>
        public string TransformedAddress => TransformDeviceAddress();

        protected abstract string TransformDeviceAddress();
    }

    /// <summary>
    /// The protocol independent view of a device address: its key and its text.
    /// </summary>
    public abstract class DeviceAddress
    {
        /// <summary>
        /// Addresses with one key stand for one device.
        /// </summary>
        public int Key { get; private set; }

        public abstract string Address { get; }

        protected DeviceAddress(int key)
        {
            this.Key = key;
        }
    }

    /// <summary>
    /// A device address that carries the protocol's own address.
    /// </summary>
    public class DeviceAddress<T> : DeviceAddress where T : ProtocolDeviceAddress
    {
        public T ProtocolAddress { get; private set; }

        public DeviceAddress(int key, T protocolAddress)
            : base(key)
        {
            this.ProtocolAddress = protocolAddress;
        }

        public override string Address => this.ProtocolAddress == null ? null : this.ProtocolAddress.TransformedAddress;
    }

    /// <summary>
    /// Base of a protocol's network settings of a device.
    /// </summary>
    [DataContract]
    public abstract class ProtocolNetworkData : FdtDatatype<ProtocolNetworkData>
    {
        public bool IsWritable => GetIsWritable();

        protected abstract bool GetIsWritable();
    }
}
