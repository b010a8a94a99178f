/*
 * Provides an online data-access port over a SystemOnlineSession that offers subscription and
 * data-access services and declares a required DataSync service. Activating and deactivating the
 * port each run as a coroutine sequence. The protected override prepares a SequenceContext, points
 * it at a proxy and hands it to CoRoutine.ExecuteSequence. The proxy calls the implementation,
 * which, at position 0, only moves the context from Running to Finished. Neither sequence does any
 * port work beyond these state changes.
 */
namespace Zenlavex.Components.DeviceModel
{
  using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
  using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
  using BrinoLin.Infrastructure.AsynchronousExecution;
  using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
  using PrireLin.Frameworks.BaseModules;
  using PrireLin.Frameworks.DataObjects.DefaultTrees;
  using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
  using BrinoLin.Services.Application.DataAccess.DataAccessService;
  using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
  using Zenlavex.Components.DeviceModel.Structure;
  using PrireLin.Frameworks.DataObjects;

  [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
  [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
  [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
  public class OnlineGuiPort : DataAccessServerOnlinePortBase
  {
    public OnlineGuiPort() : base(true, new SystemOnlineSession()) {}

    protected override void Initialize()
    {
    }

    /// <summary>
    /// Answers the request at once without reading requiredServices, so the DataSync service is not
    /// looked up here.
    /// </summary>
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      InitializeServicesResponse();
    }

    private void Sequence_ActivateOnlinePort_Impl(SequenceContext context)
    {
      // A negative position means CoRoutine never started the sequence. Position 0 is the only
      // valid step, and any other position means the sequence already ran to its end.
      if(context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running; /* Indicate that we are running */

      switch (context.ExecutionPosition)
      {
        case 0: /* Position 0 (sequence start) */
          break;
        default: /* Sequence already finished? */
          throw new ExecutionFinishedException();
      }
          
      // When ProcessAtomaticBreak reports a breakpoint for this context, execution breaks into the
      // debugger before the sequence is marked finished.
      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); /* Break if automatic diagnostic breakpoint is set */

      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; /* Indicate that we are finished */
    }

    /// <summary>
    /// Stored as the context's sequence function, this proxy passes the same context on to the
    /// implementation.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_ActivateOnlinePort_Proxy_DFEBBFC1(SequenceContext context)
    {
      object[] parameter = context.SequenceParameters;
      Sequence_ActivateOnlinePort_Impl(context);
    }

    protected override void Sequence_ActivateOnlinePort(SequenceContext context)
    {
      SequenceFunction sequenceFunction = Sequence_ActivateOnlinePort_Proxy_DFEBBFC1;
      // A null context starts a fresh run. A disposed context belongs to a finished run and cannot
      // be reused, so it throws instead.
      if(context == null) context = new SequenceContext();
      if(context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); 

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameter = new object[] { };
      // The sequence takes no parameters, so an empty array is passed.
      CoRoutine.ExecuteSequence(context, parameter);
    }
    
    private void Sequence_DeactivateOnlinePort_Impl(SequenceContext context)
    {
      if(context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running; /* Indicate that we are running */

      switch (context.ExecutionPosition)
      {
        case 0: /* Position 0 (sequence start) */
          break;
        default: /* Sequence already finished? */
          throw new ExecutionFinishedException();
      }
          
      if(CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); /* Break if automatic diagnostic breakpoint is set */

      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; /* Indicate that we are finished */
    }

    [SequenceImplementationFound]
    private void Sequence_DeactivateOnlinePort_Proxy_FDAA38DB(SequenceContext context)
    {
      object[] parameter = context.SequenceParameters;
      Sequence_DeactivateOnlinePort_Impl(context);
    }

    /// <summary>
    /// Follows the same flow as activation, using the deactivation proxy and implementation.
    /// </summary>
    protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
    {
      SequenceFunction sequenceFunction = Sequence_DeactivateOnlinePort_Proxy_FDAA38DB;
      if(context == null) context = new SequenceContext();
      if(context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); 

      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameter = new object[] { };
      CoRoutine.ExecuteSequence(context, parameter);
    }
  }
}
