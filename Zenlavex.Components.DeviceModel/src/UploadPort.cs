/*
 * Adds device-specific pre- and post-upload hooks to UploadPortBase, each run as a coroutine
 * sequence. The pre-upload hook reads REVISION into the offline dataset's information container
 * and logs it. The post-upload hook reads ST_REV and SERIAL_NUMBER from the online session and
 * copies them into the offline dataset's sync container. Each hook has three parts: an override
 * that prepares a SequenceContext, a proxy that CoRoutine.ExecuteSequence calls, and an Impl that
 * the coroutine re-enters at each execution position.
 */
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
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

        /// <summary>
        /// The SystemOnlineSession passed here is the type that the post-upload hook casts
        /// SessionDataObjectContainer to.
        /// </summary>
        public UploadPort()
            : base(new Zenlavex.Components.DeviceModel.Structure.SystemOnlineSession()) { }

        #endregion

        protected override void Initialize() { }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Replies at once without looking up requiredServices, so initialization does not wait
            // on the DataSync service here.
            InitializeServicesResponse();
        }


        /// <summary>
        /// Typed view of the base dataset. The cast gives null if the base holds any other model
        /// type.
        /// </summary>
        private SystemOfflineDeviceModel Dataset { get { return base.Dataset as SystemOfflineDeviceModel; } }

        /// <summary>
        /// Reads REVISION explicitly before the upload. The value is logged, and writing it also
        /// triggers RevisionWritten, which updates the capabilities.
        /// </summary>
        private void Sequence_PreUploadHook_Impl(SequenceContext context)
        {
            // A negative position means ExecuteSequence has not started this context.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 issues the read. Position 1 is the resumption after the read and skips
            // straight to the logging.
            if (context.ExecutionPosition != 1)
            {
                // Any position above 1 means the sequence already ran past its only step.
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                // The read runs as a child sequence on the offline dataset's REVISION object. The
                // coroutine then yields until that child answers.
                DirectExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(
                    context.NewChild(),
                    (this.OfflineSessionDataObjectContainer as SystemOfflineDeviceModel).Sk3DeviceInformation.REVISION);
                context.Yield();
                // While the response is still pending, the method returns and is re-entered later
                // at position 1.
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }

            // Logs whatever REVISION holds at this point. The read result is not checked first.
            Log.Info(this, "Device revision is " + (this.OfflineSessionDataObjectContainer as SystemOfflineDeviceModel).Sk3DeviceInformation.REVISION.Value, null);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_PreUploadHook_Proxy(SequenceContext context)
        {
            Sequence_PreUploadHook_Impl(context);
        }

        protected override void Sequence_PreUploadHook(SequenceContext context)
        {
            // A null context starts a fresh sequence.
            if (context == null) context = new SequenceContext();
            // A finished context is disposed and cannot run the sequence again.
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is registered as the sequence body, so the coroutine engine enters the
            // Impl through it.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_PreUploadHook_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        /// <summary>
        /// Reads ST_REV and SERIAL_NUMBER from the online session in one request so that they
        /// can be stored as the values of the last upload.
        /// </summary>
        private void Sequence_PostUploadHook_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Uses the same position scheme as the pre-upload hook: 0 sends the request, 1 resumes
            // after the response.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                // Both objects go in one request, so a single ExecutionResult covers both reads.
                ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(
                    context.NewChild(),
                    0,
                    new IDataObjectBase[]
                    {
                        (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.ST_REV,
                        (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.SERIAL_NUMBER
                    });
                context.Yield();
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }

            // The stored values are updated only when both reads succeeded, so a failed read never
            // overwrites the previous comparison values.
            if (context.ExecutionResult.IsSuccessful())
            {
                // Copies the freshly read online values into the offline dataset's sync container.
                Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value =
                  (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.ST_REV.Value;

                Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value =
                  (this.SessionDataObjectContainer as SystemOnlineSession).IdentificationMaintenance.SERIAL_NUMBER.Value;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_PostUploadHook_Proxy(SequenceContext context)
        {
            Sequence_PostUploadHook_Impl(context);
        }

        protected override void Sequence_PostUploadHook(SequenceContext context)
        {
            // Same context preparation as the pre-upload hook: a null context starts fresh, and a
            // disposed context is rejected.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_PostUploadHook_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }
    }
}
