/*
 * Runs the ActivateOfflinePort sequence as a resumable step driven by
 * SequenceContext.ExecutionPosition. The public override wraps the proxy in a SequenceFunction,
 * makes sure a usable context exists and hands both to CoRoutine.ExecuteSequence. The proxy reads
 * the context's parameters and calls the implementation. On its first pass the implementation
 * starts the topology activation as a child sequence and yields. When it is re-entered at position
 * 1 it skips that block and marks the sequence finished.
 */
using System;
using System.Diagnostics;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.BaseModules;

using BrinoLin.Services.AbstractService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;

namespace PnpbDtm.DeviceModel
{
    public partial class OfflineGuiPort
    {
        /// <summary>
        /// A negative position throws, position 1 skips the topology start, and any position above
        /// 1 throws because the sequence has already passed its last step.
        /// </summary>
        private void Sequence_ActivateOfflinePort_Impl_0165BD2C(SequenceContext context)
        {
            if ((context.ExecutionPosition < 0))
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.InProgress;

            // FDT: ActivateManagement.
            if ((context.ExecutionPosition != 1))
            {
                // Position 0 falls through to start the child, so the same context never starts it
                // twice.
                if ((context.ExecutionPosition > 1))
                    throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();
                // The child context ties the topology activation to this sequence;
                // WaitForResponse(1) returning true means the child is still pending, so control
                // leaves here and comes back later with position 1.
                SessionDataObjectContainer.TopologyManagement.Sequence_Activate(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(1))
                    return;
                context.BreakAfterYield = true; // Check for break in next debug yield of sequence atomaton.
            }

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Reached both directly after a completed child call and on re-entry at position 1.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
        }

        protected override void Sequence_ActivateOfflinePort(SequenceContext context)
        {
            // The proxy, not the implementation, is the registered entry, so ExecuteSequence
            // always goes through it.
            var function = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOfflinePort_Proxy_0165BD2C);
            // A null context starts a fresh run; a disposed one cannot be reused and throws.
            if ((context == null))
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            var parameters = new object[0];
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_ActivateOfflinePort_Proxy_0165BD2C(SequenceContext context)
        {
            // The sequence takes no parameters, so this value is read but not passed on.
            var parameters = context.SequenceParameters;
            Sequence_ActivateOfflinePort_Impl_0165BD2C(context);
        }
    }
}
