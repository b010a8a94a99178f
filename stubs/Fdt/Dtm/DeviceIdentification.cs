// Stand-in for the FDT 2 core library: device identification of Fdt.Dtm (DeviceIdentValue<T>,
// DeviceScanValue, RegularExpression, DeviceIdentInfo, DeviceScanInfo and the protocol bases
// ProtocolDeviceIdentInfo and ProtocolDeviceScanInfo that the protocol libraries derive from).
using System;
using System.Runtime.Serialization;
using Fdt.Dtm.Network;

namespace Fdt.Dtm
{
    /// <summary>
    /// A regular expression a device identification value may be matched against.
    /// </summary>
    [DataContract]
    public class RegularExpression
    {
        [DataMember(IsRequired = true)]
        public string Text { get; set; }

        public RegularExpression(string text)
        {
            this.Text = text;
        }
    }

    /// <summary>
    /// An identification value under its protocol specific name: either a value or the regular
    /// expressions that matching values satisfy.
    /// </summary>
    [DataContract]
    public class DeviceIdentValue<T>
    {
        [DataMember(IsRequired = false)]
        public string ProtocolSpecificName { get; set; }

        [DataMember(IsRequired = false)]
        public T Value { get; set; }

        [DataMember(IsRequired = false)]
        public FdtList<RegularExpression> RegularExpressions { get; set; }

        public DeviceIdentValue()
        {
        }

        public DeviceIdentValue(string protocolSpecificName, T value)
        {
            this.ProtocolSpecificName = protocolSpecificName;
            this.Value = value;
        }

        public DeviceIdentValue(string protocolSpecificName, FdtList<RegularExpression> regularExpressions)
        {
            this.ProtocolSpecificName = protocolSpecificName;
            this.RegularExpressions = regularExpressions;
        }
    }

    /// <summary>
    /// A scanned value under its protocol specific name.
    /// </summary>
    [DataContract]
    public class DeviceScanValue
    {
        [DataMember(IsRequired = true)]
        public string ProtocolSpecificName { get; set; }

        [DataMember(IsRequired = false)]
        public string Value { get; set; }

        public DeviceScanValue(string protocolSpecificName, string value)
        {
            this.ProtocolSpecificName = protocolSpecificName;
            this.Value = value;
        }
    }

    /// <summary>
    /// The protocol independent view of a device type's identification, which a frame uses to
    /// find a fitting device DTM.
    /// </summary>
    [DataContract]
    public abstract class DeviceIdentInfo
    {
        public Guid ProtocolId => GetProtocolId();

        public DeviceIdentValue<string> ManufacturerId => TransformManufacturerId();

        public DeviceIdentValue<string> DeviceTypeId => TransformDeviceTypeId();

        public DeviceIdentValue<string> SoftwareRevision => TransformSoftwareRevision();

        public DeviceIdentValue<string> HardwareRevision => TransformHardwareRevision();

        public DeviceIdentValue<string> ProtocolIdentificationProfile => TransformProtocolIdentificationProfile();

        public FdtList<DeviceIdentValue<string>> ProtocolSpecificProperties => TransformProtocolSpecificProperties();

        [DataMember(IsRequired = false)]
        public FdtList<DeviceIdentValue<string>> DeviceSpecificProperties { get; set; }

        protected abstract Guid GetProtocolId();

        protected abstract DeviceIdentValue<string> TransformManufacturerId();

        protected abstract DeviceIdentValue<string> TransformDeviceTypeId();

        protected abstract DeviceIdentValue<string> TransformSoftwareRevision();

        protected abstract DeviceIdentValue<string> TransformHardwareRevision();

        protected abstract DeviceIdentValue<string> TransformProtocolIdentificationProfile();

        protected abstract FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties();
    }

    /// <summary>
    /// Base of a protocol's identification info: the protocol's own values turn into the
    /// protocol independent ones through the Transform methods.
    /// </summary>
    [DataContract]
    public abstract class ProtocolDeviceIdentInfo : DeviceIdentInfo
    {
        /// <summary>
        /// The value (as text) or the regular expressions of an identification value under the
        /// given name; null when there is no value.
        /// </summary>
        protected DeviceIdentValue<string> TransformSingleValue<T>(string name, DeviceIdentValue<T> value)
        {
            if (value == null)
            {
                return null;
            }

            if (value.RegularExpressions != null)
            {
                return new DeviceIdentValue<string>(name, value.RegularExpressions);
            }

            return new DeviceIdentValue<string>(name, value.Value == null ? null : value.Value.ToString());
        }
    }

    /// <summary>
    /// The protocol independent view of a device found by a scan.
    /// </summary>
    [DataContract]
    public abstract class DeviceScanInfo
    {
        public Guid ProtocolId => GetProtocolId();

        public PhysicalLayer PhysicalLayer => GetPhysicalLayer();

        public DeviceAddress Address => GetAddress();

        public DeviceScanValue ManufacturerId => TransformManufacturerId();

        public DeviceScanValue DeviceTypeId => TransformDeviceTypeId();

        public DeviceScanValue SoftwareRevision => TransformSoftwareRevision();

        public DeviceScanValue HardwareRevision => TransformHardwareRevision();

        public DeviceScanValue SerialNumber => TransformSerialNumber();

        public DeviceScanValue Tag => TransformTag();

        public DeviceScanValue ProtocolIdentificationProfile => TransformProtocolIdentificationProfile();

        public FdtList<DeviceScanValue> ProtocolSpecificProperties => TransformProtocolSpecificProperties();

        [DataMember(IsRequired = false)]
        public FdtList<DeviceScanValue> DeviceSpecificProperties { get; set; }

        protected abstract Guid GetProtocolId();

        protected abstract PhysicalLayer GetPhysicalLayer();

        protected abstract DeviceAddress GetAddress();

        protected abstract DeviceScanValue TransformManufacturerId();

        protected abstract DeviceScanValue TransformDeviceTypeId();

        protected abstract DeviceScanValue TransformSoftwareRevision();

        protected abstract DeviceScanValue TransformHardwareRevision();

        protected abstract DeviceScanValue TransformSerialNumber();

        protected abstract DeviceScanValue TransformTag();

        protected abstract DeviceScanValue TransformProtocolIdentificationProfile();

        protected abstract FdtList<DeviceScanValue> TransformProtocolSpecificProperties();
    }

    /// <summary>
    /// Base of a protocol's scan result: the protocol's own values turn into the protocol
    /// independent ones through the Transform methods.
    /// </summary>
    [DataContract]
    public abstract class ProtocolDeviceScanInfo : DeviceScanInfo
    {
    }
}
