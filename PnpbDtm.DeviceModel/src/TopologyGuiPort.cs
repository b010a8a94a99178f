/*
 * Provides the online port that serves a TopologySession's data objects and keeps its
 * TopologyManagement container linked to the live connection. Connect and disconnect events set or
 * clear the container's connection handle. When the required services arrive, the container is
 * initialized with the topology server, two channels taken from the main port and the DAP
 * diagnosis object, and only then is the response sent. Activation and deactivation each run a
 * one-step coroutine that changes nothing but the sequence's execution state.
 */
using System;

using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using BrinoLin.Infrastructure.AsynchronousExecution;

using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;

using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;

using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

using PnpbDtm.DeviceModel.Structure;

// never try to manually edit any of the portion tagged with a preceding
// ==Auto-Generated== label and a following ==Auto-Generated End== label
// unless you really know what you are doing

namespace PnpbDtm.DeviceModel
{
  //==Auto-Generated-Section-Begin==
  //##CLASS-METADATA-BEGIN##
[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedServiceAttribute(typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(BrinoLin.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredServiceAttribute("TopologyManagement", typeof(BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer))]
[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredServiceAttribute("DataSync", typeof(BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer))]
[BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedServiceAttribute(typeof(PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService.IExtendedBaseSubscriptionServer), typeof(PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService.IExtendedBaseSubscriptionClient))]
public class TopologyGuiPort : PrireLin.Frameworks.BaseModules.DataAccessServerOnlinePortBase //##PORT_BASE## //##PORT_BASE##
    //##CLASS-METADATA-END##
  //==Auto-Generated-Section-End==
  {
    //==Auto-Generated-Section-Begin==
    //##CLASS-CONSTANT-BEGIN##
private const string TopologyManagement = "TopologyManagement";
    //##CLASS-CONSTANT-END##
    //==Auto-Generated-Section-End==


      public TopologyGuiPort() : base(true, new TopologySession()) //##INITIALIZE_BASE##
    {
      // just add custom code here, after this comment
      this.ConnectedIndication += new EventHandler(TopologyGuiPort_ConnectedIndication);
      // Disconnect passes null to the same setter that connect fills, so the container does not
      // keep the handle of a closed connection.
      this.DisconnectedIndication += new EventHandler(TopologyGuiPort_DisconnectedIndication);
    }

    private void TopologyGuiPort_ConnectedIndication(object sender, EventArgs e)
    {
      // The handle is read from the main port's communication manager at connect time, not cached
      // when the port is built.
      SessionDataObjectContainer.TopologyManagement.SetConnectionHandle(this.MainPort.DeviceModelCommunicationManager.ConnectionHandle);
    }

    private void TopologyGuiPort_DisconnectedIndication(object sender, EventArgs e)
    {
      SessionDataObjectContainer.TopologyManagement.SetConnectionHandle(null);
    }

    //==Auto-Generated-Section-Begin==
    //##PROPERTIES-BEGIN##
    protected TopologySession SessionDataObjectContainer
    {
      get
      {
        // The constructor hands the base a new TopologySession; the as cast gives null rather than
        // throwing if the base container is of another type.
        return base.SessionDataObjectContainer as TopologySession;
      }
    }
    //##PROPERTIES-END##

        protected override void Initialize()
        {
            //##INITIALIZE-AUTO-BEGIN##
            //##INITIALIZE-AUTO-END##

            //##INITIALIZE-CODIA-BEGIN##
            //##INITIALIZE-CODIA-END##
        }

    /// <summary>
    /// Init receives the topology server looked up under the "TopologyManagement" alias, a merging
    /// parent communication and a transaction bridge obtained from the main port cast to
    /// StaticMainPort, and the Dap's Diagnosis object. InitializeServicesResponse is called only
    /// after Init returns, so the response follows the container's setup.
    /// </summary>
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      //##REQUIRED-AUTO-BEGIN##
      SessionDataObjectContainer.TopologyManagement.Init(requiredServices.GetService(TopologyManagement, typeof(ITopologyManagementServer)) as ITopologyManagementServer,
      (this.MainPort as StaticMainPort).GetMergingDeviceModelParentCommunication(new PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClient()),
      (this.MainPort as StaticMainPort).GetObtanorBridge(new TransactionManagementClient()), SessionDataObjectContainer.Dap.Diagnosis);
      //##REQUIRED-AUTO-END##

      //##REQUIRED-CODIA-BEGIN##
      //##REQUIRED-CODIA-END##

      base.InitializeServicesResponse();
    }

    /// <summary>
    /// Only the exact pair of the "TopologyManagement" alias and ITopologyManagementServer yields a
    /// TopologyManagementClient, and each matching call builds a new one; any other alias or
    /// service type goes to the base implementation.
    /// </summary>
    protected override BrinoLin.Services.AbstractService.IAbstractClient InternalGetServiceClient(string portAliasName, Type requestedService)
    {
      //##SERVICECLIENT-BEGIN##
      if (portAliasName == (string)TopologyManagement && requestedService == typeof(ITopologyManagementServer))
        return new TopologyManagementClient();
      //##SERVICECLIENT-END##

      return base.InternalGetServiceClient(portAliasName, requestedService);
    }
    //##PROPERTIES-END##

      //##ACTIVATE_ONLINEPORT-BEGIN##
private void Sequence_ActivateOnlinePort_Impl_EFAE3795(SequenceContext context)
{
// A negative position means the sequence was never started, so the step refuses to run.
if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
// The body has a single step at position 0; any later position means that step already ran, so
// re-entry throws instead of running it twice.
if (context.ExecutionPosition > 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
// The automatic breakpoint hook decides per context whether to stop in an attached debugger.
if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
// Activation does no work of its own; it only moves the state from Running to Finished.
context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
}

/// <summary>
/// This proxy, not the Impl method, is the function placed into the context.
/// </summary>
[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
private void Sequence_ActivateOnlinePort_Proxy_EFAE3795(SequenceContext context)
{
var p = context.SequenceParameters;
// The proxy only forwards the context to the Impl method.
Sequence_ActivateOnlinePort_Impl_EFAE3795(context);
}

protected override void Sequence_ActivateOnlinePort(SequenceContext context)
{
BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceProxy = Sequence_ActivateOnlinePort_Proxy_EFAE3795;
// A null context is replaced with a fresh one, so passing null restarts the sequence.
if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
// A disposed context belongs to a finished run and cannot be reused, so it is rejected before any
// state is set.
if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
context.ContextInformation.SequenceFunction = sequenceProxy;
// The activation sequence takes no parameters, so an empty array is passed.
object[] value = new object[]{};
// The coroutine runner calls the proxy stored in the context with these parameters.
BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, value);
}
     //##ACTIVATE_ONLINEPORT-END##

      //##DEACTIVATE_ONLINEPORT-BEGIN##
private void Sequence_DeactivateOnlinePort_Impl_8FF5CA43(SequenceContext context)
{
// Same guard as activation: a negative position means the sequence never started.
if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
// Positions above 0 mean the single step is already done.
if (context.ExecutionPosition > 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
// Deactivation likewise does nothing beyond setting the Finished state.
context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
}

/// <summary>
/// The context is given this proxy as its sequence function.
/// </summary>
[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
private void Sequence_DeactivateOnlinePort_Proxy_8FF5CA43(SequenceContext context)
{
var p = context.SequenceParameters;
// Forwards straight to the deactivation Impl method.
Sequence_DeactivateOnlinePort_Impl_8FF5CA43(context);
}

protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
{
BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceProxy = Sequence_DeactivateOnlinePort_Proxy_8FF5CA43;
// Null is replaced with a new context, as in activation.
if (context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
// A disposed context is rejected, since its run has already ended.
if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
context.ContextInformation.SequenceFunction = sequenceProxy;
object[] value = new object[]{};
// Runs the deactivation proxy with an empty parameter array.
BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, value);
}
     //##DEACTIVATE_ONLINEPORT-END##
  //==Auto-Generated-Section-End==
}

}
