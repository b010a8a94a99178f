using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Device parameter communication client definition.
  /// </summary>
  public interface IDeviceParameterMonitoringClient : IAbstractClient
  {
    /// <summary>
    /// Received when the value of a device parameter has to be updated in the DTM. When this method is called, the monitoring of 
    /// device parameters is already stopped. Monitoring of device parameters has to be reinitiated after data has been updated in the DTM.
    /// </summary>
    /// <param name="handle">Connection handle identifying the communication server.</param>
    /// <param name="deviceParameters">Data object(s) whose value has changed.</param>
    void DeviceParameterValueNotification( BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterValue[] deviceParameters );
    
    /// <summary>
    /// Confirms the monitoring of device parameters is initiated and received device parameter values will be updated in the DTM.
    /// </summary>
    /// <param name="requestId"> Request Id from the request message.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="handle">Connection handle identifying the communication server.</param>
    void MonitorDeviceParametersResponse( int requestId, CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle );

    /// <summary>
    /// Confirms that the device parameter monitoring is stopped.
    /// </summary>
    /// <param name="requestId"> Request Id from the request message.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="handle">Connection handle identifying the communication server.</param>
    void UnmonitorDeviceParametersResponse( int requestId, CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle );

    /// <summary>
    /// Confirms that the invalid state of the device parameters is signaled.
    /// </summary>
    /// <param name="requestId"> Request Id from the request message.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="handle">Connection handle identifying the communication server</param>
    void MonitoredDeviceParametersInvalidResponse(int requestId, CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle);

    /// <summary>
    /// Confirms that the context change of the device parameters is signaled.
    /// </summary>
    /// <param name="requestId"> Request Id from the request message.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="handle">Connection handle identifying the communication server</param>
    void MonitoredDeviceParametersContextChangedResponse(int requestId, CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle);

  }

}
