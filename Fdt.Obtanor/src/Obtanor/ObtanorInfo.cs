namespace Fdt.Obtanor
{
    /// <summary>
    /// Constants
    /// </summary>
    public abstract class ObtanorInfo
    {
        /// <summary>
        /// Physicad layer Obtanor-PA
        /// </summary>
        public const string PhysicalLayerObtanorPA = "036D1590-387B-11D4-86E1-00E0987270B9";
        /// <summary>
        /// Physicad layer RS-485
        /// </summary>
        public const string PhysicalLayerRS485 = "036D1591-387B-11D4-86E1-00E0987270B9";
        /// <summary>
        /// Physicad layer Fiber
        /// </summary>
        public const string PhysicalLayerFiber = "036D1592-387B-11D4-86E1-00E0987270B9";

        /// <summary>
        /// Internal display labels for scan values. Scan display code looks values up by this exact
        /// text, so a change here must be made in the ObtanorScanInfoDp and ObtanorScanInfoPa
        /// lists too.
        /// </summary>
        internal const string ManufacturerId = "Manufacturer Identification Code";
        internal const string DeviceTypeCode = "Device Type Code";
        internal const string SoftwareRevision = "Software Revision";
        internal const string HardwareRevision = "Hardware Revision";
        internal const string DeviceIdentificationNumber = "Device Identification Number";
        internal const string Tag = "Tag";
        /// <summary>
        /// This label has no spaces, unlike the others, and lookups must use this exact form.
        /// </summary>
        internal const string ProtocolIdentificationProfile = "ProtocolIdentificationProfile";
        internal const string ManufacturerSpecificExtension = "Manufacturer specific extension";
        internal const string OrderId = "Order Id";
        internal const string ProfileId = "Profile Id";
        internal const string ProfileSpecificType = "Profile Specific Type";
        internal const string TagLocation = "Tag Location";
        /// <summary>
        /// These five labels are the same strings that ObtanorScanInfoPa writes for its PA-only
        /// entries.
        /// </summary>
        internal const string PA_HardwareRevision = "PA Hardware Revision";
        internal const string PA_SoftwareRevision = "PA Software Revision";
        internal const string DeviceId = "Device Id";
        internal const string Profile = "Profile";
        internal const string ProfileRevision = "Profile Revision";
        internal const string DeviceRevision = "Device Revision";
        internal const string DeviceRevCompatibility = "Device Rev Compatibility";
    }
}
