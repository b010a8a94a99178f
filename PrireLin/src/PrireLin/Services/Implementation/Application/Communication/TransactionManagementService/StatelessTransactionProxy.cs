using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.Implementation.Application.Communication.TransactionManagementService
{
	///  <summary>
	///  stateless proxy for transaction management, strictly synchronous sequential processing
	///  </summary>
	public abstract class StatelessTransactionProxy: ServiceBase, ITransactionManagementServer
	{        
		#region fields
		
		///  <summary>
		///  the next level in the chain of responsibility
		///  </summary>
		protected ITransactionManagementServer _server;

		///  <summary>
		///  the associated transaction management client, only one allowed since stateless
		///  </summary>
		protected ITransactionManagementClient _oneAndOnlyClient;
		
		///  <summary>
		///  our instance name
		///  </summary>
		protected string _instanceName;

		///  <summary>
		///  the name of the sequence domain, only for asynchronous sequence execution
		///  </summary>
		protected string _sequenceDomain;

		///  <summary>
		///  allow arrays in transaction requests
		///  </summary>
		private readonly bool _supportTransactionArrays;
		#endregion fields
		
		#region abstract functions
		protected abstract OpenRequestParameters ConvertOpenRequestParameters(OpenRequestParameters parameters, ref object rememberMe);
		protected abstract OpenResponseParameters ConvertOpenResponseParameters(OpenRequestParameters relatedOpenRequest, OpenResponseParameters parameters, ConnectionHandle handle, object rememberMe, ref CoDIAException result);
		protected abstract CloseRequestParameters ConvertCloseRequestParameters(CloseRequestParameters parameters, ConnectionHandle handle, ref object rememberMe);
		protected abstract CloseResponseParameters ConvertCloseResponseParameters(CloseRequestParameters relatedCloseRequest, CloseResponseParameters parameters, ConnectionHandle handle, object rememberMe, ref CoDIAException result);
		protected abstract AbortRequestParameters ConvertAbortRequestParameters(AbortRequestParameters parameters, ConnectionHandle handle);
		protected abstract AbortResponseParameters ConvertAbortResponseParameters(AbortRequestParameters relatedAbortRequest, AbortResponseParameters parameters, ConnectionHandle handle);
		protected abstract AbortResponseParameters ConvertCommunicationAbortedNotification(AbortResponseParameters parameters, ConnectionHandle handle);
		protected abstract TransactionRequestBase[] ConvertTransactionsRequest(TransactionRequestBase[] transactionRequests, ConnectionHandle handle, ref object rememberMe);
		protected abstract TransactionResponseBase[] ConvertTransactionsResponse(TransactionResponseBase[] transactionResponses, ConnectionHandle handle, object rememberMe, ref CoDIAException result, out bool abortConnection);
		#endregion abstract functions
		
		#region constructors
		///  <summary>
		///  constructor, take sequence domain for asynchronous sequence execution
		///  </summary>
		///  <param name="sequenceDomain">name of the sequence domain</param>
		protected StatelessTransactionProxy(string sequenceDomain) 
		{
			_sequenceDomain = sequenceDomain;
		}

		///  <summary>
		///  constructor, take sequence domain for asynchronous sequence execution and whether transaction arrays are supported
		///  </summary>
		///  <param name="sequenceDomain">sequence domain</param>
		///  <param name="supportTransactionArrays">flag whether transaction arrays are supported</param>
		protected StatelessTransactionProxy(string sequenceDomain, bool supportTransactionArrays): this(sequenceDomain)
		{
			_supportTransactionArrays = supportTransactionArrays;
		}
		#endregion constructors
		
		#region ITransactionManagementServer Members
		/// <summary>
		/// add a client to the chain of responsibility
		/// </summary>
		/// <param name="client">a client</param>
		/// <returns>this server</returns>
		public ITransactionManagementServer AddClient(ITransactionManagementClient client)
		{
			// Only one client may ever be added, because the responses carry no information about
			// which client they belong to.
			DbC.Assert(this, _oneAndOnlyClient == null, "since this service is stateless, only one client is allowed!");
			_oneAndOnlyClient = client;
			return this;
		}
		
		/// <summary>
		/// get a client, like a factory
		/// </summary>
		/// <returns>new client instance</returns>
		public ITransactionManagementClient GetTransactionManagementClient()
		{
			TransactionManagementClient result = new TransactionManagementClient();
			// The new client's notifications are wired back into this proxy, which forwards them
			// to _oneAndOnlyClient. That client must be added through AddClient before any
			// notification arrives.
			result.LockStateChanged += LockStateChangedNotification;
			result.ConnectionAborted += ConnectionAbortedNotification;
			return result;
		}

		///  <summary>
		///  set the next server in the chain of responsibility
		///  </summary>
		///  <param name="server">a server</param>
		public void SetNextTransactionServer(ITransactionManagementServer server)
		{
			// The next server can be set only once, and it must be set before any request is
			// forwarded.
			DbC.Assert(this, _server == null, "_server already set!");
			_server = server;
		}

		///  <summary>
		///  get the last server in the chain of responsibility
		///  </summary>
		///  <returns>sever object</returns>
		protected ITransactionManagementServer GetTransactionManagementServer()
		{
			DbC.Assert(this, _server != null, "_server not set!");
			return _server;
		}
		#endregion ITransactionManagementServer Members
		
		#region creation
		///  <summary>
		///  create a new sequence context for asynchronous sequence execution
		///  </summary>
		///  <returns>sequence context</returns>
		protected virtual SequenceContext CreateSequenceContext()
		{
			return new SequenceContext(_sequenceDomain);
		}
		#endregion creation
		
		#region synchronous sequence definitions
		private void Sequence_ExecuteTransactionRequest_Impl( SequenceContext context , int requesterRequestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
		{
			if( context.ExecutionPosition < 0 )
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			object rememberMe = null;
			TransactionRequestBase[] convertedRequests = null;
			TransactionManagementClientData.ExecuteTransactionsResponse response = null;
			CoDIAException result = null;
			bool abortConnection = false;
			TransactionResponseBase[] convertedResponses = null;
			string failureMessage = null;

			if(context.ExecutionPosition != 0)
			{
				// Resuming: the locals are popped in the reverse of the push order at the end of
				// this method, so the last value pushed (failureMessage) comes off first. Adding a local means
				// adding it to both lists in mirrored positions, or the casts here will fail.
				failureMessage = (string) context.PopObject();
				convertedResponses = (TransactionResponseBase[]) context.PopObject();
				abortConnection = (bool) context.PopObject();
				result = (CoDIAException) context.PopObject();
				response = (TransactionManagementClientData.ExecuteTransactionsResponse) context.PopObject();
				convertedRequests = (TransactionRequestBase[]) context.PopObject();
				rememberMe = context.PopObject();
			}

			int position = context.ExecutionPosition;
			bool suspended = false;

			// Position 0 is a fresh start; 1 means the transaction response has arrived; 2 means
			// the close response after a fail on error abort has arrived. Any higher position
			// means the sequence already ran to its end.
			if(position != 1 && position != 2)
			{
				if(position > 2)
					throw new ExecutionFinishedException();

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

				LogTrace.Method.Enter(this, "Sequence_ExecuteTransaction", context, requesterRequestId, handle, lockKey);
				// A request with zero or one transaction is always allowed. Longer arrays pass
				// only if the proxy was built with supportTransactionArrays set to true.
				DbC.Require(this, transactions.Length <= 1 || _supportTransactionArrays, "Transaction arrays are not supported");
				rememberMe = null;
				// rememberMe lets the request conversion hand state to the response conversion. It
				// survives a suspension because it is pushed onto the context together with the
				// other locals.
				convertedRequests = ConvertTransactionsRequest(transactions, handle, ref rememberMe);

				object[] pa0 = new object[] { context.RequestIdentifier, handle, lockKey, convertedRequests};
				LogTrace.Method.Call(this, "_server.ExecuteTransactionsRequest", pa0);

				_server.ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockKey, convertedRequests);

				context.Yield();

				// If the response is still outstanding the sequence suspends and resumes later at
				// position 1. Otherwise the response is already in hand and execution falls
				// straight through into the position 1 block below.
				if(context.WaitForResponse(1))
					suspended = true;
				else
					context.BreakAfterYield = true;
			}

			if(!suspended)
			{
				if(position != 2)
				{
					if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

					LogTrace.Method.Enter(this, "Sequence_ExecuteTransaction-Yield_1", context, requesterRequestId, handle, lockKey);
					DbC.AssertResponseType(this, context, typeof(TransactionManagementClientData.ExecuteTransactionsResponse));
					response = context.ExecutionResult.Result as TransactionManagementClientData.ExecuteTransactionsResponse;
					result = response.ResponseCode;
					// The conversion may replace the response code through result, and it decides
					// through abortConnection whether the connection has to be torn down.
					convertedResponses = ConvertTransactionsResponse(response.TransactionResponses, handle, rememberMe, ref result, out abortConnection);

					object[] pa1 = new object[] { requesterRequestId, result, response.Handle, convertedResponses};
					LogTrace.Method.Call(this, "_oneAndOnlyClient.ExecuteTransactionsResponse", pa1);

					// The client gets its transaction response before any abort notification, so
					// it sees the failed result first and the abort second.
					_oneAndOnlyClient.ExecuteTransactionsResponse(requesterRequestId, result, response.Handle, convertedResponses);

					// If the conversion asks for an abort, the details are logged, the client is
					// told the connection was aborted, and a close is sent to the next server. The
					// default FailOnError methods raise a contract failure, so a subclass that can
					// set abortConnection must override both of them.
					if(abortConnection)
					{
						failureMessage = "Detected failed transaction that does not have MailFail=true in context - closing connection. Handle: " +
							response.Handle + "; Requests: ";

						// The loop runs over the original, unconverted requests, so the log shows
						// what the client actually sent.
						foreach(TransactionRequestBase request in transactions)
						{
							failureMessage += request.ToString();
							failureMessage += Environment.NewLine;
						}

						failureMessage += "Converted transaction responses: ";

						foreach(TransactionResponseBase convertedTransactionResponse in convertedResponses)
						{
							failureMessage += convertedTransactionResponse.ToString();
							failureMessage += Environment.NewLine;
						}

						failureMessage += "Unconverted transaction responses: ";

						foreach(TransactionResponseBase transactionResponse in response.TransactionResponses)
						{
							failureMessage += transactionResponse.ToString();
							failureMessage += Environment.NewLine;
						}

						Log.Warn(this, failureMessage, result);

						object[] pa2 = new object[] { response.Handle, convertedResponses};
						LogTrace.Method.Call(this, "_oneAndOnlyClient.ConnectionAbortedNotification", pa2);

						_oneAndOnlyClient.ConnectionAbortedNotification(response.Handle, FailOnErrorCreateAbortResponseParameters(response.Handle));

						object[] pa3 = new object[] { context.RequestIdentifier, handle};
						LogTrace.Method.Call(this, "_server.CloseConnectionRequest", pa3);

						_server.CloseConnectionRequest(context.RequestIdentifier, handle, FailOnErrorCreateCloseRequestParameters(handle));

						context.Yield();

						// The response to this close is awaited only so the sequence can finish.
						// The close result is never forwarded to the client, because the client
						// already got the abort notification.
						if(context.WaitForResponse(2))
						{
							suspended = true;
						}
						else
						{
							context.BreakAfterYield = true;

							if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();
						}
					}
				}
				else if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
				{
					Debugger.Break();
				}
			}

			if(!suspended)
			{
				LogTrace.Method.TerminateNormally(this, "Sequence_ExecuteTransaction");
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
				return;
			}

			// These pushes must stay in the reverse order of the pops at the top of this method.
			// The original call arguments are stored in SequenceParameters so the proxy method can
			// replay them when the sequence resumes.
			context.PushObject(rememberMe);
			context.PushObject(convertedRequests);
			context.PushObject(response);
			context.PushObject(result);
			context.PushObject(abortConnection);
			context.PushObject(convertedResponses);
			context.PushObject(failureMessage);
			context.SequenceParameters [0] = requesterRequestId;
			context.SequenceParameters [1] = handle;
			context.SequenceParameters [2] = lockKey;
			context.SequenceParameters [3] = transactions;
		}
		/// <summary>
		/// The sequence runtime invokes this entry point when the sequence resumes. It unpacks the
		/// stored arguments, whose positions must match what the Impl method stored and which are
		/// cast back to their declared types.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_ExecuteTransactionRequest_Proxy_DAB85CB3(SequenceContext context)
		{
			object[] parameter = context.SequenceParameters;
			Sequence_ExecuteTransactionRequest_Impl(context, (int) parameter [0], (ConnectionHandle) parameter [1], (string) parameter [2], (TransactionRequestBase[]) parameter [3]);
		}
		private void Sequence_ExecuteTransactionRequest(SequenceContext context , int requesterRequestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
		{
			SequenceFunction function = new SequenceFunction(Sequence_ExecuteTransactionRequest_Proxy_DAB85CB3);

			// A null context starts a new default sequence context. A disposed context means its
			// sequence already finished, and such a context cannot be reused.
			if(context == null)
				context = new SequenceContext();

			if(context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, requesterRequestId, handle, lockKey, transactions);
		}

		private void Sequence_OpenConnectionRequest_Impl( SequenceContext context , int requesterRequestId, int clientRef, string name, OpenRequestParameters parameters)
		{
			if( context.ExecutionPosition < 0 )
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			object rememberMe = null;
			OpenRequestParameters convertedRequest = null;
			CommunicationManagementClientData.OpenConnectionResponse response1 = null;
			CoDIAException result1 = null;
			OpenResponseParameters convertedResponse = null;

			if(context.ExecutionPosition != 0)
			{
				// The pops here mirror, in reverse, the pushes done before the sequence suspends
				// at position 1.
				convertedResponse = (OpenResponseParameters) context.PopObject();
				result1 = (CoDIAException) context.PopObject();
				response1 = (CommunicationManagementClientData.OpenConnectionResponse) context.PopObject();
				convertedRequest = (OpenRequestParameters) context.PopObject();
				rememberMe = context.PopObject();
			}

			if(context.ExecutionPosition != 1)
			{
				if(context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

				LogTrace.Method.Enter(this, "Sequence_OpenConnectionRequest", context, requesterRequestId, clientRef, name, parameters);
				rememberMe = null;
				convertedRequest = ConvertOpenRequestParameters(parameters, ref rememberMe);

				object[] pa0 = new object[] { context.RequestIdentifier, clientRef, name, convertedRequest};
				LogTrace.Method.Call(this, "_server.OpenConnectionRequest", pa0);

				_server.OpenConnectionRequest(context.RequestIdentifier, clientRef, name, convertedRequest);

				context.Yield();

				// If the open response is still pending, the locals and arguments are saved and
				// the method returns. When the response is already there, execution continues
				// directly below.
				if(context.WaitForResponse(1))
				{
					context.PushObject(rememberMe);
					context.PushObject(convertedRequest);
					context.PushObject(response1);
					context.PushObject(result1);
					context.PushObject(convertedResponse);
					context.SequenceParameters [0] = requesterRequestId;
					context.SequenceParameters [1] = clientRef;
					context.SequenceParameters [2] = name;
					context.SequenceParameters [3] = parameters;
					return;
				}

				context.BreakAfterYield = true;
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

			LogTrace.Method.Enter(this, "Sequence_OpenConnectionRequest-Yield_1", context, requesterRequestId, clientRef, name, parameters);
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));
			response1 = context.ExecutionResult.Result as CommunicationManagementClientData.OpenConnectionResponse;
			result1 = response1.ResponseCode;
			// The original request parameters are passed along with the response so the conversion
			// can relate the two. The conversion may also rewrite the result code.
			convertedResponse = ConvertOpenResponseParameters(parameters, response1.ResponseData, response1.Handle, rememberMe, ref result1);

			_oneAndOnlyClient.OpenConnectionResponse(requesterRequestId, result1, response1.Handle, convertedResponse);

			LogTrace.Method.TerminateNormally(this, "Sequence_OpenConnectionRequest");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_OpenConnectionRequest_Proxy_6D21F8D0(SequenceContext context)
		{
			object[] parameter = context.SequenceParameters;
			Sequence_OpenConnectionRequest_Impl(context, (int) parameter [0], (int) parameter [1], (string) parameter [2], (OpenRequestParameters) parameter [3]);
		}
		private void Sequence_OpenConnectionRequest(SequenceContext context , int requesterRequestId, int clientRef, string name, OpenRequestParameters parameters)
		{
			SequenceFunction function = new SequenceFunction(Sequence_OpenConnectionRequest_Proxy_6D21F8D0);

			if(context == null)
				context = new SequenceContext();

			if(context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, requesterRequestId, clientRef, name, parameters);
		}

		private void Sequence_CloseConnectionRequest_Impl( SequenceContext context , int requesterRequestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			if( context.ExecutionPosition < 0 )
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			object rememberMe = null;
			CloseRequestParameters convertedRequest = null;
			CommunicationManagementClientData.CloseConnectionResponse response1 = null;
			CoDIAException result1 = null;
			CloseResponseParameters convertedResponse = null;

			if(context.ExecutionPosition != 0)
			{
				// The pops here mirror, in reverse, the pushes done before the sequence suspends
				// at position 1.
				convertedResponse = (CloseResponseParameters) context.PopObject();
				result1 = (CoDIAException) context.PopObject();
				response1 = (CommunicationManagementClientData.CloseConnectionResponse) context.PopObject();
				convertedRequest = (CloseRequestParameters) context.PopObject();
				rememberMe = context.PopObject();
			}

			if(context.ExecutionPosition != 1)
			{
				if(context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

				LogTrace.Method.Enter(this, "Sequence_CloseConnectionRequest", context, requesterRequestId, handle, parameters);
				rememberMe = null;
				convertedRequest = ConvertCloseRequestParameters(parameters, handle, ref rememberMe);

				object[] pa0 = new object[] { context.RequestIdentifier, handle, convertedRequest};
				LogTrace.Method.Call(this, "_server.CloseConnectionRequest", pa0);

				_server.CloseConnectionRequest(context.RequestIdentifier, handle, convertedRequest);

				context.Yield();

				if(context.WaitForResponse(1))
				{
					context.PushObject(rememberMe);
					context.PushObject(convertedRequest);
					context.PushObject(response1);
					context.PushObject(result1);
					context.PushObject(convertedResponse);
					context.SequenceParameters [0] = requesterRequestId;
					context.SequenceParameters [1] = handle;
					context.SequenceParameters [2] = parameters;
					return;
				}

				context.BreakAfterYield = true;
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

			LogTrace.Method.Enter(this, "Sequence_CloseConnectionRequest-Yield_1", context, requesterRequestId, handle, parameters);
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));
			response1 = context.ExecutionResult.Result as CommunicationManagementClientData.CloseConnectionResponse;
			result1 = response1.ResponseCode;
			// The handle of the request is used here, not a handle taken from the response.
			convertedResponse = ConvertCloseResponseParameters(parameters, response1.Parameters, handle, rememberMe, ref result1);

			_oneAndOnlyClient.CloseConnectionResponse(requesterRequestId, result1, convertedResponse);

			LogTrace.Method.TerminateNormally(this, "Sequence_CloseConnectionRequest");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_CloseConnectionRequest_Proxy_03CE2382(SequenceContext context)
		{
			object[] parameter = context.SequenceParameters;
			Sequence_CloseConnectionRequest_Impl(context, (int) parameter [0], (ConnectionHandle) parameter [1], (CloseRequestParameters) parameter [2]);
		}
		private void Sequence_CloseConnectionRequest(SequenceContext context , int requesterRequestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			SequenceFunction function = new SequenceFunction(Sequence_CloseConnectionRequest_Proxy_03CE2382);

			if(context == null)
				context = new SequenceContext();

			if(context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, requesterRequestId, handle, parameters);
		}

		private void Sequence_AbortConnectionRequest_Impl( SequenceContext context , int requesterRequestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			if( context.ExecutionPosition < 0 )
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			AbortRequestParameters convertedRequest = null;
			CommunicationManagementClientData.AbortConnectionResponse response1 = null;
			CoDIAException result = null;
			AbortResponseParameters convertedResponse = null;

			if(context.ExecutionPosition != 0)
			{
				// Abort has no rememberMe state, so only four values are saved and restored. They
				// are popped in the reverse of their push order.
				convertedResponse = (AbortResponseParameters) context.PopObject();
				result = (CoDIAException) context.PopObject();
				response1 = (CommunicationManagementClientData.AbortConnectionResponse) context.PopObject();
				convertedRequest = (AbortRequestParameters) context.PopObject();
			}

			if(context.ExecutionPosition != 1)
			{
				if(context.ExecutionPosition > 1)
					throw new ExecutionFinishedException();

				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

				LogTrace.Method.Enter(this, "Sequence_AbortConnectionRequest", context, requesterRequestId, handle, parameters);
				convertedRequest = ConvertAbortRequestParameters(parameters, handle);

				object[] pa0 = new object[] { context.RequestIdentifier, handle, convertedRequest};
				LogTrace.Method.Call(this, "_server.AbortConnectionRequest", pa0);

				_server.AbortConnectionRequest(context.RequestIdentifier, handle, convertedRequest);

				context.Yield();

				if(context.WaitForResponse(1))
				{
					context.PushObject(convertedRequest);
					context.PushObject(response1);
					context.PushObject(result);
					context.PushObject(convertedResponse);
					context.SequenceParameters [0] = requesterRequestId;
					context.SequenceParameters [1] = handle;
					context.SequenceParameters [2] = parameters;
					return;
				}

				context.BreakAfterYield = true;
			}

			if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) ) Debugger.Break();

			LogTrace.Method.Enter(this, "Sequence_AbortConnectionRequest-Yield_1", context, requesterRequestId, handle, parameters);
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.AbortConnectionResponse));
			response1 = context.ExecutionResult.Result as CommunicationManagementClientData.AbortConnectionResponse;
			result = response1.ResponseCode;
			// The abort response conversion gets no result by ref, so the response code from the
			// next server always reaches the client unchanged.
			convertedResponse = ConvertAbortResponseParameters(parameters, response1.Parameters, handle);

			_oneAndOnlyClient.AbortConnectionResponse(requesterRequestId, result, convertedResponse);

			LogTrace.Method.TerminateNormally(this, "Sequence_AbortConnectionRequest");
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		[SequenceImplementationFound]
		private void Sequence_AbortConnectionRequest_Proxy_AE2ED7C7(SequenceContext context)
		{
			object[] parameter = context.SequenceParameters;
			Sequence_AbortConnectionRequest_Impl(context, (int) parameter [0], (ConnectionHandle) parameter [1], (AbortRequestParameters) parameter [2]);
		}
		private void Sequence_AbortConnectionRequest(SequenceContext context , int requesterRequestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			SequenceFunction function = new SequenceFunction(Sequence_AbortConnectionRequest_Proxy_AE2ED7C7);

			if(context == null)
				context = new SequenceContext();

			if(context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

			context.ContextInformation.SequenceFunction = function;
			CoRoutine.ExecuteSequence(context, requesterRequestId, handle, parameters);
		}

		#endregion synchronous sequence definitions
		
		#region fail on error handling
		///  <summary>
		///  create a close request that aborts the connection for fail on error behavior, default implementation throws exception
		///  </summary>
		///  <param name="handle">connection handle</param>
		///  <returns>close request parameters, must not be null if fail on error is used!</returns>
		protected virtual CloseRequestParameters FailOnErrorCreateCloseRequestParameters(ConnectionHandle handle)
		{
			// Override this method whenever ConvertTransactionsResponse can set abortConnection.
			// The return statement is reached only if the contract failure does not throw.
			DbC.Fail(this, "You need to override FailOnErrorCreateCloseRequestParameters() if you use fail on error behavior");
			return new CloseRequestParameters();
		}

		///  <summary>
		///  create an abort response for fail on error behavior, default implementation throws exception
		///  </summary>
		///  <param name="handle">connection handle</param>
		///  <returns>abort response information to use</returns>
		protected virtual AbortResponseParameters FailOnErrorCreateAbortResponseParameters(ConnectionHandle handle)
		{
			// Override this method whenever ConvertTransactionsResponse can set abortConnection.
			// It is called before the close request is sent.
			DbC.Fail(this, "You need to override FailOnErrorCreateAbortResponseParameters() if you use fail on error behavior");
			return new AbortResponseParameters();
		}
		#endregion fail on error handling
		
		#region asynchronous request overrideables
		///  <summary>
		///  condition whether to accept an request or not
		///  </summary>
		///  <param name="result">result to use if request is not accepted</param>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="lockKey">lock key</param>
		///  <param name="transactions">transaction requests</param>
		///  <returns>true, if request is accepted (default)</returns>
		protected virtual bool AcceptExecuteTransactionRequest(out CoDIAException result, int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
		{
			// By default every request is accepted. An override that returns false must set
			// result, which is then sent straight back to the client.
			result = CoDIAException.Success;
			return true;
		}

		///  <summary>
		///  condition whether to accept a request or not
		///  </summary>
		///  <param name="result">result to use if request is not accepted</param>
		///  <param name="response">response to use if request is not accepted</param>
		///  <param name="requestId">request id</param>
		///  <param name="clientRef">client reference</param>
		///  <param name="name">communication ressource (like FC2)</param>
		///  <param name="parameters">communication parameters</param>
		///  <returns>true, if request is accepted (default)</returns>
		protected virtual bool AcceptOpenConnectionRequest(out CoDIAException result, out OpenResponseParameters response, int requestId, int clientRef, string name, OpenRequestParameters parameters)
		{
			result = CoDIAException.Success;
			response = null;
			return true;
		}

		///  <summary>
		///  condition whether to accept a request or not
		///  </summary>
		///  <param name="result">result to use if request is not accepted</param>
		///  <param name="response">response to use if request is not accepted</param>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="parameters">communication parameters</param>
		///  <returns>true, if request is accepted (default)</returns>
		protected virtual bool AcceptCloseConnectionRequest(out CoDIAException result, out CloseResponseParameters response, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			result = CoDIAException.Success;
			response = null;
			return true;
		}

		///  <summary>
		///  condition whether to accept a request or not
		///  </summary>
		///  <param name="result">result to use if request is not accepted</param>
		///  <param name="response">response to use if request is not accepted</param>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="parameters">communication parameters</param>
		///  <returns>true, if request is accepted (default)</returns>
		protected virtual bool AcceptAbortConnectionRequest(out CoDIAException result, out AbortResponseParameters response, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			result = CoDIAException.Success;
			response = null;
			return true;
		}
		#endregion asynchronous request overrideables
		
		#region asynchronous sequence request handling
		///  <summary>
		///  proxy entry function for asynchronous sequence execution
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="lockKey">lock key</param>
		///  <param name="transactions">transaction requests</param>
		public virtual void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockKey, TransactionRequestBase[] transactions)
		{
			CoDIAException result;

			if(!AcceptExecuteTransactionRequest(out result, requestId, handle, lockKey, transactions))
			{
				// not accepted, optional explicit return value
				_oneAndOnlyClient.ExecuteTransactionsResponse(requestId, result, handle, null);
			}
			else
			{	// accept request, start sequence execution
				// Each accepted request runs in its own new sequence context, created from the
				// sequence domain.
				Sequence_ExecuteTransactionRequest(CreateSequenceContext(), requestId, handle, lockKey, transactions);
			}
		}

		///  <summary>
		///  implement function but throw always fail since there is no client
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		public void LockConnectionRequest(int requestId, ConnectionHandle handle)
		{
			DbC.Fail(this, "This function is not implemented, yet");
		}
		
		///  <summary>
		///  implement function but throw always fail since there is no client
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="lockKey">lock key</param>
		public void UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockKey)
		{
			DbC.Fail(this, "This function is not implemented, yet");
		}
		
		///  <summary>
		///  lock state notification from server, forward to client
		///  </summary>
		///  <param name="handle">connection handle</param>
		///  <param name="newLockState">new lock state</param>
		public void LockStateChangedNotification(ConnectionHandle handle, bool newLockState)
		{
			_oneAndOnlyClient.LockStateChangedNotification(handle, newLockState);
		}
		
		///  <summary>
		///  connection aborted notification from server, forward to client
		///  </summary>
		///  <param name="handle">connection handle</param>
		///  <param name="parameters">abort response parameters</param>
		public void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters)
		{
			// Notifications coming from the next server are converted before being passed on to
			// the client.
			AbortResponseParameters convertedParameters = ConvertCommunicationAbortedNotification(parameters, handle);
			_oneAndOnlyClient.ConnectionAbortedNotification(handle, convertedParameters);
		}

		///  <summary>
		///  proxy entry function for asynchronous sequence execution
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="parameters">request parameters</param>
		public virtual void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			CoDIAException result;
			CloseResponseParameters response;

			if(!AcceptCloseConnectionRequest(out result, out response, requestId, handle, parameters))
			{
				// not accepted, optional explicit return value
				_oneAndOnlyClient.CloseConnectionResponse(requestId, result, response);
			}
			else
			{	// accept request, start sequence execution
				Sequence_CloseConnectionRequest(CreateSequenceContext(), requestId, handle, parameters);
			}
		}

		///  <summary>
		///  proxy entry function for asynchronous sequence execution
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="clientRef">client reference</param>
		///  <param name="name">communication ressource (like FC2)</param>
		///  <param name="parameters">communication parameters</param>
		public virtual void OpenConnectionRequest(int requestId, int clientRef, string name, OpenRequestParameters parameters)
		{
			CoDIAException result;
			OpenResponseParameters response;

			if(!AcceptOpenConnectionRequest(out result, out response, requestId, clientRef, name, parameters))
			{
				// not accepted, optional explicit return value
				_oneAndOnlyClient.OpenConnectionResponse(requestId, result, null, response);
			}
			else
			{	// accept request, start sequence execution
				Sequence_OpenConnectionRequest(CreateSequenceContext(), requestId, clientRef, name, parameters);
			}
		}

		///  <summary>
		///  proxy entry function for asynchronous sequence execution
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		///  <param name="parameters">request parameters</param>
		public void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			CoDIAException result;
			AbortResponseParameters response;

			if(!AcceptAbortConnectionRequest(out result, out response, requestId, handle, parameters))
			{
				// not accepted, optional explicit return value
				_oneAndOnlyClient.AbortConnectionResponse(requestId, result, response);
			}
			else
			{	// accept request, start sequence execution
				Sequence_AbortConnectionRequest(CreateSequenceContext(), requestId, handle, parameters);
			}
		}
		#endregion asynchronous sequence request handling
		
		#region asynchronous parameter offline handling
		///  <summary>
		///  implement function but throw always fail since there is no client
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		public void ProtectConnectionRequest(int requestId, ConnectionHandle handle)
		{
			DbC.Fail(this, "This function is not implemented, yet");
		}

		///  <summary>
		///  implement function but throw always fail since there is no client
		///  </summary>
		///  <param name="requestId">request id</param>
		///  <param name="handle">connection handle</param>
		public void UnprotectConnectionRequest(int requestId, ConnectionHandle handle)
		{
			DbC.Fail(this, "This function is not implemented, yet");
		}
		#endregion asynchronous parameter offline handling
		
		#region IAbstractServer Members
		/// <summary>
		/// get a string of information about the object context
		/// </summary>
		/// <returns>context information string</returns>
		public string ContextInfo()
		{
			// No context information is provided, so this always returns null.
			return null;
		}
		#endregion IAbstractServer Members
		
		#region IInstanceInfo Members
		///  <summary>
		///  return the instance name
		///  </summary>
		///  <returns>instance name</returns>
		public string InstanceName()
		{
			// Nothing in this class assigns _instanceName, so it stays null unless a subclass sets
			// it.
			return _instanceName;
		}
		#endregion IInstanceInfo Members
	}
}
