using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Frameworks.BaseModules;

using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.Framework;

using Zenlavex.Components.DeviceModel.Structure;

namespace Zenlavex.Components.DeviceModel
{
    /// <summary>
    /// Upload port for the device. It reads the revision before upload and records ST_REV and the
    /// serial number after a successful upload.
    /// </summary>
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class UploadPort : UploadPortBase
    {
        #region constructor

        public UploadPort()
            : base(new Zenlavex.Components.DeviceModel.Structure.SystemOnlineSession()) { }

        #endregion

        protected override void Initialize() { }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }


        private SystemOfflineDeviceModel Dataset { get { return base.Dataset as SystemOfflineDeviceModel; } }

        /// <summary>
        /// Reads REVISION explicitly before the upload. The value is logged, and writing it also
        /// triggers RevisionWritten, which updates the capabilities.
        /// </summary>
        [SequenceImplementation]
        protected override void Sequence_PreUploadHook(SequenceContext context)
        {
            DirectExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(
                context.NewChild(),
                (this.OfflineSessionDataObjectContainer as SystemOfflineDeviceModel).Sk3DeviceInformation.REVISION);

            Log.Info(this, "Device revision is " + (this.OfflineSessionDataObjectContainer as SystemOfflineDeviceModel).Sk3DeviceInformation.REVISION.Value, null);
        }

        
        [SequenceImplementation]
        protected override void Sequence_PostUploadHook(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Reads ST_REV and SERIAL_NUMBER from the online session in one request so that they
            // can be stored as the values of the last upload.
            ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(
                context.NewChild(),
                0,
                new IDataObjectBase[]
                {
                    (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.ST_REV,
                    (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.SERIAL_NUMBER
                });

            // The stored values are updated only when both reads succeeded, so a failed read never
            // overwrites the previous comparison values.
            if (context.ExecutionResult.IsSuccessful())
            {
                Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value =
                  (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.ST_REV.Value;

                Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value =
                  (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.SERIAL_NUMBER.Value;
            }
        }
    }
}
