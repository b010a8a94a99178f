/*
 * Shows Profinet communication failures to the user as error messages, suppresses repeats of the
 * same failure, and wires this reporter into the protocol master server. Each of the three
 * response handlers runs as a resumable sequence. The public method binds a proxy to a
 * SequenceContext and passes it to CoRoutine.ExecuteSequence, the proxy casts the stored arguments
 * back, and the implementation either starts at position 0 or resumes at position 1 after the
 * message is answered. All handlers share _lastErrorCode, so one handler's outcome decides whether
 * another shows its next message. SetMessagingServer must be called before any handler runs.
 */
using System;

using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.Communication;

using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

namespace PrireLin.Components.ProfinetDMComm
{
    /// <summary>
    /// Default error handling for communication messages
    /// </summary>
    public class ProfinetTransactionErrorUserInteraction : ITransactionErrorUserInteraction
    {
        // Constants used with lastErrorCode
        private const int Success = -1;
        /// <summary>
        /// Sentinel stored after an open failure is shown; while it is set, further open failures
        /// stay silent until a successful open resets the field to Success.
        /// </summary>
        private const int ErrorCodeUnknown = -2;
        /// <summary>
        /// Sentinel stored after a conversion-failure message; repeated conversion failures stay
        /// silent until another handler overwrites the field.
        /// </summary>
        private const int ErrorCodeConversionFailed = -3;

        /// <summary>
        /// Messaging server to display messages that a transaction failed.
        /// </summary>
        private IMessagingServer _messagingServer;
        /// <summary>
        /// Code of the last error message displayed
        /// </summary>
        private int _lastErrorCode = Success;

        /// <summary>
        /// Sets the messaging server to be used.
        /// </summary>
        /// <param name="server">messaging server</param>
        public void SetMessagingServer(IMessagingServer server)
        {
            // Stored without a null check; each handler checks it with DbC.RequireMemberNotNull
            // when it starts, so a missing server fails there instead of here.
            _messagingServer = server;
        }

        /// <summary>
        /// Sets the Module timer server to be used (nothing done here).
        /// </summary>
        /// <param name="timerServer">module timer server</param>
        public void SetTimerServer(PrireLin.Services.Infrastructure.ModuleTimerService.IModuleTimerServer timerServer)
        {
        }

        /// <summary>
        /// diplays error message based on open response parameters.
        /// </summary>
        public void Sequence_OpenResponseReceived(SequenceContext context, CoDIAException result, OpenResponseParameters parameters, OpenRequestParameters relatedRequestParameters)
        {
            // A null context starts a fresh run, while a context returned from an earlier
            // suspended call continues that run.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy is registered because the runner calls it with only the context; the three
            // arguments travel in the context's SequenceParameters.
            context.ContextInformation.SequenceFunction = this.Sequence_OpenResponseReceived_Proxy_73D459A9;
            CoRoutine.ExecuteSequence(context, result, parameters, relatedRequestParameters);
        }
        [SequenceImplementationFound()]
        private void Sequence_OpenResponseReceived_Proxy_73D459A9(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The casts follow the argument order of the public method, so the order stored in
            // SequenceParameters must match it or the cast throws on entry.
            Sequence_OpenResponseReceived_Impl_73D459A9(context, (CoDIAException)parameters[0], (OpenResponseParameters)parameters[1], (OpenRequestParameters)parameters[2]);
        }
        private void Sequence_OpenResponseReceived_Impl_73D459A9(SequenceContext context, CoDIAException result, OpenResponseParameters parameters, OpenRequestParameters relatedRequestParameters)
        {
            // A negative position means ExecuteSequence never started this run; 0 is a fresh start
            // and 1 is the resume point after the wait.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            ProfinetOpenResponseParameters profinetParameters = null;
            string messageDetails = null;
            object[] messageArguments = null;
            // On any resume, the locals saved before the suspension are restored, popping in the
            // reverse order of the pushes below.
            if (context.ExecutionPosition != 0)
            {
                #region "Pop of local variables"
                messageArguments = (object[])context.PopObject();
                messageDetails = (string)context.PopObject();
                profinetParameters = (ProfinetOpenResponseParameters)context.PopObject();
                #endregion
            }
            // Position 1 only finishes the run, because the message was already shown before
            // suspending; any position above 1 does not exist in this sequence.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                // Fails the contract when SetMessagingServer has not been called yet.
                DbC.RequireMemberNotNull(this, this._messagingServer);
                // A successful open clears the suppression, so the next open failure is shown
                // again.
                if (result.IsSuccess())
                {
                    _lastErrorCode = Success;
                }
                else if (_lastErrorCode != ErrorCodeUnknown)
                {
                    // Only Profinet open parameters carry an ErrorDescription; for any other type,
                    // including null, the message shows an empty detail.
                    profinetParameters = parameters as ProfinetOpenResponseParameters;
                    messageDetails = string.Empty;
                    if (profinetParameters != null) messageDetails = profinetParameters.ErrorDescription;
                    messageArguments = new object[] { messageDetails };
                    this._messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new BrinoLin.BasicDataTypes.LocalizedStringValue("ProfinetDMComm.Strings","OpenConnectionFailedTitle","0e3e54a3-f33b-4a92-803e-895395c78ab5","Unable to open connection","Title of error message showing reason why connection cannot be openend"), new BrinoLin.BasicDataTypes.LocalizedStringValue("ProfinetDMComm.Strings","OpenConnectionFailedMsg","92fea497-b4fe-404f-b5cd-e3576021649d","Unable to open connection: {0}","Error message showing reason why connection cannot be openend",messageArguments));
                    // Marking the failure keeps later open failures silent; for example fail,
                    // fail, success, fail shows two messages, the first and the fourth.
                    _lastErrorCode = ErrorCodeUnknown;
                    context.Yield();
                    // When the wait cannot complete right away, the locals and arguments are saved
                    // into the context and the method returns, to be resumed at position 1.
                    if (context.WaitForResponse(1))
                    {
                        #region "Save to local variables"
                        // The push order is the reverse of the pop order above; changing one
                        // without the other restores values into the wrong variables.
                        context.PushObject(profinetParameters);
                        context.PushObject(messageDetails);
                        context.PushObject(messageArguments);
                        // The arguments are written back so the proxy can cast them again when the
                        // run resumes.
                        context.SequenceParameters[0] = result;
                        context.SequenceParameters[1] = parameters;
                        context.SequenceParameters[2] = relatedRequestParameters;
                        #endregion
                        return;
                    }
                    // Reached when the wait completed without suspending, so execution falls
                    // through and finishes in this same call.
                    context.BreakAfterYield = true;
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                }
            }
            else
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            }
            // Every path that does not return to wait ends here, so the context is marked Finished
            // and cannot be run again.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Displays an error message based on information from the parameter "result".
        /// </summary>
        public void Sequence_TransactionResponseReceived(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = this.Sequence_TransactionResponseReceived_Proxy_F1CACAD5;
            CoRoutine.ExecuteSequence(context, result, transactionResponses, relatedTransactionRequests);
        }
        [SequenceImplementationFound()]
        private void Sequence_TransactionResponseReceived_Proxy_F1CACAD5(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_TransactionResponseReceived_Impl_F1CACAD5(context, (CoDIAException)parameters[0], (TransactionResponseBase[])parameters[1], (TransactionRequestBase[])parameters[2]);
        }
        private void Sequence_TransactionResponseReceived_Impl_F1CACAD5(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            int i = 0;
            ProfinetErrorResponse profinetErrorResponse = null;
            object[] messageArguments = null;
            if (context.ExecutionPosition != 0)
            {
                #region "Pop of local variables"
                messageArguments = (object[])context.PopObject();
                profinetErrorResponse = (ProfinetErrorResponse)context.PopObject();
                // i is restored with the other locals, but the resumed run takes the position-1
                // branch and never re-enters the loop.
                i = (int)context.PopObject();
                #endregion
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                DbC.RequireMemberNotNull(this, this._messagingServer);
                // transactionResponses must have at least as many entries as
                // relatedTransactionRequests, since both are indexed by i; an empty request array
                // shows nothing and leaves _lastErrorCode unchanged.
                for (i = 0; i < relatedTransactionRequests.Length; i++)
                {
                    profinetErrorResponse = transactionResponses[i] as ProfinetErrorResponse;
                    // Only error responses to requests whose MayFail is false are reported; every
                    // other pair resets _lastErrorCode to Success, so a later error with the same
                    // code is shown again.
                    if (profinetErrorResponse != null && (relatedTransactionRequests[i] as ProfinetRequest).MayFail == false)
                    {
                        // Repeats of the stored code are skipped: with single-request calls, error
                        // 5 twice in a row shows one message, while error 5 then error 7 shows
                        // two.
                        if (_lastErrorCode != profinetErrorResponse.ErrorCode1)
                        {
                            // The first argument fills {0} with the error code joined to the
                            // request's string form; the Description fills {1}.
                            messageArguments = new object[] { profinetErrorResponse.ErrorCode1 + "; Related request: " + relatedTransactionRequests[i], profinetErrorResponse.Description };
                            this._messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new BrinoLin.BasicDataTypes.LocalizedStringValue("ProfinetDMComm.Strings","TransactionFailedTitle","43e22c54-e988-4f9b-835a-b6c6037ef674","Communication error","Title of error message showing reason why a transaction failed"), new BrinoLin.BasicDataTypes.LocalizedStringValue("ProfinetDMComm.Strings","TransactionFailedErrorMsg","c86e9314-38b3-483c-97a8-137d2ba7890d","Transaction failed. Error Code: {0}, Description: {1}","Error message shown when a Profinet transaction fails",messageArguments));
                            _lastErrorCode = profinetErrorResponse.ErrorCode1;
                            context.Yield();
                            if (context.WaitForResponse(1))
                            {
                                #region "Save to local variables"
                                // Saved in the reverse order of the pops above, together with the
                                // loop index.
                                context.PushObject(i);
                                context.PushObject(profinetErrorResponse);
                                context.PushObject(messageArguments);
                                context.SequenceParameters[0] = result;
                                context.SequenceParameters[1] = transactionResponses;
                                context.SequenceParameters[2] = relatedTransactionRequests;
                                #endregion
                                return;
                            }
                            context.BreakAfterYield = true;
                            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                            // At most one message is shown per call: the loop stops after a wait
                            // that completed at once, and a resumed run finishes without visiting
                            // later pairs.
                            break;
                        }
                    }
                    else
                    {
                        _lastErrorCode = Success;
                    }
                }
            }
            else
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            }
            // Marks the run Finished after the loop ends, after the one message, or on resume.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Displays an error message indicating type converison failed.
        /// </summary>
        public void Sequence_TransactionResponseConversionFailed(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = this.Sequence_TransactionResponseConversionFailed_Proxy_5C106FD1;
            CoRoutine.ExecuteSequence(context, result, transactionResponses, relatedTransactionRequests);
        }
        [SequenceImplementationFound()]
        private void Sequence_TransactionResponseConversionFailed_Proxy_5C106FD1(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_TransactionResponseConversionFailed_Impl_5C106FD1(context, (CoDIAException)parameters[0], (TransactionResponseBase[])parameters[1], (TransactionRequestBase[])parameters[2]);
        }
        private void Sequence_TransactionResponseConversionFailed_Impl_5C106FD1(SequenceContext context, CoDIAException result, TransactionResponseBase[] transactionResponses, TransactionRequestBase[] relatedTransactionRequests)
        {
            // Same position rules as the other handlers: 0 starts, 1 resumes, anything else
            // throws.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            object[] messageArguments = null;
            if (context.ExecutionPosition != 0)
            {
                #region "Pop of local variables"
                messageArguments = (object[])context.PopObject();
                #endregion
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();

                DbC.RequireMemberNotNull(this, this._messagingServer);
                // Repeated conversion failures show one message until an open or transaction
                // outcome overwrites _lastErrorCode.
                if (_lastErrorCode != ErrorCodeConversionFailed)
                {
                    _lastErrorCode = ErrorCodeConversionFailed;
                    // result.Message fills {0}, so result must be non-null on this path.
                    messageArguments = new object[] { result.Message };
                    this._messagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new BrinoLin.BasicDataTypes.LocalizedStringValue("ProfinetDMComm.Strings","TransactionResponseConversionFailedTitle","448132ec-e81c-4936-9df1-3b0b04253f7b","Communication error","Title of error message showing reason why a transaction failed"), new BrinoLin.BasicDataTypes.LocalizedStringValue("ProfinetDMComm.Strings","TransactionResponseConversionFailedErrorMsg","ff54824e-4667-46c8-9814-b3db9e5ff79c","Invalid transaction response:\r\n{0}","Converting transaction response failed",messageArguments));
                    context.Yield();
                    // If the wait suspends, only messageArguments and the three arguments need
                    // saving, because this handler has no other locals.
                    if (context.WaitForResponse(1))
                    {
                        #region "Save to local variables"
                        context.PushObject(messageArguments);
                        context.SequenceParameters[0] = result;
                        context.SequenceParameters[1] = transactionResponses;
                        context.SequenceParameters[2] = relatedTransactionRequests;
                        #endregion
                        return;
                    }
                    // The wait completed at once, so the run finishes in this call.
                    context.BreakAfterYield = true;
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                }
            }
            else
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }

    /// <summary>
    /// "Profinet"-Main static port class.
    /// </summary>
    [RequiredService("Messaging", typeof(IMessagingServer))]
    [RequiredService("Default", typeof(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer))]
    public class StaticMainPort : DeviceModelCommStaticMainPortBase
    {
        /// <summary>
        /// Instantiates the protocol specific master server.
        /// </summary>
        /// <returns>Master server</returns>
        protected override DMCommMasterServer InstantiateMasterServer()
        {
            // A new error interaction is created for each master server, so the repeat suppression
            // kept in _lastErrorCode applies per server, not across servers.
            return new ProfinetDMCommMasterServer(this.SequenceDomain, new ProfinetTransactionErrorUserInteraction());
        }
    }
}
