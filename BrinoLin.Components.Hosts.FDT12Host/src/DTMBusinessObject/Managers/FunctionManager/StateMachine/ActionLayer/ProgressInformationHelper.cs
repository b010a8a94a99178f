/*
 * Shows a progress indicator for a running function and keeps it alive with repeated updates until
 * it is closed. StartProgress starts the display loop on a fresh context. The loop asks the
 * adapter to create an indicator and stores the returned handle. It then alternates an update at
 * the fixed value 99 with a one-second delay for as long as the cancel flag is clear.
 * Sequence_CloseProgress sets that flag, waits for the loop to finish through its finish event,
 * sends a close request and resets the shared state. In both sequences, each step that issues a
 * request yields and either returns to resume later at the numbered step or falls straight into
 * it.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using System;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.TimerService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager.StateMachine.ActionLayer
{
    internal class ProgressInformationHelper
    {
        internal delegate void OnGetProgressInformationHandler(out uint progressValue);

        /// <summary>
        /// Pause between two updates of the display loop.
        /// </summary>
        private static readonly
        TimeSpan DefaultProgressEventsDelay = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Every update in this class sends this value, so the shown level does not change between
        /// updates.
        /// </summary>
        private const
        uint     DefaultProgressValue = 99;

        private readonly
        string                              SequenceDomainName;

        private readonly
        LocalizedStringValue                _progressText;

        private readonly
        IInternalCallbacks                  _progressInformationAdapter;
        private readonly
        ISignalConnector                    _progressResponsesConnector;
        private readonly
        IApplicationServer                  _deviceApplicationServer;

        /// <summary>
        /// Guards against a second start while a run is active, and close requires it.
        /// </summary>
        private
        bool                                _isRunning;
        /// <summary>
        /// The stop flag that the display loop checks before each delay and each update.
        /// </summary>
        private
        bool                                _isCanceled;

        /// <summary>
        /// Set only after a successful create; while it is null there is no indicator to close.
        /// </summary>
        private
        ProgressInformationHandle           _progressInformationHandle;

        /// <summary>
        /// Kept so that close can subscribe to the loop's finish event.
        /// </summary>
        private
        SequenceContext                     _runningProgressContext;
        /// <summary>
        /// The close sequence waiting for the loop to finish; only the finish handler reads it.
        /// </summary>
        private
        SequenceContext                     _closeProgressContext;


        public
        ProgressInformationHelper(
                    LocalizedStringValue                progressText,
                    IInternalCallbacks                  progressInformationAdapter,
                    ISignalConnector                    progressResponsesConnector,
                    IApplicationServer                  deviceApplicationServer,
                    HostRuntimeInformation              hostRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, progressText);
            DbC.RequireParameterNotNull(this, progressInformationAdapter);
            DbC.RequireParameterNotNull(this, progressResponsesConnector);
            DbC.RequireParameterNotNull(this, deviceApplicationServer);
            DbC.RequireParameterNotNull(this, hostRuntimeInformation);

            _progressText               = progressText;
            _progressInformationAdapter = progressInformationAdapter;
            _progressResponsesConnector = progressResponsesConnector;
            _deviceApplicationServer    = deviceApplicationServer;
            _isRunning                  = false;
            _isCanceled                 = false;
            _progressInformationHandle  = null;

            SequenceDomainName          = HostSequenceDomainName.GetName(hostRuntimeInformation, "FunctionManager");
        }

        internal
        void
        StartProgress()
        {
            DbC.Require(this, !_isRunning, "The progress information is already started.");

            _isRunning = true;
            // Clears the flag left by a previous run, which would otherwise end the new loop at
            // once.
            _isCanceled = false;

            _runningProgressContext = new SequenceContext(SequenceDomainName);
            Sequence_DisplayProgress(_runningProgressContext);
        }

        [Sequence]
        [SynchronousExecutionAllowed]
        internal
        void
        Sequence_CloseProgress(
            SequenceContext                     context)
        {
            // A negative position means the sequence was never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Step;

            switch (context.ExecutionPosition)
            {
                case 0:

                    DbC.Require(this, _isRunning, "The progress information is not started.");

                    // If the display loop is still active, set the cancel flag and wait for that
                    // loop to finish; its finish handler resumes this sequence at step 1. If the
                    // run was already canceled, nothing is waiting, so close an indicator that was
                    // created and then clean up.
                    if (_isCanceled == false)
                    {
                        _runningProgressContext.OnExecutionFinished += _RunningProgressContext_OnExecutionFinished;
                        _closeProgressContext = context;
                        _isCanceled = true;
                        context.Yield();
                        if (context.WaitForResponse(1)) return;
                        context.BreakAfterYield = true;
                        goto case 1;
                    }
                    if (_progressInformationHandle != null) goto case 1;
                    goto case 2;

                case 1:

                    // Detaches the handler so a later finish of this context cannot resume a close
                    // that has moved on. When this step is reached straight from step 0, the
                    // handler was never added, and removing it has no effect.
                    _runningProgressContext.OnExecutionFinished -= _RunningProgressContext_OnExecutionFinished;
                    _closeProgressContext = null;

                    // The result of this request is not checked; step 2 resets the state either
                    // way.
                    _progressInformationAdapter.CloseProgressRequest(context.RequestIdentifier, _progressResponsesConnector, _progressInformationHandle);
                    context.Yield();
                    if (context.WaitForResponse(2)) return;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:

                    // Resets every run field so that StartProgress may be called again.
                    this._isRunning = false;
                    this._progressInformationHandle = null;
                    this._runningProgressContext = null;

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:

                    throw new ExecutionFinishedException();
            }
        }

        [Sequence]
        [SynchronousExecutionAllowed]
        private
        void
        Sequence_DisplayProgress(
            SequenceContext                                 context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Step;

            switch (context.ExecutionPosition)
            {
                case 0:

                    _progressInformationAdapter.CreateProgressRequest(context.RequestIdentifier, _progressResponsesConnector, _progressText, false);
                    context.Yield();
                    if (context.WaitForResponse(1)) return;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:

                    // If creation failed there is no handle to update, so the loop ends here. It
                    // marks itself canceled and stopped, which keeps close from waiting for it.
                    if (context.ExecutionResult.IsSuccessful() == false)
                    {
                        _isCanceled = true;
                        _isRunning = false;
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }

                    // The response must hold exactly one parameter, and that parameter must be the
                    // indicator handle.
                    DbC.Require(this, context.ExecutionResult.ResponseParameters.Length == 1, "Only one parameter should be returned.");
                    DbC.Require(this, context.ExecutionResult.ToObject() is ProgressInformationHandle, "First parameter must be type of ProgressInformationHandle.");
                    _progressInformationHandle = (ProgressInformationHandle)context.ExecutionResult.ToObject();
                    // Goes to the first update at once, with no delay before it.
                    goto case 3;

                case 2:

                    // A failed update is handled like a cancel and ends the loop.
                    if (context.ExecutionResult.IsSuccessful() == false)
                    {
                        _isCanceled = true;
                    }

                    // The flag is checked before the delay, so a cancel set during the last update
                    // ends the loop without waiting another second.
                    if (_isCanceled) goto case 3;

                    _deviceApplicationServer.DelayRequest(context.RequestIdentifier, ModuleInformation.ModuleName, DefaultProgressEventsDelay);
                    context.Yield();
                    if (context.WaitForResponse(3)) return;
                    context.BreakAfterYield = true;
                    goto case 3;

                case 3:

                    // Steps 2 and 3 form a loop. Step 3 updates and resumes at step 2, and step 2
                    // delays and returns to step 3. With no cancel, an update goes out about once
                    // a second until close sets the flag.
                    if (_isCanceled == false)
                    {
                        _progressInformationAdapter.UpdateProgressRequest(context.RequestIdentifier, _progressResponsesConnector, _progressInformationHandle, DefaultProgressValue);
                        context.Yield();
                        if (context.WaitForResponse(2)) return;
                        context.BreakAfterYield = true;
                        goto case 2;
                    }

                    // Close waits for this context to finish before it sends its own close
                    // request.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:

                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>
        /// Runs when the display loop finishes while a close is waiting, and resumes that close by
        /// its request identifier so it continues at step 1.
        /// </summary>
        void _RunningProgressContext_OnExecutionFinished(SequenceContext context)
        {
            DbC.RequireMemberNotNull(this, _closeProgressContext);
            CoRoutine.ContinueSequence(_closeProgressContext.RequestIdentifier);
        }

    } // Class ProgressInformationHelper
} // Namespace
