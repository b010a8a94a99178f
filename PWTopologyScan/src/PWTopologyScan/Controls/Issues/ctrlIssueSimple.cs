using System;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWBaseAddin.TopologyScan.Interfaces;

namespace PWTopologyScan.Controls.Issues
{
	/// <summary>The node has no issue: its device and scan state.</summary>
	public class ctrlIssueNoIssue : ctrlIssueMessage
	{
		public ctrlIssueNoIssue(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, addin != null ? addin.GetString(enumLanguageId.NoIssue) : "", false)
		{
			if (issue.Node != null)
			{
				lblMessage.Text += Environment.NewLine + issue.Node.ScanState.ToString();
			}
		}
	}

	/// <summary>The node's DTM offers no scan.</summary>
	public class ctrlIssueScanNotSupported : ctrlIssueMessage
	{
		public ctrlIssueScanNotSupported(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, issue.Reason, true)
		{
		}
	}

	/// <summary>A message the frame showed for a device during the scan.</summary>
	public class ctrlIssueMessageBox : ctrlIssueMessage
	{
		public ctrlIssueMessageBox(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, issue.Reason, true)
		{
		}
	}

	/// <summary>The DTM of the node is to be configured (its reason tells what).</summary>
	public class ctrlIssueDTMConfiguration : ctrlIssueMessage
	{
		public ctrlIssueDTMConfiguration(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, issue.Reason, true)
		{
		}
	}

	/// <summary>The DTM's user interface is to be opened for the node (its reason tells why).</summary>
	public class ctrlIssueShowDTMUi : ctrlIssueMessage
	{
		public ctrlIssueShowDTMUi(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, issue.Reason, true)
		{
		}
	}

	/// <summary>The address of the node's device is to be set (its reason tells which); the scan view stays closable meanwhile.</summary>
	public class ctrlIssueSetAddress : ctrlIssueMessage
	{
		private readonly ctrlTopologyScan m_ScanView;

		public ctrlIssueSetAddress(ctrlTopologyScan scanview, clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, issue.Reason, true)
		{
			m_ScanView = scanview;
		}

		protected override void OnDone()
		{
			base.OnDone();
			m_ScanView.EnableCloseButtons(true);
		}
	}

	/// <summary>A scan runs: the node being scanned.</summary>
	public class ctrlIssueScanActive : ctrlIssueMessage
	{
		private readonly DelegateOnNodeAction m_OnScanNodeStart;

		public ctrlIssueScanActive(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, addin != null ? addin.GetString(enumLanguageId.ScanActive) : "", false)
		{
			m_OnScanNodeStart = ScanEngine_OnScanNodeStart;
		}

		protected override void OnSetScanEngine()
		{
			if (ScanEngine != null)
			{
				ScanEngine.OnScanNodeStart += m_OnScanNodeStart;
			}
		}

		public override void CloseIssue()
		{
			if (ScanEngine != null)
			{
				ScanEngine.OnScanNodeStart -= m_OnScanNodeStart;
			}
			base.CloseIssue();
		}

		private void ScanEngine_OnScanNodeStart(object source, clsTopologyNode node)
		{
			if (InvokeRequired)
			{
				BeginInvoke(m_OnScanNodeStart, source, node);
				return;
			}
			if (!IsDisposed && Addin != null)
			{
				lblMessage.Text = Addin.GetString(enumLanguageId.ScanActive) + Environment.NewLine + node.ExtendedDeviceName;
			}
		}
	}
}
