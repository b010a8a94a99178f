using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
  /// <summary>
  /// Device model communication multi client server interface.
  /// </summary>
  public interface IDeviceModelCommunicationMultiClientServer : ITransactionManagementMasterServer, ICommunicationManagementMasterServer
  {
    /// <summary>
    /// Sequence for reading complex device parameters - e.g. data objects with sub structure like arrays. 
    /// </summary>
    /// <param name="context">The SequenceContext object.</param>
    /// <param name="client">The IDeviceModelCommunicationClient object.</param>
    /// <param name="handle">Communication handle of the DtmCommunicationServer</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="deviceParameters">Device parameter description containing data object name and element index for each requested parameter</param>
    void Sequence_ReadDeviceParametersRequest( SequenceContext context, IDeviceModelCommunicationClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle,
                                               int clientRef, DeviceParameterDescription[] deviceParameters );

    /// <summary>
    /// Write device parameters.
    /// </summary>
    /// <param name="context">The SequenceContext object.</param>
    /// <param name="client">The IDeviceModelCommunicationClient object.</param>
    /// <param name="handle">Communication connection handle</param>
    /// <param name="clientRef"> Client reference number</param>
    /// <param name="deviceParameters">Device parameters to be written.</param>
    void Sequence_WriteDeviceParametersRequest( SequenceContext context, IDeviceModelCommunicationClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle,
                                                int clientRef, DeviceParameterValue[] deviceParameters );

    /// <summary>
    /// Sequence for getting the physical connection state of an established communication connection.
    /// </summary>
    /// <param name="context">The SequenceContext object.</param>
    /// <param name="client">The IDeviceModelCommunicationClient object.</param>
    /// <param name="handle">Communication connection handle</param>
    void Sequence_GetConnectionStateRequest(SequenceContext context, IDeviceModelCommunicationClient client, BrinoLin.Services.Application.Communication.ConnectionHandle handle);
  }

}
