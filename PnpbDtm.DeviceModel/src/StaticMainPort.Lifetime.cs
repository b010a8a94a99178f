/*
 * Holds six lifetime sequences for StaticMainPort: module, online services and offline services,
 * each with an activate and a deactivate step. Each one has three layers. The protected wrapper
 * prepares a SequenceContext, stores a delegate to its proxy on it and calls
 * CoRoutine.ExecuteSequence. The runtime then calls the proxy, which passes the same context to
 * the Impl method. Every Impl has a single position: at 0 it sets InProgress, offers a debugger
 * break and sets Finished, without yielding or starting child sequences.
 */
using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Frameworks.BaseModules.ProtocolSpecific;
using PrireLin.Services.Application.StartStopServerService;

namespace PnpbDtm.DeviceModel
{
    public partial class StaticMainPort
    {
        /// <summary>
        /// Single-step sequence with nothing to do. Position 0 is the only valid entry: a negative
        /// position means it was never started, and a positive one means it has already finished.
        /// </summary>
        private void Sequence_ActivateModule_Impl_2A8396B5(SequenceContext context)
        {
            // This check runs before ExecutionState is written, so a context that was never
            // started leaves this method with its state unchanged.
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            // InProgress is written before the position above 0 is rejected. A finished context
            // that is entered again therefore ends in InProgress when the exception leaves this
            // method.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // Invalid position.
            if ((context.ExecutionPosition > 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // Gives the debugger a break point before the sequence is marked finished.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Only the position 0 path reaches this line. With no Yield or WaitForResponse, the
            // whole sequence finishes within the single call that set InProgress.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Entry point shared by every wrapper in this file. A null context starts a fresh run, and
        /// a disposed context is rejected instead of being reused.
        /// </summary>
        protected override void Sequence_ActivateModule(SequenceContext context)
        {
            // The delegate targets the proxy, not the Impl. The proxy forwards the context
            // unchanged, so both layers see the same position and state.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateModule_Proxy_2A8396B5);
            // Passing null makes the run use a context created only for this call, so the caller
            // keeps no reference to it and cannot inspect its state afterwards.
            if ((context == null))
                context = new SequenceContext();
            // The disposed check comes after the null substitution, so a newly created context
            // always passes it. Only a caller-supplied context can fail here.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy must be bound to the context before ExecuteSequence runs, since the
            // coroutine calls through it.
            context.ContextInformation.SequenceFunction = function;
            // The sequence takes no parameters, so an empty array is passed.
            var parameters = new object[0];
            // Example: a null context becomes a new context. The proxy delegate is stored on it
            // and the empty parameter array is handed over. From then on, the runtime's calls
            // through the proxy drive the Impl from position 0 to Finished.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        
        /// <summary>
        /// This attribute marks the proxy as the sequence implementation that the coroutine runtime
        /// dispatches to.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        
        private void Sequence_ActivateModule_Proxy_2A8396B5(SequenceContext context)
        {
            // The runtime supplies the parameters it received from the wrapper. For this sequence
            // that is the empty array.
            var parameters = context.SequenceParameters;
            // The Impl receives the runtime's context object itself, so its state changes are
            // visible to the runtime once this call returns.
            Sequence_ActivateModule_Impl_2A8396B5(context);
        }

        /// <summary>
        /// Same single-step pattern as module activation: it only moves the state from InProgress
        /// to Finished at position 0.
        /// </summary>
        private void Sequence_DeactivateModule_Impl_168259FA(SequenceContext context)
        {
            // This is the same guard as in module activation: a negative position throws before
            // any state change.
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            // This line is also reached when the position is above 0. In that case the state is
            // left InProgress when the next check throws.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // Invalid position.
            if ((context.ExecutionPosition > 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // The break offer comes after both position checks, so it is only made on a valid
            // position 0 entry.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Deactivation does no work beyond this state change, so a caller waiting on the
            // context sees it finish right after the break check.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Same null and disposed context rules as Sequence_ActivateModule.
        /// </summary>
        protected override void Sequence_DeactivateModule(SequenceContext context)
        {
            // This delegate is bound to the deactivation proxy, so this context runs the
            // deactivation Impl rather than the activation one.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateModule_Proxy_168259FA);
            // A null argument is replaced locally. The caller's variable stays null.
            if ((context == null))
                context = new SequenceContext();
            // A context that is already disposed cannot be reused for another run. This throws
            // before the sequence function is overwritten.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The delegate is assigned on every call, so a context used before for another
            // sequence is pointed at this deactivation proxy.
            context.ContextInformation.SequenceFunction = function;
            // Deactivation takes no inputs, so the array is empty.
            var parameters = new object[0];
            // Hands the prepared context to the runtime, which reaches the Impl through the stored
            // proxy.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// The runtime dispatches to the method that carries this attribute, so the attribute must
        /// stay with the method that calls the Impl.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_DeactivateModule_Proxy_168259FA(SequenceContext context)
        {
            // The value comes from the context the runtime filled. For this sequence it holds the
            // empty array from the wrapper.
            var parameters = context.SequenceParameters;
            // The proxy adds no logic, so all position and state rules are enforced in the Impl.
            Sequence_DeactivateModule_Impl_168259FA(context);
        }

        /// <summary>
        /// No-op online activation that finishes at once at position 0.
        /// </summary>
        private void Sequence_ActivateOnlineServices_Impl_7401144E(SequenceContext context)
        {
            // A negative position means the runtime has not started this context yet.
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            // The state is marked InProgress before the debugger break, so a paused debugger shows
            // the sequence as running.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // Invalid position.
            if ((context.ExecutionPosition > 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // A break here pauses at the single point between InProgress and Finished.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Because there is only one position, this is the only place where online activation
            // completes.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Same context handling as the other wrappers: a null context starts a new run, a disposed
        /// one throws.
        /// </summary>
        protected override void Sequence_ActivateOnlineServices(SequenceContext context)
        {
            // Binds this run to the online activation proxy.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOnlineServices_Proxy_7401144E);
            // A fresh context starts at whatever position SequenceContext initially provides. The
            // runtime is expected to bring it to position 0 before the Impl accepts it.
            if ((context == null))
                context = new SequenceContext();
            // This check ensures a finished, disposed context is not run again. Pass null or a new
            // context instead.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // This must happen before ExecuteSequence, because the runtime reads the function from
            // ContextInformation.
            context.ContextInformation.SequenceFunction = function;
            // An empty array is passed rather than null, which gives the runtime a non-null
            // parameter set.
            var parameters = new object[0];
            // Control passes to the runtime from here.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// The attribute marks this proxy as the dispatch target for the online activation
        /// function.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_ActivateOnlineServices_Proxy_7401144E(SequenceContext context)
        {
            // For this sequence the parameters hold the empty array from the wrapper.
            var parameters = context.SequenceParameters;
            // The context is forwarded as is.
            Sequence_ActivateOnlineServices_Impl_7401144E(context);
        }

        /// <summary>
        /// No-op online deactivation; a position above 0 means it has already finished.
        /// </summary>
        private void Sequence_DeactivateOnlineServices_Impl_F4F8404F(SequenceContext context)
        {
            // Rejects an unstarted context before any state is touched.
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            // Deactivation marks InProgress first, in the same way as activation.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // Invalid position.
            if ((context.ExecutionPosition > 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // This is the only debugger break point in this sequence.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Completes online deactivation in a single pass.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Same context handling as the other lifetime wrappers.
        /// </summary>
        protected override void Sequence_DeactivateOnlineServices(SequenceContext context)
        {
            // Binds this context to the online deactivation proxy.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOnlineServices_Proxy_F4F8404F);
            // Null leads to a new context that only this call holds.
            if ((context == null))
                context = new SequenceContext();
            // A disposed context throws here, before it is given any function.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // This replaces any function stored on a reused context.
            context.ContextInformation.SequenceFunction = function;
            // No inputs are needed, so an empty array is passed.
            var parameters = new object[0];
            // The runtime runs the Impl through the proxy stored above.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// The runtime finds this proxy by this attribute.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_DeactivateOnlineServices_Proxy_F4F8404F(SequenceContext context)
        {
            // Read from the context for this sequence; holds the empty array from the wrapper.
            var parameters = context.SequenceParameters;
            // Forwards the context unchanged to the Impl.
            Sequence_DeactivateOnlineServices_Impl_F4F8404F(context);
        }

        /// <summary>
        /// No-op offline activation. Any work for this step happens in OfflineGuiPort, not here.
        /// </summary>
        private void Sequence_ActivateOfflineServices_Impl_0AAFAE39(SequenceContext context)
        {
            // A negative position throws before the state changes.
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            // InProgress is set even when the next check then throws.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // Invalid position.
            if ((context.ExecutionPosition > 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // Offers one break before completion.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Offline activation completes without yielding.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Same context handling as the other lifetime wrappers.
        /// </summary>
        protected override void Sequence_ActivateOfflineServices(SequenceContext context)
        {
            // Delegate for the offline activation proxy.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOfflineServices_Proxy_0AAFAE39);
            // A null argument gives a fresh context.
            if ((context == null))
                context = new SequenceContext();
            // A disposed context cannot be restarted.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // This must be set before execution starts.
            context.ContextInformation.SequenceFunction = function;
            // Offline activation takes no parameters.
            var parameters = new object[0];
            // Starts the offline activation run.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Marks this method as the runtime dispatch target.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_ActivateOfflineServices_Proxy_0AAFAE39(SequenceContext context)
        {
            // For this sequence the parameters hold the empty array from the wrapper.
            var parameters = context.SequenceParameters;
            // All rules for this sequence live in the Impl.
            Sequence_ActivateOfflineServices_Impl_0AAFAE39(context);
        }

        /// <summary>
        /// No-op offline deactivation that completes at position 0.
        /// </summary>
        private void Sequence_DeactivateOfflineServices_Impl_6AB3D776(SequenceContext context)
        {
            // An unstarted context throws here.
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            // The state moves to InProgress before the position above 0 is checked.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // Invalid position.
            if ((context.ExecutionPosition > 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // This is the last chance to break before Finished.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Offline deactivation ends here in one pass.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Same context handling as the other lifetime wrappers.
        /// </summary>
        protected override void Sequence_DeactivateOfflineServices(SequenceContext context)
        {
            // Delegate for the offline deactivation proxy.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOfflineServices_Proxy_6AB3D776);
            // Null starts a new run on a fresh context.
            if ((context == null))
                context = new SequenceContext();
            // Rejects a disposed context.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Stores this sequence's function on the context.
            context.ContextInformation.SequenceFunction = function;
            // Passes an empty parameter array.
            var parameters = new object[0];
            // Hands control to the runtime.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// The runtime dispatches to this method through this attribute.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_DeactivateOfflineServices_Proxy_6AB3D776(SequenceContext context)
        {
            // For this sequence the parameters hold the empty array from the wrapper.
            var parameters = context.SequenceParameters;
            // Runs the offline deactivation Impl on the same context.
            Sequence_DeactivateOfflineServices_Impl_6AB3D776(context);
        }
    }
}
