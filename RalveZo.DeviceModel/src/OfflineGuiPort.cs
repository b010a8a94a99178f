/*
 * Exposes the device's offline data model to clients as a data-access port, seeded with a fresh
 * SystemOfflineSession. Activating and deactivating the port run as coroutine sequences. Each
 * public override wraps a proxy in a SequenceFunction and passes it to CoRoutine.ExecuteSequence
 * with no parameters, and the proxy calls the matching implementation. Both implementations only
 * move the context through Running back to Idle at position 0, so they add no steps beyond the
 * base class.
 */
namespace RalveZo.DeviceModel
{
    using System.Resources;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Services.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using PrireLin;
    using PrireLin.Frameworks.BaseModules;
    using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
    using RalveZo.DeviceModel.Structure;
    using PrireLin.Frameworks.DataObjects;

    /// <summary>
    /// These attributes declare the subscription and data-access services this port offers, and the
    /// data synchronization server it requires under the name DataSync.
    /// </summary>
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    public class OfflineGuiPort : DataAccessServerOfflinePortBase
    {
        /// <summary>
        /// The base receives the flag true and the offline session instance this port serves for
        /// its lifetime.
        /// </summary>
        public OfflineGuiPort()
            : base(true, new SystemOfflineSession())
        {
        }

        protected override void Initialize()
        {
        }

        /// <summary>
        /// Service setup completes right away through the base response; the required services
        /// passed in are not read here.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }

        #region Sequences

        private void Sequence_ActivateOfflinePort_Impl_7905357E(SequenceContext context)
        {
            // A negative position means the coroutine has not started this sequence, so running it
            // is refused.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
            // Position 0 is the only step and does no work, so control falls straight through to
            // the end checks.
            case 0:
                break;
            }

            // Any position past 0 means the single step already ran, so a second resume is
            // rejected.
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            // Lets the coroutine diagnostics stop in the debugger when an automatic breakpoint
            // matches this context.
            if ((BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)))
                System.Diagnostics.Debugger.Break();

            // Setting Idle marks the sequence as complete for the coroutine runner.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Idle;
            return;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        // <summary>
        //
        // Se:Fu:ActivateOfflinePort:Pc:7905357E:Function
        // </summary>
        private void Sequence_ActivateOfflinePort_Proxy_7905357E(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;

            Sequence_ActivateOfflinePort_Impl_7905357E(context);
        }

        /// <summary>
        /// Starts activation by building the delegate the coroutine runner will invoke, then runs
        /// it with the given context or a new one.
        /// </summary>
        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOfflinePort_Proxy_7905357E);
            // A null context is allowed and replaced, so callers can start the sequence without
            // preparing one.
            if (context == null) { context = new SequenceContext(); }
            // A disposed context belongs to a finished run and cannot be reused; pass null or a
            // new context to run again.
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            // The runner finds the sequence body through this delegate, so it must be set before
            // ExecuteSequence is called.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = { };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Follows the same single-step flow as the activation implementation, for deactivation.
        /// </summary>
        private void Sequence_DeactivateOfflinePort_Impl_DAAE0BDD(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
            case 0:
                break;
            }

            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            if ((BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)))
                System.Diagnostics.Debugger.Break();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Idle;
            return;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        // <summary>
        //
        // Se:Fu:DeactivateOfflinePort:Pc:DAAE0BDD:Function
        // </summary>
        private void Sequence_DeactivateOfflinePort_Proxy_DAAE0BDD(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;

            Sequence_DeactivateOfflinePort_Impl_DAAE0BDD(context);
        }

        /// <summary>
        /// Starts deactivation the same way as activation, with the deactivation proxy as the
        /// sequence function and an empty parameter list.
        /// </summary>
        protected override void Sequence_DeactivateOfflinePort(SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOfflinePort_Proxy_DAAE0BDD);
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = { };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion
    }
}
