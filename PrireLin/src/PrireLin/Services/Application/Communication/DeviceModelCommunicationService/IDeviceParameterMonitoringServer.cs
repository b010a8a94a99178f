using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Device parameter monitoring server definition.
  /// </summary>
  public interface IDeviceParameterMonitoringServer : IAbstractServer
  {
    /// <summary>
    ///  Request to initiate communication status monitoring.
    /// </summary>
    /// <param name="requestId"> Request Id to identify the answer.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="deviceParameters">Communication status to be monitored.</param>
    void MonitorDeviceParametersRequest( int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] deviceParameters );
    
    /// <summary>
    ///  Request to stop communication status monitoring.
    /// </summary>
    /// <param name="requestId"> Request Id to identify the answer.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="deviceParameters">Communication status to be stopped.</param>
    void UnmonitorDeviceParametersRequest( int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] deviceParameters );

    /// <summary>
    ///  Request to notify invalidity of device parameters.
    ///  During transition from online to offline mode.
    /// </summary>
    /// <param name="requestId"> Request Id to identify the answer.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="deviceParameters">Device parameters to be monitored.</param>
    void MonitoredDeviceParametersInvalidRequest( int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] deviceParameters );

    /// <summary>
    ///  Request to notify structure modification of device parameters.
    /// </summary>
    /// <param name="requestId"> Request Id to identify the answer.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="oldDeviceParameters">Old device parameters. Before structure modification.</param>
    /// <param name="newDeviceParameters">New device parameters. After structure modification.</param>
    void MonitoredDeviceParametersContextChangedRequest(int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters);
  }

}
