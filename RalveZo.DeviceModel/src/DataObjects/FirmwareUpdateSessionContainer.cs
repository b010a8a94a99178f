/*
 * Runs a firmware update for a device session. Decorate wires the Start, Cancel and
 * CheckCyclicCommunication commands to handlers, and the handlers launch resumable sequences
 * through CoRoutine.ExecuteSequence. Each sequence has three parts: a launcher that binds a proxy,
 * a proxy that unpacks SequenceParameters, and an Impl that is re-entered at each
 * ExecutionPosition and saves its locals on the context stack before every wait for a device
 * response. All device I/O goes through the communication server that Initialize fetches, so
 * Initialize must run before any command fires. Cancel and Shutdown both set the shared _canceled
 * flag, which stops status polling, and ResultMessage carries the latest failure text.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel.DataObjects
{
    public partial class FirmwareUpdateSessionContainer : FirmwareUpdateContainer
    {
        /// <summary>
        /// Written to ResultMessage when the user cancels; it is built once and reused for every
        /// cancel.
        /// </summary>
        private static readonly LocalizedStringValue CanceledMessage = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.Canceled", "4261d2e1-60c2-4d79-9659-8e5df5c3ef1a", "Firmware update canceled by user.");

        #region Data Objects

        /// <summary>
        /// Path of the firmware file, checked by the attached FileExistsAndReadableConstraint.
        /// </summary>
        [DAWritable]
        [ConstantLabel("RalveZo.DeviceModel.Strings", "FirmwareDownload.Filename.Label", "1063ff2d-3967-430d-afaa-5116b8e3c26d", "Filename", "")]
        [Constraint(typeof(FileExistsAndReadableConstraint))]
        public StringDataObject Filename;

        /// <summary>
        /// Reads DX_ACTIVE from the device. The command ends with success when the flag is false,
        /// canceled when it is true, and error when the read fails.
        /// </summary>
        [DAWritable]
        [NoConstraints]
        public CommandDataObject CheckCyclicCommunication;

        /// <summary>
        /// Starts the download sequence in a fresh context each time it executes.
        /// </summary>
        [DAWritable]
        [NoConstraints]
        public CommandDataObject Start;

        /// <summary>
        /// Sets _canceled and finishes straight away; it does not wait for a running sequence to
        /// notice the flag.
        /// </summary>
        [DAWritable]
        [NoConstraints]
        public CommandDataObject Cancel;

        public Progress_Templ Progress;

        /// <summary>
        /// User-facing outcome text; handlers and sequences overwrite it with the most recent error
        /// or the cancel message.
        /// </summary>
        [NoConstraints]
        public LocalizedStringDataObject ResultMessage;

        #endregion // Data Objects

        #region Private Attributes

        /// <summary>
        /// Reads and writes single device data objects; every sequence in this class does its
        /// device I/O through it.
        /// </summary>
        private IExplicitDataObjectCommunicationServer _explicitCommServer;

        /// <summary>
        /// Gives access to the current session, whose container the cyclic-communication check
        /// treats as a FirmwareSession.
        /// </summary>
        private IDatasetSessionManager _datasetSessionManager;

        private IDeviceModelStaticMainPort _mainPort;

        /// <summary>
        /// Passed to each new SequenceContext, so every sequence started by a command handler runs
        /// in this domain.
        /// </summary>
        private string _sequenceDomain;

        /// <summary>
        /// Read by WaitForStatus between polls; once set, polling stops at the next evaluated
        /// status.
        /// </summary>
        private bool _canceled;

        #endregion // Private Attributes

        #region Public Methods

        public override void Initialize(IDictionary initData)
        {
            base.Initialize(initData);

            // IDictionary's indexer gives null for a missing key and 'as' gives null for a wrong
            // type, so a bad entry only shows up at the check below.
            _explicitCommServer = initData["ExplicitDataObjectCommunicationServer"] as IExplicitDataObjectCommunicationServer;
            _sequenceDomain = initData["SequenceDomain"] as string;
            _mainPort = initData["MainPort"] as IDeviceModelStaticMainPort;
            _datasetSessionManager = initData["SessionManager"] as IDatasetSessionManager;

            // Initialization fails if any of the four dependencies is absent, so later sequences
            // use them without null checks.
            DbC.RequireMemberNotNull(this, _explicitCommServer, _sequenceDomain, _mainPort, _datasetSessionManager);
        }

        /// <summary>
        /// Initializies internal containers and parameter initialization.
        /// </summary>
        /// <param name="name">Decoration name.</param>
        /// <param name="forceInternal">Forces internal decoration.</param>
        /// <param name="initializationFinished">Initialisation finished argument.</param>
        /// <param name="isSession">Session flag.</param>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Executing a command raises its ExecuteCommandEvent. These handlers turn that event
            // into a sequence run or, for Cancel, into an immediate flag change.
            Start.ExecuteCommandEvent += StartDownloadCommand_ExecuteCommandEvent;

            Cancel.ExecuteCommandEvent += CancelCommand_ExecuteCommandEvent;

            CheckCyclicCommunication.ExecuteCommandEvent += CheckCyclicCommunication_ExecuteCommandEvent;
        }

        /// <summary>
        /// Sets the same flag as Cancel but leaves ResultMessage and every command state untouched.
        /// </summary>
        public void Shutdown()
        {
            _canceled = true;
        }

        #endregion // Public Methods

        #region Event Handlers

        private void StartDownloadCommand_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            // Each run gets a new context, because the launcher refuses a disposed one. The
            // command is passed along so the sequence can report its outcome on it.
            Sequence_Download(new SequenceContext(_sequenceDomain), e.Command);
        }

        private void CancelCommand_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            _canceled = true;
            ResultMessage.Value = CanceledMessage;
            // The Cancel command completes at once, whatever state a running sequence is in.
            e.Command.ExecutionFinishedWithSuccess();
        }

        private void CheckCyclicCommunication_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            Sequence_CheckCyclicCommunication(new SequenceContext(_sequenceDomain), e.Command);
        }

        /// <summary>
        /// State machine with two entry points. At ExecutionPosition 0 it issues the DX_ACTIVE
        /// read; at 1 it evaluates that read; any higher position means it has already finished.
        /// firmwareSession is the only local carried across the wait.
        /// </summary>
        private void Sequence_CheckCyclicCommunication_Impl_167A5844(SequenceContext context, CommandDataObject sender)
        {
            // Precondition
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            // Set execution state to 'running'
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Restore local variables
            FirmwareSession firmwareSession = default(FirmwareSession);

            if (context.ExecutionPosition != 0)
            {
                // Restores the session pushed before the wait; this pop matches the single push
                // below.
                firmwareSession = (FirmwareSession)context.PopObject();
            }

            if (context.ExecutionPosition > 1)
                throw new ExecutionFinishedException();

            if (context.ExecutionPosition == 0)
            {
                // Statemachine initialization
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // The session container is expected to be a FirmwareSession, whose PhysicalBlock
                // holds DX_ACTIVE and CommandRevision.
                firmwareSession = ((IDataObjectTreeNode)_datasetSessionManager.SessionManager.Session).Container as FirmwareSession;
                // DX_ACTIVE is read only on devices reporting command revision VCR1 or later; the
                // assert enforces this before any traffic is sent.
                DbC.Assert(this, firmwareSession.PhysicalBlock.CommandRevision.Value >= RalveZoConst.VirtualCommandRevision.VCR1, "DX_ACTIVE needs command revision 1 or higher");

                // The read runs as a child sequence on a new child context; Yield and
                // WaitForResponse(1) then decide whether to suspend.
                _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), firmwareSession.PhysicalBlock.DX_ACTIVE);
                context.Yield();
                // True means the response is still pending. The session and sender are saved, and
                // the method returns to be re-entered at position 1. Otherwise execution falls
                // through and evaluates the result now.
                if (context.WaitForResponse(1))
                {
                    // Store local variables and wait for the response
                    context.PushObject(firmwareSession);
                    context.SequenceParameters[0] = sender;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Evaluate response
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Three outcomes on the command: a failed read is an error with a message, DX_ACTIVE
            // true cancels the command, and false succeeds.
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Debug(this, "Failed to read DX_ACTIVE object from device!");
                ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.ReadDxActiveObject", "5ddf3896-28d0-40a3-9e3e-edac566c6372", "Failed to read DX_ACTIVE object from device!");
                sender.ExecutionFinishedWithError();
            }
            else if (firmwareSession.PhysicalBlock.DX_ACTIVE.Value)
            {
                sender.ExecutionCanceled();
            }
            else
            {
                sender.ExecutionFinishedWithSuccess();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_CheckCyclicCommunication_Proxy_167A5844(SequenceContext context)
        {
            // Bound by the launcher as the SequenceFunction. It reads the sender from
            // SequenceParameters[0], which is why the Impl writes the sender back there before
            // each suspension.
            object[] parameters = context.SequenceParameters;
            this.Sequence_CheckCyclicCommunication_Impl_167A5844(context, (CommandDataObject)parameters[0]);
        }

        private void Sequence_CheckCyclicCommunication(SequenceContext context, CommandDataObject sender)
        {
            // Starts the check. A null context is replaced with a fresh one, a disposed one is
            // refused, and the sender becomes the proxy's single parameter.
            SequenceFunction func = new SequenceFunction(this.Sequence_CheckCyclicCommunication_Proxy_167A5844);

            if (context == null)
                context = new SequenceContext();
	
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");			

            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence(context, sender);
        }

        [SequenceImplementationFound]
        private void Sequence_Download_Proxy_70FAE7E3(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_Download_Impl_70FAE7E3(context, (CommandDataObject)parameters[0]);
        }
	
        /// <summary>
        /// Same launch pattern as the other sequences, with the Start command as the only
        /// parameter.
        /// </summary>
        private void Sequence_Download(SequenceContext context, CommandDataObject sender)
        {
            SequenceFunction func = new SequenceFunction(this.Sequence_Download_Proxy_70FAE7E3);
			
            if (context == null)
                context = new SequenceContext();
	
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = func;
            CoRoutine.ExecuteSequence(context, sender);
        }

        /// <summary>
        /// Writes one chunk to FIRMWAREDL_DATA. Position 0 issues the write, 1 evaluates it, and 2
        /// evaluates a FIRMWAREDL_STATUS read that happens only after a failed write. Success sets
        /// the sequence result to Success and leaves the sender alone. Failure ends the sender with
        /// an error and sets a failure result, so the caller can stop the transfer. No locals are
        /// pushed because the parameters hold all needed state.
        /// </summary>
        private void Sequence_WriteDataChunk_Impl_0FDA7C95(SequenceContext context, CommandDataObject sender, byte[] data)
        {
            // Precondition
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            // Set execution state to 'running'
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            int position = context.ExecutionPosition;
            if (position > 2)
                throw new ExecutionFinishedException();

            if (position < 2)
            {
                if (position == 0)
                {
                    // Statemachine initialization
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                    // The chunk is also kept in SequenceParameters[1], so a resumed run sees the
                    // same array.
                    FIRMWAREDL_DATA.Value = data;
                    _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_DATA);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.SequenceParameters[0] = sender;
                        context.SequenceParameters[1] = data;
                        return;
                    }

                    context.BreakAfterYield = true;
                }

                // Evaluate write response
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // A successful write ends the sequence here; only a failed write goes on to ask
                // the device for its status.
                if (context.ExecutionResult.IsSuccessful())
                {
                    context.SetSequenceResult(CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                Log.Debug(this, "Failed to send data to device!");
                // Reads the device status so ProcessStatus can replace the generic failure message
                // with a specific one.
                _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), FIRMWAREDL_STATUS);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.SequenceParameters[0] = sender;
                    context.SequenceParameters[1] = data;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Evaluate status response
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The generic message is set only when the status read fails or ProcessStatus does not
            // recognise the status. For example, a status of CRC_ERROR keeps the CRC message.
            if (!context.ExecutionResult.IsSuccessful() || !ProcessStatus(FIRMWAREDL_STATUS.Value))
                ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.DownloadData", "835fec07-45e6-47e7-b94f-eaee7d13b95a", "Failed to send data to device!");

            // Every failure path ends the sender command with an error, so one failed chunk fails
            // the whole command.
            sender.ExecutionFinishedWithError();
            context.SetSequenceResult(new CoDIAException());

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_WriteDataChunk_Proxy_0FDA7C95(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_WriteDataChunk_Impl_0FDA7C95(context, (CommandDataObject)parameters[0], (byte[])parameters[1]);
        }
	
        private void Sequence_WriteDataChunk(SequenceContext context, CommandDataObject sender, byte[] data)
        {
            SequenceFunction func = new SequenceFunction(this.Sequence_WriteDataChunk_Proxy_0FDA7C95);
			
            if (context == null)
                context = new SequenceContext();
	
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = func;
            // The sender and data are passed in the order the proxy casts them back.
            CoRoutine.ExecuteSequence(context, sender, data);
        }

        /// <summary>
        /// Polls FIRMWAREDL_STATUS until one of these happens: the status equals expectedStatus, a
        /// read fails, a status outside allowedStates appears, timeoutSec elapses, or _canceled is
        /// set. Only a match succeeds. Cancellation finishes without touching the sender. Every
        /// other exit writes uint.MaxValue to FIRMWAREDL_CMD and then fails the sender. A null
        /// allowedStates accepts any status.
        /// </summary>
        private void Sequence_WaitForStatus_Impl_6DF7E8EA(SequenceContext context, CommandDataObject sender, RalveZoConst.FirmwareUpdateStatus expectedStatus, System.Collections.Generic.IEnumerable<RalveZoConst.FirmwareUpdateStatus> allowedStates, int timeoutSec = 10)
        {
            // Precondition
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            // Set execution state to 'running'
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Restore local variables
            System.DateTime pollStart = default(System.DateTime);

            System.TimeSpan pollTimeout = default(System.TimeSpan);

            bool invalidStatus = default(bool);

            System.Collections.Generic.List<byte> allowedStateValues = default(System.Collections.Generic.List<byte>);

            RalveZoConst.FirmwareUpdateStatus status = default(RalveZoConst.FirmwareUpdateStatus);

            System.Collections.Generic.IEnumerator<RalveZoConst.FirmwareUpdateStatus> enumerator = default(System.Collections.Generic.IEnumerator<RalveZoConst.FirmwareUpdateStatus>);

            byte unexpectedStatusValue = default(byte);

            if (context.ExecutionPosition != 0)
            {
                // Pops run in reverse of the push order below, since pollStart is pushed first and
                // so popped last; both lists must change together.
                unexpectedStatusValue = (byte)context.PopObject();
                enumerator = (System.Collections.Generic.IEnumerator<RalveZoConst.FirmwareUpdateStatus>)context.PopObject();
                status = (RalveZoConst.FirmwareUpdateStatus)context.PopObject();
                allowedStateValues = (System.Collections.Generic.List<byte>)context.PopObject();
                invalidStatus = (bool)context.PopObject();
                pollTimeout = (System.TimeSpan)context.PopObject();
                pollStart = (System.DateTime)context.PopObject();
            }

            int position = context.ExecutionPosition;
            if (position > 2)
                throw new ExecutionFinishedException();

            if (position == 0)
            {
                // Statemachine initialization
                if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                Log.Debug(this, "Wait for device update status '" + expectedStatus + "'");

                // Timing starts once at position 0 and survives suspensions through the stack, so
                // timeoutSec bounds the whole wait, not each read. With timeoutSec 10, a poll
                // evaluated 11 s after start ends the loop even if the status is allowed.
                pollStart = System.DateTime.Now;
                pollTimeout = System.TimeSpan.FromSeconds(timeoutSec);
                invalidStatus = false;
                allowedStateValues = null;
                // The allowed statuses are converted to bytes once, so each poll can compare them
                // directly with the byte value of FIRMWAREDL_STATUS.
                if (allowedStates != null)
                {
                    allowedStateValues = new System.Collections.Generic.List<byte>();
                    enumerator = allowedStates.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            status = enumerator.Current;
                            allowedStateValues.Add((byte)status);
                        }
                    }
                    finally
                    {
                        enumerator.Dispose();
                    }
                }
            }

            if (position < 2)
            {
                // At position 1 the read has already completed, so the first pass skips issuing it
                // and goes straight to evaluation; later passes always read.
                bool readStatus = position == 0;
                bool keepPolling = true;
                while (keepPolling)
                {
                    if (readStatus)
                    {
                        _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), FIRMWAREDL_STATUS);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(pollStart);
                            context.PushObject(pollTimeout);
                            context.PushObject(invalidStatus);
                            context.PushObject(allowedStateValues);
                            context.PushObject(status);
                            context.PushObject(enumerator);
                            context.PushObject(unexpectedStatusValue);
                            context.SequenceParameters[0] = sender;
                            context.SequenceParameters[1] = expectedStatus;
                            context.SequenceParameters[2] = allowedStates;
                            context.SequenceParameters[3] = timeoutSec;
                            return;
                        }

                        context.BreakAfterYield = true;
                    }

                    readStatus = true;
                    // Polling stops unless the last branch below re-arms it. It continues only
                    // when the read worked, the status is not the expected one but is allowed,
                    // time remains, and no cancel was requested.
                    keepPolling = false;

                    // Evaluate polled status
                    if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                    if (!context.ExecutionResult.IsSuccessful())
                        Log.Debug(this, "Failed to poll device update status!");
                    else if (FIRMWAREDL_STATUS.Value == (byte)expectedStatus)
                    {
                        context.SetSequenceResult(CoDIAException.Success);
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                    else if (allowedStateValues != null && !allowedStateValues.Contains(FIRMWAREDL_STATUS.Value))
                    {
                        unexpectedStatusValue = FIRMWAREDL_STATUS.Value;
                        Log.Debug(this, "Current device update status has unexpected value! " + unexpectedStatusValue);
                        // invalidStatus records that ProcessStatus already wrote a specific
                        // message, so the generic poll message at the end does not overwrite it.
                        if (ProcessStatus(FIRMWAREDL_STATUS.Value))
                            invalidStatus = true;
                    }
                    else if (System.DateTime.Now - pollStart > pollTimeout)
                    {
                        Log.Debug(this, "Timeout during polling of device update status!");
                    }
                    else if (_canceled == false)
                    {
                        keepPolling = true;
                    }
                }

                // Cancellation ends the sequence with no error result and does not finish the
                // sender.
                if (_canceled == true)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                // Written on every non-cancel failure before the error is reported. Its write
                // result is not examined, and resuming at position 2 goes straight to the failure
                // report.
                FIRMWAREDL_CMD.Value = uint.MaxValue;
                _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_CMD);
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    context.PushObject(pollStart);
                    context.PushObject(pollTimeout);
                    context.PushObject(invalidStatus);
                    context.PushObject(allowedStateValues);
                    context.PushObject(status);
                    context.PushObject(enumerator);
                    context.PushObject(unexpectedStatusValue);
                    context.SequenceParameters[0] = sender;
                    context.SequenceParameters[1] = expectedStatus;
                    context.SequenceParameters[2] = allowedStates;
                    context.SequenceParameters[3] = timeoutSec;
                    return;
                }

                context.BreakAfterYield = true;
            }

            // Report failure
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            if (!invalidStatus)
                ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.PollStatus", "820206f9-bd9d-47e7-8a4b-6ab4859b0313", "Failed to poll firmware update state!");

            sender.ExecutionFinishedWithError();
            context.SetSequenceResult(new CoDIAException());

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_WaitForStatus_Proxy_6DF7E8EA(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_WaitForStatus_Impl_6DF7E8EA(context, (CommandDataObject)parameters[0], (RalveZoConst.FirmwareUpdateStatus)parameters[1], (System.Collections.Generic.IEnumerable<RalveZoConst.FirmwareUpdateStatus>)parameters[2], (int)parameters[3]);
        }
	
        private void Sequence_WaitForStatus(SequenceContext context, CommandDataObject sender, RalveZoConst.FirmwareUpdateStatus expectedStatus, System.Collections.Generic.IEnumerable<RalveZoConst.FirmwareUpdateStatus> allowedStates, [Optional]int timeoutSec)
        {
            SequenceFunction func = new SequenceFunction(this.Sequence_WaitForStatus_Proxy_6DF7E8EA);
			
            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = func;
            // The four parameters are packed in the order the proxy casts them back.
            CoRoutine.ExecuteSequence(context, sender, expectedStatus, allowedStates, timeoutSec);
        }

        #endregion // Event Handlers

        #region Private Methods

        /// <summary>
        /// Maps the four known device error statuses to a specific ResultMessage and returns true.
        /// Any other value leaves ResultMessage unchanged and returns false, which callers take as
        /// "not explained".
        /// </summary>
        private bool ProcessStatus(byte status)
        {
            switch (status)
            {
                case (byte)RalveZoConst.FirmwareUpdateStatus.CRC_ERROR:
                    ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.CrcError", "cb4922fc-a143-4f08-9b1d-9d99ac19320e", "CRC error encountered by device!");
                    return true;
                case (byte)RalveZoConst.FirmwareUpdateStatus.FILE_TYPE_ERROR:
                    ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.FileError", "e1e7eb34-149c-4185-be4d-b31ebfb0b143", "Device rejected firmware file because it is invalid!");
                    return true;
                case (byte)RalveZoConst.FirmwareUpdateStatus.NVRAM_ERROR:
                    ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.NvramError", "19eb6942-2b5a-4cc1-ae8e-c92adc962bcd", "NVRAM error in device!");
                    return true;
                case (byte)RalveZoConst.FirmwareUpdateStatus.STATE_CONFLICT:
                    ResultMessage.Value = new LocalizedStringValue("RalveZo.DeviceModel.Strings", "FirmwareDownload.Error.StateConflict", "f6fb2c70-c2f2-4019-b516-d65bb2c1d216", "State conflict in device!");
                    return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Progress container for this class; it adds nothing to ProgessStatusCommandContainer.
        /// </summary>
        public class Progress_Templ : ProgessStatusCommandContainer
        {
        }
    }
}
