/*
 * Connects a device module's user-interaction requests (error messages, input dialogs and progress
 * reports) to the FDT frame application, and sends each answer back to whoever asked. Each dialog
 * runs as a resumable sequence: a public starter hands a proxy to CoRoutine, the proxy unpacks the
 * stored parameters, and the Impl method picks up at the position saved in the SequenceContext
 * after each callback to the frame application. The dialog path is chosen by the request signal. A
 * request arriving through the messaging service gets its answer through that service, and any
 * other request is answered through the FDT outgoing adapter. Progress handles live in a shared
 * table that Sequence_UpdateProgress merges into one frame-application progress call while holding
 * a mutex. Sequence_PeriodicProgressTrigger keeps calling that merge every 200 ms while any handle
 * remains open.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Xml;

using PrireLin.Services.Extensions.Fdt.Communication;
using PrireLin.Services.Extensions.Fdt.Helper;

using BrinoLin.BasicDataTypes;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Extension.Fdt.Topology;
using static BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService.MessagingClientData;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.TimerService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Infrastructure.Helper;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    /// <summary>
    /// Must have InitReferences called before the progress trigger runs, because the trigger reads
    /// _applicationServer and error texts read _moduleDataset.
    /// </summary>
    class UserInteractionManagerActionLayer
    {
        #region Readonly Fields
        /// <summary>
        /// Used for every callback to the frame application and for replies to requests that did
        /// not come through the messaging service.
        /// </summary>
        private readonly FdtOutgoingCallAdapterBase _fdtOutgoingCallAdapter;
        /// <summary>
        /// Supplies the DTM reference, FDT tag, resource manager, XML validation switch and
        /// frame-application settings that all outgoing messages are built from.
        /// </summary>
        private readonly HostRuntimeInformation _hostRuntimeInformation;
        /// <summary>
        /// Optional, because ErrorMessage adds the device name and tag prefix only when this is
        /// set.
        /// </summary>
        private RootDataObject _moduleDataset;

        /// <summary>
        /// Maps each ProgressInformationHandle to its ProgressDescriptor. CreateProgress adds
        /// entries, Update/CloseProgress change their values, and Sequence_UpdateProgress removes
        /// entries that have reached 100.
        /// </summary>
        private readonly Hashtable _progress = new Hashtable();
        /// <summary>
        /// Starts at construction time, so any non-final progress change in the first second after
        /// construction is not sent.
        /// </summary>
        private DateTime _lastProgressTime = DateTime.Now;
        /// <summary>
        /// The least time between two progress calls to the frame application. A merged value of
        /// 100 is sent regardless of this interval.
        /// </summary>
        private readonly TimeSpan _progressMinInterval = TimeSpan.FromSeconds(1.0);

        /// <summary>
        /// Serialises the Sequence_UpdateProgress instances, which may be started from several
        /// domains, so that only one reads, prunes and reports the table at a time.
        /// </summary>
        private readonly CoRoutineMutex _progressMutex;

        /// <summary>
        /// Set once by InitReferences. Sequence_PeriodicProgressTrigger casts it to ITimerServer
        /// for its delays.
        /// </summary>
        private IApplicationServer _applicationServer;
        /// <summary>
        /// True from the first step of Sequence_PeriodicProgressTrigger until its loop ends.
        /// Sequence_UpdateProgress checks it so that only one trigger sequence is started.
        /// </summary>
        private bool          _progressTriggerSequenceRunning;

        /// <summary>
        /// The sequence domain the periodic trigger runs in, built from the host runtime
        /// information and the fixed name "UserInteractionManager".
        /// </summary>
        private readonly string _progressSequenceDomain;
        #endregion Readonly Fields
        #region Constructors

        public UserInteractionManagerActionLayer(FdtOutgoingCallAdapterBase adapter, HostRuntimeInformation hostRuntimeInformation)
        {
            _fdtOutgoingCallAdapter = adapter;
            _hostRuntimeInformation = hostRuntimeInformation;
            // Computed once here so that every periodic trigger started later uses the same
            // domain.
            _progressSequenceDomain = HostSequenceDomainName.GetName(hostRuntimeInformation, "UserInteractionManager");
            _progressMutex = new CoRoutineMutex("UserInteractionManagerActionLayer-ProgressMutex");
        }
        #endregion Constructors


        #region Non-Public Methods
        /// <summary>
        /// Sets the references at most once. A second call fails the DbC check, and a null server
        /// is rejected, but a null dataset is allowed.
        /// </summary>
        internal void InitReferences(
            IApplicationServer             applicationServer,
            RootDataObject moduleDataset            )
        {
            DbC.RequireParameterNotNull(this, applicationServer);
            // Keeps the server reference fixed while a trigger sequence may be using it.
            DbC.Require(this, _applicationServer == null, "Application server is already set.");

            _applicationServer = applicationServer;
            _moduleDataset = moduleDataset;
        }
        #endregion Non-Public Methods
        #region Non-Public Methods

        /// <summary>
        /// Entry point that CoRoutine calls on every start and resumption. It rebuilds the typed
        /// arguments from SequenceParameters, which the Impl method writes back before it suspends.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_ShowErrorMessage_Proxy_8B76F1ED(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            // Index 0 must hold a boxed int and index 1 a CallRuntimeInformation, or these casts
            // throw.
            Sequence_ShowErrorMessage_Impl_8B76F1ED(context , ((int)(sequenceParameters[0])) , ((CallRuntimeInformation)(sequenceParameters[1])) );
        }
        /*
         * Start a sequence by calling this function:
         * Sequence_ShowErrorMessage(null or context, Parameter1, Parameter2, ...)
         */
        public void Sequence_ShowErrorMessage(
                                 SequenceContext context
            , int clientRequestId
            , CallRuntimeInformation call
            )
        {
            // The proxy, not the Impl method, is registered, so that resumption can run without
            // the caller's original arguments.
            SequenceFunction sequence = Sequence_ShowErrorMessage_Proxy_8B76F1ED;

            if(context == null)
                context = new SequenceContext();

            // A context whose sequence has already finished cannot be reused, so the caller must
            // pass null or a fresh context.
            if (context.IsDisposed())
            { 
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequence;

            // The arguments passed here become SequenceParameters, which the proxy reads back in
            // this same order.
            CoRoutine.ExecuteSequence(context, clientRequestId , call);
        }
        /// <summary>
        /// Positions: 0 sends the error message, 1 answers the messaging service, 2 answers the FDT
        /// caller. Any position above 2 means the sequence is over.
        /// </summary>
        private void Sequence_ShowErrorMessage_Impl_8B76F1ED(SequenceContext context
            , int clientRequestId
            , CallRuntimeInformation call
            )
        {
            // A negative position means CoRoutine never started this context.
            if (context.ExecutionPosition < 0)
            { 
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            //Local variables:
            MessageExecutionProvidedService executionProvidedMessaging = default(MessageExecutionProvidedService);
            CoDIAException responseCode = default(CoDIAException);
            ShowErrorMessageResponse response = default(ShowErrorMessageResponse);
            CallRuntimeInformation coDIACallRuntime = default(CallRuntimeInformation);
            AsyncResult asynchronousResult = default(AsyncResult);
            CallRuntimeInformation fdtResponse = default(CallRuntimeInformation);
            Object[] responseParameters = default(Object[]);
            Object[] fdtResponseParameters = default(Object[]);

            // On resumption, restores the locals in the reverse of the order they were pushed
            // before suspending, since the context stores them as a stack.
            if (context.ExecutionPosition != 0)
            {
                fdtResponseParameters = (object[])context.PopObject();
                responseParameters = (object[])context.PopObject();
                fdtResponse = (CallRuntimeInformation)context.PopObject();
                asynchronousResult = (AsyncResult)context.PopObject();
                coDIACallRuntime = (CallRuntimeInformation)context.PopObject();
                response = (ShowErrorMessageResponse)context.PopObject();
                responseCode = (CoDIAException)context.PopObject();
                executionProvidedMessaging = (MessageExecutionProvidedService)context.PopObject();
            }

            int position = context.ExecutionPosition;
            // Only positions 0, 1 and 2 exist, so a call after completion throws instead of
            // sending a second reply.
            if (position > 2)
            {
                throw new ExecutionFinishedException();
            }

            bool suspended = false;

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                // A messaging-service request has the service object at parameter 0 and the title
                // and description at 1 and 2. Any other request starts the texts at 0, which is
                // why the offset passed below differs.
                if (call.DTMStateMachineSignal == CoDIASignals.MessagingPort.MessagingService.ShowErrorMessage.Request)
                {
                    //Set Sequence_Parameters
                    DbC.Assert(this, 
                        call.DestinationMethodParameters[0] is IMessagingServer,
                        "Wrong response type found.");

                    // Kept so that the reply at position 1 goes back to the same service instance
                    // that made the request.
                    executionProvidedMessaging = call.DestinationMethodParameters[0] as MessageExecutionProvidedService;

                    // Uses the context's RequestIdentifier, not clientRequestId, so the frame
                    // application's answer continues this sequence.
                    RequestFdtErrorMessage(context.RequestIdentifier, call, 1);

                    //Signit: Yield
                    context.Yield();
                    // A true result means the answer has not arrived yet. The locals are then
                    // saved below and the method returns, to be resumed at position 1.
                    suspended = context.WaitForResponse(1);
                    position = 1;
                }
                else
                {
                    RequestFdtErrorMessage(context.RequestIdentifier, call, 0);

                    //Signit: Yield
                    context.Yield();
                    suspended = context.WaitForResponse(2);
                    position = 2;
                }

                // The answer was already there, so execution falls through into the reply block
                // within this same call.
                if (!suspended)
                {
                    context.BreakAfterYield = true;
                }
            }

            if (!suspended)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                // The messaging service receives a ShowErrorMessageResponse carrying the frame
                // application's response code. The FDT caller instead gets only an AsyncResult for
                // its clientRequestId.
                if (position == 1)
                {
                    //Set ShowErrorMessageResponse
                    responseCode = context.ExecutionResult.ResponseCode;
                    response = new ShowErrorMessageResponse(context.RequestIdentifier, responseCode);
                    responseParameters = new Object[] { response };
                    coDIACallRuntime = new CallRuntimeInformation(CoDIASignals.MessagingPort.MessagingService.ShowErrorMessage.Response, responseParameters);
                    // Replies with the caller's clientRequestId, not the context's
                    // RequestIdentifier, which was only used toward the frame application.
                    executionProvidedMessaging.Execute(  clientRequestId , coDIACallRuntime);
                }
                else
                {
                    // This path does not pass on the frame application's response code; the
                    // AsyncResult carries only the request id.
                    asynchronousResult = new AsyncResult(clientRequestId);
                    fdtResponseParameters = new Object[] { asynchronousResult };
                    fdtResponse = call.CreateResponse(fdtResponseParameters);
                    _fdtOutgoingCallAdapter.Execute(  clientRequestId , fdtResponse);
                }

                context.ExecutionState = SequenceContext.SequenceExecutionState.DoneWithoutError;

                return;
            }

            // Reached only when suspended. The push order must be the exact reverse of the pops at
            // the top of this method.
            context.PushObject(executionProvidedMessaging);
            context.PushObject(responseCode);
            context.PushObject(response);
            context.PushObject(coDIACallRuntime);
            context.PushObject(asynchronousResult);
            context.PushObject(fdtResponse);
            context.PushObject(responseParameters);
            context.PushObject(fdtResponseParameters);
            // Saves the arguments for the proxy to read on resumption.
            context.SequenceParameters[0] = clientRequestId;
            context.SequenceParameters[1] = call;
        }

        /// <summary>
        /// Reads a title and a description from two consecutive parameters, starting at parsOffs,
        /// and raises the frame application's error-message callback. Both must be
        /// LocalizedStringValue instances, otherwise the "as" casts give null and the DbC check
        /// fails.
        /// </summary>
        private void RequestFdtErrorMessage(int clientRequestId, CallRuntimeInformation call, int parsOffs)
        {
            LocalizedStringValue title = call.DestinationMethodParameters[parsOffs] as LocalizedStringValue;
            LocalizedStringValue description = call.DestinationMethodParameters[parsOffs + 1] as LocalizedStringValue;
            // Checked before any text is built, because ErrorMessage dereferences both values.
            DbC.RequireParameterNotNull(this, title, description);
            _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnErrorMessageRequest(null,
                clientRequestId, DtmReference(), ErrorMessage(title, description));
        }

        /// <summary>
        /// Builds the shown text from an optional device/tag header line, an optional translated
        /// title line and the description. For device "Pump", tag "P1", title "Fault" and
        /// description "Overrange" with a resource manager, the result is "Pump (Tag: P1): ", then
        /// "Fault", then "Overrange", each on its own line.
        /// </summary>
        private string ErrorMessage(LocalizedStringValue title, LocalizedStringValue description)
        {
            StringBuilder errorMessage = new StringBuilder();
            // With no module dataset, the header line with the device name and tag is left out
            // entirely.
            if (_moduleDataset != null)
            {
                errorMessage.Append(_moduleDataset.DeviceApplicationInformation.DeviceName);
                errorMessage.Append(" (Tag: ");
                errorMessage.Append(_hostRuntimeInformation.FdtTag);
                errorMessage.Append("): ");
                errorMessage.Append(Environment.NewLine);
            }

            // An empty title, or no resource manager, drops the title line. The description is
            // still written.
            if ((!title.Value.IsEmpty()) && (_hostRuntimeInformation.ResourceManager != null))
            {
                errorMessage.Append(_hostRuntimeInformation.ResourceManager.GetString(title.Value));
                errorMessage.Append(Environment.NewLine);
            }

            // Without a resource manager, the description falls back to its DefaultText, while the
            // title is simply omitted.
            if (_hostRuntimeInformation.ResourceManager != null)
                errorMessage.Append(_hostRuntimeInformation.ResourceManager.GetString(description.Value));
            else
                errorMessage.Append(description.Value.DefaultText);

            return errorMessage.ToString();
        }

        /// <summary>
        /// Resumption entry for the input-dialog sequence. It unpacks the same two parameters, in
        /// the same order, as the error-message proxy.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_ShowInputDialog_Proxy_5A0DD682(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_ShowInputDialog_Impl_5A0DD682(context , ((int)(sequenceParameters[0])) , ((CallRuntimeInformation)(sequenceParameters[1])) );
        }
        /*
         * Start a sequence by calling this function:
         * Sequence_ShowInputDialog(null or context, Parameter1, Parameter2, ...)
         */
        public void Sequence_ShowInputDialog(
                                 SequenceContext context
            , int clientRequestId
            , CallRuntimeInformation call
            )
        {
            SequenceFunction sequence = Sequence_ShowInputDialog_Proxy_5A0DD682;

            if(context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
            { 
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequence;

            CoRoutine.ExecuteSequence(context, clientRequestId , call);
        }
        /// <summary>
        /// Same three-position layout as the error-message sequence. The frame application's answer
        /// here is an XML result document that HandleContinueShowInputDialog passes in.
        /// </summary>
        private void Sequence_ShowInputDialog_Impl_5A0DD682(SequenceContext context
            , int clientRequestId
            , CallRuntimeInformation call
            )
        {
            if (context.ExecutionPosition < 0)
            { 
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            //Local variables:
            MessageExecutionProvidedService executionProvidedMessaging = default(MessageExecutionProvidedService);
            CallRuntimeInformation coDIACallRuntime = default(CallRuntimeInformation);
            CallRuntimeInformation fdtResponse = default(CallRuntimeInformation);
            Object[] responseParameters = default(Object[]);
            Object[] fdtResponseParameters = default(Object[]);

            if (context.ExecutionPosition != 0)
            {
                fdtResponseParameters = (object[])context.PopObject();
                responseParameters = (object[])context.PopObject();
                fdtResponse = (CallRuntimeInformation)context.PopObject();
                coDIACallRuntime = (CallRuntimeInformation)context.PopObject();
                executionProvidedMessaging = (MessageExecutionProvidedService)context.PopObject();
            }

            int position = context.ExecutionPosition;
            if (position > 2)
            {
                throw new ExecutionFinishedException();
            }

            bool suspended = false;

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                // A messaging-service request has the service object at parameter 0. The five
                // dialog parameters then start at 1, and otherwise at 0.
                if (call.DTMStateMachineSignal == CoDIASignals.MessagingPort.MessagingService.ShowInputDialog.Request)
                {
                    //Set Sequence_Parameters
                    executionProvidedMessaging = call.DestinationMethodParameters[0] as MessageExecutionProvidedService;

                    // Sends the dialog under the context's RequestIdentifier.
                    // HandleContinueShowInputDialog later uses that id to resume this sequence.
                    RequestFdtUserDialogRequest(context.RequestIdentifier, call, 1);

                    //Signit: Yield
                    context.Yield();
                    suspended = context.WaitForResponse(1);
                    position = 1;
                }
                else
                {
                    RequestFdtUserDialogRequest(context.RequestIdentifier, call, 0);

                    //Signit: Yield
                    context.Yield();
                    suspended = context.WaitForResponse(2);
                    position = 2;
                }

                if (!suspended)
                {
                    context.BreakAfterYield = true;
                }
            }

            if (!suspended)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                // Both reply paths carry the same ShowInputDialogResponse, built from the stored
                // result. They differ only in the receiver: the messaging service or the FDT
                // outgoing adapter.
                if (position == 1)
                {
                    //Set ShowInputDialogResponse
                    responseParameters = new Object[] { CoDiaShowInputDialogResponseFromFdtResponse(context) };
                    // Reports Success at call level even when the dialog failed, because any error
                    // travels inside the ShowInputDialogResponse.
                    coDIACallRuntime = call.CreateResponse(CoDIAException.Success, responseParameters);
                    executionProvidedMessaging.Execute( clientRequestId , coDIACallRuntime);
                }
                else
                {
                    //Set ShowInputDialogResponse
                    fdtResponseParameters = new Object[] { CoDiaShowInputDialogResponseFromFdtResponse(context) };
                    // Here the response is built with CreateResponse, like the messaging path,
                    // unlike the error-message sequence, which wraps an AsyncResult.
                    fdtResponse = call.CreateResponse(CoDIAException.Success, fdtResponseParameters);
                    _fdtOutgoingCallAdapter.Execute(  clientRequestId , fdtResponse);
                }

                context.ExecutionState = SequenceContext.SequenceExecutionState.DoneWithoutError;

                return;
            }

            context.PushObject(executionProvidedMessaging);
            context.PushObject(coDIACallRuntime);
            context.PushObject(fdtResponse);
            context.PushObject(responseParameters);
            context.PushObject(fdtResponseParameters);
            context.SequenceParameters[0] = clientRequestId;
            context.SequenceParameters[1] = call;
        }

        /// <summary>
        /// Expects five consecutive parameters from parsOffs onward: title, description, icon,
        /// buttons and default button. The last three are unboxed with hard casts, so a wrong type
        /// throws InvalidCastException.
        /// </summary>
        private void RequestFdtUserDialogRequest(int clientRequestId, CallRuntimeInformation call, int parsOffs)
        {
            LocalizedStringValue title = call.DestinationMethodParameters[parsOffs] as LocalizedStringValue;
            LocalizedStringValue description = call.DestinationMethodParameters[parsOffs + 1] as LocalizedStringValue;
            // Unlike RequestFdtErrorMessage, there is no null check on title or description here.
            // FdtUserMessage reads their Value directly.
            InputDialogIcon icon = (InputDialogIcon)call.DestinationMethodParameters[parsOffs + 2];
            InputDialogButtons buttons = (InputDialogButtons)call.DestinationMethodParameters[parsOffs + 3];
            InputDialogButton defaultButton = (InputDialogButton)call.DestinationMethodParameters[parsOffs + 4];
            _fdtOutgoingCallAdapter.FrameApplicationCallbacks.UserDialogRequest(null,
                clientRequestId, DtmReference(), FdtUserMessage(title, description, icon, buttons, defaultButton));
        }

        /// <summary>
        /// Called when the frame application answers a dialog. It resumes the waiting sequence
        /// identified by callIdentifier with Success and the result document string, which
        /// CoDiaShowInputDialogResponseFromFdtResponse later reads back from ExecutionResult.
        /// </summary>
        public void HandleContinueShowInputDialog(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, callRuntimeInformation);
            DbC.Ensure(this, callRuntimeInformation.DestinationMethodParameters.Length > 0, "ShowInputDialogContinueResponse requires having 1 parameter.");
            DbC.RequireParameterNotNull(this, callRuntimeInformation.DestinationMethodParameters[0]);
            DbC.Require(this, callRuntimeInformation.DestinationMethodParameters[0] is string, "requestId requires to be string (fdtXmlDocument).");
            // The document string becomes the sequence's execution result, and parseResult turns
            // it into the chosen button.
            CoRoutine.ContinueSequence(callIdentifier, CoDIAException.Success, (string)callRuntimeInformation.DestinationMethodParameters[0]);
        }


        /// <summary>
        /// Registers a new progress handle whose title is resolved through the resource manager.
        /// The requester gets the handle in an AsyncResult, and a merge run is then started in the
        /// caller's sequence domain. The title must be parameter 0 and the visibility flag, as a
        /// boxed bool, parameter 1.
        /// </summary>
        internal void CreateProgress(string sequenceDomain, int id, ISignalConnector source, CallRuntimeInformation call)
        {
            ProgressInformationHandle progress = new ProgressInformationHandle(call.DestinationMethodParameters[0] as LocalizedStringValue);
            // Requires a non-null resource manager, unlike ErrorMessage, which checks for one.
            string title = _hostRuntimeInformation.ResourceManager.GetString(((LocalizedStringValue)call.DestinationMethodParameters[0]).Value);
            bool visible = (bool)call.DestinationMethodParameters[1];

            // Hashtable.Add throws if this handle is already a key.
            _progress.Add(progress, new ProgressDescriptor(title, visible));
            // The requester receives its handle before the merge runs, so it can update the
            // progress at once.
            source.Execute(id,  call.CreateResponse(new AsyncResult(id, CoDIAException.Success, progress)));
            // Each change starts its own merge sequence. The mutex inside orders these runs.
            Sequence_UpdateProgress(new SequenceContext(sequenceDomain));
        }

        /// <summary>
        /// Sets one handle's value (0 to 100) and starts a merge. An unknown handle or a value
        /// above 100 gets an InvalidProgressHandleException response and changes nothing.
        /// </summary>
        internal void UpdateProgress(string sequenceDomain, int id, ISignalConnector source, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, call);
            DbC.RequireParameterNotNull(this, call.DestinationMethodParameters);
            DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Three destination parameters expected!");

            DbC.Require(this, call.DestinationMethodParameters[0] is ProgressInformationHandle, "Expexted ProgressInformationHandle!");
            // Unboxing needs a boxed uint exactly. Any other numeric type throws.
            uint value = (uint)call.DestinationMethodParameters[1];
            ProgressDescriptor progress = _progress[call.DestinationMethodParameters[0]] as ProgressDescriptor;

            // A handle already pruned after reaching 100 is also unknown here, so updates after
            // completion are rejected.
            if ((progress == null) || (value > 100))
            {
                source.Execute(id, call.CreateResponse(new AsyncResult(id, new InvalidProgressHandleException())));
                return;
            }

            // Only the stored value changes here; the frame application sees it when the following
            // merge reports.
            progress.Value = value;
            source.Execute(id, call.CreateResponse(new AsyncResult(id, CoDIAException.Success)));
            Sequence_UpdateProgress(new SequenceContext(sequenceDomain));
        }

        /// <summary>
        /// Ends a progress report by setting its value to 100, which makes the next merge remove
        /// it. An unknown or already removed handle gets an InvalidProgressHandleException
        /// response.
        /// </summary>
        internal void CloseProgress(string sequenceDomain, int id, ISignalConnector source, CallRuntimeInformation call)
        {
            DbC.RequireParameterNotNull(this, call);
            DbC.RequireParameterNotNull(this, call.DestinationMethodParameters);
            DbC.Require(this, call.DestinationMethodParameters.Length == 1, "One destination parameters expected!");

            DbC.Require(this, call.DestinationMethodParameters[0] is ProgressInformationHandle, "Expexted ProgressInformationHandle!");
            ProgressDescriptor progress = _progress[call.DestinationMethodParameters[0]] as ProgressDescriptor;

            if (progress == null)
            {
                source.Execute(id, call.CreateResponse(new AsyncResult(id, new InvalidProgressHandleException())));
                return;
            }

            // The entry stays in the table until the merge started below removes it.
            progress.Value = 100;
            source.Execute(id, call.CreateResponse(new AsyncResult(id, CoDIAException.Success)));
            Sequence_UpdateProgress(new SequenceContext(sequenceDomain));
        }

        /// <summary>
        /// Passed with every frame-application callback to say which DTM the call is for.
        /// </summary>
        private DtmReference DtmReference()
        {
         return _hostRuntimeInformation.DtmReference;
        }

        /// <summary>
        /// Builds the FDT user-message XML for a dialog, formats it to a string and, when XML
        /// validation is switched on, checks it against the user-message schema. The title gets the
        /// FDT tag appended, for example "Confirm (P1)".
        /// </summary>
        private string FdtUserMessage(LocalizedStringValue title, LocalizedStringValue description, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
        {
            // Requires a resource manager, because both texts are resolved through it with no
            // fallback.
            XmlDocument userMessage = PrireLin.Services.Extensions.Fdt.Helper.UserMessage.CreateDocument(icon, buttons, defaultButton, _hostRuntimeInformation.ResourceManager.GetString(title.Value) + " (" + _hostRuntimeInformation.FdtTag + ")", _hostRuntimeInformation.ResourceManager.GetString(description.Value));
            string message = XmlDocumentFormatter.Format(userMessage);

            // Validation runs only when the host enables it. A failure is reported through
            // DbC.Fail with the full document.
            if (_hostRuntimeInformation.XmlValidation)
            {
                FdtDocumentValidator validation = new PrireLin.Services.Extensions.Fdt.Helper.FdtDocumentValidator(message,
                    "x-schema:FDTUserMessageSchema.xml");

                if (!validation.ValidationResult().IsSuccess())
                    DbC.Fail(this, "Validation of user message document failed: " + message);
            }
            return message;
        }

        /// <summary>
        /// Turns the frame application's answer into a ShowInputDialogResponse. A failed response
        /// code is passed on with Option1 as the button. On success the XML result is parsed, and
        /// any parse error replaces the success code.
        /// </summary>
        private ShowInputDialogResponse CoDiaShowInputDialogResponseFromFdtResponse(SequenceContext context)
        {
            CoDIAException result = context.ExecutionResult.ResponseCode;
            // The result document is read only when the response code is a success. Otherwise
            // ExecutionResult may hold no string.
            if (result.IsSuccess())
            {
                InputDialogButton button;
                result = parseResult((string)context.ExecutionResult.ToObject(), out button);
                return new ShowInputDialogResponse(context.RequestIdentifier, result, button);
            }
            // Option1 fills the button slot when there is no usable answer. Receivers must check
            // the result code before trusting the button.
            return new ShowInputDialogResponse(context.RequestIdentifier, result, InputDialogButton.Option1);
        }

        /// <summary>
        /// Parses the frame application's result document and returns the selected button through
        /// the out parameter. On any exception it returns a HostException holding the document
        /// instead of throwing, and the button stays Option1.
        /// </summary>
        private CoDIAException parseResult(string document, out InputDialogButton result)
        {
            result = InputDialogButton.Option1;
            try
            {
                FdtXmlDocument userResult = new PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument(document,
                    "x-schema:FDTUserMessageSchema.xml");
                if (_hostRuntimeInformation.XmlValidation)
                    DbC.Assert(this, userResult.Valid, "Validation of user dialog result document failed: " + document);
                result = PrireLin.Services.Extensions.Fdt.Helper.UserMessage.GetResultMessage(userResult);

            }
            catch (Exception e)
            {
                // Catching every exception also covers a failed validation assert when that assert
                // throws, so the dialog still gets a response.
                return new HostException("Exception while parsing ShowInputDialog request result: " + document, e);
            }
            return   CoDIAException.Success ;
        }


        /// <summary>
        /// Resumption entry for the periodic trigger. It takes no parameters, so the unpacked array
        /// is not used.
        /// </summary>
        [SequenceImplementationFound()]
        private void Sequence_PeriodicProgressTrigger_Proxy_0C8896E4(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_PeriodicProgressTrigger_Impl_0C8896E4(context );
        }
        /*
         * Start a sequence by calling this function:
         * Sequence_PeriodicProgressTrigger(null or context)
         */
        private void Sequence_PeriodicProgressTrigger(
                                 SequenceContext context
            )
        {
            SequenceFunction sequence = Sequence_PeriodicProgressTrigger_Proxy_0C8896E4;

            if(context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
            { 
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequence;

            CoRoutine.ExecuteSequence(context);
        }
        /// <summary>
        /// Loops while progress handles exist. Each pass waits 200 ms through the timer service
        /// (position 1), then runs a child Sequence_UpdateProgress and waits for it (position 2).
        /// Because the merge enforces the one-second interval, a 200 ms tick sends at most about
        /// once per second until a value reaches 100.
        /// </summary>
        private void Sequence_PeriodicProgressTrigger_Impl_0C8896E4(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            { 
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            int position = context.ExecutionPosition;
            if (position > 2)
            {
                throw new ExecutionFinishedException();
            }

            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                Log.Info(this, "Start Sequence_PeriodicProgressTrigger");
                // Set before the first wait, so merge runs that happen during the delay do not
                // start a second trigger.
                _progressTriggerSequenceRunning = true;
            }

            // On resumption the position is non-zero, so the loop is entered to finish the
            // interrupted pass even if the table has just been emptied.
            while ((position != 0) || (this._progress.Count > 0))
            {
                // A 200 ms delay requested under this sequence's RequestIdentifier. Its completion
                // resumes the sequence at position 1.
                if (position == 0)
                {
                    //DelayBlock
                    ((ITimerServer)_applicationServer).DelayRequest(context.RequestIdentifier, ModuleInformation.ModuleName, TimeSpan.FromMilliseconds(200));
                    context.Yield();
                    // Returning here leaves the sequence suspended. It has no locals to save,
                    // because the loop only needs the position.
                    if (context.WaitForResponse(1))
                    {
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 1;
                }

                if (position == 1)
                {
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    {
                        Debugger.Break();
                    }

                    // Stops as soon as the merges have removed every handle, for example after
                    // every handle was closed during the delay.
                    if (this._progress.Count <= 0)
                    {
                        break;
                    }

                    // The merge runs as a child of this context, so the trigger waits for it to
                    // finish (position 2) before starting the next delay.
                    Sequence_UpdateProgress(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 2;
                }

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                // Returns to the delay step for the next pass.
                position = 0;
            }

            // Cleared only here, so a merge that finds handles again afterwards starts a new
            // trigger.
            _progressTriggerSequenceRunning = false;
            Log.Info(this, "End Sequence_PeriodicProgressTrigger");

            context.ExecutionState = SequenceContext.SequenceExecutionState.DoneWithoutError;
        }

        [SequenceImplementationFound()]
        private void Sequence_UpdateProgress_Proxy_19F5B1BA(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            Sequence_UpdateProgress_Impl_19F5B1BA(context );
        }
        /*
         * Start a sequence by calling this function:
         * Sequence_UpdateProgress(null or context)
         */
        private void Sequence_UpdateProgress(
                                 SequenceContext context
            )
        {
            SequenceFunction sequence = Sequence_UpdateProgress_Proxy_19F5B1BA;

            if(context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
            { 
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequence;

            CoRoutine.ExecuteSequence(context);
        }
        /// <summary>
        /// Merges all progress entries into one frame-application progress call while holding
        /// _progressMutex. Positions: 1 resumes after the mutex was granted, 2 resumes after the
        /// progress call was answered. Every normal exit releases the mutex, and the locals are
        /// saved so the merge loop state survives a suspension.
        /// </summary>
        private void Sequence_UpdateProgress_Impl_19F5B1BA(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            { 
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            //Local variables:
            UInt32 value = default(UInt32);
            Boolean visible = default(Boolean);
            String title = default(String);
            ProgressInformationHandle[] coll = default(ProgressInformationHandle[]);
            ProgressInformationHandle handle = default(ProgressInformationHandle);
            ProgressDescriptor descriptor = default(ProgressDescriptor);
            ProgressInformationHandle[] CollectionWithIndex_0_collection = default(ProgressInformationHandle[]);
            int CollectionWithIndex_0_index = default(int);

            if (context.ExecutionPosition != 0)
            {
                // Popped in the reverse of the push order at the end of this method.
                CollectionWithIndex_0_index = (int)context.PopObject();
                CollectionWithIndex_0_collection = (ProgressInformationHandle[])context.PopObject();
                descriptor = (ProgressDescriptor)context.PopObject();
                handle = (ProgressInformationHandle)context.PopObject();
                coll = (ProgressInformationHandle[])context.PopObject();
                title = (String)context.PopObject();
                visible = (Boolean)context.PopObject();
                value = (UInt32)context.PopObject();
            }

            int position = context.ExecutionPosition;
            if (position > 2)
            {
                throw new ExecutionFinishedException();
            }

            bool suspended = false;

            //GuardBlock
            if (position == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }

                //Mutex:AquireMutex
                if (_progressMutex.WaitOne(context.RequestIdentifier))
                {
                    // A true result from WaitOne means the mutex could not be taken yet, so the
                    // sequence yields and resumes at position 1 once it is granted. A false result
                    // continues at position 0 with the mutex held.
                    context.Yield();
                    suspended = context.WaitForResponse(1);
                    if (!suspended)
                    {
                        context.BreakAfterYield = true;
                        position = 1;
                    }
                }
            }

            if (!suspended)
            {
                if (position != 0)
                {
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    {
                        Debugger.Break();
                    }
                }

                // After the progress call was answered (position 2), the merge is already done.
                // Only the trigger check and the mutex release remain.
                bool checkPeriodicTrigger = (position == 2);

                // With an empty table nothing is sent, and checkPeriodicTrigger stays false unless
                // the position was 2.
                if ((position != 2) && (this._progress.Count > 0))
                {
                    checkPeriodicTrigger = true;

                    // The merge starts from 100 and keeps the minimum, so the reported value is
                    // that of the slowest handle.
                    value = 100;
                    visible = false;
                    title = null;
                    //Set UpdateProgressRequest
                    coll = new ProgressInformationHandle[_progress.Keys.Count];
                    // Copies the keys first, because entries are removed from the Hashtable inside
                    // the loop.
                    _progress.Keys.CopyTo(coll, 0);
                    CollectionWithIndex_0_collection = coll;
                    // Example: A at 40 and visible, and B at 100 and hidden, give value 40,
                    // visible true, title "A, B", and B is removed. On the next merge only A is
                    // reported.
                    for (CollectionWithIndex_0_index = 0; (CollectionWithIndex_0_index < CollectionWithIndex_0_collection.Length); CollectionWithIndex_0_index = (CollectionWithIndex_0_index + 1))
                    {
                        handle = (ProgressInformationHandle)CollectionWithIndex_0_collection[CollectionWithIndex_0_index];
                        descriptor = _progress[handle] as ProgressDescriptor;
                        if(descriptor.Visible)visible = true;
                        value = (UInt32)Math.Min(value, descriptor.Value);
                        // Removal happens after the entry's value and title are included, so a
                        // completed handle is still reported once, at 100.
                        if (descriptor.Value >= 100) _progress.Remove(handle);
                        if (title == null) title = descriptor.Title; else title = title + ", " + descriptor.Title;
                    }
                    // A merged value of 100 means every entry was at 100 and was removed, so the
                    // final report is always sent hidden.
                    if (value == 100)
                    {
                        DbC.Assert(this, _progress.Count == 0, "Progress hash must be empty now");
                        visible = false;
                    }
                    // Example: with the previous send at t=0, a merge at t=0.6 with value 40 is
                    // skipped, one at t=1.2 is sent, and a value of 100 is sent at once.
                    if ((DateTime.Now - _lastProgressTime > _progressMinInterval) || (value == 100))
                    {
                        _lastProgressTime = DateTime.Now;
                        if (title != null)
                        {
                            // Sent under the context's RequestIdentifier; the answer resumes at
                            // position 2. The value is cast to short, and at most 100 reaches this
                            // point.
                            _fdtOutgoingCallAdapter.FrameApplicationCallbacks.OnProgressRequest(null, context.RequestIdentifier, _hostRuntimeInformation. DtmReference, title, (short)value, visible);
                            context.Yield();
                            suspended = context.WaitForResponse(2);
                            if (!suspended)
                            {
                                context.BreakAfterYield = true;
                                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                                {
                                    Debugger.Break();
                                }
                            }
                        }
                    }
                }

                if (!suspended)
                {
                    //Compose: Call
                    if (checkPeriodicTrigger
                        && (_progressTriggerSequenceRunning == false)
                        && (_hostRuntimeInformation.FrameApplicationInformation. SendProgressPeriodically)
                        )
                    {
                        // Runs in the shared _progressSequenceDomain, not in this merge's domain,
                        // and only when the frame application asks for periodic progress.
                        Sequence_PeriodicProgressTrigger(new SequenceContext(_progressSequenceDomain));
                    }

                    //Mutex:ReleaseMutex
                    _progressMutex.ReleaseMutex();

                    // Releasing before this point lets a waiting merge run only after this one has
                    // finished reporting.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.DoneWithoutError;

                    return;
                }
            }

            // Reached only when suspended while waiting for the mutex or the progress answer. The
            // mutex is then still held or still requested.
            context.PushObject(value);
            context.PushObject(visible);
            context.PushObject(title);
            context.PushObject(coll);
            context.PushObject(handle);
            context.PushObject(descriptor);
            context.PushObject(CollectionWithIndex_0_collection);
            context.PushObject(CollectionWithIndex_0_index);
        }
        #endregion Non-Public Methods

        #region Nested Types

        /// <summary>
        /// State of one open progress handle. Title and visibility are fixed at creation, and Value
        /// is changed by UpdateProgress and CloseProgress.
        /// </summary>
        private class ProgressDescriptor
        {
            public readonly String Title;
            public readonly Boolean Visible;
            /// <summary>
            /// Kept within 0 to 100 by UpdateProgress's range check and CloseProgress. Reaching 100
            /// marks the entry for removal at the next merge.
            /// </summary>
            public UInt32 Value;

            public ProgressDescriptor(String title, Boolean visible)
            {
                Title = title;
                Visible = visible;
                Value = 0;
            }
        }
        #endregion Nested Types
    }
}
