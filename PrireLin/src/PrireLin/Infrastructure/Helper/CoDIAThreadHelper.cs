/*
 * Checks whether the current thread counts as a CoDIA thread. That is any thread carrying data in
 * the named slot ThreadMarkerName, or any thread-pool thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Infrastructure.Helper
{
	public class CoDIAThreadHelper
	{
		public const string ThreadMarkerName = "PrireLin.PrireLinThreadMarker";
		/// <summary>
		/// Private constructor; only the static members are used.
		/// </summary>
		private CoDIAThreadHelper()
		{ }
		public static void AssertInCoDIAThread()
		{
			// Fails a DbC assertion when called from any other thread.
			DbC.Assert(typeof(CoDIAThreadHelper), IsCoDIAThread(), "ContributeResponse called from non-CoDIA thread - did you understand the CoDIA threading concept my dear?");
		}

		public static bool IsCoDIAThread()
		{
			LocalDataStoreSlot lds = Thread.GetNamedDataSlot(ThreadMarkerName);
			object data = Thread.GetData(lds);
			return data != null || Thread.CurrentThread.IsThreadPoolThread;
		}

		[Conditional("DEBUG")]
		public static void AssertSynchronizationRequired(int requestId)
		{
			IsCoDIAThread();
		}
	}
}
