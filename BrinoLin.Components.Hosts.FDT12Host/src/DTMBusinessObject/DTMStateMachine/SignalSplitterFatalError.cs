/*
 * Handles requests while in a fatal-error state by answering them through the host connector,
 * mostly at once with a fixed true result. One request is passed on to the configuration manager,
 * and its answer is relayed back to the original caller. Close and release requests are confirmed
 * first; then an asynchronous outgoing notification is sent and its acknowledgement awaited. Those
 * waiting handlers are coroutine sequences. An entry method creates a SequenceContext in this
 * object's sequence domain, a wrapper binds a proxy and calls CoRoutine.ExecuteSequence, and the
 * Impl method runs at position 0 or 1, saving its locals on the context before it yields.
 * InternalSignals_ContinueResponse continues a waiting sequence with a success code.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using System.Diagnostics;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine {
    /// <summary>
    /// A signal splitter (include signal handler translation).
    /// </summary>
    internal sealed class SignalSplitterFatalError {
        /// <summary>
        /// Contains the access to manager instances
        /// </summary>
        private readonly DTMBusinessObjectFactory _ManagerAccess;

        /// <summary>
        /// Contains the signal connector
        /// </summary>
        private readonly ISignalConnector _HostConnector;

        /// <summary>
        /// HostRuntimeInformation object
        /// </summary>
        private readonly HostRuntimeInformation _HostRuntimeInformation;

        /// <summary>
        /// Name of the sequence domain
        /// </summary>
        private readonly string SequenceDomainName;


        /// <summary>
        /// A signal splitter (include signal handler translation).
        /// </summary>
        internal SignalSplitterFatalError(
            DTMBusinessObjectFactory    managerAccess
            , ISignalConnector          hostConnector
            , HostRuntimeInformation    hostRuntimeInformation) {
            // All three dependencies are checked before any field is set. The sequence domain name
            // is derived from the runtime information plus a fixed tag, and every sequence this
            // object starts through its entry methods shares it.
            DbC.RequireParameterNotNull(this, managerAccess);
            DbC.RequireParameterNotNull(this, hostConnector);
            DbC.RequireParameterNotNull(this, hostRuntimeInformation);
            _ManagerAccess = managerAccess;
            _HostConnector = hostConnector;
            _HostRuntimeInformation = hostRuntimeInformation;
            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "SignalSplitterFatalError");
        }

        /// <summary>
        /// Continues the sequence identified by callIdentifier with a success code and the arriving
        /// call information. This is the route by which a sequence below that yielded while waiting
        /// for an answer can carry on.
        /// </summary>
        internal void InternalSignals_ContinueResponse(int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
                CoRoutine.ContinueSequence(callIdentifier
                                           , BrinoLin.Infrastructure.Exceptions.CoDIAException.Success
                                           , callRuntimeInformation);
	    }

        /// <summary>
        /// Answers the fatal-error request at once with a response built from the request without
        /// result values, sent back through the host connector under the same call identifier.
        /// </summary>
        internal void ApplicationLifetimeManager_FatalError_Request(int					callIdentifier
                                                                    , CallRuntimeInformation    callRuntimeInformation) {
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse();
            _HostConnector.Execute(callIdentifier, response);
       }

        /// <summary>
        /// Builds a default reply whose single value is the call's DefaultExecutionResult, or which
        /// has no values when that result is null, and routes it by the call's direction.
        /// </summary>
        internal void InternalSignal_ProcessDefaultResponse(int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(
                (callRuntimeInformation.DefaultExecutionResult != null) ? new object[] { callRuntimeInformation.DefaultExecutionResult } : new object[] { }
                );

            // Incoming calls, FDT or internal, are answered back through the host connector.
            if(callRuntimeInformation.IsFDTIncoming() 
                || callRuntimeInformation.IsInternalIncoming()) {
               _HostConnector.Execute(callIdentifier, response);
            }

            // Outgoing calls are answered to the sender recorded in the call information instead
            // of the host connector.
            if(callRuntimeInformation.IsFDTOutgoing() 
                || callRuntimeInformation.IsInternalOutgoing()) {
                if(callRuntimeInformation.Sender != null) {
                    callRuntimeInformation.Sender.Execute(callIdentifier, response);
                    return;
                }


                // Without a sender the reply is dropped and only this error is logged; no
                // exception is raised.
                Log.Error(this, "Outgoing signal could not respond, because sender is unknown.");
            }
        }

        /// <summary>
        /// Starts a fresh sequence in this object's domain that forwards the request to the
        /// configuration manager and later relays the manager's answer to the caller.
        /// </summary>
        internal void InternalSignals_Managers_Configuration_GetParentCommunicationProtocol_Request(int          callIdentifier
                                                                                                     , CallRuntimeInformation    callRuntimeInformation) {
            Sequence_DelegateToConfigurationManager(new SequenceContext(SequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Body of the delegating sequence. At position 0 it forwards the request and yields; at
        /// position 1 it relays the result. A negative position means not started and a position
        /// above 1 means already finished, and both throw.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_DelegateToConfigurationManager_Impl_6851AA53(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
        	if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
        	if (context.ExecutionPosition != 1) {
        		if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
        		if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                // The incoming call information is forwarded unchanged but under
                // context.RequestIdentifier, so the manager's answer is matched to this sequence
                // rather than to the original caller.
                _ManagerAccess.ConfigurationManager.GetSignalConnector().Execute(context.RequestIdentifier, callRuntimeInformation);
        		context.Yield();
        		// If the answer is still pending, both arguments are stored in SequenceParameters
        		// for the proxy to pass back in on resume, and the method returns.
        		if (context.WaitForResponse(1)) {
        			context.SequenceParameters[0] = callIdentifier;
        			context.SequenceParameters[1] = callRuntimeInformation;
        			return;
        		}
        		// The answer is already there, so execution falls through to the position-1 part
        		// within this same call.
        		context.BreakAfterYield = true;
        	}
        	if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        	// The manager's execution result goes to the original caller under its own
        	// callIdentifier. The as cast gives null when that result is not a
        	// CallRuntimeInformation.
        	_HostConnector.Execute(callIdentifier, context.ExecutionResult.ToObject() as CallRuntimeInformation);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Takes only the context and unpacks the two arguments stored at SequenceParameters
        /// indices 0 and 1. These casts must match what the Impl method stores before it returns.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute][SynchronousExecutionAllowed]
        private void Sequence_DelegateToConfigurationManager_Proxy_6851AA53(SequenceContext context) {
        	object[] sequenceParameters = context.SequenceParameters;
        	Sequence_DelegateToConfigurationManager_Impl_6851AA53(context, (int)sequenceParameters[0], (CallRuntimeInformation)sequenceParameters[1]);
        }

        /// <summary>
        /// Binds the proxy and starts execution. A null context is replaced by a new one without a
        /// domain name, and a disposed context is refused because a finished sequence cannot be run
        /// again with it.
        /// </summary>
        private void Sequence_DelegateToConfigurationManager(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceProxy = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DelegateToConfigurationManager_Proxy_6851AA53);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			// Storing the proxy in the context gives CoRoutine the method to re-enter when the
			// sequence resumes.
			context.ContextInformation.SequenceFunction = sequenceProxy;
			CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Starts the close sequence with a fresh context in this object's domain.
        /// </summary>
        internal void Controls_Close_Request_FatalError(int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
            Sequence_Controls_Close_FatalError(new SequenceContext(SequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Close sequence. At position 0 it confirms the close to the caller with true, sends an
        /// asynchronous OnApplicationClosed notification and waits for its acknowledgement. At
        /// position 1 it only marks itself finished.
        /// </summary>
        private void Sequence_Controls_Close_FatalError_Impl_350A071F(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
        	if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
        	CallRuntimeInformation response;
        	System.Attribute[] destinationMethodAttributes;
        	object[] destinationMethodParameters;
        	CallRuntimeInformation forwardRequest;
        	// On resume the four locals are restored from the context stack in reverse of the push
        	// order further down. Adding or reordering a saved local means changing both places.
        	if (context.ExecutionPosition != 0) {
        		forwardRequest = (CallRuntimeInformation)context.PopObject();
        		destinationMethodParameters = (object[])context.PopObject();
        		destinationMethodAttributes = (System.Attribute[])context.PopObject();
        		response = (CallRuntimeInformation)context.PopObject();
        	}
        	if (context.ExecutionPosition != 1) {
        		if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
        		if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                // The caller gets its true answer before the notification is sent and before the
                // parameter check below, so a failed check comes after that answer has gone out.
                response = callRuntimeInformation.CreateResponse(true);
                _HostConnector.Execute(callIdentifier, response);

                // The incoming close request must carry exactly one parameter, the release request;
                // its invoke identifier is passed on to the notification.
                DbC.Require(this, callRuntimeInformation.DestinationMethodParameters.Length == 1, "Only InvokeId is expexted!");

                // Marks the forwarded call as outgoing to FDT and as an asynchronous notification.
                destinationMethodAttributes = new System.Attribute[] {
                    new FDTOutgoingAttribute()
                    , new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification) };

                // The second parameter of the notification is always null here; only the invoke
                // identifier of the close request is forwarded.
                destinationMethodParameters = new object[] {
                    ((IDtmActiveXControlDataContainer.PrepareToRelease.Request)callRuntimeInformation.DestinationMethodParameters[0]).InvokeId
                    , null };

                // The notification is built from the attributes, the OnApplicationClosed signal
                // and the two-element parameter array.
                forwardRequest = new CallRuntimeInformation(destinationMethodAttributes
                                                            , Signals.FDTSignals.IDtmEvents.OnApplicationClosed.Request
                                                            , destinationMethodParameters);

                // Sent under the sequence's own request identifier, so its acknowledgement is
                // routed back to this sequence and not to the close caller.
                _HostConnector.Execute(context.RequestIdentifier, forwardRequest);
        		context.Yield();
        		// While waiting, the locals are pushed in a fixed order: response, attributes,
        		// parameters, request. The arguments are also stored for the proxy.
        		if (context.WaitForResponse(1)) {
        			context.PushObject(response);
        			context.PushObject(destinationMethodAttributes);
        			context.PushObject(destinationMethodParameters);
        			context.PushObject(forwardRequest);
        			context.SequenceParameters[0] = callIdentifier;
        			context.SequenceParameters[1] = callRuntimeInformation;
        			return;
        		}
        		context.BreakAfterYield = true;
        	}
        	if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        	// The acknowledgement itself is not inspected; the sequence just ends.
        	context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Re-entry point for the close sequence; it unpacks the stored call identifier and call
        /// information.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_Controls_Close_FatalError_Proxy_350A071F(SequenceContext context) {
        	object[] sequenceParameters = context.SequenceParameters;
        	Sequence_Controls_Close_FatalError_Impl_350A071F(context, (int)sequenceParameters[0], (CallRuntimeInformation)sequenceParameters[1]);
        }

        /// <summary>
        /// Same start-up logic as the delegating wrapper, bound to the close proxy.
        /// </summary>
        private void Sequence_Controls_Close_FatalError(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceProxy = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_Controls_Close_FatalError_Proxy_350A071F);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceProxy;
			CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }


        /// <summary>
        /// Confirms the delete preparation at once with true; no notification follows.
        /// </summary>
        internal void IDtm_PrepareToDelete_Request_FatalError(int callIdentifier
                                                              , CallRuntimeInformation  callRuntimeInformation) {
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);
            _HostConnector.Execute(callIdentifier, response);

        }

        /// <summary>
        /// Starts the release-preparation sequence with a fresh context in this object's domain.
        /// </summary>
        internal void IDtm_PrepareToRelease_Request_FatalError(int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
            Sequence_IDtm_PrepareToRelease_FatalError(new SequenceContext(SequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Release-preparation sequence. It confirms with true, notifies OnPreparedToRelease
        /// asynchronously and waits for the acknowledgement before finishing.
        /// </summary>
        private void Sequence_IDtm_PrepareToRelease_FatalError_Impl_9A23D867(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
        	if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
        	CallRuntimeInformation response;
        	System.Attribute[] destinationMethodAttributes;
        	IDtmEvents.OnPreparedToRelease.Request destinationMethodParameters;
        	CallRuntimeInformation forwardRequest;
        	// Restores the four saved locals in reverse push order. Here the parameter local is a
        	// typed OnPreparedToRelease request, not an object array, and the cast must match.
        	if (context.ExecutionPosition != 0) {
        		forwardRequest = (CallRuntimeInformation)context.PopObject();
        		destinationMethodParameters = (IDtmEvents.OnPreparedToRelease.Request)context.PopObject();
        		destinationMethodAttributes = (System.Attribute[])context.PopObject();
        		response = (CallRuntimeInformation)context.PopObject();
        	}
        	if (context.ExecutionPosition != 1) {
        		if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
        		if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                response = callRuntimeInformation.CreateResponse(true);
                _HostConnector.Execute(callIdentifier, response);
                    
                destinationMethodAttributes = new System.Attribute[] {
                    new FDTOutgoingAttribute()
                    , new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification) };

                // The notification carries this object's DtmReference and a true flag.
                destinationMethodParameters = new IDtmEvents.OnPreparedToRelease.Request(
                    _HostRuntimeInformation.DtmReference,
                    true);

                // Unlike the close sequence, this CallRuntimeInformation constructor is given a
                // leading null before the attributes.
                forwardRequest = new CallRuntimeInformation(null
                                                            , destinationMethodAttributes
                                                            , Signals.FDTSignals.IDtmEvents.OnPreparedToRelease.Request
                                                            , destinationMethodParameters);

                _HostConnector.Execute(context.RequestIdentifier, forwardRequest);
        		context.Yield();
        		// Locals are pushed in the same order as in the close sequence so the pops above
        		// read them back into the right variables.
        		if (context.WaitForResponse(1)) {
        			context.PushObject(response);
        			context.PushObject(destinationMethodAttributes);
        			context.PushObject(destinationMethodParameters);
        			context.PushObject(forwardRequest);
        			context.SequenceParameters[0] = callIdentifier;
        			context.SequenceParameters[1] = callRuntimeInformation;
        			return;
        		}
        		context.BreakAfterYield = true;
        	}
        	if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        	context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Re-entry point for the release-preparation sequence; it unpacks the stored arguments.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_IDtm_PrepareToRelease_FatalError_Proxy_9A23D867(SequenceContext context) {
        	object[] sequenceParameters = context.SequenceParameters;
        	Sequence_IDtm_PrepareToRelease_FatalError_Impl_9A23D867(context, (int)sequenceParameters[0], (CallRuntimeInformation)sequenceParameters[1]);
        }

        /// <summary>
        /// Same start-up logic as the other wrappers, bound to the release-preparation proxy.
        /// </summary>
        private void Sequence_IDtm_PrepareToRelease_FatalError(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceProxy = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_IDtm_PrepareToRelease_FatalError_Proxy_9A23D867);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceProxy;
			CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }


        /// <summary>
        /// Starts the communication-release sequence with a fresh context in this object's domain.
        /// </summary>
        internal void IDtm_PrepareToReleaseCommunication_Request_FatalError(int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
            Sequence_IDtm_PrepareToReleaseCommunication_FatalError(new SequenceContext(SequenceDomainName), callIdentifier, callRuntimeInformation);
        }

        /// <summary>
        /// Communication-release sequence. It confirms with true, notifies
        /// OnPreparedToReleaseCommunication with this object's DtmReference as the only parameter,
        /// waits, then finishes.
        /// </summary>
        private void Sequence_IDtm_PrepareToReleaseCommunication_FatalError_Impl_70E5D7C5(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
        	if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
        	CallRuntimeInformation response;
        	System.Attribute[] destinationMethodAttributes;
        	CallRuntimeInformation forwardRequest;
        	// Only three locals are saved here because there is no separate parameter local. They
        	// are popped in reverse of the push order below.
        	if (context.ExecutionPosition != 0) {
        		forwardRequest = (CallRuntimeInformation)context.PopObject();
        		destinationMethodAttributes = (System.Attribute[])context.PopObject();
        		response = (CallRuntimeInformation)context.PopObject();
        	}
        	if (context.ExecutionPosition != 1) {
        		if (context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
        		if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
                response = callRuntimeInformation.CreateResponse(true);
                _HostConnector.Execute(callIdentifier, response);
                    
                destinationMethodAttributes = new System.Attribute[] {
                    new FDTOutgoingAttribute()
                    , new AsynchronousAttribute(AsynchronousCallType.AsynchronousNotification) };

                forwardRequest = new CallRuntimeInformation(destinationMethodAttributes
                                                            , Signals.FDTSignals.IDtmEvents.OnPreparedToReleaseCommunication.Request
                                                            , _HostRuntimeInformation.DtmReference);

                _HostConnector.Execute(context.RequestIdentifier, forwardRequest);
        		context.Yield();
        		// Pushes response, attributes and request; the pops above depend on exactly this
        		// order.
        		if (context.WaitForResponse(1)) {
        			context.PushObject(response);
        			context.PushObject(destinationMethodAttributes);
        			context.PushObject(forwardRequest);
        			context.SequenceParameters[0] = callIdentifier;
        			context.SequenceParameters[1] = callRuntimeInformation;
        			return;
        		}
        		context.BreakAfterYield = true;
        	}
        	if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        	context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Re-entry point for the communication-release sequence; it unpacks the stored arguments.
        /// </summary>
        [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute]
        private void Sequence_IDtm_PrepareToReleaseCommunication_FatalError_Proxy_70E5D7C5(SequenceContext context) {
        	object[] sequenceParameters = context.SequenceParameters;
        	Sequence_IDtm_PrepareToReleaseCommunication_FatalError_Impl_70E5D7C5(context, (int)sequenceParameters[0], (CallRuntimeInformation)sequenceParameters[1]);
        }

        /// <summary>
        /// Same start-up logic as the other wrappers, bound to the communication-release proxy.
        /// </summary>
        private void Sequence_IDtm_PrepareToReleaseCommunication_FatalError(SequenceContext context, int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceProxy = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_IDtm_PrepareToReleaseCommunication_FatalError_Proxy_70E5D7C5);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = sequenceProxy;
			CoRoutine.ExecuteSequence(context, callIdentifier, callRuntimeInformation);
        }


        /// <summary>
        /// Confirms communication release at once with true, without waiting for anything.
        /// </summary>
        internal void IDtm_ReleaseCommunication_Request_FatalError(int callIdentifier
                                                                   , CallRuntimeInformation	callRuntimeInformation) {
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);
            _HostConnector.Execute(callIdentifier, response);
        }


        /// <summary>
        /// Confirms removal of a child at once with true; no check on the child is made here.
        /// </summary>
        public void IFdtChannelSubTopology_ValidateRemoveChild_Request_FatalError(int             callIdentifier
                                                                                 , CallRuntimeInformation callRuntimeInformation) {
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);
            _HostConnector.Execute(callIdentifier, response);
        }

        /// <summary>
        /// Answers the save request with true right away; nothing is persisted in this method.
        /// </summary>
        public void IPersistXXX_Save_Request(int callIdentifier, CallRuntimeInformation callRuntimeInformation) {
        	CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);
        	_HostConnector.Execute(callIdentifier, response);
        }
    }
}
