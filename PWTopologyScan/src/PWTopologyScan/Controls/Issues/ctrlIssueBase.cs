using System.Windows.Forms;
using IxmeLix5;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWID.Interfaces;

namespace PWTopologyScan.Controls.Issues
{
	/// <summary>
	/// Base of the issue views in the scan's action area: a title bar (the issue's title and node) above the
	/// view of the issue. A view ends itself with IssueUIClosed; it can show another issue through OnShowIssue.
	/// </summary>
	public class ctrlIssueBase : UserControl
	{
		private clsIssueBase m_Issue;
		private clsPWAddin m_Addin;
		private clsScanEngine m_ScanEngine;
		private IQuaneVelSystemInformation m_QuaneVel;
		private clsControlLanguageHelper m_Language;
		private bool m_Closed;
		protected Panel panelTitle;
		protected Label lblTitle;

		public event DelegateOnIssueUIClosed OnIssueUIClosed;
		public event DelegateOnDoIssue OnShowIssue;

		protected ctrlIssueBase()
		{
			InitializeComponent();
		}

		public ctrlIssueBase(clsIssueBase issue, clsPWAddin addin)
			: this()
		{
			m_Issue = issue;
			m_Addin = addin;
			string title = issue.Title;
			if (issue.Node != null && title != issue.Node.ExtendedDeviceName)
			{
				title = issue.Node.ExtendedDeviceName + (title != "" ? ": " + title : "");
			}
			lblTitle.Text = title;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_Language != null)
			{
				m_Language.Dispose();
			}
			m_Language = null;
			m_ScanEngine = null;
			base.Dispose(disposing);
		}

		public clsIssueBase Issue => m_Issue;

		protected clsPWAddin Addin => m_Addin;

		protected clsScanEngine ScanEngine => m_ScanEngine;

		protected IQuaneVelSystemInformation QuaneVel => m_QuaneVel;

		protected clsControlLanguageHelper Language => m_Language;

		public void SetScanEngine(clsScanEngine scanengine, IQuaneVelSystemInformation quanevel, clsLanguage language)
		{
			m_ScanEngine = scanengine;
			m_QuaneVel = quanevel;
			if (language != null)
			{
				m_Language = new clsControlLanguageHelper(language, this);
			}
			OnSetScanEngine();
		}

		public void UpdateLanguage()
		{
			if (m_Language != null)
			{
				m_Language.Update();
			}
			OnUpdateLanguage();
		}

		/// <summary>Shows the issue; false when there is nothing to show (the view is then dropped).</summary>
		public virtual bool ShowIssue()
		{
			return m_Issue != null;
		}

		/// <summary>The view is taken away (another issue is shown or the scan view closes).</summary>
		public virtual void CloseIssue()
		{
			m_Closed = true;
		}

		protected virtual void OnSetScanEngine()
		{
		}

		protected virtual void OnUpdateLanguage()
		{
		}

		/// <summary>The user finished with the issue: the scan view takes this view away.</summary>
		protected void IssueUIClosed()
		{
			if (!m_Closed)
			{
				m_Closed = true;
				OnIssueUIClosed?.Invoke(this);
			}
		}

		protected void ShowOtherIssue(clsIssueBase issue)
		{
			OnShowIssue?.Invoke(this, issue);
		}

		private void InitializeComponent()
		{
			this.panelTitle = new Panel();
			this.lblTitle = new Label();
			this.panelTitle.SuspendLayout();
			this.SuspendLayout();
			this.lblTitle.Dock = DockStyle.Fill;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new Padding(10, 0, 0, 0);
			this.lblTitle.Tag = "NOLANG";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTitle.UseMnemonic = false;
			this.panelTitle.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panelTitle.Controls.Add(this.lblTitle);
			this.panelTitle.Dock = DockStyle.Top;
			this.panelTitle.Name = "panelTitle";
			this.panelTitle.Size = new System.Drawing.Size(345, 36);
			this.Controls.Add(this.panelTitle);
			this.Name = "ctrlIssueBase";
			this.Size = new System.Drawing.Size(345, 276);
			this.panelTitle.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
