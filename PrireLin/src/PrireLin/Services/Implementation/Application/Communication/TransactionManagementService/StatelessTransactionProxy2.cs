/*
 * Forwards transaction, open, close and abort requests from a single client to a next server,
 * converting each request on the way out and each reply on the way back, with subclasses supplying
 * the conversions and error responses through abstract methods. Each public request method first
 * asks an overridable Accept hook; a refusal is answered at once to the client, otherwise a
 * resumable coroutine sequence starts on a fresh SequenceContext. A sequence calls the server and
 * yields. If the reply comes later, it pushes its locals onto the context and returns; on re-entry
 * it pops them back and continues from ExecutionPosition. AddClient and SetNextTransactionServer
 * must each be called once before any request arrives, since the sequences use _oneAndOnlyClient
 * and _server directly.
 */
using System;
using System.Diagnostics;
using System.Text;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;



namespace PrireLin.Services.Implementation.Application.Communication.TransactionManagementService {

	/// <summary>
	/// Abstract base for proxies that sit between one client and one server. Each Convert*Request
	/// hook returns the request to send plus an error through its out parameter; a non-success
	/// error stops the sequence before the server is called. The rememberMe object is passed by ref
	/// to a request conversion and later by value to the matching response conversion, so a
	/// subclass can carry state from a request to its reply without any field on this class.
	/// </summary>
	public abstract class StatelessTransactionProxy2 : BrinoLin.Services.Implementation.ServiceBase, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer, BrinoLin.Services.Application.Communication.CommunicationManagementService.ICommunicationManagementServer, BrinoLin.Services.AbstractService.IAbstractServer, BrinoLin.Infrastructure.Logging.IInstanceInfo {
		// Server to which all requests and responses are passed directly
		protected BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer _server;
		// Client which set itseld as client to this service - transactions should be send to this client only asynchronously
		protected BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient _oneAndOnlyClient;

		/// <summary>
		/// Returned by InstanceName; nothing in this class assigns it, so it stays null unless a
		/// subclass sets it.
		/// </summary>
		protected string _instanceName;

		/// <summary>
		/// Domain handed to every SequenceContext built by CreateSequenceContext, so all sequences
		/// of one proxy share it.
		/// </summary>
		protected string _sequenceDomain;

		/// <summary>
		/// Readonly and set only by the two-argument constructor; the one-argument constructor
		/// leaves it false, which makes the transaction sequence reject requests carrying more than
		/// one transaction.
		/// </summary>
		private readonly bool _supportTransactionArrays;

		/// <summary>
		/// rememberMe arrives as null and whatever the override stores reaches
		/// ConvertOpenResponseParameters; result must come back non-null, because the sequence
		/// calls IsSuccess on it straight away.
		/// </summary>
		protected abstract OpenRequestParameters ConvertOpenRequestParameters(OpenRequestParameters parameters, ref object rememberMe, out CoDIAException result);

		/// <summary>
		/// Gets the original request, the server's response data, the handle from the reply and the
		/// remembered object; result is passed by ref and its final value becomes the response code
		/// sent to the client.
		/// </summary>
		protected abstract OpenResponseParameters ConvertOpenResponseParameters(OpenRequestParameters relatedOpenRequest, OpenResponseParameters parameters, ConnectionHandle handle, object rememberMe, ref CoDIAException result);

		/// <summary>
		/// Same contract as the open conversion, with the handle added; a non-success result ends
		/// the close sequence without contacting the server.
		/// </summary>
		protected abstract CloseRequestParameters ConvertCloseRequestParameters(CloseRequestParameters parameters, ConnectionHandle handle, ref object rememberMe, out CoDIAException result);

		/// <summary>
		/// Receives the handle given with the original request, not one from the reply; a changed
		/// result is what the client sees as the response code.
		/// </summary>
		protected abstract CloseResponseParameters ConvertCloseResponseParameters(CloseRequestParameters relatedCloseRequest, CloseResponseParameters parameters, ConnectionHandle handle, object rememberMe, ref CoDIAException result);

		/// <summary>
		/// Unlike the other request conversions, abort takes no rememberMe, so the abort response
		/// conversion gets no state from its request.
		/// </summary>
		protected abstract AbortRequestParameters ConvertAbortRequestParameters(AbortRequestParameters parameters, ConnectionHandle handle, out CoDIAException result);

		protected abstract AbortResponseParameters ConvertAbortResponseParameters(AbortRequestParameters relatedAbortRequest, AbortResponseParameters parameters, ConnectionHandle handle, ref CoDIAException result);

		/// <summary>
		/// May return a different array from the one given; only the returned array goes to the
		/// server, while the original one is kept for the response conversion and for diagnostics.
		/// </summary>
		protected abstract TransactionRequestBase[] ConvertTransactionRequests(TransactionRequestBase[] transactionRequests, ConnectionHandle handle, ref object rememberMe, out CoDIAException result);

		/// <summary>
		/// Setting abortConnection to true makes the sequence, after replying to the client, send
		/// an abort notification to the client and a close request to the server.
		/// </summary>
		protected abstract TransactionResponseBase[] ConvertTransactionResponses(TransactionRequestBase[] relatedTransactionRequests, TransactionResponseBase[] transactionResponses, ConnectionHandle handle, object rememberMe, ref CoDIAException result, out bool abortConnection);

		/// <summary>
		/// Used by ConnectionAbortedNotification to reshape the server's abort parameters before
		/// they are passed to the client.
		/// </summary>
		protected abstract AbortResponseParameters ConvertCommunicationAbortedNotification(AbortResponseParameters parameters, ConnectionHandle handle);

		/// <summary>
		/// Builds the responses sent when Accept rejects a transaction request or when its
		/// conversion fails; in both cases the server never sees the request.
		/// </summary>
		protected abstract TransactionResponseBase[] CreateErrorResponseForTransactionRequestError(CoDIAException requestError, TransactionRequestBase[] transactions, ConnectionHandle handle, string lockKey);

		/// <summary>
		/// Used for both Accept rejection and conversion failure of an open request; the client
		/// then receives a null handle with these parameters.
		/// </summary>
		protected abstract OpenResponseParameters CreateErrorResponseForOpenConnectionRequestError(CoDIAException requestError, OpenRequestParameters openParams);

		/// <summary>
		/// Error reply for a rejected or unconvertible close request, sent to the client with the
		/// same error code.
		/// </summary>
		protected abstract CloseResponseParameters CreateErrorResponseForCloseConnectionRequestError(CoDIAException requestError, CloseRequestParameters closeParams, ConnectionHandle handle);

		/// <summary>
		/// Error reply for a rejected or unconvertible abort request, sent to the client with the
		/// same error code.
		/// </summary>
		protected abstract AbortResponseParameters CreateErrorResponseForAbortConnectionRequestError(CoDIAException requestError, AbortRequestParameters abortParams, ConnectionHandle handle);

		/// <summary>
		/// Parameters for the close sent to the server after a transaction reply asks for an abort;
		/// returning null skips that close entirely.
		/// </summary>
		protected abstract CloseRequestParameters CreateServerCloseRequestParametersForGenericConnectionError(ConnectionHandle handle);

		/// <summary>
		/// Abort parameters given to the client in the ConnectionAbortedNotification raised when a
		/// transaction reply asks for an abort.
		/// </summary>
		protected abstract AbortResponseParameters CreateClientAbortResponseForGenericConnectionError(ConnectionHandle handle);

		/// <summary>
		/// Leaves _supportTransactionArrays at false, so only single-transaction requests pass the
		/// requirement in the transaction sequence.
		/// </summary>
		protected StatelessTransactionProxy2(string sequenceDomain) {
			_sequenceDomain = sequenceDomain;
		}

		/// <summary>
		/// Chains to the one-argument constructor for the domain, then sets the array support flag.
		/// </summary>
		protected StatelessTransactionProxy2(string sequenceDomain, bool supportTransactionArrays) : this(sequenceDomain) {
			_supportTransactionArrays = supportTransactionArrays;
		}
		
		/// <summary>
		/// Returns this proxy so the caller can use it as its server; a second call fails the
		/// assertion because only one client slot exists.
		/// </summary>
		public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer AddClient(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient client) {
			DbC.Assert(this, _oneAndOnlyClient == null, "since this service is stateless, only one client is allowed!");
		  	_oneAndOnlyClient = client;
			return this;	
		}

		/// <summary>
		/// Builds a new client object on every call and wires its LockStateChanged and
		/// ConnectionAborted events to this proxy's notification methods, which pass them on to
		/// _oneAndOnlyClient.
		/// </summary>
		public BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient GetTransactionManagementClient() {
			TransactionManagementClient client = new TransactionManagementClient();
			client.LockStateChanged += new TransactionManagementClient.LockStateChangedEventHandler(this.LockStateChangedNotification);
			client.ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(this.ConnectionAbortedNotification);
			return client;	
		}

		/// <summary>
		/// Must be called exactly once before the first request; the sequences call _server without
		/// checking it.
		/// </summary>
		public void SetNextTransactionServer(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer server) {
			DbC.Assert(this, _server == null, "_server already set!");
			_server = server;
		}

		protected BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer GetTransactionManagementServer() {
			 DbC.Assert(this, _server != null, "_server not set!");
			return _server;
		}

		#region Serialization of calls

		#region Serialization of ExecuteTransactionsRequest
		/// <summary>
		/// Called once for each accepted request, so every request gets its own context and its own
		/// stack of saved locals; virtual so a subclass can supply a differently set up context.
		/// </summary>
		protected virtual SequenceContext CreateSequenceContext() {
			return new SequenceContext(_sequenceDomain);	
		}

		/// <summary>
		/// Runs as a state machine over ExecutionPosition: 0 converts and sends the request, 1
		/// handles the server reply, 2 is reached after the close request sent on an abort.
		/// Example: a reply that arrives later gives entry at 0, a save and return, then re-entry
		/// at 1; if that reply sets abortConnection and the close reply also comes later, the
		/// method saves again and is re-entered at 2, where it only finishes.
		/// </summary>
		private void Sequence_ExecuteTransactionRequest_Impl(SequenceContext context, int requesterRequestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions) {
			// A negative position means the coroutine runtime has not started this sequence.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			
			// Local Variables
			object rememberMe = null;
			CoDIAException requestError = null;
			TransactionRequestBase[] protectedRequest = null;
			TransactionResponseBase[] transactionResponses = null;
			TransactionManagementClientData.ExecuteTransactionsResponse response = null;
			bool abortConnection = false;
			StringBuilder sb = null;
			CloseRequestParameters closeParamers = null;

			// Restore local variables from sequence context
			if (context.ExecutionPosition != 0) {
				closeParamers = (CloseRequestParameters)context.PopObject();
				sb = (StringBuilder)context.PopObject();
				abortConnection = (bool)context.PopObject();
				response = (TransactionManagementClientData.ExecuteTransactionsResponse)context.PopObject();
				transactionResponses = (TransactionResponseBase[])context.PopObject();
				protectedRequest = (TransactionRequestBase[])context.PopObject();
				requestError = (CoDIAException)context.PopObject();
				rememberMe = context.PopObject();
			}
			// Copied to a local so the close branch can move it to 2 and let the final block run
			// within the same call.
			int position = context.ExecutionPosition;
			// A position above 2 means this sequence already passed its last wait point.
			if (position > 2) throw new ExecutionFinishedException();
			if (position == 0) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				
				LogTrace.Method.Enter(this, "Sequence_ExecuteTransaction", context, requesterRequestId, handle, lockKey);
				// A request with zero or one transaction always passes; for example, three
				// transactions fail this requirement when the proxy was built without array
				// support.
				DbC.Require(this, transactions.Length <= 1 || _supportTransactionArrays, "Transaction arrays are not supported");
				// Handle special case first: Transaction requests do not contain any requests: This should only be needed for IO ends as connection management for this type is nasty
				if (transactions == null || transactions.Length == 0) {
					// Client Call: this --> (_oneAndOnlyClient)
					LogTrace.Method.Call(this, "_oneAndOnlyClient.ExecuteTransactionsResponse", requesterRequestId, CoDIAException.Success, handle);
					_oneAndOnlyClient.ExecuteTransactionsResponse(requesterRequestId, CoDIAException.Success, handle, new TransactionResponseBase[0]);
					LogTrace.Method.TerminateNormally(this, "Sequence_ExecuteTransaction");
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}

			    /*
			     * First time we are creating the protected request and assign protected responses to the original request until we get a chance to have a look at
			     * the responses .
			     * We might have to change this in the future but this version will at least have a look at each single requested transaction and be equal with CoDIAv3
			     */
				rememberMe = null;
				// rememberMe is reset to null first, so each conversion starts without state from
				// an earlier request.
				protectedRequest = ConvertTransactionRequests(transactions, handle, ref rememberMe, out requestError);
				// On failure the server is never called: the client gets error responses built
				// from the original transactions, and the sequence ends here.
				if (!requestError.IsSuccess()) {
					Log.Error(this, "Sequence_ExecuteTransactionRequest: Conversion of request(s) failed", requestError);
					transactionResponses = CreateErrorResponseForTransactionRequestError(requestError, transactions, handle, lockKey);
					
					// Client Call: this --> (_oneAndOnlyClient)
					LogTrace.Method.Call(this, "_oneAndOnlyClient.ExecuteTransactionsResponse", requesterRequestId, requestError, handle, transactionResponses);
					_oneAndOnlyClient.ExecuteTransactionsResponse(requesterRequestId, requestError, handle, transactionResponses);
                    LogTrace.Method.TerminateAbnormal(this, "Sequence_ExecuteTransaction", "Conversion of request(s) failed", requestError);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
				}   

				// Server Call: this --> (_server)
				LogTrace.Method.Call(this, "_server.ExecuteTransactionsRequest", context.RequestIdentifier, handle, lockKey, protectedRequest);
				// The server gets the context's RequestIdentifier rather than requesterRequestId;
				// the original id is saved in SequenceParameters[0] and used only toward the
				// client.
				_server.ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockKey, protectedRequest);
				context.Yield();
				// True means the reply arrives later: locals and arguments are saved and the
				// method returns, to be re-entered with position 1, which the position <= 1 block
				// handles.
				if (context.WaitForResponse(1)) {
					// Save local variables to sequence context
					context.PushObject(rememberMe);
					context.PushObject(requestError);
					context.PushObject(protectedRequest);
					context.PushObject(transactionResponses);
					context.PushObject(response);
					context.PushObject(abortConnection);
					context.PushObject(sb);
					context.PushObject(closeParamers);
					// Arguments are written back into SequenceParameters so that the Proxy method
					// can rebuild them on re-entry.
					context.SequenceParameters[0] = requesterRequestId;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = lockKey;
					context.SequenceParameters[3] = transactions;
					return;
				}
				// When the reply is already there the method does not return; position is still 0,
				// so the position <= 1 block below runs in this same call.
				context.BreakAfterYield = true; 
			}
			// Covers both a re-entry at position 1 and a fall-through from position 0.
			if (position <= 1) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				
				LogTrace.Method.Enter(this, "Sequence_ExecuteTransaction-Yield_1", context, requesterRequestId, handle, lockKey);
				// The reply must be an ExecuteTransactionsResponse; the cast on the next line
				// relies on this check.
				DbC.AssertResponseType(this, context, typeof(TransactionManagementClientData.ExecuteTransactionsResponse));
				response = context.ExecutionResult.Result as TransactionManagementClientData.ExecuteTransactionsResponse;
				// The server's response code is the starting value that
				// ConvertTransactionResponses may replace through its ref parameter.
				requestError = response.ResponseCode;

				// The original transactions, not protectedRequest, are passed as the related
				// requests, together with the rememberMe stored by the request conversion.
				transactionResponses = ConvertTransactionResponses(transactions, response.TransactionResponses, handle, rememberMe, ref requestError, out abortConnection);

				// Client Call: this --> (_oneAndOnlyClient)
				LogTrace.Method.Call(this, "_oneAndOnlyClient.ExecuteTransactionsResponse", requesterRequestId, requestError, response.Handle, transactionResponses);
				// The client gets its reply before any abort handling, so it receives the
				// converted responses even when the connection is closed afterwards; the handle
				// comes from the server's reply.
				_oneAndOnlyClient.ExecuteTransactionsResponse(requesterRequestId, requestError, response.Handle, transactionResponses);
				// The abort path logs a diagnostic, notifies the client of the abort, then asks
				// the server to close the handle.
				if (abortConnection) {
					// The text lists the original requests, the converted responses and the
					// server's raw responses, in that order, so the warning shows each step of the
					// conversion.
					sb = new StringBuilder();
					sb.AppendLine("Detected failed transaction that does not have MayFail=true in context - closing connection. Handle: " + response.Handle + ";");
					sb.AppendLine("Requests: ");
					foreach (TransactionRequestBase transactionRequestBase in transactions) {
						sb.AppendLine(transactionRequestBase.ToString());
					}
					sb.AppendLine("Converted transaction responses: ");
					foreach (TransactionResponseBase transactionResponseBase in transactionResponses) {
						sb.AppendLine(transactionResponseBase.ToString());
					}
					sb.AppendLine("Unconverted transaction responses: ");
					foreach (TransactionResponseBase transactionResponseBase in response.TransactionResponses) {
						sb.AppendLine(transactionResponseBase.ToString());
					}
					// In case of an hardware error, for instance, the message should be logged as an error. But,
					// since the error can be consequence of exiting a simulation, it is logged now as a warning.
					Log.Warn(this, sb.ToString(), requestError);
					
					// Client call: _oneAndOnlyClient -->> this
					LogTrace.Method.Call(this, "_oneAndOnlyClient.ConnectionAbortedNotification", response.Handle, transactionResponses);
					// Abort parameters come from
					// CreateClientAbortResponseForGenericConnectionError rather than from the
					// server reply.
					_oneAndOnlyClient.ConnectionAbortedNotification(response.Handle, CreateClientAbortResponseForGenericConnectionError(response.Handle));

					// Server call: this --> _server
					LogTrace.Method.Call(this, "_server.CloseConnectionRequest", context.RequestIdentifier, handle);
					// A null result skips the close: position stays 1 and execution drops to the
					// final termination.
					closeParamers = CreateServerCloseRequestParametersForGenericConnectionError(handle);
					if (closeParamers != null) {
						// Sent under the same RequestIdentifier as the transaction request, so its
						// reply is awaited on this context.
						_server.CloseConnectionRequest(context.RequestIdentifier, handle, closeParamers);
						context.Yield();
						// The argument 2 makes a later re-entry start at position 2, where nothing
						// more is sent.
						if (context.WaitForResponse(2)) {
							// Save local variables to sequence context
							context.PushObject(rememberMe);
							context.PushObject(requestError);
							context.PushObject(protectedRequest);
							context.PushObject(transactionResponses);
							context.PushObject(response);
							context.PushObject(abortConnection);
							context.PushObject(sb);
							context.PushObject(closeParamers);
							context.SequenceParameters[0] = requesterRequestId;
							context.SequenceParameters[1] = handle;
							context.SequenceParameters[2] = lockKey;
							context.SequenceParameters[3] = transactions;
							return;
						}
						context.BreakAfterYield = true; 
						// Moving the local to 2 lets the final block run in this call when the
						// close reply was already there.
						position = 2;
					}
				}
			}
			// The close reply is never read; this step only offers the breakpoint hook before
			// finishing.
			if (position == 2) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			}
			
			// Every path that did not return earlier ends here and marks the context Finished.
			LogTrace.Method.TerminateNormally(this, "Sequence_ExecuteTransaction");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// The Proxy unpacks SequenceParameters as requesterRequestId, handle, lockKey,
		/// transactions; this order must match the array built by
		/// Sequence_ExecuteTransactionRequest and the writes made before each return in the Impl.
		/// </summary>
		[SequenceImplementationFound()]
		private void Sequence_ExecuteTransactionRequest_Proxy(SequenceContext context) {
			object[] arguments = context.SequenceParameters;
			this.Sequence_ExecuteTransactionRequest_Impl(context, (int)arguments[0], (ConnectionHandle)arguments[1], (string)arguments[2], (TransactionRequestBase[])arguments[3]);
		}

		/// <summary>
		/// A null context is replaced by one built with the parameterless constructor, without the
		/// sequence domain; a disposed one throws. The Proxy is bound as the sequence function
		/// before CoRoutine.ExecuteSequence runs it with the packed arguments.
		/// </summary>
		private void Sequence_ExecuteTransactionRequest(SequenceContext context, int requesterRequestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ExecuteTransactionRequest_Proxy);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] arguments = new object[] { requesterRequestId, handle, lockKey, transactions };
			CoRoutine.ExecuteSequence(context, arguments);
		}
		#endregion

		#region Serialization of OpenConnectionRequest
		/// <summary>
		/// Same resumable pattern as the transaction sequence with only positions 0 and 1; no abort
		/// or close path follows an open reply.
		/// </summary>
		private void Sequence_OpenConnectionRequest_Impl(SequenceContext context, int requesterRequestId, int clientRef, string name, OpenRequestParameters parameters) {
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			
			// Local Variables
			object rememberMe = null;
			CoDIAException requestError = null;
			OpenResponseParameters parametersResponse = null;
			OpenRequestParameters protectedParameters = null;
			OpenResponseParameters responseParameters = null;
			CommunicationManagementClientData.OpenConnectionResponse response = null;

			// Restore local variables from sequence context
			if (context.ExecutionPosition != 0) {
				responseParameters = (OpenResponseParameters)context.PopObject();
				response = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
				parametersResponse = (OpenResponseParameters)context.PopObject();
				protectedParameters = (OpenRequestParameters)context.PopObject();
				requestError = (CoDIAException)context.PopObject();
				rememberMe = context.PopObject();
			}	
			// Above 1 means the single wait point was already passed.
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 0) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				
				LogTrace.Method.Enter(this, "Sequence_OpenConnectionRequest", context, requesterRequestId, clientRef, name, parameters);
				if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("OpenConnectionRequest enter: clientRef={0}; name={1}; parameters={2}", clientRef, name, parameters));
				rememberMe = null;
				// Reset rememberMe is filled by the conversion and carried to
				// ConvertOpenResponseParameters through the saved locals.
				protectedParameters = ConvertOpenRequestParameters(parameters, ref rememberMe, out requestError);
				if (!requestError.IsSuccess()) {
					Log.Error(this, "Sequence_OpenConnectionRequest: Conversion of request failed", requestError);
					parametersResponse = CreateErrorResponseForOpenConnectionRequestError(requestError, parameters);
					// Client Call: this --> _oneAndOnlyClient
					LogTrace.Method.Call(this, "_oneAndOnlyClient.OpenConnectionResponse", requesterRequestId, requestError, parametersResponse);
					// No connection exists yet, so a null handle goes to the client with the error
					// parameters.
					_oneAndOnlyClient.OpenConnectionResponse(requesterRequestId, requestError, null, parametersResponse);
					LogTrace.Method.TerminateAbnormal(this, "Sequence_OpenConnectionRequest", "Conversion of request(s) failed", requestError);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}  
				
				// Server Call: this --> _server
				LogTrace.Method.Call(this, "_server.OpenConnectionRequest", context.RequestIdentifier, clientRef, name, protectedParameters);
				// RequestIdentifier from the context is sent instead of requesterRequestId, which
				// is kept for the client reply.
				_server.OpenConnectionRequest(context.RequestIdentifier, clientRef, name, protectedParameters);
				context.Yield();
				// The argument 1 makes a later re-entry resume in the code after this block.
				if (context.WaitForResponse(1)) {
					// Save local variables to sequence context
					context.PushObject(rememberMe);
					context.PushObject(requestError);
					context.PushObject(protectedParameters);
					context.PushObject(parametersResponse);
					context.PushObject(response);
					context.PushObject(responseParameters);
					context.SequenceParameters[0] = requesterRequestId;
					context.SequenceParameters[1] = clientRef;
					context.SequenceParameters[2] = name;
					context.SequenceParameters[3] = parameters;
					return;
				}
				// The reply is already there, so execution falls through to the reply handling
				// below.
				context.BreakAfterYield = true; 
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			
			LogTrace.Method.Enter(this, "Sequence_OpenConnectionRequest-Yield_1", context, requesterRequestId, clientRef, name, parameters);
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));	
			response = context.ExecutionResult.Result as CommunicationManagementClientData.OpenConnectionResponse;
			// The server's code is the starting value that ConvertOpenResponseParameters may
			// replace.
			requestError = response.ResponseCode;
			
			// The original parameters, not protectedParameters, are passed as the related request;
			// the handle comes from the server's reply.
			responseParameters = ConvertOpenResponseParameters(parameters, response.ResponseData, response.Handle, rememberMe, ref requestError);
			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("OpenConnectionRequest leave: handle={0}; parameters={1}", response.Handle, responseParameters));
			// The client gets the handle created by the server, with the converted parameters and
			// the possibly changed code.
			_oneAndOnlyClient.OpenConnectionResponse(requesterRequestId, requestError, response.Handle, responseParameters);		
			
			LogTrace.Method.TerminateNormally(this, "Sequence_OpenConnectionRequest");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound()]
		private void Sequence_OpenConnectionRequest_Proxy(SequenceContext context) {
			object[] arguments = context.SequenceParameters;
			this.Sequence_OpenConnectionRequest_Impl(context, (int)arguments[0], (int)arguments[1], (string)arguments[2], (OpenRequestParameters)arguments[3]);
		}

		private void Sequence_OpenConnectionRequest(SequenceContext context, int requesterRequestId, int clientRef, string name, OpenRequestParameters parameters) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OpenConnectionRequest_Proxy);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] arguments = new object[] { requesterRequestId, clientRef, name, parameters };
			CoRoutine.ExecuteSequence(context, arguments);
		}
		#endregion

		#region Serialization of CloseConnectionRequest
		/// <summary>
		/// Same pattern as the open sequence, with positions 0 and 1 and six saved locals; the
		/// close reply ends the sequence.
		/// </summary>
		private void Sequence_CloseConnectionRequest_Impl(SequenceContext context, int requesterRequestId, ConnectionHandle handle, CloseRequestParameters parameters) {
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			
			// Local Variables
			object rememberMe = null;
			CoDIAException requestError = null;
			CloseResponseParameters parametersResponse = null;
			CloseRequestParameters protectedParameters = null;
			CloseResponseParameters responseParameters = null;
			CommunicationManagementClientData.CloseConnectionResponse response = null;
			
			// Restore local variables from sequence context
			if (context.ExecutionPosition != 0) {
				responseParameters = (CloseResponseParameters)context.PopObject();
				response = (CommunicationManagementClientData.CloseConnectionResponse)context.PopObject();
				parametersResponse = (CloseResponseParameters)context.PopObject();
				protectedParameters = (CloseRequestParameters)context.PopObject();
				requestError = (CoDIAException)context.PopObject();
				rememberMe = context.PopObject();
			}	
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 0) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				LogTrace.Method.Enter(this, "Sequence_CloseConnectionRequest", context, requesterRequestId, handle, parameters);
				if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("CloseConnectionRequest enter: handle={0}; parameters={1}", handle, parameters));
				rememberMe = null;
				// A non-success error here answers the client at once and never reaches the
				// server.
				protectedParameters = ConvertCloseRequestParameters(parameters, handle, ref rememberMe, out requestError);
				if (!requestError.IsSuccess()) {
					Log.Error(this, "Sequence_CloseConnectionRequest: Conversion of request failed", requestError);
					parametersResponse = CreateErrorResponseForCloseConnectionRequestError(requestError, parameters, handle);
					// Client Call: this --> _oneAndOnlyClient
					LogTrace.Method.Call(this, "_oneAndOnlyClient.CloseConnectionResponse", requesterRequestId, requestError, parametersResponse);
					_oneAndOnlyClient.CloseConnectionResponse(requesterRequestId, requestError, parametersResponse);
					LogTrace.Method.TerminateAbnormal(this, "Sequence_CloseConnectionRequest", "Conversion of request(s) failed", requestError);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				
				// Server Call: this --> _server
				LogTrace.Method.Call(this, "_server.CloseConnectionRequest", context.RequestIdentifier, handle, protectedParameters);
				// Sent with the context's RequestIdentifier; the client's id stays in
				// SequenceParameters[0].
				_server.CloseConnectionRequest(context.RequestIdentifier, handle, protectedParameters);
				context.Yield();
				if (context.WaitForResponse(1)) {
					// Save local variables to sequence context
					context.PushObject(rememberMe);
					context.PushObject(requestError);
					context.PushObject(protectedParameters);
					context.PushObject(parametersResponse);
					context.PushObject(response);
					context.PushObject(responseParameters);
					context.SequenceParameters[0] = requesterRequestId;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = parameters;
					return;
				}
				// Reply already present, so the handling below runs in this call.
				context.BreakAfterYield = true; 
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			
			LogTrace.Method.Enter(this, "Sequence_CloseConnectionRequest-Yield_1", context, requesterRequestId, handle, parameters);
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));
			response = context.ExecutionResult.Result as CommunicationManagementClientData.CloseConnectionResponse;
			requestError = response.ResponseCode;
			
			// The handle from the original request, not one from the reply, is passed to the
			// response conversion.
			responseParameters = ConvertCloseResponseParameters(parameters, response.Parameters, handle, rememberMe, ref requestError);
			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("CloseConnectionRequest leave: handle={0}; parameters={1}", handle, responseParameters));
			_oneAndOnlyClient.CloseConnectionResponse(requesterRequestId, requestError, responseParameters);

			LogTrace.Method.TerminateNormally(this, "Sequence_CloseConnectionRequest");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound()]
		private void Sequence_CloseConnectionRequest_Proxy(SequenceContext context) {
			object[] arguments = context.SequenceParameters;
			this.Sequence_CloseConnectionRequest_Impl(context, (int)arguments[0], (ConnectionHandle)arguments[1], (CloseRequestParameters)arguments[2]);
		}

		private void Sequence_CloseConnectionRequest(SequenceContext context, int requesterRequestId, ConnectionHandle handle, CloseRequestParameters parameters) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_CloseConnectionRequest_Proxy);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] arguments = new object[] { requesterRequestId, handle, parameters };
			CoRoutine.ExecuteSequence(context, arguments);
		}
		#endregion

		#region Serialization of AbortConnection
		/// <summary>
		/// Same pattern as the close sequence but without rememberMe, so five locals are pushed and
		/// popped instead of six.
		/// </summary>
		private void Sequence_AbortConnectionRequest_Impl(SequenceContext context, int requesterRequestId, ConnectionHandle handle, AbortRequestParameters parameters) {
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			
			// Local Variables
			CoDIAException requestError = null;
			AbortResponseParameters parametersResponse = null;
			AbortRequestParameters protectedParameters = null;
			AbortResponseParameters responseParameters = null;
			CommunicationManagementClientData.AbortConnectionResponse response = null;
			
			// Restore local variables from sequence context
			if (context.ExecutionPosition != 0) {
				responseParameters = (AbortResponseParameters)context.PopObject();
				response = (CommunicationManagementClientData.AbortConnectionResponse)context.PopObject();
				parametersResponse = (AbortResponseParameters)context.PopObject();
				protectedParameters = (AbortRequestParameters)context.PopObject();
				requestError = (CoDIAException)context.PopObject();
			}	
			if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
			if (context.ExecutionPosition == 0) {
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
				
				LogTrace.Method.Enter(this, "Sequence_AbortConnectionRequest", context, requesterRequestId, handle, parameters);
				if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("AbortConnectionRequest enter: handle={0}; parameters={1}", handle, parameters));
				// No remembered state is passed, so ConvertAbortResponseParameters gets only the
				// original parameters and the reply.
				protectedParameters = ConvertAbortRequestParameters(parameters, handle, out requestError);
				// check for failure
				if (!requestError.IsSuccess()) {
					Log.Error(this, "Sequence_AbortConnectionRequest: Conversion of request failed", requestError);
					// Client Call: this --> _oneAndOnlyClient
					parametersResponse = CreateErrorResponseForAbortConnectionRequestError(requestError, parameters, handle);
					LogTrace.Method.Call(this, "_oneAndOnlyClient.AbortConnectionResponse", requesterRequestId, requestError, parametersResponse);
					// The server is never contacted when conversion fails; the sequence finishes
					// right after this reply.
					_oneAndOnlyClient.AbortConnectionResponse(requesterRequestId, requestError, parametersResponse);
					LogTrace.Method.TerminateAbnormal(this, "Sequence_AbortConnectionRequest", "Conversion of request(s) failed", requestError);
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
				
				// Server Call: this --> _server
				LogTrace.Method.Call(this, "_server.AbortConnectionRequest", context.RequestIdentifier, handle, protectedParameters);
				// Sent with the context's RequestIdentifier; requesterRequestId is kept for the
				// client reply.
				_server.AbortConnectionRequest(context.RequestIdentifier, handle, protectedParameters);
				context.Yield();
				if (context.WaitForResponse(1)) {
					// Save local variables to sequence context
					context.PushObject(requestError);
					context.PushObject(protectedParameters);
					context.PushObject(parametersResponse);
					context.PushObject(response);
					context.PushObject(responseParameters);
					context.SequenceParameters[0] = requesterRequestId;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = parameters;
					return;
				}
				// Reply already there, so execution continues below in this call.
				context.BreakAfterYield = true; 
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			
			LogTrace.Method.Enter(this, "Sequence_AbortConnectionRequest-Yield_1", context, requesterRequestId, handle, parameters);
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.AbortConnectionResponse));
			response = context.ExecutionResult.Result as CommunicationManagementClientData.AbortConnectionResponse;
			requestError = response.ResponseCode;
			
			// A replaced requestError becomes the code the client receives on the next lines.
			responseParameters = ConvertAbortResponseParameters(parameters, response.Parameters, handle, ref requestError);
			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("AbortConnectionRequest leave: handle={0}; parameters={1}", handle, responseParameters));
			_oneAndOnlyClient.AbortConnectionResponse(requesterRequestId, requestError, responseParameters);
			
			LogTrace.Method.TerminateNormally(this, "Sequence_AbortConnectionRequest");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		[SequenceImplementationFound()]
		private void Sequence_AbortConnectionRequest_Proxy(SequenceContext context) {
			object[] arguments = context.SequenceParameters;
			this.Sequence_AbortConnectionRequest_Impl(context, (int)arguments[0], (ConnectionHandle)arguments[1], (AbortRequestParameters)arguments[2]);
		}

		private void Sequence_AbortConnectionRequest(SequenceContext context, int requesterRequestId, ConnectionHandle handle, AbortRequestParameters parameters) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_AbortConnectionRequest_Proxy);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] arguments = new object[] { requesterRequestId, handle, parameters };
			CoRoutine.ExecuteSequence(context, arguments);
		}
		#endregion
		#endregion


		/// <summary>
		/// Called whenever a new ExecuteTransactionRequest arrives.
		/// If the transaction request cannot be processed the returned error code is sent back
		/// to the client.
		/// </summary>
		protected virtual CoDIAException AcceptExecuteTransactionRequest(int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions) {
			// The default accepts everything; a non-success return makes
			// ExecuteTransactionsRequest reply with CreateErrorResponseForTransactionRequestError
			// and start no sequence.
			return CoDIAException.Success;
		}

		/// <summary>
		/// Called whenever a new OpenConnectRequest arrives.
		/// If the transaction request cannot be processed the returned error code is sent back
		/// to the client.
		/// </summary>
		protected virtual CoDIAException AcceptOpenConnectionRequest(int requestId, int clientRef, string name, OpenRequestParameters parameters) {
			// The default accepts everything; a refusal is answered with a null handle and
			// CreateErrorResponseForOpenConnectionRequestError.
			return CoDIAException.Success;
		}

		/// <summary>
		/// Called whenever a new CloseConnectionRequest arrives.
		/// If the transaction request cannot be processed the returned error code is sent back
		/// to the client.
		/// </summary>
		protected virtual CoDIAException AcceptCloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters) {
			// The default accepts everything; a refusal is answered with
			// CreateErrorResponseForCloseConnectionRequestError.
			return CoDIAException.Success;
		}

		/// <summary>
		/// Called whenever a new AbortConnectionRequest arrives.
		/// If the transaction request cannot be processed the returned error code is sent back
		/// to the client.
		/// </summary>
		protected virtual CoDIAException AcceptAbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) {
			// The default accepts everything; a refusal is answered with
			// CreateErrorResponseForAbortConnectionRequestError.
			return CoDIAException.Success;
		}



		#region ITransactionManagementServer Members

		/// <summary>
		/// Runs the Accept check, then either answers the client directly or starts the transaction
		/// sequence on a new context.
		/// </summary>
		public virtual void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions) {
			CoDIAException requestError = AcceptExecuteTransactionRequest(requestId, handle, lockKey, transactions);
			if (!requestError.IsSuccess()) {
				Log.Error(this, "ExecuteTransactionsRequest: Request(s) not accepted", requestError);
				TransactionResponseBase[] response = CreateErrorResponseForTransactionRequestError(requestError, transactions, handle, lockKey);
				// The rejection reply reuses the caller's requestId and handle, and the error
				// responses are built from the unconverted transactions.
				_oneAndOnlyClient.ExecuteTransactionsResponse(requestId, requestError, handle, response);
				return;
			}
            
			// A fresh context for each request keeps the saved locals of different requests apart.
			Sequence_ExecuteTransactionRequest(CreateSequenceContext(), requestId, handle, lockKey, transactions);
		}

		public void LockConnectionRequest(int requestId, ConnectionHandle handle) {
			DbC.Fail(this, "This function is not implemented, yet");
		}

		public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockKey) {
			DbC.Fail(this, "This function is not implemented, yet");
		}

		/// <summary>
		/// Passes the lock state through unchanged; this is also the handler wired to
		/// LockStateChanged by GetTransactionManagementClient.
		/// </summary>
		public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState) {
			_oneAndOnlyClient.LockStateChangedNotification(handle, newLockState);
		}
		#endregion

		#region ICommunicationManagementServer Members
		/// <summary>
		/// Notifications need no reply from the server, so no sequence is started: the parameters
		/// are converted and passed straight to the client.
		/// </summary>
		public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters) {
			// Log all messages, even if not needed - this will hopefully be easier to debug
			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("ConnectionAbortedNotification enter: handle={0}; parameters={1}", handle, parameters));
			AbortResponseParameters responseParameters = ConvertCommunicationAbortedNotification(parameters, handle);
			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, string.Format("ConnectionAbortedNotification leave: handle={0}; parameters={1}", handle, responseParameters));
			_oneAndOnlyClient.ConnectionAbortedNotification(handle, responseParameters);
		}

		/// <summary>
		/// Rejection is answered directly; otherwise the close sequence runs on a new context.
		/// </summary>
		public virtual void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters) {
			// Accept request or send back an error response
			CoDIAException requestError = AcceptCloseConnectionRequest(requestId, handle, parameters);
			if (!requestError.IsSuccess()) {
				Log.Error(this, "CloseConnectionRequest: Request not accepted", requestError);
				CloseResponseParameters response = CreateErrorResponseForCloseConnectionRequestError(requestError, parameters, handle);
				_oneAndOnlyClient.CloseConnectionResponse(requestId, requestError, response);
				return;
			}
			
			Sequence_CloseConnectionRequest(CreateSequenceContext(), requestId, handle, parameters);
		}

		/// <summary>
		/// Rejection is answered directly with a null handle; otherwise the open sequence runs on a
		/// new context.
		/// </summary>
		public virtual void OpenConnectionRequest(int requestId, int clientRef, string name, OpenRequestParameters parameters) {
			// Accept request or send back an error response
			CoDIAException requestError = AcceptOpenConnectionRequest(requestId, clientRef, name, parameters);
			if (!requestError.IsSuccess()) {
				Log.Error(this, "OpenConnectionRequest: Request not accepted", requestError);
				OpenResponseParameters response = CreateErrorResponseForOpenConnectionRequestError(requestError, parameters);
				_oneAndOnlyClient.OpenConnectionResponse(requestId, requestError, null, response);
				return;
			}

			Sequence_OpenConnectionRequest(CreateSequenceContext(), requestId, clientRef, name, parameters);
		}

		/// <summary>
		/// Rejection is answered directly; otherwise the abort sequence runs on a new context.
		/// </summary>
		public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters) {
			// Accept request or send back an error response
			CoDIAException requestError = AcceptAbortConnectionRequest(requestId, handle, parameters);
			if (!requestError.IsSuccess()) {
				Log.Error(this, "AbortConnectionRequest: Request not accepted", requestError);
				AbortResponseParameters response = CreateErrorResponseForAbortConnectionRequestError(requestError, parameters, handle);
				_oneAndOnlyClient.AbortConnectionResponse(requestId, requestError, response);
				return;
			}
			
			Sequence_AbortConnectionRequest(CreateSequenceContext(), requestId, handle, parameters);
		}

		public void ProtectConnectionRequest(int requestId, ConnectionHandle handle) {
			DbC.Fail(this, "This function is not implemented, yet");
		}

		public void UnprotectConnectionRequest(int requestId, ConnectionHandle handle) {
			DbC.Fail(this, "This function is not implemented, yet");
		}
		#endregion

		public string ContextInfo() {
			return null;
		}

		public string InstanceName() {
			return _instanceName;
		}
	}
}
