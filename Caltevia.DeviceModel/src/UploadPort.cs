/*
 * Runs a post-upload step that reads the device's revision and serial number and records them in
 * the offline dataset's online/offline sync record. The public hook prepares a SequenceContext and
 * hands the proxy to CoRoutine.ExecuteSequence. The proxy calls the implementation, a resumable
 * state machine keyed on ExecutionPosition: the first pass issues the read and yields, and a later
 * pass at position 1 copies the results.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

namespace Caltevia.DeviceModel
{
    [RequiredService("DataSync",typeof(BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer))]
    [ProvidedService(typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer), typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient))]
    public class UploadPort : UploadPortBase
    {
        
        #region contructor

        /// <summary>
        /// The session passed to the base is the type that the sequence later casts
        /// SessionDataObjectContainer back to when reading PhysicalBlock values.
        /// </summary>
        public UploadPort()
            : base(new Structure.SystemOnlineSession())
        {

            
        }

        
        protected override void Initialize()
        {

        }

        /// <summary>
        /// Yields null when the base dataset is not a SystemOfflineDeviceModel, and the success
        /// branch of the sequence dereferences it without a check.
        /// </summary>
        private Structure.SystemOfflineDeviceModel Dataset
        {
            get { return base.Dataset as Structure.SystemOfflineDeviceModel; }
        }



        /// <summary>
        /// Answers the service request at once, leaving requiredServices unused.
        /// </summary>
        protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }

        protected override void Sequence_PostUploadHook(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // A null context starts a fresh run, while a disposed context is rejected rather than
            // reused.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Binds the proxy as the sequence body, so ExecuteSequence drives
            // Sequence_PostUploadHook_Impl through it.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_PostUploadHook_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_PostUploadHook_Proxy(SequenceContext context)
        {
            Sequence_PostUploadHook_Impl(context);
        }

        private void Sequence_PostUploadHook_Impl(SequenceContext context)
        {
            // Position 0 starts from the top, position 1 resumes after the read, and any other
            // position throws.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition > 1)
                throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 1)
                goto Position1;

            Structure.SystemOnlineSession session = this.SessionDataObjectContainer as Structure.SystemOnlineSession;
            // The two values read here become the IM_REV and DEVICE_SER_NUM stored as the last
            // up/download revision and serial.
            IDataObjectBase[] readObjects = new IDataObjectBase[] { session.PhysicalBlock.IM_REV, session.PhysicalBlock.DEVICE_SER_NUM };

            this.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, readObjects);
            // Yield before waiting so the read request can run; the sequence resumes at position 1
            // when that one child completes.
            context.Yield();
            if (context.WaitForResponse(1))
                return;
            context.BreakAfterYield = true;

            // On a failed read the sync record keeps its earlier values, but the sequence is still
            // marked Finished below.
            Position1:
            if (context.ExecutionResult.IsSuccessful())
            {
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value = (this.SessionDataObjectContainer as Structure.SystemOnlineSession).PhysicalBlock.IM_REV.Value;
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value = (this.SessionDataObjectContainer as Structure.SystemOnlineSession).PhysicalBlock.DEVICE_SER_NUM.Value;

            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion
    }
}
