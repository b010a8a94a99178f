using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fdt.Dtm.Hart
{
    using Dtm.Network;

    /// <summary>
    /// Contains all information required for identification of the found device.
    /// 
    /// Based on information in this instance the FDT Framework can find a suiteable device DTM
    /// </summary>
    [DataContract]
    public sealed class HartDeviceIdentInfo : ProtocolDeviceIdentInfo
    {
        /// <summary>
        /// Gets or sets the bus protocol id for the Hart protocol
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid BusProtocolId { get; set; }

        /// <summary>
        /// The ManufacturerID indicates the device supplier.
        /// 
        /// Limits: valid range 0 to 255<br/><br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> ManufacturerIdentificationCode { get; set; }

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
        public DeviceIdentValue<int?> DeviceTypeCode { get; set; }

        /// <summary>
        /// The Device Software Revision Level identifies the revision level of the device's software
        /// associated with the interface between the system and the device.
        /// 
        /// Limits: valid range 0 to 255<br/><br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> SoftwareRevision { get; set; }

        /// <summary>
        /// The Hardware Revision Level identifies the revision level of electrical interfaces of the device.
        /// The specific meaning of a given revision level is defined by the manufacturer.
        /// 
        /// Limits: valid range 0 to 255<br/><br/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> HardwareRevisionLevel { get; set; }

        /// <summary>
        /// The Device Signaling Code identifies the electrical communication interface of the device
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> PhysicalSignalingCode { get; set; }

        /// <summary>
        /// Besides the command set the device also supports, Device Revision Level identifies what data structures
        /// are used by the device manufacturer. As a part of the HART Protocol Version 7.x specification,
        /// these data structures are published in the Command Specifications appropriate for this
        /// DeviceType of the specific manufacturer.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> DeviceRevisionLevel { get; set; }

        /// <summary>
        /// This data byte indicates the HART Universal Revision Level to which the device was implemented.
        /// 
        /// Note: This is an integer value between 1 and 8.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> HartMajorRevisionNumber { get; set; }

        /// <summary>
        /// The Device Provides Primary Master Status and Device Provides More Status Available
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> DeviceFlags { get; set; }

        /// <summary>
        /// Gets or sets the device profile codes
        /// </summary>
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<int?> DeviceProfile { get; set; }

        /// <summary>
        /// The ManufacturerSpecificExtension information
        /// </summary>
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> ManufacturerSpecificExtension { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; every identification value stays null.
        /// </summary>
        public HartDeviceIdentInfo ()
        { }

        /// <summary>
        /// ManufacturerSpecificExtension is not a parameter and must be set separately. The
        /// argument order differs from the assignment order, so match arguments by name.
        /// </summary>
        public HartDeviceIdentInfo(Guid busProtocolId,
                                   DeviceIdentValue<int?> manufacturerIdentificationCode,
                                   DeviceIdentValue<int?> deviceTypeCode,
                                   DeviceIdentValue<int?> softwareRevision,
                                   DeviceIdentValue<int?> hardwareRevisionLevel,
                                   DeviceIdentValue<int?> physicalSignalingCode,
                                   DeviceIdentValue<int?> deviceRevisionLevel,
                                   DeviceIdentValue<int?> deviceFlags,
                                   DeviceIdentValue<int?> deviceProfile,
                                   DeviceIdentValue<int?> hartMajorRevisionNumber)
        {
            this.BusProtocolId = busProtocolId;
            this.ManufacturerIdentificationCode = manufacturerIdentificationCode;
            this.DeviceTypeCode = deviceTypeCode;
            this.SoftwareRevision = softwareRevision;
            this.HardwareRevisionLevel = hardwareRevisionLevel;
            this.PhysicalSignalingCode = physicalSignalingCode;
            this.DeviceRevisionLevel = deviceRevisionLevel;
            this.DeviceFlags = deviceFlags;
            this.HartMajorRevisionNumber = hartMajorRevisionNumber;
            this.DeviceProfile = deviceProfile;
        }

        /// <summary>
        /// FDT 5.10 SR-36
        /// Transforms the deviceprofile to a DeviceIdentValue&lt;string&gt;
        /// 
        /// DeviceProfile:
        /// The decimal values 64-127 (40-7F hex) are vendor standardized to report workstation functionality.
        /// The decimal values 128-191 (80-BF hex) are vendor standardized to report primary instrument functionality.
        /// The decimal values 192-255 (C0-FF hex) are vendor standardized to report secondary instrument functionality.
        /// </summary>
        /// <returns>DeviceIdentValue&lt;string&gt; of device profile codes, or null if no device profile is set</returns>
        protected override DeviceIdentValue<string> TransformProtocolIdentificationProfile()
        {
            // Without a profile there is no entry, rather than an entry with an empty value.
            if (this.DeviceProfile == null)
            {
                return null;
            }

            // The label must stay equal to HartInfo.DeviceProfile so that both sides use the same
            // key.
            return TransformSingleValue<int?>("Device Profile Codes", this.DeviceProfile);
        }

        protected override Guid GetProtocolId()
        {
            return this.BusProtocolId;
        }

        protected override DeviceIdentValue<string> TransformManufacturerId()
        {
            return TransformSingleValue<int?>("Manufacturer Identification Code", this.ManufacturerIdentificationCode);
        }

        protected override DeviceIdentValue<string> TransformDeviceTypeId()
        {
            return TransformSingleValue<int?>("Device Type Code", this.DeviceTypeCode);
        }

        protected override DeviceIdentValue<string> TransformSoftwareRevision()
        {
            return TransformSingleValue<int?>("Software Revision", this.SoftwareRevision);
        }

        protected override DeviceIdentValue<string> TransformHardwareRevision()
        {
            return TransformSingleValue<int?>("Hardware Revision Level", this.HardwareRevisionLevel);
        }

        /// <summary>
        /// Always returns four entries in a fixed order; the extension is appended as a fifth only
        /// when present. The labels match the constants in HartInfo.
        /// </summary>
        protected override FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties()
        {
            FdtList<DeviceIdentValue<string>> retVal = new FdtList<DeviceIdentValue<string>>();

            retVal.Add(TransformSingleValue<int?>("Device Command Revision Level", this.DeviceRevisionLevel));
            retVal.Add(TransformSingleValue<int?>("Physical Signaling Code", this.PhysicalSignalingCode));
            retVal.Add(TransformSingleValue<int?>("Device Flags", this.DeviceFlags));
            // HartMajorRevisionNumber is reported under the name "Bus Protocol Version".
            retVal.Add(TransformSingleValue<int?>("Bus Protocol Version", this.HartMajorRevisionNumber));
            if (this.ManufacturerSpecificExtension != null)
            {
                retVal.Add(TransformSingleValue<string>("ManufacturerSpecificExtension", this.ManufacturerSpecificExtension));
            }

            return retVal;
        }
    }
}
