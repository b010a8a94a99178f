/*
 * Holds the PA-specific scan results for one device: three text values and five 16-bit numbers,
 * each a required data member for DataContract serialization. The full constructor fills them.
 * ProtocolSpecificProperties, overridden from the base class, turns them into labelled scan values
 * in a fixed order, converting each number to text.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Every member is marked IsRequired, so the data contract serializer rejects input that lacks
    /// any of the eight values instead of leaving it at its default.
    /// </summary>
    [DataContract]
    public sealed class ObtanorScanInfoPa : ObtanorBaseScanInfo
    {
        /// <summary>
        /// PA Hardware revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public string PA_HardwareRevision
        {
            get;
            set;
        }

        /// <summary>
        /// PA Software revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public string PA_SoftwareRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Device Id
        /// </summary>
        [DataMember(IsRequired = true)]
        public string DeviceId
        {
            get;
            set;
        }

        /// <summary>
        /// Profile
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Profile
        {
            get;
            set;
        }

        /// <summary>
        /// Profile Revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Profile Specific Type
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileSpecificType
        {
            get;
            set;
        }

        /// <summary>
        /// Device revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort DeviceRevision
        {
            get;
            set;
        }

        /// <summary>
        /// Device rev compatibility
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort DeviceRevCompatibility
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves the strings null and the numbers zero; the serializer or the caller must set
        /// every property before the properties list is built.
        /// </summary>
        public ObtanorScanInfoPa()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ObtanorScanInfoPa(
            string pa_HardwareRevision,
            string pa_SoftwareRevision,
            string deviceId,
            ushort profile,
            ushort profileRevision,
            ushort profileSpecificType,
            ushort deviceRevision,
            ushort deviceRevCompatibility)
        {
            // The arguments are stored as given, with no range or null check, so a null string
            // stays null here.
            PA_HardwareRevision = pa_HardwareRevision;
            PA_SoftwareRevision = pa_SoftwareRevision;
            DeviceId = deviceId;
            Profile = profile;
            ProfileRevision = profileRevision;
            ProfileSpecificType = profileSpecificType;
            DeviceRevision = deviceRevision;
            DeviceRevCompatibility = deviceRevCompatibility;
        }

        /// <summary>
        /// Eight entries in a fixed order: the three strings first, then the five numbers. The
        /// labels must match the ObtanorInfo constants of the same name.
        /// </summary>
        internal override FdtList<DeviceScanValue> ProtocolSpecificProperties()
        {
            var properties = new FdtList<DeviceScanValue>();

            // The string properties are passed on as they are, null included.
            properties.Add(new DeviceScanValue("PA Hardware Revision", PA_HardwareRevision));
            properties.Add(new DeviceScanValue("PA Software Revision", PA_SoftwareRevision));
            properties.Add(new DeviceScanValue("Device Id", DeviceId));
            // Each number is written as plain decimal digits with ushort.ToString; for example, a
            // Profile of 32 gives the text "32".
            properties.Add(new DeviceScanValue("Profile", Profile.ToString()));
            properties.Add(new DeviceScanValue("Profile Revision", ProfileRevision.ToString()));
            properties.Add(new DeviceScanValue("Profile Specific Type", ProfileSpecificType.ToString()));
            properties.Add(new DeviceScanValue("Device Revision", DeviceRevision.ToString()));
            properties.Add(new DeviceScanValue("Device Rev Compatibility", DeviceRevCompatibility.ToString()));

            // A new list is built on every call, so changes a caller makes to it do not affect
            // this object or later calls.
            return properties;
        }
    }
}
