/*
 * Turns an online GUI port into one for firmware-update sessions. It builds its base with a
 * FirmwareSession container and replaces the deactivate sequence. The override wraps a proxy
 * delegate in the sequence context and passes it to CoRoutine.ExecuteSequence. The proxy calls the
 * implementation, a resumable step method driven by ExecutionPosition. Its first step shuts down
 * the session's firmware update, then starts the base deactivation as a child sequence, and the
 * sequence only finishes when it is re-entered at position 1.
 */
using System;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects;
using BrinoLin.Infrastructure.AsynchronousExecution;
using Implementation = BrinoLin.Infrastructure.AsynchronousExecution.Implementation;


namespace Caltevia.DeviceModel
{
    /// <summary>
    /// Declares the data access and extended subscription services this port provides, and requires
    /// a data synchronization server under the name "DataSync".
    /// </summary>
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class FirmwareUpdateGuiPort : OnlineGuiPort
    {
        public FirmwareUpdateGuiPort()
            : base(true, new Caltevia.DeviceModel.Structure.FirmwareSession())
        {
        }

        private void Sequence_DeactivateOnlinePort_Impl_626456CD(SequenceContext context)
        {
            // A negative position is treated as not started, so stepping the sequence is refused.
            if (context.ExecutionPosition < 0)
                throw new Implementation.ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Position 0 is the first step. Position 1 resumes after the child wait and goes
            // straight to finishing. Any higher position means the sequence already ran to its
            // end.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new Implementation.ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                (SessionDataObjectContainer as Caltevia.DeviceModel.Structure.FirmwareSession).FirmwareUpdate.Shutdown();
                // The firmware update is shut down before the base deactivation starts. The base
                // call gets a child context, so it runs as a nested sequence.
                base.Sequence_DeactivateOnlinePort(context.NewChild());
                context.Yield();
                // The 1 passed here is the position tested above. While this returns early, a
                // later re-entry at 1 skips the shutdown and the base call and only finishes.
                if (context.WaitForResponse(1))
                    return;
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [Implementation.SequenceImplementationFound()]
        private void Sequence_DeactivateOnlinePort_Proxy_626456CD(SequenceContext context)
        {
            object[] invocationParameters = context.SequenceParameters;
            Sequence_DeactivateOnlinePort_Impl_626456CD(context);
        }

        /// <summary>
        /// Binds the proxy as the sequence function and starts it with an empty parameter array.
        /// </summary>
        protected override void Sequence_DeactivateOnlinePort(SequenceContext context)
        {
            Implementation.SequenceFunction sequenceFunction = new Implementation.SequenceFunction(Sequence_DeactivateOnlinePort_Proxy_626456CD);
            if (context == null)
                context = new SequenceContext();
            // A finished, disposed context cannot be reused. Passing null instead makes this
            // method create a fresh one.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
    }
}
