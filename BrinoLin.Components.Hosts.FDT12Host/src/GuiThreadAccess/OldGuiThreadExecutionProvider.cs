#region Using Directives

using System;
using System.Threading;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Infrastructure.Win32;

#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess
{
	/// <summary>
	/// The OldGuiThreadExecutionProvider is used to execute incoming call in the GUI thread
	/// </summary>
	internal sealed class OldGuiThreadExecutionProvider : IOutgoingCallsThreadProvider, ISynchronizeInvoke, IDisposable
	{
		#region Fields (3) 

		private readonly HiddenDispatherWindow _hiddenDispatherWindow;
		private readonly int _guiThreadId;
		private bool _disposed;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Creates a new GuiThreadAccess object
		/// </summary>
		/// <param name="guiThreadId">the thread identifier of the GUI thread</param>
		internal OldGuiThreadExecutionProvider(int guiThreadId)
		{
			DbC.Require(this, guiThreadId > 0, "Invalid GUI thread identifier.");

			_guiThreadId = guiThreadId;

			_hiddenDispatherWindow = new HiddenDispatherWindow();
			// The hidden window's handle is created here, on the constructing thread, so calls
			// posted through it later are processed by that thread's message loop.
			_hiddenDispatherWindow.CreateHandle();
		}

		#endregion Constructors 

		#region Methods (6) 

		/// <summary>
		/// Disposes the component
		/// </summary>
		public void Dispose()
		{
			// The hidden window can only be destroyed from the thread that owns it, so disposing
			// from any other thread fails this contract check.
			DbC.Require(this, !InvokeRequired, "Please start Close call from GUI thread because the internal hidden window can be closed only from GUI thread.");

			lock (this)
			{
				// Repeated calls are tolerated: the window is disposed once, and later calls only
				// set the flag again.
				if (!_disposed)
					_hiddenDispatherWindow.Dispose();

				_disposed = true;
			}
		}

		/// <summary>
		/// Executes a call depending on the call thread
		/// </summary>
		/// <param name="method">the delegate instance</param>
		/// <param name="args">the delegate arguments</param>
		/// <returns>an asynchronous delegate result object</returns>
		public IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			DbC.RequireParameterNotNull(this, method);
			DbC.RequireParameterNotNull(this, args);

			AsyncDelegateContainer asyncContainer = new AsyncDelegateContainer(method, args);

			// The call is queued to the hidden window and runs later on its thread; the container
			// is both the work item and the IAsyncResult handed back to the caller.
			_hiddenDispatherWindow.BeginInvoke(asyncContainer);

			return asyncContainer;
		}

		/// <summary>
		/// Ends an asynchronous delegate call
		/// </summary>
		/// <param name="result">the call result object get created by the 'BeginInvoke' method</param>
		/// <returns>the call result</returns>
		public object EndInvoke(IAsyncResult result)
		{
			DbC.Require(this, result is AsyncDelegateContainer, "Wrong parameter type.");

			AsyncDelegateContainer asyncContiner = result as AsyncDelegateContainer;

			// This blocks with an infinite timeout until the queued call has signalled its wait
			// handle. If it is called on the GUI thread for a call that has not run yet, it can
			// wait forever.
			Win32Api.WaitForSingleObject(asyncContiner.AsyncWaitHandle.SafeWaitHandle.DangerousGetHandle(), -1);

			// The delegate's return value is passed back; an exception it threw is thrown here,
			// wrapped as DynamicInvoke does on the GUI thread.
			if (asyncContiner.Exception != null)
				throw new System.Reflection.TargetInvocationException(asyncContiner.Exception);
			return asyncContiner.Result;
		}

		/// <summary>
		/// Executes a call depending on the call thread
		/// </summary>
		/// <param name="method">the delegate instance</param>
		/// <param name="args">the delegate arguments</param>
		/// <returns>an asynchronous delegate result object</returns>
		public object Invoke(Delegate method, object[] args)
		{
			// On the GUI thread the delegate runs at once; any other thread blocks until the GUI thread has executed it.
			if (!InvokeRequired)
				return method.DynamicInvoke(args);

			return EndInvoke(BeginInvoke(method, args));
		}

		/// <summary>
		/// Indicates if the calling thread differs from the execution thread
		/// </summary>
		/// <value>true, if the calling thread differs from the execution thread, false if not</value>
		public bool InvokeRequired
		{
			get
			{
				// This compares managed thread ids, so the constructor's guiThreadId must be the
				// managed id of the GUI thread.
				return !(_guiThreadId == Thread.CurrentThread.ManagedThreadId);
			}
		}

		/// <summary>
		/// Executes a delegate method directly
		/// </summary>
		/// <param name="method">delegate method</param>
		/// <param name="args">method arguments</param>
		/// <returns>the result of the delegate method call</returns>
		public object ExecuteDirect(Delegate method, object[] args)
		{
			// The delegate is handed straight to the hidden window without going through the
			// queue.
			return _hiddenDispatherWindow.ExecuteDirect(method, args);
		}

		#endregion Methods 
	}
}
