/*
 * Holds two device logbooks as string parameters, each filled by its own command. Decorate
 * attaches the command handlers, and Initialize must supply the sequence domain and the
 * communication server before a command runs. Running a command starts a coroutine sequence that
 * asks the device to read the target string object, yields until the response arrives, and then
 * finishes the command with success or error. Both commands share one sequence and differ only in
 * which string object they pass.
 */
using System;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Communication;

namespace Zenlavex.Components.DeviceModel.Container
{
    /// <summary>
    /// The logbooks of the online device model. The session's logbook container passes its read
    /// commands through to this container, whose commands read the volatile or the non-volatile
    /// logbook from the device; the text read stands in Logbook or NvLogbook.
    /// </summary>
    public class LogbookContainer : DataObjectContainerBase
    {
        /// <summary>
        /// Domain given to every new SequenceContext; it stays null until Initialize is called.
        /// </summary>
        private string _sequenceDomain;
        /// <summary>
        /// Performs the device read inside the sequence; it is set only by Initialize.
        /// </summary>
        private IExplicitDataObjectCommunicationServer _explicitCommServer;

        [NoConstraints]
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "LOGBOOK", "9b45d97a-c539-4fa8-a892-9ca5b4b16438", "Logbook", "Device Model Parameter")]
        public StringDataObject Logbook;

        [NoConstraints]
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "NVLOGBOOG", "37d7189a-5b77-4adf-8026-87e727cbedf9", "NV Logbook", "FirmwareDownload Status Enum Member")]
        public StringDataObject NvLogbook;

        [NoConstraints]
        [DAWritable]
        public CommandDataObject ReadLogbook;

        [NoConstraints]
        [DAWritable]
        public CommandDataObject ReadNvLogbook;

        public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
        {
            base.Decorate(name, forceInternal, initializationFinished, isSession);

            // Each command event routes to the shared read sequence with its own target string.
            ReadLogbook.ExecuteCommandEvent += ReadLogbook_ExecuteCommandEvent;
            ReadNvLogbook.ExecuteCommandEvent += ReadNvLogbook_ExecuteCommandEvent;
        }

        /// <summary>
        /// Called by the main port when the online services start.
        /// </summary>
        public void Initialize(string sequenceDomain, IExplicitDataObjectCommunicationServer explicitCommServer)
        {
            _sequenceDomain = sequenceDomain;
            _explicitCommServer = explicitCommServer;
        }

        void ReadLogbook_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            // A fresh context for each execution, so every command run is a separate sequence.
            Sequence_ReadLogbook(new SequenceContext(_sequenceDomain), e.Command, Logbook);
        }

        void ReadNvLogbook_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            Sequence_ReadLogbook(new SequenceContext(_sequenceDomain), e.Command, NvLogbook);
        }

        private void Sequence_ReadLogbook(SequenceContext context, CommandDataObject command, StringDataObject logbook)
        {
            // A null context gets a default context. A disposed context is rejected because a
            // finished sequence cannot run again.
            if (context == null)
                context = new SequenceContext();
            else if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is the body that CoRoutine runs and later resumes.
            context.ContextInformation.SequenceFunction = new SequenceFunction(this.Sequence_ReadLogbook_Proxy);

            // Order matters: the proxy casts index 0 to the command and index 1 to the string
            // object.
            object[] parameters = { command, logbook };

            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        [SequenceImplementationFound]
        private void Sequence_ReadLogbook_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ReadLogbook_Impl(context, (CommandDataObject)parameters[0], (StringDataObject)parameters[1]);
        }

        private void Sequence_ReadLogbook_Impl(SequenceContext context, CommandDataObject command, StringDataObject logbook)
        {
            // ExecutionPosition is the resume point. Negative means not started, 0 means the first
            // entry, 1 means resuming after the response, and anything above 1 means already done.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Pending;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();

                // The read runs on a child context, and the wait below is for that child's
                // response.
                _explicitCommServer.Sequence_ReadDataObjectRequest(context.NewChild(), logbook);
                context.Yield();
                // On true, the sequence suspends here. The parameters are written back so the
                // proxy can unpack them again when execution resumes at position 1.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = command;
                    context.SequenceParameters[1] = logbook;
                    return;
                }
                // Otherwise the response is already available, and execution falls through to
                // finish in this same call.
                context.BreakAfterYield = true;
            }

            // The read result decides how the command ends; the string object keeps whatever value
            // the read left.
            if (context.ExecutionResult.IsSuccessful())
                command.ExecutionFinishedWithSuccess();
            else
                command.ExecutionFinishedWithError();

            // Finished is reached only on this final path; the suspended path returns while still
            // Pending.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
