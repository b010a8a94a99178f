using System;
using System.Diagnostics;

using PrireLin.Infrastructure;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using PrireLin.Frameworks.DataObjects.DefaultTrees;

using BrinoLin.BasicDataTypes;

using PrireLin.Services.Application.DataAccess;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;


using RalveZo.DeviceModel.DataObjects;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel
{
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    public class FirmwareUpdateGuiPort : OnlineGuiPort
    {
        public FirmwareUpdateGuiPort() : base(true, new FirmwareSession()) { }
        
        #region Sequence_DeactivateOnlinePort - Code protected by SplitSourceFileTool (v1.2.0.1) DO NOT EDIT!

        #region Declaration

        /// <summary>
		/// Implementation of the Sequence "DeactivateOnlinePort"
        /// </summary>
        /// <param name="context">SequenceContext to use for the asynchronous execution of the sequence</param>
        /// <remarks>This method represents the stopping point where synchronous execution stops and
        /// asynchronous execution starts. Inside the Sequence asynchronous calls can be made.</remarks>
		private void Sequence_DeactivateOnlinePort_Impl_ABA47896(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{

            #region Initialize
                        
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

            #endregion

            #region Implementation

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                (this.SessionDataObjectContainer as FirmwareSession).FirmwareUpdate.Shutdown();

                base.Sequence_DeactivateOnlinePort(context.NewChild());
                context.Yield();

                // Find and enqueue responses for the subsequencer to execute.
                if (context.WaitForResponse(1))
                    return;

                // Force Dialog Stop after YIELD
                context.BreakAfterYield = true;
            }

            #endregion

            #region Sync

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;

            #endregion
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_DeactivateOnlinePort_Proxy_ABA47896(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            System.Object[] __parameters = context.SequenceParameters;

            Sequence_DeactivateOnlinePort_Impl_ABA47896(context);            
        }

		/// <summary>
		/// Starter method for the Sequence "DeactivateOnlinePort"
        /// </summary>
		protected override void Sequence_DeactivateOnlinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOnlinePort_Proxy_ABA47896);

            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
                        
            object[] parameterArray = new object[0];            

            CoRoutine.ExecuteSequence(context, parameterArray);            
        }

        #endregion      

        #endregion

    }
}
