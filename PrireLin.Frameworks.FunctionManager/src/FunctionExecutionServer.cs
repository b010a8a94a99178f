/*
 * Routes function invocations, cancels, progress and completion between requesting clients and the
 * places a function runs. GUI functions go to a host function execution server, and non-GUI
 * functions go to a service obtained by opening a port through the application server. Every
 * multi-step operation is a resumable sequence: a Sequence_X method starts it through
 * StartSequence, a Proxy unpacks SequenceParameters, and the Impl method switches on
 * ExecutionPosition, saving its locals on the context whenever it has to wait. Each started
 * function is kept by handle in two shared maps, filled by FunctionStarted and cleared by
 * FunctionStopped, and the cancel, non-GUI finish and terminate-all sequences take that handle's
 * mutex first. Initialize must run before any request, and the activation flag gates only new
 * invocations.
 */
using System;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService;
using static BrinoLin.Services.Implementation.Clients.Infrastructure.Base.ServiceProviderClientData;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using PrireLin.DataTypes;
using PrireLin.Services.Implementation.Application;
using PrireLin.Services.Implementation.Application.UserInteraction;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using CancelResponse = BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData.CancelResponse;
using CreateProgressResponse = BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService.ProgressInformationClientData.CreateProgressResponse;
using InvokeFunctionResponse = BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData.InvokeFunctionResponse;

namespace PrireLin.Frameworks.FunctionManager
{
	/// <summary>
	/// Serves many clients at once. All mutable state is the two handle-keyed maps below, the
	/// activation flag and the collaborators passed to Initialize. Every sequence reads or changes
	/// the maps from coroutine steps, and the per-handle CoRoutineMutex decides in which order the
	/// steps of different sequences on one handle run.
	/// </summary>
	internal class FunctionExecutionServer : IFunctionExecutionMultiClientServer, IDisposable
    {
        /// <summary>
        /// Maps the handle of each started function to its RunningFunctionDescriptor. An entry
        /// exists from a successful invoke response (FunctionStarted) until the finished
        /// notification is processed (FunctionStopped). The HybridDictionary indexer returns null
        /// for an unknown handle, and the lookups below rely on that instead of checking Contains.
        /// </summary>
        private readonly HybridDictionary _handleToRunningFunctionDescriptorMap = new HybridDictionary();
        /// <summary>
        /// Holds one CoRoutineMutex per handle, created and removed together with the descriptor
        /// entry. Cancel, non-GUI finish and terminate-all steps for the same handle therefore run
        /// one after another instead of interleaving at their yield points.
        /// </summary>
        private readonly HybridDictionary _handleToMutexMap = new HybridDictionary();

        /// <summary>
        /// Returns a snapshot of the running descriptors, copied into a fresh array so that callers
        /// and event handlers can keep it while the map changes. It is empty when nothing runs, and
        /// its order is whatever order the dictionary enumerates in.
        /// </summary>
        public RunningFunctionDescriptor[] RunningFunctions
        {
            get
            {
                RunningFunctionDescriptor[] ret = new RunningFunctionDescriptor[_handleToRunningFunctionDescriptorMap.Count];
                _handleToRunningFunctionDescriptorMap.Values.CopyTo(ret, 0);
                return ret;
            }
        }

        /// <summary>
        /// Handler signature for the start and stop events. runningFunctions is the snapshot taken
        /// after the map was updated, so it includes a function that just started and excludes one
        /// that just stopped.
        /// </summary>
        public delegate void FunctionStartedStoppedDelegate(FunctionInstanceHandle handle, PrireLinFunctionDescriptor descriptor, RunningFunctionDescriptor[] runningFunctions);

        /// <summary>
        /// Raised from FunctionStarted and FunctionStopped, which run inside sequence steps, so
        /// handlers run on whatever thread is executing that step.
        /// </summary>
        public event FunctionStartedStoppedDelegate FunctionStartedEvent;
        public event FunctionStartedStoppedDelegate FunctionStoppedEvent;

        /// <summary>
        /// Receives the map's entry count after every start or stop, cast to uint.
        /// </summary>
        public delegate void RunningFunctionsCountChangedDelegate(uint count);
        public event RunningFunctionsCountChangedDelegate RunningFunctionsCountChangedEvent;

        /// <summary>
        /// The collaborators and names below are set only by Initialize and have no defaults, so
        /// the sequences need Initialize to have run first. _hostProgressServer is the only one
        /// checked for null before use.
        /// </summary>
        DataContainer _functionDataContainer;
        FunctionManager _functionManager;
        IApplicationServer _applicationServer;
        IProgressInformationServer _hostProgressServer;
        string _moduleName;
        /// <summary>
        /// Domain given to the SequenceContext objects this class creates itself, for finished
        /// notifications, progress updates and terminate-all. Contexts passed in by callers keep
        /// their own domain.
        /// </summary>
        string _sequenceDomain;

        /// <summary>
        /// Host server. GUI functions are invoked and cancelled on it, both on request and during
        /// terminate-all.
        /// </summary>
        IFunctionExecutionServer _host;

        /// <summary>
        /// Read only at the start of an invoke request. While it is false, new invocations are
        /// refused, but cancels, progress and finished notifications for functions already running
        /// are still processed.
        /// </summary>
        bool _activated;

        /// <summary>
        /// Only stores references; nothing is validated or started here. moduleName is used both to
        /// open and release ports and as the prefix of every per-function mutex name.
        /// </summary>
        public void Initialize(DataContainer functionDataContainer, FunctionManager functionManager, IApplicationServer applicationServer, IFunctionExecutionServer host, IProgressInformationServer hostProgressServer, string moduleName, string sequenceDomain)
        {
            _functionDataContainer = functionDataContainer;
            _functionManager = functionManager;
            _applicationServer = applicationServer;
            _moduleName = moduleName;
            _sequenceDomain = sequenceDomain;
            _host = host;
            _hostProgressServer = hostProgressServer;
        }


        /// <summary>
        /// Each client handed out here routes its FunctionFinished event to GuiFunctionFinished.
        /// Non-GUI completions arrive instead through the separate client built per invocation in
        /// Sequence_InvokeNonGuiFunctionImpl.
        /// </summary>
        public IFunctionExecutionClient GetClient()
        {
            FunctionExecutionClient client = new FunctionExecutionClient();
            client.FunctionFinished += new FunctionExecutionClient.FunctionFinishedEventHandler(GuiFunctionFinished);
            return client;
        }

        /// <summary>
        /// Clears Requester on every descriptor that still points at the departing client, so later
        /// progress and finished notifications skip it instead of calling it. Only a property of
        /// each value is assigned; the map itself is not modified while Values is enumerated.
        /// </summary>
        public void ClientRemoved(IFunctionExecutionClient client)
        {
            foreach (RunningFunctionDescriptor desc in _handleToRunningFunctionDescriptorMap.Values)
                if (desc.Requester == client)
                    desc.Requester = null;
        }


        /// <summary>
        /// Only sets the flag read by Sequence_InvokeFunctionRequestImpl. Functions that are
        /// already running are unaffected by Activate or Deactivate.
        /// </summary>
        public void Activate()
        {
            _activated = true;
        }

        public void Deactivate()
        {
            _activated = false;
        }


        /// <summary>
        /// Common entry point for every sequence in this class. The arguments are handed to
        /// CoRoutine.ExecuteSequence, and each Proxy reads them back from SequenceParameters by
        /// position, so the argument order here must match the casts in the matching Proxy.
        /// </summary>
        private static void StartSequence(SequenceContext context, SequenceFunction sequenceFunction, params object[] sequenceParameters)
        {
            // A null context is replaced by a SequenceContext without a domain. The notification
            // and shutdown paths avoid this by passing contexts created with _sequenceDomain.
            if (context == null)
                context = new SequenceContext();
            // A context whose sequence already finished cannot be reused; callers must pass a new
            // context, or null, to run the sequence again.
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }


        /// <summary>
        /// Cancels a running function by its handle. client may be null; then no CancelResponse is
        /// sent, and the outcome is reported only through SetSequenceResult.
        /// </summary>
        public void Sequence_CancelRequest(SequenceContext context, IFunctionExecutionClient client, int requestId, FunctionInstanceHandle functionHandle)
        {
            StartSequence(context, Sequence_CancelRequestProxy, client, requestId, functionHandle);
        }

        /// <summary>
        /// Re-entry point of the cancel sequence. It casts SequenceParameters back to typed
        /// arguments each time the sequence runs or resumes.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_CancelRequestProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CancelRequestImpl(context, (IFunctionExecutionClient)parameters[0], (int)parameters[1], (FunctionInstanceHandle)parameters[2]);
        }

        /// <summary>
        /// Position 0 takes the handle's mutex. Position 1 looks the function up and forwards the
        /// cancel either to the host (GUI) or to the function's own server (non-GUI). Position 2
        /// relays the cancel result to the client and releases the mutex. An unknown handle ends at
        /// position 1 with FunctionNotFoundException.
        /// </summary>
        private void Sequence_CancelRequestImpl(SequenceContext context, IFunctionExecutionClient client, int requestId, FunctionInstanceHandle functionHandle)
        {
            CoRoutineMutex mutex = null;
            RunningFunctionDescriptor runningFunction = null;
            // This flag is not saved on suspension. A resume at position 1 can only follow a mutex
            // wait, so its initial true is correct then, and position 0 sets it to false when no
            // wait happens.
            bool mutexWaited = true;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;
            // On resume, the saved locals come back off the context stack in reverse push order:
            // runningFunction was pushed last, so it is popped first.
            if (context.ExecutionPosition != 0)
            {
                runningFunction = (RunningFunctionDescriptor)context.PopObject();
                mutex = (CoRoutineMutex)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    // Hook for automatic debugger breaks. Every step calls it on entry so that a
                    // debugger can stop at each resumption point.
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // A handle with no mutex entry skips locking. Because both maps are filled and
                    // cleared together, such a handle then normally takes the not-running branch
                    // at position 1.
                    mutex = (CoRoutineMutex)_handleToMutexMap[functionHandle];
                    // WaitOne returning true means this sequence has to wait under its request
                    // identifier and continue at position 1. A false result, or a missing mutex,
                    // means it continues without waiting.
                    if (mutex != null && mutex.WaitOne(context.RequestIdentifier) == true)
                    {
                        Log.Debug(this, "Sequence_CancelRequest of function " + functionHandle + " needs to wait for mutex");
                        context.Yield();
                        // When WaitForResponse returns true, break leaves the switch, the locals
                        // are saved at the end of the method, and a later re-entry starts at
                        // position 1. When it returns false, BreakAfterYield is set and execution
                        // goes straight on into case 1 within this same call. Every wait in this
                        // class uses this pattern.
                        if (context.WaitForResponse(1))
                            break;
                        context.BreakAfterYield = true;
                    }
                    else
                        mutexWaited = false;
                    // Both paths, a wait answered at once and no wait at all, continue in case 1
                    // here without leaving the method.
                    goto case 1;

                case 1:
                    // The break hook is skipped when control falls through from case 0 without a
                    // wait, because case 0 already ran it in this call.
                    if (mutexWaited && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    // Passes a fresh snapshot of the running functions to the manager's
                    // InternalChecks before the handle is looked up.
                    _functionManager.InternalChecks(RunningFunctions);
                    runningFunction = _handleToRunningFunctionDescriptorMap[functionHandle] as RunningFunctionDescriptor;
                    if (runningFunction != null)
                    {
                        // Recording the canceller lets the finished handlers notify it as well
                        // when it is a different client from the original requester.
                        if (client != null)
                            runningFunction.CloseRequester = client;

                        // GUI functions were started on the host, so the host is asked to cancel
                        // them. Non-GUI functions carry the server obtained when their port was
                        // opened.
                        if (runningFunction.Descriptor.IsGuiFunction)
                        {
                            Log.Debug(this, "Cancel running GUI function on host: " + runningFunction.Descriptor.InternalName + " Handle: " + functionHandle);
                            _host.CancelRequest(context.RequestIdentifier, functionHandle);
                        }
                        else
                        {
                            Log.Debug(this, "Cancel running non-GUI function (on server requested via port alias" + runningFunction.PortAlias + "): " + runningFunction.Descriptor.InternalName + " Handle: " + functionHandle);
                            runningFunction.Server.CancelRequest(context.RequestIdentifier, functionHandle);
                        }
                        // This sequence resumes on the cancel response, not when the function
                        // ends. The running entry stays in the map until the finished notification
                        // calls FunctionStopped.
                        context.Yield();
                        if (context.WaitForResponse(2))
                            break;
                        context.BreakAfterYield = true;
                        goto case 2;
                    }

                    // Function is not running
                    Log.Warn(this, "Try to cancel an unknown handle: " + functionHandle);
                    // Unknown handle: the client, when there is one, and the sequence result both
                    // get a FunctionNotFoundException, and a mutex is released only if one was
                    // found at position 0.
                    if (client != null)
                        client.CancelResponse(requestId, new FunctionNotFoundException(), functionHandle);
                    context.SetSequenceResult(new FunctionNotFoundException(), functionHandle);

                    if (mutex != null)
                        mutex.ReleaseMutex();
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                case 2:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    // Forwards the response code of the cancel request unchanged, whether it
                    // reports success or failure.
                    if (client != null)
                        client.CancelResponse(requestId, context.ExecutionResult.ResponseCode, functionHandle);
                    context.SetSequenceResult(context.ExecutionResult.ResponseCode, functionHandle);

                    // The mutex is released only after the client was answered. A finished
                    // notification for the same handle that is waiting on the mutex therefore runs
                    // after the cancel response.
                    if (mutex != null)
                        mutex.ReleaseMutex();
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    // A position past the last step means the sequence had already finished and
                    // was entered again.
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep local variables and parameters until execution resumes
            context.PushObject(mutex);
            // Saved in the order mutex, then runningFunction. The pops at the top of the method
            // must stay in exactly the reverse order.
            context.PushObject(runningFunction);
            // The parameters are written back so that the Proxy passes the same values again on
            // re-entry.
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = requestId;
            context.SequenceParameters[2] = functionHandle;
        }

        /// <summary>
        /// Looks the function up by its internal name and starts the GUI or non-GUI child sequence.
        /// That child answers the client itself; this sequence only waits for it.
        /// </summary>
        public void Sequence_InvokeFunctionRequest(SequenceContext context, IFunctionExecutionClient client, int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
        {
            StartSequence(context, Sequence_InvokeFunctionRequestProxy, client, requestId, functionIdentifier, parameters);
        }

        [SequenceImplementationFound]
        private void Sequence_InvokeFunctionRequestProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InvokeFunctionRequestImpl(context, (IFunctionExecutionClient)parameters[0], (int)parameters[1], (FunctionIdentifier)parameters[2], (FunctionParameters)parameters[3]);
        }

        /// <summary>
        /// Position 0 validates the request and starts a child sequence. Position 1 only marks the
        /// sequence finished. Refusals (deactivated, unknown name, disabled) answer both the client
        /// and the sequence result with an exception and a null handle.
        /// </summary>
        private void Sequence_InvokeFunctionRequestImpl(SequenceContext context, IFunctionExecutionClient client, int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
        {
            PrireLinFunctionDescriptor descriptor = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;
            if (context.ExecutionPosition != 0)
            {
                descriptor = (PrireLinFunctionDescriptor)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    _functionManager.InternalChecks(RunningFunctions);
                    Log.Info(this, "InvokeFunctionRequest: " + functionIdentifier.FunctionName);
                    if (_activated)
                    {
                        // Linear scan for the first descriptor whose InternalName equals the
                        // requested name. With duplicate names the earliest entry wins. Every
                        // entry is cast to PrireLinFunctionDescriptor before it is compared.
                        DataTypes.FunctionDescriptor[] functions = _functionDataContainer.Functions.Value;
                        for (int i = 0; i < functions.Length; i++)
                        {
                            PrireLinFunctionDescriptor function = (PrireLinFunctionDescriptor)functions[i];
                            if (function.InternalName == functionIdentifier.FunctionName)
                            {
                                descriptor = function;
                                break;
                            }
                        }

                        if (descriptor != null)
                        {
                            if (descriptor.Enabled)
                            {
                                // Descriptors that declare parameters wrap the caller's parameters
                                // in CoDIAValueFunctionParameters. The reassigned value is what
                                // reaches the child sequence and what is saved on suspension.
                                if (descriptor.Parameter != null)
                                    parameters = new CoDIAValueFunctionParameters(parameters, descriptor.Parameter);

                                // The child runs on context.NewChild(). This sequence then yields
                                // and continues at position 1 before it finishes.
                                if (descriptor.IsGuiFunction)
                                    Sequence_InvokeGuiFunction(context.NewChild(), descriptor, requestId, client, parameters);
                                else // Non GUI Function
                                    Sequence_InvokeNonGuiFunction(context.NewChild(), descriptor, requestId, client, parameters);

                                context.Yield();
                                if (context.WaitForResponse(1))
                                    break;
                                context.BreakAfterYield = true;
                                goto case 1;
                            }
                            else // Function is disabled
                            {
                                // Disabled functions are refused with
                                // CannotExecuteFunctionException. The client and the sequence
                                // result each receive their own exception instance.
                                Log.Error(this, "InvokeFunctionRequest: Function is disabled: " + descriptor.InternalName);
                                if (client != null)
                                    client.InvokeFunctionResponse(requestId, new CannotExecuteFunctionException("Function is disabled"), null);
                                context.SetSequenceResult(new CannotExecuteFunctionException("Function is disabled"), null);
                                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                                return;
                            }
                        }
                        else // Function has been not found
                        {
                            Log.Error(this, "InvokeFunctionRequest: Function does not exist: " + functionIdentifier.FunctionName);
                            if (client != null)
                                client.InvokeFunctionResponse(requestId, new FunctionNotFoundException("Function does not exist"), null);
                            context.SetSequenceResult(new FunctionNotFoundException("Function does not exist"), null);
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }
                    }
                    else // Function Manager has been deactivated
                    {
                        Log.Error(this, "InvokeFunctionRequest cannot be processed, FunctionExecutionServer is deactivated");
                        if (client != null)
                            client.InvokeFunctionResponse(requestId, new CannotExecuteFunctionException("FunctionExecutionServer is deactivated"), null);
                        context.SetSequenceResult(new CannotExecuteFunctionException("FunctionExecutionServer is deactivated"), null);
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    // Nothing is relayed here: the child sequence has already sent
                    // InvokeFunctionResponse and set its own result.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep local variables and parameters until execution resumes
            context.PushObject(descriptor);
            // parameters may by now be the wrapped CoDIAValueFunctionParameters, so the wrapped
            // value is what a resume sees.
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = requestId;
            context.SequenceParameters[2] = functionIdentifier;
            context.SequenceParameters[3] = parameters;
        }

		/// <summary>
		/// Starts a non-GUI function. It opens a port for the descriptor's port alias, obtains the
		/// IFunctionExecutionServer on that port, optionally creates a host progress entry, and
		/// then invokes the function there.
		/// </summary>
		void Sequence_InvokeNonGuiFunction(SequenceContext context, PrireLinFunctionDescriptor descriptor, int requestId, IFunctionExecutionClient client, FunctionParameters parameters)
		{
            StartSequence(context, Sequence_InvokeNonGuiFunctionProxy, descriptor, requestId, client, parameters);
        }

        [SequenceImplementationFound]
        private void Sequence_InvokeNonGuiFunctionProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InvokeNonGuiFunctionImpl(context, (PrireLinFunctionDescriptor)parameters[0], (int)parameters[1], (IFunctionExecutionClient)parameters[2], (FunctionParameters)parameters[3]);
        }

        /// <summary>
        /// Position 0 opens the port, 1 requests the service, 2 optionally creates host progress, 3
        /// invokes the function remotely, 4 evaluates the invoke response and closes the port on
        /// failure, and 5 answers the client. Seven locals are carried across suspensions.
        /// </summary>
        private void Sequence_InvokeNonGuiFunctionImpl(SequenceContext context, PrireLinFunctionDescriptor descriptor, int requestId, IFunctionExecutionClient client, FunctionParameters parameters)
        {
            FunctionExecutionClient nonGuiFunctionFinishedClient = null;
            OpenPortResponse openPortResponse = null;
            GetServiceResponse getFunctionExecutionResponse = null;
            IFunctionExecutionServer functionExecution = null;
            RunningFunctionDescriptor runningFunction = null;
            CreateProgressResponse createProgressResponse = null;
            InvokeFunctionResponse invokeFunctionResponse = null;
            // Neither flag is saved. A resume at position 3 only follows a progress request, and
            // one at position 5 only follows a close-port request, so the initial true is right
            // whenever those cases are re-entered. The fall-through paths set them to false
            // explicitly.
            bool progressRequested = true;
            bool closePortRequested = true;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;
            if (context.ExecutionPosition != 0)
            {
                // These pops reverse the push order at the end of the method; adding a local means
                // changing both lists in matching order.
                invokeFunctionResponse = (InvokeFunctionResponse)context.PopObject();
                createProgressResponse = (CreateProgressResponse)context.PopObject();
                runningFunction = (RunningFunctionDescriptor)context.PopObject();
                functionExecution = (IFunctionExecutionServer)context.PopObject();
                getFunctionExecutionResponse = (GetServiceResponse)context.PopObject();
                openPortResponse = (OpenPortResponse)context.PopObject();
                nonGuiFunctionFinishedClient = (FunctionExecutionClient)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    Log.Info(this, "InvokeNonGuiFunction: " + descriptor.NonGuiFunctionPortAlias);

                    // A dedicated client per invocation receives this function's finished and
                    // progress callbacks. It is passed with GetServiceRequest and later stored in
                    // runningFunction.Client, so the finished handler can detach it.
                    nonGuiFunctionFinishedClient = new FunctionExecutionClient();
                    nonGuiFunctionFinishedClient.FunctionFinished += new FunctionExecutionClient.FunctionFinishedEventHandler(NonGuiFunctionFinished);
                    nonGuiFunctionFinishedClient.Progress += new FunctionExecutionClient.ProgressEventHandler(NonGuiFunctionProgress);

                    // The port is opened under this module's name and the descriptor's port alias.
                    _applicationServer.OpenPortRequest(context.RequestIdentifier, _moduleName, descriptor.NonGuiFunctionPortAlias);
                    context.Yield();
                    if (context.WaitForResponse(1))
                        break;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "OpenPortRequest failed");
                    DbC.Assert(this, context.ExecutionResult.Result is OpenPortResponse, "Wrong response type");
                    // The PortId from this response identifies the port in GetServiceRequest, and
                    // later in the release and close requests.
                    openPortResponse = context.ExecutionResult.Result as OpenPortResponse;

                    Log.Debug(this, "InvokeNonGuiFunction: GetFunctionExecutionServer on port: " + openPortResponse.PortId);
                    // Requests the IFunctionExecutionServer service on that port and registers
                    // nonGuiFunctionFinishedClient as the callback client.
                    _applicationServer.GetServiceRequest(context.RequestIdentifier, openPortResponse.PortId, _moduleName, descriptor.NonGuiFunctionPortAlias, typeof(IFunctionExecutionServer), nonGuiFunctionFinishedClient);
                    context.Yield();
                    if (context.WaitForResponse(2))
                        break;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "GetServiceRequest failed");
                    DbC.Assert(this, context.ExecutionResult.Result is GetServiceResponse, "Wrong response type");
                    getFunctionExecutionResponse = context.ExecutionResult.Result as GetServiceResponse;

                    // Call interface

                    functionExecution = getFunctionExecutionResponse.ServiceServer as IFunctionExecutionServer;

                    // Created before the invoke so that the progress handle can be stored on it.
                    // It is added to the maps only if the invoke succeeds.
                    runningFunction = new RunningFunctionDescriptor(descriptor);
                    // Host progress is created only when the descriptor asks for it and a host
                    // progress server was supplied. Sequence_CloseNonGuiPortImpl tests the same
                    // condition to close it.
                    if (descriptor.RouteProgressToHost && _hostProgressServer != null)
                    {
                        _hostProgressServer.CreateProgressRequest(context.RequestIdentifier, new LocalizedStringValue(descriptor.Name));
                        context.Yield();
                        if (context.WaitForResponse(3))
                            break;
                        context.BreakAfterYield = true;
                    }
                    else
                        progressRequested = false;
                    goto case 3;

                case 3:
                    // The progress response is read only when progress was requested; otherwise
                    // ExecutionResult still holds the GetServiceRequest response.
                    if (progressRequested)
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            System.Diagnostics.Debugger.Break();
                        DbC.AssertResponseSuccess(this, context, "CreateProgressRequest failed");
                        createProgressResponse = context.ExecutionResult.Result as CreateProgressResponse;
                        runningFunction.HostProgressHandle = createProgressResponse.Handle;
                    }

                    Log.Debug(this, "InvokeNonGuiFunction: Invoke function on server");
                    // The remote server is addressed with FunctionNameInTargetServer, a separate
                    // property from the InternalName that clients use.
                    functionExecution.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier(descriptor.FunctionNameInTargetServer), parameters);
                    context.Yield();
                    if (context.WaitForResponse(4))
                        break;
                    context.BreakAfterYield = true;
                    goto case 4;

                case 4:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.Assert(this, context.ExecutionResult.Result is InvokeFunctionResponse, "Wrong response type");
                    invokeFunctionResponse = context.ExecutionResult.Result as InvokeFunctionResponse;

                    // These fields are filled before success is checked because the failure path
                    // hands runningFunction to Sequence_CloseNonGuiPort, which reads PortId and
                    // PortAlias.
                    runningFunction.Client = nonGuiFunctionFinishedClient;
                    runningFunction.PortId = openPortResponse.PortId;
                    runningFunction.PortAlias = descriptor.NonGuiFunctionPortAlias;
                    runningFunction.Requester = client;
                    runningFunction.Server = functionExecution;

                    // On success the handle is registered, and the port stays open until the
                    // finished notification. On failure the service is released and the port
                    // closed at once, through a child sequence.
                    if (invokeFunctionResponse.ResponseCode.IsSuccess())
                    {
                        FunctionStarted(invokeFunctionResponse.FunctionHandle, runningFunction);
                        Log.Info(this, "InvokeFunctionResponse: " + invokeFunctionResponse.ResponseCode);
                        closePortRequested = false;
                    }
                    else
                    {
                        Log.Error(this, "InvokeFunctionResponse: " + descriptor.FunctionNameInTargetServer + " Code: " + invokeFunctionResponse.ResponseCode);
                        Sequence_CloseNonGuiPort(context.NewChild(), runningFunction);
                        context.Yield();
                        if (context.WaitForResponse(5))
                            break;
                        context.BreakAfterYield = true;
                    }
                    goto case 5;

                case 5:
                    // The hook is skipped on the success path, which arrives here straight from
                    // case 4 with closePortRequested set to false.
                    if (closePortRequested && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    // The remote response code and handle are passed on unchanged to the client
                    // and to the sequence result, for success and failure alike.
                    if (client != null)
                        client.InvokeFunctionResponse(requestId, invokeFunctionResponse.ResponseCode, invokeFunctionResponse.FunctionHandle);
                    context.SetSequenceResult(invokeFunctionResponse.ResponseCode, invokeFunctionResponse.FunctionHandle);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep local variables and parameters until execution resumes
            context.PushObject(nonGuiFunctionFinishedClient);
            context.PushObject(openPortResponse);
            context.PushObject(getFunctionExecutionResponse);
            context.PushObject(functionExecution);
            context.PushObject(runningFunction);
            context.PushObject(createProgressResponse);
            context.PushObject(invokeFunctionResponse);
            // Parameters are written back at the same indices the Proxy reads.
            context.SequenceParameters[0] = descriptor;
            context.SequenceParameters[1] = requestId;
            context.SequenceParameters[2] = client;
            context.SequenceParameters[3] = parameters;
        }

        /// <summary>
        /// Handler of the per-invocation client. Each finished notification gets its own
        /// SequenceContext in _sequenceDomain, so the wait for the handle's mutex happens inside a
        /// sequence.
        /// </summary>
        private void NonGuiFunctionFinished(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            Sequence_NonGuiFunctionFinished(new SequenceContext(_sequenceDomain), result, functionHandle, functionResult);
        }

        private void Sequence_NonGuiFunctionFinished(SequenceContext context, CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            StartSequence(context, Sequence_NonGuiFunctionFinishedProxy, result, functionHandle, functionResult);
        }

        [SequenceImplementationFound]
        private void Sequence_NonGuiFunctionFinishedProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_NonGuiFunctionFinishedImpl(context, (CoDIAException)parameters[0], (FunctionInstanceHandle)parameters[1], (FunctionResult)parameters[2]);
        }

        /// <summary>
        /// Position 0 takes the handle's mutex. Position 1 detaches the client's handlers and
        /// closes the port. Position 2 notifies the requester and the canceller, removes the entry
        /// and releases the mutex.
        /// </summary>
        private void Sequence_NonGuiFunctionFinishedImpl(SequenceContext context, CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            CoRoutineMutex mutex = null;
            RunningFunctionDescriptor runningFunctionDesc = null;
            bool mutexWaited = true;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;
            if (context.ExecutionPosition != 0)
            {
                runningFunctionDesc = (RunningFunctionDescriptor)context.PopObject();
                mutex = (CoRoutineMutex)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();

                    mutex = (CoRoutineMutex)_handleToMutexMap[functionHandle];
                    if (mutex != null && mutex.WaitOne(context.RequestIdentifier) == true)
                    {
                        Log.Debug(this, "Sequence_NonGuiFunctionFinished of function " + functionHandle + " needs to wait for mutex");
                        context.Yield();
                        if (context.WaitForResponse(1))
                            break;
                        context.BreakAfterYield = true;
                    }
                    else
                        mutexWaited = false;
                    goto case 1;

                case 1:
                    if (mutexWaited && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    runningFunctionDesc = _handleToRunningFunctionDescriptorMap[functionHandle] as RunningFunctionDescriptor;
                    // The lookup happens only after the mutex is held, so a cancel sequence on the
                    // same handle has already finished with the entry. Unknown handles fail this
                    // assertion.
                    DbC.Assert(this, runningFunctionDesc != null, "Got FunctionFinishedNotification for unknown function");

                    Log.Info(this, "NonGuiFunctionFinished: " + runningFunctionDesc.Descriptor.InternalName + " Handle: " + functionHandle);
				    // Remove event handler in order destroy allready to leave, timing problems
                    runningFunctionDesc.Client.FunctionFinished -= new FunctionExecutionClient.FunctionFinishedEventHandler(NonGuiFunctionFinished);
                    // Removing a newly built delegate works because delegates with the same target
                    // and method compare equal to the ones added at invocation.
                    runningFunctionDesc.Client.Progress -= new FunctionExecutionClient.ProgressEventHandler(NonGuiFunctionProgress);

                    // Releases the service, closes the port and closes any host progress before
                    // anyone is told that the function finished.
                    Sequence_CloseNonGuiPort(context.NewChild(), runningFunctionDesc);
                    context.Yield();
                    if (context.WaitForResponse(2))
                        break;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    // Requester is null when the client was removed through ClientRemoved or the
                    // invoke had no client. CloseRequester is notified only when it is a different
                    // client, so no client is notified twice.
                    if (runningFunctionDesc.Requester != null)
                        runningFunctionDesc.Requester.FunctionFinishedNotification(result, functionHandle, functionResult);
                    else
                        Log.Info(this, "Request port was closed -> no FunctionFinishedNotification possible");

                    if (runningFunctionDesc.CloseRequester != null && runningFunctionDesc.CloseRequester != runningFunctionDesc.Requester)
                        runningFunctionDesc.CloseRequester.FunctionFinishedNotification(result, functionHandle, functionResult);

                    // Removes both map entries and raises the stop events. The local mutex
                    // reference is still released afterwards even though its map entry is already
                    // gone.
                    FunctionStopped(functionHandle, runningFunctionDesc);
                    if (mutex != null)
                        mutex.ReleaseMutex();
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep local variables and parameters until execution resumes
            context.PushObject(mutex);
            // mutex is pushed first and runningFunctionDesc last, matching the pops at the top of
            // the method.
            context.PushObject(runningFunctionDesc);
            context.SequenceParameters[0] = result;
            context.SequenceParameters[1] = functionHandle;
            context.SequenceParameters[2] = functionResult;
        }

        /// <summary>
        /// Runs synchronously for each progress callback, without taking the mutex. The handle is
        /// in the map only from FunctionStarted on, so a handle that is not registered fails the
        /// assertion.
        /// </summary>
        private void NonGuiFunctionProgress(FunctionInstanceHandle functionHandle, uint percent)
        {
            Log.Debug(this, "NonGuiFunctionProgress (" + functionHandle + "): " + percent);

            RunningFunctionDescriptor runningFunctionDesc = _handleToRunningFunctionDescriptorMap[functionHandle] as RunningFunctionDescriptor;
            DbC.Assert(this, runningFunctionDesc != null, "Got ProgressNotification for unknown function");

            // The requester receives the raw percent directly. The host progress update is started
            // separately below.
            if (runningFunctionDesc.Requester != null)
                runningFunctionDesc.Requester.ProgressNotification(functionHandle, percent);

            // HostProgressHandle is set only when host progress was created and is cleared once it
            // is closed, so after the port is closed no update is attempted.
            if (runningFunctionDesc.HostProgressHandle != null)
                Sequence_UpdateProgress(new SequenceContext(_sequenceDomain), runningFunctionDesc.HostProgressHandle, percent);
        }


        /// <summary>
        /// Sends one percent value to the host progress server and asserts success. Each call runs
        /// on the fresh context its caller created, so nothing waits on its outcome.
        /// </summary>
        private void Sequence_UpdateProgress(SequenceContext context, ProgressInformationHandle handle, uint percent)
        {
            StartSequence(context, Sequence_UpdateProgressProxy, handle, percent);
        }

        [SequenceImplementationFound]
        private void Sequence_UpdateProgressProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_UpdateProgressImpl(context, (ProgressInformationHandle)parameters[0], (uint)parameters[1]);
        }

        private void Sequence_UpdateProgressImpl(SequenceContext context, ProgressInformationHandle handle, uint percent)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    _hostProgressServer.UpdateProgressRequest(context.RequestIdentifier, handle, percent);
                    context.Yield();
                    if (context.WaitForResponse(1))
                        break;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.AssertResponseSuccess(this, context, "UpdateProgressRequest failed");
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep parameters until execution resumes
            context.SequenceParameters[0] = handle;
            // handle and percent are written back for re-entry at position 1.
            context.SequenceParameters[1] = percent;
        }


        /// <summary>
        /// Tears down a non-GUI function's remote resources. It is used both when the invoke fails
        /// and when the function finishes.
        /// </summary>
        private void Sequence_CloseNonGuiPort(SequenceContext context, RunningFunctionDescriptor runningFunctionDesc)
        {
            StartSequence(context, Sequence_CloseNonGuiPortProxy, runningFunctionDesc);
        }

        [SequenceImplementationFound]
        private void Sequence_CloseNonGuiPortProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_CloseNonGuiPortImpl(context, (RunningFunctionDescriptor)parameters[0]);
        }

        /// <summary>
        /// The order is: release the IFunctionExecutionServer service, then close the port, then,
        /// if progress was routed to the host, close it and clear HostProgressHandle. The single
        /// parameter is the only state, so nothing is pushed on suspension.
        /// </summary>
        private void Sequence_CloseNonGuiPortImpl(SequenceContext context, RunningFunctionDescriptor runningFunctionDesc)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    Log.Debug(this, "Sequence_CloseNonGuiPort: Release function execution service on port: " + runningFunctionDesc.PortId);
                    // The service is released with the same port id, module name, alias and
                    // interface type that were used to obtain it.
                    _applicationServer.ReleaseServiceRequest(context.RequestIdentifier, runningFunctionDesc.PortId, _moduleName, runningFunctionDesc.PortAlias, typeof(IFunctionExecutionServer));
                    context.Yield();
                    if (context.WaitForResponse(1))
                        break;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.AssertResponseSuccess(this, context, "ReleaseServiceRequest failed");

                    Log.Debug(this, "Sequence_CloseNonGuiPort: Close port: " + runningFunctionDesc.PortId);
                    _applicationServer.ClosePortRequest(context.RequestIdentifier, runningFunctionDesc.PortId);
                    context.Yield();
                    if (context.WaitForResponse(2))
                        break;
                    context.BreakAfterYield = true;
                    goto case 2;

                case 2:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.AssertResponseSuccess(this, context, "ClosePortRequest failed");
                    // This is the same test that decided at invoke time whether progress was
                    // created, so CloseProgressRequest is sent only for a progress entry that was
                    // requested.
                    if (runningFunctionDesc.Descriptor.RouteProgressToHost && _hostProgressServer != null)
                    {
                        _hostProgressServer.CloseProgressRequest(context.RequestIdentifier, runningFunctionDesc.HostProgressHandle);
                        context.Yield();
                        if (context.WaitForResponse(3))
                            break;
                        context.BreakAfterYield = true;
                        goto case 3;
                    }
                    // Without host progress, the sequence finishes right after the port is closed.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                case 3:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    DbC.AssertResponseSuccess(this, context, "CloseProgressRequest failed");
                    // Clearing the handle stops NonGuiFunctionProgress from sending updates to a
                    // closed progress entry.
                    runningFunctionDesc.HostProgressHandle = null;
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep parameters until execution resumes
            context.SequenceParameters[0] = runningFunctionDesc;
        }

		/// <summary>
		/// Starts a GUI function on the host, identified by its InternalName together with the
		/// module that implements it.
		/// </summary>
		void Sequence_InvokeGuiFunction(SequenceContext context, PrireLinFunctionDescriptor descriptor, int requestId, IFunctionExecutionClient client, FunctionParameters parameters)
		{
            StartSequence(context, Sequence_InvokeGuiFunctionProxy, descriptor, requestId, client, parameters);
        }

        [SequenceImplementationFound]
        private void Sequence_InvokeGuiFunctionProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_InvokeGuiFunctionImpl(context, (PrireLinFunctionDescriptor)parameters[0], (int)parameters[1], (IFunctionExecutionClient)parameters[2], (FunctionParameters)parameters[3]);
        }

        private void Sequence_InvokeGuiFunctionImpl(SequenceContext context, PrireLinFunctionDescriptor descriptor, int requestId, IFunctionExecutionClient client, FunctionParameters parameters)
        {
            FunctionIdentifier functionId = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;
            if (context.ExecutionPosition != 0)
            {
                functionId = (FunctionIdentifier)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    Log.Info(this, "InvokeGuiFunction (on host): " + descriptor.InternalName + " implemented in: " + descriptor.GuiImplementedInModule);

                    functionId = new FunctionIdentifier(descriptor.InternalName, descriptor.GuiImplementedInModule);

                    _host.InvokeFunctionRequest(context.RequestIdentifier, functionId, parameters);
                    context.Yield();
                    if (context.WaitForResponse(1))
                        break;
                    context.BreakAfterYield = true;
                    goto case 1;

                case 1:
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    // The response is read before the success test because both outcomes forward
                    // its response code and handle to the client.
                    InvokeFunctionResponse invokeFunctionResponse = context.ExecutionResult.Result as InvokeFunctionResponse;
                    // Only success registers the function. The descriptor gets a Requester but no
                    // port, server or client, because GUI functions are cancelled and reported
                    // through the host.
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        RunningFunctionDescriptor runningFunction = new RunningFunctionDescriptor(descriptor);
                        runningFunction.Requester = client;
                        FunctionStarted(invokeFunctionResponse.FunctionHandle, runningFunction);
                    }
                    else
                        Log.Warn(this, "InvokeFunctionRequest on host failed: " + context.ExecutionResult.ResponseCode);

                    if (client != null)
                        client.InvokeFunctionResponse(requestId, invokeFunctionResponse.ResponseCode, invokeFunctionResponse.FunctionHandle);

                    context.SetSequenceResult(invokeFunctionResponse.ResponseCode, invokeFunctionResponse.FunctionHandle);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;

                default:
                    throw new ExecutionFinishedException();
            }

            // Suspended: keep local variables and parameters until execution resumes
            context.PushObject(functionId);
            // The parameters are written back for re-entry at position 1.
            context.SequenceParameters[0] = descriptor;
            context.SequenceParameters[1] = requestId;
            context.SequenceParameters[2] = client;
            context.SequenceParameters[3] = parameters;
        }

        /// <summary>
        /// Synchronous counterpart of the non-GUI finish path for functions started on the host. It
        /// takes no mutex and has no port to close; it only sends notifications and removes the map
        /// entries.
        /// </summary>
        private void GuiFunctionFinished(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            RunningFunctionDescriptor runningFunctionDesc = _handleToRunningFunctionDescriptorMap[functionHandle] as RunningFunctionDescriptor;
            DbC.Assert(this, runningFunctionDesc != null, "Got FunctionFinishedNotification for unknown function");

            if (runningFunctionDesc.Requester != null)
                runningFunctionDesc.Requester.FunctionFinishedNotification(result, functionHandle, functionResult);

            // The canceller is notified only when it is a different client from the requester.
            if (runningFunctionDesc.CloseRequester != null && runningFunctionDesc.CloseRequester != runningFunctionDesc.Requester)
                runningFunctionDesc.CloseRequester.FunctionFinishedNotification(result, functionHandle, functionResult);

        	FunctionStopped(functionHandle, runningFunctionDesc);
        }

        /// <summary>
        /// Shutdown entry point. It runs in a new context in _sequenceDomain, cancels each running
        /// GUI function on the host, and for non-GUI entries only takes and releases the mutex.
        /// </summary>
        public void TerminateAllRunningFunctions()
		{
            Sequence_TerminateAllRunningFunctions(new SequenceContext(_sequenceDomain));
        }

        void Sequence_TerminateAllRunningFunctions(SequenceContext context)
		{
            StartSequence(context, Sequence_TerminateAllRunningFunctionsProxy);
        }

        [SequenceImplementationFound]
        private void Sequence_TerminateAllRunningFunctionsProxy(SequenceContext context)
        {
            Sequence_TerminateAllRunningFunctionsImpl(context);
        }

        /// <summary>
        /// Loop state machine: position 0 starts the loop, 1 resumes after a mutex wait, and 2
        /// resumes after a host cancel. i and step record which handle and which per-handle step to
        /// continue with.
        /// </summary>
        private void Sequence_TerminateAllRunningFunctionsImpl(SequenceContext context)
        {
            FunctionInstanceHandle[] keyArray = null;
            FunctionInstanceHandle handle = null;
            CoRoutineMutex mutex = null;
            RunningFunctionDescriptor runningFunction = null;
            int i = 0;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.SynchronousMode;
            if (context.ExecutionPosition != 0)
            {
                // i is popped first because it was pushed last, and keyArray, pushed first, comes
                // off last.
                i = (int)context.PopObject();
                runningFunction = (RunningFunctionDescriptor)context.PopObject();
                mutex = (CoRoutineMutex)context.PopObject();
                handle = (FunctionInstanceHandle)context.PopObject();
                keyArray = (FunctionInstanceHandle[])context.PopObject();
            }

            // Positions above 2 mean that the sequence already finished.
            if (context.ExecutionPosition > 2)
                throw new ExecutionFinishedException();

            // step mirrors the resume position only for the first iteration after re-entry. It is
            // reset to 0 at the end of each iteration, so later handles start from the mutex step.
            int step = context.ExecutionPosition;
            if (step == 0)
            {
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // The keys are copied once so that the loop can suspend while FunctionStopped
                // removes entries. A handle that disappeared in the meantime gives null lookups
                // and is skipped without any request.
                keyArray = new FunctionInstanceHandle[_handleToRunningFunctionDescriptorMap.Keys.Count];
                _handleToRunningFunctionDescriptorMap.Keys.CopyTo(keyArray, 0);
            }

            for (; i < keyArray.Length; i++)
            {
                if (step == 0)
                {
                    handle = keyArray[i];

                    mutex = _handleToMutexMap[handle] as CoRoutineMutex;
                    // Same mutex rule as in cancel: true means wait, and this iteration resumes at
                    // position 1 with i unchanged.
                    if (mutex != null && mutex.WaitOne(context.RequestIdentifier) == true)
                    {
                        Log.Debug(this, "Sequence_TerminateAllRunningFunctions of function " + handle + " needs to wait for mutex");
                        context.Yield();
                        // break leaves the for loop without incrementing i, so the same handle is
                        // processed again on resume.
                        if (context.WaitForResponse(1))
                            break;
                        context.BreakAfterYield = true;
                        step = 1;
                    }
                }

                if (step == 1 && CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();

                // Skipped when resuming after the host cancel, because the cancel was already sent
                // for this handle.
                if (step != 2)
                {
                    runningFunction = (RunningFunctionDescriptor)_handleToRunningFunctionDescriptorMap[handle];
                    // Only GUI functions are cancelled here. Non-GUI entries and vanished handles
                    // go straight on to the mutex release.
                    if (runningFunction != null && runningFunction.Descriptor.IsGuiFunction)
                    {
                        Log.Warn(this, "Shutdown: Cancel running GUI function on host: " + runningFunction.Descriptor.InternalName);
                        _host.CancelRequest(context.RequestIdentifier, handle);
                        context.Yield();
                        if (context.WaitForResponse(2))
                            break;
                        context.BreakAfterYield = true;
                        step = 2;
                    }
                }

                if (step == 2)
                {
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        System.Diagnostics.Debugger.Break();
                    // Only the response type is checked; the response code of the cancel is not
                    // used.
                    DbC.AssertResponseType(this, context, typeof(CancelResponse));
                }

                // The mutex is released per handle before the loop moves on, so that function's
                // finished sequence can proceed while later handles are processed.
                if (mutex != null)
                    mutex.ReleaseMutex();
                step = 0;
            }

            // The loop only ends early when the sequence has to wait for a response
            if (i >= keyArray.Length)
            {
                // An empty map also finishes here at once, with nothing pushed.
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                return;
            }

            // Suspended: keep local variables until execution resumes
            context.PushObject(keyArray);
            context.PushObject(handle);
            context.PushObject(mutex);
            context.PushObject(runningFunction);
            // i is saved last so that it is popped first on resume.
            context.PushObject(i);
        }

        /// <summary>
        /// Registers a started function: its descriptor and a new CoRoutineMutex named after the
        /// module and the function's Name. For example, module Editor and function Print give
        /// Editor-Print-Mutex. The indexer overwrites any entry already stored for the same handle.
        /// Both maps are updated before the events fire.
        /// </summary>
        private void FunctionStarted(FunctionInstanceHandle handle, RunningFunctionDescriptor runningFunction)
		{
            _handleToRunningFunctionDescriptorMap[handle] = runningFunction;
            _handleToMutexMap[handle] = new CoRoutineMutex(_moduleName + "-" + runningFunction.Descriptor.Name + "-Mutex");
            if (FunctionStartedEvent != null)
                FunctionStartedEvent(handle, runningFunction.Descriptor, RunningFunctions);
            if (RunningFunctionsCountChangedEvent != null)
                RunningFunctionsCountChangedEvent((uint)_handleToRunningFunctionDescriptorMap.Count);
        }

        /// <summary>
        /// Removes both entries first, so the snapshot and count passed to the events already
        /// exclude this function. Remove does nothing for a handle that is not present.
        /// </summary>
        private void FunctionStopped(FunctionInstanceHandle handle, RunningFunctionDescriptor runningFunction)
		{
            Log.Info(this, "FunctionFinished: " + runningFunction.Descriptor.InternalName);

            _handleToRunningFunctionDescriptorMap.Remove(handle);
            _handleToMutexMap.Remove(handle);

            if (FunctionStoppedEvent != null)
                FunctionStoppedEvent(handle, runningFunction.Descriptor, RunningFunctions);
            if (RunningFunctionsCountChangedEvent != null)
                RunningFunctionsCountChangedEvent((uint)_handleToRunningFunctionDescriptorMap.Count);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
		
        /// <summary>
        /// The only disposal work is a contract check that no function is still registered. Entries
        /// are removed only by FunctionStopped, so every running function's finished notification
        /// must have been processed before Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
			if (disposing)
                DbC.Require(this, _handleToRunningFunctionDescriptorMap.Count == 0, "FunctionExecutionServer disposed although there were running functions"); 
        }
    }
}
