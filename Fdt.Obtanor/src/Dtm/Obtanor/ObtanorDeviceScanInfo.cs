/*
 * Holds the values read from one scanned Obtanor device and hands them to the
 * ProtocolDeviceScanInfo base as labelled strings through the Transform and Get overrides. Numbers
 * become text here: the manufacturer id in decimal and the device type code as four lowercase hex
 * digits. The private ProtocolInformation member picks the profile label by its concrete type and
 * supplies the profile-specific entries; the manufacturer specific extension is then appended
 * after them. Unlike the identity pattern, each value here is a plain value with no regular
 * expression alternative.
 */
using System;
using System.Runtime.Serialization;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Obtanor;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// Container for Obtanor specific scan data.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ObtanorScanInfoDp))]
    [KnownType(typeof(ObtanorScanInfoIm))]
    [KnownType(typeof(ObtanorScanInfoImPa))]
    [KnownType(typeof(ObtanorScanInfoPa))]
    public sealed class ObtanorDeviceScanInfo: ProtocolDeviceScanInfo
    {
        /// <summary>
        /// Gets or sets the Obtanor address of the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ObtanorDeviceAddress Address { get; set; }
        
        /// <summary>
        /// Gets or sets the bus protocol id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid BusProtocol { get; set; }

        /// <summary>
        /// Gets or sets the bus type of the connection through which the device was scanned.
        /// </summary>
        [DataMember(IsRequired = true)]
        public PhysicalLayer ScannedPhysicalLayer { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ManufacturerId { get; set; }

        /// <summary>
        /// No constructor parameter sets this, so it stays null until set through this property.
        /// TransformProtocolSpecificProperties then puts that null into its last entry.
        /// </summary>
        [DataMember (IsRequired = true)]
        public string ManufacturerSpecificExtension { get; set; }
        
        /// <summary>
        /// Gets or sets the device type code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort DeviceTypeCode { get; set; }
        
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string SerialNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the hardware revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string HardwareRevision { get; set; }
        
        /// <summary>
        /// Gets or sets the software revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string SoftwareRevision { get; set; }
        
        /// <summary>
        /// Gets or sets the user tag.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Tag { get; set; }

        /// <summary>
        /// Gets or sets the protocol specific information.
        /// </summary>
        [DataMember(IsRequired = true)]
        private ObtanorBaseScanInfo ProtocolInformation { get; set; }

        /// <summary>
        /// Leaves members at their defaults; a null ProtocolInformation makes the profile label
        /// "invalid" and leaves only the extension entry in the specific properties.
        /// </summary>
        public ObtanorDeviceScanInfo()
        {
        }

        /// <summary>
        /// Sets every member except ManufacturerSpecificExtension. protocolInformation must be one
        /// of the four KnownType classes for the object to serialize and deserialize.
        /// </summary>
        public ObtanorDeviceScanInfo(
            ObtanorDeviceAddress address,
            Guid busProtocol, 
            PhysicalLayer scannedPhysicalLayer, 
            ushort manufacturerIdentificationCode, 
            ushort deviceTypeCode, 
            string serialNumber, 
            string hardwareRevision, 
            string softwareRevision,
            string tag,
            ObtanorBaseScanInfo protocolInformation)
        {
            this.Address = address;
            this.BusProtocol = busProtocol;
            this.ScannedPhysicalLayer = scannedPhysicalLayer;
            this.ManufacturerId = manufacturerIdentificationCode;
            this.DeviceTypeCode = deviceTypeCode;
            this.SerialNumber = serialNumber;
            this.HardwareRevision = hardwareRevision;
            this.SoftwareRevision = softwareRevision;
            this.Tag = tag;
            this.ProtocolInformation = protocolInformation;
        }

        protected override Guid GetProtocolId()
        {
            return this.BusProtocol;
        }

        protected override PhysicalLayer GetPhysicalLayer()
        {
            return this.ScannedPhysicalLayer;
        }

        protected override DeviceScanValue TransformManufacturerId()
        {
            // Decimal text with no padding, e.g. 42 gives "42", whereas the device type code below
            // is written in hex.
            return new DeviceScanValue("Manufacturer Identification Code", this.ManufacturerId.ToString());
        }

        protected override DeviceScanValue TransformDeviceTypeId()
        {
            // Four lowercase hex digits, zero-padded: 163 gives "00a3" and 6699 gives "1a2b".
            // ObtanorDeviceIdentInfo.TransformDeviceTypeId formats a concrete code the same way.
            return new DeviceScanValue("Device Type Code", this.DeviceTypeCode.ToString("x4"));
        }

        protected override DeviceScanValue TransformSoftwareRevision()
        {
            return new DeviceScanValue("Software Revision", this.SoftwareRevision);
        }

        protected override DeviceScanValue TransformHardwareRevision()
        {
            return new DeviceScanValue("Hardware Revision", this.HardwareRevision);
        }
        
        protected override DeviceAddress GetAddress()
        {
            return new DeviceAddress<ObtanorDeviceAddress>(0, this.Address);
        }

        protected override DeviceScanValue TransformSerialNumber()
        {
            // The serial number is reported under the label "Device Identification Number", not
            // under a serial-number label.
            return new DeviceScanValue("Device Identification Number", this.SerialNumber);
        }

        protected override DeviceScanValue TransformTag()
        {
            return new DeviceScanValue("Tag", this.Tag);
        }

        protected override DeviceScanValue TransformProtocolIdentificationProfile()
        {
            // Same mapping as the identity side: null or an unknown subtype yields "invalid".
            // Because each scan class is sealed, at most one test matches.
            if (this.ProtocolInformation == null)
            {
                return new DeviceScanValue("ProtocolIdentificationProfile", "invalid");
            }
            if (this.ProtocolInformation is ObtanorScanInfoDp)
            {
                return new DeviceScanValue("ProtocolIdentificationProfile", "DP");
            }
            if (this.ProtocolInformation is ObtanorScanInfoIm)
            {
                return new DeviceScanValue("ProtocolIdentificationProfile", "IM");
            }
            if (this.ProtocolInformation is ObtanorScanInfoImPa)
            {
                return new DeviceScanValue("ProtocolIdentificationProfile", "IM-PA");
            }
            if (this.ProtocolInformation is ObtanorScanInfoPa)
            {
                return new DeviceScanValue("ProtocolIdentificationProfile", "PA");
            }
            return new DeviceScanValue("ProtocolIdentificationProfile", "invalid");
        }

        protected override FdtList<DeviceScanValue> TransformProtocolSpecificProperties()
        {
            // A null from the profile, or no profile at all, is replaced by an empty list so the
            // extension entry can still be added.
            FdtList<DeviceScanValue> specificProps = null;
            if (this.ProtocolInformation != null)
            {
                specificProps = this.ProtocolInformation.ProtocolSpecificProperties();
            }

            if (specificProps == null)
            {
                specificProps = new FdtList<DeviceScanValue>();
            }

            // Always the last entry, and the only one for a profile that returns null. Its value
            // is null if the property was never set.
            specificProps.Add(new DeviceScanValue("Manufacturer specific extension",this.ManufacturerSpecificExtension));
            return specificProps;
        }
    }
}
