/*
 * Builds a small modal dialog holding a label, a masked text box and OK and Cancel buttons, with
 * their layout set in code. The typed text is read and written through Password. Either button
 * copies its own DialogResult onto the dialog, and Enter and Escape trigger OK and Cancel. The
 * dialog does not check the password; the caller reads Password once the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;

namespace PrireLin.Frameworks.GUIBase.BaseControls.Support
{
	/// <summary>
	/// The dialog in which the manufacturer's service password is typed (opened from the identification
	/// area). It only takes the text: the caller checks it.
	/// </summary>
	[ToolboxItem(false)]
	public class OemPasswordDialog : CustomDialogTemplate
	{
		private AdvancedLabel labelPassword;
		private TextBox textboxPassword;
		private Button buttonOk;
		private Button buttonCancel;

		public OemPasswordDialog()
		{
			this.labelPassword = new AdvancedLabel();
			this.textboxPassword = new TextBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			// Layout is suspended while the children are placed, so it is not recomputed after
			// each property set.
			this.SuspendLayout();

			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new Point(12, 15);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Text = "Password:";

			this.textboxPassword.Location = new Point(90, 12);
			this.textboxPassword.Name = "textboxPassword";
			this.textboxPassword.Size = new Size(190, 20);
			// The system password character hides the typed text on screen.
			this.textboxPassword.UseSystemPasswordChar = true;
			// The tab order runs from text box to OK to Cancel, so typing starts in the password
			// box.
			this.textboxPassword.TabIndex = 0;

			this.buttonOk.Location = new Point(124, 48);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.Text = "OK";
			this.buttonOk.TabIndex = 1;
			this.buttonOk.DialogResult = DialogResult.OK;
			// Both buttons share one handler; their own DialogResult decides the outcome.
			this.buttonOk.Click += new EventHandler(this.Button_Click);

			this.buttonCancel.Location = new Point(205, 48);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Click += new EventHandler(this.Button_Click);

			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textboxPassword);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Name = "OemPasswordDialog";
			this.Size = new Size(292, 82);
			this.Title = "Service";
			// Enter presses OK and Escape presses Cancel.
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			// Layout is resumed without an immediate pass and then laid out once explicitly.
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The text typed into the password box.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Password
		{
			get { return this.textboxPassword.Text; }
			// Null is stored as the empty string, so the getter never returns null.
			set { this.textboxPassword.Text = value ?? string.Empty; }
		}

		private void Button_Click(object sender, EventArgs e)
		{
			// Copies the clicked button's DialogResult onto the dialog, so OK gives
			// DialogResult.OK and Cancel gives DialogResult.Cancel.
			this.DialogResult = ((Button)sender).DialogResult;
		}
	}
}
