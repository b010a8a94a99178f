/*
 * Declares filter hooks for monitoring, read and write calls, each taking the parameter arrays
 * involved. Requests to monitor, unmonitor or read pass descriptions, while notifications, read
 * responses and write traffic pass values.
 */
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public interface IDeviceCommunicationFilter
    {
        void FilterMonitorRequest(DeviceParameterDescription[] deviceParameters);

        void FilterMonitoredInvalidRequest(DeviceParameterDescription[] deviceParameters);

        /// <summary>
        /// Receives the previous and the new description arrays together in one call.
        /// </summary>
        void FilterMoitoredContextChangedRequest(DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters);

        void FilterUnmonitorRequest(DeviceParameterDescription[] deviceParameters);

        /// <summary>
        /// Notifications carry parameter values rather than descriptions.
        /// </summary>
        void FilterDeviceParameterNotification(DeviceParameterValue[] deviceParameters);

        /// <summary>
        /// Read request filter. Called within the read request call.
        /// </summary>
        /// <param name="deviceParameters">The device parameters.</param>
        void FilterReadRequest(DeviceParameterDescription[] deviceParameters);

        void FilterReadResponse(DeviceParameterValue[] deviceParameters);

        /// <summary>
        /// Unlike read requests, write requests already carry values.
        /// </summary>
        void FilterWriteRequest(DeviceParameterValue[] deviceParameters);

        void FilterWriteResponse(DeviceParameterValue[] deviceParameters);
    }
}
