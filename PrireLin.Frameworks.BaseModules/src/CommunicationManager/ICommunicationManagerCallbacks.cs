/*
 * Declares what CommunicationManager calls back into. Two sequence steps open and close a
 * connection through a parent IDeviceModelCommunicationServer. Three transform hooks each take a
 * request array and its ConnectionHandle and return an array of the same element type.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
  /// <summary>
  /// <para>Interface defining callback methods used by CommunicationManager</para>
  /// </summary>
  internal interface ICommunicationManagerCallbacks
  {
    void Sequence_OpenConnection(SequenceContext context, int clientReference,
      string connectionName, OpenRequestParameters parameters, 
      IDeviceModelCommunicationServer parent, bool influenceConnectionState);
    void Sequence_CloseConnection(SequenceContext context, ConnectionHandle handle, 
      CloseRequestParameters parameters, IDeviceModelCommunicationServer parent, 
      bool influenceConnectionState);

    /// <summary>
    /// These three transforms have the same signatures as those in
    /// IDeviceModelCommunicationManagement. Because each gets the handle, the result can differ per
    /// connection.
    /// </summary>
    TransactionRequestBase[] TransformTransactionRequests(
      TransactionRequestBase[] transactions, ConnectionHandle handle);
    DeviceParameterDescription[] TransformReadDeviceParametersRequest(
      DeviceParameterDescription[] transactions, ConnectionHandle handle);
    DeviceParameterValue[] TransformWriteDeviceParametersRequest(
      DeviceParameterValue[] transactions, ConnectionHandle handle);
  }
}
