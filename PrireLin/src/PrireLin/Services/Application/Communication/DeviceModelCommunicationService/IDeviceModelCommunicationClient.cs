using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.AbstractService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Services.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Device model communication client definition.
  /// </summary>
  public interface IDeviceModelCommunicationClient : BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementClient, IAbstractClient
  {
    /// <summary>
    /// Sent when a ReadMultipleRequest is in progress.
    /// </summary>
    /// <param name="handle"> Connection handle</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="totalTransactions"> Total transactions</param>
    /// <param name="finishedTransactions"> Finished transactions</param>
    void ReadMultipleProgressNotification( BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions );
    
    /// <summary>
    /// Sent when a WriteMultipleRequest is in progress.
    /// </summary>
    /// <param name="handle"> Connection handle</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="totalTransactions"> Total transactions</param>
    /// <param name="finishedTransactions"> Finished transactions</param>
    void WriteMultipleProgressNotification( BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions );
    
    /// <summary>
    /// This operation returns the device parameters requested via ReadDeviceParametersRequest.
    /// </summary>
    /// <param name="requestId">The request ID of the original request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="handle">Connection handle identifying the communication server.</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="deviceParameters">List of device parameters. Read operation responds with the same sequence of parameters as received with the request.</param>
    void ReadDeviceParametersResponse( int requestId, CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters );

    /// <summary>
    /// This operation returns the device parameters to be written: DeviceParameters received in WriteDeviceParametersRequest.
    /// </summary>
    /// <param name="requestId">The request ID of the original request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="handle">Connection handle identifying the communication server.</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="deviceParameters">List of device parameters to be written. Order and Names are identical to the ones given via WriteDeviceParametersRequest.</param>
    void WriteDeviceParametersResponse( int requestId, CoDIAException result, BrinoLin.Services.Application.Communication.ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters );
    
    /// <summary>
    /// This operation returns the physical connection state of a communication connection.
    /// </summary>
    /// <param name="requestId">The request ID of the original request.</param>
    /// <param name="result">Describes if the operation was successful or if an error occurred.</param>
    /// <param name="state">Physical connection state.</param>
    void GetConnectionStateResponse(int requestId, CoDIAException result, EGetConnectionState state);
  }

}
