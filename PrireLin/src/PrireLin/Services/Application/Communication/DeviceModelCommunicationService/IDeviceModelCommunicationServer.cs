using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Device model communication server definition.
  /// </summary>
  public interface IDeviceModelCommunicationServer : BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementServer, IAbstractServer
  {
    /// <summary>
    /// Read complex device parameters - e.g. data objects with sub structure like arrays.
    /// </summary>
    /// <param name="requestId">Request Id (unique id to identify the answer)</param>
    /// <param name="handle">Communication handle of the DtmCommunicationServer</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="deviceParameters">Device parameter description containing data object name and element index for each requested parameter</param>
    void ReadDeviceParametersRequest( int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters );
    
    ///<summary>
    /// Write device parameters.
    /// </summary>
    /// <param name="requestId">Request Id (unique id to identify the answer)</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="deviceParameters">Device parameters to be written.</param>
    void WriteDeviceParametersRequest( int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters );

    /// <summary>
    /// Get the physical connection state of an established communication connection.
    /// </summary>
    /// <param name="requestId">Request Id (unique id to identify the answer)</param>
    /// <param name="handle">Communication connection handle</param>
    void GetConnectionStateRequest(int requestId, BrinoLin.Services.Application.Communication.ConnectionHandle handle);
  }

}
