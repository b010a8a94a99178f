using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Device parameter communication multi client server interface.
  /// </summary>
  public interface IDeviceParameterMonitoringMultiClientServer
  {
    /// <summary>
    ///  Request to initiate communication status monitoring.
    /// </summary>
    /// <param name="context"> The SequenceContext object.</param>
    /// <param name="client"> The IDeviceParameterMonitoringClient object.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="deviceParameters">Communication status to be monitored.</param>
    void Sequence_MonitorDeviceParametersRequest( SequenceContext context, IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] deviceParameters );
    
    /// <summary>
    ///  Request to stop communication status monitoring.
    /// </summary>
    /// <param name="context"> The SequenceContext object.</param>
    /// <param name="client"> The IDeviceParameterMonitoringClient object.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="deviceParameters">Communication status to be stopped.</param>
    void Sequence_UnmonitorDeviceParametersRequest( SequenceContext context, IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] deviceParameters );

    /// <summary>
    ///  Request to notify invalidity of device parameters.
    /// </summary>
    /// <param name="context"> The SequenceContext object.</param>
    /// <param name="client"> The IDeviceParameterMonitoringClient object.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="deviceParameters">Communication status to be monitored.</param>
    void Sequence_MonitoredDeviceParametersInvalidRequest( SequenceContext context, IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, DeviceParameterDescription[] deviceParameters );

    /// <summary>
    ///  Request to notify structure modification of device parameters.
    /// </summary>
    /// <param name="context"> The SequenceContext object.</param>
    /// <param name="client"> The IDeviceParameterMonitoringClient object.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="oldDeviceParameters">Old state. Device parameters state before structure modification.</param>
    /// <param name="newDeviceParameters">New state. Device parameters state after structure modification.</param>
    void Sequence_MonitoredDeviceParametersContextChangedRequest( SequenceContext context, IDeviceParameterMonitoringClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle, 
                                                                  DeviceParameterDescription[] oldDeviceParameters, DeviceParameterDescription[] newDeviceParameters );
  }
}
