using System;
using System.Diagnostics;

using PrireLin.Infrastructure;

using PrireLin.Frameworks.DataObjects;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.BaseModules;

using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

using PrireLin.Services.Application.DataAccess;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;


using RalveZo.DeviceModel.DataObjects;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel
{
    [ProvidedService(typeof(IExtendedBaseSubscriptionServer), typeof(IExtendedBaseSubscriptionClient))]
    [ProvidedService(typeof(IDataAccessServer), typeof(IDataAccessClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class OnlineGuiPort : DataAccessServerOnlinePortBase
    {
        protected OnlineGuiPort(bool lockDataset, OnlineSessionBase session) : base(lockDataset, false, session) { }
        

        public OnlineGuiPort() : base(true, new SystemOnlineSession()) { }
        

        protected override void Initialize()
        {
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }

        #region Sequence_ActivateOnlinePort - Code protected by SplitSourceFileTool (v1.2.0.1) DO NOT EDIT!

        #region Declaration

        /// <summary>
		/// Implementation of the Sequence "ActivateOnlinePort"
        /// </summary>
        /// <param name="context">SequenceContext to use for the asynchronous execution of the sequence</param>
        /// <remarks>This method represents the stopping point where synchronous execution stops and
        /// asynchronous execution starts. Inside the Sequence asynchronous calls can be made.</remarks>
		private void Sequence_ActivateOnlinePort_Impl_0D71826E(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{

            #region Initialize
                        
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

            #endregion

            #region Sync
                        

            if (context.ExecutionPosition > 0)
                throw new ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;

            #endregion
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_ActivateOnlinePort_Proxy_0D71826E(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            System.Object[] __parameters = context.SequenceParameters;

            Sequence_ActivateOnlinePort_Impl_0D71826E(context);            
        }

		/// <summary>
		/// Starter method for the Sequence "ActivateOnlinePort"
        /// </summary>
		protected override void Sequence_ActivateOnlinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivateOnlinePort_Proxy_0D71826E);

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

        #region Sequence_DeactivateOnlinePort - Code protected by SplitSourceFileTool (v1.2.0.1) DO NOT EDIT!

        #region Declaration

        /// <summary>
		/// Implementation of the Sequence "DeactivateOnlinePort"
        /// </summary>
        /// <param name="context">SequenceContext to use for the asynchronous execution of the sequence</param>
        /// <remarks>This method represents the stopping point where synchronous execution stops and
        /// asynchronous execution starts. Inside the Sequence asynchronous calls can be made.</remarks>
		private void Sequence_DeactivateOnlinePort_Impl_0981C8B1(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{

            #region Initialize
                        
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

            #endregion

            #region Sync
                        

            if (context.ExecutionPosition > 0)
                throw new ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;

            #endregion
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound()]
        private void Sequence_DeactivateOnlinePort_Proxy_0981C8B1(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            System.Object[] __parameters = context.SequenceParameters;

            Sequence_DeactivateOnlinePort_Impl_0981C8B1(context);            
        }

		/// <summary>
		/// Starter method for the Sequence "DeactivateOnlinePort"
        /// </summary>
		protected override void Sequence_DeactivateOnlinePort(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
		{
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivateOnlinePort_Proxy_0981C8B1);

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
