/*
 * Two offline ports answer ITransactionManagementServer requests with a bridge taken from their
 * StaticMainPort and pass other service requests to OfflinePortBase. Each lifecycle step runs as a
 * coroutine sequence: the protected override prepares a SequenceContext, stores a proxy delegate
 * in it and starts CoRoutine.ExecuteSequence, which reaches the Impl method through the proxy.
 * Impl methods switch on ExecutionPosition, start one child sequence per step, and then either
 * return to be resumed at the next case or fall straight through to it. Port activation activates
 * the base before joining the main port, and deactivation leaves the main port first. The classes
 * differ only in bridge getter and helper suffixes.
 */
using System;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;

namespace Calveto.Dortador.DeviceModel
{
    using Structure;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific;

    /// <summary>
    /// Offline port that hands transaction management requests on to the Profinet bridge owned by
    /// the main port.
    /// </summary>
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    public class ProfinetBridgePort : OfflinePortBase
    {
        /// <summary>
        /// Passes false, true and a Profinet offline session to the base; ObtanorBridgePort passes
        /// the same values.
        /// </summary>
        public ProfinetBridgePort()
            : base(false, true, new ProfinetOfflineSessionBase())
        {
        }

        /// <summary>
        /// The body is empty and base.Initialize is not called, so whatever the base would set up
        /// at this point is skipped for this port.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// No services are requested, so the response is sent at once; without it service
        /// initialization would not complete.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // requiredServices is not read; because the response is sent from inside the request
            // call, the framework has its answer before this method returns.
            base.InitializeServicesResponse();
        }

        /// <summary>
        /// Only ITransactionManagementServer goes to the bridge; every other service type falls
        /// through to the base port.
        /// </summary>
        public override BrinoLin.Services.AbstractService.IAbstractServer GetService(Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
        {
            // The cast with "as" gives null if MainPort is not a StaticMainPort, and the call then
            // throws a NullReferenceException, so this port must sit under a StaticMainPort.
            if (serviceName == typeof(ITransactionManagementServer))
                return ((MainPort as StaticMainPort).GetProfinetBridge(client as ITransactionManagementClient));


            // Reached for every type other than the server interface, including
            // ITransactionManagementClient, which the ProvidedService attribute also names.
            return base.GetService(serviceName, client);
        }

        /// <summary>
        /// Offline activation and deactivation need no work here, so each sequence ends at once;
        /// registration with the main port happens in the port sequences below.
        /// </summary>
        private void Sequence_ActivateOfflinePort_Impl_5C1A7D20(SequenceContext context)
        {
            // A negative position means the coroutine has not started this sequence, so the body
            // must not run.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            // The state is set before the position check, so it already reads Executing when the
            // next check throws.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // The body has a single step, so a position above zero means the sequence is being
            // resumed after it already ended.
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            // Diagnostic hook: when the coroutine's automatic breakpoint handling reports a break
            // for this context, execution stops in the debugger here.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // Ends in the first pass and starts no child, so nothing is awaited; these offline
            // sequences use Executing and Ended, while the port sequences below use Running and
            // Finished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
        }

        /// <summary>
        /// The attribute marks the proxy, not the Impl method, as the sequence implementation, and
        /// the proxy is the delegate stored in the context.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_ActivateOfflinePort_Proxy_5C1A7D20(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The body runs on the same context, so the position and state it sets are the ones
            // the coroutine runner reads.
            Sequence_ActivateOfflinePort_Impl_5C1A7D20(context);
        }

        /// <summary>
        /// Entry point for offline activation: it only prepares the context and hands the proxy to
        /// the coroutine runner, which calls it.
        /// </summary>
        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
            // The method group becomes a SequenceFunction delegate bound to this instance.
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction SequenceVariable = Sequence_ActivateOfflinePort_Proxy_5C1A7D20;
            // A null context starts a fresh top-level sequence, so callers may pass null.
            if (context == null)
                context = new SequenceContext();
            // A disposed context belongs to a finished run and cannot be reused; the caller must
            // pass a new context or null.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Storing the delegate here is how ExecuteSequence knows which function to run for
            // this context.
            context.ContextInformation.SequenceFunction = SequenceVariable;
            // Empty argument list, as the sequence takes no parameters.
            object[] message = new object[] {};
            // Starts the run; the Impl method is reached through the proxy stored above.
            CoRoutine.ExecuteSequence(context, message);
        }

        /// <summary>
        /// Same single-step body as offline activation: check the position, mark executing,
        /// optional debugger break, end.
        /// </summary>
        private void Sequence_DeactivateOfflinePort_Impl_9E4B3F61(SequenceContext context)
        {
            // Guards against running a sequence the coroutine has not started.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // Any resume after the single step is rejected, since there is no later step to
            // continue with.
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            // Same automatic-breakpoint hook as in offline activation.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // Ends at once; no child sequence is started, so the caller's context has nothing
            // pending.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
        }

        /// <summary>
        /// Marks the proxy that Sequence_DeactivateOfflinePort stores as its sequence function.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_DeactivateOfflinePort_Proxy_9E4B3F61(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DeactivateOfflinePort_Impl_9E4B3F61(context);
        }

        /// <summary>
        /// Entry point for offline deactivation; same context handling as offline activation, but
        /// with its own proxy.
        /// </summary>
        protected override void Sequence_DeactivateOfflinePort(SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction SequenceVariable = Sequence_DeactivateOfflinePort_Proxy_9E4B3F61;
            // Null gives a fresh context, as in the activation entry point.
            if (context == null)
                context = new SequenceContext();
            // Reusing a disposed context is refused with ObjectDisposedException.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Binds this run to the deactivation proxy.
            context.ContextInformation.SequenceFunction = SequenceVariable;
            object[] message = new object[] {};
            // No arguments are passed; the body needs none.
            CoRoutine.ExecuteSequence(context, message);
        }

        /// <summary>
        /// The base port is activated before the port registers with the main port, so the main
        /// port only ever sees a port that is already active. Each step starts a child sequence
        /// and resumes at the next position when it answers.
        /// </summary>
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            // A null context starts a new top-level run.
            if (context == null) { context = new SequenceContext(); }
            // A disposed context cannot be restarted; a new one or null is required.
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            // The delegate is built explicitly here, but it has the same effect as the implicit
            // conversion in the offline entry points.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivatePort_Proxy_Pn);
            // Starts the run with an empty argument array; the switch in the Impl method decides
            // where each pass begins.
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        /// <summary>
        /// The attribute marks the proxy as the implementation the coroutine runner calls.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_ActivatePort_Proxy_Pn(SequenceContext context)
        {
            // Called once per pass: first at position 0, then again at each position that
            // WaitForResponse handed back.
            Sequence_ActivatePort_Impl_Pn(context);
        }

        private void Sequence_ActivatePort_Impl_Pn(SequenceContext context)
        {
            // A negative position means the run was never started.
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            // Running, not Executing: the port sequences use Running and Finished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Example trace: the first pass enters at 0; if the base activation answers later,
            // WaitForResponse(1) returns true, the method returns, and the next pass enters at 1;
            // the same happens with 2 after registration, where the sequence finishes.
            switch (context.ExecutionPosition)
            {
                case 0:
                    // Logged at the start of each activation run, not on resumed passes.
                    Log.Debug(this, "Sequence_ActivatePort");
                    // The base port is activated as a child of this context, so its answer resumes
                    // this sequence.
                    base.Sequence_ActivatePort(context.NewChild());
                    context.Yield();
                    // When this returns true the method returns, and the next pass starts at case
                    // 1; the argument is always the number of the next case.
                    if (context.WaitForResponse(1)) { return; }
                    // Set only on the path that keeps going in the same pass without returning.
                    context.BreakAfterYield = true;
                    // The child already answered, so the second step runs at once instead of in a
                    // later pass.
                    goto case 1;
                case 1:
                    // Registers this port with the main port as a child step; it runs only after
                    // the base activation answered.
                    MainPort.Sequence_AddCommunicationPort(context.NewChild(), this);
                    context.Yield();
                    // As above, a pending answer makes the method return, and the run resumes at
                    // case 2.
                    if (context.WaitForResponse(2)) { return; }
                    context.BreakAfterYield = true;
                    goto case 2;
                // Both steps are done, so the switch exits and the sequence is marked finished.
                case 2:
                    break;
                // A position above 2 means the run was resumed after it had already finished.
                default:
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }
            // Reached only through case 2, either directly in the same pass or on the resumed
            // pass.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Steps run in the reverse order of activation: the port leaves the main port first, then
        /// the base port is deactivated, so the main port never holds a port that is inactive.
        /// </summary>
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            // A null context starts a new top-level run.
            if (context == null) { context = new SequenceContext(); }
            // A disposed context from a finished run is refused.
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            // Binds the run to the deactivation proxy, which the coroutine runner calls on each
            // pass.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivatePort_Proxy_Pn);
            // Starts with no arguments; later passes come from the coroutine runner, not from this
            // method.
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_DeactivatePort_Proxy_Pn(SequenceContext context)
        {
            // Called once per pass with the position left by the previous step.
            Sequence_DeactivatePort_Impl_Pn(context);
        }

        private void Sequence_DeactivatePort_Impl_Pn(SequenceContext context)
        {
            // A negative position means the run was never started.
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Example trace: the pass at 0 removes the port from the main port; a pending answer
            // resumes at 1, where the base port is deactivated; a pending answer there resumes at
            // 2, which finishes.
            switch (context.ExecutionPosition)
            {
                case 0:
                    // Logged once per deactivation run, at position 0 only.
                    Log.Debug(this, "Sequence_DeactivatePort");
                    // Removal from the main port comes first, so the main port stops using the
                    // port before the base part is torn down.
                    MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
                    context.Yield();
                    // Returns and resumes at case 1 if the main port has not answered yet.
                    if (context.WaitForResponse(1)) { return; }
                    context.BreakAfterYield = true;
                    // The main port already answered, so base deactivation continues in this pass.
                    goto case 1;
                case 1:
                    // The base port is deactivated as a child step, only after removal has
                    // answered.
                    base.Sequence_DeactivatePort(context.NewChild());
                    context.Yield();
                    // A pending answer resumes the run at case 2.
                    if (context.WaitForResponse(2)) { return; }
                    context.BreakAfterYield = true;
                    goto case 2;
                // Both steps are done; the sequence can finish.
                case 2:
                    break;
                // A position above 2 means the run was resumed after it had already finished.
                default:
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }
            // Reached only after both child steps answered.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
namespace Calveto.Dortador.DeviceModel {
    using Structure;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
    using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Application.Communication.TransactionManagementService;
    using BrinoLin.Services.Application.DataAccess.DataAccessService;
    using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using PrireLin.Frameworks.DataObjects;
    using PrireLin.Frameworks.DataObjects.DefaultTrees;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific;
    using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;

    /// <summary>
    /// Same as ProfinetBridgePort, except that transactions go to the Obtanor bridge; it still
    /// uses a Profinet offline session.
    /// </summary>
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    public class ObtanorBridgePort : OfflinePortBase
    {
        /// <summary>
        /// Each instance gets its own new offline session object.
        /// </summary>
        public ObtanorBridgePort()
            : base(false, true, new ProfinetOfflineSessionBase())
        {
        }

        /// <summary>
        /// Empty, and base.Initialize is not called, as in the Profinet port.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// requiredServices is ignored, and the framework is answered at once.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Sending the response here completes service initialization without waiting for other
            // services.
            base.InitializeServicesResponse();
        }

        /// <summary>
        /// Only the bridge getter differs from the Profinet port's GetService.
        /// </summary>
        public override BrinoLin.Services.AbstractService.IAbstractServer GetService(Type serviceName, BrinoLin.Services.AbstractService.IAbstractClient client)
        {
            // As with the Profinet port, MainPort must be a StaticMainPort or this line throws.
            if (serviceName == typeof(ITransactionManagementServer))
                return ((MainPort as StaticMainPort).GetObtanorBridge(client as ITransactionManagementClient));


            // All other service types, including the client interface, are resolved by
            // OfflinePortBase.
            return base.GetService(serviceName, client);
        }

        /// <summary>
        /// Single-step body: check the position, mark executing, optional debugger break, end at
        /// once.
        /// </summary>
        private void Sequence_ActivateOfflinePort_Impl_3D8E6A12(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // Any resume after the only step is rejected.
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // Ends without starting a child, so offline activation completes in one pass.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_ActivateOfflinePort_Proxy_3D8E6A12(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ActivateOfflinePort_Impl_3D8E6A12(context);
        }

        /// <summary>
        /// Same context preparation as the Profinet offline entry point, bound to this class's
        /// proxy.
        /// </summary>
        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction SequenceVariable = Sequence_ActivateOfflinePort_Proxy_3D8E6A12;
            if (context == null)
                context = new SequenceContext();
            // A disposed context cannot be restarted.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = SequenceVariable;
            object[] message = new object[] {};
            CoRoutine.ExecuteSequence(context, message);
        }

        /// <summary>
        /// Offline deactivation body; it starts no child and ends in its first pass.
        /// </summary>
        private void Sequence_DeactivateOfflinePort_Impl_B7F20C94(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // Ends at once with the Executing and Ended states used by the offline sequences.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Ended;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_DeactivateOfflinePort_Proxy_B7F20C94(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DeactivateOfflinePort_Impl_B7F20C94(context);
        }

        /// <summary>
        /// Entry point for offline deactivation; a null context is replaced by a new one.
        /// </summary>
        protected override void Sequence_DeactivateOfflinePort(SequenceContext context)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction SequenceVariable = Sequence_DeactivateOfflinePort_Proxy_B7F20C94;
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = SequenceVariable;
            object[] message = new object[] {};
            CoRoutine.ExecuteSequence(context, message);
        }

        /// <summary>
        /// The base port is activated before the port registers with the main port, the same order
        /// as the Profinet port.
        /// </summary>
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            // A null context starts a new top-level run.
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            // Binds the run to the activation proxy, which the coroutine runner calls on each
            // pass.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivatePort_Proxy_Ob);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_ActivatePort_Proxy_Ob(SequenceContext context)
        {
            Sequence_ActivatePort_Impl_Ob(context);
        }

        /// <summary>
        /// Same two-step switch as the Profinet port: base activation at 0, main port registration
        /// at 1, finish at 2.
        /// </summary>
        private void Sequence_ActivatePort_Impl_Ob(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    // Logged at position 0 only, once per run.
                    Log.Debug(this, "Sequence_ActivatePort");
                    // The base port must answer before the port is added to the main port.
                    base.Sequence_ActivatePort(context.NewChild());
                    context.Yield();
                    // Returns and resumes at case 1 if the base has not answered yet.
                    if (context.WaitForResponse(1)) { return; }
                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // Registration with the main port runs only after the base activation
                    // answered.
                    MainPort.Sequence_AddCommunicationPort(context.NewChild(), this);
                    context.Yield();
                    // Returns and resumes at case 2 if the main port has not answered yet.
                    if (context.WaitForResponse(2)) { return; }
                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    break;
                default:
                    // A position above 2 means the run was resumed after it had already finished.
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// The port leaves the main port before the base port is deactivated, so removal runs in
        /// the reverse order of activation.
        /// </summary>
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            // Binds the run to the deactivation proxy.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivatePort_Proxy_Ob);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_DeactivatePort_Proxy_Ob(SequenceContext context)
        {
            Sequence_DeactivatePort_Impl_Ob(context);
        }

        /// <summary>
        /// Two-step teardown: removal from the main port at 0, base deactivation at 1, finish at 2.
        /// </summary>
        private void Sequence_DeactivatePort_Impl_Ob(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) { throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    Log.Debug(this, "Sequence_DeactivatePort");
                    // The main port drops this port before the base part is deactivated.
                    MainPort.Sequence_RemoveCommunicationPort(context.NewChild(), this);
                    context.Yield();
                    // A pending answer makes the method return; the run resumes at case 1.
                    if (context.WaitForResponse(1)) { return; }
                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // The base port is deactivated only after removal has answered.
                    base.Sequence_DeactivatePort(context.NewChild());
                    context.Yield();
                    // A pending answer resumes the run at case 2.
                    if (context.WaitForResponse(2)) { return; }
                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    break;
                default:
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }
            // Reached once both child steps have answered, on whichever pass reaches case 2.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
