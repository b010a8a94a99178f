/*
 * Handles topology manager calls as resumable sequences. Each action checks an incoming call's
 * signal and parameters. It then either passes a result to the sequence waiting under
 * callIdentifier through CoRoutine.ContinueSequence, or, for GetChildDtms, sends a request to the
 * frame application, suspends, and answers the topology management service once the reply arrives.
 * Most actions have three parts: a public entry that prepares the SequenceContext and starts
 * CoRoutine.ExecuteSequence, a proxy that unpacks SequenceParameters into typed arguments, and an
 * implementation that first restores saved locals from the context stack. parseDtmType turns
 * DtmInfoList XML into DtmType objects for the GetDtmInfoList response.
 */
#pragma warning disable 1591

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer
{
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Diagnostics;
	using global::System.Xml;

	using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine;
	using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager.StateMachine.ActionLayer;

	using global::PrireLin.Services.Extensions.Fdt.Helper;


	using global::BrinoLin.Components.Hosts.FDT12Host;
	using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject;
    using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
    using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
    using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
    using global::BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

	using static global::BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
	using global::BrinoLin.Services.Extension.Fdt.Topology;

	using global::BrinoLin.Infrastructure.AsynchronousExecution;
	using global::BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
	using global::BrinoLin.Infrastructure.DesignByContract;
	using global::BrinoLin.Infrastructure.Logging;
	using global::BrinoLin.Infrastructure.Exceptions;

    internal partial class TopologyManagerActionLayer
	{
		/// <summary>
		/// Answers a pending GetChannels call by passing the response's single DtmChannel[]
		/// argument, with a Success code, to the sequence waiting under callIdentifier. It has no
		/// suspension point, so it only ever runs at ExecutionPosition 0.
		/// </summary>
		private void Sequence_Action_GetChannelsResponse_Impl_752B2B3B(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
            // Resume preamble: a negative position means the run was never started, any nonzero
            // position pops the saved local, and a positive position throws because this sequence
            // has nothing to resume. The automatic breakpoint hook can stop in the debugger at
            // entry.
            if ( context.ExecutionPosition < 0 ) { throw new ExecutionNotStartedException(); } context.ExecutionState = SequenceContext.SequenceExecutionState.Running; DtmChannel[] retVal_Inner = default(DtmChannel[]); if ( context.ExecutionPosition != 0 ) { retVal_Inner = (DtmChannel[])context.PopObject(); } if ( context.ExecutionPosition > 0 ) { throw new ExecutionFinishedException(); } if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			DbC.RequireParameterNotNull(this , call);
			// These contracts reject any call that is not the GetChannels response or that lacks
			// exactly one DtmChannel[] argument, before the cast below relies on that.
			DbC.Require(this , call.DTMStateMachineSignal == FDTSignals.IDtmChannel.Outgoing.GetChannels.Response , "GetChannelsOutgoing.Response is expected.");
			DbC.Require(this , call.DestinationMethodParameters.Length == 1 , "Only one call parameter is expected");
			DbC.Require(this , call.DestinationMethodParameters[0] is DtmChannel[] , "Wrong call parameter DtmChannel.");
			DtmChannel[] retVal = (DtmChannel[])call.DestinationMethodParameters[0];
			// Resumes the other sequence identified by callIdentifier, not this one; the channel
			// array becomes that sequence's response value.
			CoRoutine.ContinueSequence(callIdentifier , CoDIAException.Success , retVal);
            // Marks this run as finishing; every implementation in this class ends its final run
            // with this state change.
            context.ExecutionState = SequenceContext.SequenceExecutionState.FinishingCurrentRun;
        }

		/// <summary>
		/// Installed as the sequence function by the public entry; it rebuilds the typed arguments
		/// from SequenceParameters, filled there as {callIdentifier, call}.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_Action_GetChannelsResponse_Proxy_752B2B3B(SequenceContext context)
		{
			Object[] arguments = context.SequenceParameters;
			Sequence_Action_GetChannelsResponse_Impl_752B2B3B(context , (Int32)arguments[0] , ((CallRuntimeInformation)arguments[1]));
		}

		/// <summary>
		/// A null context starts a fresh sequence, while a disposed one is refused with
		/// ObjectDisposedException. The proxy is installed as the context's sequence function
		/// before CoRoutine.ExecuteSequence runs it.
		/// </summary>
		public void Sequence_Action_GetChannelsResponse(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Action_GetChannelsResponse_Proxy_752B2B3B);
            // The argument order here, callIdentifier then call, must match the indices 0 and 1
            // read back in the proxy.
            if ( context == null ) { context = new SequenceContext(); } if ( context.IsDisposed() ) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); } context.ContextInformation.SequenceFunction = sequenceFunction; CoRoutine.ExecuteSequence(context , new Object[] {callIdentifier, call});
		}

    
		/// <summary>
		/// Forwards a GetChildDtms request from the topology management service to the frame
		/// application and answers the service once the reply arrives. It has one suspension point:
		/// position 0 sends the request, and position 1 builds the response.
		/// </summary>
		private void Sequence_Action_GetChildDtms_Impl_4151C746(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
            // Locals are popped in the reverse of the order they are pushed before suspending:
            // retVal_DestinationMethodParameters_5 comes off first and retVal_dtmChannel last,
            // since the context stack is last-in first-out. Adding a local means adding it to both
            // lists in mirrored positions. The request block below runs only at position 0;
            // position 1 skips to the code after the yield, and anything above 1 throws.
            if ( context.ExecutionPosition < 0 ) { throw new ExecutionNotStartedException(); } context.ExecutionState = SequenceContext.SequenceExecutionState.Running; DtmChannel retVal_dtmChannel = default(DtmChannel); DtmReference retVal_DtmChild = default(DtmReference); TopologyManagementProvidedService retVal_topologyManagementProvidedService = default(TopologyManagementProvidedService); Boolean retVal_successful = default(Boolean); CoDIAException retVal_responseCode = default(CoDIAException); CallRuntimeInformation call_GetChildDtmsResponseSuccessful = default(CallRuntimeInformation); CallRuntimeInformation call_GetChildDtmsResponseFailed = default(CallRuntimeInformation); CallRuntimeInformation call_Exception = default(CallRuntimeInformation); Object[] retVal_DestinationMethodParameters = default(Object[]); Object[] retVal_DestinationMethodParameters_ = default(Object[]); Object[] retVal_DestinationMethodParameters_5 = default(Object[]); if ( context.ExecutionPosition != 0 ) { retVal_DestinationMethodParameters_5 = (Object[])context.PopObject(); retVal_DestinationMethodParameters_ = (Object[])context.PopObject(); retVal_DestinationMethodParameters = (Object[])context.PopObject(); call_Exception = (CallRuntimeInformation)context.PopObject(); call_GetChildDtmsResponseFailed = (CallRuntimeInformation)context.PopObject(); call_GetChildDtmsResponseSuccessful = (CallRuntimeInformation)context.PopObject(); retVal_responseCode = (CoDIAException)context.PopObject(); retVal_successful = (Boolean)context.PopObject(); retVal_topologyManagementProvidedService = (TopologyManagementProvidedService)context.PopObject(); retVal_DtmChild = (DtmReference)context.PopObject(); retVal_dtmChannel = (DtmChannel)context.PopObject(); } if ( context.ExecutionPosition != 1 ) { if ( context.ExecutionPosition > 1 ) { throw new ExecutionFinishedException(); } if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			DbC.RequireParameterNotNull(this , call);
			// The request must carry exactly three arguments: the service to answer at index 0, a
			// NestedCallHandle at index 1 (checked but not read here), and the DtmChannel at index
			// 2.
			DbC.Require(this , call.DTMStateMachineSignal == CoDIASignals.FDTTopologyManagementPort.TopologyManagementService.GetChildDtms.Request , "GetChildDtms.Request is expected.");
			DbC.Require(this , call.DestinationMethodParameters.Length == 3 , "3 call parameters are expected");
			DbC.Require(this , call.DestinationMethodParameters[0] is TopologyManagementProvidedService , "Wrong call parameter type (TopologyManagementProvidedService).");
			DbC.Require(this , call.DestinationMethodParameters[1] is NestedCallHandle , "Wrong call parameter type (NestedCallHandle).");
			DbC.Require(this , call.DestinationMethodParameters[2] is DtmChannel , "Wrong call parameter type (DtmChannel).");
			retVal_dtmChannel = (DtmChannel)call.DestinationMethodParameters[2];
			// The DTM reference held by the channel identifies whose child nodes are requested.
			retVal_DtmChild = retVal_dtmChannel.DtmReference;
			retVal_topologyManagementProvidedService = (TopologyManagementProvidedService)call.DestinationMethodParameters[0];
			// The outgoing request is tagged with this context's RequestIdentifier; callIdentifier
			// is used only later, in the response sent to the service.
			_FdtOutgoingCallAdapter.FrameApplicationCallbacks.GetChildNodesRequest(null , context.RequestIdentifier , retVal_DtmChild , retVal_dtmChannel);
			// If WaitForResponse(1) returns true, the sequence suspends. Every local is pushed,
			// and both arguments are written back into SequenceParameters so the proxy can pass
			// them again on resume, then the method returns. Otherwise BreakAfterYield is set and
			// execution falls through to the result handling in this same run.
			context.Yield(); if ( context.WaitForResponse(1) ) { context.PushObject(retVal_dtmChannel); context.PushObject(retVal_DtmChild); context.PushObject(retVal_topologyManagementProvidedService); context.PushObject(retVal_successful); context.PushObject(retVal_responseCode); context.PushObject(call_GetChildDtmsResponseSuccessful); context.PushObject(call_GetChildDtmsResponseFailed); context.PushObject(call_Exception); context.PushObject(retVal_DestinationMethodParameters); context.PushObject(retVal_DestinationMethodParameters_); context.PushObject(retVal_DestinationMethodParameters_5); ((Object[])context.SequenceParameters)[0] = callIdentifier; ((Object[])context.SequenceParameters)[1] = call; return; } else { context.BreakAfterYield = true; } }
            if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			// Three outcomes follow: successful execution with a Success code, successful
			// execution with another code, and failed execution. Each one sends exactly one
			// GetChildDtmsResponse to the service.
			retVal_successful = context.ExecutionResult.IsSuccessful();
			if (retVal_successful)
			{
				retVal_responseCode = context.ExecutionResult.ResponseCode;
				if (retVal_responseCode == CoDIAException.Success)
				{
					Log.Info(this, "GetChildDtms successfull");
					
					// The response parameters are cast to Object[] and then to DtmReference[].
					// That cast succeeds only when the returned array's runtime type is already a
					// DtmReference[] array or null, because array covariance performs no
					// element-wise conversion.
					call_GetChildDtmsResponseSuccessful = call.CreateResponse(new Object[]{new GetChildDtmsResponse(callIdentifier, CoDIAException.Success, (DtmReference[])(Object[])context.ExecutionResult.ResponseParameters)});
					retVal_topologyManagementProvidedService.Execute(callIdentifier, call_GetChildDtmsResponseSuccessful);
				}
				else
				{
					Log.Error(this , "GetChildDtms error: " + retVal_responseCode);
					
					// A non-Success code is passed through unchanged, and no child list is
					// returned.
					call_GetChildDtmsResponseFailed = call.CreateResponse(new Object[]{new GetChildDtmsResponse(callIdentifier, retVal_responseCode, null)});
					retVal_topologyManagementProvidedService.Execute(callIdentifier, call_GetChildDtmsResponseFailed);
				}
			}
			else
			{
				Log.Error(this, "GetChildDtms error: " + context.ExecutionResult.ResponseCode);
				
				// When execution itself failed, the text of the response code is wrapped in a new
				// CoDIAException, so the service receives a fresh exception object rather than the
				// original code.
				call_Exception = call.CreateResponse(new Object[]{new GetChildDtmsResponse(callIdentifier , new CoDIAException(context.ExecutionResult.ResponseCode.ToString()) , null)});
				retVal_topologyManagementProvidedService.Execute(callIdentifier, call_Exception);
			}
            // Reached only in the run that has the reply; a suspending run returned earlier.
            context.ExecutionState = SequenceContext.SequenceExecutionState.FinishingCurrentRun;
        }

		/// <summary>
		/// On resume, the arguments come from the slots the implementation rewrote just before
		/// suspending.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_Action_GetChildDtms_Proxy_4151C746(SequenceContext context)
		{
			Object[] arguments = context.SequenceParameters;
			Sequence_Action_GetChildDtms_Impl_4151C746(context , (Int32)arguments[0] , ((CallRuntimeInformation)arguments[1]));
		}

		/// <summary>
		/// The caller gets no return value; the answer reaches the service through its Execute call
		/// in the implementation.
		/// </summary>
		public void Sequence_Action_GetChildDtms(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Action_GetChildDtms_Proxy_4151C746);
            if ( context == null ) { context = new SequenceContext(); } if ( context.IsDisposed() ) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); } context.ContextInformation.SequenceFunction = sequenceFunction; CoRoutine.ExecuteSequence(context , new Object[] {callIdentifier, call});
		}
        

		/// <summary>
		/// Converts a GetDtmInfoList reply, an XML string, into DtmType objects. It resumes the
		/// waiting sequence with them and a Success code even when parsing produced an empty array.
		/// </summary>
		private void Sequence_Action_GetDtmInfoListResponse_Impl_44F4A167(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
            // Same single-step preamble as GetChannels; the two locals are restored in reverse
            // push order.
            if ( context.ExecutionPosition < 0 ) { throw new ExecutionNotStartedException(); } context.ExecutionState = SequenceContext.SequenceExecutionState.Running; String retVal_DtmInformationXml = default(String); DtmType[] retVal_DtmInformationDocument = default(DtmType[]); if ( context.ExecutionPosition != 0 ) { retVal_DtmInformationDocument = (DtmType[])context.PopObject(); retVal_DtmInformationXml = (String)context.PopObject(); } if ( context.ExecutionPosition > 0 ) { throw new ExecutionFinishedException(); } if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			DbC.RequireParameterNotNull(this , call);
			DbC.Require(this , call.DTMStateMachineSignal == FDTSignals.IFdtTopology.GetDtmInfoList.Response , "GetDtmInfoList.Response is expected.");
			DbC.Require(this , call.DestinationMethodParameters.Length == 1 , "Only one call parameter is expected");
			DbC.Require(this , call.DestinationMethodParameters[0] is String , "Wrong call parameter type (string).");
			retVal_DtmInformationXml = (String)call.DestinationMethodParameters[0];
			// parseDtmType does not let exceptions reach this point; a parse failure shows up here
			// only as an empty array.
			retVal_DtmInformationDocument = parseDtmType(retVal_DtmInformationXml);

			CoRoutine.ContinueSequence(callIdentifier , CoDIAException.Success , retVal_DtmInformationDocument); context.ExecutionState = SequenceContext.SequenceExecutionState.FinishingCurrentRun;
        }

		[SequenceImplementationFound]
		private void Sequence_Action_GetDtmInfoListResponse_Proxy_44F4A167(SequenceContext context)
		{
			Object[] arguments = context.SequenceParameters;
			Sequence_Action_GetDtmInfoListResponse_Impl_44F4A167(context , (Int32)arguments[0] , ((CallRuntimeInformation)arguments[1]));
		}

		public void Sequence_Action_GetDtmInfoListResponse(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Action_GetDtmInfoListResponse_Proxy_44F4A167);
            if ( context == null ) { context = new SequenceContext(); } if ( context.IsDisposed() ) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); } context.ContextInformation.SequenceFunction = sequenceFunction; CoRoutine.ExecuteSequence(context , new Object[] {callIdentifier, call});
        }

		
        /// <summary>
        /// Parses a DtmInfoList XML document into one DtmType per DtmDeviceType element. Schema
        /// checks are advisory: with XmlValidation on, a failed check of the list or of a device's
        /// init document is logged as a warning and parsing continues. Any exception is logged and
        /// answered with an empty array, so an empty result can mean either no matches or a failed
        /// parse.
        /// </summary>
        private DtmType[] parseDtmType(String xmlDocument)
        {
            try
            {
                // The second argument names the schema the document is checked against; Valid is
                // consulted only when XmlValidation is on.
                FdtXmlDocument document = new FdtXmlDocument(xmlDocument, "x-schema:DTMInfoListSchema.xml");

                if (_HostRuntimeInformation.XmlValidation && !document.Valid) {
                    Log.Warn(this, "Validation of DtmInfoList document failed: "+xmlDocument);
				}
                // The path collects every DtmDeviceType under every DtmInfo into one flat list;
                // for example, two DtmInfo entries with three and two device types give five
                // DtmType objects.
                XmlNodeList deviceTypeList = document.SelectNodes("/default:FDT/default:DtmInfoList/dtmi:DtmInfo/dtmi:DtmDeviceTypes/fdt:DtmDeviceType");

                List<DtmType> dtmTypes = new List<DtmType>();
                foreach (XmlElement deviceType in deviceTypeList)
                {
                    DtmType type = DtmDeviceType.ParseFromXml(deviceType);
                    // Each device's own information document is validated separately against the
                    // DtmInit schema; a failure is only logged, with the validation result
                    // attached.
                    if (_HostRuntimeInformation.XmlValidation)
                    {
                        FdtDocumentValidator validator = new FdtDocumentValidator(type.DtmInformationXmlDocument,
                            "x-schema:DTMInitSchema.xml");
                        if (!validator.ValidationResult().IsSuccess())
                            Log.Warn(this, "Validation of DtmInit document failed: " + type.DtmInformationXmlDocument, validator.ValidationResult());
                    }
                    dtmTypes.Add(type);
                }
                // An empty list is logged as an error but still returned as a normal, empty
                // result.
                if(dtmTypes.Count == 0)
                    Log.Error(this, "No device types found in DtmInfoList document (XPath did not return any match): "+xmlDocument);
                return dtmTypes.ToArray();
            }
            catch (Exception e)
            {
                // Catches every exception, including one thrown by DtmDeviceType.ParseFromXml for
                // a single element, so one bad device type discards the whole list.
                Log.Error(this, "Unable to parse document: " + xmlDocument, e);
                return new DtmType[]{};
            }
        }

		/// <summary>
		/// Resumes the waiting sequence with the parameter document string. Unlike the other
		/// responses, the result code comes from call.Exception rather than being fixed to Success,
		/// so an error carried by the call reaches the waiting sequence.
		/// </summary>
		private void Sequence_Action_GetDtmParametersResponse_Impl_CF70314E(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
            if ( context.ExecutionPosition < 0 ) { throw new ExecutionNotStartedException(); } context.ExecutionState = SequenceContext.SequenceExecutionState.Running; String retVal_paramDokument = default(String); Object[] retVal_DestinationMethodParameters = default(Object[]); if ( context.ExecutionPosition != 0 ) { retVal_DestinationMethodParameters = (Object[])context.PopObject(); retVal_paramDokument = (String)context.PopObject(); } if ( context.ExecutionPosition > 0 ) { throw new ExecutionFinishedException(); } if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			DbC.RequireParameterNotNull(this , call);
			DbC.Require(this , call.DTMStateMachineSignal == FDTSignals.IDtmParameter.Outgoing.GetParameters.Response , "GetParametersOutgoing.Response is expected.");
			DbC.Require(this , call.DestinationMethodParameters.Length == 1 , "1 call parameters are expected");
			DbC.Require(this , call.DestinationMethodParameters[0] is String , "Wrong call parameter type (string).");
			retVal_paramDokument = (String)call.DestinationMethodParameters[0];
			// The document string is passed even when call.Exception signals an error.
			CoRoutine.ContinueSequence(callIdentifier , call.Exception , retVal_paramDokument); context.ExecutionState = SequenceContext.SequenceExecutionState.FinishingCurrentRun;
        }

		[SequenceImplementationFound]
		private void Sequence_Action_GetDtmParametersResponse_Proxy_CF70314E(SequenceContext context)
		{
			Object[] arguments = context.SequenceParameters;
			Sequence_Action_GetDtmParametersResponse_Impl_CF70314E(context , (Int32)arguments[0] , ((CallRuntimeInformation)arguments[1]));
		}

		public void Sequence_Action_GetDtmParametersResponse(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Action_GetDtmParametersResponse_Proxy_CF70314E);
            if ( context == null ) { context = new SequenceContext(); } if ( context.IsDisposed() ) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); } context.ContextInformation.SequenceFunction = sequenceFunction; CoRoutine.ExecuteSequence(context , new Object[] {callIdentifier, call});
		}
        
		/// <summary>
		/// Turns the Boolean outcome of SetParameters into a result code for the waiting sequence:
		/// true maps to Success, and false to a new CoDIAException.
		/// </summary>
		private void Sequence_Action_SetDtmParametersResponse_Impl_44C74AE0(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
            if ( context.ExecutionPosition < 0 ) { throw new ExecutionNotStartedException(); } context.ExecutionState = SequenceContext.SequenceExecutionState.Running; CoDIAException retVal_exception2 = default(CoDIAException); Boolean retVal_exception = default(Boolean); Object[] retVal_DestinationMethodParameters = default(Object[]); if ( context.ExecutionPosition != 0 ) { retVal_DestinationMethodParameters = (Object[])context.PopObject(); retVal_exception = (Boolean)context.PopObject(); retVal_exception2 = (CoDIAException)context.PopObject(); } if ( context.ExecutionPosition > 0 ) { throw new ExecutionFinishedException(); } if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			DbC.RequireParameterNotNull(this , call);
			DbC.Require(this , call.DTMStateMachineSignal == FDTSignals.IDtmParameter.Outgoing.SetParameters.Response , "SetParametersOutgoing.Response is expected.");
			DbC.Require(this , call.DestinationMethodParameters.Length == 1 , "1 call parameter are  expected");
			DbC.Require(this , call.DestinationMethodParameters[0] is Boolean , "Wrong call parameter type (CoDIAException).");
			if((Boolean)call.DestinationMethodParameters[0] == true) { retVal_exception2 = CoDIAException.Success; } else {retVal_exception2 = new CoDIAException("Error by SetDtmParameter in ParameterManager");}
			// The same CoDIAException is passed both as the result code and as the response value,
			// so the waiting sequence sees it in both places.
			CoRoutine.ContinueSequence(callIdentifier , retVal_exception2 , retVal_exception2); context.ExecutionState = SequenceContext.SequenceExecutionState.FinishingCurrentRun;
        }

		[SequenceImplementationFound]
		private void Sequence_Action_SetDtmParametersResponse_Proxy_44C74AE0(SequenceContext context)
		{
			Object[] arguments = context.SequenceParameters;
			Sequence_Action_SetDtmParametersResponse_Impl_44C74AE0(context , (Int32)arguments[0] , ((CallRuntimeInformation)arguments[1]));
		}

		public void Sequence_Action_SetDtmParametersResponse(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_Action_SetDtmParametersResponse_Proxy_44C74AE0);
            if ( context == null ) { context = new SequenceContext(); } if ( context.IsDisposed() ) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); } context.ContextInformation.SequenceFunction = sequenceFunction; CoRoutine.ExecuteSequence(context , new Object[] {callIdentifier, call});
		}
        
		/// <summary>
		/// Resumes the sequence waiting under callIdentifier with the Boolean outcome of
		/// ReleaseDtmForSystemTag as its value and a Success code. Unlike SetDtmParameters, a false
		/// outcome is not turned into an error code here.
		/// </summary>
		private void Sequence_Action_ReleaseDtmForSystemTagResponse_Impl_98F85FC0(SequenceContext context , Int32 callIdentifier, CallRuntimeInformation call)
		{
            if ( context.ExecutionPosition < 0 ) { throw new ExecutionNotStartedException(); } context.ExecutionState = SequenceContext.SequenceExecutionState.Running; Boolean retVal_result = default(Boolean); Object[] retVal_DestinationMethodParameters = default(Object[]); if ( context.ExecutionPosition != 0 ) { retVal_DestinationMethodParameters = (Object[])context.PopObject(); retVal_result = (Boolean)context.PopObject(); } if ( context.ExecutionPosition > 0 ) { throw new ExecutionFinishedException(); } if ( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context) ) { Debugger.Break(); }
			DbC.RequireParameterNotNull(this , call);
			DbC.Require(this , call.DTMStateMachineSignal == FDTSignals.IFdtTopology.ReleaseDtmForSystemTag.Response , "ReleaseDtmForSystemTag.Response is expected.");
			DbC.Require(this , call.DestinationMethodParameters.Length == 1 , "Only one call parameter is expected");
			DbC.Require(this , call.DestinationMethodParameters[0] is Boolean , "Wrong call parameter type (bool).");
			// The cast is guarded by the contract above, which requires exactly one Boolean
			// argument.
			retVal_result = (Boolean)call.DestinationMethodParameters[0];
			CoRoutine.ContinueSequence(callIdentifier , CoDIAException.Success , retVal_result); context.ExecutionState = SequenceContext.SequenceExecutionState.FinishingCurrentRun;
        }

		/// <summary>
		/// Reads the Int32 identifier and the call from SequenceParameters slots 0 and 1, the same
		/// layout the other proxies use.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_Action_ReleaseDtmForSystemTagResponse_Proxy_98F85FC0(SequenceContext context)
		{
			Object[] arguments = context.SequenceParameters;
			Sequence_Action_ReleaseDtmForSystemTagResponse_Impl_98F85FC0(context , (Int32)arguments[0] , ((CallRuntimeInformation)arguments[1]));
		}
	}
}
