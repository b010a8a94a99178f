using System;

namespace Fdt.Hart
{
    using Dtm.Network;

    /// <summary>
    /// This class provides methods to access Hart information
    /// </summary>
    public abstract class HartInfo
    {
        // FDT 5.10 SR-36
        internal const string ManufacturerId = "Manufacturer Identification Code";

        // FDT 5.10 SR-36
        internal const string DeviceTypeCode = "Device Type Code";

        // FDT 5.10 SR-36
        internal const string SoftwareRevision = "Software Revision";

        // FDT 5.10 SR-36
        internal const string HardwareRevisionLevel = "Hardware Revision Level";

        // FDT 5.10 SR-36
        internal const string DeviceCommandRevisionLevel = "Device Command Revision Level";

        // FDT 5.10 SR-36
        internal const string PhysicalSignalingCode = "Physical Signaling Code";

        // FDT 5.10 SR-36
        internal const string DeviceFlags = "Device Flags";

        // FDT 5.10 SR-36
        internal const string BusProtocolVersion = "Bus Protocol Version";

        // FDT 5.10 SR-36
        internal const string PollingAddress = "Polling Address";

        // FDT 5.10 SR-36
        internal const string DeviceIdentificationNumber = "Device Identification Number";

        // FDT 5.10 SR-36
        internal const string Tag = "Tag";

        // FDT 5.10 SR-36
        internal const string DeviceProfile = "Device Profile Codes";

        // FDT 5.10 SR-36
        internal const string ManufacturerSpecificExtension = "ManufacturerSpecificExtension";

        /// <summary>
        /// Creates FSK physical layer with id BAB2091A-C0A7-4614-B9DE-FCC2709DCF5D, name "HART FSK Physical Layer".
        /// </summary>
        public static PhysicalLayer CreatePhysicalLayerFsk()
        {
            // These Guids identify the physical layers to other components and must not change. A
            // new instance is created on each call.
            return new PhysicalLayer(new Guid("BAB2091A-C0A7-4614-B9DE-FCC2709DCF5D"), "HART FSK Physical Layer");
        }

        /// <summary>
        /// Creates Wireless physical layer with id B9F1A250-AC94-4487-8F25-A8F3F8F89DC5, name "WirelessHART Physical Layer".
        /// </summary>
        public static PhysicalLayer CreatePhysicalLayerWireless()
        {
            return new PhysicalLayer(new Guid("B9F1A250-AC94-4487-8F25-A8F3F8F89DC5"), "WirelessHART Physical Layer");
        }

        /// <summary>
        /// Creates RS485 physical layer with id 036D1591-387B-11D4-86E1-00E0987270B9, name "HART RS-485 Physical Layer".
        /// </summary>
        public static PhysicalLayer CreatePhysicalLayerRS485()
        {
            return new PhysicalLayer(new Guid("036D1591-387B-11D4-86E1-00E0987270B9"), "HART RS-485 Physical Layer");
        }

        /// <summary>
        /// Creates Infrared physical layer with id AE4119EF-B9FD-429C-B244-134DB182296A, name "HART Infrared Physical Layer".
        /// </summary>
        public static PhysicalLayer CreatePhysicalLayerInfrared()
        {
            return new PhysicalLayer(new Guid("AE4119EF-B9FD-429C-B244-134DB182296A"), "HART Infrared Physical Layer");
        }
    }
}
