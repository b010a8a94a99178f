using System;
using System.Threading;

namespace BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess
{
	/// <summary>
	/// A delegate with its arguments, queued to run later on another thread. It is also the
	/// IAsyncResult handed back to the caller: its wait handle is signalled once the delegate has
	/// run, and it holds the delegate's result or the exception it threw.
	/// </summary>
	public sealed class AsyncDelegateContainer : IAsyncResult
	{
		private readonly Delegate _method;
		private readonly object[] _args;
		private readonly ManualResetEvent _waitHandle = new ManualResetEvent(false);
		private volatile bool _isCompleted;
		private object _result;
		private Exception _exception;

		public AsyncDelegateContainer(Delegate method, object[] args)
		{
			_method = method;
			_args = args;
		}

		/// <summary>
		/// Runs the delegate on the calling thread and signals the wait handle, also when the
		/// delegate throws; the exception is kept, not passed on.
		/// </summary>
		public void Invoke()
		{
			try
			{
				_result = _method.DynamicInvoke(_args);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				_exception = e.InnerException ?? e;
			}
			catch (Exception e)
			{
				_exception = e;
			}
			finally
			{
				_isCompleted = true;
				_waitHandle.Set();
			}
		}

		public object Result
		{
			get { return _result; }
		}

		public Exception Exception
		{
			get { return _exception; }
		}

		public bool IsCompleted
		{
			get { return _isCompleted; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get { return _waitHandle; }
		}

		public object AsyncState
		{
			get { return null; }
		}

		public bool CompletedSynchronously
		{
			get { return false; }
		}
	}
}
