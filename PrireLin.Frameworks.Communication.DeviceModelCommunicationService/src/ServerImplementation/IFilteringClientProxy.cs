/*
 * Declares a single operation that passes device parameter values to a monitoring client, which is
 * given together with a connection handle.
 */
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
    public interface IFilteringClientProxy
    {
        void CallDeviceParameterNotification(
            IDeviceParameterMonitoringClient client, ConnectionHandle handle, DeviceParameterValue[] deviceParameters);
    }
}
