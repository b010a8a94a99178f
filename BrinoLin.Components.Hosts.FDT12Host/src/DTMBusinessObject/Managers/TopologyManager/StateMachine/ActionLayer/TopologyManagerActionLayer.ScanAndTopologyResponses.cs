/*
 * Adapts FDT scan and topology calls and responses into resumable sequences run by CoRoutine. Each
 * operation has three parts: a public entry method, a proxy that unpacks the stored parameters,
 * and an _Impl method that branches on context.ExecutionPosition. The entry method binds the proxy
 * to the SequenceContext and starts execution with the array {callIdentifier, call}. The proxy
 * casts those two slots back into typed arguments. Most _Impl methods check the incoming signal
 * and its parameters and then report a result through CoRoutine.ContinueSequence under
 * callIdentifier. SetChildrenAdresses instead forwards a request to the scanning service, parks
 * its locals on the context stack, and answers through _FdtOutgoingCallAdapter.
 */
using System;
using System.Diagnostics;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Implementation.Clients.Extension.Fdt.Topology.Fdt121ScanningService;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
    partial class TopologyManagerActionLayer
    {
        #region IDtmScanEvents

        /// <summary>
        /// Response to the OnScanRequest.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="callIdentifier"></param>
        /// <param name="call"></param>
        public void Sequence_Action_OnScanResponseRequest(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // Entry point for the OnScanResponse request sequence; it follows the same start-up
            // pattern as the other public entry methods, but binds
            // Sequence_Action_OnScanResponseRequest_Proxy as the sequence function.
            SequenceFunction function = new SequenceFunction(Sequence_Action_OnScanResponseRequest_Proxy);

            // A null context means the caller wants a fresh sequence, so a new SequenceContext is
            // created rather than rejecting the call.
            if (context == null)
                context = new SequenceContext();

            // A disposed context belongs to a sequence that already ran to the end, so it cannot
            // be reused; callers must pass null or a new context.
            if (context.IsDisposed())
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext " +
                                       "object is disposed. Re-create the SequenceContext object or set it " +
                                       "to null to start sequence again.");

            // The function must be bound before ExecuteSequence is called, because execution runs
            // whatever SequenceFunction the context holds.
            context.ContextInformation.SequenceFunction = function;
            // The slot order here (index 0 callIdentifier, index 1 call) is exactly what the proxy
            // casts back, so both sides must change together.
            CoRoutine.ExecuteSequence(context, new object[] {callIdentifier, call});
        }

        /// <summary>
        /// A single-step sequence: it runs only at position 0 and has no resume point, so any later
        /// position is rejected.
        /// </summary>
        private void Sequence_Action_OnScanResponseResponse_Impl(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // A negative execution position means ExecuteSequence never started this context.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            // The state is marked Body before the position check below, so even a rejected
            // re-entry leaves the context flagged as inside its body.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Body;

            // Any position above 0 would mean resuming, which this sequence never schedules, so it
            // is treated as already finished.
            if (context.ExecutionPosition > 0)
                throw new ExecutionFinishedException();

            // Diagnostic hook: stops in an attached debugger only when ProcessAtomaticBreak
            // reports a break for this context.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            DbC.RequireParameterNotNull(this, call);
            // Guards against the action being wired to the wrong state-machine signal; the
            // response must carry no destination parameters.
            DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IDtmScanEvents.OnScanResponse.Response,
                        "OnScanResponse.Response is expected.");
            DbC.Require(this, call.DestinationMethodParameters.Length == 0, "0 call parameters are  expected");

			// Reports plain success, with no result data, to whatever is waiting on
			// callIdentifier, then marks this sequence Completed.
			CoRoutine.ContinueSequence( callIdentifier, CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;

        }

        /// <summary>
        /// Runs with the context as its only argument and recovers the typed arguments from
        /// SequenceParameters; the casts fail if the entry method stored different types.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Action_OnScanResponseResponse_Proxy(SequenceContext context)
        {
            // get sequence specific parameters
            Object[] parameters = context.SequenceParameters;
            Sequence_Action_OnScanResponseResponse_Impl(
                context,
                (int) (parameters[0]),
                (Types.CallRuntimeInformation) (parameters[1]));
        }

        /// <summary>
        /// Response to the OnScanRequest.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="callIdentifier"></param>
        /// <param name="call"></param>
        public void Sequence_Action_OnScanResponseResponse(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // Public entry for the OnScanResponse response; it binds the response proxy so that
            // CoRoutine runs the _Impl above with the stored callIdentifier and call.
            SequenceFunction function = new SequenceFunction(Sequence_Action_OnScanResponseResponse_Proxy);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext " +
                                       "object is disposed. Re-create the SequenceContext object or set it " +
                                       "to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] {callIdentifier, call});
        }

        #endregion // IDtmScanEvents

        #region IFdtChannelSubTopology2

        /// <summary>
        /// A two-step coroutine. Position 0 validates the call and forwards it to the scanning
        /// service. It then either saves its locals and returns, or goes straight on to turn
        /// ExecutionResult into the host response. Position 1 restores the saved locals and jumps
        /// to that response handling.
        /// </summary>
        private void Sequence_IFdtChannelSubTopology2_SetChildrenAdresses_Impl(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Body;

            // These locals get default values so that they are definitely assigned when the
            // position-0 path jumps to saveState and pushes them before they have been computed.
            bool success = default(bool);
            Types.CallRuntimeInformation response = default(Types.CallRuntimeInformation);
            Fdt121ScanningClientData.SetChildrenAdressesResponse fdt121ScanningClientResponse = default(Fdt121ScanningClientData.SetChildrenAdressesResponse);
            object[] responseData = default(object[]), errorResponseData = default(object[]);
            HostNestedCallHandle hostNestedCallHandle;
            DtmChannel hostDtmChannel;
            String hostDtmDeviceList;
            
            // Position 1 is the resume after waiting; position 0 is the first run; anything else
            // is an error.
            switch (context.ExecutionPosition)
            {
                case 1:
                    // The pops run in the exact reverse of the pushes at saveState (stack order),
                    // so errorResponseData comes off first and hostNestedCallHandle last; adding a
                    // local means editing both lists.
                    errorResponseData = (object[])context.PopObject();
                    responseData = (object[])context.PopObject();
                    fdt121ScanningClientResponse = (Fdt121ScanningClientData.SetChildrenAdressesResponse)context.PopObject();
                    response = (Types.CallRuntimeInformation)context.PopObject();
                    success = (bool)context.PopObject();
                    hostDtmDeviceList = (String)context.PopObject();
                    hostDtmChannel = (DtmChannel)context.PopObject();
                    hostNestedCallHandle = (HostNestedCallHandle)context.PopObject();

                    // Skips the request-sending code, because on resume the request is already out
                    // and only the result needs handling.
                    goto executionPosition1;

                case 0:
                {
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    // Call identifier can not be verified...
                    // Have to be trust to CoDIA.

                    // Verify signal
                    DbC.RequireParameterNotNull(this, call);
                    DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtChannelSubTopology2.SetChildrenAdresses.Request,
                                "IFdtChannelSubTopology2.SetChildrenAdresses.Request is expected.");
                    // The request must carry exactly a DtmChannel followed by a device-list
                    // string; these checks run before any cast below.
                    DbC.Require(this, call.DestinationMethodParameters.Length == 2, "Two call parameters are expected");
                    DbC.Require(this, call.DestinationMethodParameters[0] is DtmChannel, "Wrong call parameter DtmChannel.");
                    DbC.Require(this, call.DestinationMethodParameters[1] is String, "Wrong call parameter DtmDeviceList.");

					// Wraps the caller's nested handle so that the scanning service can link its
					// work to this nested host call.
					hostNestedCallHandle = new HostNestedCallHandle(call.NestedHandle);
					hostDtmChannel = ((DtmChannel)call.DestinationMethodParameters[0]);
					hostDtmDeviceList = ((String)call.DestinationMethodParameters[1]);

                    // The request is tagged with context.RequestIdentifier, which ties the
                    // service's eventual answer to this sequence context.
                    _fdt121ScanningRequiredService.Server.SetChildrenAdressesRequest(context.RequestIdentifier, hostNestedCallHandle, hostDtmChannel, hostDtmDeviceList);
					// Yields control after issuing the request so that the coroutine framework can
					// deliver the response.
					context.Yield();

                    // wait for the response
					if (context.WaitForResponse(1))
						goto saveState;
					// When no wait is needed, BreakAfterYield is set and break leaves the switch.
					// Control then falls through to executionPosition1 and handles ExecutionResult
					// in this same pass.
					context.BreakAfterYield = true;

                    break;
                
                }

                // Positions above 1 are never scheduled by this sequence, so reaching one means it
                // has already finished.
                default:
                    throw new ExecutionFinishedException();
            }

            // Shared result handling, reached either by falling through from position 0 or by the
            // goto from position 1.
            executionPosition1:
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			// Success is judged only from the ExecutionResult that the framework attached to the
			// context, not from the forwarded request call.
			success = context.ExecutionResult.IsSuccessful();

			if (success)
            {
				// On success the service result is expected to be a SetChildrenAdressesResponse;
				// its DtmDeviceList becomes the single value returned to the caller.
				fdt121ScanningClientResponse = (context.ExecutionResult.Result as Fdt121ScanningClientData.SetChildrenAdressesResponse);
				response = call.CreateResponse(new object[]{ fdt121ScanningClientResponse.DtmDeviceList });
				Log.Info(this, "SetChildrenAdressesRequest successful");
            }
            else
            {
				// On failure the caller still gets a one-value response, an empty device list, and
				// the response code is written to the error log.
				response = call.CreateResponse(new object[]{ String.Empty});
				Log.Error(this, "SetChildrenAdressesRequest error: " + context.ExecutionResult.ResponseCode);
            }

            // Sends the built response back out through the outgoing-call adapter under the
            // original callIdentifier before marking the sequence Completed.
            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
            return;

            saveState:
            context.PushObject(hostNestedCallHandle);
            context.PushObject(hostDtmChannel);
            context.PushObject(hostDtmDeviceList);
            context.PushObject(success);
            context.PushObject(response);
            context.PushObject(fdt121ScanningClientResponse);
            context.PushObject(responseData);
            context.PushObject(errorResponseData);
            ((Object[])(context.SequenceParameters))[0] = callIdentifier;
            ((Object[])(context.SequenceParameters))[1] = call;
        }

        /// <summary>
        /// Proxy for SetChildrenAdresses; on both the first run and the resume it re-reads slots 0
        /// and 1, which saveState keeps current.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_IFdtChannelSubTopology2_SetChildrenAdresses_Proxy(SequenceContext context)
        {
            // get sequence specific parameters
            Object[] parameters = context.SequenceParameters;
            Sequence_IFdtChannelSubTopology2_SetChildrenAdresses_Impl(
                context,
                (int) (parameters[0]),
                (Types.CallRuntimeInformation) (parameters[1]));
        }

        public void Sequence_IFdtChannelSubTopology2_SetChildrenAdresses(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // Public entry for SetChildrenAdresses; a null context starts a new two-step sequence,
            // and a disposed one is refused.
            SequenceFunction function = new SequenceFunction(Sequence_IFdtChannelSubTopology2_SetChildrenAdresses_Proxy);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext " +
                                       "object is disposed. Re-create the SequenceContext object or set it " +
                                       "to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] {callIdentifier, call});
        }

        #endregion // IFdtChannelSubTopology2

        #region IFdtTopology

        /// <summary>
        /// Handles a GetChildNodes response. It parses the returned XML tag list into DtmReference
        /// values and reports either the array or an error through ContinueSequence. All the real
        /// work happens at position 0.
        /// </summary>
        private void Sequence_Action_GetChildNodesResponse_Impl(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Body;

            bool _alletiquettenszeichenGefunden = default(bool);
            String _stringXmlDocument = default(String);
            FdtXmlDocument _DtmSystemTagListDocumentFdtXmlDocument = default(FdtXmlDocument);
            String[] _originalDTMSystemTagList = default(String[]);
            DtmReference[] _resultDTMSystemTagList = default(DtmReference[]);
            Int32 _i = default(Int32);
            String _DtmChildNodeChildNode;
            Exception _exception;
            String[] DATAOFCHILDNODE;
            Int32 HANDLE;
            Object[] ERRRESPDATA;

            // Only position 0 does work; the default branch is the exit for any other position.
            switch (context.ExecutionPosition)
            {
                case 0:
                {
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    // Verify signal
                    DbC.RequireParameterNotNull(this, call);
                    // The call must be the GetChildNodes response signal; this check sits outside
                    // the try, so it is not turned into a parse error below.
                    DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtTopology.GetChildNodes.Response, "GetChildNodes.Response is expected.");

				    // Retrieve parameter of the call.
				    try
				    {
					    // The flag starts true and is cleared by any empty entry in the loop; its
					    // final value decides between success and error.
					    _alletiquettenszeichenGefunden = true;

					    // These checks are inside the try, so an exception they throw is handled
					    // by the catch below, in the same way as a parse failure.
					    DbC.Require(this, call.DestinationMethodParameters.Length == 1, "1 call parameters are expected");
					    DbC.Require(this, call.DestinationMethodParameters[0] is String, "Wrong call parameter type (expect string).");
					    _stringXmlDocument = (String)call.DestinationMethodParameters[0];

					    // The string is loaded as an FdtXmlDocument with the DTMSystemTagList
					    // schema reference, so that its Valid property reflects that schema.
					    _DtmSystemTagListDocumentFdtXmlDocument = new FdtXmlDocument(_stringXmlDocument, "x-schema:DTMSystemTagListSchema.xml");

						// Schema validity is asserted only when host XML validation is switched
						// on; otherwise an invalid document is still read.
						if (_HostRuntimeInformation.XmlValidation)
							DbC.Assert(this, _DtmSystemTagListDocumentFdtXmlDocument.Valid,
								"Validation of GetChildNodes document failed: " + _stringXmlDocument);

					    // DtmSystemTagList.GetChildNodes extracts one string per child node, and
					    // the result array is sized to match it one for one.
					    _originalDTMSystemTagList = DtmSystemTagList.GetChildNodes(_DtmSystemTagListDocumentFdtXmlDocument);
					    _resultDTMSystemTagList = new DtmReference[_originalDTMSystemTagList.Length];

					    _i = 0;
					    // _i runs as a parallel index into the result array. Every entry is
					    // converted, even an empty one; for {"A","","B"} all three references are
					    // built, but the flag ends false.
					    foreach (String evE in _originalDTMSystemTagList)
					    {
						    _DtmChildNodeChildNode = evE;
						    // Search for blank StartInformation strings
						    if (_DtmChildNodeChildNode.Length == 0)
							    _alletiquettenszeichenGefunden = false;
						    _resultDTMSystemTagList[_i] = new DtmReference(_DtmChildNodeChildNode);
						    _i++;
					    }

					    // Only a fully non-empty list is returned as success with the array. A
					    // list with no entries also counts as success and yields an empty array.
					    if (_alletiquettenszeichenGefunden)
						    CoRoutine.ContinueSequence(callIdentifier, CoDIAException.Success, _resultDTMSystemTagList);
					    else
					    {
						    Log.Warn(this, "GetChildNodes document returned empty child system tag(s): " + _DtmSystemTagListDocumentFdtXmlDocument);
                            // When any entry is empty the converted array is thrown away and the
                            // waiting sequence receives only an error.
                            CoRoutine.ContinueSequence(callIdentifier, new CoDIAException("GetChildNodes document returned empty child system tag(s)"));
					    }
				    }
				    catch (Exception exp)
				    {
					    // Any exception from the checks, parsing or conversion is logged and
					    // passed along with the error, so the waiting side can inspect the cause.
					    _exception = exp;
					    Log.Error(this, "Cannot parse GetChildNodes document", _exception);
					    CoRoutine.ContinueSequence(callIdentifier, new CoDIAException("Cannot parse GetChildNodes document"), _exception);
				    }
				    break;
                }

                // Any position other than 0 pops eleven values off the context into the locals and
                // then throws ExecutionFinishedException, so this sequence never resumes.
                default:
                    ERRRESPDATA = (Object[])context.PopObject();
                    HANDLE = (Int32)context.PopObject();
                    DATAOFCHILDNODE = (String[])context.PopObject();
                    _exception = (Exception)context.PopObject();
                    _DtmChildNodeChildNode = (String)context.PopObject();
                    _i = (Int32)context.PopObject();
                    _resultDTMSystemTagList = (DtmReference[])context.PopObject();
                    _originalDTMSystemTagList = (String[])context.PopObject();
                    _DtmSystemTagListDocumentFdtXmlDocument = (FdtXmlDocument)context.PopObject();
                    _stringXmlDocument = (String)context.PopObject();
                    _alletiquettenszeichenGefunden = (Boolean)context.PopObject();
                    throw new ExecutionFinishedException();
            };

    	    // Reached only after the position-0 branch, whichever of the success, empty-entry or
    	    // exception paths it took.
    	    context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
        }

        /// <summary>
        /// Proxy for GetChildNodes; it unpacks callIdentifier and call from the two parameter slots
        /// set by the entry method.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Action_GetChildNodesResponse_Proxy(SequenceContext context)
        {
            // get sequence specific parameters
            Object[] parameters = context.SequenceParameters;
            Sequence_Action_GetChildNodesResponse_Impl(
                context,
                (int) (parameters[0]),
                (Types.CallRuntimeInformation) (parameters[1]));
        }

        public void Sequence_Action_GetChildNodesResponse(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // Public entry for the GetChildNodes response sequence, using the shared null-context
            // and disposed-context rules.
            SequenceFunction function = new SequenceFunction(Sequence_Action_GetChildNodesResponse_Proxy);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext " +
                                       "object is disposed. Re-create the SequenceContext object or set it " +
                                       "to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] {callIdentifier, call});
        }

        /// <summary>
        /// Handles a DeleteChild response. It takes one Boolean from the call and passes it on as
        /// the successful result of the waiting sequence.
        /// </summary>
        private void Sequence_Action_DeleteChildResponse_Impl(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Body;

            bool _childExists;

            // Position 0 goes on to the work after the switch. Any other position pops two values
            // and throws ExecutionFinishedException, so there is no resume path.
            switch (context.ExecutionPosition)
            {
                case 0:
                    break;
                default:
                    object[] data = (Object[])context.PopObject();
                    _childExists = (Boolean)context.PopObject();
                    throw new ExecutionFinishedException();
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();

            // Verify signal
            DbC.RequireParameterNotNull(this, call);
            // The call must be the DeleteChild response, carrying exactly one parameter, and that
            // parameter must be a Boolean.
            DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtTopology.DeleteChild.Response,
                        "DeleteChild.Response is expected.");
            DbC.Require(this, call.DestinationMethodParameters.Length == 1, "1 call parameters are  expected");
            DbC.Require(this, call.DestinationMethodParameters[0] is Boolean,
                        "Wrong call parameter type (expect bool).");
            // The Boolean is passed unchanged as the result data; the outcome is always reported
            // as success, whether the value is true or false.
            _childExists = (Boolean) call.DestinationMethodParameters[0];

            // request has finished successfully
            CoRoutine.ContinueSequence(callIdentifier, CoDIAException.Success, _childExists);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
        }

        [SequenceImplementationFound]
        private void Sequence_Action_DeleteChildResponse_Proxy(SequenceContext context)
        {
            // get sequence specific parameters
            Object[] parameters = context.SequenceParameters;
            // Proxy for DeleteChild; it recovers the typed arguments from the parameter array
            // stored at start.
            Sequence_Action_DeleteChildResponse_Impl(
                context,
                (int) (parameters[0]),
                (Types.CallRuntimeInformation) (parameters[1]));
        }

        public void Sequence_Action_DeleteChildResponse(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // Public entry for the DeleteChild response sequence, bound to its proxy before
            // execution starts.
            SequenceFunction function = new SequenceFunction(Sequence_Action_DeleteChildResponse_Proxy);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext " +
                                       "object is disposed. Re-create the SequenceContext object or set it " +
                                       "to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] {callIdentifier, call});
        }

        /// <summary>
        /// Handles a GetParentNodes response with the same parse, check and report steps as
        /// GetChildNodes. The difference is that parent nodes are extracted and the messages refer
        /// to parents.
        /// </summary>
        private void Sequence_Action_GetParentNodesResponse_Impl(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Body;

            bool _AllParentDtmReferencesFound = default(bool);
            String _stringXmlDocument = default(String);
            FdtXmlDocument _DtmSystemTagListDocumentFdtXmlDocument = default(FdtXmlDocument);
            String[] _originalDTMSystemTagList = default(String[]);
            DtmReference[] _resultDTMSystemTagList = default(DtmReference[]);
            Int32 _i = default(Int32);
            String _ParentDtmReferenceString;
            Exception _exception;
            String[] DATAOFPARENT;
            Int32 HANDLE;
            Object[] ERRRESPDATA;

            switch (context.ExecutionPosition)
            {
                case 0:
                {
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    // Verify signal
                    DbC.RequireParameterNotNull(this, call);
                    DbC.Require(this, call.DTMStateMachineSignal == FDTSignals.IFdtTopology.GetParentNodes.Response, "GetParentNodes.Response is expected.");

				    try
				    {
					    // Cleared by any empty parent entry; while it stays true, the converted
					    // array is reported as success.
					    _AllParentDtmReferencesFound = true;

					    DbC.Require(this, call.DestinationMethodParameters.Length == 1, "Only one call parameter is expected");
					    DbC.Require(this, call.DestinationMethodParameters[0] is String, "Wrong call parameter type (expect string).");
					    _stringXmlDocument = (String)call.DestinationMethodParameters[0];

					    _DtmSystemTagListDocumentFdtXmlDocument = new FdtXmlDocument(_stringXmlDocument, "x-schema:DTMSystemTagListSchema.xml");
						if (_HostRuntimeInformation.XmlValidation)
							DbC.Assert(this, _DtmSystemTagListDocumentFdtXmlDocument.Valid,
								"Validation of GetParentNodes document failed: " + _stringXmlDocument);

					    // DtmSystemTagList.GetParentNodes supplies one string per parent, and each
					    // string becomes one DtmReference at the same index.
					    _originalDTMSystemTagList = DtmSystemTagList.GetParentNodes(_DtmSystemTagListDocumentFdtXmlDocument);
					    _resultDTMSystemTagList = new DtmReference[_originalDTMSystemTagList.Length];
					    _i = 0;
					    // Example: for {"P1",""} both references are created, the second from an
					    // empty string, and the flag ends false, so an error is reported.
					    foreach (String evE in _originalDTMSystemTagList)
					    {
						    _ParentDtmReferenceString = evE;
						    // Search for blank StartInformation strings
						    if (_ParentDtmReferenceString.Length == 0)
							    _AllParentDtmReferencesFound = false;
						    _resultDTMSystemTagList[_i] = new DtmReference(_ParentDtmReferenceString);
						    _i++;
					    }

					    // A list with no entries leaves the flag true and reports success with an
					    // empty array.
					    if (_AllParentDtmReferencesFound)
						    CoRoutine.ContinueSequence(callIdentifier, CoDIAException.Success, _resultDTMSystemTagList);
					    else
					    {
						    Log.Warn(this, "GetParentNodes() document returned empty parent system tag(s): " + _DtmSystemTagListDocumentFdtXmlDocument);
						    // The error carries no data; the caller gets no partial parent list.
						    CoRoutine.ContinueSequence(callIdentifier, new CoDIAException("GetParentNodes document returned empty parent system tag(s)"));
					    }
				    }
				    catch (Exception exp)
				    {
					    // Exceptions from the checks, parsing or conversion inside the try are
					    // logged and passed to the waiting sequence along with an error.
					    _exception = exp;
					    Log.Error(this, "Cannot parse GetParentNodes document", _exception);
					    CoRoutine.ContinueSequence(callIdentifier, new CoDIAException("Cannot parse GetParentNodes document"), _exception);
				    }
				    break;
                }

                // For any position other than 0, eleven values are popped into the locals and
                // ExecutionFinishedException is thrown, so only the first run does work.
                default:
                    ERRRESPDATA = (Object[])context.PopObject();
                    HANDLE = (Int32)context.PopObject();
                    DATAOFPARENT = (String[])context.PopObject();
                    _exception = (Exception)context.PopObject();
                    _ParentDtmReferenceString = (String)context.PopObject();
                    _i = (Int32)context.PopObject();
                    _resultDTMSystemTagList = (DtmReference[])context.PopObject();
                    _originalDTMSystemTagList = (String[])context.PopObject();
                    _DtmSystemTagListDocumentFdtXmlDocument = (FdtXmlDocument)context.PopObject();
                    _stringXmlDocument = (String)context.PopObject();
                    _AllParentDtmReferencesFound = (Boolean)context.PopObject();
                    throw new ExecutionFinishedException();
            };

    	    // Marks Completed once the position-0 branch has reported its result, whatever the
    	    // outcome.
    	    context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
        }

        [SequenceImplementationFound]
        private void Sequence_Action_GetParentNodesResponse_Proxy(SequenceContext context)
        {
            // get sequence specific parameters
            Object[] parameters = context.SequenceParameters;
            // Proxy for GetParentNodes; it unpacks callIdentifier and call from the two parameter
            // slots.
            Sequence_Action_GetParentNodesResponse_Impl(
                context,
                (int) (parameters[0]),
                (Types.CallRuntimeInformation) (parameters[1]));
        }

        public void Sequence_Action_GetParentNodesResponse(
            SequenceContext context,
            int callIdentifier,
            Types.CallRuntimeInformation call)
        {
            // Public entry for the GetParentNodes response sequence; it binds the proxy and starts
            // execution with the call and its identifier.
            SequenceFunction function = new SequenceFunction(Sequence_Action_GetParentNodesResponse_Proxy);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException(
                    "SequenceContext", "Sequence execution is already finished and SequenceContext " +
                                       "object is disposed. Re-create the SequenceContext object or set it " +
                                       "to null to start sequence again.");

            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, new object[] {callIdentifier, call});
        }

        #endregion // IFdtTopology
    }
}
