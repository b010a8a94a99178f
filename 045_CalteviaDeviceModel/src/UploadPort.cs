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

        public UploadPort()
            : base(new Structure.SystemOnlineSession())
        {

            
        }

        
        protected override void Initialize()
        {

        }

        private Structure.SystemOfflineDeviceModel Dataset
        {
            // Null when the base dataset is not a SystemOfflineDeviceModel.
            get { return base.Dataset as Structure.SystemOfflineDeviceModel; }
        }



        protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
        {
            // No required service needs setup here, so initialization is confirmed at once.
            InitializeServicesResponse();
        }

        protected override void Sequence_PostUploadHook(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            Structure.SystemOnlineSession session = this.SessionDataObjectContainer as Structure.SystemOnlineSession;
            // Only the revision and serial number are read back after an upload, in a single
            // multi-object request on a child of the sequence context.
            IDataObjectBase[] readObjects = new IDataObjectBase[] { session.PhysicalBlock.IM_REV, session.PhysicalBlock.DEVICE_SER_NUM };

            this.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, readObjects);
            // Yield before waiting so the read request can run; WaitForResponse(1) then blocks
            // this sequence until that one child completes.
            context.Yield();
            context.WaitForResponse(1);

            // The offline sync record is updated only on a successful read, so a failed read keeps
            // the previous revision and serial.
            if (context.ExecutionResult.IsSuccessful())
            {
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value = (this.SessionDataObjectContainer as Structure.SystemOnlineSession).PhysicalBlock.IM_REV.Value;
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value = (this.SessionDataObjectContainer as Structure.SystemOnlineSession).PhysicalBlock.DEVICE_SER_NUM.Value;

            }


        }
        #endregion
    }
}
