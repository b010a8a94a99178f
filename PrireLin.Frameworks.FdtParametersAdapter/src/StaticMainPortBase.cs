/*
 * Provides a main port base that connects the FDT parameter adapters to the host's services and
 * runs device model updates as sequences. During service initialization it resolves the topology,
 * data synchronization and messaging services and builds a ParametersServerProxy around the
 * adapter returned by the derived class. It then lets the derived class register channel adapters
 * and subscribes to activate and deactivate requests. UpdateDeviceModel starts a sequence that
 * passes the changed objects to UpdateDeviceModelHandler in a child sequence and finishes once
 * that responds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters;
using BrinoLin.Frameworks.BasicDataObjects.Framework;


namespace PrireLin.Frameworks.FdtParametersAdapter
{
  /// <summary>
  /// Base-Class for FDT-Adapters without ConfigurationSwitchData (No Support for configuration switches)
  /// </summary>
  public abstract class StaticMainPortBase : MainPortBase
  {
    #region Constants

    /// <summary>
    /// Shared by GetServiceClient and InitializeServicesRequest; both must use the same string for
    /// the topology service to be found.
    /// </summary>
    public const string TopologyManagementPortAlias = "TopologyManagement";

    #endregion

    #region Delegates

    public delegate void UpdateDeviceModelDelegate(SequenceContext   context,
                                                   IBasicObject[]    changedObjects = null);

    #endregion

    #region Fields

    /// <summary>
    /// Optional; when it is null, the device model update sequence finishes at once without calling
    /// anything.
    /// </summary>
    public UpdateDeviceModelDelegate UpdateDeviceModelHandler;
    /// <summary>
    /// Obtained as an optional service and may stay null, so derived classes must check it before
    /// use.
    /// </summary>
    private ITopologyManagementServer _topologyManagementServer;
    /// <summary>
    /// Created in InitializeServicesRequest and null before that.
    /// </summary>
    private ParametersServerProxy _proxy;
    #endregion

    #region Events

    public event EventHandler ParametersChanged;

    #endregion

    #region Properties

    protected ITopologyManagementServer TopologyManagementServer
    {
      get { return _topologyManagementServer; }
    }

    internal ParametersServerProxy Proxy
    {
      get { return _proxy; }
    }

    public TransactionalDataObjectContainerDatasetBase ModuleDataset
    {
      get
      {
        // Yields null when the base dataset is not a transactional container dataset.
        return base.ModuleDataset
          as TransactionalDataObjectContainerDatasetBase;
      }
    }

    #endregion

    #region 'Initialized' State Methods

    protected override void Initialize()
    {
      // Override the default implementation because we need a parameter supplied
      // by the base class Initialize() implementation.
    }

    #region Service Request / Response

    public override IAbstractClient GetServiceClient(string        portAliasName,
                                                     Type          requestedService)
    {
      // Each alias is paired with one service type; an alias requested with a different type falls
      // through to the base implementation.
      if (portAliasName == TopologyManagementPortAlias
          && requestedService == typeof(ITopologyManagementServer))
        return new TopologyManagementClient();

      if (portAliasName == "DataSync"
          && requestedService == typeof (IDataSynchronizationServer))
        return new DataSynchronizationClient();

      if (portAliasName == "Messaging"
            && requestedService == typeof(IMessagingServer))
        return new MessagingClient();

      return base.GetServiceClient(portAliasName,
                                   requestedService);
    }

    protected virtual void ServicesInitialized() { }

    protected override void InitializeServicesRequest(
      RequiredServices requiredServices)
    {
      // Topology is requested as optional and may be null; DataSync and Messaging are requested
      // through GetService.
      _topologyManagementServer =
        requiredServices.GetOptionalService(
          TopologyManagementPortAlias,
          typeof (ITopologyManagementServer)
          ) as ITopologyManagementServer;

      IDataSynchronizationServer dataSynchronizationService =
        requiredServices.GetService(
          "DataSync",
          typeof (IDataSynchronizationServer)
          ) as IDataSynchronizationServer;
      IMessagingServer messagingServer =
        requiredServices.GetService(
          "Messaging",
          typeof(IMessagingServer)
          ) as IMessagingServer;
      // The derived class's adapter is fetched once and shared with the proxy, along with the
      // online access adapter, which defaults to null.
      IParametersAdapter channelParameterAdapter =
        GetParametersAdapter();
      _proxy =
        new ParametersServerProxy(
          dataSynchronizationService,
          messagingServer,
          SequenceDomain,
          this,
          channelParameterAdapter,
          GetOnlineAccessAdapter());
      // An adapter that also resolves per-channel adapters is additionally set as the proxy's
      // resolver.
      if (channelParameterAdapter is IChannelAdapterResolver)
        _proxy.ChannelParametersAdapterResolver = (channelParameterAdapter
                                                     as IChannelAdapterResolver);
      // Runs after the proxy exists, so derived classes can register further adapters on it.
      RegisterChannelParametersAdapters(_proxy);

      // Subscribing before the response means the activation handlers are in place when the
      // services are reported initialized.
      StatemachineContribution.ModuleActivateRequest +=
        StatemachineContributionModuleActivateRequest;
      StatemachineContribution.ModuleDeactivateRequest +=
        StatemachineContribution_ModuleDeactivateRequest;
      InitializeServicesResponse();
    }

    protected virtual void StatemachineContributionModuleActivateRequest(int requestId)
    {
      // The ServicesInitialized hook runs on activation rather than during service initialization,
      // and activation is answered with success once the hook returns.
      ServicesInitialized();
      StatemachineContribution.ModuleActivateResponse(requestId,
                                                      BrinoLinException.Success);
    }

    protected virtual void StatemachineContribution_ModuleDeactivateRequest(int RequestId)
    {
      DeactivateWhenNoRunningCoRoutines(RequestId);
    }

    #endregion

    #endregion

    #region Events Implementation

    public void OnParametersChanged()
    {
      // The null check skips raising the event when nobody subscribed; subscribers get this port
      // as sender and empty args.
      if (ParametersChanged != null)
        ParametersChanged(this,
                          EventArgs.Empty);
    }

    #endregion

    #region ModuleConfigurationDefinition Implementation

    public void UpdateDeviceModel(params IBasicObject[] changedObjects)
    {
      // Builds a fresh context in this port's sequence domain, so callers such as the slave
      // dataset need no context of their own.
      var context = new SequenceContext(SequenceDomain);
      Sequence_UpdateDeviceModel(context,
                                 changedObjects);
    } 

    public void Sequence_UpdateDeviceModel(SequenceContext   context,
                                           [Optional]IBasicObject[]    changedObjects)
    {
      // A null context is replaced by one created without this port's sequence domain, unlike
      // UpdateDeviceModel, which supplies the domain.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // The changed objects travel as the single sequence parameter and are unpacked by the proxy
      // method below.
      context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_UpdateDeviceModel_Proxy);
      CoRoutine.ExecuteSequence(context, new object[] { changedObjects });
    }

    [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
    private void Sequence_UpdateDeviceModel_Proxy(SequenceContext context)
    {
      // The as cast yields null if the stored parameter is not an IBasicObject array.
      Sequence_UpdateDeviceModel_Impl(context, context.SequenceParameters[0] as IBasicObject[]);
    }

    private void Sequence_UpdateDeviceModel_Impl(SequenceContext context, IBasicObject[] changedObjects)
    {
      // Only positions 0 and 1 are accepted: 0 starts the sequence, and 1 is the re-entry after
      // the handler's response.
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
      if (context.ExecutionPosition > 1)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

      #region 'Events/Properties, Output Parameters Results sequence call implementation and callback' Event Handling

      if (context.ExecutionPosition == 0 && UpdateDeviceModelHandler != null)
      {
        // The handler runs as a child sequence; the sequence ends when its response arrives
        // (position 1), with the handler's result.
        UpdateDeviceModelHandler(
          context.NewChild(),
          changedObjects);

        context.Yield();

        // A true result returns without finishing, leaving the sequence open until the response at
        // position 1.
        if (context.WaitForResponse(1)) return;
        context.BreakAfterYield = true;
      }

      #endregion
      // Reached directly at position 0 when no handler is set, so the update then finishes at
      // once.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    #endregion

    /// <summary>
    /// No online access by default; the null is passed into the proxy.
    /// </summary>
    protected virtual IOnlineAccess GetOnlineAccessAdapter()
    {
      return null;
    }

    /// <summary>
    /// Hook called during service initialization with the new proxy; by default it registers
    /// nothing.
    /// </summary>
    protected virtual void RegisterChannelParametersAdapters(ParametersServerProxy proxy) { }

    #region DeviceCommParametersAdapter Interface Methods to be implemented

    /// <summary>
    /// Gets the parameters adapter providing ChannelParameters and DeviceCommParameters.
    /// </summary>
    /// <returns>Object that implements <see cref="IParametersAdapter"/>.</returns>
    protected abstract IParametersAdapter GetParametersAdapter();

    #endregion

    #region Mapping Methods

    /// <summary>
    /// Returns a table containing for each parameter alias the reference into the device-model.
    /// The returned references must be valid through the whole lifetime of this main port.
    /// </summary>
    public abstract IDictionary<String, IBasicObject> GetAdapterToDeviceModelMappingTable();

    #endregion
  }
}
