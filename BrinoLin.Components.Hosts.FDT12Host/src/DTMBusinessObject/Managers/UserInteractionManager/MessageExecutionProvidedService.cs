/*
 * Bridges messaging-server requests into resumable sequences run by CoRoutine. A public request
 * method puts its arguments into a fresh SequenceContext. The Sequence_ method then binds the
 * Proxy as the context's sequence function and starts it, and the Proxy unpacks SequenceParameters
 * into the Impl. The Impl forwards a signal through the manager connector; when it must wait, it
 * saves its locals on the context stack and returns. Execute later resumes that sequence with an
 * AsyncResult, and the Impl reports the outcome to the client stored by Initialize, so Initialize
 * has to run before any sequence reaches its reply step.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    using System;
    using System.Diagnostics;

    using BrinoLin.BasicDataTypes;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Services.Application.UserInteraction.MessagingService;
    using BrinoLin.Services.Implementation;
    using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;

    using IHostSignal = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.HostSignal;
    using IMessagingClient = BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingClient;
    using IMessagingServer = BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer;
    using Log = BrinoLin.Infrastructure.Logging.Log;

    internal class MessageExecutionProvidedService : ServiceBase, IMessagingServer, ISignalConnector
    {
        /// <summary>
        /// Checked non-null in the constructor; every dialog or error-message request signal leaves
        /// through this connector.
        /// </summary>
        private readonly UserInteractionManagerConnector _managerConnector;
        private readonly HostRuntimeInformation _hostRuntimeInformation;

        /// <summary>
        /// Domain name given to each SequenceContext that the public request methods create, built
        /// from the host runtime information and a fixed service label.
        /// </summary>
        private readonly string SequenceDomainName;

        public MessageExecutionProvidedService(UserInteractionManagerConnector userInteractionManagerConnector, HostRuntimeInformation hostRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, userInteractionManagerConnector);

            _managerConnector = userInteractionManagerConnector;
            _hostRuntimeInformation = hostRuntimeInformation;

            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "MessageExecutionProvidedService");
        }

        /// <summary>
        /// Receives the final responses of both sequences; set by Initialize and cleared by
        /// Release, and the reply steps call it directly.
        /// </summary>
        private IMessagingClient _serviceClient;

        #region IMessagingServer Members

        /// <summary>
        /// Identifier handed in by Initialize and reported back through ServerIdentifier.
        /// </summary>
        private int _serverId;

        public void Initialize(int serverId, IMessagingClient client)
        {
            DbC.RequireParameterNotNull(this, client);

            _serviceClient = client;
            _serverId = serverId;
        }

        public void Release()
        {
            _serviceClient = null;
        }

        public int ServerIdentifier { get { return _serverId; } }

        #endregion

        #region ISignalConnector Members

        /// <summary>
        /// Resumes the suspended sequence identified by callIdentifier, passing the first
        /// destination parameter as its AsyncResult; a first parameter of any other type arrives as
        /// null because of the as cast.
        /// </summary>
        public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, callRuntimeInformation);
            DbC.RequireParameterNotNull(this, callRuntimeInformation.DestinationMethodParameters);

            CoRoutine.ContinueSequence(callIdentifier, callRuntimeInformation.DestinationMethodParameters[0] as AsyncResult);
        }

        #endregion

        #region ShowErrorMessage

        /// <summary>
        /// Starts a new sequence on a fresh context in this service's domain; requestId becomes
        /// clientRequestId for the eventual ShowErrorMessageResponse.
        /// </summary>
        public void ShowErrorMessageRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description)
        {
            Sequence_ShowErrorMessageRequest(new SequenceContext(SequenceDomainName), requestId, title, description);
        }

        /// <summary>
        /// Re-entrant body: at position 0 it sends the request, and a resume at position 1 or 2
        /// restores the saved locals and replies. For example, with MapErrorMessagesToDialogs set,
        /// the first run sends ShowInputDialog with an Error icon and a single Ok button, then
        /// suspends on response 1. The later resume sends the client that response's code.
        /// </summary>
        private void Sequence_ShowErrorMessageRequest_Impl(SequenceContext context, int clientRequestId, LocalizedStringValue title, LocalizedStringValue description)
        {
            CallRuntimeInformation dialogCall = null;
            CallRuntimeInformation errorCall = null;
            object[] dialogParameters = null;
            object[] errorParameters = null;
            bool suspended = false;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // On resume the four locals are popped in the reverse of the push order used when
            // suspending; changing either order breaks the casts.
            if (context.ExecutionPosition != 0)
            {
                errorParameters = (object[])context.PopObject();
                dialogParameters = (object[])context.PopObject();
                errorCall = (CallRuntimeInformation)context.PopObject();
                dialogCall = (CallRuntimeInformation)context.PopObject();
            }

            // Only response positions 1 and 2 exist here, so a higher position means the sequence
            // already ran to its end.
            if (context.ExecutionPosition > 2)
            {
                throw new ExecutionFinishedException();
            }

            if (context.ExecutionPosition == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                // Chooses between an error-icon input dialog and a plain error message; each path
                // waits on its own response position, 1 or 2.
                if (_hostRuntimeInformation.FrameApplicationInformation.MapErrorMessagesToDialogs)
                {
                    RequestSignal dialogSignal = CoDIASignals.MessagingPort.MessagingService.ShowInputDialog.Request;
                    dialogParameters = new object[] { this, title, description, InputDialogIcon.Error, InputDialogButtons.Ok, InputDialogButton.Ok };
                    dialogCall = new CallRuntimeInformation(dialogSignal, dialogParameters);
                    _managerConnector.Execute(context.RequestIdentifier, dialogCall);
                    context.Yield();
                    // When WaitForResponse returns true the sequence suspends and returns, to be
                    // re-entered through Execute; otherwise BreakAfterYield is set and execution
                    // falls through to the reply step in this same call.
                    if (context.WaitForResponse(1))
                    {
                        suspended = true;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                }
                else
                {
                    RequestSignal errorSignal = CoDIASignals.MessagingPort.MessagingService.ShowErrorMessage.Request;
                    errorParameters = new object[] { this, title, description };
                    errorCall = new CallRuntimeInformation(errorSignal, errorParameters);
                    _managerConnector.Execute(context.RequestIdentifier, errorCall);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        suspended = true;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                }
            }

            // Saves locals and arguments on the context so that the Proxy can rebuild the call on
            // resume; the push order must stay the reverse of the pops above, and the parameter
            // indexes must match the Proxy's casts.
            if (suspended)
            {
                context.PushObject(dialogCall);
                context.PushObject(errorCall);
                context.PushObject(dialogParameters);
                context.PushObject(errorParameters);
                context.SequenceParameters[0] = clientRequestId;
                context.SequenceParameters[1] = title;
                context.SequenceParameters[2] = description;
                return;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                Debugger.Break();
            }

            // Both paths answer with the same response call, which carries only the response code
            // taken from the execution result.
            _serviceClient.ShowErrorMessageResponse(clientRequestId, context.ExecutionResult.ResponseCode);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// CoRoutine enters here through the stored SequenceFunction; the typed arguments are
        /// recovered from SequenceParameters in the index order written by
        /// Sequence_ShowErrorMessageRequest and by the suspend step.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ShowErrorMessageRequest_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ShowErrorMessageRequest_Impl(context, (int)parameters[0], (LocalizedStringValue)parameters[1], (LocalizedStringValue)parameters[2]);
        }

        /// <summary>
        /// Binds the proxy and starts execution. A null context is replaced by one without a domain
        /// name. A disposed context is rejected, because a finished sequence cannot restart on it.
        /// </summary>
        private void Sequence_ShowErrorMessageRequest(SequenceContext context, int clientRequestId, LocalizedStringValue title, LocalizedStringValue description)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ShowErrorMessageRequest_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[] { clientRequestId, title, description };
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion

        #region ShowInputDialog

        /// <summary>
        /// Follows the same pattern as the error-message request, with one dialog call and a single
        /// response position.
        /// </summary>
        public void ShowInputDialogRequest(int requestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
        {
            Sequence_ShowInputDialogRequest(new SequenceContext(SequenceDomainName), requestId, title, description, icon, buttons, defaultButton);
        }

        /// <summary>
        /// Position 0 sends ShowInputDialog with the caller's icon, buttons and default button, and
        /// position 1 resumes and replies. The response local is still null when it is pushed, so
        /// it only gets a value from the execution result at the end.
        /// </summary>
        private void Sequence_ShowInputDialogRequest_Impl(SequenceContext context, int clientRequestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
        {
            MessagingClientData.ShowInputDialogResponse response = null;
            CallRuntimeInformation dialogCall = null;
            object[] dialogParameters = null;
            bool suspended = false;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                dialogParameters = (object[])context.PopObject();
                response = (MessagingClientData.ShowInputDialogResponse)context.PopObject();
                dialogCall = (CallRuntimeInformation)context.PopObject();
            }

            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }

            if (context.ExecutionPosition == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                RequestSignal dialogSignal = CoDIASignals.MessagingPort.MessagingService.ShowInputDialog.Request;
                dialogParameters = new object[] { this, title, description, icon, buttons, defaultButton };
                dialogCall = new CallRuntimeInformation(dialogSignal, dialogParameters);
                _managerConnector.Execute(context.RequestIdentifier, dialogCall);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    suspended = true;
                }
                else
                {
                    context.BreakAfterYield = true;
                }
            }

            if (suspended)
            {
                context.PushObject(dialogCall);
                context.PushObject(response);
                context.PushObject(dialogParameters);
                context.SequenceParameters[0] = clientRequestId;
                context.SequenceParameters[1] = title;
                context.SequenceParameters[2] = description;
                context.SequenceParameters[3] = icon;
                context.SequenceParameters[4] = buttons;
                context.SequenceParameters[5] = defaultButton;
                return;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                Debugger.Break();
            }

            // The dialog result carries both the response code and the pressed button, and the
            // reply forwards the two together.
            response = context.ExecutionResult.Result as MessagingClientData.ShowInputDialogResponse;
            // A clientRequestId of -1 skips the client reply, but the sequence is still marked
            // finished.
            if (clientRequestId != -1)
            {
                _serviceClient.ShowInputDialogResponse(clientRequestId, response.ResponseCode, response.MessageBoxButton);
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_ShowInputDialogRequest_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ShowInputDialogRequest_Impl(context, (int)parameters[0], (LocalizedStringValue)parameters[1], (LocalizedStringValue)parameters[2], (InputDialogIcon)parameters[3], (InputDialogButtons)parameters[4], (InputDialogButton)parameters[5]);
        }

        /// <summary>
        /// Uses the same binding and start logic as Sequence_ShowErrorMessageRequest, with six
        /// parameters whose order the Proxy's casts depend on.
        /// </summary>
        private void Sequence_ShowInputDialogRequest(SequenceContext context, int clientRequestId, LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ShowInputDialogRequest_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }

            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[] { clientRequestId, title, description, icon, buttons, defaultButton };
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion
    }
}
