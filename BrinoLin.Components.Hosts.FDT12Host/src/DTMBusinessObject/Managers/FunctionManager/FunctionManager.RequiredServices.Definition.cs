/*
 * Adapts the function manager's required services so that client events and awaited responses
 * become CallRuntimeInformation objects passed to FunctionManagerConnector.Execute. The data
 * access service reuses the generic base. The function execution and base subscription services
 * each hold a client created at construction and a server that Initialize sets and Release clears,
 * and Initialize also hooks the client event that feeds the connector. Sequence_WaitForResponse
 * runs as a coroutine that suspends until one response arrives and then forwards the result under
 * the caller's call identifier. The collection class indexes provided services by server id.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Infrastructure.AsynchronousExecution;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Application.DataAccess;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{

	#region Data Access Required Service
	/// <summary>
	/// Adds no behaviour beyond handing a fresh DataAccessClient to the generic base, so
	/// Initialize, Release and the wait-for-response sequence all come from there.
	/// </summary>
	internal class DataAccessRequiredService: RequiredServiceBase<IDataAccessServer, IDataAccessClient>
	{
		#region Constructors/Destructors
		public DataAccessRequiredService(FunctionManagerConnector connector)
			: base(connector, new DataAccessClient())
		{
		}
		#endregion		
	}
	#endregion

	#region Function Execution Required Service
	/// <summary>
	/// Follows the same shape as the generic base but is written out by hand, and adds a
	/// FunctionFinished subscription that lasts from Initialize to Release.
	/// </summary>
	internal class FunctionExecutionRequiredService
	{
		#region Fields
		/// <summary>
		/// Null until Initialize and again after Release; the FunctionExecutionServer property
		/// returns it as is, so callers see null outside that window.
		/// </summary>
		private IFunctionExecutionServer _serviceServer;
		private readonly FunctionExecutionClient _serviceClient;
		private readonly FunctionManagerConnector _functionManagerConnector;
		#endregion

		#region Constructors/Destructors
		public FunctionExecutionRequiredService(FunctionManagerConnector connector)
		{
			DbC.RequireParameterNotNull(this, connector);
			_serviceClient = new FunctionExecutionClient();
			_functionManagerConnector = connector;
		}
		#endregion

		#region IRequiredService implementation
		/// <summary>
		/// Each call adds one more FunctionFinished handler, so calls must be paired with Release
		/// or each notification is forwarded to the connector more than once.
		/// </summary>
		public void Initialize(IFunctionExecutionServer server)
		{
			DbC.RequireParameterNotNull(this, server);
			_serviceServer = server;
			_serviceClient.FunctionFinished += _ServiceClient_FunctionFinished;
		}

		public void Release()
		{
			_serviceServer = null;
			_serviceClient.FunctionFinished -= _ServiceClient_FunctionFinished;
		}

		
		public IFunctionExecutionClient FunctionExecutionClient
		{
			get { return _serviceClient; }
		}

		public IFunctionExecutionServer FunctionExecutionServer
		{
			get { return _serviceServer; }
		}
		#endregion

		#region Sequences

		/// <summary>
		/// Resumable body of the wait. ExecutionPosition 0 is the first entry, 1 is the resume
		/// after the response, and a higher value means the sequence has already finished. While
		/// suspended, locals live on the context's object stack and the arguments live in
		/// SequenceParameters.
		/// </summary>
		private void Sequence_WaitForResponse_Impl_9E49B0AB(SequenceContext context, int callIdentifier, HostSignal responseSignal)
		{
			CallRuntimeInformation constructionParameterObject = default(CallRuntimeInformation);
			object[] result = default(object[]);
			

			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// On resume, locals come back in the reverse of the push order in case 0: result was
			// pushed last, so it is popped first.
			if (context.ExecutionPosition > 0)
			{
				result = (object[]) context.PopObject();
				constructionParameterObject = (CallRuntimeInformation) context.PopObject();
			}

			switch (context.ExecutionPosition)
			{
				case 0:
				{
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						 System.Diagnostics.Debugger.Break(); 
					}
		
					Log.Info(this, "Wait for service response: " + context, null);
				
					// Preconditions: the signal must be a ResponseSignal, the call identifier must
					// differ from the context's request identifier, and a child context is
					// rejected.
					DbC.Require(this, responseSignal is ResponseSignal, "Wrong signal type.");
					DbC.Require(this, context.RequestIdentifier != callIdentifier, "Wrong call identifier found. Please set the call identifier as sequence context from the sequence that performs this call.");
					DbC.Require(this, !context.ContextInformation.IsChildContext, "The context cannot be child. Use independent context in this case.");
					
					context.Yield();

					// If the response is not there yet, the locals and both arguments are stored
					// so the proxy can rebuild the call, and the method returns; otherwise control
					// falls straight into case 1 in this same call.
					if (context.WaitForResponse(1))
					{
						context.PushObject(constructionParameterObject);
						context.PushObject(result);
						context.SequenceParameters[0] = callIdentifier;
						context.SequenceParameters[1] = responseSignal;
						break;
					}

					context.BreakAfterYield = true;
				}
					goto case 1;
				case 1:
				{
					if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					{
						 System.Diagnostics.Debugger.Break(); 
					}

					Log.Info(this, "Response received: " + context.ExecutionResult.ResponseCode, null);		
					HostSignal eventToProcess = responseSignal;
					// The payload is wrapped as a one-element array, e.g. a result v becomes new
					// object[] { v }, and paired with the original response signal so the
					// connector handles it under the caller's call identifier.
					result = new object[1] {context.ExecutionResult.Result}; 
					constructionParameterObject = new CallRuntimeInformation(eventToProcess, result);
					_functionManagerConnector.Execute(callIdentifier, constructionParameterObject);

        
					// Marks the sequence complete; an entry at a position above 1 throws
					// ExecutionFinishedException in the default branch.
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
				}			
					break;
				default:
					if (context.ExecutionPosition > 1)
						throw new ExecutionFinishedException();	
					break;
			}
		}

		/// <summary>
		/// Entry point that CoRoutine invokes; it unpacks the two arguments from the same
		/// SequenceParameters slots that case 0 fills before suspending.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_WaitForResponse_Proxy_9E49B0AB(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			int callIdentifier = (int) parameters[0];
			HostSignal responseSignal = (HostSignal) parameters[1];

			Sequence_WaitForResponse_Impl_9E49B0AB(context, callIdentifier, responseSignal);
		}

		/// <summary>
		/// A null context is replaced by a new one, and a disposed one is rejected. The proxy is
		/// then registered as the sequence function before CoRoutine.ExecuteSequence runs it with
		/// both arguments.
		/// </summary>
		public void Sequence_WaitForResponse(SequenceContext context, int callIdentifier, HostSignal responseSignal)
		{
			SequenceFunction functionReference = new SequenceFunction(Sequence_WaitForResponse_Proxy_9E49B0AB); 
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = functionReference;
            CoRoutine.ExecuteSequence(context, callIdentifier, responseSignal);
		}
        
		#endregion

		#region components definition
        /// <summary>
        /// Turns a FunctionFinished event into a FunctionFinishedNotification signal. The error,
        /// handle and result travel in an AsyncResult, and the connector is called with call
        /// identifier 0 rather than a caller's identifier.
        /// </summary>
        private void _ServiceClient_FunctionFinished(BrinoLinException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            var asyncResult = new AsyncResult(0, result, functionHandle, functionResult);
            var callRuntimeInformation = new CallRuntimeInformation(BrinoLinSignals.MainPort.FunctionExecutionService.FunctionFinishedNotification, asyncResult);

			_functionManagerConnector.Execute(0, callRuntimeInformation);
		}
		#endregion
	}
	#endregion

	#region Base Subscription Required Service
	/// <summary>
	/// Same Initialize/Release pattern as the function execution service, forwarding the client's
	/// Published event instead.
	/// </summary>
	internal class BaseSubscriptionRequiredService
	{
		#region Fields
		private IBaseSubscriptionServer _serviceServer;
		private readonly BaseSubscriptionClient _serviceClient;
		private readonly FunctionManagerConnector _functionManagerConnector;
		#endregion

		#region Constructors/Destructors
		public BaseSubscriptionRequiredService(FunctionManagerConnector connector)
		{
			DbC.RequireParameterNotNull(this, connector);

			_serviceClient = new BaseSubscriptionClient();
			_functionManagerConnector = connector;
		}
		#endregion

		#region IRequiredService implementation
		public void Initialize(IBaseSubscriptionServer server)
		{
			DbC.RequireParameterNotNull(this, server);
			_serviceServer = server;
			_serviceClient.Published += _ServiceClient_Published;
		}

		public void Release()
		{
			_serviceServer = null;
			_serviceClient.Published -= _ServiceClient_Published;
		}

		public IBaseSubscriptionClient BaseSubscriptionClient
		{
			get { return _serviceClient; }
		}

		public IBaseSubscriptionServer BaseSubscriptionServer
		{
			get { return _serviceServer; }
		}
		#endregion

		#region Components definition
		/// <summary>
		/// Only data[0] is forwarded, and the assertion states that exactly one entry per
		/// notification is expected. It always goes out with BrinoLinException.Success, the
		/// subscription id and the data, as a PublishNotification signal with call identifier 0.
		/// </summary>
		private void _ServiceClient_Published(PublishNotificationData[] data)
		{
			DbC.Assert(this, data.Length == 1, "Only one PublishNotificationData is expected");
			var asyncResult = new AsyncResult(0, BrinoLinException.Success, data[0].SubscriptionId, data[0].Data);
			var callRuntimeInformation = new CallRuntimeInformation(BrinoLinSignals.MainPort.BaseSubscriptionService.PublishNotification, asyncResult);
			
			_functionManagerConnector.Execute(0, callRuntimeInformation);
		}
		#endregion
	}
	#endregion
	
	#region FunctionExecutionProvidedServiceCollection
	/// <summary>
	/// Hashtable keyed by service server id whose typed indexer hides the untyped base indexer.
	/// </summary>
	internal class FunctionExecutionProvidedServiceCollection: Hashtable
	{
		public new FunctionExecutionProvidedService this[int serviceServerId]
		{
			get
			{
				// The as-cast yields null both for a missing key and for a value of another type,
				// so either case fails the Ensure check; the setter stores any value without
				// checking.
				var result = base[serviceServerId] as FunctionExecutionProvidedService;
				DbC.Ensure(this, result != null, "Wrong service server type is received.");
				return result;
			}
			set
			{
				base[serviceServerId] = value;
			}
		}
		
	}
	#endregion
}
