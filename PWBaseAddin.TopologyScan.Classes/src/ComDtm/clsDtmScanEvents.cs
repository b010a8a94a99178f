using System.Collections.Generic;
using System.Threading;
using Jigfdt.Fdt100;

namespace PWBaseAddin.TopologyScan.ComDtm
{
	/// <summary>
	/// The FDT 1.2 scan events of a topology scan: a channel answers its ScanRequest through OnScanResponse
	/// (FDT 1.2.1 IDtmScanEvents); the scan waits for the answer of its invoke id.
	/// </summary>
	public class clsDtmScanEvents : IDtmScanEvents
	{
		private readonly object m_LockObject = new object();
		private readonly Dictionary<string, string> m_Responses = new Dictionary<string, string>();
		private readonly HashSet<string> m_Pending = new HashSet<string>();

		/// <summary>Marks an invoke id as waiting for its answer (before the request goes out).</summary>
		public void Register(string invokeid)
		{
			lock (m_LockObject)
			{
				m_Pending.Add(invokeid);
				m_Responses.Remove(invokeid);
			}
		}

		/// <summary>
		/// Waits for the answer of the invoke id; null when none came within the time or the wait was stopped.
		/// </summary>
		public string WaitForResponse(string invokeid, int timeoutms, WaitHandle stop)
		{
			lock (m_LockObject)
			{
				int waited = 0;
				while (!m_Responses.ContainsKey(invokeid))
				{
					if (waited >= timeoutms || (stop != null && stop.WaitOne(0)))
					{
						m_Pending.Remove(invokeid);
						return null;
					}
					Monitor.Wait(m_LockObject, 100);
					waited += 100;
				}
				string response = m_Responses[invokeid];
				m_Responses.Remove(invokeid);
				m_Pending.Remove(invokeid);
				return response;
			}
		}

		public void OnScanResponse(string invokeId, string response)
		{
			lock (m_LockObject)
			{
				// Answers nobody waits for are dropped.
				if (invokeId != null && m_Pending.Contains(invokeId))
				{
					m_Responses[invokeId] = response ?? "";
					Monitor.PulseAll(m_LockObject);
				}
			}
		}

		public void OnScanHardwareResponse(string invokeId, string response)
		{
			OnScanResponse(invokeId, response);
		}
	}
}
