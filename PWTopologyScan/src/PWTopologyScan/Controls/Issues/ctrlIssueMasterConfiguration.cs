/*
 * Presents a scan issue about devices that are configured but not plugged, or plugged but not
 * configured, and records the user's choice on a clsIssueMasterConfiguration. The constructor
 * checks the radio button that matches the issue's current value. Each button's CheckedChanged
 * handler writes its value back and sets the issue's State to Done. The Done button sets State to
 * Done and calls IssueUIClosed. With an issue of another type, no button starts checked and the
 * radio buttons change nothing.
 */
using PWBaseAddin;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWBaseAddin.TopologyScan.Interfaces;
using System;




namespace PWTopologyScan.Controls.Issues
{
	public class ctrlIssueMasterConfiguration : ctrlIssueBase
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelUI;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.RadioButton rdConfigured;
		private System.Windows.Forms.RadioButton rdPlugged;
		private System.Windows.Forms.Panel panelButtonsBottom;
		private IxmeLix5.ButtonLibrary.CommandButton btApply;




		private ctrlIssueMasterConfiguration()
		{
		}




		public ctrlIssueMasterConfiguration(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin)
		{
			clsIssueMasterConfiguration issue2;


			InitializeComponent();

			// InitializeComponent has already wired the handlers, so checking a button here raises
			// CheckedChanged, which writes the same value back and sets State to Done. A value
			// matching neither case leaves both buttons unchecked.
			issue2 = issue as clsIssueMasterConfiguration;
			if (issue2 != null)
			{
				switch (issue2.MasterConfiguration)
				{
					case enumMasterConfiguration.Plugged: rdPlugged.Checked = true; break;
					case enumMasterConfiguration.Configured: rdConfigured.Checked = true; break;
				}
			}
		}




		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}




		private void rdPlugged_CheckedChanged(object sender, EventArgs e)
		{
			clsIssueMasterConfiguration issue;


			issue = this.Issue as clsIssueMasterConfiguration;
			if (issue != null)
			{
				issue.MasterConfiguration = enumMasterConfiguration.Plugged;
				this.Issue.State = enumIssueState.Done;
			}
		}




		private void rdConfigured_CheckedChanged(object sender, EventArgs e)
		{
			clsIssueMasterConfiguration issue;


			issue = this.Issue as clsIssueMasterConfiguration;
			if (issue != null)
			{
				issue.MasterConfiguration = enumMasterConfiguration.Configured;
				this.Issue.State = enumIssueState.Done;
			}
		}




		private void btApply_Click(object sender, EventArgs e)
		{
			this.Issue.State = enumIssueState.Done;
			IssueUIClosed();
		}




		private void InitializeComponent()
		{
			this.panelUI = new System.Windows.Forms.Panel();
			this.rdConfigured = new System.Windows.Forms.RadioButton();
			this.rdPlugged = new System.Windows.Forms.RadioButton();
			this.lblMessage = new System.Windows.Forms.Label();
			this.panelButtonsBottom = new System.Windows.Forms.Panel();
			this.btApply = new IxmeLix5.ButtonLibrary.CommandButton();
			this.panelUI.SuspendLayout();
			this.panelButtonsBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelUI
			// 
			this.panelUI.Controls.Add(this.panelButtonsBottom);
			this.panelUI.Controls.Add(this.rdConfigured);
			this.panelUI.Controls.Add(this.rdPlugged);
			this.panelUI.Controls.Add(this.lblMessage);
			this.panelUI.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelUI.Location = new System.Drawing.Point(0, 36);
			this.panelUI.Name = "panelUI";
			this.panelUI.Size = new System.Drawing.Size(345, 240);
			this.panelUI.TabIndex = 1;
			// 
			// rdConfigured
			// 
			this.rdConfigured.AutoSize = true;
			this.rdConfigured.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdConfigured.Location = new System.Drawing.Point(54, 116);
			this.rdConfigured.Name = "rdConfigured";
			this.rdConfigured.Size = new System.Drawing.Size(86, 17);
			this.rdConfigured.TabIndex = 2;
			this.rdConfigured.TabStop = true;
			this.rdConfigured.Text = "Configured";
			this.rdConfigured.UseVisualStyleBackColor = true;
			this.rdConfigured.CheckedChanged += new System.EventHandler(this.rdConfigured_CheckedChanged);
			// 
			// rdPlugged
			// 
			this.rdPlugged.AutoSize = true;
			this.rdPlugged.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdPlugged.Location = new System.Drawing.Point(54, 93);
			this.rdPlugged.Name = "rdPlugged";
			this.rdPlugged.Size = new System.Drawing.Size(71, 17);
			this.rdPlugged.TabIndex = 1;
			this.rdPlugged.TabStop = true;
			this.rdPlugged.Text = "Plugged";
			this.rdPlugged.UseVisualStyleBackColor = true;
			this.rdPlugged.CheckedChanged += new System.EventHandler(this.rdPlugged_CheckedChanged);
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMessage.Location = new System.Drawing.Point(15, 31);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(315, 59);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Tag = "";
			this.lblMessage.Text = "Some devices found by scan are configured but not plugged and some are pluged but not configured. For which devices do you prefer to create DTMs?";
			// 
			// panelButtonsBottom
			// 
			this.panelButtonsBottom.Controls.Add(this.btApply);
			this.panelButtonsBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtonsBottom.Location = new System.Drawing.Point(0, 207);
			this.panelButtonsBottom.Name = "panelButtonsBottom";
			this.panelButtonsBottom.Size = new System.Drawing.Size(345, 33);
			this.panelButtonsBottom.TabIndex = 12;
			// 
			// btApply
			// 
			this.btApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btApply.Location = new System.Drawing.Point(269, 6);
			this.btApply.Name = "btApply";
			this.btApply.Size = new System.Drawing.Size(73, 22);
			this.btApply.TabIndex = 2;
			this.btApply.Text = "&Done";
			this.btApply.UseVisualStyleBackColor = true;
			this.btApply.Click += new System.EventHandler(this.btApply_Click);
			// 
			// ctrlIssueMasterConfiguration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panelUI);
			this.Name = "ctrlIssueMasterConfiguration";
			this.Size = new System.Drawing.Size(345, 276);
			this.Controls.SetChildIndex(this.panelUI, 0);
			this.panelUI.ResumeLayout(false);
			this.panelUI.PerformLayout();
			this.panelButtonsBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
