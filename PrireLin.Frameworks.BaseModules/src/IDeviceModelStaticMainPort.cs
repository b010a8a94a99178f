/*
 * Collects what a static main port offers to dynamic ports and other modules. It raises events for
 * connection state and communication allowed changes and gives access to the offline dataset, the
 * online device model, and their communication and user interaction servers. It also provides
 * per-user and all-users persistent settings and obtains parent communication servers. Further
 * calls protect the connection, steer online/offline synchronization, and add or remove three
 * kinds of dynamic port.
 */
#region Using Directives
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Licensing.LicensingService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager;
using PrireLin.Infrastructure.PersistentSettings;
#endregion
namespace PrireLin.Frameworks.BaseModules
{
  /// <summary>
  /// <para>Interface defining the functionality of a DeviceModel Static Main Port</para>
  /// <para>This interface is implemented by a non DTM actor</para>
  /// </summary>
  public interface IDeviceModelStaticMainPort
  {
    event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
    event EventHandler<CommunicationAllowedChangedEventArgs> CommunicationAllowedChanged;

    IExplicitDataObjectCommunicationServer ExplicitDataObjectCommunicationServer { get; }
    ExplicitDataObjectCommunicationClient ExplicitDataObjectCommunicationClient { get; }
    IDataObjectToplevelTreenode OnlineDatasetToplevelTreenode { get; }
    OnlineDeviceModelBase OnlineDeviceModel { get; }
    OfflineDeviceModelBase Dataset { get; }
    IDeviceModelCommunicationManager DeviceModelCommunicationManager { get; }
    IMessagingServer MessagingServer { get; }
    IFunctionExecutionServer FunctionServer { get; }
    ILicensingServer LicensingServer { get; }

    PersistentSettingsStorageBase PerUserDtmFamilySettings { get; }
    PersistentSettingsStorageBase AllUsersDtmFamilySettings { get; }

    /// <summary>
    /// Both parent communication kinds come in a merging and a non-merging variant. The caller
    /// chooses by method, and every variant takes the requesting client.
    /// </summary>
    IDeviceModelCommunicationServer GetMergingDeviceModelParentCommunication(
      IDeviceModelCommunicationClient client);
    IDeviceModelCommunicationServer GetNonMergingDeviceModelParentCommunication(
      IDeviceModelCommunicationClient client);
    ITransactionManagementServer GetMergingTransactionParentCommunication(
      ITransactionManagementClient client);
    ITransactionManagementServer GetNonMergingTransactionParentCommunication(
      ITransactionManagementClient client);

    /// <summary>
    /// Protect and unprotect are declared as a pair, as are the sync and suppress calls below.
    /// Nothing in the interface itself enforces that callers keep them balanced.
    /// </summary>
    void ProtectCommunicationConnection();
    void UnprotectCommunicationConnection();

    void OnlineOfflineSyncDesired();
    void OnlineOfflineSyncNotDesired();

    void SuppressOnlineOfflineSync();
    void UnsuppressOnlineOfflineSync();

    /// <summary>
    /// Adding and removing run as sequences on a context, and each takes a
    /// DeviceModelDynamicPortBase, for communication, offline and online device model ports alike.
    /// </summary>
    void Sequence_AddCommunicationPort(SequenceContext context, DeviceModelDynamicPortBase port);
    void Sequence_RemoveCommunicationPort(SequenceContext context, 
      DeviceModelDynamicPortBase port);
    void Sequence_AddOfflinePort(SequenceContext context, DeviceModelDynamicPortBase port);
    void Sequence_RemoveOfflinePort(SequenceContext context, DeviceModelDynamicPortBase port);

    void Sequence_AddOnlineDeviceModelPort(SequenceContext context, 
      DeviceModelDynamicPortBase port);
    void Sequence_RemoveOnlineDeviceModelPort(SequenceContext context, 
      DeviceModelDynamicPortBase port);
  }
}
