/*
 * Derived views change the button text and override OnDone. The button click always runs OnDone
 * first and then IssueUIClosed, whatever the override does.
 */
using System;
using System.Windows.Forms;
using PWBaseAddin.TopologyScan.Classes.Issues;

namespace PWTopologyScan.Controls.Issues
{
	/// <summary>
	/// An issue view that shows the issue's reason (or a text of its own) with a Done button, which marks the
	/// issue done and closes the view. The simple issue views build on it.
	/// </summary>
	public class ctrlIssueMessage : ctrlIssueBase
	{
		protected Label lblMessage;
		protected Panel panelButtonsBottom;
		protected IxmeLix5.ButtonLibrary.CommandButton btDone;

		/// <summary>
		/// Does not call InitializeComponent, so lblMessage, panelButtonsBottom and btDone stay
		/// null with this constructor.
		/// </summary>
		protected ctrlIssueMessage()
		{
		}

		public ctrlIssueMessage(clsIssueBase issue, clsPWAddin addin, string message, bool showdone)
			: base(issue, addin)
		{
			InitializeComponent();
			lblMessage.Text = message;
			// With showdone false the whole bottom panel is hidden, so the view has no button.
			panelButtonsBottom.Visible = showdone;
		}

		protected virtual void OnDone()
		{
			Issue.State = enumIssueState.Done;
		}

		private void btDone_Click(object sender, EventArgs e)
		{
			OnDone();
			IssueUIClosed();
		}

		/// <summary>
		/// Setting the label's child index to 0 docks the Fill label last, so it fills the space
		/// above the bottom panel. UseMnemonic false shows an ampersand in a reason as typed.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.panelButtonsBottom = new Panel();
			this.btDone = new IxmeLix5.ButtonLibrary.CommandButton();
			this.panelButtonsBottom.SuspendLayout();
			this.SuspendLayout();
			this.lblMessage.Dock = DockStyle.Fill;
			this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Padding = new Padding(15, 15, 15, 0);
			this.lblMessage.Tag = "NOLANG";
			this.lblMessage.UseMnemonic = false;
			this.btDone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btDone.Location = new System.Drawing.Point(269, 6);
			this.btDone.Name = "btDone";
			this.btDone.Size = new System.Drawing.Size(73, 22);
			this.btDone.Text = "&Done";
			this.btDone.Click += new EventHandler(this.btDone_Click);
			this.panelButtonsBottom.Controls.Add(this.btDone);
			this.panelButtonsBottom.Dock = DockStyle.Bottom;
			this.panelButtonsBottom.Name = "panelButtonsBottom";
			this.panelButtonsBottom.Size = new System.Drawing.Size(345, 33);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.panelButtonsBottom);
			this.Controls.SetChildIndex(this.lblMessage, 0);
			this.panelButtonsBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
