/*
 * Drives a firmware update of a device through explicit data-object communication. The Start
 * command loads the file named by Filename into memory and checks the device's hardware and
 * software write locks. It then announces the length through FIRMWAREDL_CMD, streams the data in
 * 124-byte chunks through FIRMWAREDL_DATA, and polls FIRMWAREDL_STATUS for each expected device
 * state. Each step is a resumable sequence run by CoRoutine: every _Impl method jumps to the label
 * matching context.ExecutionPosition, restores its locals from the context stack, and saves them
 * again before returning while a child request is pending. The shared _canceled flag, set by the
 * Cancel command or Shutdown, is checked between steps, and results reach the user through
 * ResultMessage, Progress and the finishing call on the command that started the sequence.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using Caltevia.DeviceModel.Structure;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Caltevia.DeviceModel.DataObjects {

/// <summary>
/// Handles the Start, Cancel and CheckCyclicCommunication commands; FIRMWAREDL_CMD, FIRMWAREDL_DATA
/// and FIRMWAREDL_STATUS are not declared in this class and are inherited.
/// </summary>
public class FirmwareUpdateSessionContainer : FirmwareUpdateContainer {

    /// <summary>
    /// Attaches a constant localized default text to the Status member of the progress container
    /// used during the download.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.ApplyTo("Status", typeof(PrireLin.Frameworks.DataObjects.ConstantLocalizedStringDefaultAttribute), "Caltevia.DeviceModel.Strings", "FirmwareDownload.UpdateInProgress.Text", "25cda243-aeaf-4139-81d7-b0c3c57ca717", "Downloading firmware data to device...", ".")]
    public class Progress_Templ : ProgessStatusCommandContainer{}

    /// <summary>
    /// Shared by the Cancel handler and the cancel path of the download, so both report the same
    /// localized text.
    /// </summary>
    private static readonly BrinoLin.BasicDataTypes.LocalizedStringValue CanceledMessage = new BrinoLin.BasicDataTypes.LocalizedStringValue("Caltevia.DeviceModel.Strings", "FirmwareDownload.Error.Canceled", "205e9a08-c6df-4955-815a-078efa87911d", "Firmware update canceled by user.", ".");

    /// <summary>
    /// Pulls the four collaborators out of initData by key; the as casts turn a missing or wrongly
    /// typed entry into null, and all four are then handed to DbC.RequireMemberNotNull. Every
    /// sequence below relies on these fields.
    /// </summary>
    public override void Initialize(System.Collections.IDictionary initData) {
        base.Initialize(initData);
        _explicitCommServer = initData[@"ExplicitDataObjectCommunicationServer"] as PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer;
        _sequenceDomain = initData[@"SequenceDomain"] as string;
        _mainPort = initData[@"MainPort"] as PrireLin.Frameworks.BaseModules.IDeviceModelStaticMainPort;
        _datasetSessionManager = initData[@"SessionManager"] as PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDatasetSessionManager;
        DbC.RequireMemberNotNull(this, _explicitCommServer, _sequenceDomain, _mainPort, _datasetSessionManager);
    }

    /// <summary>
    /// Path of the firmware file read by the download sequence; besides the readable-file
    /// constraint, the file must hold at least 124 bytes or the download stops with an open-file
    /// error.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.ConstantLabel("Caltevia.DeviceModel.Strings", "FirmwareDownload.Filename.Label", "21c0a9fc-68e6-48ef-916b-f860f1ad5207", "Filename", ".")]
    [PrireLin.Frameworks.DataObjects.DAWritable]
    [PrireLin.Frameworks.DataObjects.RulesAndDependencies.Constraint(typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.FileExistsAndReadableConstraint))]
    public StringDataObject Filename = default(PrireLin.Frameworks.DataObjects.StringDataObject);

    /// <summary>
    /// Executing this command reads the device's TEMP_WRITE_LOCK object and finishes with error,
    /// canceled (bit 0 set) or success.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.DAWritable]
    [PrireLin.Frameworks.DataObjects.NoConstraints]
    public CommandDataObject CheckCyclicCommunication = default(PrireLin.Frameworks.DataObjects.CommandDataObject);

    /// <summary>
    /// Executing this command runs the whole download sequence; this command object receives the
    /// final success, error or canceled result.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.NoConstraints]
    [PrireLin.Frameworks.DataObjects.DAWritable]
    public CommandDataObject Start = default(PrireLin.Frameworks.DataObjects.CommandDataObject);

    /// <summary>
    /// Executing this command only raises the _canceled flag; a running download notices it at its
    /// next check point.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.NoConstraints]
    [PrireLin.Frameworks.DataObjects.DAWritable]
    public CommandDataObject Cancel = default(PrireLin.Frameworks.DataObjects.CommandDataObject);

    /// <summary>
    /// Progress.Progress counts downloaded bytes: Max is the file length and Value advances after
    /// each chunk.
    /// </summary>
    public Progress_Templ Progress = default(FirmwareUpdateSessionContainer.Progress_Templ);

    /// <summary>
    /// Last user-facing outcome; cleared at download start and overwritten by each error path, by
    /// ProcessStatus or by cancellation.
    /// </summary>
    [PrireLin.Frameworks.DataObjects.NoConstraints]
    public LocalizedStringDataObject ResultMessage = default(PrireLin.Frameworks.DataObjects.LocalizedStringDataObject);

    private IExplicitDataObjectCommunicationServer _explicitCommServer;
    private IDatasetSessionManager _datasetSessionManager;
    private IDeviceModelStaticMainPort _mainPort;
    private string _sequenceDomain;
    /// <summary>
    /// Cooperative cancel flag read by the download and wait sequences; the download resets it to
    /// false at start, so a cancel before Start has no effect on the next run.
    /// </summary>
    private bool _canceled;
    
    /// <summary>
    /// Hooks the three command objects to their handlers once the base decoration has run.
    /// </summary>
    public override void Decorate(string name, bool forceInternal, PrireLin.Frameworks.DataObjects.DecorationFinishedHandler initializationFinished, bool isSession) {
        base.Decorate(name, forceInternal, initializationFinished, isSession);
        Start.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(StartDownloadCommand_ExecuteCommandEvent);
        Cancel.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(CancelCommand_ExecuteCommandEvent);
        CheckCyclicCommunication.ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(CheckCyclicCommunication_ExecuteCommandEvent);
    }
    
    /// <summary>
    /// Stops a running download the same way as the Cancel command, but without setting
    /// ResultMessage.
    /// </summary>
    public void Shutdown()
    {
        _canceled = true;
    }

    /// <summary>
    /// Each start uses a fresh SequenceContext in the configured sequence domain, so no saved state
    /// carries over from an earlier run.
    /// </summary>
    private void StartDownloadCommand_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e) {
        Sequence_Download(new SequenceContext(_sequenceDomain), e.Command);
    }

    /// <summary>
    /// The Cancel command itself completes at once; the Start command is finished later as
    /// canceled, when the download reaches a cancel check.
    /// </summary>
    private void CancelCommand_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
    {
        _canceled = true;
        ResultMessage.Value = CanceledMessage;
        e.Command.ExecutionFinishedWithSuccess();
    }

    /// <summary>
    /// Runs the TEMP_WRITE_LOCK check as its own sequence in a fresh context.
    /// </summary>
    private void CheckCyclicCommunication_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e) {
        Sequence_CheckCyclicCommunication(new SequenceContext(_sequenceDomain), e.Command);
    }

    /// <summary>
    /// Resumable body of the lock check: entered at position 0 it issues a read of TEMP_WRITE_LOCK,
    /// and at position 1 it evaluates the result. The lock record is its only saved local.
    /// </summary>
    private void Sequence_CheckCyclicCommunication_Impl_2E746E80(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender) {
        PhysicalBlockOffline.TEMP_WRITE_LOCK_VirtRecord TEMP_WRITE_LOCK = default(PhysicalBlockOffline.TEMP_WRITE_LOCK_VirtRecord);

        // A negative position means the context was never started; a position past the last label
        // means the sequence already ran to its end, which is rejected below.
        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

        // Any nonzero position is a resume, so the record saved before the previous return is
        // restored first.
        if (context.ExecutionPosition != 0)
        {
            TEMP_WRITE_LOCK = (PhysicalBlockOffline.TEMP_WRITE_LOCK_VirtRecord)context.PopObject();
        }

        if (context.ExecutionPosition == 1)
        {
            goto Position1;
        }

        if (context.ExecutionPosition > 1)
            throw new ExecutionFinishedException();

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // The record belongs to the physical block of the current session container, which must be
        // a FirmwareSession for this cast to hold.
        TEMP_WRITE_LOCK = ((FirmwareSession)_datasetSessionManager.SessionManager.Session.Container).PhysicalBlock.TEMP_WRITE_LOCK;
        
        _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), TEMP_WRITE_LOCK);

        context.Yield();
        // When WaitForResponse(1) returns false, execution continues at Position1 within this call
        // with BreakAfterYield set; otherwise the local is saved and the method returns, to be
        // re-entered with position 1.
        if (!context.WaitForResponse(1))
        {
            context.BreakAfterYield = true;
            goto Position1;
        }

        // Only the lock record needs saving; sender is stored back into the first sequence
        // parameter for the proxy.
        context.PushObject(TEMP_WRITE_LOCK);
        context.SequenceParameters[0] = sender;
        return;

        Position1:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // A failed read reports an error; otherwise bit 0 of the lock record decides between
        // canceled (set) and success (clear).
        if (!context.ExecutionResult.IsSuccessful())
        {
            Log.Debug(this, "Failed to read Temp Write Lock object from device!");
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.ReadTmpWriteLockObject",
                    "d452a23e-733c-4de9-972f-8559970332aa",
                    "Failed to read TmpWriteLock object from device!",
                    ".");
            sender.ExecutionFinishedWithError();
        }
        else if (TEMP_WRITE_LOCK.BitfieldBits[0].Value)
            sender.ExecutionCanceled();
        else
            sender.ExecutionFinishedWithSuccess();

        // Marks the context Finished on every completion path of this check.
        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    #region generated from Infrastructure.AsynchronousExecution_Proxy.jetTemplate

    /// <summary>
    /// Entry point CoRoutine calls on each run or resume. It unpacks SequenceParameters in the
    /// order they were passed to ExecuteSequence and stored back before returning, so those places
    /// must stay in step.
    /// </summary>
    [SequenceImplementationFound()]
    private void Sequence_CheckCyclicCommunication_Proxy_2E746E80(SequenceContext context){
        Object[] parameters = context.SequenceParameters;

        Sequence_CheckCyclicCommunication_Impl_2E746E80(context, (PrireLin.Frameworks.DataObjects.CommandDataObject )parameters[0]);
    }

    /// <summary>
    /// Starts the check: a null context is replaced by a new one, a disposed one is refused with
    /// ObjectDisposedException, and the proxy is registered as the function
    /// CoRoutine.ExecuteSequence runs with sender as first parameter.
    /// </summary>
    private void Sequence_CheckCyclicCommunication(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender) {
        SequenceFunction impl = new SequenceFunction(Sequence_CheckCyclicCommunication_Proxy_2E746E80);

        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = impl;

        CoRoutine.ExecuteSequence(context ,(Object) sender);
    }

    #endregion

    /// <summary>
    /// Resumable download sequence with nine resume points, one after each pending request or child
    /// sequence; its locals live on the context stack between runs. Requests made directly here set
    /// ResultMessage and finish sender with error when they fail. Failures inside
    /// Sequence_WriteDataChunk and Sequence_WaitForStatus have already finished sender, so this
    /// method only jumps to cleanup. Every path after the connection is protected ends at
    /// POST_FIMRWARE_DOWNLOAD, which handles cancellation and releases the connection.
    /// </summary>
    private void Sequence_Download_Impl_24FBCE7A(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender) {
        byte[] data = default(byte[]);

        FileStream fs = default(System.IO.FileStream);

        Int32 bytesToRead = default(Int32);

        Int32 totalBytesRead = default(Int32);

        Int32 bytesRead = default(Int32);

        Exception ex = default(System.Exception);

        NonExtendableEnumerationDataObject hwWriteProtection = default(PrireLin.Frameworks.DataObjects.NonExtendableEnumerationDataObject);

        BooleanDataObject swWriteLocking = default(PrireLin.Frameworks.DataObjects.BooleanDataObject);

        byte[] packet = default(byte[]);

        Int32 offset = default(Int32);

        Int32 count = default(Int32);

        Object[] br = default(Object[]);

        IDataObjectBase[] dos = default(IDataObjectBase[]);

        CalteviaConst.FirmwareUpdateStatus[] states = default(CalteviaConst.FirmwareUpdateStatus[]);

        CalteviaConst.FirmwareUpdateStatus[] statesWait = default(CalteviaConst.FirmwareUpdateStatus[]);

        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

        // The locals are popped in exact reverse of the push order at SAVE_STATE; adding or
        // removing a local needs matching changes in both places.
        if (context.ExecutionPosition != 0)
        {
            statesWait = (CalteviaConst.FirmwareUpdateStatus[])context.PopObject();
            states = (CalteviaConst.FirmwareUpdateStatus[])context.PopObject();
            dos = (IDataObjectBase[])context.PopObject();
            br = (Object[])context.PopObject();
            count = (Int32)context.PopObject();
            offset = (Int32)context.PopObject();
            packet = (byte[])context.PopObject();
            swWriteLocking = (BooleanDataObject)context.PopObject();
            hwWriteProtection = (NonExtendableEnumerationDataObject)context.PopObject();
            ex = (Exception)context.PopObject();
            bytesRead = (Int32)context.PopObject();
            totalBytesRead = (Int32)context.PopObject();
            bytesToRead = (Int32)context.PopObject();
            fs = (FileStream)context.PopObject();
            data = (byte[])context.PopObject();
        }

        // Resume dispatch: each position from 1 to 9 jumps to the label placed right after the
        // request that yielded with that number.
        if (context.ExecutionPosition == 1)
        {
            goto Position1;
        }

        if (context.ExecutionPosition == 2)
        {
            goto Position2;
        }

        if (context.ExecutionPosition == 3)
        {
            goto Position3;
        }

        if (context.ExecutionPosition == 4)
        {
            goto Position4;
        }

        if (context.ExecutionPosition == 5)
        {
            goto Position5;
        }

        if (context.ExecutionPosition == 6)
        {
            goto Position6;
        }

        if (context.ExecutionPosition == 7)
        {
            goto Position7;
        }

        if (context.ExecutionPosition == 8)
        {
            goto Position8;
        }

        if (context.ExecutionPosition == 9)
        {
            goto Position9;
        }

        if (context.ExecutionPosition > 9)
            throw new ExecutionFinishedException();

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // Fresh run: clear any earlier cancel, message and progress before touching the file.
        _canceled = false;
        ResultMessage.Value = LocalizedStringValue.Empty;
        Progress.Progress.Value = 0;

        data = null;
        try
        {
            // The whole file is read into data, and the stream is disposed before any device
            // communication starts.
            using (fs = File.OpenRead(Filename.Value))
            {
                // At least 124 bytes are needed because the first packet sent is a full 124-byte
                // header; a shorter file becomes the open-file error below.
                if (fs.Length < 124)
                {
                    throw new Exception("File is too small!");
                }

                bytesToRead = (Int32)fs.Length;
                totalBytesRead = 0;
                bytesRead = 0;

                // allocate buffer
                data = new byte[fs.Length];
                // handle short reads correctly
                while (bytesToRead > 0)
                {
                    // Read may return fewer bytes than asked, so the loop keeps advancing
                    // totalBytesRead and shrinking bytesToRead; for a 1000-byte file read as 600
                    // then 400, the pair goes 600/400 and then 1000/0. A zero return ends the loop
                    // early.
                    bytesRead = fs.Read(data, totalBytesRead, bytesToRead);
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    totalBytesRead += bytesRead;
                    bytesToRead -= bytesRead;
                }
            }
        }
        catch (Exception _ex)
        {
            // Any open, size or read exception lands here with its message inserted into the text.
            // The jump to FINISH_DOWNLOAD skips connection release because the connection has not
            // been protected yet.
            ex = _ex;
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.OpenFileFailed",
                    "92be5c3b-b930-4fea-b4d2-6bcee79662ec",
                    "Failed to open firmware file ('{0}')!",
                    ".", ex.Message);
            sender.ExecutionFinishedWithError();
            goto FINISH_DOWNLOAD;
        }

        // Progress is measured in bytes of the file.
        Progress.Progress.Max = (UInt32)data.Length;

        // From here on the connection stays protected until UNPROTECT_CONNECTION, which every
        // later exit path passes through.
        _mainPort.ProtectCommunicationConnection();

        Log.Debug(this, "Check device hardware/software write protection");

        hwWriteProtection = ((FirmwareSession)_datasetSessionManager.SessionManager.Session.Container).PhysicalBlock.HW_WRITE_PROTECTION;
        swWriteLocking = ((FirmwareSession)_datasetSessionManager.SessionManager.Session.Container).PhysicalBlock.WRITE_LOCKING;

        // Both lock objects are read in one request, so a single result covers them.
        _explicitCommServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, new IDataObjectBase[] { hwWriteProtection, swWriteLocking });
        context.Yield();
        // Same resume pattern as in every step here: false continues directly at the label, true
        // saves all locals at SAVE_STATE and returns.
        if (!context.WaitForResponse(1))
        {
            context.BreakAfterYield = true;
            goto Position1;
        }
        goto SAVE_STATE;

        Position1:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // A failed read of the lock objects reports its own error and still goes through cleanup.
        if (!context.ExecutionResult.IsSuccessful())
        {
            Log.Debug(this, "Failed to read Write Lock objects from device!");
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.ReadWriteLockObjects",
                    "8e718de7-3e64-481b-87b0-41e99244eef3",
                    "Failed to read Write Lock objects from device!",
                    ".");
            sender.ExecutionFinishedWithError();
            goto POST_FIMRWARE_DOWNLOAD;
        }

        // A cancel check follows each completed step; jumping to POST_FIMRWARE_DOWNLOAD sends the
        // abort command and reports the Start command as canceled.
        if (_canceled)
            goto POST_FIMRWARE_DOWNLOAD;

        // Any nonzero hardware protection value blocks the update.
        if (hwWriteProtection.Value != 0)
        {
            Log.Debug(this, "Hardware write lock enabled at device! Aborting update.");
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.HwWriteLockActive",
                    "bfd58a72-3359-4825-b329-20297aca40ab",
                    "Firmware update is not possible because of enabled hardware write lock. Please disable hardware write lock at device and try again.",
                    ".");
            sender.ExecutionFinishedWithError();
            goto POST_FIMRWARE_DOWNLOAD;
        }

        // The software lock is a boolean; true blocks the update with its own message.
        if (swWriteLocking.Value)
        {
            Log.Debug(this, "Software write lock enabled! Aborting update.");
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.SwWriteLockActive",
                    "3b9b4804-2399-4ad6-964e-350556b631ac",
                    "Firmware update is not possible because of enabled software write lock. Please disable software write lock in Online Parameterization and try again.",
                    ".");
            sender.ExecutionFinishedWithError();
            goto POST_FIMRWARE_DOWNLOAD;
        }

        // write length of download data to FIRMWAREDL.CMD
        Log.Debug(this, "Write download length");
        // A nonzero length in FIRMWAREDL_CMD starts the update; later, 0 finalizes it and
        // 0xFFFFFFFF aborts it.
        FIRMWAREDL_CMD.Value = (UInt32)data.LongLength;
        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_CMD);
        context.Yield();
        if (!context.WaitForResponse(2))
        {
            context.BreakAfterYield = true;
            goto Position2;
        }
        goto SAVE_STATE;

        Position2:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        if (!context.ExecutionResult.IsSuccessful())
        {
            Log.Debug(this, "Write start command (update file size) failed!");
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.StartUpdate",
                    "69df521f-c88c-4859-9bf6-2acbad7af927",
                    "Device did not accept firmware update start command!",
                    ".");
            sender.ExecutionFinishedWithError();
            goto POST_FIMRWARE_DOWNLOAD;
        }

        if (_canceled)
            goto POST_FIMRWARE_DOWNLOAD;

        // wait for download start to be possible at device side
        Log.Debug(this, "Wait until device accepted start command");
        // No allowed states are given, so any status other than DL_STARTED keeps polling until the
        // 10-second limit.
        Sequence_WaitForStatus(context.NewChild(), sender, CalteviaConst.FirmwareUpdateStatus.DL_STARTED, null, 10);
        context.Yield();
        if (!context.WaitForResponse(3))
        {
            context.BreakAfterYield = true;
            goto Position3;
        }
        goto SAVE_STATE;

        Position3:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // A failed wait has already set the message and finished sender, so only the jump to
        // cleanup is left here.
        if (!context.ExecutionResult.IsSuccessful() || _canceled)
        {
            goto POST_FIMRWARE_DOWNLOAD;
        }

        Log.Debug(this, "send first data packet");

        // The first 124 bytes go out alone as the header; the same packet buffer is reused for
        // every later chunk.
        packet = new byte[124];
        offset = 0;
        System.Array.Copy(data, offset, packet, 0, 124);
        Sequence_WriteDataChunk(context.NewChild(), sender, packet);
        context.Yield();
        if (!context.WaitForResponse(4))
        {
            context.BreakAfterYield = true;
            goto Position4;
        }
        goto SAVE_STATE;

        Position4:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        if (!context.ExecutionResult.IsSuccessful() || _canceled)
        {
            goto POST_FIMRWARE_DOWNLOAD;
        }

        // offset now points past the header, and progress shows those 124 bytes as sent.
        offset += 124;
        Progress.Progress.Value = (UInt32)offset;

        // While the device checks the header, DL_STARTED and DL_CHECKING are tolerated; any other
        // status except DL_ACTIVE ends the wait as a failure.
        Log.Debug(this, "Wait until device accepted first firmware update packet (it checks the header now)");
        // wait for header to be processed at the device
        Sequence_WaitForStatus(context.NewChild(), sender, CalteviaConst.FirmwareUpdateStatus.DL_ACTIVE, new CalteviaConst.FirmwareUpdateStatus[]{
            CalteviaConst.FirmwareUpdateStatus.DL_STARTED, 
            CalteviaConst.FirmwareUpdateStatus.DL_CHECKING }, 10);
        context.Yield();
        if (!context.WaitForResponse(5))
        {
            context.BreakAfterYield = true;
            goto Position5;
        }
        goto SAVE_STATE;

        Position5:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // A header rejected by the device or a timeout was already reported by the wait sequence.
        if (!context.ExecutionResult.IsSuccessful() || _canceled)
        {
            goto POST_FIMRWARE_DOWNLOAD;
        }

        Log.Debug(this, "Download data");
        // The loop is entered at its condition, so a file of exactly 124 bytes sends no further
        // chunks and goes straight to finalizing.
        goto DOWNLOAD_LOOP_CONDITION;

        // count is the smaller of 124 and the bytes left. Example: a 300-byte file enters with
        // offset 124, sends 124 bytes (offset 248), then 52 bytes (offset 300), and the condition
        // then fails.
        DOWNLOAD_LOOP_BODY:
        count = (data.Length - offset >= 124 ? 124 : data.Length - offset);
        System.Array.Copy(data, offset, packet, 0, count);
        Sequence_WriteDataChunk(context.NewChild(), sender, packet);
        context.Yield();
        if (!context.WaitForResponse(6))
        {
            context.BreakAfterYield = true;
            goto Position6;
        }
        goto SAVE_STATE;

        Position6:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // offset advances even if the chunk failed; the loop condition then stops on the failed
        // result.
        offset += count;
        Progress.Progress.Value = (UInt32)offset;

        // Keep sending while data remains, no cancel is pending and the last step succeeded; on
        // the first pass the last step is the header wait.
        DOWNLOAD_LOOP_CONDITION:
        if (offset < data.Length && !_canceled && context.ExecutionResult.IsSuccessful())
            goto DOWNLOAD_LOOP_BODY;

        // The loop can end by failure or cancel as well as by reaching the end, so those two cases
        // are sent to cleanup before finalizing.
        if (!context.ExecutionResult.IsSuccessful() || _canceled)
        {
            goto POST_FIMRWARE_DOWNLOAD;
        }

        // do finalization (write zero)
        Log.Debug(this, "Write finalize command");
        // Writing 0 tells the device that all data has been sent.
        FIRMWAREDL_CMD.Value = 0;
        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_CMD);
        context.Yield();
        if (!context.WaitForResponse(7))
        {
            context.BreakAfterYield = true;
            goto Position7;
        }
        goto SAVE_STATE;

        Position7:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        if (!context.ExecutionResult.IsSuccessful())
        {
            Log.Debug(this, "Write finalize command failed!");
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.FinalizeUpdate",
                    "af244fdd-f8ec-4de2-87e9-3dba3c30d788",
                    "Device did not accept firmware update finalize command!",
                    ".");
            sender.ExecutionFinishedWithError();
            goto POST_FIMRWARE_DOWNLOAD;
        }

        if (_canceled)
            goto POST_FIMRWARE_DOWNLOAD;

        // wait for download finished at device side
        Log.Debug(this, "Wait until update is finished");
        // While finishing, only DL_ACTIVE is tolerated before DL_SUCCESSFUL.
        Sequence_WaitForStatus(context.NewChild(), sender, CalteviaConst.FirmwareUpdateStatus.DL_SUCCESSFUL, new CalteviaConst.FirmwareUpdateStatus[] { CalteviaConst.FirmwareUpdateStatus.DL_ACTIVE }, 10);
        context.Yield();
        if (!context.WaitForResponse(8))
        {
            context.BreakAfterYield = true;
            goto Position8;
        }
        goto SAVE_STATE;

        Position8:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // Only this path reports success; a failed wait has already reported its error, and a
        // cancel is reported in the block below.
        if (context.ExecutionResult.IsSuccessful() && !_canceled)
            sender.ExecutionFinishedWithSuccess();

        // Common cleanup for every exit after the connection was protected.
        POST_FIMRWARE_DOWNLOAD:

        // in case of cancelling try to tell device, that there is no update necessary...
        if (!_canceled)
            goto UNPROTECT_CONNECTION;

        Log.Debug(this, "Download canceled");

        // 0xFFFFFFFF asks the device to abort the update; the outcome of this write is not
        // checked, and the sequence reports a cancel either way.
        FIRMWAREDL_CMD.Value = 0xFFFFFFFF;
        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_CMD);
        context.Yield();
        if (!context.WaitForResponse(9))
        {
            context.BreakAfterYield = true;
            goto Position9;
        }
        goto SAVE_STATE;

        Position9:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // The cancel message replaces any error text that was set before the cancel was seen.
        ResultMessage.Value = CanceledMessage;

        sender.ExecutionCanceled();

        // Releases the protection taken before the first device request.
        UNPROTECT_CONNECTION:
        _mainPort.UnprotectCommunicationConnection();

        // Reached directly only when the file could not be read.
        FINISH_DOWNLOAD:
        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        return;

        // Saves every local in a fixed order before returning while a request is pending; the
        // order must match the pops at the start of the method, and sender goes back into the
        // first sequence parameter for the proxy.
        SAVE_STATE:
        context.PushObject(data);
        context.PushObject(fs);
        context.PushObject(bytesToRead);
        context.PushObject(totalBytesRead);
        context.PushObject(bytesRead);
        context.PushObject(ex);
        context.PushObject(hwWriteProtection);
        context.PushObject(swWriteLocking);
        context.PushObject(packet);
        context.PushObject(offset);
        context.PushObject(count);
        context.PushObject(br);
        context.PushObject(dos);
        context.PushObject(states);
        context.PushObject(statesWait);
        context.SequenceParameters[0] = sender;
    }

    #region generated from Infrastructure.AsynchronousExecution_Proxy.jetTemplate

    /// <summary>
    /// Unpacks the download's single sender parameter for each run or resume.
    /// </summary>
    [SequenceImplementationFound()]
    private void Sequence_Download_Proxy_24FBCE7A(SequenceContext context){
        Object[] parameters = context.SequenceParameters;

        Sequence_Download_Impl_24FBCE7A(context, (PrireLin.Frameworks.DataObjects.CommandDataObject )parameters[0]);
    }

    /// <summary>
    /// Starts the download with sender as first parameter; null and disposed contexts are handled
    /// as in the other starters.
    /// </summary>
    private void Sequence_Download(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender) {
        SequenceFunction impl = new SequenceFunction(Sequence_Download_Proxy_24FBCE7A);

        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = impl;

        CoRoutine.ExecuteSequence(context ,(Object) sender);
    }

    #endregion

    /// <summary>
    /// Sends one packet and, on failure, reads the device status so that a known error code can
    /// give a more precise message. It finishes sender with error itself and sets a failed sequence
    /// result, which the download sees through ExecutionResult. It keeps no locals, so resuming
    /// needs only the two parameters stored at SAVE_STATE.
    /// </summary>
    private void Sequence_WriteDataChunk_Impl_47E6C24E(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender, byte[] data) {
        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

        // Position 1 follows the data write, and position 2 follows the status read after a failed
        // write.
        if (context.ExecutionPosition == 1)
        {
            goto Position1;
        }

        if (context.ExecutionPosition == 2)
        {
            goto Position2;
        }

        if (context.ExecutionPosition > 2)
            throw new ExecutionFinishedException();

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // The packet array is placed into FIRMWAREDL_DATA and written with one request.
        FIRMWAREDL_DATA.Value = data;
        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_DATA);
        context.Yield();
        if (!context.WaitForResponse(1))
        {
            context.BreakAfterYield = true;
            goto Position1;
        }
        goto SAVE_STATE;

        Position1:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // On success only the sequence result is set, and no status read is made.
        if (context.ExecutionResult.IsSuccessful())
            goto WRITE_SUCCEEDED;

        Log.Debug(this, "Failed to send data to device!");
        _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), FIRMWAREDL_STATUS);
        context.Yield();
        if (!context.WaitForResponse(2))
        {
            context.BreakAfterYield = true;
            goto Position2;
        }
        goto SAVE_STATE;

        Position2:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // ProcessStatus sets a specific message and returns true for a known error code; if the
        // read failed or the code is unknown, the generic message is used instead.
        if (!context.ExecutionResult.IsSuccessful() || !ProcessStatus(FIRMWAREDL_STATUS.Value))
            ResultMessage.Value =
                new LocalizedStringValue(
                    "Caltevia.DeviceModel.Strings",
                    "FirmwareDownload.Error.DownloadData",
                    "af2bb305-2da1-4a8c-b4e0-3fc883f60a8b",
                    "Failed to send data to device!",
                    ".");
        // Both outcomes of the status read end here as an error for sender and a failed sequence
        // result.
        sender.ExecutionFinishedWithError();
        context.SetSequenceResult(new CoDIAException());
        goto END;

        WRITE_SUCCEEDED:
        context.SetSequenceResult(CoDIAException.Success);

        END:
        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        return;

        // With no locals to keep, only the parameters are stored back for the proxy to unpack on
        // resume.
        SAVE_STATE:
        context.SequenceParameters[0] = sender;
        context.SequenceParameters[1] = data;
    }

    #region generated from Infrastructure.AsynchronousExecution_Proxy.jetTemplate

    /// <summary>
    /// Unpacks sender and the packet bytes in the order passed to ExecuteSequence.
    /// </summary>
    [SequenceImplementationFound()]
    private void Sequence_WriteDataChunk_Proxy_47E6C24E(SequenceContext context){
        Object[] parameters = context.SequenceParameters;

        Sequence_WriteDataChunk_Impl_47E6C24E(context, (PrireLin.Frameworks.DataObjects.CommandDataObject )parameters[0], (byte[] )parameters[1]);
    }

    /// <summary>
    /// Starts one chunk write with sender and the packet as the two sequence parameters.
    /// </summary>
    private void Sequence_WriteDataChunk(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender, byte[] data) {
        SequenceFunction impl = new SequenceFunction(Sequence_WriteDataChunk_Proxy_47E6C24E);

        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = impl;

        CoRoutine.ExecuteSequence(context ,(Object) sender ,(Object) data);
    }

    #endregion

    /// <summary>
    /// Polls FIRMWAREDL_STATUS until it equals expectedStatus. A null allowedStates lets any other
    /// value keep polling; otherwise a value outside the list stops at once. Polling also stops
    /// after timeoutSec seconds, after a failed read, or when _canceled is set. Any stop other than
    /// a match or a cancel writes 0xFFFFFFFF to FIRMWAREDL_CMD, finishes sender with error and sets
    /// a failed result. The default of 10 never applies through the proxy, which always passes the
    /// stored timeoutSec.
    /// </summary>
    private void Sequence_WaitForStatus_Impl_AFA29DFD(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender, CalteviaConst.FirmwareUpdateStatus expectedStatus, IEnumerable<CalteviaConst.FirmwareUpdateStatus> allowedStates, Int32 timeoutSec = 10) {
        DateTime timeLimit = default(System.DateTime);

        TimeSpan timeout = default(System.TimeSpan);

        Boolean protocolViolation = default(bool);

        List<byte> allowedValues = default(System.Collections.Generic.List<byte>);

        CalteviaConst.FirmwareUpdateStatus state = default(CalteviaConst.FirmwareUpdateStatus);

        IEnumerator<CalteviaConst.FirmwareUpdateStatus> enumerator = default(IEnumerator<CalteviaConst.FirmwareUpdateStatus>);

        byte value = default(byte);

        if (context.ExecutionPosition < 0)
            throw new ExecutionNotStartedException();

        context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

        // The locals are popped in exact reverse of the push order at SAVE_STATE.
        if (context.ExecutionPosition != 0)
        {
            value = (byte)context.PopObject();
            enumerator = (IEnumerator<CalteviaConst.FirmwareUpdateStatus>)context.PopObject();
            state = (CalteviaConst.FirmwareUpdateStatus)context.PopObject();
            allowedValues = (List<byte>)context.PopObject();
            protocolViolation = (Boolean)context.PopObject();
            timeout = (TimeSpan)context.PopObject();
            timeLimit = (DateTime)context.PopObject();
        }

        if (context.ExecutionPosition == 1)
        {
            goto Position1;
        }

        if (context.ExecutionPosition == 2)
        {
            goto Position2;
        }

        if (context.ExecutionPosition > 2)
            throw new ExecutionFinishedException();

        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        Log.Debug(this, "Wait for device update status '" + expectedStatus.ToString() + "'");

        // The time limit is measured from this moment; with timeoutSec 10, a status still allowed
        // after more than 10 seconds ends the wait as a timeout.
        timeLimit = DateTime.Now;
        timeout = TimeSpan.FromSeconds(timeoutSec);
        protocolViolation = false;

        allowedValues = null;

        // The allowed states are turned into byte values once, so each poll can compare them with
        // the raw status byte.
        if (allowedStates != null)
        {
            allowedValues = new List<byte>();
            using (enumerator = allowedStates.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    state = enumerator.Current;
                    allowedValues.Add((byte)state);
                }
            }
        }

        // Polls back to back with no added delay; each round is one read request.
        Loop:

        _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), FIRMWAREDL_STATUS);
        context.Yield();
        if (!context.WaitForResponse(1))
        {
            context.BreakAfterYield = true;
            goto Position1;
        }
        goto SAVE_STATE;

        Position1:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // A failed read is not retried and goes to the abort below.
        if (!context.ExecutionResult.IsSuccessful())
        {
            Log.Debug(this, "Failed to poll device update status!");
        }
        else if (FIRMWAREDL_STATUS.Value == (byte)expectedStatus)
        {
            context.SetSequenceResult(CoDIAException.Success);
            goto END;
        }
        else if (allowedValues != null && !allowedValues.Contains(FIRMWAREDL_STATUS.Value))
        {
            Log.Debug(this, "Current device update status has unexpected value! " + FIRMWAREDL_STATUS.Value.ToString());
            // Setting protocolViolation keeps the message ProcessStatus just set from being
            // replaced by the generic polling message.
            if (ProcessStatus(FIRMWAREDL_STATUS.Value))
                protocolViolation = true;
        }
        else
        {
            // protect against waiting to infinity
            if ((DateTime.Now - timeLimit) > timeout)
                Log.Debug(this, "Timeout during polling of device update status!");
            else if (!_canceled)
                goto Loop;
        }

        // Reached on a read failure, an unexpected status, a timeout or a cancel. When canceled,
        // the abort write and error report are skipped and the sequence result is left unset,
        // because the caller checks _canceled itself.
        if (_canceled)
            goto POST_WAIT_FOR_STATUS;

        // abort communication at device side
        FIRMWAREDL_CMD.Value = 0xFFFFFFFF;
        // This abort request gets its own resume point; its result is not inspected.
        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_CMD);
        context.Yield();
        if (!context.WaitForResponse(2))
        {
            context.BreakAfterYield = true;
            goto Position2;
        }
        goto SAVE_STATE;

        Position2:
        if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
            System.Diagnostics.Debugger.Break();

        // Keeps a specific device error message if one was set; otherwise reports a generic
        // polling failure.
        if (!protocolViolation)
            ResultMessage.Value =
                    new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings",
                        "FirmwareDownload.Error.PollStatus",
                        "f49e29b4-3788-4969-9a0f-1f255a721dba",
                        "Failed to poll firmware update state!",
                        ".");
        sender.ExecutionFinishedWithError();
        context.SetSequenceResult(new CoDIAException());

        POST_WAIT_FOR_STATUS:
            
        END:

        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        return;

        // Saves the locals for the resume and all four parameters, including timeoutSec, which is
        // how the proxy passes it back.
        SAVE_STATE:
        context.PushObject(timeLimit);
        context.PushObject(timeout);
        context.PushObject(protocolViolation);
        context.PushObject(allowedValues);
        context.PushObject(state);
        context.PushObject(enumerator);
        context.PushObject(value);
        context.SequenceParameters[0] = sender;
        context.SequenceParameters[1] = expectedStatus;
        context.SequenceParameters[2] = allowedStates;
        context.SequenceParameters[3] = timeoutSec;
    }

    #region generated from Infrastructure.AsynchronousExecution_Proxy.jetTemplate

    /// <summary>
    /// Unpacks the four wait parameters in the order passed to ExecuteSequence and stored at
    /// SAVE_STATE.
    /// </summary>
    [SequenceImplementationFound()]
    private void Sequence_WaitForStatus_Proxy_AFA29DFD(SequenceContext context){
        Object[] parameters = context.SequenceParameters;

        Sequence_WaitForStatus_Impl_AFA29DFD(context, (PrireLin.Frameworks.DataObjects.CommandDataObject )parameters[0], (CalteviaConst.FirmwareUpdateStatus )parameters[1], (IEnumerable<CalteviaConst.FirmwareUpdateStatus> )parameters[2], (Int32 )parameters[3]);
    }

    /// <summary>
    /// Starts the wait and passes all four arguments as sequence parameters in the order the proxy
    /// reads them.
    /// </summary>
    private void Sequence_WaitForStatus(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender, CalteviaConst.FirmwareUpdateStatus expectedStatus, IEnumerable<CalteviaConst.FirmwareUpdateStatus> allowedStates, [System.Runtime.InteropServices.Optional] Int32 timeoutSec) {
        SequenceFunction impl = new SequenceFunction(Sequence_WaitForStatus_Proxy_AFA29DFD);

        if (context == null)
            context = new SequenceContext();

        if (context.IsDisposed())
            throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

        context.ContextInformation.SequenceFunction = impl;

        CoRoutine.ExecuteSequence(context ,(Object) sender ,(Object) expectedStatus ,(Object) allowedStates ,(Object) timeoutSec);
    }

    #endregion

    /// <summary>
    /// Maps the four device error statuses (CRC_ERROR, FILE_TYPE_ERROR, NVRAM_ERROR,
    /// STATE_CONFLICT) to a message in ResultMessage and returns true; any other value returns
    /// false and leaves ResultMessage untouched.
    /// </summary>
    private Boolean ProcessStatus(byte status)
    {
        if (status == (byte)CalteviaConst.FirmwareUpdateStatus.CRC_ERROR)
        {
            ResultMessage.Value =
                    new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings",
                        "FirmwareDownload.Error.CrcError",
                        "72324e40-5246-4ebf-91f7-fd892d3343a5",
                        "CRC error encountered by device!",
                        ".");
            return true;
        }
        else if (status == (byte)CalteviaConst.FirmwareUpdateStatus.FILE_TYPE_ERROR)
        {
            ResultMessage.Value =
                    new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings",
                        "FirmwareDownload.Error.FileError",
                        "de952426-37d6-4527-b7d7-294091fe7940",
                        "Device rejected firmware file because it is invalid!",
                        ".");
            return true;
        }
        else if (status == (byte)CalteviaConst.FirmwareUpdateStatus.NVRAM_ERROR)
        {
            ResultMessage.Value =
                    new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings",
                        "FirmwareDownload.Error.NvramError",
                        "9e6a45ad-8992-4199-b412-4d7cbcc3d616",
                        "NVRAM error in device!",
                        ".");
            return true;
        }
        else if (status == (byte)CalteviaConst.FirmwareUpdateStatus.STATE_CONFLICT)
        {
            ResultMessage.Value =
                    new LocalizedStringValue(
                        "Caltevia.DeviceModel.Strings",
                        "FirmwareDownload.Error.StateConflict",
                        "1b659c09-bd6e-403e-83bf-26fc09ef699e",
                        "State conflict in device!",
                        ".");
            return true;
        }

        return false;
    }
}

}
