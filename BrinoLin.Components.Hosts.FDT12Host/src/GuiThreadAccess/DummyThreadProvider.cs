/*
 * Stands in for a GUI thread. ExecuteDirect runs a delegate on the caller's thread, BeginInvoke
 * queues it on the thread pool, and InvokeRequired always reports false. Synchronous Invoke and
 * EndInvoke are not supported.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess
{
	public class DummyThreadProvider : IOutgoingCallsThreadProvider, ISynchronizeInvoke
	{
		#region IOutgoingCallsThreadProvider Members

		public object ExecuteDirect(Delegate method, object[] args)
		{
			// DynamicInvoke wraps any exception thrown by the method in a
			// TargetInvocationException.
			return method.DynamicInvoke(args);
		}
		#endregion
		#region ISynchronizeInvoke Members

		public IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			AsyncDelegateContainer container = new AsyncDelegateContainer(method, args);
			System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadpoolInvoke), container);
			// The container serves as the IAsyncResult. Because EndInvoke throws, a caller cannot
			// collect the result through this interface.
			return container;
		}

		public object EndInvoke(IAsyncResult result)
		{
			throw new NotSupportedException();
		}

		public object Invoke(Delegate method, object[] args)
		{
			throw new NotSupportedException();
		}

		public bool InvokeRequired
		{
			get { return false; }
		}
		#endregion

		private void ThreadpoolInvoke(object arg)
		{
			// The pool only ever receives containers from BeginInvoke, so this cast does not yield
			// null.
			AsyncDelegateContainer container = arg as AsyncDelegateContainer;

			container.Invoke();
		}
	}
}
