/*
 * Serves topology and DTM-access requests by running each one as a two-step resumable sequence
 * that sends a request signal through the topology manager connector and later reports the outcome
 * to the client. Each public request method creates a fresh SequenceContext in this instance's
 * domain and calls a private starter. The starter attaches a proxy delegate and passes an
 * arguments array to CoRoutine.ExecuteSequence. The proxy unpacks SequenceParameters by position
 * and calls the implementation, which sends the request or, at execution position 1, restores
 * saved locals and answers the client. Initialize must store the client first, and Execute hands
 * an incoming AsyncResult to CoRoutine.ContinueSequence.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager
{
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
    using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Logging;
    using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
    using BrinoLin.Services.Implementation;
    using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
    using TopologyManagementClientData = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
    using System;
    using System.Diagnostics;
    using BrinoLin.Services.Extension.Fdt.Topology;
    using BrinoLin.Services.AbstractService;

    /// <summary>
    /// Implements both ITopologyManagementServer and ISignalConnector over shared state: the
    /// connector, the domain name, and the client and server id set by Initialize. Each request has
    /// three private members (starter, proxy, implementation) that must agree on how many arguments
    /// there are and in what order. The starter fills an arguments array, the implementation writes
    /// SequenceParameters back when it suspends, and the proxy reads SequenceParameters by index.
    /// </summary>
    internal class TopologyManagementProvidedService : ServiceBase, BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer, ISignalConnector
    {
        /// <summary>
        /// Client that receives every response. Initialize sets it and Release sets it to null.
        /// Each sequence's response step calls through it with no null check, so it has to be set
        /// whenever a sequence reaches that step.
        /// </summary>
        BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementClient _TopologyManagementServiceClient;

        /// <summary>
        /// Connector that step 0 of every sequence uses to dispatch its request. The constructor
        /// requires it to be non-null, and it is readonly, so it is never replaced.
        /// </summary>
        private readonly TopologyManagerConnector _TopologyManagerConnector;

        /// <summary>
        /// Domain name given to every SequenceContext that the public request methods create. It is
        /// computed once in the constructor and is readonly afterwards.
        /// </summary>
        private readonly string SequenceDomainName;

        /// <summary>
        /// Server id stored by Initialize and returned by ServerIdentifier. Nothing else assigns
        /// it, so it reads 0 until Initialize runs.
        /// </summary>
        int _TopologyManagementServerId;

        #region Constructor

        /// <summary>
        /// Stores the connector and derives the sequence domain name. The client and the server id
        /// stay unset until Initialize is called.
        /// </summary>
        public TopologyManagementProvidedService(TopologyManagerConnector topologyManagerConnector,
            HostRuntimeInformation hostRuntimeInformation)
        {
            // Only the connector is checked here; hostRuntimeInformation is passed straight to
            // HostSequenceDomainName.GetName without a check.
            DbC.RequireParameterNotNull(this, topologyManagerConnector);
            _TopologyManagerConnector = topologyManagerConnector;
            // HostSequenceDomainName.GetName combines the fixed component label with the host
            // runtime information. The result is reused for every SequenceContext this instance
            // creates.
            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "TopologyManagementProvidedService");
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Must run before any sequence reaches its response step, because that step calls the
        /// client stored here. Calling it again replaces both the client and the server id.
        /// Sequences that are already suspended then answer the new client.
        /// </summary>
        public void Initialize(
            int serverId,
            BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementClient client)
        {
            // A null client is rejected here, at setup, instead of failing later inside a
            // sequence's response step.
            DbC.RequireParameterNotNull(this, client);
            _TopologyManagementServiceClient = client;
            _TopologyManagementServerId = serverId;
        }

        /// <summary>
        /// Clears the client but keeps the server id. Any sequence whose response step runs after
        /// this call finds _TopologyManagementServiceClient null when it tries to answer.
        /// </summary>
        public void Release()
        {
            _TopologyManagementServiceClient = null;
        }

        /// <summary>
        /// Returns the value passed to Initialize, or 0 if Initialize has not run.
        /// </summary>
        public int ServerIdentifier
        {
            get { return _TopologyManagementServerId; }
        }

        #endregion

        #region ITopologyManagementServer Members

        /// <summary>
        /// Exposes the client stored by Initialize. It is null before Initialize and after Release.
        /// </summary>
        public ITopologyManagementClient TopologyManagementClient
        {
            get { return _TopologyManagementServiceClient; }
        }

        #endregion

        #region ITopologyManagementServer Members

        /// <summary>
        /// If no nested call handle is given, substitutes a HostNestedCallHandle built from null,
        /// then starts the child-DTM query. The sequence's step 0 performs the same substitution,
        /// so on this path the handle it receives is already non-null.
        /// </summary>
        public void GetChildDtmsRequest(int requestId, NestedCallHandle nestedCallHandle,
            DtmChannel parentChannel)
        {
            NestedCallHandle localNestedCallHandle = nestedCallHandle;
            if (localNestedCallHandle == null)
            {
                localNestedCallHandle = new HostNestedCallHandle(null);
            }
            // Each call builds a new SequenceContext in this instance's domain. For calls coming
            // through here, the starter's null-context and disposed-context branches therefore
            // never trigger.
            Sequence_GetChildDtmRequest(
                new SequenceContext(SequenceDomainName),
                requestId, localNestedCallHandle, parentChannel);
        }

        /// <summary>
        /// Applies the same null-handle substitution as GetChildDtmsRequest, then starts the create
        /// sequence. The parent channel and the DTM type are passed through unchanged.
        /// </summary>
        public void CreateChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle,
            DtmChannel parentChannel,
            DtmType dtmType)
        {
            NestedCallHandle localNestedCallHandle = nestedCallHandle;
            if (localNestedCallHandle == null)
            {
                localNestedCallHandle = new HostNestedCallHandle(null);
            }
            // Because the context is new, each create request runs as its own independent sequence
            // and never continues an earlier one.
            Sequence_CreateChildDtmRequest(new SequenceContext(SequenceDomainName),
                requestId, localNestedCallHandle, parentChannel, dtmType);
        }

        /// <summary>
        /// Substitutes a missing handle, then starts the delete sequence. The DTM reference comes
        /// before the parent channel here, and that order is kept in the sequence's slots and in
        /// the signal arguments.
        /// </summary>
        public void DeleteChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle,
            DtmReference dtmReference, DtmChannel parentChannel)
        {
            NestedCallHandle localNestedCallHandle = nestedCallHandle;
            if (localNestedCallHandle == null)
            {
                localNestedCallHandle = new HostNestedCallHandle(null);
            }
            Sequence_DeleteChildDtmRequest(
                new SequenceContext(SequenceDomainName),
                requestId, localNestedCallHandle, dtmReference, parentChannel);
        }

        /// <summary>
        /// For the parent query this is the only place a null handle is replaced. The GetParentDtms
        /// sequence puts the handle it receives directly into its signal.
        /// </summary>
        public void GetParentDtmsRequest(int requestId, NestedCallHandle nestedCallHandle,
            DtmReference dtmReference)
        {
            NestedCallHandle localNestedCallHandle = nestedCallHandle;
            if (localNestedCallHandle == null)
            {
                localNestedCallHandle = new HostNestedCallHandle(null);
            }
            Sequence_GetParentDtmsRequest(new SequenceContext(SequenceDomainName),
                requestId, localNestedCallHandle, dtmReference);
        }

        /// <summary>
        /// Substitutes a missing handle and starts the DTM-types query. This request carries no
        /// payload besides the handle.
        /// </summary>
        public void GetDtmTypesRequest(int requestId, NestedCallHandle nestedCallHandle)
        {
            NestedCallHandle localNestedCallHandle = nestedCallHandle;
            if (localNestedCallHandle == null)
            {
                localNestedCallHandle = new HostNestedCallHandle(null);
            }
            Sequence_GetDtmTypesRequest(new SequenceContext(SequenceDomainName),
                requestId, localNestedCallHandle);
        }

        /// <summary>
        /// Passes the handle on exactly as received. On this path a null handle is replaced only
        /// later, inside the allocation sequence's step 0.
        /// </summary>
        public void AllocateDtmInstanceRequest(int requestId,
            NestedCallHandle nestedCallHandle, DtmReference dtmReference)
        {
            Sequence_AllocateDtmInstanceRequest(
                new SequenceContext(SequenceDomainName),
                requestId, nestedCallHandle, dtmReference);
        }

        /// <summary>
        /// Like allocation, no substitution happens here; the channels sequence replaces a null
        /// handle in its own step 0.
        /// </summary>
        public void GetDtmChannelsRequest(int requestId,
            NestedCallHandle nestedCallHandle, DtmInstance dtm)
        {
            Sequence_GetDtmChannelsRequest(
                new SequenceContext(SequenceDomainName),
                requestId, nestedCallHandle, dtm);
        }

        /// <summary>
        /// Neither this method nor its sequence replaces a null handle. The request signal
        /// therefore carries the handle exactly as passed, together with the instance and the path
        /// string.
        /// </summary>
        public void GetDtmParametersRequest(int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtmInstance, String path)
        {
            Sequence_GetDtmParametersRequest(
                new SequenceContext(SequenceDomainName),
                requestId, nestedCallHandle,
                dtmInstance, path);
        }

        /// <summary>
        /// No handle substitution happens anywhere on this path. Both the instance and the handle
        /// reach the release signal unchanged.
        /// </summary>
        public void ReleaseDtmInstanceRequest(int requestId,
            NestedCallHandle nestedCallHandle, DtmInstance dtmInstance)
        {
            Sequence_ReleaseDtmInstanceRequest(
                new SequenceContext(SequenceDomainName),
                requestId, nestedCallHandle, dtmInstance);
        }

        /// <summary>
        /// This class does not inspect the XML parameters string; it is forwarded to the
        /// SetDtmParameters signal as is. A null handle also goes through unchanged.
        /// </summary>
        public void SetDtmParametersRequest(int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtmInstance, string fdtXmlParametersDocument)
        {
            Sequence_SetDtmParametersRequest(
                new SequenceContext(SequenceDomainName),
                requestId, nestedCallHandle,
                dtmInstance, fdtXmlParametersDocument);
        }

        /// <summary>
        /// Starts the sequence that sends the AsyncExecuteDirect signal. Apart from that signal it
        /// matches ExecuteDirectRequest, and it also answers the client through
        /// ExecuteDirectResponse.
        /// </summary>
        public void AsyncExecuteDirectRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string functionName, string[] functionParameters)
        {
            // The function name and the parameter array are forwarded without being copied or
            // checked here.
            Sequence_AsyncExecuteDirectRequest(
                new SequenceContext(SequenceDomainName),
                 requestId, nestedCallHandle, dtmInstance, functionName, functionParameters);

        }

        /// <summary>
        /// Starts the sequence that sends the ExecuteDirect signal, using the same arguments and
        /// the same client response method as the asynchronous variant.
        /// </summary>
        public void ExecuteDirectRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string functionName, string[] functionParameters)
        {
            Sequence_ExecuteDirectRequest(
                new SequenceContext(SequenceDomainName),
                 requestId, nestedCallHandle, dtmInstance, functionName, functionParameters);

        }

        /// <summary>
        /// The only request without a nested call handle. It forwards the invoke id and the scan
        /// result string, and its sequence answers with the response code alone.
        /// </summary>
        public void OnScanResponseRequest(int requestId, string invokeId, string scanResultXml)
        {
            Sequence_OnScanResponseRequest(
                new SequenceContext(SequenceDomainName),
                    requestId,invokeId,scanResultXml);
        }

        #endregion

        #region ISignalConnector Members

        /// <summary>
        /// Receiving side for signal calls. It checks that exactly one AsyncResult arrived and
        /// passes it, together with callIdentifier, to CoRoutine.ContinueSequence. For example,
        /// DestinationMethodParameters of length 1 holding an AsyncResult passes the checks. Length
        /// 0 or 2, or a single element of another type, fails a DbC check before anything is
        /// continued.
        /// </summary>
        public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, callRuntimeInformation);
            // Checked separately because the length test on the next line dereferences the array.
            DbC.RequireParameterNotNull(this, callRuntimeInformation.DestinationMethodParameters);
            DbC.Require(this, callRuntimeInformation.DestinationMethodParameters.Length == 1,
                "Invalid amount of parameters.");
            // Once this type test passes, the as-cast below cannot produce null.
            DbC.Require(this, callRuntimeInformation.DestinationMethodParameters[0] is AsyncResult,
                "Parameter should be of the AsyncResult type.");

            // Continue the sequence execution
            CoRoutine.ContinueSequence(callIdentifier,
                callRuntimeInformation.DestinationMethodParameters[0] as AsyncResult);
        }

        #endregion


        #region sequence: Sequence_GetChildDtmRequest
        /// <summary>
        /// Two-step body of the child-DTM query. With position 0 it sends the GetChildDtms request,
        /// then either suspends (saving its state and returning) or falls through to the response
        /// step. With position 1 it restores its locals and goes straight to the response step.
        /// Trace: on the first run at position 0 there is no restore; it sends, WaitForResponse(1)
        /// is true, it pushes four objects and returns. On the next run at position 1 it pops those
        /// four, skips step 0, reads ExecutionResult, calls GetChildDtmsResponse and marks the
        /// sequence Finished.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetChildDtmRequest_Impl_BA712425(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmChannel parentChannel)
        {
            // Declared before the position checks so the restore block can assign it. When the
            // sequence suspends it still holds its default value, so the pushed copy only
            // preserves the stack layout; the response step overwrites it.
            TopologyManagementClientData.GetChildDtmsResponse getchilrenresponse = default(TopologyManagementClientData.GetChildDtmsResponse);

            // A negative position means the sequence was never started, so nothing is sent or
            // restored.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            // Set on every entry, including resumption. It becomes Finished only after the client
            // call returns, so if that call throws the state stays WaitingForResponse.
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            NestedCallHandle localNestedCallHandle;
            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Any nonzero position restores locals. The pop order (methodParameters, response,
            // callRuntimeInfo, handle) is the exact reverse of the push order below. Any saved
            // local that is added must be pushed and popped at mirrored positions.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.GetChildDtmsResponse)context.PopObject();
                callRuntimeInfo = (CallRuntimeInformation)context.PopObject();
                // The restored values are not read again by the response step; popping them only
                // keeps the saved objects in step with the pushes.
                localNestedCallHandle = (NestedCallHandle)context.PopObject();               

            }

            // Step 0 runs for any position other than 1. Negative values were rejected above and
            // values above 1 throw just below, so only position 0 actually executes the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:


                localNestedCallHandle = nestedCallHandle;
                // The substitution is made on a local. SequenceParameters[1] later saves the
                // caller's original handle, while the substituted handle is saved through
                // PushObject.
                if (localNestedCallHandle == null)
                {
                    localNestedCallHandle = new HostNestedCallHandle(null);
                }
                // The GetChildDtms request signal of TopologyManagementService. The connector
                // receives it wrapped in callRuntimeInfo.
                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetChildDtms.Request;
                // The signal arguments are positional: this service first, then the nested call
                // handle, then the parent channel. Reordering them changes what the receiving side
                // gets in each slot.
                methodParameters = new object[] {
                    this,
                    localNestedCallHandle,
                    parentChannel
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatch uses context.RequestIdentifier, not the client's requestId. The
                // requestId is used only to tag the client response and is saved in slot 0.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // When this returns true the sequence suspends: the locals are pushed, the
                // parameters are written back, and the method returns. A run that later enters
                // with position 1 goes through the restore block instead of sending again.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(localNestedCallHandle);
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Written back by index so the proxy can rebuild the typed call on resumption.
                    // Slots 0 to 2 match the starter's arguments array.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = parentChannel;
                    // Returning here leaves ExecutionState at WaitingForResponse, as set on entry.
                    return;
                }
                // No suspension took place, so control falls through to the response step in this
                // same call and reads context.ExecutionResult straight away.
                context.BreakAfterYield = true;
            }

            // The diagnostic break hook is checked again just before the response step, so the
            // resumed half can also stop in the debugger.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.GetChildDtmsResponse;
            // Answers the client with the original requestId, plus the response code and the child
            // list taken from the result object.
            _TopologyManagementServiceClient.GetChildDtmsResponse(requestId, getchilrenresponse.ResponseCode, getchilrenresponse.ChildDtms);

            // The sequence is marked finished only after the client has been answered.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Delegate given to the coroutine. It reads slot 0 as requestId, slot 1 as the handle and
        /// slot 2 as the parent channel, then calls the implementation. A slot order that no longer
        /// matches the starter makes these casts throw.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_GetChildDtmRequest_Proxy_BA712425(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmChannel parentChannel = (DtmChannel)context.SequenceParameters[2];

            Sequence_GetChildDtmRequest_Impl_BA712425(context, requestId, nestedCallHandle, parentChannel);
        }

        /// <summary>
        /// Starts the child-DTM query. It binds the proxy as the context's SequenceFunction and
        /// hands a three-slot arguments array to CoRoutine.ExecuteSequence.
        /// </summary>
        private void Sequence_GetChildDtmRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmChannel parentChannel)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetChildDtmRequest_Proxy_BA712425);

            // A null context is replaced by a SequenceContext without a domain name. The public
            // request method never passes null.
            if (context == null) context = new SequenceContext();
            // A context that has finished and been disposed cannot be reused; the message tells
            // the caller to create a new context or pass null.
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // The proxy is attached to the context before ExecuteSequence runs with it.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Slot count and order (requestId, handle, channel) must match the proxy's reads and
            // the implementation's write-back.
            Object[] arguments = new Object[3];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = parentChannel;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_GetDtmTypesRequest
        /// <summary>
        /// Same two-step shape as the child query, carrying only requestId and the handle. Step 0
        /// sends GetDtmTypes with this service and the handle. Step 1 answers GetDtmTypesResponse
        /// using the result's ResponseCode and DtmTypes.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetDtmTypesRequest_Impl_83500A9E(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle)
        {
            // Typed as GetDtmTypesResponse. It is only a placeholder until the response step reads
            // the real result.
            TopologyManagementClientData.GetDtmTypesResponse getchilrenresponse = default(TopologyManagementClientData.GetDtmTypesResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            NestedCallHandle localNestedCallHandle;
            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Pops four objects in reverse of the four pushes at suspension; the layout is the
            // same as in the child query.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.GetDtmTypesResponse)context.PopObject();
                callRuntimeInfo = (CallRuntimeInformation)context.PopObject();
                localNestedCallHandle = (NestedCallHandle)context.PopObject();

            }

            // Only position 0 gets through to the send; values above 1 throw
            // ExecutionFinishedException.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:


                localNestedCallHandle = nestedCallHandle;
                // A missing handle is replaced locally; slot 1 keeps the caller's original value.
                if (localNestedCallHandle == null)
                {
                    localNestedCallHandle = new HostNestedCallHandle(null);
                }
                // TopologyManagementService's GetDtmTypes signal.
                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetDtmTypes.Request;
                // Only two signal arguments here: this service and the handle.
                methodParameters = new object[] {
                    this,
                    localNestedCallHandle
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Sent under context.RequestIdentifier; requestId is kept back for the client
                // response.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // On suspension, four objects and two parameter slots are saved, and the proxy
                // reads exactly those two slots back.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(localNestedCallHandle);
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Slots 0 and 1 match the starter's two-element arguments array.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    return;
                }
                // Falls through to the response step in the same call when there was no
                // suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.GetDtmTypesResponse;
            // Forwards the response code and the type list from the result to the client under the
            // original requestId.
            _TopologyManagementServiceClient.GetDtmTypesResponse(requestId, getchilrenresponse.ResponseCode, getchilrenresponse.DtmTypes);

            // Finished is set only after the client call returns.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Rebuilds requestId and the handle from slots 0 and 1, then calls the implementation.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_GetDtmTypesRequest_Proxy_83500A9E(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];

            Sequence_GetDtmTypesRequest_Impl_83500A9E(context, requestId, nestedCallHandle);
        }

        /// <summary>
        /// Starts the DTM-types query with a two-slot arguments array.
        /// </summary>
        private void Sequence_GetDtmTypesRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetDtmTypesRequest_Proxy_83500A9E);

            // Only matters for callers that pass null; the public method always supplies a new
            // context.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // Binds the proxy before execution, in the same way as every other starter here.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            Object[] arguments = new Object[2];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_GetParentDtmRequest
        /// <summary>
        /// Unlike the child queries, this sequence keeps no local handle. It puts the
        /// nestedCallHandle parameter directly into the signal and relies on GetParentDtmsRequest
        /// having replaced null. It therefore saves three objects instead of four.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetParentDtmsRequest_Impl_D5B58AC2(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmReference dtmReference)
        {
            // Placeholder for the parent query result; it is pushed as its default value.
            TopologyManagementClientData.GetParentDtmsResponse getchilrenresponse = default(TopologyManagementClientData.GetParentDtmsResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, mirroring the three pushes at suspension; there is no handle to restore.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.GetParentDtmsResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetParentDtms.Request;
                // The raw nestedCallHandle parameter goes into the signal here, not a substituted
                // local copy.
                methodParameters = new object[] {
                    this,
                    nestedCallHandle,
                    dtmReference
                };
                // Wraps the GetParentDtms signal and its three arguments for the connector.
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves callRuntimeInfo, the response placeholder and methodParameters,
                // in that order.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Slots 0 to 2 hold requestId, the handle and the DTM reference, in the
                    // proxy's order.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmReference;
                    return;
                }
                // Falls through to the response step when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.GetParentDtmsResponse;
            // Answers through GetParentDtmResponse with the result's ParentDtm field and the
            // response code.
            _TopologyManagementServiceClient.GetParentDtmResponse(requestId, getchilrenresponse.ResponseCode, getchilrenresponse.ParentDtm);

            // Finished is set after the client call.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads requestId, the handle and the DTM reference from slots 0 to 2.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_GetParentDtmsRequest_Proxy_D5B58AC2(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmReference dtmReference = (DtmReference)context.SequenceParameters[2];

            Sequence_GetParentDtmsRequest_Impl_D5B58AC2(context, requestId, nestedCallHandle, dtmReference);
        }

        /// <summary>
        /// Starts the parent query with a three-slot arguments array.
        /// </summary>
        private void Sequence_GetParentDtmsRequest(
            SequenceContext context,
                int requestId,NestedCallHandle nestedCallHandle,
                DtmReference dtmReference)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetParentDtmsRequest_Proxy_D5B58AC2);

            // A null context becomes one without a domain name; the public path never passes null.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // Proxy bound before execution.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            Object[] arguments = new Object[3];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmReference;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_CreateChildDtmRequest
        /// <summary>
        /// Two-step create sequence. Step 0 sends CreateChildDtm with a substituted handle, the
        /// channel and the DTM type. Step 1 returns the result's DtmReference and response code to
        /// the client. It saves four objects and four parameter slots when it suspends.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_CreateChildDtmRequest_Impl_9B1758D6(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmChannel dtmChannel,DtmType dtmType)
        {
            // Placeholder for the create result; it still holds its default when pushed.
            TopologyManagementClientData.CreateChildDtmResponse createDtmResponse = default(TopologyManagementClientData.CreateChildDtmResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            NestedCallHandle localNestedCallHandle;
            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Restores methodParameters, the result placeholder, callRuntimeInfo and the handle,
            // the reverse of the push order.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                createDtmResponse = (TopologyManagementClientData.CreateChildDtmResponse)context.PopObject();
                callRuntimeInfo = (CallRuntimeInformation)context.PopObject();
                localNestedCallHandle = (NestedCallHandle)context.PopObject();
            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                localNestedCallHandle = nestedCallHandle;
                // Substitutes locally; CreateChildDtmRequest has already done the same, so on that
                // path this branch does not run.
                if (localNestedCallHandle == null)
                {
                    localNestedCallHandle = new HostNestedCallHandle(null);
                }
                // TopologyManagementService's CreateChildDtm signal.
                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.CreateChildDtm.Request;
                // Four positional arguments: this service, the handle, the channel and the DTM
                // type.
                methodParameters = new object[] {
                    this,
                    localNestedCallHandle,
                    dtmChannel,
                    dtmType
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier, not requestId.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // When this returns true, the four locals and four slots are saved and the method
                // returns to wait.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(localNestedCallHandle);
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(createDtmResponse);
                    context.PushObject(methodParameters);

                    // Slots 0 to 3 follow the starter's order, so the proxy can recover the
                    // channel and the type by index.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmChannel;
                    context.SequenceParameters[3] = dtmType;
                    return;
                }
                // Without suspension, execution continues straight into the response step.
                context.BreakAfterYield = true;
            }

            // Diagnostic break hook before the response step.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            createDtmResponse =
                context.ExecutionResult.Result as TopologyManagementClientData.CreateChildDtmResponse;
            // Passes the response code and the new DTM reference from the result to the client.
            _TopologyManagementServiceClient.CreateChildDtmResponse(requestId, createDtmResponse.ResponseCode, createDtmResponse.DtmReference);

            // Finished is set only after the client has been answered.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads four slots: requestId, handle, channel and type.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_CreateChildDtmRequest_Proxy_9B1758D6(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmChannel dtmChannel = (DtmChannel)context.SequenceParameters[2];
            DtmType dtmType = (DtmType)context.SequenceParameters[3];

            Sequence_CreateChildDtmRequest_Impl_9B1758D6(context, requestId, nestedCallHandle, dtmChannel, dtmType);
        }

        /// <summary>
        /// Starts the create sequence with a four-slot arguments array.
        /// </summary>
        private void Sequence_CreateChildDtmRequest(SequenceContext context, int requestId, 
            NestedCallHandle nestedCallHandle, 
            DtmChannel dtmChannel,
            DtmType dtmType)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_CreateChildDtmRequest_Proxy_9B1758D6);

            // A null context becomes one without a domain name; the public method always supplies
            // one.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Four slots, in the same order the proxy reads them.
            Object[] arguments = new Object[4];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmChannel;
            arguments[3] = dtmType;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_DeleteChildDtmRequest

        /// <summary>
        /// Two-step delete sequence. The DTM reference comes before the channel in the signal
        /// arguments, the parameter slots and the proxy reads. Step 1 passes only the response code
        /// to the client.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_DeleteChildDtmRequest_Impl_9EBA6DC3(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmReference dtmReference,DtmChannel dtmChannel)
        {
            // Placeholder for the delete result.
            TopologyManagementClientData.DeleteChildDtmResponse getchilrenresponse = default(TopologyManagementClientData.DeleteChildDtmResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            NestedCallHandle localNestedCallHandle;
            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Four pops, reversing the four pushes made at suspension.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.DeleteChildDtmResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();
                localNestedCallHandle = (NestedCallHandle)context.PopObject();
            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                localNestedCallHandle = nestedCallHandle;
                // The local substitution mirrors DeleteChildDtmRequest's; slot 1 keeps the
                // original handle.
                if (localNestedCallHandle == null)
                {
                    localNestedCallHandle = new HostNestedCallHandle(null);
                }
                // TopologyManagementService's DeleteChildDtm signal.
                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.DeleteChildDtm.Request;
                // Positional arguments: this service, the handle, the DTM reference, then the
                // channel.
                methodParameters = new object[] {
                    this,
                    localNestedCallHandle,
                    dtmReference,
                    dtmChannel
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request, methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves four objects and four slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(localNestedCallHandle);
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Slot 2 holds the reference and slot 3 the channel, matching the proxy's
                    // casts.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmReference;
                    context.SequenceParameters[3] = dtmChannel;
                    return;
                }
                // Falls through to the response step if no suspension took place.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.DeleteChildDtmResponse;
            // Only the response code is passed on to the client for a delete.
            _TopologyManagementServiceClient.DeleteChildDtmResponse(requestId, getchilrenresponse.ResponseCode);

            // Finished after the client call.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_DeleteChildDtmRequest_Proxy_9EBA6DC3(SequenceContext context)
        {
            // Casts slot 2 to DtmReference and slot 3 to DtmChannel; swapping the starter's order
            // would make these casts fail.
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmReference dtmReference = (DtmReference)context.SequenceParameters[2];
            DtmChannel dtmChannel = (DtmChannel)context.SequenceParameters[3];

            Sequence_DeleteChildDtmRequest_Impl_9EBA6DC3(context, requestId, nestedCallHandle, dtmReference, dtmChannel);
        }

        /// <summary>
        /// Starts the delete sequence with a four-slot arguments array.
        /// </summary>
        private void Sequence_DeleteChildDtmRequest(
                        SequenceContext context,
                        int requestId,
                        NestedCallHandle nestedCallHandle,
                        DtmReference dtmReference,
                        DtmChannel dtmChannel)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DeleteChildDtmRequest_Proxy_9EBA6DC3);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Slot order is reference before channel.
            Object[] arguments = new Object[4];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmReference;
            arguments[3] = dtmChannel;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_GetDtmChannelsRequest
        /// <summary>
        /// Channel query for a DTM instance. It sends DtmAccessService.GetDtmChannels rather than a
        /// TopologyManagementService signal and carries no SynchronousExecutionAllowed attribute.
        /// Otherwise it follows the child-query shape: a local handle with null substitution, four
        /// saved objects and three slots.
        /// </summary>
        private void Sequence_GetDtmChannelsRequest_Impl_C7E073E3(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtm)
        {
            // Placeholder for the channels result.
            TopologyManagementClientData.GetDtmChannelsResponse getchilrenresponse = default(TopologyManagementClientData.GetDtmChannelsResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            NestedCallHandle localNestedCallHandle;
            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Four pops in reverse push order.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.GetDtmChannelsResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();
                localNestedCallHandle = (NestedCallHandle)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:


                localNestedCallHandle = nestedCallHandle;
                // This is where a null handle gets replaced on this path, since
                // GetDtmChannelsRequest passes it through untouched.
                if (localNestedCallHandle == null)
                {
                    localNestedCallHandle = new HostNestedCallHandle(null);
                }
                // DtmAccessService's GetDtmChannels signal.
                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.GetDtmChannels.Request;
                // Positional arguments: this service, the handle and the DTM instance.
                methodParameters = new object[] {
                    this,
                    localNestedCallHandle,
                    dtm
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves four objects and three slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(localNestedCallHandle);
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Slot 1 receives the caller's original handle, which on this path may be
                    // null; the substituted handle goes through PushObject.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtm;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.GetDtmChannelsResponse;
            // Forwards the response code and the Channels collection to the client.
            _TopologyManagementServiceClient.GetDtmChannelsResponse(requestId, getchilrenresponse.ResponseCode, getchilrenresponse.Channels);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads requestId, handle and instance from slots 0 to 2.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_GetDtmChannelsRequest_Proxy_C7E073E3(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle =
                (NestedCallHandle)context.SequenceParameters[1];
            DtmInstance dtm =
                (DtmInstance)context.SequenceParameters[2];

            Sequence_GetDtmChannelsRequest_Impl_C7E073E3(context, requestId, nestedCallHandle, dtm);
        }

        /// <summary>
        /// Starts the channel query with a three-slot arguments array.
        /// </summary>
        private void Sequence_GetDtmChannelsRequest(SequenceContext context, int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtm)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetDtmChannelsRequest_Proxy_C7E073E3);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // Proxy bound before execution.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            Object[] arguments = new Object[3];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtm;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_AllocateDtmInstanceRequest
        /// <summary>
        /// Allocation sequence. It sends DtmAccessService.AllocateDtmInstance for a DTM reference
        /// and returns the allocated DtmInstance. The null-handle substitution happens here,
        /// because AllocateDtmInstanceRequest forwards the handle unchanged.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_AllocateDtmInstanceRequest_Impl_06F1A370(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmReference dtmReference)
        {
            // Placeholder for the allocation result.
            TopologyManagementClientData.AllocateDtmInstanceResponse getchilrenresponse = default(TopologyManagementClientData.AllocateDtmInstanceResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            NestedCallHandle localNestedCallHandle;
            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Four pops, mirroring the pushes at suspension.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.AllocateDtmInstanceResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();
                localNestedCallHandle = (NestedCallHandle)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:


                localNestedCallHandle = nestedCallHandle;
                // The only null replacement on the allocation path.
                if (localNestedCallHandle == null)
                {
                    localNestedCallHandle = new HostNestedCallHandle(null);
                }
                // DtmAccessService's AllocateDtmInstance signal.
                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.AllocateDtmInstance.Request;
                // Positional arguments: this service, the substituted handle and the DTM
                // reference.
                methodParameters = new object[] {
                    this,
                    localNestedCallHandle,
                    dtmReference
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves four objects and three slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(localNestedCallHandle);
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Slot 1 holds the original, possibly null, handle.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmReference;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.AllocateDtmInstanceResponse;
            // Forwards the response code and the result's DtmInstance to the client.
            _TopologyManagementServiceClient.AllocateDtmInstanceResponse(requestId, getchilrenresponse.ResponseCode, getchilrenresponse.DtmInstance);

            // Finished after the client call.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads requestId, handle and DTM reference from slots 0 to 2.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_AllocateDtmInstanceRequest_Proxy_06F1A370(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmReference dtmReference = (DtmReference)context.SequenceParameters[2];

            Sequence_AllocateDtmInstanceRequest_Impl_06F1A370(context, requestId, nestedCallHandle, dtmReference);
        }

        /// <summary>
        /// Starts the allocation sequence with a three-slot arguments array.
        /// </summary>
        private void Sequence_AllocateDtmInstanceRequest(SequenceContext context,
            int requestId,
            NestedCallHandle nestedCallHandle,
            DtmReference dtmReference)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_AllocateDtmInstanceRequest_Proxy_06F1A370);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // Proxy bound before execution.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            Object[] arguments = new Object[3];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmReference;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_ReleaseDtmInstanceRequest
        /// <summary>
        /// Release sequence. It keeps no local handle and does no substitution, so the handle
        /// reaches the ReleaseDtmInstance signal exactly as received. It saves three objects when
        /// it suspends, and its response step reports only the response code.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReleaseDtmInstanceRequest_Impl_0E3461D1(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmInstance dtmInstance)
        {
            // Placeholder for the release result.
            TopologyManagementClientData.ReleaseDtmInstanceResponse getchilrenresponse = default(TopologyManagementClientData.ReleaseDtmInstanceResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, mirroring the three pushes.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getchilrenresponse = (TopologyManagementClientData.ReleaseDtmInstanceResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.ReleaseDtmInstance.Request;
                // Positional arguments: this service, the handle as received (possibly null) and
                // the instance to release.
                methodParameters = new object[] {
                    this,
                    nestedCallHandle,
                    dtmInstance
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request, methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves callRuntimeInfo, the placeholder and methodParameters, plus
                // three slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getchilrenresponse);
                    context.PushObject(methodParameters);

                    // Slots 0 to 2 match the proxy's reads.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmInstance;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getchilrenresponse = context.ExecutionResult.Result as TopologyManagementClientData.ReleaseDtmInstanceResponse;
            // Only the response code goes back to the client.
            _TopologyManagementServiceClient.ReleaseDtmInstanceResponse(requestId, getchilrenresponse.ResponseCode);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads requestId, handle and instance from slots 0 to 2.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ReleaseDtmInstanceRequest_Proxy_0E3461D1(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmInstance dtmInstance = (DtmInstance)context.SequenceParameters[2];

            Sequence_ReleaseDtmInstanceRequest_Impl_0E3461D1(context, requestId, nestedCallHandle, dtmInstance);
        }
        
        /// <summary>
        /// Starts the release sequence with a three-slot arguments array.
        /// </summary>
        private void Sequence_ReleaseDtmInstanceRequest(SequenceContext context,
            int requestId, 
            NestedCallHandle nestedCallHandle, 
            DtmInstance dtmInstance)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ReleaseDtmInstanceRequest_Proxy_0E3461D1);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            // Proxy bound before execution.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            Object[] arguments = new Object[3];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmInstance;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_SetDtmParametersRequest
        /// <summary>
        /// Parameter-write sequence. It sends DtmAccessService.SetDtmParameters with the instance
        /// and the XML string and reports only the response code back. It has no local handle, so
        /// it saves three objects when it suspends and four parameter slots.
        /// </summary>
        private void Sequence_SetDtmParametersRequest_Impl_800C8087(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmInstance dtmInstance,String xmlDocument)
        {
            // Placeholder for the set result.
            TopologyManagementClientData.SetDtmParametersResponse setresponse = default(TopologyManagementClientData.SetDtmParametersResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, reversing the three pushes.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                setresponse = (TopologyManagementClientData.SetDtmParametersResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.SetDtmParameters.Request;
                // Positional arguments: this service, the handle as received, the instance and the
                // XML document string.
                methodParameters = new object[] {
                    this,
                    nestedCallHandle,
                    dtmInstance,
                    xmlDocument
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves three objects and four slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(setresponse);
                    context.PushObject(methodParameters);

                    // Slot 3 holds the XML string, and the proxy casts it back to String.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmInstance;
                    context.SequenceParameters[3] = xmlDocument;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            setresponse =
                context.ExecutionResult.Result as TopologyManagementClientData.SetDtmParametersResponse;
            // Only the response code is returned to the client.
            _TopologyManagementServiceClient.SetDtmParametersResponse(requestId, setresponse.ResponseCode);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads four slots: requestId, handle, instance and XML string.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_SetDtmParametersRequest_Proxy_800C8087(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmInstance dtmInstance = (DtmInstance)context.SequenceParameters[2];
            String xmlDocument = (String)context.SequenceParameters[3];

            Sequence_SetDtmParametersRequest_Impl_800C8087(context, requestId, nestedCallHandle, dtmInstance, xmlDocument);
        }

        /// <summary>
        /// Starts the parameter-write sequence with a four-slot arguments array.
        /// </summary>
        private void Sequence_SetDtmParametersRequest(
            SequenceContext context,
            int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtmInstance,
            String xmlDocument)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_SetDtmParametersRequest_Proxy_800C8087);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Four slots, ordered as the proxy reads them.
            Object[] arguments = new Object[4];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmInstance;
            arguments[3] = xmlDocument;

            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_GetDtmParametersRequest
        /// <summary>
        /// Parameter-read sequence. It sends DtmAccessService.GetDtmParameters with the instance
        /// and a path string and returns the result's FdtDtmParametersDocument. There is no handle
        /// substitution on this path, and three objects are saved when it suspends.
        /// </summary>
        private void Sequence_GetDtmParametersRequest_Impl_C5D543A3(SequenceContext context, int requestId,NestedCallHandle nestedCallHandle,DtmInstance dtmInstance,String path)
        {
            // Placeholder for the read result.
            TopologyManagementClientData.GetDtmParametersResponse getparameters = default(TopologyManagementClientData.GetDtmParametersResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, reversing the pushes.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                getparameters = (TopologyManagementClientData.GetDtmParametersResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.GetDtmParameters.Request;
                // Positional arguments: this service, the handle as received, the instance and the
                // path.
                methodParameters = new object[] {
                    this,
                    nestedCallHandle,
                    dtmInstance,
                    path
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves three objects and four slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(getparameters);
                    context.PushObject(methodParameters);

                    // Slot 3 holds the path string.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmInstance;
                    context.SequenceParameters[3] = path;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            getparameters = context.ExecutionResult.Result as TopologyManagementClientData.GetDtmParametersResponse;
            // Forwards the response code and the parameters document from the result to the
            // client.
            _TopologyManagementServiceClient.GetDtmParametersResponse(requestId, getparameters.ResponseCode, getparameters.FdtDtmParametersDocument);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads requestId, handle, instance and path from slots 0 to 3.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_GetDtmParametersRequest_Proxy_C5D543A3(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmInstance dtmInstance = (DtmInstance)context.SequenceParameters[2];
            String path = (String)context.SequenceParameters[3];

            Sequence_GetDtmParametersRequest_Impl_C5D543A3(context, requestId, nestedCallHandle, dtmInstance, path);
        }

        /// <summary>
        /// Starts the parameter-read sequence with a four-slot arguments array.
        /// </summary>
        private void Sequence_GetDtmParametersRequest(
            SequenceContext context,
            int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtmInstance, string path)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetDtmParametersRequest_Proxy_C5D543A3);

            // A null context becomes one without a domain name; the public path always supplies
            // one.
            if(context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Four slots, in the proxy's order.
            Object[] arguments = new Object[4];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmInstance;
            arguments[3] = path;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_AsyncExecuteDirectRequest
        /// <summary>
        /// Sequence behind AsyncExecuteDirectRequest. It sends DtmAccessService.AsyncExecuteDirect
        /// with the function name and parameter array and answers through ExecuteDirectResponse
        /// with the result's FunctionResult. It is the same as the ExecuteDirect sequence except
        /// for the signal it sends.
        /// </summary>
        private void Sequence_AsyncExecuteDirectRequest_Impl_574C7B72(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string functionName, string[] functionParameters)
        {
            // Placeholder typed as ExecuteDirectResponse; the same type is used for both the
            // asynchronous and the direct variant.
            TopologyManagementClientData.ExecuteDirectResponse funcionresult = default(TopologyManagementClientData.ExecuteDirectResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, reversing the pushes.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                funcionresult = (TopologyManagementClientData.ExecuteDirectResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.AsyncExecuteDirect.Request;
                // Five positional arguments: this service, the handle as received, the instance,
                // the function name and the parameter array.
                methodParameters = new object[] {
                    this,
                    nestedCallHandle,
                    dtmInstance,
                    functionName,
                    functionParameters
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves three objects and five slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(funcionresult);
                    context.PushObject(methodParameters);

                    // Slots 0 to 4; slot 4 holds the string array that the proxy casts back to
                    // string[].
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmInstance;
                    context.SequenceParameters[3] = functionName;
                    context.SequenceParameters[4] = functionParameters;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            funcionresult = context.ExecutionResult.Result as TopologyManagementClientData.ExecuteDirectResponse;
            // Forwards the response code and FunctionResult to the client through
            // ExecuteDirectResponse.
            _TopologyManagementServiceClient.ExecuteDirectResponse(requestId, funcionresult.ResponseCode, funcionresult.FunctionResult);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads five slots, including the string array in slot 4.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_AsyncExecuteDirectRequest_Proxy_574C7B72(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmInstance dtmInstance = (DtmInstance)context.SequenceParameters[2];
            string functionName = (string)context.SequenceParameters[3];
            string[] functionParameters = (string[])context.SequenceParameters[4];

            Sequence_AsyncExecuteDirectRequest_Impl_574C7B72(context, requestId, nestedCallHandle, dtmInstance, functionName, functionParameters);
        }

        /// <summary>
        /// Starts the AsyncExecuteDirect sequence with a five-slot arguments array.
        /// </summary>
        private void Sequence_AsyncExecuteDirectRequest(
            SequenceContext context,
            int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtmInstance,
            string functionName,
            string[] functionParameters)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_AsyncExecuteDirectRequest_Proxy_574C7B72);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Five slots, in the same order as the proxy's reads and the write-back.
            Object[] arguments = new Object[5];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmInstance;
            arguments[3] = functionName;
            arguments[4] = functionParameters;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: Sequence_ExecuteDirectRequest
        /// <summary>
        /// Sequence behind ExecuteDirectRequest. Its only difference from the asynchronous variant
        /// is that it sends the ExecuteDirect signal; storage, slots and client answer are the
        /// same.
        /// </summary>
        private void Sequence_ExecuteDirectRequest_Impl_5C93BDF6(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string functionName, string[] functionParameters)
        {
            // Placeholder for the direct-execution result.
            TopologyManagementClientData.ExecuteDirectResponse funcionresult = default(TopologyManagementClientData.ExecuteDirectResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, reversing the pushes.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                funcionresult = (TopologyManagementClientData.ExecuteDirectResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.DtmAccessService.ExecuteDirect.Request;
                // Same five positional arguments as the asynchronous variant.
                methodParameters = new object[] {
                    this,
                    nestedCallHandle,
                    dtmInstance,
                    functionName,
                    functionParameters
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request,
                        methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves three objects and five slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(funcionresult);
                    context.PushObject(methodParameters);

                    // Slots 0 to 4 match the proxy's casts.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = nestedCallHandle;
                    context.SequenceParameters[2] = dtmInstance;
                    context.SequenceParameters[3] = functionName;
                    context.SequenceParameters[4] = functionParameters;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            funcionresult = context.ExecutionResult.Result as TopologyManagementClientData.ExecuteDirectResponse;
            // Forwards the response code and FunctionResult to the client.
            _TopologyManagementServiceClient.ExecuteDirectResponse(requestId, funcionresult.ResponseCode, funcionresult.FunctionResult);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads five slots and calls the implementation.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ExecuteDirectRequest_Proxy_5C93BDF6(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            NestedCallHandle nestedCallHandle = (NestedCallHandle)context.SequenceParameters[1];
            DtmInstance dtmInstance = (DtmInstance)context.SequenceParameters[2];
            string functionName = (string)context.SequenceParameters[3];
            string[] functionParameters = (string[])context.SequenceParameters[4];

            Sequence_ExecuteDirectRequest_Impl_5C93BDF6(context, requestId, nestedCallHandle, dtmInstance, functionName, functionParameters);
        }

        /// <summary>
        /// Starts the ExecuteDirect sequence with a five-slot arguments array.
        /// </summary>
        private void Sequence_ExecuteDirectRequest(
            SequenceContext context,
            int requestId,
            NestedCallHandle nestedCallHandle,
            DtmInstance dtmInstance,
            string functionName,
            string[] functionParameters)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ExecuteDirectRequest_Proxy_5C93BDF6);

            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Five slots, ordered as the proxy expects.
            Object[] arguments = new Object[5];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = nestedCallHandle;
            arguments[2] = dtmInstance;
            arguments[3] = functionName;
            arguments[4] = functionParameters;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

        #region sequence: OnScanResponseRequest

        /// <summary>
        /// Scan-response sequence. It sends TopologyManagementService.OnScanResponse with the
        /// invoke id and result string, and no handle. It reports only the response code, through
        /// OnScanResponseRespone. It saves three objects and three slots when it suspends.
        /// </summary>
        private void Sequence_OnScanResponseRequest_Impl_21808DE3(SequenceContext context, int requestId, string invokeId, string result)
        {
            // Placeholder for the scan-response result.
            TopologyManagementClientData.OnScanResponseResponse funcionresult = default(TopologyManagementClientData.OnScanResponseResponse);

            // Rejects contexts that were never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.WaitingForResponse;

            CallRuntimeInformation callRuntimeInfo;
            Object[] methodParameters;

            // Three pops, reversing the pushes.
            if (context.ExecutionPosition != 0)
            {
                // Restore local variables
                methodParameters = (Object[])context.PopObject();
                funcionresult = (TopologyManagementClientData.OnScanResponseResponse)context.PopObject();
                callRuntimeInfo =
                    (CallRuntimeInformation)context.PopObject();

            }

            // Only position 0 reaches the send.
            if (context.ExecutionPosition != 1)
            {
                // Check to see if running the current step is allowed
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

                // The execution is not waiting for any response - it is right after the creation of the context object
                // Enter a breakpoint when the automatic breakpoints are enabled and conditions are right
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

                // Execution phase body:

                RequestSignal request = CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.OnScanResponse.Request;
                // Positional arguments: this service, the invoke id and the result string; there
                // is no nested call handle in this signal.
                methodParameters = new object[] {
                    this,
                    invokeId,
                    result
                };
                callRuntimeInfo =
                    new CallRuntimeInformation(request, methodParameters);
                // Dispatched under context.RequestIdentifier.
                _TopologyManagerConnector.Execute(context.RequestIdentifier, callRuntimeInfo);

                // Yield the execution to other sequences
                context.Yield();

                // Suspension saves three objects and three slots.
                if (context.WaitForResponse(1))
                {
                    // Save local variables and parameters for the continuation of the sequence
                    context.PushObject(callRuntimeInfo);
                    context.PushObject(funcionresult);
                    context.PushObject(methodParameters);

                    // Slot 1 holds the invoke id string and slot 2 the result string, matching the
                    // proxy's string casts.
                    context.SequenceParameters[0] = requestId;
                    context.SequenceParameters[1] = invokeId;
                    context.SequenceParameters[2] = result;
                    return;
                }
                // Falls through when there was no suspension.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

            //          1. Step part of the sequence
            funcionresult = context.ExecutionResult.Result as TopologyManagementClientData.OnScanResponseResponse;
            // Only the response code goes back, through the client's OnScanResponseRespone method.
            _TopologyManagementServiceClient.OnScanResponseRespone(requestId, funcionresult.ResponseCode);

            // Finished after answering.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

        }

        /// <summary>
        /// Reads requestId, then both strings from slots 1 and 2.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_OnScanResponseRequest_Proxy_21808DE3(SequenceContext context)
        {
            int requestId = (int)context.SequenceParameters[0];
            string invokeId = (string)context.SequenceParameters[1];
            string result = (string)context.SequenceParameters[2];

            Sequence_OnScanResponseRequest_Impl_21808DE3(context, requestId, invokeId, result);
        }

        /// <summary>
        /// Starts the scan-response sequence with a three-slot arguments array.
        /// </summary>
        private void Sequence_OnScanResponseRequest(
            SequenceContext context,
            int requestId,
            string invokeId,
            string result)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OnScanResponseRequest_Proxy_21808DE3);

            // A null context becomes one without a domain name; OnScanResponseRequest always
            // supplies one.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext",
                "Sequence execution is already finished and SequenceContext object is disposed. " +
                "Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;
            // Three slots: requestId, invoke id and result.
            Object[] arguments = new Object[3];
            SequenceContext multiStepContext = context;
            arguments[0] = requestId;
            arguments[1] = invokeId;
            arguments[2] = result;
            CoRoutine.ExecuteSequence(multiStepContext, arguments);
        }
        #endregion

    }
}
