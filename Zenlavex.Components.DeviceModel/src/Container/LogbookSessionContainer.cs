/*
 * Groups the logbook data for an online session: two string parameters that hold logbook text, and
 * two commands that request each logbook. All four are exposed without constraints.
 */
namespace Zenlavex.Components.DeviceModel.Container
{
    using PrireLin.Frameworks.DataObjects;
    using System;

    public class LogbookSessionContainer : DataObjectContainerBase
    {
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "LOGBOOK", "9b45d97a-c539-4fa8-a892-9ca5b4b16438", "Logbook", "Device Model Parameter")]
        public StringDataObject Logbook;

        [ConstantLabel("Sk3DeviceModel.Strings", "NVLOGBOOG", "37d7189a-5b77-4adf-8026-87e727cbedf9", "NV Logbook", "FirmwareDownload Status Enum Member")]
        [NoConstraints]
        public StringDataObject NvLogbook;

        /// <summary>
        /// ReadLogbook and ReadNvLogbook are the only DAWritable members here; Logbook and
        /// NvLogbook are not marked writable.
        /// </summary>
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "READ_LOGBOOK", "1041c7b6-41e0-4e8d-8417-fd37fa87b4d9", "Read Logbook", "FirmwareDownload Status Enum Member")]
        [DAWritable]
        public DeviceModelCommandDataObject ReadLogbook;


        /// <summary>
        /// Pairs with NvLogbook the way ReadLogbook pairs with Logbook.
        /// </summary>
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "READ_NVLOGBOOK", "28b593ed-bfc8-4259-8b59-7569e2e62564", "Read NV Logbook", "Device Model Parameter")]
        [DAWritable]
        public DeviceModelCommandDataObject ReadNvLogbook;
    }
}
