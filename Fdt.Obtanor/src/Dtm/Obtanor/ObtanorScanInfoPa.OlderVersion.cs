using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Scan data for the PA profile.
    /// </summary>
    [DataContract]
    public sealed class ObtanorScanInfoPa: ObtanorBaseScanInfo
    {
        /// <summary>
        /// Gets or sets the hardware revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string PA_HardwareRevision { get; set; }

        /// <summary>
        /// Gets or sets the software revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string PA_SoftwareRevision { get; set; }

        /// <summary>
        /// Gets or sets the human readable device ID.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the profile.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Profile { get; set; }

        /// <summary>
        /// Gets or sets the profile version
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileRevision { get; set; }

        /// <summary>
        /// Gets or sets the profile specific type.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileSpecificType { get; set; }

        /// <summary>
        /// Gets or sets the device revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort DeviceRevision { get; set; }

        /// <summary>
        /// Gets or sets the compatibility to the DeviceRevision defined in the GSD file
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort DeviceRevCompatibility { get; set; }

        /// <summary>
        /// Parameterless constructor for serialization.
        /// </summary>
        public ObtanorScanInfoPa()
        {
        }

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
        /// Labels and order match ObtanorIdentInfoPa so scan and pattern lists line up for
        /// comparison.
        /// </summary>
        internal override FdtList<DeviceScanValue> ProtocolSpecificProperties()
        {
            FdtList<DeviceScanValue> specificProps = new FdtList<DeviceScanValue>();
            // String values are passed through unchanged and may be null.
            specificProps.Add(new DeviceScanValue("PA Hardware Revision", this.PA_HardwareRevision));
            specificProps.Add(new DeviceScanValue("PA Software Revision", this.PA_SoftwareRevision));
            specificProps.Add(new DeviceScanValue("Device Id", this.DeviceId));
            // All ushort values are rendered in decimal.
            specificProps.Add(new DeviceScanValue("Profile", this.Profile.ToString()));
            specificProps.Add(new DeviceScanValue("Profile Revision", this.ProfileRevision.ToString()));
            specificProps.Add(new DeviceScanValue("Profile Specific Type", this.ProfileSpecificType.ToString()));
            specificProps.Add(new DeviceScanValue("Device Revision", this.DeviceRevision.ToString()));
            specificProps.Add(new DeviceScanValue("Device Rev Compatibility", this.DeviceRevCompatibility.ToString()));
            return specificProps;
        }
    }
}
