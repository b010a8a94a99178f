using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Hart
{
    using Dtm.Network;

    /// <summary>
    /// Contains all information which device could be identified by scanning.
    /// 
    /// Based on this information task management is able to assign one or more instances of
    /// available Hart device dtm.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Dtm.Network.Hart.HartDeviceIpAddress))]
    [KnownType(typeof(Dtm.Network.Hart.HartDeviceWirelessAddress))]
    public sealed class HartDeviceScanInfo : ProtocolDeviceScanInfo
    {
        /// <summary>
        /// Gets or sets the bus protocol id for the Hart protocol
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid BusProtocolId { get; set; }

        /// <summary>
        /// The device address consists of:
        /// - ShortAddress
        /// - ShortTag
        /// - LongTag
        /// - AddressingMode - indicates current addressing mode of the device
        /// - LongAddress
        /// </summary>
        [DataMember(IsRequired = true)]
        public Dtm.Network.Hart.HartDeviceAddress Address { get; set; }

        /// <summary>
        /// This data byte indicates the HART Universal Revision Level to which the device was implemented.
        /// 
        /// Note: This is an integer value between 1 and 8.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int HartMajorRevisionNumber { get; set; }

        /// <summary>
        /// The ManufacturerID indicates the device supplier.
        /// 
        /// Limits: valid range 0 to 255<br/><br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ManufacturerIdentificationCode { get; set; }

        /// <summary>
        /// DeviceTypeCode / DeviceType is a number assigned by the HART Communication Foundation to identify a particular type of device.
        /// Only one manufacturer may use a particular code to describe a particular type of device and each manufacturer's
        /// device can have only one code. This supports systems that perform automatic device type or model diagnostics.
        /// It allows the system to use hard-coded addresses for the predictable variables in devices of a given code
        /// with the knowledge that all other devices using that code support those variables in the same locations.
        /// This provides maximum flexibility for device manufacturers, enabling them to design their devices any way they desire,
        /// and by using the HARTr Protocol with the Command Set that supports their communications.
        /// 
        /// Limits: valid range 0 to 255<br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceTypeCode { get; set; }

        /// <summary>
        /// The Device Software Revision Level identifies the revision level of the device's software
        /// associated with the interface between the system and the device.
        /// 
        /// Limits: valid range 0 to 255<br/><br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public int SoftwareRevision { get; set; }

        /// <summary>
        /// The Hardware Revision Level identifies the revision level of electrical interfaces of the device.
        /// The specific meaning of a given revision level is defined by the manufacturer.
        /// 
        /// Limits: valid range 0 to 255<br/><br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public int HardwareRevisionLevel { get; set; }

        /// <summary>
        /// The Device Signaling Code identifies the electrical communication interface of the device
        /// </summary>
        [DataMember(IsRequired = true)]
        public int PhysicalSignalingCode { get; set; }

        /// <summary>
        /// Device-ID to distinguish that with other like devices.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceID { get; set; }

        /// <summary>
        /// Besides the command set the device also supports, Device Revision Level identifies what data structures
        /// are used by the device manufacturer. As a part of the HART Protocol Version 7.x specification,
        /// these data structures are published in the Command Specifications appropriate for this
        /// DeviceType of the specific manufacturer.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceRevisionLevel { get; set; }

        /// <summary>
        /// The Device Provides Primary Master Status and Device Provides More Status Available
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceFlags { get; set; }

        /// <summary>
        /// Physical Layer, at which the device communication was scanned.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Network.PhysicalLayer ScannedPhysicalLayer { get; set; }

        /// <summary>
        /// Gets or sets the device profile codes
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? DeviceProfile { get; set; }

        /// <summary>
        /// The ManufacturerSpecificExtension information
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ManufacturerSpecificExtension { get; set; }

        public HartDeviceScanInfo()
        { }

        /// <summary>
        /// ManufacturerSpecificExtension is not a parameter and must be set separately.
        /// </summary>
        public HartDeviceScanInfo(Guid busProtocolId,
                                  Dtm.Network.Hart.HartDeviceAddress address,
                                  int hartMajorRevisionNumber,
                                  int manufacturerIdentificationCode,
                                  int deviceTypeCode,
                                  int softwareRevision,
                                  int hardwareRevisionLevel,
                                  int physicalSignalingCode,
                                  int deviceID,
                                  int deviceRevisionLevel,
                                  int deviceFlags,
                                  Network.PhysicalLayer scannedPhysicalLayer,
                                  int? deviceProfile)
        {
            this.BusProtocolId = busProtocolId;
            this.Address = address;
            this.HartMajorRevisionNumber = hartMajorRevisionNumber;
            this.ManufacturerIdentificationCode = manufacturerIdentificationCode;
            this.DeviceTypeCode = deviceTypeCode;
            this.SoftwareRevision = softwareRevision;
            this.HardwareRevisionLevel = hardwareRevisionLevel;
            this.PhysicalSignalingCode = physicalSignalingCode;
            this.DeviceID = deviceID;
            this.DeviceRevisionLevel = deviceRevisionLevel;
            this.DeviceFlags = deviceFlags;
            this.ScannedPhysicalLayer = scannedPhysicalLayer;
            this.DeviceProfile = deviceProfile;
        }

        protected override Guid GetProtocolId()
        {
            return this.BusProtocolId;
        }

        protected override Dtm.Network.PhysicalLayer GetPhysicalLayer()
        {
            return this.ScannedPhysicalLayer;
        }

        /// <summary>
        /// Values are rendered as decimal strings with the current culture's int formatting.
        /// </summary>
        protected override DeviceScanValue TransformManufacturerId()
        {
            return new DeviceScanValue("Manufacturer Identification Code", this.ManufacturerIdentificationCode.ToString());
        }

        protected override DeviceScanValue TransformDeviceTypeId()
        {
            return new DeviceScanValue("Device Type Code", this.DeviceTypeCode.ToString());
        }

        protected override DeviceScanValue TransformSoftwareRevision()
        {
            return new DeviceScanValue("Software Revision", this.SoftwareRevision.ToString());
        }

        protected override DeviceScanValue TransformHardwareRevision()
        {
            return new DeviceScanValue("Hardware Revision Level", this.HardwareRevisionLevel.ToString());
        }

        /// <summary>
        /// Transforms the Hart specialized address attribute into a generic one so that
        /// a common method can be implemented on the manager to check device already connected.
        /// 
        /// Note: The addess property of the base ProtocolDeviceScanInfo class. Because HART
        /// scan shall be permitted to create multiple result entries, the address key shall always
        /// be set to 0;
        /// </summary>
        /// <returns></returns>
        protected override DeviceAddress GetAddress()
        {
            // The key is always 0, so every HART scan result shares a key and multiple results are
            // allowed.
            return new DeviceAddress<Dtm.Network.Hart.HartDeviceAddress>(0, this.Address);
        }

        protected override DeviceScanValue TransformSerialNumber()
        {
            return new DeviceScanValue("Device Identification Number", this.DeviceID.ToString());
        }

        /// <summary>
        /// Reports the short tag only. A null Address throws NullReferenceException here.
        /// </summary>
        protected override DeviceScanValue TransformTag()
        {
            return new DeviceScanValue("Tag", this.Address.ShortTag);
        }

        /// <summary>
        /// The same four labels as the identification info, but in a different order: flags before
        /// signaling code.
        /// </summary>
        protected override FdtList<DeviceScanValue> TransformProtocolSpecificProperties()
        {
            FdtList<DeviceScanValue> retVal = new FdtList<DeviceScanValue>();

            retVal.Add(new DeviceScanValue("Device Command Revision Level", this.DeviceRevisionLevel.ToString()));
            retVal.Add(new DeviceScanValue("Bus Protocol Version", this.HartMajorRevisionNumber.ToString()));
            retVal.Add(new DeviceScanValue("Device Flags", this.DeviceFlags.ToString()));
            retVal.Add(new DeviceScanValue("Physical Signaling Code", this.PhysicalSignalingCode.ToString()));
            if (this.ManufacturerSpecificExtension != null)
            {
                retVal.Add(new DeviceScanValue("ManufacturerSpecificExtension", this.ManufacturerSpecificExtension));
            }

            return retVal;
        }

        protected override DeviceScanValue TransformProtocolIdentificationProfile()
        {
            // Without a profile there is no entry, rather than an entry with an empty value.
            if (!this.DeviceProfile.HasValue)
            {
                return null;
            }

            return new DeviceScanValue("Device Profile Codes", this.DeviceProfile.ToString());
        }
    }
}
