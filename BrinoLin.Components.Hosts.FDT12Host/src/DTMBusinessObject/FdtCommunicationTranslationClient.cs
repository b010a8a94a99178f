/*
 * Passes communication-translation requests to a server that is set once and sends each reply back
 * to the communication manager connector under the caller's request identifier. Every public
 * request method creates a fresh sequence context and starts the shared wait sequence with the
 * request identifier and a response signal. Only then does it call the server, passing the
 * context's own identifier. When the server's result reaches that context, the sequence resumes,
 * wraps the result with the response signal and executes it on the connector. Both the server and
 * the connector must be set before any request method is called.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject
{
	internal class FdtCommunicationTranslationClient
	{
		/// <summary>
		/// The server and the default client start unset, and the sequence domain name is derived
		/// from the host runtime information and fixed for the object's lifetime.
		/// </summary>
		public FdtCommunicationTranslationClient(HostRuntimeInformation hostRuntimeInformation)
		{
			_ServiceServer = null;
			_DefaultServiceClient = null;
			this.SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "FdtCommunicationTranslationClient");
		}
		public void SetFDTCommunicationTranslationServer(IFdtCommunicationTranslationServer server)
		{
			// The server can be set only while none is held, so replacing it needs a Release in
			// between.
			DbC.Require(this, _ServiceServer == null, "Client must be not initialized!");
			_ServiceServer = server;
		}
		public void Release()
		{
			_DefaultServiceClient = null;
			_ServiceServer = null;
		}
		public ISignalConnector CommunicationManagerConnectorRef
		{
			set { _CommunicationManagerConnector = value; }
		}
		public IFdtCommunicationTranslationClient InnerClient
		{
			get
			{
				// The default client is created on first access, and the same instance is returned
				// until Release clears it.
				if (_DefaultServiceClient == null) _DefaultServiceClient = new BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService.FdtCommunicationTranslationClient();
				return _DefaultServiceClient;
			}
		}
		public void ConnectRequestRequest(int requestId, ConnectRequestRequestData parameters)
		{
			// The server gets response.RequestIdentifier rather than requestId, so its reply
			// continues this context. The caller's requestId travels inside the sequence and is
			// used only when the result is forwarded to the connector.
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.MainPort.FdtCommunicationTranslationService.ConnectRequest.Response);

			_ServiceServer.ConnectRequestRequest(response.RequestIdentifier, parameters);
		}
		public void DisconnectRequestRequest(int requestId, DisconnectRequestRequestData parameters)
		{
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.MainPort.FdtCommunicationTranslationService.DisconnectRequest.Response);
			_ServiceServer.DisconnectRequestRequest(response.RequestIdentifier, parameters);
		}
		public void TransactionRequestRequest(int requestId, TransactionRequestRequestData parameters)
		{
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.MainPort.FdtCommunicationTranslationService.TransactionRequest.Response);
			_ServiceServer.TransactionRequestRequest(response.RequestIdentifier, parameters);
		}
		public void AbortRequest(int requestId, AbortRequestData parameters)
		{
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.MainPort.FdtCommunicationTranslationService.Abort.Response);
			_ServiceServer.AbortRequest(response.RequestIdentifier, parameters);
		}
		public void OnConnectResponseRequest(int requestId, OnConnectResponseRequestData parameters)
		{
			// The parent-port methods differ from the main-port ones only in the response signal
			// handed to the wait sequence.
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.ParentCommunicationPort.FdtCommunicationTranslationService.OnConnectResponse.Response);
			_ServiceServer.OnConnectResponseRequest(response.RequestIdentifier, parameters);
		}

		public void OnDisconnectResponseRequest(int requestId, OnDisconnectResponseRequestData parameters)
		{
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.ParentCommunicationPort.FdtCommunicationTranslationService.OnDisconnectResponse.Response);
			_ServiceServer.OnDisconnectResponseRequest(response.RequestIdentifier, parameters);
		}
		public void OnTransactionResponseRequest(int requestId, OnTransactionResponseRequestData parameters)
		{
			SequenceContext response = new SequenceContext(this.SequenceDomainName);
			Sequence_WaitForResponse(response, requestId, CoDIASignals.ParentCommunicationPort.FdtCommunicationTranslationService.OnTransactionResponse.Response);
			_ServiceServer.OnTransactionResponseRequest(response.RequestIdentifier, parameters);
		}

		/// <summary>
		/// Resumable body of the wait. ExecutionPosition 0 marks the first run and 1 a resumption
		/// after the reply, and any position below 0 or above 1 is rejected with an exception.
		/// </summary>
		[Sequence]
		private void Sequence_WaitForResponse_Impl(SequenceContext context, int requestId, HostSignal responsSignal)
		{
			CallRuntimeInformation callInformation = null;
			object[] resultParameters = null;
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				// On resumption the saved locals are popped in the reverse of the order they were
				// pushed before suspending.
				resultParameters = (object[]) context.PopObject();
				callInformation = (CallRuntimeInformation) context.PopObject();
			}
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				context.Yield();
				// When WaitForResponse(1) asks for suspension, the locals and both arguments are
				// stored in the context, so the proxy can re-enter at position 1 with the same
				// values. Otherwise BreakAfterYield is set and execution falls through to handling
				// the result.
				if (context.WaitForResponse(1))
				{
					context.PushObject(callInformation);
					context.PushObject(resultParameters);
					context.SequenceParameters[0] = requestId;
					context.SequenceParameters[1] = responsSignal;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// The server's result becomes the single element of the response parameters, so a
			// result R gives new object[] { R }, which is sent with the response signal under the
			// caller's requestId.
			resultParameters = new object[] { context.ExecutionResult.Result };
			callInformation = new CallRuntimeInformation(responsSignal, resultParameters);
			_CommunicationManagerConnector.Execute(requestId, callInformation);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Ready;
		}	
		// The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
		// proxy, which takes the arguments back from the context's SequenceParameters.
		[SequenceImplementationFound]
		private void Sequence_WaitForResponse_Proxy(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_WaitForResponse_Impl(context, (int)parameters[0], (HostSignal)parameters[1]);
		}

		/// <summary>
		/// The proxy is registered as the context's sequence function before the sequence starts,
		/// so later continuations of this context re-enter through it.
		/// </summary>
		private void Sequence_WaitForResponse(SequenceContext context, int requestId, HostSignal responsSignal)
		{
			context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_WaitForResponse_Proxy);
			CoRoutine.ExecuteSequence(context, requestId, responsSignal);
		}
		/// <summary>
		/// Every request method dereferences this field, so calling one before
		/// SetFDTCommunicationTranslationServer or after Release fails.
		/// </summary>
		private IFdtCommunicationTranslationServer _ServiceServer;
		/// <summary>
		/// Receives every translated response; it is set through CommunicationManagerConnectorRef
		/// and Release does not clear it.
		/// </summary>
		private ISignalConnector _CommunicationManagerConnector;
		private IFdtCommunicationTranslationClient _DefaultServiceClient;
		private readonly string SequenceDomainName;
		}
}
