/*
 * Forwards connection and transaction requests from the communication manager to a transaction
 * management server, and runs each one as a resumable coroutine sequence. Each internal dispatcher
 * creates a fresh SequenceContext in the host's sequence domain. The entry wrapper packs the
 * arguments and starts the sequence, the proxy unpacks them, and the implementation sends the
 * request, yields until the server answers, then returns the result as a response signal through
 * the CommunicationManagerConnector under the caller's request ID. Connection-abort events from
 * the inner client go out through the same connector. The server and the connector must both be
 * set before any request or event arrives, because every path uses them directly.
 */
using System;
using System.Diagnostics;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using System.Runtime.Remoting.Messaging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication;
using TransactionRequestBase = PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase;
using TransactionManagementClientImpl = BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClient;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	#region TransactionManagementClient
	internal class TransactionManagementClient
	{
		#region Managers
		/// <summary>
		/// Target of all four request kinds; it is set only through SetTransactionManagementServer.
		/// </summary>
		private ITransactionManagementServer _ServiceServer = null;
		/// <summary>
		/// Client object handed out by InnerTransactionManagementClient; the constructor subscribes
		/// to its ConnectionAborted and LockStateChanged events.
		/// </summary>
		private readonly TransactionManagementClientImpl _InnerClient = new TransactionManagementClientImpl();
		/// <summary>
		/// Domain given to every SequenceContext the dispatchers create; it is computed once from
		/// the host runtime information.
		/// </summary>
		private readonly string SequenceDomainName = null;
		#endregion

		#region Event Handlers
		void EventHandler_ConnectionAborted(ConnectionHandle handle, AbortResponseParameters parameters)
		{
			// Builds a ConnectionAbortedNotification that carries the handle and the abort
			// parameters, and passes it to the connector with request ID -1 rather than the ID of
			// any request handled here.
			CallRuntimeInformation ConnectionAbortedSignalParameter = new CallRuntimeInformation(BrinoLinSignals.MainPort.CommunicationManagementService.ConnectionAbortedNotification,
				handle,
				parameters);

			_CommunicationManagerConnector.Execute(-1, ConnectionAbortedSignalParameter);
		}

		void EventHandler_LockStateChanged(ConnectionHandle handle, bool newState)
		{
		}
		#endregion

		public TransactionManagementClient(HostRuntimeInformation hostRuntimeInformation)
		{
			_InnerClient.ConnectionAborted += new TransactionManagementClientImpl.ConnectionAbortedEventHandler(EventHandler_ConnectionAborted);
			_InnerClient.LockStateChanged += new TransactionManagementClientImpl.LockStateChangedEventHandler(EventHandler_LockStateChanged);
			// The host information and the fixed name "TransactionManagementClient" give the
			// domain name that every request uses.
			SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "TransactionManagementClient");
		}


		/// <summary>
		/// Must be called before any request is dispatched; the value is not checked for null here.
		/// </summary>
		public void SetTransactionManagementServer(ITransactionManagementServer server)
		{
			_ServiceServer = server;
		}

		public ITransactionManagementClient InnerTransactionManagementClient
		{
			get
			{
				return _InnerClient;
			}
		}

		#region Connector
		private CommunicationManagerConnector _CommunicationManagerConnector;

		/// <summary>
		/// Connector that receives every response signal and the abort notification; it must be
		/// assigned before the first request or event.
		/// </summary>
		public CommunicationManagerConnector CommunicationManagerConnectorRef
		{
			get
			{
				return _CommunicationManagerConnector;
			}
			set
			{
				_CommunicationManagerConnector = value;
			}
		}
		#endregion

		#region Server Request Dispatchers
		/// <summary>
		/// Entry point for transaction execution. Each call gets its own SequenceContext, so
		/// requests do not share sequence state.
		/// </summary>
		internal void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
		{
			SequenceContext context = new SequenceContext(SequenceDomainName);
			Sequence_ExecuteTransactionsRequest(context, requestId, handle, lockReference, transactions);
		}

		#region ExecuteTransactionsRequest
		/// <summary>
		/// Runs in two stages keyed by context.ExecutionPosition: at 0 it sends the request and
		/// yields, and on a later run it forwards the server's result. A negative position means
		/// the sequence never started, and anything above 1 means it has already finished.
		/// </summary>
		private void Sequence_ExecuteTransactionsRequest_Impl_64A9E7BF(SequenceContext context, int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
		{
			object[] __ObjectParameters = null;
			CallRuntimeInformation callInfo = null;
			object[] messageParameters = null;
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// On a resumed run the locals are restored from the context stack in reverse of the
			// order they were pushed: messageParameters, then callInfo, then __ObjectParameters.
			if (context.ExecutionPosition != 0)
			{
				messageParameters = (object[])context.PopObject();
				callInfo = (CallRuntimeInformation)context.PopObject();
				__ObjectParameters = (object[])context.PopObject();
			}
			if (context.ExecutionPosition > 1)
			{
				throw new ExecutionFinishedException();
			}
			if (context.ExecutionPosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				// The server gets context.RequestIdentifier, not requestId. The caller's ID stays
				// in the sequence parameters and is used only when the response goes to the
				// connector.
				_ServiceServer.ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockReference, transactions);
				context.Yield();
				// When WaitForResponse reports a wait, the locals are saved on the context stack
				// and the arguments are written back into SequenceParameters, so the proxy can
				// call this method again on resumption. The push order must mirror the pops above.
				if (context.WaitForResponse(1))
				{
					context.PushObject(__ObjectParameters);
					context.PushObject(callInfo);
					context.PushObject(messageParameters);
					context.SequenceParameters[0] = requestId;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = lockReference;
					context.SequenceParameters[3] = transactions;
					return;
				}
				// Otherwise the method drops straight into the response stage within the same
				// call, with BreakAfterYield set on the context.
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				Debugger.Break();
			}
			// The server's result is wrapped in a one-element array. For example, with requestId 7
			// and result R, the connector receives Execute(7, ExecuteTransactions.Response with
			// [R]).
			messageParameters = new object[1] { context.ExecutionResult.Result };
			callInfo = new CallRuntimeInformation(BrinoLinSignals.MainPort.CommunicationManagementService.ExecuteTransactions.Response, messageParameters);
			_CommunicationManagerConnector.Execute(requestId, callInfo);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		// proxy
		[SequenceImplementationFound]
		private void Sequence_ExecuteTransactionsRequest_Proxy_64A9E7BF(SequenceContext context)
		{
			// Reads SequenceParameters in the slot order that both the entry wrapper and the wait
			// branch write: requestId, handle, lockReference, transactions. Any other order would
			// break these casts.
			object[] parameters = context.SequenceParameters;
			Sequence_ExecuteTransactionsRequest_Impl_64A9E7BF(context,
				(int)parameters[0],
				(ConnectionHandle)parameters[1],
				(string)parameters[2],
				(TransactionRequestBase[])parameters[3]);
		}

		private void Sequence_ExecuteTransactionsRequest(SequenceContext context, int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
		{
			// The proxy delegate is stored in the context so that CoRoutine can re-enter the
			// sequence with nothing but the context.
			SequenceFunction fun = new SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy_64A9E7BF);
			if (context == null)
			{
				// A null context is replaced by a new default one.
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = fun;
			object[] parameters = new object[4]
			{
				requestId,
				handle,
				lockReference,
				transactions
			};
			// CoRoutine.ExecuteSequence starts the sequence with these four values as its
			// SequenceParameters.
			CoRoutine.ExecuteSequence(context, parameters);
		}


		#endregion
		/// <summary>
		/// Entry point for aborting a connection; it follows the same flow as
		/// ExecuteTransactionsRequest but with three sequence parameters.
		/// </summary>
		internal void AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			SequenceContext context = new SequenceContext(SequenceDomainName);
			Sequence_AbortConnectionRequest(context, requestId, handle, parameters);
		}

		#region AbortConnectionRequest
		/// <summary>
		/// Uses the same two-stage scheme as the transaction sequence, but casts the stored server
		/// to ICommunicationManagementServer to send the abort. The object given as server must
		/// therefore also implement that interface.
		/// </summary>
		private void Sequence_AbortConnectionRequest_Impl_8E92B7D4(SequenceContext context, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			object[] __ObjectParameters = null;
			CallRuntimeInformation callInfo = null;
			object[] messageParameters = null;
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				messageParameters = (object[])context.PopObject();
				callInfo = (CallRuntimeInformation)context.PopObject();
				__ObjectParameters = (object[])context.PopObject();
			}
			if (context.ExecutionPosition > 1)
			{
				throw new ExecutionFinishedException();
			}
			if (context.ExecutionPosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				((ICommunicationManagementServer)_ServiceServer).AbortConnectionRequest(context.RequestIdentifier, handle, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(__ObjectParameters);
					context.PushObject(callInfo);
					context.PushObject(messageParameters);
					context.SequenceParameters[0] = requestId;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				Debugger.Break();
			}
			// The abort result is sent back in a one-element array under AbortConnection.Response,
			// with the caller's requestId.
			messageParameters = new object[1] { context.ExecutionResult.Result };
			callInfo = new CallRuntimeInformation(BrinoLinSignals.MainPort.CommunicationManagementService.AbortConnection.Response, messageParameters);
			_CommunicationManagerConnector.Execute(requestId, callInfo);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		// proxy
		[SequenceImplementationFound]
		private void Sequence_AbortConnectionRequest_Proxy_8E92B7D4(SequenceContext context)
		{
			// The slots are requestId, handle and the abort parameters, which matches the wrapper
			// and the wait branch.
			object[] parameters = context.SequenceParameters;
			Sequence_AbortConnectionRequest_Impl_8E92B7D4(context,
				(int)parameters[0],
				(ConnectionHandle)parameters[1],
				(AbortRequestParameters)parameters[2]);
		}

		private void Sequence_AbortConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			SequenceFunction fun = new SequenceFunction(Sequence_AbortConnectionRequest_Proxy_8E92B7D4);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = fun;
			object[] sequenceParameters = new object[3]
			{
				requestId,
				handle,
				parameters
			};
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}


		#endregion
		/// <summary>
		/// Entry point for closing a connection; it is also routed through the
		/// ICommunicationManagementServer cast.
		/// </summary>
		internal void CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			SequenceContext context = new SequenceContext(SequenceDomainName);
			Sequence_CloseConnectionRequest(context, requestId, handle, parameters);
		}

		#region CloseConnectionRequest
		private void Sequence_CloseConnectionRequest_Impl_5FADDD8C(SequenceContext context, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			object[] __ObjectParameters = null;
			CallRuntimeInformation callInfo = null;
			object[] messageParameters = null;
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				messageParameters = (object[])context.PopObject();
				callInfo = (CallRuntimeInformation)context.PopObject();
				__ObjectParameters = (object[])context.PopObject();
			}
			if (context.ExecutionPosition > 1)
			{
				throw new ExecutionFinishedException();
			}
			if (context.ExecutionPosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				((ICommunicationManagementServer)_ServiceServer).CloseConnectionRequest(context.RequestIdentifier, handle, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(__ObjectParameters);
					context.PushObject(callInfo);
					context.PushObject(messageParameters);
					context.SequenceParameters[0] = requestId;
					context.SequenceParameters[1] = handle;
					context.SequenceParameters[2] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				Debugger.Break();
			}
			messageParameters = new object[1] { context.ExecutionResult.Result };
			// The close result is sent with the CloseConnection response signal.
			callInfo = new CallRuntimeInformation(BrinoLinSignals.MainPort.CommunicationManagementService.CloseConnection.Response, messageParameters);
			_CommunicationManagerConnector.Execute(requestId, callInfo);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		// proxy
		[SequenceImplementationFound]
		private void Sequence_CloseConnectionRequest_Proxy_5FADDD8C(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// The slots are requestId, handle and the close parameters, in the order the wrapper
			// packs them.
			Sequence_CloseConnectionRequest_Impl_5FADDD8C(context,
				(int)parameters[0],
				(ConnectionHandle)parameters[1],
				(CloseRequestParameters)parameters[2]);
		}

		private void Sequence_CloseConnectionRequest(SequenceContext context, int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			SequenceFunction fun = new SequenceFunction(Sequence_CloseConnectionRequest_Proxy_5FADDD8C);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = fun;
			object[] sequenceParameters = new object[3]
			{
				requestId,
				handle,
				parameters
			};
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}


		#endregion
		/// <summary>
		/// Entry point for opening a connection; it passes a client reference and a connection name
		/// rather than a connection handle.
		/// </summary>
		internal void OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			SequenceContext context = new SequenceContext(SequenceDomainName);
			Sequence_OpenConnectionRequest(context, requestId, clientReference, connectionName, parameters);
		}

		#region OpenConnectionRequest
		/// <summary>
		/// Unlike the other three sequences, this one keeps only callInfo and messageParameters, so
		/// exactly two objects are pushed and popped.
		/// </summary>
		private void Sequence_OpenConnectionRequest_Impl_9E86F44D(SequenceContext context, int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			CallRuntimeInformation callInfo = null;
			object[] messageParameters = null;
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 0)
			{
				messageParameters = (object[])context.PopObject();
				callInfo = (CallRuntimeInformation)context.PopObject();
			}
			if (context.ExecutionPosition > 1)
			{
				throw new ExecutionFinishedException();
			}
			if (context.ExecutionPosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				{
					Debugger.Break();
				}
				((ICommunicationManagementServer)_ServiceServer).OpenConnectionRequest(context.RequestIdentifier, clientReference, connectionName, parameters);
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(callInfo);
					context.PushObject(messageParameters);
					context.SequenceParameters[0] = requestId;
					context.SequenceParameters[1] = clientReference;
					context.SequenceParameters[2] = connectionName;
					context.SequenceParameters[3] = parameters;
					return;
				}
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
			{
				Debugger.Break();
			}
			// The result is passed on as it is, instead of being placed in an object array first
			// as the other responses do.
			callInfo = new CallRuntimeInformation(BrinoLinSignals.MainPort.CommunicationManagementService.OpenConnection.Response, context.ExecutionResult.Result);
			_CommunicationManagerConnector.Execute(requestId, callInfo);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		// proxy
		[SequenceImplementationFound]
		private void Sequence_OpenConnectionRequest_Proxy_9E86F44D(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			Sequence_OpenConnectionRequest_Impl_9E86F44D(context,
				(int)parameters[0],
				(int)parameters[1],
				(string)parameters[2],
				(OpenRequestParameters)parameters[3]);
		}

		/// <summary>
		/// Packs requestId, clientReference, connectionName and parameters in the order the proxy
		/// reads them.
		/// </summary>
		private void Sequence_OpenConnectionRequest(SequenceContext context, int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			SequenceFunction fun = new SequenceFunction(Sequence_OpenConnectionRequest_Proxy_9E86F44D);
			if (context == null)
			{
				context = new SequenceContext();
			}
			if (context.IsDisposed())
			{
				throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = fun;
			object[] sequenceParameters = new object[4]
			{
				requestId,
				clientReference,
				connectionName,
				parameters
			};
			CoRoutine.ExecuteSequence(context, sequenceParameters);
		}


		#endregion
		#endregion
	}
	#endregion
}
