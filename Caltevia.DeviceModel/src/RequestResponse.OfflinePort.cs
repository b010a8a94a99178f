/*
 * Serves the GUI's data-access and extended subscription services while offline, on top of a base
 * port that is given a system offline session. Startup and shutdown run as two coroutine sequences
 * that follow one pattern. The protected override wraps a private proxy in a SequenceFunction,
 * prepares the SequenceContext and hands it to CoRoutine.ExecuteSequence, which calls the proxy,
 * which in turn calls the step body. Each body has a single step at position 0 and only moves the
 * context from Executing to Finished, so neither sequence does work of its own here.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using Caltevia.DeviceModel.Structure;

namespace Caltevia.DeviceModel
{
    /// <summary>
    /// These attributes declare the two service pairs this port offers and a required service
    /// registered under the name DataSync.
    /// </summary>
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [RequiredService("DataSync", typeof(BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer))]
    public class OfflineGuiPort : DataAccessServerOfflinePortBase
    {
        ///<summary>
        /// This module is for implementing the GUI server functionality in offline mode.
        ///</summary>
        public OfflineGuiPort() : base(true, new SystemOfflineSession())
        {
        }

        /// <summary>
        /// Left empty because the port has no fields of its own to set up.
        /// </summary>
        protected override void Initialize()
        {
        }
        /// <summary>
        /// Answers the service request at once without reading requiredServices, so the declared
        /// DataSync service is not fetched in this method.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }


        #region Coroutine SequenceFunction

        /// <summary>
        /// Step body of the activation sequence. A negative position throws
        /// ExecutionNotStartedException, and position 0 falls through the switch and reaches
        /// Finished. Any position above 0, such as 1, throws ExecutionFinishedException.
        /// </summary>
        private void Sequence_ActivateOfflinePort_Impl_0FBCA737(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    break;
            }
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            // When the automatic-breakpoint check returns true for this context, execution stops
            // in an attached debugger before the sequence is marked finished.
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // Finished after the only step tells the coroutine runner that the sequence is over.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
            return;
        }

        /// <summary>
        /// Marked as the sequence implementation. It unpacks SequenceParameters as an object array,
        /// which is empty for this sequence, and then runs the step body.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_ActivateOfflinePort_Proxy_0FBCA737(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = (object[])context.SequenceParameters;
            Sequence_ActivateOfflinePort_Impl_0FBCA737(context);
        }

        /// <summary>
        /// (Start the offline port) 
        /// </summary>
        /// <param name="context">(Used to store state information necessary to control sequence execution.) SequenceContext</param>
        protected override void Sequence_ActivateOfflinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Builds the runnable delegate first and then makes sure a usable context exists. A
            // null context is replaced with a fresh one, while a disposed context throws, since a
            // finished sequence cannot be restarted with it.
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction conditionalExecutableFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOfflinePort_Proxy_0FBCA737);
            if (context == (BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext)null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The context must carry the function before ExecuteSequence runs it; the parameter
            // array is empty because activation takes no arguments.
            context.ContextInformation.SequenceFunction = conditionalExecutableFunction;
            object[] parameters = new object[] { };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion
        #region Coroutine SequenceFunction

        /// <summary>
        /// Same single-step body as activation: a position below 0 throws not-started, 0 completes,
        /// and above 0 throws finished.
        /// </summary>
        private void Sequence_DeactivateOfflinePort_Impl_4CC81FF5(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
            switch (context.ExecutionPosition)
            {
                case 0:
                    break;
            }
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // Finished marks the end of this single-step sequence for the coroutine runner.
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
            return;
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_DeactivateOfflinePort_Proxy_4CC81FF5(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = (object[])context.SequenceParameters;
            Sequence_DeactivateOfflinePort_Impl_4CC81FF5(context);
        }

        /// <summary>
        /// (Stop the offline port) 
        /// </summary>
        /// <param name="context">(Used to store state information necessary to control sequence execution.) SequenceContext</param>
        protected override void Sequence_DeactivateOfflinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Mirrors activation: a null context is replaced, a disposed context is rejected, the
            // proxy is attached, and the sequence is executed with no parameters.
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction conditionalExecutableFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOfflinePort_Proxy_4CC81FF5);
            if (context == (BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext)null)
                context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = conditionalExecutableFunction;
            object[] parameters = new object[] { };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion
    }
}
