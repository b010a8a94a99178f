/*
 * Hooks into downloading a parameter set to the device. Before download, it reads the device
 * revision and the system diagnosis. If cyclic parameters are locked because the device is in data
 * exchange, it refuses a download whose retry limit, watchdog or segment count differ from the
 * device, or whose diagnosis module enable setting cannot be written. After download, it stores
 * the device's software revision and serial number in the dataset. Each hook is a coroutine
 * sequence: the override installs a proxy as the sequence function and starts it, and the
 * implementation is re-entered after every wait. On re-entry, context.ExecutionPosition says which
 * step to resume, and locals that must survive a wait are pushed on the context before returning
 * and popped on re-entry.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.BaseModules;
using Zenlavex.Components.DeviceModel.Structure;
using Zenlavex.Components.DeviceModel.DataObjects;


namespace Zenlavex.Components.DeviceModel
{
    /// <summary>
    /// Offers the function execution server and client services and requires a data synchronization
    /// server registered under the name "DataSync".
    /// </summary>
    [ProvidedService(typeof(IFunctionExecutionServer),
              typeof(IFunctionExecutionClient))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    public class DownloadPort : DownloadPortBase
    {
        /// <summary>
        /// The new SystemOnlineSession becomes the base class's session container.
        /// SessionDataObjectContainer casts it back to that type.
        /// </summary>
        public DownloadPort()
            : base(new SystemOnlineSession())
        {


        }
        protected override void Initialize()
        {
        }

        /// <summary>
        /// requiredServices is not used. The response call is made straight away, within the
        /// request.
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            base.InitializeServicesResponse();
        }

        // Here are a number of variables which simplify the access
        // to the session datacontainer or the dataset
        /// <summary>
        /// Session
        /// </summary>
        protected SystemOnlineSession SessionDataObjectContainer
        {
            // The as cast yields null if the base container is of another type. Callers below use
            // the result without a null check.
            get { return base.SessionDataObjectContainer as SystemOnlineSession; }
        }

        /// <summary>
        /// Offline Session
        /// </summary>
        protected SystemOfflineDeviceModel OfflineSessionDataObjectContainer
        {
            // Same pattern as the session property: the offline session and Dataset are both cast
            // to SystemOfflineDeviceModel, and a mismatch gives null.
            get { return base.OfflineSessionDataObjectContainer as SystemOfflineDeviceModel; }
        }

        /// <summary>
        /// Dataset
        /// </summary>
        private SystemOfflineDeviceModel Dataset
        {
            get { return base.Dataset as SystemOfflineDeviceModel; }
        }


        /// <summary>
        /// Entry point for the pre-download check. It only prepares the context and hands control
        /// to the coroutine runtime, which calls the proxy below.
        /// </summary>
        protected override void Sequence_PreDownloadHook(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_PreDownloadHook_Proxy_A9819CFD);
            // A null context is replaced, so callers may start the hook without one. A disposed
            // context means an earlier run finished, and it cannot be reused.
            if (((SequenceContext)context) == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            // The hook takes no arguments, so an empty parameter array is passed.
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>
        /// Called by CoRoutine for the first run and again after every wait. It forwards to the
        /// implementation without using the parameters.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_PreDownloadHook_Proxy_A9819CFD(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_PreDownloadHook_Impl_A9819CFD(context);
        }

        /// <summary>
        /// Steps by position: 0 reads the revision; 1 logs it and reads the system diagnosis; 2
        /// tests the lock bit and reads the three cyclic parameters; 3 compares them with the
        /// offline values; 4 aborts after the first message; 5 checks the observer enable write; 6
        /// aborts after the second message. A step whose wait suspends returns and resumes at the
        /// next position. A step that does not set the next position lets every later block be
        /// skipped, so the sequence just finishes.
        /// </summary>
        private void Sequence_PreDownloadHook_Impl_A9819CFD(SequenceContext context)
        {
            // These two locals are pushed on the context at each wait and restored on re-entry, so
            // they carry across steps.
            bool dataExchangeActive = false;
            IDataObjectBase[] cyclicParameters = null;
            // Not stored across waits, so it is only meaningful within a single call. It is set at
            // position 3, and the code that uses it runs in that same call.
            bool checkObserverEnable = false;
            // Should never happen, but check for strangeness just to be safe
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionRunning;

            // Pops run in reverse of the pushes: cyclicParameters was pushed last, so it comes off
            // first. At position 0 nothing has been pushed yet.
            if (context.ExecutionPosition != 0)
            {
                cyclicParameters = (IDataObjectBase[])context.PopObject();
                dataExchangeActive = (bool)context.PopObject();
            }

            // Sequence finished, should not have locals on stack
            if (context.ExecutionPosition > 6)
                throw new ExecutionFinishedException();

            // Local copy of the resume point. A step that continues without suspending advances
            // it, so the next block runs in the same call.
            int position = context.ExecutionPosition;

            if (position == 0)
            {
                // At the start of each step, control breaks into an attached debugger when the
                // automatic breakpoint check asks for it.
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // The revision is read into the offline container's object, which is the object
                // logged at step 1.
                DirectExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(context.NewChild(), OfflineSessionDataObjectContainer.Sk3DeviceInformation.REVISION);
                context.Yield();

                // A true result means the sequence must suspend, so locals are saved and the
                // method returns; re-entry comes with ExecutionPosition 1. On false, the code
                // marks BreakAfterYield and carries on into step 1 in this call.
                if (context.WaitForResponse(1))
                {
                    // Remember post wait statement position and store local variables
                    context.PushObject(dataExchangeActive);
                    context.PushObject(cyclicParameters);
                    return;
                }
                context.BreakAfterYield = true;
                position = 1;
            }

            if (position == 1)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // The revision is logged before the read result is checked, so after a failed read
                // it logs whatever value the object holds.
                Log.Info(this, "Device revision is " + OfflineSessionDataObjectContainer.Sk3DeviceInformation.REVISION.Value);
                // If the revision read failed, position stays 1, no later block matches and
                // checkObserverEnable is false, so the sequence is only marked finished.
                if (context.ExecutionResult.IsSuccessful())
                {
                    // Read system diagnosis
                    ExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(context.NewChild(), SessionDataObjectContainer.SystemDiagnosis.DIAGNOSIS);
                    context.Yield();

                    if (context.WaitForResponse(2))
                    {
                        // Remember post wait statement position and store local variables
                        context.PushObject(dataExchangeActive);
                        context.PushObject(cyclicParameters);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 2;
                }
            }

            if (position == 2)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // Check for down/upload of cyclic parameters
                dataExchangeActive = (((U32DataObject)SessionDataObjectContainer.SystemDiagnosis.DIAGNOSIS).Value & (uint)(ESystemDiagnosis.CyclicParametersLocked)) != 0;

                // Without data exchange, position stays 2 and every later block is skipped. The
                // download goes ahead and DMA_OBSERVER_ENABLE is not written by this hook.
                if (dataExchangeActive)
                {
                    // Data exchange with remote node established -> check whether cyclical watchdog and /or
                    // retry limit parameters can be written
                    cyclicParameters = new IDataObjectBase[3];
                    cyclicParameters[0] = SessionDataObjectContainer.MbpMasterSettings.RETRY_LIMIT;
                    cyclicParameters[1] = SessionDataObjectContainer.MbpMasterSettings.WATCHDOG;
                    cyclicParameters[2] = SessionDataObjectContainer.MbpMasterSettings.NUM_MBP_SEGMENTS;
                    // All three values are read from the device in one request into the session
                    // container, where step 3 compares them.
                    ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, cyclicParameters);
                    context.Yield();

                    if (context.WaitForResponse(3))
                    {
                        // Remember post wait statement position and store local variables
                        context.PushObject(dataExchangeActive);
                        context.PushObject(cyclicParameters);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 3;
                }
            }

            // The device values just read into the session are compared with the offline values
            // that are about to be downloaded. The retry limit and segment count are compared as
            // I32 values, and the watchdog by VariantValue.Equals. Any difference leads to the
            // message and the abort at step 4. A failed read skips the comparison, leaves
            // checkObserverEnable false, and the sequence finishes without aborting.
            if (position == 3)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // Check for data exchange / error
                if (context.ExecutionResult.IsSuccessful())
                {
                    // Check for changed data
                    if (((I32DataObject)SessionDataObjectContainer.MbpMasterSettings.RETRY_LIMIT).Value != ((I32DataObject)OfflineSessionDataObjectContainer.MbpMasterSettings.RETRY_LIMIT).Value ||
                       !((DataObjectBase)SessionDataObjectContainer.MbpMasterSettings.WATCHDOG).VariantValue.Equals(((DataObjectBase)OfflineSessionDataObjectContainer.MbpMasterSettings.WATCHDOG).VariantValue) ||
                       ((I32DataObject)SessionDataObjectContainer.MbpMasterSettings.NUM_MBP_SEGMENTS).Value != ((I32DataObject)OfflineSessionDataObjectContainer.MbpMasterSettings.NUM_MBP_SEGMENTS).Value)
                    {
                        // Show error message
                        base.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                                                                              new LocalizedStringValue("Sk3DeviceModel.Strings", "DownloadCyclicParametersLockedTitle", "b552c8fc-9aab-4c4d-a0fc-bca93d207193", "Download not possible", "Message shown when cyclic parameters are locked during download and values have been changed", new object[] { }),
                                                                              new LocalizedStringValue("Sk3DeviceModel.Strings", "DownloadCyclicParametersLocked", "a06fae58-3295-4aa6-903a-f20608bc5e0b", "The cyclic parameters are write-locked (device is in data exchange) and values have been changed. Download is not possible. Refer to manual for detailed explanation.", "Message shown when cyclic parameters are locked during download and values have been changed", new object[] { }));
                        // The error message is requested under this context's request identifier,
                        // and the sequence waits for it before aborting.
                        context.Yield();

                        if (context.WaitForResponse(4))
                        {
                            // Remember post wait statement position and store local variables
                            context.PushObject(dataExchangeActive);
                            context.PushObject(cyclicParameters);
                            return;
                        }
                        context.BreakAfterYield = true;
                        position = 4;
                    }
                    else
                    {
                        // Reached only when the read succeeded and all three values match, so the
                        // download may go on once the observer enable setting has been written.
                        checkObserverEnable = true;
                    }
                }
            }

            // Setting a CoDIAException as the sequence result is how this hook stops the download.
            // Execution then falls through to the finish.
            if (position == 4)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // Abort sequence execution
                context.SetSequenceResult(new CoDIAException("Cyclic parameters locked and values have been changed"));
            }

            // This is only reached with position 3, so a new wait here moves on to position 5.
            if (checkObserverEnable)
            {
                // Check whether we have to write the diagnosis module enable parameter
                if (!((DataObjectBase)OfflineSessionDataObjectContainer.AdmParameters.DMA_OBSERVER_ENABLE).IsNotApplicable)
                {
                    // Written straight away from the offline container, and only when that
                    // parameter applies to this device. If it does not apply, position stays 3,
                    // nothing else runs and the download is allowed.
                    DirectExplicitDataObjectCommunicationServer.Sequence_WriteDataObjectRequest(context.NewChild(), OfflineSessionDataObjectContainer.AdmParameters.DMA_OBSERVER_ENABLE);
                    context.Yield();

                    // Waiting here resumes at position 5, where the outcome of the write is
                    // checked.
                    if (context.WaitForResponse(5))
                    {
                        // Remember post wait statement position and store local variables
                        context.PushObject(dataExchangeActive);
                        context.PushObject(cyclicParameters);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 5;
                }
            }

            // A successful write leaves position at 5, so the sequence finishes and the download
            // proceeds. A failed write shows the second message and aborts at step 6.
            if (position == 5)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // Check whether we could modify the parameter
                if (!context.ExecutionResult.IsSuccessful())
                {
                    // Error occured, show message
                    base.MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                                                                          new LocalizedStringValue("Sk3DeviceModel.Strings", "DownloadCyclicParametersLockedTitle", "533b5dcc-db0f-45ee-a281-d4b9c6c6d9ce", "Download not possible", "Message shown when cyclic parameters are locked during download and values have been changed", new object[] { }),
                                                                          new LocalizedStringValue("Sk3DeviceModel.Strings", "DownloadCyclicParametersLockedAdm", "b5137d15-447d-49f5-9099-4bbefc0969a3", "Cyclic parameters are write-locked (device is in data exchange) and diagnosis module enable setting was changed. Download not possible. Refer to manual for detailed explanation.", "Message shown when cyclic parameters are locked during download and values have been changed", new object[] { }));
                    context.Yield();

                    // Waits for the message before moving to the abort at position 6.
                    if (context.WaitForResponse(6))
                    {
                        // Remember post wait statement position and store local variables
                        context.PushObject(dataExchangeActive);
                        context.PushObject(cyclicParameters);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 6;
                }
            }

            // Aborts with a message that names the diagnosis module enable setting rather than the
            // cyclic values.
            if (position == 6)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // Abort sequence execution
                context.SetSequenceResult(new CoDIAException("Cyclic parameters locked and diagnosis module enable setting changed"));
            }

            // Finish this sequence
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
        }






        /// <summary>
        /// Same start-up as the pre-download hook, with its own proxy and no parameters.
        /// </summary>
        protected override void Sequence_PostDownloadHook(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_PostDownloadHook_Proxy_8E928828);
            if (((SequenceContext)context) == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] sequenceParameters = new object[0];
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        [SequenceImplementationFound]
        private void Sequence_PostDownloadHook_Proxy_8E928828(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_PostDownloadHook_Impl_8E928828(context);
        }

        /// <summary>
        /// Runs in two steps: position 0 sends the read and may suspend, and the rest runs either
        /// straight after or on re-entry at position 1.
        /// </summary>
        private void Sequence_PostDownloadHook_Impl_8E928828(SequenceContext context)
        {
            IDataObjectBase[] identificationParameters = null;
            // Should never happen, but check for strangeness just to be safe
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionRunning;

            // identificationParameters is the only local saved across the wait, so exactly one pop
            // matches the one push.
            if (context.ExecutionPosition != 0)
                identificationParameters = (IDataObjectBase[])context.PopObject();

            // Sequence finished, should not have locals on stack
            if (context.ExecutionPosition > 1)
                throw new ExecutionFinishedException();

            if (context.ExecutionPosition == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    System.Diagnostics.Debugger.Break();
                }

                // Software revision and serial number are read from the device in one request into
                // the session container.
                identificationParameters = new IDataObjectBase[2];
                identificationParameters[0] = SessionDataObjectContainer.IdentificationMaintenance.ST_REV;
                identificationParameters[1] = SessionDataObjectContainer.IdentificationMaintenance.SERIAL_NUMBER;
                ExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, identificationParameters);
                context.Yield();

                // On true the array is saved and the method returns, to be re-entered with
                // ExecutionPosition 1.
                if (context.WaitForResponse(1))
                {
                    // Remember post wait statement position and store local variables
                    context.PushObject(identificationParameters);
                    return;
                }
                context.BreakAfterYield = true;
            }

            // Unlike the pre-download hook there is no position variable. This part runs both when
            // step 0 did not suspend and on re-entry at position 1, so it sits outside the
            // position 0 block.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                System.Diagnostics.Debugger.Break();
            }

            // Check wether the response was successful (nothing is done otherwise)
            if (context.ExecutionResult.IsSuccessful())
            {
                // Update synchronization information
                Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value = SessionDataObjectContainer.IdentificationMaintenance.ST_REV.Value;
                // The values just read into the session are copied into the offline dataset's sync
                // record. After a failed read nothing is copied and the earlier LastUpDownload
                // values remain.
                Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value = SessionDataObjectContainer.IdentificationMaintenance.SERIAL_NUMBER.Value;
            }

            // Finish this sequence
            context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
        }
    }
}
