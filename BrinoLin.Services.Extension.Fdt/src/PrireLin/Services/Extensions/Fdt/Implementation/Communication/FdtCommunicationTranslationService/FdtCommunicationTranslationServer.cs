/*
 * Relays seven FDT communication translation requests from the IFdtCommunicationTranslationServer
 * interface to a master server, running each one as a resumable coroutine sequence, and passes the
 * master's reply to a wrapped client callback. Each interface method creates a fresh
 * SequenceContext in the configured domain and hands it to a launcher. The launcher binds a proxy
 * delegate to the context and starts CoRoutine.ExecuteSequence. The proxy unpacks the boxed
 * arguments from SequenceParameters and calls an Impl method, which calls the master on a child
 * context and then calls the matching response method on _originalClient. The Impl methods keep
 * their state only in the context (execution position, object stack, parameter slots), so they can
 * return part-way through and be entered again.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using System.Runtime.Serialization.Formatters;
using BrinoLin.Infrastructure;
using System.Diagnostics;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;


namespace PrireLin.Services.Extensions.Fdt.Implementation.Communication.FdtCommunicationTranslationService
{
	/// <summary>
	/// Automatically generated master implementation of client for 
	/// interface FdtCommunicationTranslationService
	/// </summary>
	public class FdtCommunicationTranslationServer : ServiceBase, IFdtCommunicationTranslationServer
	{
		
		///<summary>
		///The wrapped client instance, we want to control the communication 
		///from.
		///</summary>
		IFdtCommunicationTranslationClient _originalClient = null;

		///<summary>
		///Master server of the service.
		///</summary>
		IFdtCommunicationTranslationMasterServer _master = null;

		///<summary>
		///Sequence domain name used for sequence execution.
		///</summary>
		protected string _sequenceDomainName;

		
		
		/// <summary>
		/// Initializes the instance of class 
		/// <c>FdtCommunicationTranslationServer</c> with client that we want
		/// to control connection to the master, and callback.
		/// </summary>
		/// <param name="sequenceDomainName">Sequence domain name.</param>
		/// <param name="master">Master server.</param>
		/// <param name="originalClient">The client instance, that shall be 
		/// available as a callback responses.</param>
		public FdtCommunicationTranslationServer( string sequenceDomainName, IFdtCommunicationTranslationMasterServer master, IFdtCommunicationTranslationClient originalClient )
		{
			// No argument is null-checked here. A null master shows up only when a request runs
			// and DbC.Assert fires, and a null client shows up only when a reply is forwarded. The
			// domain name is copied into every SequenceContext that the interface methods create.
			_sequenceDomainName		= sequenceDomainName;
			_master				= master;
			_originalClient		= originalClient;
		}
		

		#region IFdtCommunicationTranslationServer Members


		/// <summary>
		/// Entry point for a connect request. Each call gets its own new context, so two requests
		/// never share sequence state. Nothing is returned here: the master's answer reaches the
		/// caller only through _originalClient.ConnectRequestResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.ConnectRequestRequest ( System.Int32 requestId, ConnectRequestRequestData parameters)
		{
			Sequence_ConnectRequestRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Resumable body of the connect sequence, driven by context.ExecutionPosition. Below 0 it
		/// throws; at 0 it sends the request to the master; at 1 it skips straight to handling the
		/// reply; above 1 it throws because the sequence has already ended. Example: the first
		/// entry at 0 calls the master, and if WaitForResponse(1) returns true it pushes _ret and
		/// returns. A later entry at 1 pops _ret, reads ExecutionResult and calls the client.
		/// </summary>
		private void /* sequence */ Sequence_ConnectRequestRequest_Impl_DCF892FE(SequenceContext context, System.Int32 requestId, ConnectRequestRequestData parameters)
		{
			// _ret is declared again on every entry, so across a suspension its value lives only
			// on the context's object stack. Because the type is used with as, it is a reference
			// type and starts as null, so the first push stores null.
			FdtCommunicationTranslationClientData.ConnectRequestResponse	_ret = default(FdtCommunicationTranslationClientData.ConnectRequestResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			// Set on every entry, including a resumed one. Only the final step sets it to
			// finished, so returning early to wait leaves the sequence marked as running.
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			// Any entry past position 0 pops the value that the suspend path pushed, restoring
			// _ret before either branch runs. Note that this pop comes before the position-above-1
			// check below.
			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.ConnectRequestResponse )context.PopObject();

			// Runs only at position 0. Position 1 bypasses this block, so the master is never
			// called twice for one request; positions above 1 are rejected inside it.
			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				// Diagnostic hook: when the automatic breakpoint check returns true, execution
				// breaks into the debugger before the request is sent.
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				// Checked here rather than in the constructor, so a master that was passed in as
				// null, or cleared by Dispose, is reported at first use.
				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "ConnectRequestRequest");
				// The master runs on a child of this context, and requestId and parameters are
				// passed through unchanged. The reply read at the end through ExecutionResult must
				// be a ConnectRequestResponse, which AssertResponseType checks.
				_master.Sequence_ConnectRequestRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				// When this returns true, the method stores what must survive the return: _ret
				// goes on the object stack, and both arguments go into SequenceParameters slots 0
				// and 1, the slots the proxy reads on re-entry. The 1 passed here matches the
				// resume position tested at the top.
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				// No wait was needed, so execution falls through to the reply handling within this
				// same call, with BreakAfterYield set on the context.
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			// This check comes before the cast below because as yields null for a result of any
			// other type, and the next call dereferences _ret.
			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.ConnectRequestResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.ConnectRequestResponse;
			// The requestId that the request carried goes back with the response, together with
			// the ResponseCode and Parameters from the master's reply, passed on as they are.
			_originalClient.ConnectRequestResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			// Set last, and only after the client callback returns. If that callback throws, the
			// state stays at running.
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		/// <summary>
		/// The delegate the coroutine runtime calls on each entry. It unboxes slot 0 as Int32 and
		/// slot 1 as ConnectRequestRequestData, so those slots must hold exactly those types, both
		/// on the first run and after the suspend path has refilled them.
		/// </summary>
		[SequenceImplementationFound()]
		private void Sequence_ConnectRequestRequest_Proxy_DCF892FE(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_ConnectRequestRequest_Impl_DCF892FE( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( ConnectRequestRequestData )parameters[ 1 ] ));
		}

		/// <summary>
		/// Launcher: binds the proxy as the context's sequence function and starts it with the two
		/// arguments. A null context is replaced by one with no domain name. A disposed context is
		/// rejected, because its sequence has already finished.
		/// </summary>
		private void /* sequence method */ Sequence_ConnectRequestRequest(SequenceContext context, System.Int32 requestId, ConnectRequestRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_ConnectRequestRequest_Proxy_DCF892FE );
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			// Set before ExecuteSequence so that the run enters this sequence's proxy.
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		/// <summary>
		/// Disconnect request: the same flow as connect, except that DisconnectRequestRequestData
		/// is sent to the master and the reply is delivered through DisconnectRequestResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.DisconnectRequestRequest ( System.Int32 requestId, DisconnectRequestRequestData parameters)
		{
			Sequence_DisconnectRequestRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Same position handling as the connect body: 0 calls the master, 1 handles the reply, and
		/// anything else throws.
		/// </summary>
		private void /* sequence */ Sequence_DisconnectRequestRequest_Impl_5EE3DD26(SequenceContext context, System.Int32 requestId, DisconnectRequestRequestData parameters)
		{
			FdtCommunicationTranslationClientData.DisconnectRequestResponse	_ret = default(FdtCommunicationTranslationClientData.DisconnectRequestResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.DisconnectRequestResponse )context.PopObject();

			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "DisconnectRequestRequest");
				_master.Sequence_DisconnectRequestRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				// On suspension, the values stored in slots 0 and 1 must match the casts in the
				// disconnect proxy below, or re-entry fails with an invalid cast.
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.DisconnectRequestResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.DisconnectRequestResponse;
			// Forwards the disconnect reply under the original requestId. After Dispose,
			// _originalClient is null at this point.
			_originalClient.DisconnectRequestResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		[SequenceImplementationFound()]
		private void Sequence_DisconnectRequestRequest_Proxy_5EE3DD26(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Unboxes slot 1 as DisconnectRequestRequestData, the type the launcher passes and the
			// suspend path stores.
			Sequence_DisconnectRequestRequest_Impl_5EE3DD26( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( DisconnectRequestRequestData )parameters[ 1 ] ));
		}

		private void /* sequence method */ Sequence_DisconnectRequestRequest(SequenceContext context, System.Int32 requestId, DisconnectRequestRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_DisconnectRequestRequest_Proxy_5EE3DD26 );
			if (context == null) context = new SequenceContext();
			// A context whose sequence has finished and been disposed cannot be reused. A null
			// context is replaced by a new one with no domain name.
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		/// <summary>
		/// Transaction request: the same flow, with TransactionRequestRequestData going to the
		/// master and the reply returned through TransactionRequestResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.TransactionRequestRequest ( System.Int32 requestId, TransactionRequestRequestData parameters)
		{
			Sequence_TransactionRequestRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Resumes at position 1 after the master's transaction reply. A position above 1 means the
		/// sequence already delivered its response and is rejected.
		/// </summary>
		private void /* sequence */ Sequence_TransactionRequestRequest_Impl_E343ADE1(SequenceContext context, System.Int32 requestId, TransactionRequestRequestData parameters)
		{
			FdtCommunicationTranslationClientData.TransactionRequestResponse	_ret = default(FdtCommunicationTranslationClientData.TransactionRequestResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.TransactionRequestResponse )context.PopObject();

			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "TransactionRequestRequest");
				_master.Sequence_TransactionRequestRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				// Suspends only when this returns true; otherwise the transaction reply is handled
				// in this same call.
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.TransactionRequestResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.TransactionRequestResponse;
			// The reply's ResponseCode and Parameters go to the client unchanged, keyed by the
			// same requestId.
			_originalClient.TransactionRequestResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		[SequenceImplementationFound()]
		private void Sequence_TransactionRequestRequest_Proxy_E343ADE1(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Slot 1 must hold TransactionRequestRequestData on every entry.
			Sequence_TransactionRequestRequest_Impl_E343ADE1( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( TransactionRequestRequestData )parameters[ 1 ] ));
		}

		private void /* sequence method */ Sequence_TransactionRequestRequest(SequenceContext context, System.Int32 requestId, TransactionRequestRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_TransactionRequestRequest_Proxy_E343ADE1 );
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		/// <summary>
		/// Abort request: the same flow, sending AbortRequestData to the master and reporting the
		/// reply through AbortResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.AbortRequest ( System.Int32 requestId, AbortRequestData parameters)
		{
			Sequence_AbortRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Abort is handled like the other requests: this body sends the abort to the master as its
		/// own request, at position 0, and delivers the result at position 1.
		/// </summary>
		private void /* sequence */ Sequence_AbortRequest_Impl_30A3DED7(SequenceContext context, System.Int32 requestId, AbortRequestData parameters)
		{
			FdtCommunicationTranslationClientData.AbortResponse	_ret = default(FdtCommunicationTranslationClientData.AbortResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.AbortResponse )context.PopObject();

			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "AbortRequest");
				// Sent on a child context of this abort sequence's own context, which is separate
				// from the context of any request being aborted.
				_master.Sequence_AbortRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.AbortResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.AbortResponse;
			// The abort reply is passed to the client with the requestId that the abort itself
			// carried.
			_originalClient.AbortResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		[SequenceImplementationFound()]
		private void Sequence_AbortRequest_Proxy_30A3DED7(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Slot 1 must hold AbortRequestData on every entry.
			Sequence_AbortRequest_Impl_30A3DED7( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( AbortRequestData )parameters[ 1 ] ));
		}

		private void /* sequence method */ Sequence_AbortRequest(SequenceContext context, System.Int32 requestId, AbortRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_AbortRequest_Proxy_30A3DED7 );
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		/// <summary>
		/// OnConnectResponse request: the same flow, with OnConnectResponseRequestData going to the
		/// master and the reply delivered through OnConnectResponseResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.OnConnectResponseRequest ( System.Int32 requestId, OnConnectResponseRequestData parameters)
		{
			Sequence_OnConnectResponseRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Same states as the other bodies: 0 sends, 1 delivers, and a position below 0 or above 1
		/// throws.
		/// </summary>
		private void /* sequence */ Sequence_OnConnectResponseRequest_Impl_8499F6E1(SequenceContext context, System.Int32 requestId, OnConnectResponseRequestData parameters)
		{
			FdtCommunicationTranslationClientData.OnConnectResponseResponse	_ret = default(FdtCommunicationTranslationClientData.OnConnectResponseResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.OnConnectResponseResponse )context.PopObject();

			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "OnConnectResponseRequest");
				_master.Sequence_OnConnectResponseRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.OnConnectResponseResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.OnConnectResponseResponse;
			// Forwards the master's OnConnectResponse reply to the client under the same
			// requestId.
			_originalClient.OnConnectResponseResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		[SequenceImplementationFound()]
		private void Sequence_OnConnectResponseRequest_Proxy_8499F6E1(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Slot 1 must hold OnConnectResponseRequestData on every entry.
			Sequence_OnConnectResponseRequest_Impl_8499F6E1( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( OnConnectResponseRequestData )parameters[ 1 ] ));
		}

		private void /* sequence method */ Sequence_OnConnectResponseRequest(SequenceContext context, System.Int32 requestId, OnConnectResponseRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_OnConnectResponseRequest_Proxy_8499F6E1 );
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		/// <summary>
		/// OnDisconnectResponse request: the same flow, with OnDisconnectResponseRequestData sent
		/// to the master and the reply delivered through OnDisconnectResponseResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.OnDisconnectResponseRequest ( System.Int32 requestId, OnDisconnectResponseRequestData parameters)
		{
			Sequence_OnDisconnectResponseRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Same position handling as the other sequence bodies.
		/// </summary>
		private void /* sequence */ Sequence_OnDisconnectResponseRequest_Impl_71FC6E7D(SequenceContext context, System.Int32 requestId, OnDisconnectResponseRequestData parameters)
		{
			FdtCommunicationTranslationClientData.OnDisconnectResponseResponse	_ret = default(FdtCommunicationTranslationClientData.OnDisconnectResponseResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.OnDisconnectResponseResponse )context.PopObject();

			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "OnDisconnectResponseRequest");
				_master.Sequence_OnDisconnectResponseRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.OnDisconnectResponseResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.OnDisconnectResponseResponse;
			// Forwards the master's OnDisconnectResponse reply to the client under the same
			// requestId.
			_originalClient.OnDisconnectResponseResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		[SequenceImplementationFound()]
		private void Sequence_OnDisconnectResponseRequest_Proxy_71FC6E7D(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Slot 1 must hold OnDisconnectResponseRequestData on every entry.
			Sequence_OnDisconnectResponseRequest_Impl_71FC6E7D( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( OnDisconnectResponseRequestData )parameters[ 1 ] ));
		}

		private void /* sequence method */ Sequence_OnDisconnectResponseRequest(SequenceContext context, System.Int32 requestId, OnDisconnectResponseRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_OnDisconnectResponseRequest_Proxy_71FC6E7D );
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		/// <summary>
		/// OnTransactionResponse request: the same flow, with OnTransactionResponseRequestData sent
		/// to the master and the reply delivered through OnTransactionResponseResponse.
		/// </summary>
		void IFdtCommunicationTranslationServer.OnTransactionResponseRequest ( System.Int32 requestId, OnTransactionResponseRequestData parameters)
		{
			Sequence_OnTransactionResponseRequest(new SequenceContext( _sequenceDomainName ), requestId, parameters);
		}

		
		
		/// <summary>
		/// Same position handling as the other sequence bodies.
		/// </summary>
		private void /* sequence */ Sequence_OnTransactionResponseRequest_Impl_E9B2D3A6(SequenceContext context, System.Int32 requestId, OnTransactionResponseRequestData parameters)
		{
			FdtCommunicationTranslationClientData.OnTransactionResponseResponse	_ret = default(FdtCommunicationTranslationClientData.OnTransactionResponseResponse );
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_RUNNING;

			if (context.ExecutionPosition != 0)
				_ret = (FdtCommunicationTranslationClientData.OnTransactionResponseResponse )context.PopObject();

			if (context.ExecutionPosition != 1) 
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Assert( this, _master != null, "I have not master to call!" );
				LogTrace.Trace(this, "OnTransactionResponseRequest");
				_master.Sequence_OnTransactionResponseRequest(context.NewChild(), requestId, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					/* save temporary variables on stack */
					context.PushObject( _ret );

					/* save input parameters on stack */
					context.SequenceParameters[ 0 ] = requestId;
					context.SequenceParameters[ 1 ] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			DbC.AssertResponseType( this, context, typeof( FdtCommunicationTranslationClientData.OnTransactionResponseResponse ) );

			_ret = context.ExecutionResult.Result as FdtCommunicationTranslationClientData.OnTransactionResponseResponse;
			// Forwards the master's OnTransactionResponse reply to the client under the same
			// requestId.
			_originalClient.OnTransactionResponseResponse(requestId, _ret.ResponseCode, _ret.Parameters);

			context.ExecutionState = SequenceContext.SequenceExecutionState.COROUTINE_FINISHED;
			return ;
		}
					
		[SequenceImplementationFound()]
		private void Sequence_OnTransactionResponseRequest_Proxy_E9B2D3A6(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// Slot 1 must hold OnTransactionResponseRequestData on every entry.
			Sequence_OnTransactionResponseRequest_Impl_E9B2D3A6( context,  ( ( System.Int32 )parameters[ 0 ] ),  ( ( OnTransactionResponseRequestData )parameters[ 1 ] ));
		}

		private void /* sequence method */ Sequence_OnTransactionResponseRequest(SequenceContext context, System.Int32 requestId, OnTransactionResponseRequestData parameters)
		{
			SequenceFunction		seqFuncDescr = new SequenceFunction( Sequence_OnTransactionResponseRequest_Proxy_E9B2D3A6 );
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException( "SequenceContext",
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again." );
			context.ContextInformation.SequenceFunction = seqFuncDescr;
			CoRoutine.ExecuteSequence(context, requestId, parameters);
			return;
		}


		#endregion // IFdtCommunicationTranslationServer Members


		/// <summary>
		/// Disposes the object
		/// </summary>
		/// <param name="disposing">If <code>true</code> then clean up managed 
		/// objects as well.</param>
		protected override void Dispose(bool disposing)
		{
			// Both references are dropped only on an explicit dispose. After that, a new request
			// trips the master assertion, and a sequence resumed at position 1 finds
			// _originalClient null.
			if (disposing)
			{
				_master = null;
				_originalClient = null;
			}

			// IMPORTANT: call parent
			base.Dispose( disposing );
		}
	}
}
