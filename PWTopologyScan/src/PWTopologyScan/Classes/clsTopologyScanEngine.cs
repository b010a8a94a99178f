using System;
using System.Collections.Generic;
using PWBaseAddin.TopologyScan.Classes;
using PWTopologyScan.Classes.ViewModel;

namespace PWTopologyScan.Classes
{
	/// <summary>
	/// One scan run of the WPF scan view (verify network, live list): the scan engine scans the nodes the user
	/// selected in the given mode; when it has finished (or could not start) the callback gets the exception, if any.
	/// </summary>
	internal class clsTopologyScanEngine
	{
		private readonly clsVMTopologyScan m_VMTopologyScan;
		private readonly clsScanEngine m_ScanEngine;
		private readonly Action<object, Exception> m_ScanFinished;
		private readonly DelegateOnScanFinished m_OnScanFinished;

		public clsTopologyScanEngine(clsVMTopologyScan vmtopologyscan, clsScanEngine scanengine, List<clsVMNodeItem> nodelist, Action<object, Exception> scanfinished, enumScanMode scanmode)
		{
			m_VMTopologyScan = vmtopologyscan;
			m_ScanEngine = scanengine;
			m_ScanFinished = scanfinished;
			m_OnScanFinished = ScanEngine_OnScanFinished;

			var nodes = new List<clsTopologyNode>();
			foreach (clsVMNodeItem item in nodelist)
			{
				nodes.Add(item.TopologyNode);
			}
			m_ScanEngine.OnScanFinished += m_OnScanFinished;
			if (m_ScanEngine.StartScan(null, false, nodes, scanmode) <= 0)
			{
				m_ScanEngine.OnScanFinished -= m_OnScanFinished;
				m_ScanFinished(this, new InvalidOperationException("The scan could not be started."));
			}
		}

		public void StopScan()
		{
			m_ScanEngine.StopScan();
		}

		private void ScanEngine_OnScanFinished(object source)
		{
			m_ScanEngine.OnScanFinished -= m_OnScanFinished;
			var invoker = m_VMTopologyScan.Addin != null ? m_VMTopologyScan.Addin.UIKernel.GUIThreadInvoker : null;
			if (invoker != null && invoker.InvokeRequired)
			{
				invoker.BeginInvoke(m_ScanFinished, this, null);
			}
			else
			{
				m_ScanFinished(this, null);
			}
		}
	}
}
