/*
 * Guards and follows up a parameter download to the device through two resumable sequence hooks.
 * Before download, it reads lock and status parameters from the device. It refuses with an error
 * message when a hardware or software write lock is on, or when a change to COND_STATUS_DIAG or
 * IDENT_NUMBER_SELECTOR would interrupt data exchange; otherwise it writes the eight AI function
 * blocks' target mode to out of service. After download it stores the device's static revision and
 * serial number in the offline dataset's sync record. Each hook binds a proxy to the
 * SequenceContext, and the Impl method jumps by ExecutionPosition to the step after the last
 * request, so locals do not survive a yield and read values live in the session containers.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using TargetModeBits = PrireLin.Services.ProtocolSpecific.Obtanor.EBlockMode;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel
{
    /// <summary>
    /// Download port of the device
    /// </summary>
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    [RequiredService("DataSync", typeof (IDataSynchronizationServer))]
    public class DownloadPort : DownloadPortBase
    {
        #region * Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DownloadPort()
            : base(new RalveZo.DeviceModel.Structure.SystemOnlineSession())
        {
        }

        #endregion

        #region * Public

        /// <summary>
        /// Initialize
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Initializes the required services
        /// </summary>
        /// <param name="requiredServices">Required services</param>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Completes the service request step at once through the base response, so no further
            // service setup happens in this class.
            base.InitializeServicesResponse();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Container for session data objects - just a "type cast container" for the
        /// base member variable which holds the same reference
        /// </summary>
        protected new SystemOnlineSession SessionDataObjectContainer
        {
            // The cast with as yields null if the base container holds some other type, so every
            // member access below depends on the session being a SystemOnlineSession.
            get { return base.SessionDataObjectContainer as SystemOnlineSession; }
        }

        /// <summary>
        /// Container for session data objects - just a "type cast container" for the
        /// base member variable which holds the same reference
        /// </summary>
        protected new SystemOfflineDeviceModel OfflineSessionDataObjectContainer
        {
            // The offline container holds the values that are about to be downloaded; comparisons
            // in the pre-download hook set them against the online values just read from the
            // device.
            get { return base.OfflineSessionDataObjectContainer as SystemOfflineDeviceModel; }
        }

        /// <summary>
        /// Gives access to the dataset's OnlineOfflineDatasetSync record, which the post-download
        /// hook updates.
        /// </summary>
        private SystemOfflineDeviceModel Dataset { get { return base.Dataset as SystemOfflineDeviceModel; } }

        #endregion

        #region Hooks

        #region PreDownload

        /// <summary>
        /// Hook called before the values are transferred to the device (the processed form of the sequence: each
        /// request yields, and the hook resumes at the position after it).
        /// </summary>
        protected override void Sequence_PreDownloadHook(SequenceContext context, HookArgs args)
        {
            // A null context starts the sequence from scratch with a fresh context.
            if (context == null) context = new SequenceContext();
            // A finished, disposed context cannot be resumed; the caller must pass null or a new
            // context to run the hook again.
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Binding the proxy as the sequence function lets the coroutine engine re-enter the
            // implementation after each yield.
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_PreDownloadHook_Proxy);
            // The hook arguments travel in SequenceParameters so that each re-entry through the
            // proxy sees the same HookArgs instance.
            CoRoutine.ExecuteSequence(context, new object[] { args });
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_PreDownloadHook_Proxy(SequenceContext context)
        {
            // Unpacks the HookArgs stored at index 0 by the public hook.
            Sequence_PreDownloadHook_Impl(context, (HookArgs)context.SequenceParameters[0]);
        }

        /// <summary>
        /// Positions: 1 after the read of the lock parameters, 2/3/6 after the hardware lock, software lock and data
        /// exchange messages, 4 after the DX_ACTIVE read, 5 after the COND_STATUS_DIAG probe, 7 after the write of the
        /// AI blocks' target modes, 8 after its failure message.
        /// </summary>
        private void Sequence_PreDownloadHook_Impl(SequenceContext context, HookArgs args)
        {
            // A negative position means the sequence was never started, which is rejected rather
            // than treated as position 0.
            if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // Reset to true on every entry, so after a failed DX_ACTIVE read or a failed
            // COND_STATUS_DIAG write the device is treated as being in data exchange.
            bool dxActive = true;
            // Dispatches to the step after the request that last yielded; positions 2, 3, 6 and 8
            // all follow an error message, so they share the path that reports failure.
            switch (context.ExecutionPosition)
            {
                case 0: goto ExecPos0;
                case 1: goto ExecPos1;
                case 2: case 3: case 6: case 8: goto ExecPosLocked;
                case 4: goto ExecPos4;
                case 5: goto ExecPos5;
                case 7: goto ExecPos7;
            }
            // Any position outside 0 to 8 means the sequence has already run to its end.
            throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

        // Start of the sequence: all four parameters are read in one request because every later
        // decision depends on their online values.
        ExecPos0:
            //check whether write locking is enabled
            IDataObjectBase[] dobjs = new IDataObjectBase[] 
            {
                SessionDataObjectContainer.PhysicalBlock.WRITE_LOCKING,
                SessionDataObjectContainer.PhysicalBlock.HW_WRITE_PROTECTION,
                SessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG,
                SessionDataObjectContainer.PhysicalBlock.IDENT_NUMBER_SELECTOR
            };
            // The read values land in the online session container, where the checks after
            // position 1 pick them up.
            base.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, dobjs);
            context.Yield();
            // If the read is still pending, the method returns and is re-entered at position 1;
            // otherwise execution falls through to the next label directly.
            if (context.WaitForResponse(1)) return;
            context.BreakAfterYield = true;
        // A failed read ends the hook without an error result and without marking the error as
        // handled.
        ExecPos1:
            if (!context.ExecutionResult.IsSuccessful())
                goto Finished;

            // Hardware write protection is checked before the software lock, so with both active
            // only the hardware message is shown.
            if (SessionDataObjectContainer.PhysicalBlock.HW_WRITE_PROTECTION.Value != 0)
            {
                //hardware write locking is enabled at device
                base.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                    new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.HardwareWriteLockActive.Title",
                                             "e215a4f0-4cf6-451a-87c4-de33abf75453",
                                             "Download error",
                                             "Message title shown when download could not be started because of enabled hardware write lock"),
                   new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.HardwareWriteLockActive.Msg",
                                            "00000000-0003-0000-0032-000000000002",
                                            "Download not possible because hardware write lock is enabled at device!",
                                            "Message shown when download could not be started because of enabled hardware write lock")
                    );
                context.Yield();
                // After the user sees the message, the sequence resumes at position 2, which goes
                // straight to the failure path.
                if (context.WaitForResponse(2)) return;
                context.BreakAfterYield = true;
                goto ExecPosLocked;
            }

            // Only reached when hardware protection is off; position 3 resumes on the same failure
            // path.
            if (SessionDataObjectContainer.PhysicalBlock.WRITE_LOCKING.Value)
            {
                //software write locking is enabled at device
                base.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                    new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.SoftwareWriteLockActive.Title",
                                             "59d0be66-b09a-429f-ae19-478739b746ab",
                                             "Download error",
                                             "Message title shown when download could not be started because of enabled software write lock"),
                   new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.SoftwareWriteLockActive.Msg",
                                            "00000000-0003-0000-0032-000000000003",
                                            "Download not possible because software write lock is enabled! Use Online Parameterization to deactivate software write lock and try again.",
                                            "Message shown when download could not be started because of enabled software write lock")
                    );
                context.Yield();
                if (context.WaitForResponse(3)) return;
                context.BreakAfterYield = true;
                goto ExecPosLocked;
            }

            //check whether DX-part of RALVEZO is active
            if (SessionDataObjectContainer.PhysicalBlock.CommandRevision.Value >= RalveZoConst.VirtualCommandRevision.VCR1)
            {
                //DX active attribute in physical block supported
                base.ExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(context.NewChild(), SessionDataObjectContainer.PhysicalBlock.DX_ACTIVE);
                // Devices whose command revision is at least VCR1 report data exchange directly
                // through DX_ACTIVE, which is checked at position 4.
                context.Yield();
                if (context.WaitForResponse(4)) return;
                context.BreakAfterYield = true;
                goto ExecPos4;
            }
            //DX active attribute in physical block not supported -> use old method
            base.DirectExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 0, 
                new IDataObjectBase[] { OfflineSessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG }, 
                new CoDIAValue[]
                    {
                        new U8Value(SessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG.Value == ECondensedStatusDiag.DefaultDiagnosis ? (byte)0 : (byte)1)
                    });
            // Older devices are probed instead: the write sends 0 when the online COND_STATUS_DIAG
            // is DefaultDiagnosis and 1 otherwise, so the device gets back the value it already
            // has, and whether it accepts the write tells if data exchange is active.
            context.Yield();
            if (context.WaitForResponse(5)) return;
            context.BreakAfterYield = true;
        ExecPos5:
            //changing COND_STATUS_DIAG is accepted only when the device is not in data exchange
            if (context.ExecutionResult.IsSuccessful())
                dxActive = false;
            // Skips the DX_ACTIVE evaluation because dxActive has already been decided by the
            // probe.
            goto CheckDx;
        ExecPos4:
            if (context.ExecutionResult.IsSuccessful())
                dxActive = SessionDataObjectContainer.PhysicalBlock.DX_ACTIVE.Value;
        // Download is blocked only when data exchange is active and a locked parameter would
        // change; for example, with DX active and an offline IDENT_NUMBER_SELECTOR that differs
        // from the value just read, the message is shown and the sequence resumes at position 6 on
        // the failure path.
        CheckDx:
            if (dxActive
                && (SessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG.Value != OfflineSessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG.Value
                    || SessionDataObjectContainer.PhysicalBlock.IDENT_NUMBER_SELECTOR.Value != OfflineSessionDataObjectContainer.PhysicalBlock.IDENT_NUMBER_SELECTOR.Value))
            {
                //device is currently doing data exchange and download would interrupt data-exchange because 
                //COND_STATUS_DIAG has to be changed or because the IDLock-affected parameter is modified

                //ESC_DOWNLOAD_DELAY (208313) 
                base.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                    new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.DeviceDXLocked.Title",
                    "ab67a043-a3b1-40cf-a90c-8d637a1b4c90",
                    "Download error",
                    "Caption of message shown when it is tried to start download when device is in DX and one of the locked parameters would be changed during DX"),
					new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.DeviceDXLocked.Msg",
                    "00000000-0003-0000-0032-000000000004",
                    "Download not started because device is currently in DataExchange and some of the values to write would interrupt the DataExchange!",
                    "Message shown when it is tried to start download when device is in DX and one of the locked parameters would be changed during DX"));
                // Equal online and offline values for both parameters let the download proceed
                // even while data exchange is running.
                context.Yield();
                if (context.WaitForResponse(6)) return;
                context.BreakAfterYield = true;
                goto ExecPosLocked;
            }

            //set all AI fbs to OOS
            IDataObjectBase[] targetModeDobjs = new IDataObjectBase[] 
            { 
                OfflineSessionDataObjectContainer.AIFunctionBlock[0].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[1].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[2].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[3].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[4].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[5].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[6].StdBlockParameters.TARGET_MODE,
                OfflineSessionDataObjectContainer.AIFunctionBlock[7].StdBlockParameters.TARGET_MODE
            }; 
            // The values array runs parallel to targetModeDobjs, one out of service entry for each
            // of the eight AI function blocks in the same order, so both arrays must be changed
            // together.
            CoDIAValue[] targetModeValues = new CoDIAValue[]
            {
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService),
                new U8Value((byte) TargetModeBits.OutOfService)
            };
            // The direct server writes the target modes to the device before the downloaded values
            // follow.
            base.DirectExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 0, 
                targetModeDobjs,
                targetModeValues);
            // Position 7 resumes with the write result; on success the hook finishes without an
            // error and the download continues.
            context.Yield();
            if (context.WaitForResponse(7)) return;
            context.BreakAfterYield = true;
        ExecPos7:
            // After this failure's message the download stops as after the lock messages.
            if (!context.ExecutionResult.IsSuccessful())
            {
                // A failed mode write is reported and then treated like a lock: position 8 resumes
                // on the failure path.
                base.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                    new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.WriteAIFBtoOOS.Failed.Title",
                    "9612aae9-bd5b-429d-89d6-d13ff4ff8601",
                    "Download error",
                    "Message title shown when writing AIFBs to OOS failed"),
					new LocalizedStringValue("RalveZo.DeviceModel.Strings", "Download.WriteAIFBtoOOS.Failed.Msg",
                    "00000000-0003-0000-0032-000000000005",
                    "Failed to set AI Function Blocks to OOS in order to download parameters!",
                    "Message shown when writing AIFBs to OOS failed"));
                context.Yield();
                if (context.WaitForResponse(8)) return;
                context.BreakAfterYield = true;
                goto ExecPosLocked;
            }
            // Reached only when every check passed and the AI blocks accepted the mode write.
            goto Finished;

        // Setting a CoDIAException as the sequence result fails the download, and ErrorHandled
        // tells the caller that the user has already been informed by a message.
        ExecPosLocked:
            context.SetSequenceResult(new BrinoLin.Infrastructure.Exceptions.CoDIAException());
            args.ErrorHandled = true;
        // Every path, whether it succeeds or fails, marks the sequence finished here.
        Finished:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #region PostDownload

        /// <summary>
        /// Hook called after all written values are transfered into offline dataset (the processed form of the
        /// sequence: position 1 resumes after the read).
        /// </summary>
        protected override void Sequence_PostDownloadHook(SequenceContext context)
        {
            // A null context starts the post-download sequence from scratch, as in the
            // pre-download hook.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_PostDownloadHook_Proxy);
            // No parameters are needed because the implementation reads only the session container
            // and the dataset.
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
        private void Sequence_PostDownloadHook_Proxy(SequenceContext context)
        {
            Sequence_PostDownloadHook_Impl(context);
        }

        private void Sequence_PostDownloadHook_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // Only positions 0 and 1 exist; any higher position means the hook has already
            // completed.
            if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // Position 0 issues the read; on resumption at position 1 this block is skipped and
            // only the result is evaluated.
            if (context.ExecutionPosition == 0)
            {
                //read digital parameters necessary to update surrogate dataset for later idle check
                base.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0,
                    new IDataObjectBase[] { SessionDataObjectContainer.PhysicalBlock.IM_STATIC_REVISION,
                        SessionDataObjectContainer.PhysicalBlock.DEVICE_SER_NUM });

                context.Yield();
                // If the read completes without waiting, execution continues directly to the
                // result check below.
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }

            // On a failed read the stored revision and serial stay unchanged, so the next idle
            // check compares against the previous reference values.
            if (context.ExecutionResult.IsSuccessful())
            {
                //change reference value of surrogate dataset so that next idle check notices changes because of new registration
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value = SessionDataObjectContainer.PhysicalBlock.IM_STATIC_REVISION.Value;
                // Storing both values from the device after download lets a later idle check
                // notice whether the device was changed after this download.
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value = SessionDataObjectContainer.PhysicalBlock.DEVICE_SER_NUM.Value;
            }
            // Marks the sequence finished whether or not the read succeeded; this hook sets no
            // error result.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion

        #endregion
    }
}
