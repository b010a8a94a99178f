/*
 * A port that offers the transaction management service by passing requests for it to the bridge
 * held by the main port, which must be a StaticMainPort. Activation and deactivation run as
 * coroutine sequences. Each public Sequence_ method prepares a SequenceContext and starts its
 * proxy through CoRoutine.ExecuteSequence, and the proxy calls the matching Impl. The Impl then
 * uses ExecutionPosition to tell where it is resuming. Activation hands the main port and this
 * port to the bridge's SetCommunicationPort, and deactivation removes this port from the main port
 * only if the bridge reports one was added.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Security.Cryptography;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PnpbDtm.Shared;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.AbstractService;
using PrireLin;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific;

namespace PnpbDtm.DeviceModel
{
  /// <summary>
  /// Declares the server and client interfaces this port provides, and GetService below matches
  /// requests on the same server type.
  /// </summary>
  [BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedService(typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer), typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient))]
  public class ObtanorBridgePort : OfflinePortBase {
    public ObtanorBridgePort()
            : base(false, true, new ProfinetOfflineSessionBase()) {
    }

    protected override void Initialize() {
    }

    /// <summary>
    /// No services are requested, so the response is reported immediately from inside the request
    /// call.
    /// </summary>
    protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices) {
      base.InitializeServicesResponse();
    }

    public override IAbstractServer GetService(Type serviceName, IAbstractClient client) {
      // A transaction management request is answered by GetObtanorBridge on the main port for the
      // given client. Any other service type falls through to the base class.
      if (serviceName == typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer))
        return (MainPort as StaticMainPort).GetObtanorBridge(client as BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient);
      return base.GetService(serviceName, client);
    }

    /// <summary>
    /// Single-step sequence: the bridge learns its port, which it registers with the main port as a communication
    /// port when it first opens its parent connection. Position 0 runs, any later position throws.
    /// </summary>
    private void Sequence_ActivateOfflinePort_Impl_8EF63742(SequenceContext context)
    {
      // Negative positions are rejected as a sequence that has not started.
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();


      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      if (context.ExecutionPosition == 0)
      {
        (MainPort as StaticMainPort).ObtanorBridge.SetCommunicationPort(MainPort, this);
      }


      if (context.ExecutionPosition > 0)
        throw new ExecutionFinishedException();

      // Lets the coroutine diagnostics stop in an attached debugger just before the sequence is
      // marked Ended.
      if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
    }

    [SequenceImplementationFound()]
    private void Sequence_ActivateOfflinePort_Proxy_8EF63742(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_ActivateOfflinePort_Impl_8EF63742(context);
    }

    protected override void Sequence_ActivateOfflinePort(SequenceContext context)  {
      SequenceFunction SequenceVariable = Sequence_ActivateOfflinePort_Proxy_8EF63742;
      // A null context starts a fresh run. A disposed context from an earlier run is rejected, so
      // a caller that repeats the sequence must pass null or a new context.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      // The coroutine runtime calls the proxy through this function, and the proxy forwards to the
      // Impl.
      context.ContextInformation.SequenceFunction = SequenceVariable;
      object[] message = new object[] {};
      CoRoutine.ExecuteSequence(context, message);
    }

    /// <summary>
    /// The port leaves the main port as a communication port where the bridge registered it; position 1 ends.
    /// </summary>
    private void Sequence_DeactivateOfflinePort_Impl_2467DF19(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();


      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      // If the bridge reports no added communication port, there is nothing to remove, and the
      // sequence ends at position 0 without a child step.
      if (context.ExecutionPosition == 0 && (MainPort as StaticMainPort).ObtanorBridge.CommunicationPortAdded)
      {
        // The removal runs as a child sequence on its own context. Returning after
        // WaitForResponse(1) suspends this sequence, and the limit of 1 below accepts re-entry at
        // the position passed there.
        MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
        context.Yield();
        if (context.WaitForResponse(1))
          return;
        context.BreakAfterYield = true;
      }


      // Positions 0 and 1 both reach Ended normally, and anything higher means the sequence has
      // already finished.
      if (context.ExecutionPosition > 1)
        throw new ExecutionFinishedException();

      if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        Debugger.Break();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
    }

    [SequenceImplementationFound()]
    private void Sequence_DeactivateOfflinePort_Proxy_2467DF19(SequenceContext context)
    {
      object[] parameters = context.SequenceParameters;
      Sequence_DeactivateOfflinePort_Impl_2467DF19(context);
    }

    protected override void Sequence_DeactivateOfflinePort(SequenceContext context)  {
      SequenceFunction SequenceVariable = Sequence_DeactivateOfflinePort_Proxy_2467DF19;
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = SequenceVariable;
      object[] message = new object[] {};
      CoRoutine.ExecuteSequence(context, message);
    }
  }
}
