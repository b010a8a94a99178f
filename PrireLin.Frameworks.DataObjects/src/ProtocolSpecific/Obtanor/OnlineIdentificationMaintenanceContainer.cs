/*
 * Extends the offline identification and maintenance container with identification values that are
 * read as device parameters. Each field carries no constraints and has a localized label and help
 * text, each given by a resource namespace, key and identifier along with literal strings. Six of
 * the seven fields also carry a RefreshType context entry of Full. The four string fields pass
 * through the ByteArrayToASCIIString device filter, while the three 16-bit fields have no filter.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
    public class OnlineIdentificationMaintenanceContainer : OfflineIdentificationMaintenanceContainer
    {
        /// <summary>
        /// Hardware revision and manufacturer ID are plain 16-bit values with no device filter.
        /// </summary>
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_HARDWARE_REV", "3b41dd58-e31d-4bc8-8935-f079eac53424", "Hardware Revision", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_HARDWARE_REV_Help", "196a4469-392b-4e53-badb-c916460e9da4", "The hardware revision of the device", "I&M Parameter"), ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Full), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.U16DataObject HARDWARE_REVISION;
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_MANUFACTURER_ID", "57575b1b-075c-481f-a7c7-0aa67b46324b", "Manufacturer ID", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_MANUFACTURER_ID_Help", "9d7bff68-72aa-4555-ac08-aa32c1bfbd43", "The manufacturer identification number", "I&M Parameter"), ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Full), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.U16DataObject MANUFACTURER_ID;
        /// <summary>
        /// The order number goes through the ByteArrayToASCIIString filter before it is held as a
        /// string value.
        /// </summary>
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_ORDER_ID", "3a0a184d-107a-4963-b4d6-1ca13450a2a0", "Order Number", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_ORDER_ID_Help", "0db0f98a-7e9e-4a85-b131-de84408d3f72", "The manufacturer specfic ordering number of the device", "I&M Parameter"), ConstantDeviceFilter(typeof(Filters.ByteArrayToASCIIString)), ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Full), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.StringDataObject ORDER_ID;
        /// <summary>
        /// The field is named DEVICE_NAME while its label key is IM_DEVICE_ID, so code that looks
        /// the field up by name must use DEVICE_NAME.
        /// </summary>
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_DEVICE_ID", "f57382c8-a7c5-4845-ba87-04842266079b", "Device ID", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_DEVICE_ID_Help", "fb13e9bc-b8f6-490d-a600-9dd5d8cc2b83", "The device identification string", "I&M Parameter"), ConstantDeviceFilter(typeof(Filters.ByteArrayToASCIIString)), ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Full), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.StringDataObject DEVICE_NAME;
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_SERIAL", "e3a66746-5fd4-4510-b69a-23244e4a4d3f", "Serial Number", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_SERIAL_Help", "d3ff45af-d1dc-4c69-955c-bd0d6b169515", "Serial number of the device", "I&M Parameter"), ConstantDeviceFilter(typeof(Filters.ByteArrayToASCIIString)), ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Full), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.StringDataObject SERIAL_NUMBER;
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_SW_REV", "76ca1f79-74d0-4568-ace1-50c39999776a", "Software Revision", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_SW_REV_Help", "4c590e84-eea9-41ab-b592-78e1524a11eb", "Software revision of the device", "I&M Parameter"), ConstantDeviceFilter(typeof(Filters.ByteArrayToASCIIString)), ConstantContextEntry("RefreshType", CommunicationContext.RefreshType.Full), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.StringDataObject SOFTWARE_REVISION;
        /// <summary>
        /// Unlike the other six fields, ST_REV has neither a RefreshType context entry nor a device
        /// filter.
        /// </summary>
        [DeviceParameter(), ConstantLabel("PrireLin.DataObjects.Strings", "IM_ST_REV", "99788256-1b2b-46ce-8fd9-2531fed79b2a", "Static Revision", "I&M Parameter"), ConstantHelp("PrireLin.DataObjects.Strings", "IM_ST_REV_Help", "81d9c1da-62c6-4140-9a9f-022f92fecd0b", "Incremented every time a configuration parameter changes", "I&M Parameter"), NoConstraints()]
        public PrireLin.Frameworks.DataObjects.U16DataObject ST_REV;
    }
}
