/*
 * Implements the offline data-access port over its own SystemOfflineSession tree. It provides the
 * data access and extended subscription services, and it requires a data synchronisation service
 * registered as DataSync. The activate and deactivate sequences follow the same pattern. The
 * protected override wraps a proxy method in a SequenceFunction, creates a SequenceContext if none
 * was given, rejects a disposed one, and hands the context to CoRoutine.ExecuteSequence with an
 * empty parameter array. The proxy calls the Impl method, which marks the context Running, does no
 * work of its own, and then marks it Finished.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using Zenlavex.Components.DeviceModel.Structure;

namespace Zenlavex.Components.DeviceModel
{
    /// <summary> 
    /// <para>This class serves as implementation of logical behavior of the DeviceModel.</para>
    /// <para>It is derived from the DataAccessServerOfflinePortBase.</para>
    /// </summary>
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    public partial class OfflineGuiPort : DataAccessServerOfflinePortBase
    {
        /// <summary>
        /// Each port instance constructs a fresh SystemOfflineSession, so separate ports never
        /// share one session tree.
        /// </summary>
        public OfflineGuiPort()
            : base(true, new SystemOfflineSession())
        {
        }

        /// <summary>
        /// Overrides the base Initialize with no work of its own.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// This routine will be called when all external services are available.
        /// </summary>
        /// <param name="requiredServices">External services</param>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Answers at once without storing anything from requiredServices, so this port keeps
            // no reference to the DataSync service.
            this.InitializeServicesResponse();
        }

        /// <summary>
        /// Runs as one step. A negative position is rejected, position zero runs to completion, and
        /// any position past zero is rejected as already finished.
        /// </summary>
        private void Sequence_ActivateOfflinePort_Impl_15A3C4CE(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            // The context must be marked Running before the position checks and the break hook,
            // which then see a live sequence.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
            /* original sequence code start */
            /* original sequence code end */
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // Stops in the debugger only when the automatic breakpoint diagnostic reports a break
            // for this context.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Sequence of method reclareations
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        void Sequence_ActivateOfflinePort_Proxy_15A3C4CE(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] originalParameters = context.SequenceParameters;
            // The proxy is the function handed to the executor, and it forwards the same context
            // to the Impl method.
            Sequence_ActivateOfflinePort_Impl_15A3C4CE(context);
        }


        protected override void Sequence_ActivateOfflinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // The delegate targets the proxy, not Impl directly.
            var userFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOfflinePort_Proxy_15A3C4CE);
            // Passing null starts a new run with a fresh context.
            if ((context == null))
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            // A disposed context cannot be reused. As the message says, the caller must pass a new
            // context or null.
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Binds the delegate to the context so that ExecuteSequence knows which function to
            // run.
            context.ContextInformation.SequenceFunction = userFunction;
            // This sequence takes no inputs, so it passes an empty array rather than null.
            object[] parameters = new object[0];
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
    }
}

namespace Zenlavex.Components.DeviceModel
{
    public partial class OfflineGuiPort : DataAccessServerOfflinePortBase
    {
        /// <summary>
        /// Mirrors the activate Impl step for step, with the same position checks and the same
        /// Running and Finished transitions.
        /// </summary>
        private void Sequence_DeactivateOfflinePort_Impl_AA1BE76D(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;
            /* original sequence code start */
            /* original sequence code end */
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Sequence of method reclareations
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        void Sequence_DeactivateOfflinePort_Proxy_AA1BE76D(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] originalParameters = context.SequenceParameters;
            Sequence_DeactivateOfflinePort_Impl_AA1BE76D(context);
        }


        /// <summary>
        /// Follows the same setup as Sequence_ActivateOfflinePort, differing only in the proxy it
        /// binds. A null context starts a new run, and a disposed one throws.
        /// </summary>
        protected override void Sequence_DeactivateOfflinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            var userFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOfflinePort_Proxy_AA1BE76D);
            if ((context == null))
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = userFunction;
            object[] parameters = new object[0];
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
    }
}
