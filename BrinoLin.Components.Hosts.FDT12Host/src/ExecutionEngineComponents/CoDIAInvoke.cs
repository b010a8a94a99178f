/*
 * Implements ISynchronizeInvoke by routing delegates through the OutgoingCallsManager queue toward
 * the GUI thread. BeginInvoke wraps the delegate in a CallContainer, queues it with
 * ExecutionCallback as its callback, and asks the manager to run queued calls. Invoke on the GUI
 * thread runs the delegate directly. On any other thread it wraps the delegate in an
 * AsyncDelegateContainer, queues that container's Invoke through BeginInvoke, and blocks until the
 * container reports a result or an exception.
 */
using System;
using System.ComponentModel;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;

using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess;

namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents
{
	internal class CoDIAInvoke : MarshalByRefObject, ISynchronizeInvoke
	{
		/// <summary>
		/// The one queue every call from this object goes through.
		/// </summary>
		private readonly OutgoingCallsManager _ogcm;

		public CoDIAInvoke (OutgoingCallsManager ogcm)
		{
			_ogcm = ogcm;
		}

		/// <summary>
		/// Always reports GUIThread and Synchronous, so the manager never takes its asynchronous
		/// BeginInvoke branch for it and instead uses the independent or nested path.
		/// </summary>
		private class CallContainer : IAsyncCallContainer, ICallContainer
		{
			public readonly Delegate Method;
			private readonly object[] _parameters;

			public CallContainer (Delegate method, object[] parameters)
			{
				_parameters = parameters;
				this.Method = method;
			}

			public ThreadModes ThreadMode
			{
				get { return ThreadModes.GUIThread; }
			}

			public object[] AsyncCallParameter
			{
				get { return _parameters; }
			}

			/// <summary>
			/// Synchronous calls produce no response object, so any request for one fails.
			/// </summary>
			public IAsyncCallContainer CreateResponse (params object[] responseParameters)
			{
				throw new NotSupportedException (
					"Calls without nested handling are not asynchronous"
					+ " and therefore no response has to be created");
			}

			public object DefaultValue
			{
				get { return null; }
			}

			public NestedHandleObject NestedHandle
			{
				get { return null; }
				// Has no nested handle; the getter's null makes the manager skip the lookup of a
				// connected parked thread.
				set { throw new NotSupportedException ("Calls without nested handling have no nested handle"); }
			}

			public CallModes CallMode
			{
				get { return CallModes.Synchronous; }
			}

			public override string ToString ()
			{
				// Used where the manager puts the container into failure messages.
				return Method.Method.Name + " on " + Method.Target;
			}
		}

		#region ISynchronizeInvoke Members

		public IAsyncResult BeginInvoke (Delegate method, object[] args)
		{
			Log.Debug (this, "Enqueue call: " + method.Method.Name);
			_ogcm.Append (new OutgoingCall (ExecutionCallback, ThreadModes.GUIThread, 0, new CallContainer (method, args)));
			_ogcm.ExecuteOutgoingCalls ();
			// Has no IAsyncResult to return, which is why EndInvoke cannot be used with it.
			return null;
		}

		public object EndInvoke (IAsyncResult result)
		{
			throw new NotSupportedException ("EndInvoke is not supported");
		}

		public object Invoke (Delegate method, object[] args)
		{
			// On the GUI thread the method runs at once; any other thread queues it and waits until
			// it has run, then gets its result, or its exception wrapped as DynamicInvoke does.
			if (!InvokeRequired)
				return method.DynamicInvoke (args);

			AsyncDelegateContainer call = new AsyncDelegateContainer (method, args);
			// The real arguments already sit in the container, so the queued Action gets none.
			this.BeginInvoke (new Action (call.Invoke), new object[0]);
			// Waits without a timeout until the queued call has run.
			call.AsyncWaitHandle.WaitOne ();
			if (call.Exception != null)
				throw new System.Reflection.TargetInvocationException (call.Exception);
			return call.Result;
		}

		public bool InvokeRequired
		{
			get { return !PrireLin.Infrastructure.Threading.GuiThreadInformation.CurrentThreadIsGuiThread; }
		}

		private void ExecutionCallback (object callParameters)
		{
			// The manager hands the OutgoingCall itself to its callback, so the cast recovers the
			// queued entry.
			OutgoingCall call = callParameters as OutgoingCall;

			CallContainer callContainer = call.CallContainer as CallContainer;
			Log.Debug (this, "Execute call: " + callContainer.Method.Method.Name);
			// The return value is dropped here; Invoke gets its result through
			// AsyncDelegateContainer instead.
			callContainer.Method.DynamicInvoke (callContainer.AsyncCallParameter);
		}

		#endregion
	}
}
