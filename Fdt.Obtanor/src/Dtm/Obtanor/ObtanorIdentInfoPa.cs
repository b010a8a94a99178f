/*
 * Holds the PA part of an identity pattern: eight members, each given as a value or a regular
 * expression. ProtocolSpecificIdentProperties turns them in a fixed order into labelled strings
 * through TransformSingleValue, and ObtanorDeviceIdentInfo appends its extension entry to that
 * list. These eight labels also form the tail of the ObtanorIdentInfoImPa list.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    [DataContract]
    public sealed class ObtanorIdentInfoPa : ObtanorBaseIdentInfo
    {
        /// <summary>
        /// Reported as "PA Hardware Revision", separate from the device-level "Hardware Revision"
        /// entry.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> PA_HardwareRevision { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> PA_SoftwareRevision { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> DeviceId { get; set; }

        /// <summary>
        /// For ushort members, a value with no pattern becomes decimal text, e.g. 0 gives "0".
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> Profile { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> ProfileRevision { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> ProfileSpecificType { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> DeviceRevision { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort> DeviceRevCompatibility { get; set; }

        /// <summary>
        /// Leaves every member null; assign all eight before ProtocolSpecificIdentProperties runs.
        /// </summary>
        public ObtanorIdentInfoPa()
        {
        }

        /// <summary>
        /// Arguments map one to one onto the properties, in declaration order.
        /// </summary>
        public ObtanorIdentInfoPa(
            DeviceIdentValue<string> pa_HardwareRevision,
            DeviceIdentValue<string> pa_SoftwareRevision,
            DeviceIdentValue<string> deviceId,
            DeviceIdentValue<ushort> profile,
            DeviceIdentValue<ushort> profileRevision,
            DeviceIdentValue<ushort> profileSpecificType,
            DeviceIdentValue<ushort> deviceRevision,
            DeviceIdentValue<ushort> deviceRevCompatibility)
        {
            this.PA_HardwareRevision = pa_HardwareRevision;
            this.PA_SoftwareRevision = pa_SoftwareRevision;
            this.DeviceId = deviceId;
            this.Profile = profile;
            this.ProfileRevision = profileRevision;
            this.ProfileSpecificType = profileSpecificType;
            this.DeviceRevision = deviceRevision;
            this.DeviceRevCompatibility = deviceRevCompatibility;
        }

        /// <summary>
        /// Labels and order match ObtanorScanInfoPa so scan and pattern lists line up; each value
        /// must be non-null since TransformSingleValue dereferences it.
        /// </summary>
        internal override FdtList<DeviceIdentValue<string>> ProtocolSpecificIdentProperties()
        {
            // A new list on every call, so ObtanorDeviceIdentInfo can append to it without
            // changing later results.
            FdtList<DeviceIdentValue<string>> specificProps = new FdtList<DeviceIdentValue<string>>();
            specificProps.Add(this.TransformSingleValue("PA Hardware Revision", this.PA_HardwareRevision));
            specificProps.Add(this.TransformSingleValue("PA Software Revision", this.PA_SoftwareRevision));
            // A string member with no pattern and a null Value fails here, because
            // TransformSingleValue calls ToString on the Value.
            specificProps.Add(this.TransformSingleValue("Device Id", this.DeviceId));
            specificProps.Add(this.TransformSingleValue("Profile", this.Profile));
            specificProps.Add(this.TransformSingleValue("Profile Revision", this.ProfileRevision));
            specificProps.Add(this.TransformSingleValue("Profile Specific Type", this.ProfileSpecificType));
            specificProps.Add(this.TransformSingleValue("Device Revision", this.DeviceRevision));
            specificProps.Add(this.TransformSingleValue("Device Rev Compatibility", this.DeviceRevCompatibility));
            return specificProps;
        }
    }
}
