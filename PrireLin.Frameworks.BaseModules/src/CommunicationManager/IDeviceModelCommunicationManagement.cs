/*
 * Describes what a device model side manager supplies to communication code. It copies
 * communication settings from the offline to the online device model and turns generic open and
 * close parameters into device model specific ones. It also runs a device identification sequence
 * over an explicit data object communication server, transforms requests per connection, and
 * creates a data object communication adapter for a sequence domain.
 */
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.DataObjects.Communication;

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
  internal interface IDeviceModelCommunicationManagement
  {
    void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel();

    DeviceModelCommunicationOpenRequestParameters GetOpenRequestParameters(
      OpenRequestParameters originalParameters);
    /// <summary>
    /// Close parameters can be derived either from earlier close parameters or from the parameters
    /// the connection was opened with, in both cases together with its handle.
    /// </summary>
    DeviceModelCommunicationCloseRequestParameters GetCloseRequestParameters(
      CloseRequestParameters originalParameters, ConnectionHandle handle);
    DeviceModelCommunicationCloseRequestParameters GetCloseRequestParameters(
      OpenRequestParameters originalOpenParameters, ConnectionHandle handle);
    void Sequence_DeviceIdentification(SequenceContext context, 
      IExplicitDataObjectCommunicationServer explicitComm,
      int numberOfOpenConnections, OpenRequestParameters parameters);

    TransactionRequestBase[] TransformTransactionRequests(
      TransactionRequestBase[] transactions, ConnectionHandle handle);
    DeviceParameterDescription[] TransformReadDeviceParametersRequest(
      DeviceParameterDescription[] transactions, ConnectionHandle handle);
    DeviceParameterValue[] TransformWriteDeviceParametersRequest(
      DeviceParameterValue[] transactions, ConnectionHandle handle);

		IDataObjectCommunicationAdapter CreateDataObjectCommunicationInstance(
      string sequenceDomain);
  }
}
