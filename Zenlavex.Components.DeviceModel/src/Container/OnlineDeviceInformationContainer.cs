/*
 * Adds one device-read parameter to the offline device information, which reports how the device
 * is mounted.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

using Zenlavex.Components.DeviceModel.DataObjects;

namespace Zenlavex.Components.DeviceModel.Container
{
    public class OnlineDeviceInformationContainer : OfflineDeviceInformationContainer
    {
        /// <summary>
        /// The raw U32 passes two filters in order: first the U32 bitmask filter with arguments 0
        /// and 1, then the U32-to-I32 conversion. The result is shown as an EMountingInfo value and
        /// read with a static refresh type.
        /// </summary>
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.Static)]
        [ConstantDeviceFilter(0, typeof(U32BitmaskFilter), new object[] { 0u, 1u })]
        [DynamicEnumerationEnum(typeof(EMountingInfo))]
        [ConstantDeviceFilter(1, typeof(U32ToI32))]
        [ConstantLabel("Sk3DeviceModel.Strings", "MOUNT_INFO", "a52f569a-9a2d-480d-8be5-80805fd65f59", "Mounting", "Device Model Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "MOUNT_INFO_Help", "40e10f42-0c70-4136-98f2-c01266bb7b91", "Information about the device's mounting location on the board", "Device Model Parameter")]
        [NoConstraints]
        [DeviceParameter]
        public EnumerationDataObject INFORMATION;
    }
}
