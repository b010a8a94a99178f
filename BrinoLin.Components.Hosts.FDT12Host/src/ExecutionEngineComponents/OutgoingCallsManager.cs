using System;
using System.Collections;
using System.Threading;
using PrireLin.Infrastructure.Threading;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
	/// <summary>
	/// Verwaltet die nebenläufigen Aufrufe, welche nicht im GUI Thread ausgeführt werden dürfen.
	/// Sie unterstützt die Annidierung von Aufrufen, in dem für den Aufruf ein Thread vom .NET
	/// ThreadPool zugeordnert wird, welche für eine nachfolgende Ausführung geparkt wird.
	/// </summary>
	internal sealed class OutgoingCallsManager : IDisposable
	{
		private readonly ParkedThreadsManager						_parkedThreadsManager;
		private readonly IOutgoingCallsThreadProvider	_guiThreadExecution;

		// flag for running asynchronous notifications
		private bool	_asyncNotificationRunning;
		private readonly object _asyncNotificationLock = new object ();

		/// <summary>
		/// These pool queues and semaphores are static, so every manager instance in the AppDomain
		/// feeds the same worker threads.
		/// </summary>
		private static readonly DoEventsSafeMutex	_outgoingThreadpoolCallsQueueMutex = new DoEventsSafeMutex();
		private static readonly Queue	_outgoingThreadpoolCalls = new Queue();
		private static readonly DoEventsSafeSemaphore _outgoingThreadpoolCallsSemaphore = new DoEventsSafeSemaphore();

		private static readonly DoEventsSafeMutex	_outgoingInternalThreadpoolCallsQueueMutex = new DoEventsSafeMutex();
		private static readonly Queue												_outgoingInternalThreadpoolCalls = new Queue();
		private static readonly DoEventsSafeSemaphore			  _outgoingInternalThreadpoolCallsSemaphore = new DoEventsSafeSemaphore();

		private bool				_running = true;

		private readonly Queue _outgoingCalls = new Queue();
		private readonly DoEventsSafeMutex	_outgoingCallsQueueMutex = new DoEventsSafeMutex();

		/// <summary>
		/// Created once by the first constructed manager and never recreated; later instances reuse
		/// them.
		/// </summary>
		private static Thread[]		_threadPool;
		private static Thread[]		_internalThreadPool;

		public OutgoingCallsManager (ParkedThreadsManager parkedThreadsManager, IOutgoingCallsThreadProvider guiThreadAccess)
		{
			DbC.RequireParameterNotNull (this, parkedThreadsManager, guiThreadAccess);
			_parkedThreadsManager = parkedThreadsManager;
			this._guiThreadExecution = guiThreadAccess;

			// Create thread pool
			if (_threadPool == null)
			{
				// Five background threads serve external thread-pool calls; they end only with the
				// process.
				_threadPool = new Thread[5];
				for (int i = 0; i < _threadPool.Length; i++)
				{
					_threadPool[i] = new Thread (new ParameterizedThreadStart (ThreadPoolFunc));
					_threadPool[i].Name = "OutgoingCalls-" + i + " of " + typeof (OutgoingCallsManager).Assembly.GetName ().Name
																				+ typeof (OutgoingCallsManager).Assembly.GetName ().Version;
					_threadPool[i].IsBackground = true;
					// false selects the external queue in ThreadPoolFunc.
					_threadPool[i].Start (false);
				}
			}

			// Create thread pool for internal threads
			if (_internalThreadPool == null)
			{
				_internalThreadPool = new Thread[5];
				for (int i = 0; i < _internalThreadPool.Length; i++)
				{
					_internalThreadPool[i] = new Thread (new ParameterizedThreadStart (ThreadPoolFunc));
					_internalThreadPool[i].Name = "OutgoingInternalCalls-" + i + " of " + typeof (OutgoingCallsManager).Assembly.GetName ().Name
																 + typeof (OutgoingCallsManager).Assembly.GetName ().Version;
					_internalThreadPool[i].IsBackground = true;
					// true selects the internal queue, so internal calls never wait behind
					// external ones.
					_internalThreadPool[i].Start (true);
				}
			}
		}

		/// <summary>
		/// Only stops further dequeueing and GUI callbacks; calls already handed to pool threads
		/// still run.
		/// </summary>
		public void Stop ()
		{
			_running = false;
		}

		/// <summary>
		/// Fügt einen ausgehenden Aufruf an die Warteschlange an.
		/// </summary>
		/// <param name="outgoingCall"></param>
		public void Append (OutgoingCall outgoingCall)
		{
			_outgoingCallsQueueMutex.WaitOne ();
			_outgoingCalls.Enqueue (outgoingCall);
			_outgoingCallsQueueMutex.ReleaseMutex ();
		}

		public void ExecuteOutgoingCalls ()
		{
			ExecuteOutgoingCalls (false);
		}

		/// <summary>
		/// Drains the queue head-first while calls can be started; a call that cannot start stays
		/// at the head and blocks the ones behind it, keeping order.
		/// </summary>
		private void ExecuteOutgoingCalls (bool calledViaGuiThreadTrigger)
		{
			bool executed;
			do
			{
				OutgoingCall guiThreadCall = null;
				if (!_running)
					return;

				_outgoingCallsQueueMutex.WaitOne ();
				try
				{
					executed = false;
					if (_outgoingCalls.Count > 0)	// queue not empty
					{
						OutgoingCall nextCall = (OutgoingCall) _outgoingCalls.Peek ();
						// The call is only peeked; it is dequeued only once it has actually been
						// started, so a failed start is retried on the next trigger.
						executed = ExecuteOutgoingCall (nextCall, calledViaGuiThreadTrigger, out guiThreadCall);
						if (executed)
							_outgoingCalls.Dequeue ();
					}
				}
				finally
				{
					_outgoingCallsQueueMutex.ReleaseMutex ();
				}

				// GUI-thread calls are run after the queue mutex is released, so the callback may
				// append new calls without blocking on the mutex.
				if (guiThreadCall != null)
					_guiThreadExecution.ExecuteDirect (new ExecuteGuiThreadCallDelegate (ExecuteGuiThreadCall), guiThreadCall);
			} while (executed);
		}

		/// <summary>
		/// Each worker blocks on its semaphore, so one semaphore count corresponds to exactly one
		/// queued call.
		/// </summary>
		private static void ThreadPoolFunc (object threadParamHandleInternalCalls)
		{
			bool handleInternalCalls = (bool) threadParamHandleInternalCalls;
			while (true)
			{
				OutgoingCall call;
				if (handleInternalCalls)
				{
					// waitfor requested threadpool call
					_outgoingInternalThreadpoolCallsSemaphore.WaitConsumeOne ();

					// get call
					_outgoingInternalThreadpoolCallsQueueMutex.WaitOne ();
					call = _outgoingInternalThreadpoolCalls.Dequeue () as OutgoingCall;
					_outgoingInternalThreadpoolCallsQueueMutex.ReleaseMutex ();
				}
				else
				{
					// waitfor requested threadpool call
					_outgoingThreadpoolCallsSemaphore.WaitConsumeOne ();

					// get call
					_outgoingThreadpoolCallsQueueMutex.WaitOne ();
					call = _outgoingThreadpoolCalls.Dequeue () as OutgoingCall;
					_outgoingThreadpoolCallsQueueMutex.ReleaseMutex ();
				}

				try
				{
					// Exceptions are logged and swallowed so a failing callback does not end the
					// worker thread.
					call.AsynchronousCallback.Invoke (call);
				}
				catch (Exception e)
				{
					Log.Error (typeof (OutgoingCallsManager), "Exception during threadpool call", e);
				}
			}
		}

		private bool ExecuteOutgoingCall (OutgoingCall call, bool calledViaGuiThreadTrigger, out OutgoingCall guiThreadCall)
		{
			// Asynchronous GUI calls are always posted and count as started, regardless of parked
			// threads.
			if (call.ThreadMode == ThreadModes.GUIThread && call.CallContainer.CallMode == CallModes.Asynchronous)
			{
				_guiThreadExecution.BeginInvoke (new ExecuteGuiThreadCallDelegate (ExecuteGuiThreadCall), call);
				guiThreadCall = null;
				return true;
			}
			else if (_parkedThreadsManager.IsEmpty () || call.CallContainer.ThreadMode == ThreadModes.ThreadPool)
				return ExecuteIndependentCall (call, calledViaGuiThreadTrigger, out guiThreadCall);
			else
				return ExecuteNestedCall (call, calledViaGuiThreadTrigger, out guiThreadCall);
		}

		private bool ExecuteIndependentCall (OutgoingCall call, bool calledViaGuiThreadTrigger, out OutgoingCall guiThreadCall)
		{
			DbC.Require (this, call.ThreadMode != ThreadModes.Default, "Undefined execution mode found");
			guiThreadCall = null;

			if (call.ThreadMode == ThreadModes.GUIThread)
			{
				if (!_guiThreadExecution.InvokeRequired)
				{
					// Runs directly only when the GUI thread is not itself parked in an incoming
					// call; otherwise it must wait for a later trigger.
					if (_parkedThreadsManager.GetParkedThreads (Thread.CurrentThread.ManagedThreadId).Length == 0)
					{
						guiThreadCall = call;
						return true;
					}
					else if (!calledViaGuiThreadTrigger)
						TriggerGuiThread ();
				}
				else
					TriggerGuiThread ();
			}
			else if (call.ThreadMode == ThreadModes.ThreadPool)
			{
				CallRuntimeInformation callRuntimeInformaton = call.CallContainer as CallRuntimeInformation;
				if (callRuntimeInformaton != null && callRuntimeInformaton.IsInternalOutgoing ())
				{
					// enqueue call in threadpool call queue
					_outgoingInternalThreadpoolCallsQueueMutex.WaitOne ();
					_outgoingInternalThreadpoolCalls.Enqueue (call);
					_outgoingInternalThreadpoolCallsQueueMutex.ReleaseMutex ();

					// notify random thread
					_outgoingInternalThreadpoolCallsSemaphore.ProduceOne ();
				}
				else
				{
					// enqueue call in threadpool call queue
					_outgoingThreadpoolCallsQueueMutex.WaitOne ();
					_outgoingThreadpoolCalls.Enqueue (call);
					_outgoingThreadpoolCallsQueueMutex.ReleaseMutex ();

					// notify random thread
					_outgoingThreadpoolCallsSemaphore.ProduceOne ();
				}
				return true;
			}

			// false leaves the call at the head of the queue for a later trigger.
			return false;
		}

		private void ExecuteGuiThreadCall (OutgoingCall call)
		{
			if (_running)	// skip invocation if we are not running anymore
			{
				// Only one asynchronous GUI notification runs at a time; a second is re-queued and
				// picked up by the trigger after the first ends. The check with its re-queue and the
				// end of the running notification are one step each (a provider without GUI thread
				// runs these calls on pool threads side by side): a call re-queued just after the
				// trigger had emptied the queue would wait for good.
				lock (_asyncNotificationLock)
				{
					if (_asyncNotificationRunning && call.CallContainer.CallMode == CallModes.Asynchronous)
					{
						this.Append (call);
						return;
					}
					else if (call.CallContainer.CallMode == CallModes.Asynchronous)
						_asyncNotificationRunning = true;
				}

				try
				{
					call.AsynchronousCallback (call);
				}
				finally
				{
					// Also after a callback that throws, or later notifications would be re-queued
					// for good.
					if (call.CallContainer.CallMode == CallModes.Asynchronous)
					{
						lock (_asyncNotificationLock)
						{
							_asyncNotificationRunning = false;
						}
						// Re-triggers so calls re-queued while the notification ran get executed.
						this.TriggerGuiThread ();
					}
				}
			}
		}

		public void TriggerGuiThread ()
		{
			_guiThreadExecution.BeginInvoke (new GuiThreadCallbackDelegate (this.ExecuteOutgoingCalls), true);
		}

		private bool ExecuteNestedCall (OutgoingCall call, bool calledViaGuiThreadTrigger, out OutgoingCall guiThreadCall)
		{
			ParkedThread connectedParkedThread = null;
			guiThreadCall = null;

			// A nested handle ties the call to the parked thread of its incoming call;
			// GetParkedThread fails the contract if that thread is gone.
			if (call.CallContainer.NestedHandle != null)
				connectedParkedThread = _parkedThreadsManager.GetParkedThread (call.CallContainer.NestedHandle.IncomingCallIdentifier);

			if (connectedParkedThread != null)
				return this.ExecuteSynchronousNestedCall (connectedParkedThread, call);
			else
				return this.ExecuteIndependentCallOnParkedThreads (call, calledViaGuiThreadTrigger, out guiThreadCall);
		}

		/// <summary>
		/// Führt den Outgoing-Call in dem Parkdthread aus, der für einen Incoming Call angehalten wurde.
		/// </summary>
		private bool ExecuteSynchronousNestedCall (ParkedThread connectedParkedThread, OutgoingCall call)
		{
			bool executionStarted = false;

			// DbC.Fail reports the violation; the code below still tries to start the call.
			if (!connectedParkedThread.CallRuntimeInformation.IsNestedExecutionAllowed (call.CallContainer))	// undozable operation interrupted
			{
				DbC.Fail (
					this,
					"Execution of nested outgoing call \"" + call.CallContainer + "\" "
					+ "is not possible because is not allowed for this incoming call: " + connectedParkedThread.CallRuntimeInformation);
			}

			// A finished parked thread cannot take the call, so false leaves it queued.
			if (!connectedParkedThread.IsExecutionFinished ())
			{
				if (!connectedParkedThread.IsOutgoingCallActive ())
				{
					executionStarted = connectedParkedThread.BeginOutgoingCall (call);
				}
				else
				{
					// Find last parked thread (with highest id) with same appdomain, process and thread
					// e.g. transitive outgoing calls (DTM1 <-> DTM2 <-> DTM1) are executed on same thread
					ParkedThread[] parkedThreadsForThread = _parkedThreadsManager.GetParkedThreads (connectedParkedThread.ThreadIdentifier);
					// The list always contains connectedParkedThread itself, so it is never empty
					// here.
					ParkedThread nestedParkedThread = parkedThreadsForThread[parkedThreadsForThread.Length - 1];
					if (!nestedParkedThread.IsOutgoingCallActive ())
						executionStarted = nestedParkedThread.BeginOutgoingCall (call);
				}
			}

			return executionStarted;
		}

		/// <summary>
		/// Prüft, ob der geparkte Thread des eingehenden Aufrufs es für den eingegangenen Aufruft erlaubt,
		/// annidierte ausgehende Aufrufe abzusetzen.
		/// </summary>
		internal bool CanPerformNestedCall (ICallContainer call)
		{
			bool canPerformNestedCall = false;

			ParkedThread connectedParkedThread = null;
			if (call.NestedHandle != null)
				connectedParkedThread = _parkedThreadsManager.GetParkedThread (call.NestedHandle.IncomingCallIdentifier);

			if (connectedParkedThread != null)
				canPerformNestedCall = connectedParkedThread.CallRuntimeInformation.IsNestedExecutionAllowed (call);

			return canPerformNestedCall;
		}

		private bool ExecuteIndependentCallOnParkedThreads (OutgoingCall call, bool calledViaGuiThreadTrigger, out OutgoingCall guiThreadCall)
		{
			bool executionStarted = false;
			guiThreadCall = null;

			// Collect all undozable operations interrupted on parked threads
			ParkedThread guuiThreadParkedThread = null;
			ArrayList collectedParkedThreads = new ArrayList ();

			// Dispatch by source call type is not possible because the source can be a incoming call used by
			// a former signal trigger which is currently not any longer parked. This can be the case if the
			// corresponding signal trigger had an incoming call as parameter value. In this case this incoming:
			// - was parked as undozable operation and the connected signal trigger is currently active
			// - is not parked at all if the connected signal trigger has already been finished
			ParkedThread[] parkedThreads = _parkedThreadsManager.GetParkedThreads ();
			foreach (ParkedThread parkedThread in parkedThreads)
			{
				bool executionFinished = parkedThread.IsExecutionFinished ();
				// The last unfinished GUI parked thread in sorted order is kept as a fallback
				// target.
				if (parkedThread.IsGUIThread () && !executionFinished)
					guuiThreadParkedThread = parkedThread;

				if (!executionFinished && parkedThread.CallRuntimeInformation.IsNestedExecutionAllowed (call.CallContainer))
					collectedParkedThreads.Add (parkedThread);
			}

			// With no thread allowing nesting, the GUI parked thread takes the call anyway.
			if (collectedParkedThreads.Count == 0 && guuiThreadParkedThread != null)
				collectedParkedThreads.Add (guuiThreadParkedThread);

			if (collectedParkedThreads.Count > 0)
			{
				// Use parked thread with highest id, because it is the last created
				ParkedThread thread = collectedParkedThreads[collectedParkedThreads.Count - 1] as ParkedThread;
				DbC.Assert (
					this,
					thread != null,
					"Parked thread object cannot be null");
				// A thread that already has a response value is about to return, so it no longer
				// accepts calls.
				if (!thread.IsOutgoingCallActive () && thread.ExecutionResult.ResponseValue == null)
					executionStarted = thread.BeginOutgoingCall (call);
			}
			else
				executionStarted = this.ExecuteIndependentCall (call, calledViaGuiThreadTrigger, out guiThreadCall);

			return executionStarted;
		}

		/// <summary>
		/// Only the instance mutex is disposed; the static pool objects live on for other
		/// instances.
		/// </summary>
		public void Dispose ()
		{
			_outgoingCallsQueueMutex.Dispose ();
		}

		private delegate void GuiThreadCallbackDelegate (bool calledViaGuiThreadTrigger);
		private delegate void ExecuteGuiThreadCallDelegate (OutgoingCall asyncCallback);
	}
}
