/*
 * Holds a pattern that Obtanor devices are matched against, and turns it into named string values
 * through the Transform overrides that the ProtocolDeviceIdentInfo base calls. Most fields go
 * through TransformSingleValue. The device type code is formatted here as four lowercase hex
 * digits, unless only a regular expression is given. The private ProtocolInformation member
 * carries the profile-specific part: its concrete type picks the profile label, and its own
 * property list gets the manufacturer specific extension as the last entry. The labels are the
 * same strings ObtanorDeviceScanInfo uses.
 */
using System;
using System.Runtime.Serialization;
using Fdt.Dtm.Network.Obtanor;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Identity pattern for matching Obtanor devices; the KnownType list must name every concrete
    /// profile type or its subtype cannot be deserialized.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ObtanorIdentInfoDp))]
    [KnownType(typeof(ObtanorIdentInfoIm))]
    [KnownType(typeof(ObtanorIdentInfoImPa))]
    [KnownType(typeof(ObtanorIdentInfoPa))]
    public sealed class ObtanorDeviceIdentInfo : ProtocolDeviceIdentInfo
    {
        /// <summary>
        /// No constructor parameter sets this, so it stays null until assigned. GetProtocolId reads
        /// BusProtocol.Value.Value, so both the wrapper and its nullable Guid must be set first, or
        /// the call throws.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<Guid?> BusProtocol { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort?> ManufacturerId { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<ushort?> DeviceTypeCode { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> SoftwareRevision { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> HardwareRevision { get; set; }

        /// <summary>
        /// Private, but still serialized because it carries DataMember. Its runtime type must be
        /// one of the four KnownType classes above to survive a round trip.
        /// </summary>
        [DataMember(IsRequired = true)]
        private ObtanorBaseIdentInfo ProtocolInformation { get; set; }

        /// <summary>
        /// The only optional member of the contract, yet TransformProtocolSpecificProperties passes
        /// it to TransformSingleValue on every call.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> ManufacturerSpecificExtension { get; set; }

        /// <summary>
        /// Leaves every member null; assign all of them, BusProtocol included, before any Transform
        /// method runs.
        /// </summary>
        public ObtanorDeviceIdentInfo()
        {
        }

        public ObtanorDeviceIdentInfo(
            DeviceIdentValue<ushort?> manufacturerIdentificationCode,
            DeviceIdentValue<ushort?> deviceTypeCode,
            DeviceIdentValue<string> softwareRevision,
            DeviceIdentValue<string> hardwareRevision,
            DeviceIdentValue<string> manufacturerSpecificExtension,
            ObtanorBaseIdentInfo protocolInformation)
        {
            // The first parameter is stored as ManufacturerId; BusProtocol has no parameter and is
            // left null here.
            this.ManufacturerId = manufacturerIdentificationCode;
            this.DeviceTypeCode = deviceTypeCode;
            this.SoftwareRevision = softwareRevision;
            this.HardwareRevision = hardwareRevision;
            this.ManufacturerSpecificExtension = manufacturerSpecificExtension;
            this.ProtocolInformation = protocolInformation;
        }

        protected override Guid GetProtocolId()
        {
            return this.BusProtocol.Value.Value;
        }

        protected override DeviceIdentValue<string> TransformManufacturerId()
        {
            return TransformSingleValue("Manufacturer Identification Code", this.ManufacturerId);
        }

        protected override DeviceIdentValue<string> TransformDeviceTypeId()
        {
            // A concrete value wins over a pattern: RegularExpressions is used only when Value is
            // null. Example: 0x1A2B (6699) becomes "1a2b", the same text ObtanorDeviceScanInfo
            // produces for that code.
            if (this.DeviceTypeCode.Value != null)
            {
                return new DeviceIdentValue<string>("Device Type Code",(this.DeviceTypeCode.Value??0).ToString("x4"));
            }

            return new DeviceIdentValue<string>("Device Type Code", this.DeviceTypeCode.RegularExpressions);
        }

        protected override DeviceIdentValue<string> TransformSoftwareRevision()
        {
            return TransformSingleValue("Software Revision", this.SoftwareRevision);
        }

        protected override DeviceIdentValue<string> TransformHardwareRevision()
        {
            return TransformSingleValue("Hardware Revision", this.HardwareRevision);
        }

        /// <summary>
        /// Picks the label from the runtime type of ProtocolInformation. A null member, or a type
        /// outside the four listed, gives "invalid". All four classes are sealed, so at most one
        /// test can match and their order does not matter.
        /// </summary>
        protected override DeviceIdentValue<string> TransformProtocolIdentificationProfile()
        {
            if (this.ProtocolInformation == null)
            {
                return new DeviceIdentValue<string>("ProtocolIdentificationProfile", "invalid");
            }
            if (this.ProtocolInformation is ObtanorIdentInfoDp)
            {
                return new DeviceIdentValue<string>("ProtocolIdentificationProfile", "DP");
            }
            if (this.ProtocolInformation is ObtanorIdentInfoIm)
            {
                return new DeviceIdentValue<string>("ProtocolIdentificationProfile", "IM");
            }
            if (this.ProtocolInformation is ObtanorIdentInfoImPa)
            {
                return new DeviceIdentValue<string>("ProtocolIdentificationProfile", "IM-PA");
            }
            if (this.ProtocolInformation is ObtanorIdentInfoPa)
            {
                return new DeviceIdentValue<string>("ProtocolIdentificationProfile", "PA");
            }
            return new DeviceIdentValue<string>("ProtocolIdentificationProfile", "invalid");
        }

        protected override FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties()
        {
            // Both a profile with no extra values (ObtanorIdentInfoDp returns null) and a missing
            // ProtocolInformation end with a fresh empty list here.
            FdtList<DeviceIdentValue<string>> specificProps = null;
            if (this.ProtocolInformation != null)
            {
                specificProps = this.ProtocolInformation.ProtocolSpecificIdentProperties();
            }

            if (specificProps == null)
            {
                specificProps = new FdtList<DeviceIdentValue<string>>();
            }

            // Appended after the profile entries, so it is always the last element; for DP the
            // list holds only this entry.
            specificProps.Add(TransformSingleValue( "Manufacturer specific extension", this.ManufacturerSpecificExtension));
            return specificProps;
        }
    }
}
