/*
 * Runs a firmware download as a resumable state machine over a SequenceContext. Each device
 * request starts as a child sequence; the method then either goes straight on to the matching
 * Position label or saves its locals on the context and returns, so a later call with the same
 * context resumes there. The _canceled flag and the child's ExecutionResult are checked after each
 * step. Every exit after the file is read goes through POST_FIMRWARE_DOWNLOAD, which sends the
 * abort value if canceled and then releases the connection protection.
 */
using System;
using System.IO;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// The firmware download sequence that the Start command runs: reads the firmware file, checks the
    /// device's write locks, writes the file length to FIRMWAREDL_CMD, sends the file in 124-byte packets
    /// through FIRMWAREDL_DATA while following FIRMWAREDL_STATUS, and finalizes (0) or aborts (0xFFFFFFFF).
    /// </summary>
    public partial class FirmwareUpdateSessionContainer
    {
        /// <summary>
        /// Called once with ExecutionPosition 0 to start, then again with positions 1 to 9 to
        /// resume after a yielded child request; any value above 9 means the sequence has already
        /// run to the end.
        /// </summary>
        private void Sequence_Download_Impl_70FAE7E3(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject sender) {
            // All locals are declared up front so that SAVE_STATE can push them and the resume
            // block can restore them, whichever label control left from.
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
            RalveZoConst.FirmwareUpdateStatus[] states = default(RalveZoConst.FirmwareUpdateStatus[]);
            RalveZoConst.FirmwareUpdateStatus[] statesWait = default(RalveZoConst.FirmwareUpdateStatus[]);
            // A negative position means the context was never started.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // Any position other than 0 is a resume, so the locals are popped back in exactly the
            // reverse of the order SAVE_STATE pushed them: statesWait was pushed last and comes
            // off first, data was pushed first and comes off last.
            if (context.ExecutionPosition != 0)
            {
                statesWait = (RalveZoConst.FirmwareUpdateStatus[])context.PopObject();
                states = (RalveZoConst.FirmwareUpdateStatus[])context.PopObject();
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
            // Each position jumps to the label just after the child request that yielded with that
            // same number in WaitForResponse, so the order of these numbers must match the labels
            // below.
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
            // Reaching here with position 0 is a fresh start; anything above 9 is refused.
            if (context.ExecutionPosition > 9)
                throw new ExecutionFinishedException();
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // A fresh run clears the cancel flag, the result text and the progress value left over
            // from an earlier download.
            _canceled = false;
            ResultMessage.Value = LocalizedStringValue.Empty;
            Progress.Progress.Value = 0;
            data = null;
            try
            {
                // The using block closes the stream before any device traffic, so only the byte
                // array is needed afterwards.
                using (fs = File.OpenRead(Filename.Value))
                {
                    // A file shorter than 124 bytes could not fill the first packet copied below;
                    // throwing here routes it into the open-file error message.
                    if (fs.Length < 124)
                    {
                        throw new Exception("File is too small!");
                    }
                    // The length is cast to Int32, so the whole file is read into one array of
                    // that size.
                    bytesToRead = (Int32)fs.Length;
                    totalBytesRead = 0;
                    bytesRead = 0;
                    // allocate buffer
                    data = new byte[fs.Length];
                    // handle short reads correctly
                    while (bytesToRead > 0)
                    {
                        // Read may return fewer bytes than asked for, so the loop advances
                        // totalBytesRead and shrinks bytesToRead until the file is consumed. For a
                        // 300-byte file read as 200 then 100, the second call reads at offset 200
                        // with 100 requested.
                        bytesRead = fs.Read(data, totalBytesRead, bytesToRead);
                        // A return of 0 means end of stream, which ends the loop even if the array
                        // is not yet full.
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
                // The message includes the exception text as its format argument.
                ex = _ex;
                ResultMessage.Value =
                    new LocalizedStringValue(
                        "RalveZo.DeviceModel.Strings",
                        "FirmwareDownload.Error.OpenFileFailed",
                        "71657abd-7f46-495f-b11e-c09275997c4c",
                        "Failed to open firmware file ('{0}')!",
                        ".", ex.Message);
                sender.ExecutionFinishedWithError();
                // Jumps past the unprotect step, because the connection has not been protected yet
                // at this point.
                goto FINISH_DOWNLOAD;
            }
            // Progress runs from 0 to the file length in bytes, and offset is written as its value
            // after each packet.
            Progress.Progress.Max = (UInt32)data.Length;
            // From here on, every path must reach UNPROTECT_CONNECTION so the protection is
            // released.
            _mainPort.ProtectCommunicationConnection();
            Log.Debug(this, "Check device hardware/software write protection");
            // Both objects come from the physical block of the current session's container and are
            // filled by the multi-object read below.
            hwWriteProtection = ((FirmwareSession)_datasetSessionManager.SessionManager.Session.Container).PhysicalBlock.HW_WRITE_PROTECTION;
            swWriteLocking = ((FirmwareSession)_datasetSessionManager.SessionManager.Session.Container).PhysicalBlock.WRITE_LOCKING;
            _explicitCommServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, new IDataObjectBase[] { hwWriteProtection, swWriteLocking });
            context.Yield();
            // If WaitForResponse returns false, control goes straight on to Position1 with
            // BreakAfterYield set. Otherwise the locals are saved and the method returns, to be
            // re-entered at position 1. Every later request follows the same pattern.
            if (!context.WaitForResponse(1))
            {
                context.BreakAfterYield = true;
                goto Position1;
            }
            goto SAVE_STATE;
            Position1:
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            // A failed read gives an error result, but the connection is still released through
            // POST_FIMRWARE_DOWNLOAD.
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Debug(this, "Failed to read Write Lock objects from device!");
                ResultMessage.Value =
                    new LocalizedStringValue(
                        "RalveZo.DeviceModel.Strings",
                        "FirmwareDownload.Error.ReadWriteLockObjects",
                        "2d683fc2-d8d3-4f1f-bb15-3828cf832279",
                        "Failed to read Write Lock objects from device!",
                        ".");
                sender.ExecutionFinishedWithError();
                goto POST_FIMRWARE_DOWNLOAD;
            }
            if (_canceled)
                goto POST_FIMRWARE_DOWNLOAD;
            // Any hardware write-protection value other than 0 blocks the update.
            if (hwWriteProtection.Value != 0)
            {
                Log.Debug(this, "Hardware write lock enabled at device! Aborting update.");
                ResultMessage.Value =
                    new LocalizedStringValue(
                        "RalveZo.DeviceModel.Strings",
                        "FirmwareDownload.Error.HwWriteLockActive",
                        "c8597107-d0d9-4aae-bee7-593cf932e4b4",
                        "Firmware update is not possible because of enabled hardware write lock. Please disable hardware write lock at device and try again.",
                        ".");
                sender.ExecutionFinishedWithError();
                goto POST_FIMRWARE_DOWNLOAD;
            }
            if (swWriteLocking.Value)
            {
                Log.Debug(this, "Software write lock enabled! Aborting update.");
                ResultMessage.Value =
                    new LocalizedStringValue(
                        "RalveZo.DeviceModel.Strings",
                        "FirmwareDownload.Error.SwWriteLockActive",
                        "284a328a-f369-4bbc-a878-b420f8f97b6b",
                        "Firmware update is not possible because of enabled software write lock. Please disable software write lock in Online Parameterization and try again.",
                        ".");
                sender.ExecutionFinishedWithError();
                goto POST_FIMRWARE_DOWNLOAD;
            }
            // write length of download data to FIRMWAREDL.CMD
            Log.Debug(this, "Write download length");
            // A nonzero length written to FIRMWAREDL_CMD starts the download. The value 0
            // finalizes it and 0xFFFFFFFF aborts it further down.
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
                        "RalveZo.DeviceModel.Strings",
                        "FirmwareDownload.Error.StartUpdate",
                        "a46cefc3-bfba-41f3-8bba-615bac46ea52",
                        "Device did not accept firmware update start command!",
                        ".");
                sender.ExecutionFinishedWithError();
                goto POST_FIMRWARE_DOWNLOAD;
            }
            if (_canceled)
                goto POST_FIMRWARE_DOWNLOAD;
            // wait for download start to be possible at device side
            Log.Debug(this, "Wait until device accepted start command");
            // The device must report DL_STARTED before the first packet is sent.
            Sequence_WaitForStatus(context.NewChild(), sender, RalveZoConst.FirmwareUpdateStatus.DL_STARTED, null, 10);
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
            // Failures of the status wait set no result text here and go straight on to the cancel
            // and unprotect step.
            if (!context.ExecutionResult.IsSuccessful() || _canceled)
            {
                goto POST_FIMRWARE_DOWNLOAD;
            }
            Log.Debug(this, "send first data packet");
            // The first packet always takes the first 124 bytes; the size check on the file
            // guarantees they exist.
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
            // After the first packet, offset is 124. The progress value follows offset, so it
            // reaches the file length when all bytes are sent.
            offset += 124;
            Progress.Progress.Value = (UInt32)offset;
            // While the header is checked, the device may still report DL_STARTED or DL_CHECKING
            // before it reaches DL_ACTIVE.
            Log.Debug(this, "Wait until device accepted first firmware update packet (it checks the header now)");
            // wait for header to be processed at the device
            Sequence_WaitForStatus(context.NewChild(), sender, RalveZoConst.FirmwareUpdateStatus.DL_ACTIVE, new RalveZoConst.FirmwareUpdateStatus[]{
                RalveZoConst.FirmwareUpdateStatus.DL_STARTED, 
                RalveZoConst.FirmwareUpdateStatus.DL_CHECKING }, 10);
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
            if (!context.ExecutionResult.IsSuccessful() || _canceled)
            {
                goto POST_FIMRWARE_DOWNLOAD;
            }
            Log.Debug(this, "Download data");
            // The condition is tested before the first pass, so a file of exactly 124 bytes skips
            // the loop and goes straight to finalization.
            goto DOWNLOAD_LOOP_CONDITION;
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
            // On resume at position 6, count comes back from the saved state, so offset advances
            // by the size of the packet that was just sent.
            offset += count;
            Progress.Progress.Value = (UInt32)offset;
            // The loop ends when all data is sent, on cancel, or on the first failed chunk write.
            DOWNLOAD_LOOP_CONDITION:
            if (offset < data.Length && !_canceled && context.ExecutionResult.IsSuccessful())
                goto DOWNLOAD_LOOP_BODY;
            // After the loop, a failure or a cancel skips finalization.
            if (!context.ExecutionResult.IsSuccessful() || _canceled)
            {
                goto POST_FIMRWARE_DOWNLOAD;
            }
            // do finalization (write zero)
            Log.Debug(this, "Write finalize command");
            // Writing 0 to the command tells the device that all data has been sent.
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
                        "RalveZo.DeviceModel.Strings",
                        "FirmwareDownload.Error.FinalizeUpdate",
                        "4e761851-3f78-4208-9a48-71fdb352897b",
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
            Sequence_WaitForStatus(context.NewChild(), sender, RalveZoConst.FirmwareUpdateStatus.DL_SUCCESSFUL, new RalveZoConst.FirmwareUpdateStatus[] { RalveZoConst.FirmwareUpdateStatus.DL_ACTIVE }, 10);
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
            // Success is reported only if the final status wait succeeded and no cancel came in
            // meanwhile; otherwise control falls through without a success call.
            if (context.ExecutionResult.IsSuccessful() && !_canceled)
                sender.ExecutionFinishedWithSuccess();
            // Every path after the connection was protected reaches this label. A canceled run
            // sends the abort value first; any other run goes straight to unprotecting.
            POST_FIMRWARE_DOWNLOAD:
            // in case of cancelling try to tell device, that there is no update necessary...
            if (!_canceled)
                goto UNPROTECT_CONNECTION;
            Log.Debug(this, "Download canceled");
            // The abort write's result is not checked: the run is reported as canceled whatever
            // the device answers.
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
            ResultMessage.Value = CanceledMessage;
            sender.ExecutionCanceled();
            // Releases the protection taken after the file was read.
            UNPROTECT_CONNECTION:
            _mainPort.UnprotectCommunicationConnection();
            // Both the normal end and the early file-error exit mark the context finished here, so
            // a further call throws ExecutionFinishedException.
            FINISH_DOWNLOAD:
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
            // Reached only after a child request yielded. The locals are pushed in the fixed order
            // that the resume block pops in reverse, and the method returns with the context still
            // Executing.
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
            // Also stores sender in the context's first sequence parameter, next to the saved
            // locals.
            context.SequenceParameters[0] = sender;
        }
    }
}
