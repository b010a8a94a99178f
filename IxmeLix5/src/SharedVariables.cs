/*
 * Keeps the kernel's GUI thread invoker and the GUI thread's managed id, and starts and stops
 * PWDebug along with itself. Initialize runs once; GUIThreadId stays 0 until the invoker runs
 * SetGuiThreadId on the GUI thread.
 */
using PWID.Interfaces;

namespace IxmeLix5
{
	public static class SharedVariables
	{
		private static bool m_Initialized = false;
		private static int m_GUIThreadId = 0;
		private static IQuaneVelGUIThreadInvoker m_PWGuiThreadInvoker = null;

		public static int GUIThreadId
		{
			get
			{
				return m_GUIThreadId;
			}
		}

		public static IQuaneVelGUIThreadInvoker PWGuiThreadInvoker
		{
			get
			{
				return m_PWGuiThreadInvoker;
			}
		}

		/// <summary>
		/// Initialize Module
		/// </summary>
		/// <param name="kernel">Kernel</param>
		public static void Initialize(IQuaneVelKernel kernel)
		{
			if (!m_Initialized)
			{
				m_Initialized = true;
				m_PWGuiThreadInvoker = kernel.UserInterface.GUIThreadInvoker;
				PWDebug.Initialize(kernel);
				m_PWGuiThreadInvoker.BeginInvoke(new System.Action(SetGuiThreadId));
			}
		}

		public static void Terminate()
		{
			m_PWGuiThreadInvoker = null;
			PWDebug.Terminate();
		}

		private static void SetGuiThreadId()
		{
			m_GUIThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}


	}
}
