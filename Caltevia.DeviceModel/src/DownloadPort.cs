#pragma warning disable 1591

namespace Caltevia.DeviceModel
{
    /// <summary>
    /// Declares that this module provides the function execution server and client interfaces and
    /// requires a data synchronization server under the name "DataSync".
    /// </summary>
    [global::BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.ProvidedService(typeof(global::BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer), typeof(global::BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient))]
    [global::BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes.RequiredService("DataSync", typeof(global::BrinoLin.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer))]
    public class DownloadPort : global::PrireLin.Frameworks.BaseModules.DownloadPortBase
    {
        /// <summary>
        /// Hands the base class a new SystemOnlineSession; the SessionDataObjectContainer property
        /// below reads the base container back as that type.
        /// </summary>
        public DownloadPort() : base(new global::Caltevia.DeviceModel.Structure.SystemOnlineSession())
        {
        }

        /// <summary>
        /// No module-specific initialization is needed; the override is left empty.
        /// </summary>
        protected override void Initialize()
        {
        }
        
        /// <summary>
        /// Acknowledges the service request at once by calling the base response; the
        /// RequiredServices argument is not read or stored here.
        /// </summary>
        protected override void InitializeServicesRequest(global::BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
        {
            // Call base
            base.InitializeServicesResponse();
        }
        
        /// <summary>
        /// SessionDataObjectContainers session object.
        /// </summary>
        protected new global::Caltevia.DeviceModel.Structure.SystemOnlineSession SessionDataObjectContainer
        {
            get
            {
                // The "as" cast returns null instead of throwing if the base container is null or
                // of another type, so callers dereference it without a further check.
                return base.SessionDataObjectContainer as global::Caltevia.DeviceModel.Structure.SystemOnlineSession;
            }
        }
        
        /// <summary>
        /// OfflineSessionDataObjectContainers session object.
        /// </summary>
        protected new global::Caltevia.DeviceModel.Structure.SystemOfflineDeviceModel OfflineSessionDataObjectContainer
        {
            get
            {
                // Same typed view as above, for the offline container whose values are compared
                // against the device in the pre-download hook.
                return base.OfflineSessionDataObjectContainer as global::Caltevia.DeviceModel.Structure.SystemOfflineDeviceModel;
            }
        }

        /// <summary>
        /// Dataset session object (assigned from offline to TemporaryOffline object during arbitration).
        /// </summary>
        private new global::Caltevia.DeviceModel.Structure.SystemOfflineDeviceModel Dataset
        {
            get
            {
                // The "as" cast yields null if the base dataset is not a SystemOfflineDeviceModel;
                // the post-download hook writes through this property without a null check.
                return base.Dataset as global::Caltevia.DeviceModel.Structure.SystemOfflineDeviceModel;
            }
        }
        
        /// <summary>
        /// Implements pre-download hook.
        /// </summary>
        /// <param name="context">
        /// Sequence context object.
        /// </param>
        /// <param name="args">
        /// Contains additional properties that are set by the pre-download hook execution.
        /// </param>
        private void Sequence_PreDownloadHook_Impl_A7FBD448(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, global::PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs args)
        {
            // All locals are declared up front at method scope so that their values can be pushed
            // onto the context when the sequence suspends and popped again when it resumes.
            global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] lockDos = default(global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[]);
            global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase> differentValues = default(global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>);
            int i = default(int);
            global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] sessionDos = default(global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[]);
            bool identical = default(bool);
            global::System.Collections.Generic.KeyValuePair<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase> differentValue = default(global::System.Collections.Generic.KeyValuePair<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>);
            global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] lockDosArray = default(global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[]);
            global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>.Enumerator enumerator = default(global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>.Enumerator);
            // ExecutionPosition is 0 on the first call and otherwise the step number passed to
            // WaitForResponse before suspending; the local copy also advances within one call when
            // a response comes back without waiting.
            int position = context.ExecutionPosition;
            bool suspended = false;
            // A negative position means the sequence was never started, so the call is rejected.
            if ((position < 0)) throw new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.ExecutingSequence;
            // On resume, values are popped in exactly the reverse order of the pushes at the end
            // of the method (enumerator first, lockDos last); changing either list without the
            // other breaks the casts.
            if ((position != 0))
            {
                enumerator = ((global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>.Enumerator)(context.PopObject()));
                lockDosArray = ((global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject()));
                differentValue = ((global::System.Collections.Generic.KeyValuePair<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>)(context.PopObject()));
                identical = ((bool)(context.PopObject()));
                sessionDos = ((global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject()));
                i = ((int)(context.PopObject()));
                differentValues = ((global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>)(context.PopObject()));
                lockDos = ((global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject()));
            }
            // Positions 0 to 5 are the only valid steps; anything higher means the sequence has
            // already run to completion.
            if ((position > 5)) throw new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            // Step 0: assume success, then ask the device for the three lock data objects so their
            // current values are used by step 1.
            if ((position == 0))
            {
                // Diagnostic hook of the coroutine framework; when it reports an automatic
                // breakpoint for this context and step, a debugger break is raised.
                if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
                context.SetSequenceResult(global::BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);
                // Send request for hardware lock dataobject.
                lockDosArray = new global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] {
                        this.SessionDataObjectContainer.PhysicalBlock.WRITE_LOCKING,
                        this.SessionDataObjectContainer.PhysicalBlock.HW_WRITE_PROTECTION,
                        this.SessionDataObjectContainer.PhysicalBlock.TEMP_WRITE_LOCK};
                // lockDos and lockDosArray refer to the same array; both are pushed and popped on
                // suspension.
                lockDos = lockDosArray;
                // The read runs as a child sequence of this context, so its outcome is read in
                // step 1 from context.ExecutionResult.
                this.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, lockDos);
                context.Yield();
                // If the response must be awaited, the method saves its state and returns, to be
                // re-entered at position 1. Otherwise the answer is already here and the next step
                // runs in this same call.
                if (context.WaitForResponse(1))
                {
                    suspended = true;
                }
                else
                {
                    context.BreakAfterYield = true;
                    position = 1;
                }
            }
            // Step 1 runs only if the lock read succeeded; on failure no message is shown and no
            // later step matches, so the hook ends without its own error.
            if ((!suspended && (position == 1)))
            {
                if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
                // Check hardware write lock state.
                if (context.ExecutionResult.IsSuccessful())
                {
                    // The hardware lock is checked first, so when both locks are active only the
                    // hardware message appears. Any non-zero HW_WRITE_PROTECTION value counts as
                    // locked.
                    if ((((global::PrireLin.Frameworks.DataObjects.I32DataObject)(this.SessionDataObjectContainer.PhysicalBlock.HW_WRITE_PROTECTION)).Value != 0))
                    {
                        // Shows the hardware lock error; step 2 then marks the hook as failed once
                        // the message request has completed.
                        this.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new global::BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "Download.HardwareWriteLockActive.Title", "e215a4f0-4cf6-451a-87c4-de33abf75453", "Download error", "Message title shown when download could not be started because of enabled hardware write lock"), new global::BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "Download.HardwareWriteLockActive.Msg", "00000000-0003-0000-0034-000000000003", "Download not possible because hardware write lock is enabled at device!", "Message shown when download could not be started because of enabled hardware write lock"));
                        context.Yield();
                        // Position 2 is handled by the same branch as position 3, which ends the
                        // hook with an error.
                        if (context.WaitForResponse(2))
                        {
                            suspended = true;
                        }
                        else
                        {
                            context.BreakAfterYield = true;
                            position = 2;
                        }
                    }
                    // Check software write lock state.
                    else if ((this.SessionDataObjectContainer.PhysicalBlock.WRITE_LOCKING.Value == true))
                    {
                        // Shows the software lock error; step 3 then ends the hook the same way as
                        // step 2.
                        this.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new global::BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "Download.SoftwareWriteLockActive.Title", "59d0be66-b09a-429f-ae19-478739b746ab", "Download error", "Message title shown when download could not be started because of enabled software write lock"), new global::BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "Download.SoftwareWriteLockActive.Msg", "00000000-0003-0000-0034-000000000004", "Download not possible because software write lock is enabled! Use Online Parameterization to deactivate software write lock and try again.", "Message shown when download could not be started because of enabled software write lock"));
                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            suspended = true;
                        }
                        else
                        {
                            context.BreakAfterYield = true;
                            position = 3;
                        }
                    }
                    else
                    {
                        // Keys are session (device) data objects and values are the matching
                        // offline data objects, so each entry pairs what the device holds with
                        // what the download would write.
                        differentValues = new global::System.Collections.Generic.Dictionary<global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase, global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>();
                        // Check if mode dos shall be written.
                        if (this.SessionDataObjectContainer.PhysicalBlock.TEMP_WRITE_LOCK.BitfieldBits[0].Value)
                        {
                            // Add physical mode dos of the session DOC and the offline dataset to locked list.
                            differentValues.Add(this.SessionDataObjectContainer.PhysicalBlock.CALTEVIA_MODE, this.OfflineSessionDataObjectContainer.PhysicalBlock.CALTEVIA_MODE);
                            // Bit 0 of TEMP_WRITE_LOCK adds these three pairs; Dictionary.Add
                            // throws if the same session object were added twice.
                            differentValues.Add(this.SessionDataObjectContainer.PhysicalBlock.IDENT_NUMBER_SELECTOR, this.OfflineSessionDataObjectContainer.PhysicalBlock.IDENT_NUMBER_SELECTOR);
                            differentValues.Add(this.SessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG, this.OfflineSessionDataObjectContainer.PhysicalBlock.COND_STATUS_DIAG);
                        }
                        // Check if transducer dos shall be written.
                        if (this.SessionDataObjectContainer.PhysicalBlock.TEMP_WRITE_LOCK.BitfieldBits[1].Value)
                        {
                            // Bit 1 adds eight pairs for each of the four VC transducer blocks, 32
                            // entries; with both bits set the dictionary holds 35 entries.
                            for (i = 0; (i < 4); i = (i + 1))
                            {
                                // Add transducer dos of the session DOC and the offline dataset to locked list.
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_BI_MODE, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_BI_MODE);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_MODE, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_MODE);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_ON_TIME, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_ON_TIME);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_WIRE_CHECK, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_WIRE_CHECK);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_A_MODE, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_A_MODE);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_A_WIRE_CHECK, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_A_WIRE_CHECK);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_B_MODE, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_B_MODE);
                                differentValues.Add(this.SessionDataObjectContainer.VCTransducerBlock[i].SENSOR_B_WIRE_CHECK, this.OfflineSessionDataObjectContainer.VCTransducerBlock[i].SENSOR_B_WIRE_CHECK);
                            }
                        }
                        // Ensure that in files locked parameters are not modified.
                        if ((differentValues.Count > 0))
                        {
                            // The keys are copied into a plain array because the read request
                            // takes an array; if neither bit is set, nothing is read and the hook
                            // finishes in this step without an error.
                            sessionDos = new global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[differentValues.Count];
                            differentValues.Keys.CopyTo(sessionDos, 0);
                            // Reads the current device values of the locked parameters so that
                            // step 4 compares fresh values rather than cached ones.
                            this.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, sessionDos);
                            context.Yield();
                            // Resume point 4 holds the comparison; differentValues is among the
                            // pushed locals, so it survives a suspension.
                            if (context.WaitForResponse(4))
                            {
                                suspended = true;
                            }
                            else
                            {
                                context.BreakAfterYield = true;
                                position = 4;
                            }
                        }
                    }
                }
            }
            // Steps 2 and 3 run after a lock message has been shown: the Success set in step 0 is
            // replaced by a new CoDIAException, and ErrorHandled is set so the error counts as
            // already reported.
            if ((!suspended && ((position == 2) || (position == 3))))
            {
                if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
                context.SetSequenceResult(new global::BrinoLin.Infrastructure.Exceptions.CoDIAException());
                args.ErrorHandled = true;
            }
            // Step 4 compares the freshly read device values with the offline ones; if the read
            // failed, nothing is compared and the hook finishes without its own error message.
            if ((!suspended && (position == 4)))
            {
                if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
                if (context.ExecutionResult.IsSuccessful())
                {
                    // Check if locked dataobjects have been changed.
                    identical = true;
                    // The comparison stops at the first mismatch. For example, if only one
                    // SENSOR_MODE differs between device and dataset, identical becomes false and
                    // the error is shown; if all 35 pairs match, the hook ends successfully.
                    enumerator = differentValues.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            differentValue = enumerator.Current;
                            // Values are compared through IAttribute.VariantValue.Equals, so both
                            // data objects must implement IAttribute or the cast throws.
                            if ((((global::PrireLin.Frameworks.DataObjects.Framework.IAttribute)(differentValue.Key)).VariantValue.Equals(((global::PrireLin.Frameworks.DataObjects.Framework.IAttribute)(differentValue.Value)).VariantValue) == false))
                            {
                                identical = false;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // Dictionary enumerators are structs; disposing in finally releases this
                        // copy whether the loop ends normally, breaks, or throws.
                        enumerator.Dispose();
                    }
                    if ((identical == false))
                    {
                        // Shows the message that a download during data exchange would change
                        // locked values; step 5 then fails the hook.
                        this.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new global::BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "Download.DeviceDXLocked.Title", "b78312ee-3848-458a-8bcb-43f8d11b5df9", "Download error", "Caption of message shown when it is tried to start download when device is in DX and one of the locked parameters would be changed during DX"), new global::BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "Download.DeviceDXLocked.Msg", "00000000-0003-0000-0034-000000000002", "Download not started because device is currently in DataExchange and some of the values to write would interrupt the DataExchange!", "Message shown when it is tried to start download when device is in DX and one of the locked parameters would be changed during DX"));
                        context.Yield();
                        if (context.WaitForResponse(5))
                        {
                            suspended = true;
                        }
                        else
                        {
                            context.BreakAfterYield = true;
                            position = 5;
                        }
                    }
                }
            }
            // Step 5 has the same effect as steps 2 and 3: an error result with ErrorHandled set.
            if ((!suspended && (position == 5)))
            {
                if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
                context.SetSequenceResult(new global::BrinoLin.Infrastructure.Exceptions.CoDIAException());
                args.ErrorHandled = true;
            }
            // Suspending: the state is saved in push order, matching the reverse pops at resume,
            // and args is written back to parameter slot 0 so the proxy passes it in again on the
            // next call.
            if (suspended)
            {
                context.PushObject(lockDos);
                context.PushObject(differentValues);
                context.PushObject(i);
                context.PushObject(sessionDos);
                context.PushObject(identical);
                context.PushObject(differentValue);
                context.PushObject(lockDosArray);
                context.PushObject(enumerator);
                ((object[])(context.SequenceParameters))[0] = args;
                return;
            }
            // Reached only when no wait is pending; the hook's result is whatever was last set,
            // Success from step 0 or the error from steps 2, 3 or 5.
            context.ExecutionState = global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedWithResult;
        }
        /// <summary>
        /// The attribute marks the method the framework calls for each execution step; it unpacks
        /// the HookArgs placed in parameter slot 0.
        /// </summary>
        [global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_PreDownloadHook_Proxy_A7FBD448(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_PreDownloadHook_Impl_A7FBD448(context, ((global::PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs)(sequenceParameters[0])));
        }
        
        /// <summary>
        /// Configure pre-download hook.
        /// </summary>
        /// <param name="context">
        /// Context object.
        /// </param>
        /// <param name="args">
        /// Contains additional properties that are set by the pre-download hook execution.
        /// </param>
        protected override void Sequence_PreDownloadHook(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, global::PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs args)
        {
            // Binds the step function to the context; each later resume calls the proxy again with
            // the same context.
            global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_PreDownloadHook_Proxy_A7FBD448);
            if ((context == null))
            {
                // Synchronous execution.
                context = new global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            // A finished sequence disposes its context, so a used context cannot be passed in
            // again.
            if ((context.IsDisposed() == true)) throw new global::System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // args is wrapped in a one-element array that the proxy reads and the implementation
            // writes back on suspension.
            global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[] { args });
        }
        
        /// <summary>
        /// Implements post-download hook.
        /// </summary>
        /// <param name="context">
        /// Sequence context object.
        /// </param>
        private void Sequence_PostDownloadHook_Impl_22CDFA92(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // The post-download hook has only one wait point, so it keeps a single local across
            // suspension.
            global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] physicalDataObjects = default(global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[]);
            if ((context.ExecutionPosition < 0)) throw new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            context.ExecutionState = global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.ExecutingSequence;
            // Any non-zero position is a resume, and the only saved value is the array of read
            // data objects.
            if ((context.ExecutionPosition != 0))
            {
                physicalDataObjects = ((global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject()));
            }
            // Position 0 issues the read; position 1 skips straight to copying the values that
            // were read.
            if ((context.ExecutionPosition != 1))
            {
                // Position 1 is the last step, so a higher value means the hook already finished.
                if ((context.ExecutionPosition > 1)) throw new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
                // Read some physical dos.
                physicalDataObjects = new global::PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] {
                        this.SessionDataObjectContainer.PhysicalBlock.IM_REV,
                        this.SessionDataObjectContainer.PhysicalBlock.DEVICE_SER_NUM};
                // Reads the revision and serial number from the device so the copy below uses
                // current values.
                this.ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, physicalDataObjects);
                context.Yield();
                // When waiting, the array is saved and the method returns; it is re-entered at
                // position 1.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(physicalDataObjects);
                    return;
                }
                context.BreakAfterYield = true;
            }
            // Step 1, also reached in the same call when the read answered without waiting.
            if (global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) global::System.Diagnostics.Debugger.Break();
            // Copy "Last up/download information" dos.
            if (context.ExecutionResult.IsSuccessful())
            {
                // Only on a successful read are the device's IM_REV and DEVICE_SER_NUM stored in
                // the dataset's last up/download fields; on failure the old values stay and the
                // hook still finishes.
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value = this.SessionDataObjectContainer.PhysicalBlock.IM_REV.Value;
                this.Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value = this.SessionDataObjectContainer.PhysicalBlock.DEVICE_SER_NUM.Value;
            }
            context.ExecutionState = global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.FinishedWithResult;
        }
        /// <summary>
        /// Framework entry for each step; this hook takes no parameters, so the parameter array is
        /// fetched but not used.
        /// </summary>
        [global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_PostDownloadHook_Proxy_22CDFA92(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_PostDownloadHook_Impl_22CDFA92(context);
        }
        
        /// <summary>
        /// Configure post-download hook.
        /// </summary>
        /// <param name="context">
        /// Context object.
        /// </param>
        protected override void Sequence_PostDownloadHook(global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Same start-up as the pre-download hook, but with an empty parameter array since the
            // post hook needs no arguments.
            global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_PostDownloadHook_Proxy_22CDFA92);
            if ((context == null))
            {
                // Synchronous execution.
                context = new global::BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            // A context already finished and disposed cannot be reused; pass null or a new
            // context.
            if ((context.IsDisposed() == true)) throw new global::System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            global::BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, new object[0]);
        }
    }
}

#pragma warning restore 1591
