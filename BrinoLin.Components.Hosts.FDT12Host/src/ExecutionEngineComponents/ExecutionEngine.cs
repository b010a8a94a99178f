using System;
using System.Threading;

using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Exit;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Text;
using System.Collections;
using System.Reflection;
using PrireLin.Infrastructure.Threading;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;

using BrinoLin.Infrastructure.AsynchronousExecution;
using System.Windows.Forms;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
	/// <summary>
	/// Defines an execution engine.
	/// </summary>
	internal sealed class ExecutionEngine : IDisposable, Interfaces.Entry.ISyncCallExecution, Interfaces.Entry.IAsyncCallExecutionServer
	{
		// Execution mode
		/// <summary>
		/// Defines the default thread mode.
		/// </summary>
		private const ThreadModes DefaultThreadMode = ThreadModes.GUIThread;

		// Asynchronous call execution
		private readonly IOutgoingCallsThreadProvider _guiThreadExecution;

		private readonly ParkedThreadsManager _parkedThreadsManager;
		private readonly OutgoingCallsManager _outgoingCallsManager;

		// Synchronous execution
		private readonly Interfaces.Exit.ISyncCallExecution _outgoingScheduler;

		// State
		private bool _isStarted;
		private string _sequenceDomain;
		private bool _disposed;

		// Error callback
		private readonly ErrorHandlerDelegate _errorHandler;

		// Service provider
		private RequiredAsyncCallExecutionClient _requiredClient;

		// Service executor
		private ProvidedAsyncCallExecutionServer _providedServer;

		// Shared thread for calls leaving the GUI thread
		private static SyncThread _syncThread;

		// Number of calls currently inside the execution engine
		private int _callsInExecutionEngine;

		// Fatal error
		private string _moduleId;
		private BrinoLinException _fatalError;

		// Engine lock
		private readonly DoEventsSafeMutex _mutex;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExecutionEngine"/> class.
		/// </summary>
		/// <param name="guiThreadAccess">The GUI thread access instance.</param>
		/// <param name="outgoingScheduler">Declares the interface to execution used for outgoing calls.</param>
		/// <param name="errorHandler">Declares an error handler.</param>
		internal ExecutionEngine(IOutgoingCallsThreadProvider guiThreadAccess, Interfaces.Exit.ISyncCallExecution outgoingScheduler, ErrorHandlerDelegate errorHandler)
		{
			DbC.RequireParameterNotNull(this, outgoingScheduler);
			DbC.RequireParameterNotNull(this, errorHandler);

			_errorHandler = errorHandler;
			_parkedThreadsManager = new ParkedThreadsManager();
			_guiThreadExecution = guiThreadAccess;
			_outgoingCallsManager = new OutgoingCallsManager(_parkedThreadsManager, guiThreadAccess);

			_outgoingScheduler = outgoingScheduler;
			_isStarted = false;

			_mutex = new DoEventsSafeMutex();

			_requiredClient = null;
			_providedServer = null;

			// One sync thread is shared by all engines in the process, because the field is
			// static. It is created by the first constructor and never replaced.
			if (_syncThread == null)
			{
				_syncThread = new SyncThread();
				Thread thread = new Thread(_syncThread.Run);
				// Being a background thread, it does not keep the process alive, and its endless
				// loop never has to be stopped.
				thread.IsBackground = true;
				thread.Name = "FdtHostSyncThread of " + typeof(ExecutionEngine).AssemblyQualifiedName;
				thread.Start();
			}
		}

		/// <summary>
		/// Sets the sequence domain.
		/// </summary>
		/// <param name="sequenceDomain">The sequence domain.</param>
		internal void SetSequenceDomain(string sequenceDomain)
		{
			_sequenceDomain = sequenceDomain;
		}

		#region IAsyncCallExecutionServer Members

		/// <summary>
		/// Gets the service client.
		/// </summary>
		/// <returns>A client.</returns>
		public Interfaces.Exit.IAsyncCallExecutionClient GetServiceClient()
		{
			// Each service endpoint can be created only once per engine.
			DbC.Require(this, _requiredClient == null, "Service client was initialized before.");
			_requiredClient = new RequiredAsyncCallExecutionClient();
			return _requiredClient;
		}

		/// <summary>
		/// Initializes the required service.
		/// </summary>
		/// <param name="server">The server.</param>
		public void InitializeRequiredService(Interfaces.Exit.IAsyncCallExecutionServer server)
		{
			DbC.RequireParameterNotNull(this, server);
			DbC.Require(this, _requiredClient != null, "Service client was not initialized before.");

			_requiredClient.SetRequiredServer(server);
		}

		/// <summary>
		/// Gets the service server.
		/// </summary>
		/// <param name="client">The client.</param>
		/// <returns>A server.</returns>
		public Interfaces.Entry.IAsyncCallExecutionServer GetServiceServer(Interfaces.Entry.IAsyncCallExecutionClient client)
		{
			DbC.Require(this, _providedServer == null, "Service server was initialized before.");
			_providedServer = new ProvidedAsyncCallExecutionServer(this, client);
			return _providedServer;
		}

		/// <summary>
		/// Starts this instance.
		/// </summary>
		/// <exception cref="AlreadyInitializedException">Execution engine is already started.</exception>
		/// <exception cref="NotInitializedException">No required ececution client is set.</exception>
		/// <exception cref="NotInitializedException">Providing service server was not initialized.</exception>
		public void Start()
		{
			// Start requires both GetServiceClient and GetServiceServer to have been called before
			// it.
			DbC.Require(this, _isStarted == false, "Execution engine is already started.");
			DbC.RequireMemberNotNull(this, _requiredClient);
			DbC.RequireParameterNotNull(this, _providedServer);

			_isStarted = true;
		}

		/// <summary>
		/// Stops this instance.
		/// </summary>
		/// <exception cref="AlreadyInitializedException">Execution engine was not started.</exception>
		public void Stop()
		{
			DbC.Require(this, _isStarted != false, "Execution engine was not started.");

			_isStarted = false;
			// The flag is cleared first. ExecuteCall started after this point therefore throws
			// instead of queuing work on a stopped manager.
			_outgoingCallsManager.Stop();
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Performs tasks associated with freeing, releasing, or resetting managed or unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Dispose pattern.
		/// </summary>
		/// <param name="disposing">Specifies whether called from Disponse() method or from finalizer (false).</param>
		private void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				// Polls every 100 ms until every Execute call has returned. This does not return
				// while a call is still blocked inside the engine.
				while (_callsInExecutionEngine > 0)
				{
					Log.Debug(this, "Waiting for calls in execution engine to return...");
					Thread.Sleep(100);
				}

				// Disposal is allowed after Stop, or while still started if a fatal error has been
				// recorded.
				DbC.Require(this, _isStarted == false || _fatalError != null, "Execution engine is still running. Please stop this first.");

				// Execution functionalities
				// Service provider
				_requiredClient = null;

				// Service executor
				_providedServer = null;

				_mutex.Dispose();
				_outgoingCallsManager.Dispose();
				_parkedThreadsManager.Dispose();
			}
			_disposed = true;
		}
		#endregion

		#region ISyncCallExecution Members

		/// <summary>
		/// Gets the synchronize invoke.
		/// </summary>
		public ISynchronizeInvoke BrinoLinInvoke
		{
			get { return new CoDIAInvoke(_outgoingCallsManager); }
		}

		/// <summary>
		/// Executes the specified synchronous call.
		/// </summary>
		/// <param name="syncCall">The container object with synchronous call data.</param>
		/// <exception cref="ObjectDisposedException">Execution engine instance allready disposed.</exception>
		/// <returns>Return value from synchronous call.</returns>
		public object Execute(ISyncCallContainer syncCall)
		{
			// The counter lets Dispose wait until no caller is still inside Execute. The finally
			// block keeps it balanced even when an exception is thrown.
			Interlocked.Increment(ref _callsInExecutionEngine);
			try
			{
				object result;
				PerformCallLogging(syncCall.ExecutionMode, syncCall);

				// The lock is re-entrant only by this check. A nested call on the thread that
				// already holds it runs without waiting, and the outer call keeps ownership and
				// releases it.
				if (_mutex.HeldByCurrentThread)
				{
					result = ExecuteCall(syncCall.ExecutionMode, syncCall);
				}
				else
				{
					_mutex.WaitOne();
					result = ExecuteCall(syncCall.ExecutionMode, syncCall);
					_mutex.ReleaseMutex();
				}
				PerformExecutionResultLogging(result, syncCall);

				return result;
			}
			finally
			{
				Interlocked.Decrement(ref _callsInExecutionEngine);
			}
		}

		public void SetFatalError(string moduleId, BrinoLinException fatalError, ISyncCallContainer errorCallContainer)
		{
			// Parked threads are aborted before the error call runs. Waiters then see the fatal
			// error instead of waiting for responses that will not arrive.
			_mutex.WaitOne();
			// Fatal error must be processed first
			_moduleId = moduleId;
			_fatalError = fatalError;
			ProcessFatalError();

			// Error function must be called after it
			if (_isStarted)
			{
				// The error call is executed only while the engine is started. ExecuteCall would
				// throw otherwise.
				ExecuteCall(errorCallContainer.ExecutionMode, errorCallContainer);
			}
			_mutex.ReleaseMutex();

			// The error handler is queued to the thread pool, so it runs outside the engine lock
			// and off the caller's thread.
			ThreadPool.QueueUserWorkItem(new WaitCallback(HandleErrorProcess), fatalError);
		}
		#endregion

		#region Execution Engine Visitor
		public void BeginWaitSequenceExecution(SequenceContext context, ISyncCallContainer callContainer)
		{
			// The handler wakes the parked thread when the sequence finishes.
			// EndWaitSequenceExecution removes it again, so the two calls must be made in pairs
			// with the same context.
			context.OnExecutionFinished += Context_OnExecutionFinished;

			// Add a event sink to identify when the thread has finished
			ParkedThread parkedThread = new ParkedThread(context.RequestIdentifier, callContainer);
			_parkedThreadsManager.ParkThread(parkedThread);
		}

		public void EndWaitSequenceExecution(SequenceContext context)
		{
			ParkedThread parkedThread = _parkedThreadsManager.GetParkedThread(context.RequestIdentifier);
			WaitForParkedThread(parkedThread);
			// The parked thread is disposed here, after the wait has returned.
			parkedThread.Dispose();

			context.OnExecutionFinished -= Context_OnExecutionFinished;
		}

		public void ExecuteRequest(int callIdentifier, IAsyncCallContainer asyncCallContainer)
		{
			DbC.RequireParameterNotNull(this, asyncCallContainer);

			if (!_mutex.HeldByCurrentThread)
			{
				_mutex.WaitOne();
				// The disposed check is made after taking the lock, so it cannot race with Dispose
				// releasing resources.
				DbC.RequireNotDisposed(this, _disposed);
				try
				{
					ExecuteOutgoing(callIdentifier, asyncCallContainer);
				}
				finally
				{
					_mutex.ReleaseMutex();
				}
			}
			else
			{
				DbC.RequireNotDisposed(this, _disposed);
				ExecuteOutgoing(callIdentifier, asyncCallContainer);
			}

			// Queued outgoing calls are run after the lock is released, whether it was taken here
			// or held by an outer call.
			_outgoingCallsManager.ExecuteOutgoingCalls();
		}
		#endregion

		#region internal functions
		/// <summary>
		/// Executes the call.
		/// </summary>
		/// <param name="callContainer">The container with information for call to execute.</param>
		/// <returns>Return value of the call proxy or default value in case of an error.</returns>
		private object ExecuteCall(ExecutionModes executionMode, ISyncCallContainer callContainer)
		{
			DbC.RequireParameterNotNull(this, callContainer);
			DbC.RequireNotDisposed(this, _disposed);

			object result = null;
			try
			{
				// The default value is stored first, so any exception caught below still returns
				// it to the caller instead of null.
				result = callContainer.DefaultValue;

				CheckExecutionConditions(executionMode, callContainer);

				if (_isStarted == false)
				{
					throw new HostException("Execution is not possible because the execution engine is not started.");
				}

				switch (executionMode)
				{
					case ExecutionModes.IncomingUsedParkedThreadManager:
						result = ExecuteWithParkedThreadManager(callContainer);
						break;

					case ExecutionModes.IncomingUsedDoEvents:
						result = ExecuteWithDoEvents(callContainer);
						break;

					case ExecutionModes.Outgoing:
					default:
						DbC.Fail(this, "This execution mode is not supported");
						break;
				}
			}
			catch (HostException ex)
			{
				ProcessException(ex, callContainer, false);
			}
			catch (Exception ex)
			{
				HostException hex = new HostException("Function cannot be executed.", ex);
				ProcessException(hex, callContainer, true);
			}

			return result;
		}

		private void ProcessException(Exception ex, ICallContainer call, bool showMessageIfDefaultResultExist)
		{
			DbC.RequireParameterNotNull(this, ex, call);

			MethodBase methodInfo = ex.TargetSite;
			if (methodInfo == null && ex.InnerException != null)
			{
				methodInfo = ex.InnerException.TargetSite;
			}

			DbC.Assert(this, methodInfo != null, "Information about the method that has thown the exception is missing.");

			// The lock is released around the error handler, which may show a message or call back
			// into the engine. An exception thrown while the lock was already let go (waiting for a
			// parked thread, sending over the gateway) leaves nothing to release. The lock is taken
			// before returning in both cases, because the caller releases it.
			if (_mutex.HeldByCurrentThread)
				_mutex.ReleaseMutex();
			if (call.DefaultValue != null)
			{
				_errorHandler(methodInfo, ex, showMessageIfDefaultResultExist, false);
			}
			else
			{
				// A call with no default value has no fallback result, so the handler is always
				// told to report it.
				_errorHandler(methodInfo, ex, true, true);
			}
			_mutex.WaitOne();
		}

		/// <summary>
		/// Perform logging.
		/// </summary>
		/// <param name="mode">Execution mode.</param>
		/// <param name="callContainer">The call container.</param>
		private void PerformCallLogging(ExecutionModes mode, ISyncCallContainer callContainer)
		{
			if (Log.IsEnabledFor.Info(this))
			{
				ArrayList arrayList = new ArrayList();
				// The container's hash code tags every log line of one call, so interleaved calls
				// can be told apart.
				string hashCode = callContainer.GetHashCode().ToString(CultureInfo.InvariantCulture);

				arrayList.Add(new LazyString("================ Execution engine call ======================"));

				switch (mode)
				{
					case ExecutionModes.IncomingUsedParkedThreadManager:
					case ExecutionModes.IncomingUsedDoEvents:
						arrayList.Add(new LazyString(callContainer.ToString(), ", ", hashCode));
						arrayList.Add(new LazyString("FDTIncoming"));
						break;

					case ExecutionModes.Outgoing:
						arrayList.Add(new LazyString(callContainer.ToString(), ", ", hashCode));
						arrayList.Add(new LazyString("Outgoing"));
						break;

					default:
						DbC.Fail(this, "Execution mode is not supported");
						break;
				}

				
				arrayList.Add(new LazyString("ThreadModes: ", mode.ToString()));

				hashCode += ": ";

				arrayList.Add(new LazyString("========================================================"));
				arrayList.Add(new LazyString(hashCode, "Execute function: ", callContainer.ToString()));

				PerformLogging((LazyString[])arrayList.ToArray(typeof(LazyString)), true);
			}
		}

		private void PerformLogging(LazyString[] strings, bool isFDTCall)
		{
			foreach (LazyString s in strings)
			{
				if (isFDTCall)
				{
					if (Log.IsEnabledFor.Info(this))
					{
						Log.Info(this, s.ToString());
					}
				}
				else
				{
					if (Log.IsEnabledFor.Trace(this))
					{
						LogTrace.Trace(this, s.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Logs the info about execution result
		/// </summary>
		/// <param name="executionResult">Result of execution</param>
		/// <param name="callContainer">The call container</param>
		private void PerformExecutionResultLogging(object executionResult, ICallContainer callContainer)
		{
			if (Log.IsEnabledFor.Info(this))
			{
				string functionDescription = callContainer + ": ";
				if (executionResult != null)
				{
					Log.Info(this, functionDescription + "Execution finished with result: " + Convert.ToString(executionResult));
				}
				else
				{
					if (callContainer is ISyncCallContainer)
					{
						Log.Info(this, functionDescription + "Execution finished with result: <null>");
					}
					else
					{
						Log.Info(this, functionDescription + "Execution continues asynchronously ...");
					}
				}
			}
		}

		/// <summary>
		/// Checks the execution conditions. In case of wrong conditions throws a exception
		/// </summary>
		/// <param name="executionMode">The execution mode.</param>
		/// <param name="callContainer">The call container.</param>
		private void CheckExecutionConditions(ExecutionModes executionMode, ISyncCallContainer callContainer)
		{
			bool allowed = false;
			switch (executionMode)
			{
				case ExecutionModes.IncomingUsedParkedThreadManager:
				case ExecutionModes.IncomingUsedDoEvents:


					// Incoming calls are accepted only if at least one of Asynchronous, Synchronous or
					// NestedSynchronous is set. Any other mode throws a HostException, which
					// ExecuteCall turns into the default value.
					if ((callContainer.CallMode & (CallModes.Asynchronous | CallModes.Synchronous | CallModes.NestedSynchronous)) > 0)
					{	// Calls mode is OK
						allowed = true;
					}
					else
					{	// Forbidden call mode in incoming thread
					}
					break;

				case ExecutionModes.Outgoing:
				default:
					DbC.Fail(this, "This execution mode is not supported");
					break;
			}

			if (allowed == false)
			{
				throw new HostException("The call is not allowed together with specified execution mode:" + callContainer);
			}
		}

		/// <summary>
		/// Performs the DoEvents call mode.
		/// </summary>
		/// <param name="callContainter">The container.</param>
		/// <exception cref="DesignByContractException">Nested call must not be processed with DoEvent()!</exception>
		/// <returns>Return value of synchronous call.</returns>
		private object ExecuteWithDoEvents(ISyncCallContainer callContainter)
		{
			// Nested synchronous calls are rejected here, since pumping messages inside a nested
			// call could re-enter in an unexpected order.
			DbC.Ensure(this, !((callContainter.CallMode & CallModes.NestedSynchronous) == CallModes.NestedSynchronous), "Nested call must not be processed with DoEvent()!");

			if (CanPerformAsynchronous(callContainter))
			{
				return PerformAsynchronousCall(callContainter);
			}
			else
			{
				return PerformSynchronousCallWithDoEvents(callContainter);
			}
		}

		private object ExecuteWithParkedThreadManager(ISyncCallContainer callContainer)
		{
			if (CanPerformAsynchronous(callContainer))
			{
				return PerformAsynchronousCall(callContainer);
			}
			else
			{
				return PerformSynchronousCallWithParkedThreadManager(callContainer);
			}
		}

		/// <summary>
		/// Determines whether call could be performed in asynchronous mode.
		/// </summary>
		/// <param name="callContainer">The call container.</param>
		/// <returns>
		/// 	<c>true</c> if [the call could be performed in asynhronous mode] otherwise [false].
		/// </returns>
		private static bool CanPerformAsynchronous(ICallContainer callContainer)
		{
			// Asynchronous only when the Asynchronous flag is set and ReturnValueRequired is
			// clear. A call that needs a value must wait for it.
			if ((callContainer.CallMode & CallModes.Asynchronous) == CallModes.Asynchronous)
			{
				return (callContainer.CallMode & CallModes.ReturnValueRequired) != CallModes.ReturnValueRequired;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Performs the asynchronous call.
		/// </summary>
		/// <param name="callContainer">The call container.</param>
		/// <returns>Default return value.</returns>
		private object PerformAsynchronousCall(ISyncCallContainer callContainer)
		{
			// The lock is released while sending, because the sequence requires it to be free. It
			// is taken back before returning, since the caller still expects to hold it.
			DbC.Require(this, _mutex.HeldByCurrentThread, "PerformAsynchronousCall was not called inside execution engine");

			_mutex.ReleaseMutex();

			Sequence_SendOverExecutionGateway(new SequenceContext(_sequenceDomain), callContainer, null);

			_mutex.WaitOne();

			return callContainer.DefaultValue;
		}

		/// <summary>
		/// Performs the synchronous call with parked thread manager.
		/// </summary>
		/// <param name="callRuntimeInformation">The call runtime information.</param>
		/// <returns>Return value from call.</returns>
		private object PerformSynchronousCallWithParkedThreadManager(ISyncCallContainer callRuntimeInformation)
		{
			DbC.Require(this, _mutex.HeldByCurrentThread, "PerformSynchronousCallWithParkedThreadManager was not called inside execution engine");

			object result;

			SequenceContext sequenceContext = new SequenceContext(_sequenceDomain);
			// The parked thread is registered before the lock is released. A response arriving
			// immediately can then find it.
			ParkedThread parkedThread = new ParkedThread(sequenceContext.RequestIdentifier, callRuntimeInformation);
			_parkedThreadsManager.ParkThread(parkedThread);

			_mutex.ReleaseMutex();

			Sequence_SendOverExecutionGateway(sequenceContext, callRuntimeInformation, parkedThread);

			WaitForParkedThread(parkedThread);

			_mutex.WaitOne();

			DbC.Assert(this, parkedThread.ExecutionResult.Result != null, "Execution result was not set");
			// Any result that is not a success is rethrown, so ExecuteCall reports it and returns
			// the default value.
			if (!parkedThread.ExecutionResult.Result.IsSuccess())
			{
				throw new BrinoLinException("Parked thread has bad result", parkedThread.ExecutionResult.Result);
			}
			result = parkedThread.ExecutionResult.ResponseValue;
			parkedThread.Dispose();
			return result;
		}

		/// <summary>
		/// Performs the synchronous call with do events.
		/// </summary>
		/// <param name="callContainer">The call container.</param>
		/// <returns>Return value from call.</returns>
		private object PerformSynchronousCallWithDoEvents(ISyncCallContainer callContainer)
		{
			DbC.Require(this, _mutex.HeldByCurrentThread, "PerformSynchronousCallWithDoEvents was not called inside execution engine");

			object result;

			SequenceContext sequenceContext = new SequenceContext(_sequenceDomain);
			// This parked thread is not registered with the manager. The wait is a 10 ms poll that
			// pumps window messages, so the GUI stays responsive.
			ParkedThread parkedThread = new ParkedThread(sequenceContext.RequestIdentifier, callContainer);
			// No parked thread manager optimalization in this mode, it might not work
			_mutex.ReleaseMutex();

			Sequence_SendOverExecutionGateway(sequenceContext, callContainer, parkedThread);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while (!parkedThread.ExecutionResult.IsFinished());

			_mutex.WaitOne();

			DbC.Assert(this, parkedThread.ExecutionResult.Result != null, "Execution result was not set");
			if (!parkedThread.ExecutionResult.Result.IsSuccess())
			{
				throw new BrinoLinException("Parked thread has bad result", parkedThread.ExecutionResult.Result);
			}
			result = parkedThread.ExecutionResult.ResponseValue;
			parkedThread.Dispose();
			return result;
		}

		/// <summary>
		/// Seends a execution request over execution gateway
		/// </summary>
		/// <param name="context">Sequence context</param>
		/// <param name="callRuntimeInformation">Request details</param>
		/// <param name="parkedThread">Parked thread</param>
		private void Sequence_SendOverExecutionGateway(SequenceContext context, ISyncCallContainer callRuntimeInformation, ParkedThread parkedThread)
		{
			BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction function = Sequence_SendOverExecutionGateway_Proxy_D708E5E8;

			if (context == null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction = function;

			CoRoutine.ExecuteSequence(context, new object[] { callRuntimeInformation, parkedThread });
		}

		/// <summary>
		/// Proxy for sequence.
		/// </summary>
		/// <param name="context">The context.</param>
		[BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound(SequenceSynchronizationType.AsynchronousAllowed)]
		private void Sequence_SendOverExecutionGateway_Proxy_D708E5E8(SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;

			Sequence_SendOverExecutionGateway_Impl_D708E5E8(context, (ISyncCallContainer)parameters[0], (ParkedThread)parameters[1]);
		}

		/// <summary>
		/// Seends a request over execution gateway
		/// </summary>
		/// <param name="context">Sequence context</param>
		/// <param name="callRuntimeInformation">Request details</param>
		/// <param name="parkedThread">Parked thread</param>
		private void Sequence_SendOverExecutionGateway_Impl_D708E5E8(SequenceContext context, ISyncCallContainer callRuntimeInformation, ParkedThread parkedThread)
		{
			object[] tmp = null;

			if (context.ExecutionPosition < 0)
			{
				throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.AwaitingRequestFinish;

			// Coroutine re-entry: position 0 is the first pass, which sends the request and may
			// suspend. Any later pass resumes here, and the state saved before yielding is popped
			// back.
			if (context.ExecutionPosition != 0)
				tmp = (object[])context.PopObject();

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
				{
					// Reaching this point means the sequence was re-entered beyond its single
					// suspension point; a position above 1 means it has already finished.
					throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
				}

				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				DbC.Require(this, !_mutex.HeldByCurrentThread, "Sequence_SendOverExecutionGateway was called inside execution engine");


				// The GUI thread must not block inside the remote ExecuteRequest, so on that
				// thread the call goes to the shared sync thread. Other threads call the server
				// directly.
				if (GuiThreadInformation.CurrentThreadIsGuiThread)
				{	// GUI thread
					_syncThread.Enqueue(
						new ExecutionGatewayDelegate(_requiredClient.Server.ExecuteRequest),
						context.RequestIdentifier,
						callRuntimeInformation);
				}
				else
				{	// Other threads
					_requiredClient.Server.ExecuteRequest(context.RequestIdentifier, callRuntimeInformation);
				}


				context.Yield();

				// If the response is still pending, the local state and parameters are saved into
				// the context and the method returns. The sequence runtime re-enters it at
				// position 1 once the response arrives.
				if (context.WaitForResponse(1))
				{
					context.PushObject(tmp);

					context.SequenceParameters[0] = callRuntimeInformation;
					context.SequenceParameters[1] = parkedThread;
					return;
				}

				context.BreakAfterYield = true;
			}

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
				Debugger.Break();

			_mutex.WaitOne();

			// The parked thread is null for asynchronous calls. For those there is no waiter, so
			// the response is dropped.
			if (parkedThread != null)
			{
				// At most one response parameter is accepted. With zero, ResponseValue stays null.
				DbC.Assert(this, context.ExecutionResult.ResponseParameters.Length <= 1, "Only one return value is allowed.");
				parkedThread.ExecutionResult.ResponseValue = null;
				if (context.ExecutionResult.ResponseParameters.Length == 1)
				{
					parkedThread.ExecutionResult.ResponseValue = context.ExecutionResult.ToObject();
				}
				parkedThread.ExecutionResult.Result = context.ExecutionResult.ResponseCode;
				// Finished is signalled only after ResponseValue and Result are set under the
				// engine lock, so the woken waiter always reads a complete result.
				parkedThread.Finished();
			}

			_mutex.ReleaseMutex();

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}


		/// <summary>
		/// Waits for the parked thread.
		/// </summary>
		/// <param name="parkedThread">The request information.</param>
		private void WaitForParkedThread(ParkedThread parkedThread)
		{
			DbC.RequireNotDisposed(this, _disposed);
			DbC.Require(this, !_mutex.HeldByCurrentThread, "WaitForParkedThread was called inside execution engine");

			bool exitLoop = false;
			while (!exitLoop)
			{	// Wait for finishing of current request
				// Outgoing calls queued for this thread are run while it waits. Otherwise a
				// request that needs this thread to answer it could never complete.
				_outgoingCallsManager.ExecuteOutgoingCalls();

				// Sleeping is skipped while an outgoing call holds this parked thread. That call
				// is run below, and sleeping first would block it.
				if (!parkedThread.IsOutgoingCallActive())
				{	// Only if outgoing call is not active (locked also by this engine), wait for wake up
					parkedThread.ExecutionResult.SleepUntilWakeup();
				}

				// If you'll try to put the mutex taking before sleep/wakeup, it will be possible for
				// use() on different thread to take the mutex before WaitForParkedThread () and prepare
				// data, but wakeup a wrong thread
				bool mutexTaken = false;
				// The flag records whether this pass took the lock, so only a lock taken here is
				// released at the end of the pass.
				if (!_mutex.HeldByCurrentThread)
				{
					_mutex.WaitOne();
					mutexTaken = true;
				}

				if (!_disposed)
				{	// NOT disposed yet
					if (parkedThread.ExecutionResult.IsFinished())
					{	// Return value was returned by other thread
						_parkedThreadsManager.UnparkThread(parkedThread.RequestIdentifier);
						exitLoop = true;
					}

					// A fatal error ends the wait even though no response came. The result is
					// replaced by a HostException naming the module recorded in SetFatalError.
					if (parkedThread.ExecutionResult.IsFatalError())
					{	// Fatal error was detected
						exitLoop = true;
						parkedThread.ExecutionResult.Result = new HostException("Fatal error detected. Call execution cannot be continued, error occur in " + _moduleId, _fatalError);						
					}

					// The outgoing call runs with the engine lock released, so it can re-enter the
					// engine. EndOutgoingCall then runs under the lock again.
					if (parkedThread.IsOutgoingCallActive())
					{	// Outgoing call sucessfuly locked - This resource must be disposed
						_mutex.ReleaseMutex();
						parkedThread.ExecuteOutgoingCall();
						_mutex.WaitOne();
						parkedThread.EndOutgoingCall();
					}
				}
				else
				{	// Already disposed!
					// Only call the function and if has some return value, ignore it
					// Fatal error must be ignored!
					Log.Warn(this, _sequenceDomain + " - Disposed, but processing " + parkedThread.CallRuntimeInformation + "; Response: " + parkedThread.ExecutionResult.ResponseValue);
					exitLoop = true;
				}

				if (mutexTaken)
				{
					_mutex.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Executes out call.
		/// </summary>
		/// <param name="requestId">The request id.</param>
		/// <param name="requestContainer">Executing request container</param>
		private void ExecuteOutgoing(int requestId, IAsyncCallContainer requestContainer)
		{
			// A call that carries a nested handle but is not permitted as a nested call is
			// answered at once with an error and is never queued.
			if ((requestContainer.NestedHandle != null) && (CanPerformNestedCall(requestContainer) == false))
			{	// 'NestedHandle" is not null, this is implicit informations ... nested call must not be called on asynchronous interface
				object defaultResult = requestContainer.DefaultValue;
				BrinoLinException ced = new HostException("Forbidden nested call: " + requestContainer);
				FinalizeExecution(requestId, requestContainer, defaultResult, ced);
			}
			else
			{
				// An asynchronous call without a required return value is answered with success
				// and its default value before it runs. ExecutionCallback then skips
				// FinalizeExecution for it, so only one response is sent.
				if (CanPerformAsynchronous(requestContainer))
				{	// Response is sended before the outgoing call itself
					object defaultResult = requestContainer.DefaultValue;
					BrinoLinException ced = BrinoLinException.Success;
					FinalizeExecution(requestId, requestContainer, defaultResult, ced);
				}

				WaitCallback callback = ExecutionCallback;
				ThreadModes executionThread = getAsynchronousMode(requestContainer);
				OutgoingCall call = new OutgoingCall(callback, executionThread, requestId, requestContainer);
				_outgoingCallsManager.Append(call);
			}
		}

		/// <summary>
		/// Checks if the nested call is authorized
		/// </summary>
		/// <param name="call">Tested nested call container</param>
		/// <returns>Determinates if the nested call is authorized</returns>
		private bool CanPerformNestedCall(ICallContainer call)
		{
			return _outgoingCallsManager.CanPerformNestedCall(call);
		}

		/// <summary>
		/// Gets the asynchronous mode.
		/// </summary>
		/// <param name="callContainer">The invocation data.</param>
		/// <returns>Execution mode without flags.</returns>
		private ThreadModes getAsynchronousMode(IAsyncCallContainer callContainer)
		{
			ThreadModes threadMode = callContainer.ThreadMode;
			// Only GUI thread is supported
			if (threadMode == ThreadModes.NoMatter)
			{
				// NoMatter is mapped to the default GUI-thread mode. Any other mode passes through
				// unchanged.
				threadMode = DefaultThreadMode;
			}
			return threadMode;
		}

		/// <summary>
		/// Executes callbacks.
		/// </summary>
		/// <param name="executionParameters">The parameters.</param>
		private void ExecutionCallback(object executionParameters)
		{
			DbC.Require(this, !_mutex.HeldByCurrentThread, "ExecutionCallback was called inside execution engine");

			object result = null;
			BrinoLinException resultException = BrinoLinException.Success;

			OutgoingCall callData = executionParameters as OutgoingCall;
			IAsyncCallContainer call = callData.CallContainer;

			HostException newHe;

			try
			{
				try
				{
					// Off the GUI thread the scheduler is called directly. On the GUI thread it
					// goes through ExecuteDirect.
					if (_guiThreadExecution.InvokeRequired)
					{	// Called from other thread
						result = _outgoingScheduler.Execute(call);
					}
					else
					{	// Called ithin GUI thread
						result = _guiThreadExecution.ExecuteDirect(new ExecuteDelegate(_outgoingScheduler.Execute), call);
					}
				}
				catch (Exception e)
				{
					string message = "Asynchronous call " + call + " finished with exception.";
					resultException = new HostException(message, e);
					_errorHandler(MethodInfo.GetCurrentMethod(), resultException, false, false);
				}
			}
			finally
			{
				try
				{
					// This is the same test as in ExecuteOutgoing. Asynchronous calls were already
					// answered there.
					if (!CanPerformAsynchronous(call))
					{
						_mutex.WaitOne();
						try
						{
							FinalizeExecution(callData.CallIdentifier, call, result, resultException);
						}
						finally
						{
							_mutex.ReleaseMutex();
						}
					}
				}
				catch (Exception e)
				{
					string message = "Asynchronous call " + call + " finished with exception.";
					newHe = new HostException(message, e);
					_errorHandler(MethodInfo.GetCurrentMethod(), newHe, false, false);
				}
			}
		}

		/// <summary>
		/// Finalizes the execution.
		/// </summary>
		/// <param name="callIdentifier">The call identifier.</param>
		/// <param name="call">The call.</param>
		/// <param name="result">The result.</param>
		/// <param name="exceptionInfo">Information about the exception.</param>
		private void FinalizeExecution(int callIdentifier, IAsyncCallContainer call, object result, BrinoLinException exceptionInfo)
		{
			DbC.Require(this, _mutex.HeldByCurrentThread, "FinalizeExecution was not called inside execution engine");

			IAsyncCallContainer container;
			// A non-null result is always returned. BrinoLinException.Success is itself non-null,
			// so a successful call with a null result falls to the default-value branch. For
			// example, a default of 0 is returned as 0.
			if (result != null)
			{
				container = call.CreateResponse(result);
			}
			else
			{
				if (exceptionInfo == null)
				{
					container = call.CreateResponse();
				}
				else
				{
					if (call.DefaultValue != null)
					{
						container = call.CreateResponse(call.DefaultValue);
					}
					else
					{
						container = call.CreateResponse();
					}
				}
			}
			// If no service server was created, the response is silently dropped.
			if (_providedServer != null)
			{
				// Responses from the GUI thread are handed to the sync thread, as with outgoing
				// requests, so the GUI thread does not block on the client.
				if (GuiThreadInformation.CurrentThreadIsGuiThread)
				{
					_syncThread.Enqueue(new ExecuteResponseDelegate(_providedServer.Client.ExecuteResponse), callIdentifier, exceptionInfo, container);
				}
				else
				{
					_providedServer.Client.ExecuteResponse(callIdentifier, exceptionInfo, container);
				}
			}			
		}

		/// <summary>
		/// Processes the fatal error.
		/// </summary>
		private void ProcessFatalError()
		{
			_parkedThreadsManager.AbortAllThreads();
		}
		#endregion

		#region private event handlers
		/// <summary>
		/// Context_s the on execution finished.
		/// </summary>
		/// <param name="context">The context.</param>
		private void Context_OnExecutionFinished(SequenceContext context)
		{
			ParkedThread parkedThread = _parkedThreadsManager.GetParkedThread(context.RequestIdentifier);
			DbC.Assert(this, parkedThread != null, "Parked thread must be not null.");
			// This assumes BeginWaitSequenceExecution parked a thread under this request
			// identifier.
			parkedThread.ExecutionResult.WakeUp(ExecutionInterruptionReason.Finished);
		}
		#endregion

		#region Error processing
		/// <summary>
		/// Handles the error process in separate thread.
		/// </summary>
		/// <param name="state">The state object.</param>
		private void HandleErrorProcess(object state)
		{
			DbC.RequireParameterNotNull(this, state);
			// The state is always the fatal exception passed from SetFatalError.
			DbC.Require(this, state is Exception, "Parameter must be type of exception");
			Exception ex = state as Exception;
			_errorHandler(MethodInfo.GetCurrentMethod(), ex, true, false);
		}
		#endregion

		#region Sync Thread
		private class SyncThread : IDisposable
		{
			private readonly DoEventsSafeMutex _queueAccessMutex = new DoEventsSafeMutex();
			private readonly DoEventsSafeSemaphore _semaphore = new DoEventsSafeSemaphore();
			private readonly Queue _queue = new Queue();

			/// <summary>
			/// Wait while the element is placed in the queue and the call it.
			/// </summary>
			public void Run()
			{
				// Each queue entry is two items, a delegate and then its argument array. The
				// semaphore is produced once per pair, so one consume matches exactly two
				// dequeues.
				while (true)
				{
					_semaphore.WaitConsumeOne();
					_queueAccessMutex.WaitOne();
					Delegate d = _queue.Dequeue() as Delegate;
					object[] parameters = _queue.Dequeue() as object[];
					_queueAccessMutex.ReleaseMutex();
					try
					{
						// An exception from a queued delegate is only logged, so one failing call
						// does not end the thread.
						d.DynamicInvoke(parameters);
					}
					catch (Exception e)
					{
						Log.Error(this, "Exception in SyncThread", e);
					}
				}
			}

			public void Enqueue(Delegate d, params object[] args)
			{
				// Both items are enqueued under one lock acquisition, so a concurrent producer
				// cannot split a delegate from its arguments.
				_queueAccessMutex.WaitOne();
				_queue.Enqueue(d);
				_queue.Enqueue(args);
				_queueAccessMutex.ReleaseMutex();
				_semaphore.ProduceOne();
			}

			public void Dispose()
			{
				_queueAccessMutex.Dispose();
				_semaphore.Dispose();
			}
		}
		#endregion


		#region Delegat definitions
		private delegate object ExecuteDelegate(ICallContainer syncCall);
		private delegate void ExecuteResponseDelegate(int requestId, BrinoLinException result, IAsyncCallContainer responseCall);
		private delegate void ExecutionGatewayDelegate(int requestId, ICallContainer callRuntimeInformation);
		#endregion

	}
}
