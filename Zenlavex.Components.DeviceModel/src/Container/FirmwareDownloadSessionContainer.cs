/*
 * Runs a firmware download to the device as a resumable sequence, started by the Start command of
 * ProgressContainer. The sequence reads the whole file named by Filename, locks the communication
 * connection, writes the file length to FIRMWAREDL_CMD, and polls FIRMWAREDL_STATUS until it reads
 * DownloadActive. It then writes the data in pieces of up to 128 bytes through FIRMWAREDL_DATA,
 * polling the status again after the first piece. Each device request can suspend the sequence,
 * saving its locals in the context, and a later entry resumes it at a numbered position.
 * Initialize must run before Start is executed, and CancelCommand sets a flag that the loop checks
 * between requests.
 */
using System;
using System.IO;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

using Zenlavex.Components.DeviceModel.DataObjects;


namespace Zenlavex.Components.DeviceModel.Container
{
    public class FirmwareDownloadSessionContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Steps of the download loop. The steps named after a finished action (LengthWritten,
        /// ReadyStatusRead, ChunkWritten, EraseStatusRead, FileErrorShown) are where a resumed
        /// entry picks up. Suspend saves the locals and returns, and Finish ends the sequence.
        /// </summary>
        private enum DownloadStep
        {
            ReadFile,
            LengthWritten,
            RequestReadyStatus,
            ReadyStatusRead,
            NextChunk,
            WriteChunk,
            ChunkWritten,
            RequestEraseStatus,
            EraseStatusRead,
            UpdateProgress,
            ReleaseConnection,
            ShowFileError,
            FileErrorShown,
            Finish,
            Suspend
        }

        /// <summary>
        /// Set by Initialize and used for every device read and write the sequence issues; it stays
        /// null until then.
        /// </summary>
        private IExplicitDataObjectCommunicationServer _explicitCommServer;
        /// <summary>
        /// Set by Initialize. The sequence uses it to lock and unlock the communication connection
        /// around the download and to show the file error message.
        /// </summary>
        private PrireLin.Frameworks.BaseModules.IDeviceModelStaticMainPort _mainPort;
        /// <summary>
        /// Domain of the SequenceContext created on each Start.
        /// </summary>
        private string _sequenceDomain;
        /// <summary>
        /// Shared between the cancel handler and the running sequence. It is set by Shutdown and
        /// read by the loop between requests, and Finish clears it so that a later download is not
        /// stopped at once.
        /// </summary>
        private bool _shutdown;

        /// <summary>
        /// Receives the file length in bytes before any data is written.
        /// </summary>
        [NoConstraints]
        [DeviceParameter]
        internal U32DataObject FIRMWAREDL_CMD;

        /// <summary>
        /// Read after the length write, and again after the first data write, until it reads
        /// DownloadActive. Its label is copied into ProgressContainer.Status after each read, and
        /// the cancel handler checks its value.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "FWDL_STATUS", "db439000-e382-417a-9e09-a3b58f98137c", "Status", "Device Model Parameter")]
        [NoConstraints]
        [DeviceParameter]
        public GenericNonExtendableEnumerationDataObject<EFirmwareDownloadStatus> FIRMWAREDL_STATUS;

        /// <summary>
        /// Set to the piece buffer just before each data write.
        /// </summary>
        [DeviceParameter]
        [NoConstraints]
        internal ByteArrayDataObject FIRMWAREDL_DATA;

        /// <summary>
        /// Path of the firmware file. The read step catches any failure to open or read it and goes
        /// to the file error message instead of locking the connection.
        /// </summary>
        [DAWritable]
        [Constraint(typeof(FileExistsAndReadableConstraint))]
        [ConstantLabel("Sk3DeviceModel.Strings", "FWDL_FILENAME", "7cfb8385-f853-4be2-92ff-08281cf57843", "Filename", "Firmware download")]
        public StringDataObject Filename;

        [DAWritable]
        [NoConstraints]
        public CommandDataObject CancelCommand;

        /// <summary>
        /// Its Start command begins the download, and the Finish step completes that command with
        /// success or error. Its Progress and Status fields show how far the download has got.
        /// </summary>
        public FirmwareDownloadProgressContainer ProgressContainer;

        /// <summary>
        /// Runs the base decoration, then routes ProgressContainer.Start to the download sequence
        /// and CancelCommand to the cancel handler.
        /// </summary>
        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            ProgressContainer.Start.ExecuteCommandEvent += StartDownloadCommand_ExecuteCommandEvent;
            CancelCommand.ExecuteCommandEvent += CancelCommand_ExecuteCommandEvent;
        }

        /// <summary>
        /// Stores the domain, communication server and main port that the download sequence relies
        /// on. Call it before Start is executed, or the sequence works with null fields.
        /// </summary>
        public void Initialize(string sequenceDomain, IExplicitDataObjectCommunicationServer explicitCommServer, PrireLin.Frameworks.BaseModules.IDeviceModelStaticMainPort mainPort)
        {
            _sequenceDomain = sequenceDomain;
            _explicitCommServer = explicitCommServer;
            _mainPort = mainPort;
        }

        /// <summary>
        /// Only sets the flag. A running sequence notices it at its next check, releases the
        /// connection and finishes.
        /// </summary>
        public void Shutdown() { _shutdown = true; }

        /// <summary>
        /// Each Start creates a new context in the stored domain. The Start command stays open
        /// until the Finish step completes it.
        /// </summary>
        void StartDownloadCommand_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            Sequence_Download(new SequenceContext(_sequenceDomain));
        }

        void CancelCommand_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            Shutdown();

            // The cancel command itself completes at once, while the download stops later at its
            // next flag check. When the last read status is ErasingNvram, the command is finished
            // with the "X" argument instead of none.
            if (FIRMWAREDL_STATUS.Value == EFirmwareDownloadStatus.ErasingNvram)
            {
                e.Command.ExecutionFinishedWithSuccess("X");
            }
            else
            {
                e.Command.ExecutionFinishedWithSuccess();
            }
        }

        /// <summary>
        /// Body of the download sequence, entered once per run of the context. Position 0 starts
        /// fresh, and positions 1 to 5 each resume after the WaitForResponse call with the same
        /// number. All locals live in the context between entries.
        /// </summary>
        void Sequence_Download_Impl(SequenceContext context)
        {
            Byte[] fileData = default(Byte[]);
            FileStream fileStream = default(FileStream);
            BinaryReader binaryReader = default(BinaryReader);
            Exception ex = default(Exception);
            bool firstPart = default(bool);
            Byte[] chunkData = default(Byte[]);
            int transmittedSize = default(Int32);
            int chunkSize = default(Int32);
            object[] logParameters = default(object[]);

            // A negative position means the sequence was never started. The default case below
            // rejects any position above 5 as already finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Restores the locals in the reverse of the order in which Suspend pushes them. The
            // two lists must stay mirrored, or values land in the wrong variables and the casts
            // fail.
            if (context.ExecutionPosition != 0)
            {
                logParameters = (object[])context.PopObject();
                chunkSize = (Int32)context.PopObject();
                transmittedSize = (Int32)context.PopObject();
                chunkData = (Byte[])context.PopObject();
                firstPart = (bool)context.PopObject();
                ex = (Exception)context.PopObject();
                binaryReader = (BinaryReader)context.PopObject();
                fileStream = (FileStream)context.PopObject();
                fileData = (Byte[])context.PopObject();
            }

            DownloadStep step;
            // Maps the resume position to the step that handles the reply: 1 is the length write,
            // 2 the ready status read, 3 a data write, 4 the status read after the first piece,
            // and 5 the error message.
            switch (context.ExecutionPosition)
            {
                case 0:
                    step = DownloadStep.ReadFile;
                    break;
                case 1:
                    step = DownloadStep.LengthWritten;
                    break;
                case 2:
                    step = DownloadStep.ReadyStatusRead;
                    break;
                case 3:
                    step = DownloadStep.ChunkWritten;
                    break;
                case 4:
                    step = DownloadStep.EraseStatusRead;
                    break;
                case 5:
                    step = DownloadStep.FileErrorShown;
                    break;
                default:
                    throw new ExecutionFinishedException();
            }

            while (true)
            {
                switch (step)
                {
                    case DownloadStep.ReadFile:
                        // Diagnostic hook that breaks into the debugger when the automatic
                        // breakpoint check asks for it.
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }

                        // Read file data
                        fileData = null;
                        // Reads the whole file in one call. Any exception is logged and leaves
                        // fileData null.
                        try
                        {
                            fileStream = File.OpenRead(Filename.Value);
                            binaryReader = new BinaryReader(fileStream);
                            fileData = binaryReader.ReadBytes((int)fileStream.Length);
                            binaryReader.Close();
                            fileStream.Close();
                        }
                        catch (System.Exception xcp)
                        {
                            ex = xcp;
                            Log.Error(this, "Cannot open firmware file", ex);
                        }

                        // A null fileData goes to the file error step, so the connection is never
                        // locked in that case. Past the lock below, every step leads through
                        // ReleaseConnection before Finish, whether the download succeeds, fails or
                        // is cancelled.
                        if (fileData == null)
                        {
                            step = DownloadStep.ShowFileError;
                            break;
                        }

                        // Lock connection
                        _mainPort.ProtectCommunicationConnection();

                        // Flag first chunk
                        firstPart = true;

                        // Prepare data buffer
                        chunkData = new Byte[128];
                        transmittedSize = 0;

                        // Until the device confirms the first piece, the bar runs as a marquee at
                        // a fixed value of 50.
                        ProgressContainer.Progress.IsMarquee = true;
                        ProgressContainer.Progress.Value = 50u;

                        // Transmit download length command
                        Log.Debug(this, "Write download length");
                        // The length is the full byte count of the file, for example 300 for a
                        // 300-byte file.
                        FIRMWAREDL_CMD.Value = Convert.ToUInt32(fileData.Length);
                        // Each request runs in a child context, after which the sequence yields.
                        // If WaitForResponse returns true, the locals are saved, the method
                        // returns, and it is later re-entered at that position. Otherwise the loop
                        // goes straight on to the follow-up step in this same call.
                        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_CMD);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            step = DownloadStep.Suspend;
                            break;
                        }
                        context.BreakAfterYield = true;
                        step = DownloadStep.LengthWritten;
                        break;

                    case DownloadStep.LengthWritten:
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
                        // A failed length write and a cancel both skip the data entirely and only
                        // unlock the connection.
                        if (!context.ExecutionResult.IsSuccessful() || _shutdown)
                        {
                            Log.Debug(this, "Write download length failed");
                            step = DownloadStep.ReleaseConnection;
                            break;
                        }
                        step = DownloadStep.RequestReadyStatus;
                        break;

                    case DownloadStep.RequestReadyStatus:
                        // Wait until FIRMWAREDL_STATUS is set to DownloadActive
                        Log.Debug(this, "Wait until download ready");
                        _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), FIRMWAREDL_STATUS);
                        context.Yield();
                        if (context.WaitForResponse(2))
                        {
                            step = DownloadStep.Suspend;
                            break;
                        }
                        context.BreakAfterYield = true;
                        step = DownloadStep.ReadyStatusRead;
                        break;

                    case DownloadStep.ReadyStatusRead:
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
                        ProgressContainer.Status.Value = FIRMWAREDL_STATUS.LabelValue;
                        // Polls the status again until it reads DownloadActive. A failed read ends
                        // the polling and releases the connection. A cancel moves on to NextChunk,
                        // where it makes it release the connection.
                        if (!context.ExecutionResult.IsSuccessful())
                            step = DownloadStep.ReleaseConnection;
                        else if (FIRMWAREDL_STATUS.Value != EFirmwareDownloadStatus.DownloadActive && !_shutdown)
                            step = DownloadStep.RequestReadyStatus;
                        else
                            step = DownloadStep.NextChunk;
                        break;

                    // The loop returns here after each confirmed piece and ends once all bytes are
                    // sent or the flag is set. With an empty file the first check already fails,
                    // so no data is written and the connection is simply released.
                    case DownloadStep.NextChunk:
                        // and begin download
                        if (transmittedSize < fileData.Length && !_shutdown)
                            step = DownloadStep.WriteChunk;
                        else
                            step = DownloadStep.ReleaseConnection;
                        break;

                    case DownloadStep.WriteChunk:
                        Log.Debug(this, "Write firmware chunk: " + transmittedSize + "/" + fileData.Length);

                        // Determine chunk size
                        chunkSize = fileData.Length - transmittedSize > 128 ? 128 : fileData.Length - transmittedSize;
                        // A piece is at most 128 bytes and is copied to the start of the buffer.
                        // For a 300-byte file the pieces are 128, 128 and 44 bytes, and
                        // transmittedSize goes 128, 256, 300. It is advanced before the write is
                        // confirmed.
                        Array.Copy(fileData, transmittedSize, chunkData, 0, chunkSize);
                        transmittedSize += chunkSize;

                        // Transmit chunk
                        FIRMWAREDL_DATA.Value = chunkData;
                        // Same suspend-or-continue pattern as the length write, resuming at
                        // position 3.
                        _explicitCommServer.Sequence_WriteDataObjectRequest(context.NewChild(), FIRMWAREDL_DATA);
                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            step = DownloadStep.Suspend;
                            break;
                        }
                        context.BreakAfterYield = true;
                        step = DownloadStep.ChunkWritten;
                        break;

                    case DownloadStep.ChunkWritten:
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Debug(this, "Write chunk failed");
                            step = DownloadStep.ReleaseConnection;
                            break;
                        }

                        // Only the first piece is followed by status polling. Later pieces go
                        // straight to the progress update.
                        if (firstPart)
                            step = DownloadStep.RequestEraseStatus;
                        else
                            step = DownloadStep.UpdateProgress;
                        break;

                    case DownloadStep.RequestEraseStatus:
                        // Wait until the first chunk actions are done
                        Log.Debug(this, "Wait until first chunk actions are done");
                        _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), FIRMWAREDL_STATUS);
                        context.Yield();
                        if (context.WaitForResponse(4))
                        {
                            step = DownloadStep.Suspend;
                            break;
                        }
                        context.BreakAfterYield = true;
                        step = DownloadStep.EraseStatusRead;
                        break;

                    case DownloadStep.EraseStatusRead:
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
                        ProgressContainer.Status.Value = FIRMWAREDL_STATUS.LabelValue;
                        // Same polling as for ready. It ends when the status reads DownloadActive
                        // or the download is cancelled; a failed read releases the connection.
                        // After that the bar switches to determinate progress measured in bytes.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            step = DownloadStep.ReleaseConnection;
                            break;
                        }
                        if (FIRMWAREDL_STATUS.Value != EFirmwareDownloadStatus.DownloadActive && !_shutdown)
                        {
                            step = DownloadStep.RequestEraseStatus;
                            break;
                        }

                        // With a 300-byte file, Max becomes 300 and the update that follows shows
                        // 128, since only the first piece has gone out.
                        ProgressContainer.Progress.IsMarquee = false;
                        ProgressContainer.Progress.Max = Convert.ToUInt32(fileData.Length);
                        // Cleared so that ChunkWritten does not poll the status again for this
                        // download.
                        firstPart = false;
                        step = DownloadStep.UpdateProgress;
                        break;

                    case DownloadStep.UpdateProgress:
                        // Shows the bytes sent so far. It runs after every confirmed piece, so the
                        // last update equals the file length.
                        ProgressContainer.Progress.Value = Convert.ToUInt32(transmittedSize);
                        step = DownloadStep.NextChunk;
                        break;

                    // Reached from every exit after the lock, so the lock and unlock stay paired.
                    case DownloadStep.ReleaseConnection:
                        // Release connection
                        _mainPort.UnprotectCommunicationConnection();
                        step = DownloadStep.Finish;
                        break;

                    case DownloadStep.ShowFileError:
                        // The sequence result is set to an error before the message request.
                        // Position 5 resumes after the message, without locking or unlocking the
                        // connection.
                        context.SetSequenceResult(new BrinoLin.Infrastructure.Exceptions.CoDIAException("Unable to read file"));
                        _mainPort.MessagingServer.ShowErrorMessageRequest(
                            context.RequestIdentifier,
                            new LocalizedStringValue("Sk3DeviceModel.Strings", "FWDL_FILE_ERROR_TITLE", "ad50b7c3-c784-4bc9-8c7d-7f9693d06f22", "Firmware file error", "Something is wrong with the firmware file"),
                            new LocalizedStringValue("Sk3DeviceModel.Strings", "FWDL_FILE_ERROR", "00000000-0003-0000-0006-000000000002", "Unable to read firmware file", "Something is wrong with the firmware file"));
                        context.Yield();
                        if (context.WaitForResponse(5))
                        {
                            step = DownloadStep.Suspend;
                            break;
                        }
                        context.BreakAfterYield = true;
                        step = DownloadStep.FileErrorShown;
                        break;

                    case DownloadStep.FileErrorShown:
                        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) { System.Diagnostics.Debugger.Break(); }
                        // Shutdown download
                        context.SetSequenceResult(new BrinoLin.Infrastructure.Exceptions.CoDIAException("Unable to read firmware file"));
                        step = DownloadStep.Finish;
                        break;

                    // Completes the Start command according to the result, clears the shutdown
                    // flag and marks the context finished. This is the only step that returns with
                    // the sequence done.
                    case DownloadStep.Finish:
                        // Shutdown wizard
                        if (context.ExecutionResult.IsSuccessful())
                            ProgressContainer.Start.ExecutionFinishedWithSuccess();
                        else
                            ProgressContainer.Start.ExecutionFinishedWithError();

                        // Finally reset the shutdown indicator
                        _shutdown = false;
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;

                    // Pushes every local so the next entry can restore it. The order must be the
                    // exact reverse of the pops at the top of the method.
                    case DownloadStep.Suspend:
                        context.PushObject(fileData);
                        context.PushObject(fileStream);
                        context.PushObject(binaryReader);
                        context.PushObject(ex);
                        context.PushObject(firstPart);
                        context.PushObject(chunkData);
                        context.PushObject(transmittedSize);
                        context.PushObject(chunkSize);
                        context.PushObject(logParameters);
                        return;
                }
            }
        }

        /// <summary>
        /// Entry registered as the sequence function. It reads the context parameters and runs the
        /// body.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Download_Proxy(SequenceContext context)
        {
            object[] dummy = context.SequenceParameters;
            Sequence_Download_Impl(context);
        }

        /// <summary>
        /// Prepares the context and hands it to the coroutine runner with an empty parameter array.
        /// A null context gets a new one, and a disposed one is rejected because its run has
        /// already ended.
        /// </summary>
        private void Sequence_Download(SequenceContext context)
        {
            SequenceFunction mySequenceFunction = new SequenceFunction(this.Sequence_Download_Proxy);
        
            if (context == null)
            {
                context = new SequenceContext();
            }
        
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
        
            // The runner calls the proxy through this function.
            context.ContextInformation.SequenceFunction = mySequenceFunction;

            System.Object[] parameterDataObject = new System.Object[0];

            // Call the target sequence
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameterDataObject);
        }
    }
}
