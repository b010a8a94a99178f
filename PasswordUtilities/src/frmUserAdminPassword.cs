/*
 * Asks for the administrator password in a modal dialog and reports whether a correct one was
 * given. The OK button and Enter both end the dialog with OK. OnClosing then checks the text with
 * clsHash.ValidatePassword. On failure it shows the blocking countdown form, cancels the close and
 * leaves this dialog open for another try. Cancel and Escape close without any check.
 * FactoryShowDialog returns true only when the dialog finally ends with OK, which means validation
 * passed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxmeLix5;

namespace PasswordUtilities
{
	internal class frmUserAdminPassword : frmBaseForm
	{
		private clsControlLanguageHelper m_Language;

		private System.ComponentModel.IContainer components;

		public ToolTip ToolTip1;

		[System.Runtime.CompilerServices.AccessedThroughProperty("btCancel")]
		private Button _btCancel;

		[System.Runtime.CompilerServices.AccessedThroughProperty("btOk")]
		private Button _btOk;

		[System.Runtime.CompilerServices.AccessedThroughProperty("Image1")]
		private PictureBox _Image1;

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblPassword")]
		private Label _lblPassword;

		[System.Runtime.CompilerServices.AccessedThroughProperty("txtPassword")]
		private TextBox _txtPassword;

		public static bool FactoryShowDialog(IWin32Window parent)
		{
			bool result = false;
			using (frmUserAdminPassword frmUserAdminPassword = new frmUserAdminPassword())
			{
				// The result is read inside the using block, before the form is disposed.
				result = frmUserAdminPassword.ShowDialog(parent) == DialogResult.OK;
			}
			return result;
		}

		public frmUserAdminPassword()
		{
			InitializeComponent();
			m_Language = new clsControlLanguageHelper(modGlobalVariables.MainLanguage, this);
			m_Language.Update();
			Font = new Font(SystemInformation.MenuFont, FontStyle.Regular);
		}

		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				m_Language = null;
			}
			base.Dispose(Disposing);
		}

		public virtual Button btCancel
		{
			get
			{
				return _btCancel;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_btCancel = value;
			}
		}

		public virtual Button btOk
		{
			get
			{
				return _btOk;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_btOk = value;
			}
		}

		public virtual PictureBox Image1
		{
			get
			{
				return _Image1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_Image1 = value;
			}
		}

		public virtual Label lblPassword
		{
			get
			{
				return _lblPassword;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblPassword = value;
			}
		}

		public virtual TextBox txtPassword
		{
			get
			{
				return _txtPassword;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_txtPassword = value;
			}
		}

		/// <summary>
		/// The button DialogResult values, AcceptButton and CancelButton set here are what route
		/// Enter and Escape through OnClosing with OK or Cancel.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserAdminPassword));
			ToolTip1 = new ToolTip(components);
			btCancel = new Button();
			txtPassword = new TextBox();
			btOk = new Button();
			Image1 = new PictureBox();
			lblPassword = new Label();
			((System.ComponentModel.ISupportInitialize)Image1).BeginInit();
			SuspendLayout();
			btCancel.BackColor = SystemColors.Control;
			btCancel.Cursor = Cursors.Default;
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.FlatStyle = FlatStyle.System;
			btCancel.ForeColor = SystemColors.ControlText;
			btCancel.Location = new Point(222, 47);
			btCancel.Name = "btCancel";
			btCancel.RightToLeft = RightToLeft.No;
			btCancel.Size = new Size(80, 22);
			btCancel.TabIndex = 3;
			btCancel.TabStop = false;
			btCancel.Text = "&Abbruch";
			btCancel.UseVisualStyleBackColor = false;
			txtPassword.AcceptsReturn = true;
			txtPassword.BackColor = SystemColors.Window;
			txtPassword.Cursor = Cursors.IBeam;
			txtPassword.ForeColor = SystemColors.WindowText;
			txtPassword.Location = new Point(177, 12);
			txtPassword.MaxLength = 100;
			txtPassword.Name = "txtPassword";
			txtPassword.PasswordChar = '*';
			txtPassword.RightToLeft = RightToLeft.No;
			txtPassword.Size = new Size(125, 20);
			txtPassword.TabIndex = 0;
			btOk.BackColor = SystemColors.Control;
			btOk.Cursor = Cursors.Default;
			btOk.DialogResult = DialogResult.OK;
			btOk.FlatStyle = FlatStyle.System;
			btOk.ForeColor = SystemColors.ControlText;
			btOk.Location = new Point(130, 47);
			btOk.Name = "btOk";
			btOk.RightToLeft = RightToLeft.No;
			btOk.Size = new Size(80, 22);
			btOk.TabIndex = 2;
			btOk.TabStop = false;
			btOk.Text = "&OK";
			btOk.UseVisualStyleBackColor = false;
			Image1.Cursor = Cursors.Default;
			Image1.Image = (System.Drawing.Image)resources.GetObject("Image1.Image");
			Image1.Location = new Point(6, 8);
			Image1.Name = "Image1";
			Image1.Size = new Size(34, 34);
			Image1.TabIndex = 4;
			Image1.TabStop = false;
			lblPassword.BackColor = SystemColors.Control;
			lblPassword.Cursor = Cursors.Default;
			lblPassword.ForeColor = SystemColors.ControlText;
			lblPassword.Location = new Point(48, 15);
			lblPassword.Name = "lblPassword";
			lblPassword.RightToLeft = RightToLeft.No;
			lblPassword.Size = new Size(131, 13);
			lblPassword.TabIndex = 4;
			lblPassword.Text = "Passwort";
			base.AcceptButton = btOk;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.AutoSize = true;
			BackColor = SystemColors.Control;
			base.CancelButton = btCancel;
			base.ClientSize = new Size(310, 75);
			base.Controls.Add(txtPassword);
			base.Controls.Add(lblPassword);
			base.Controls.Add(btCancel);
			base.Controls.Add(btOk);
			base.Controls.Add(Image1);
			Cursor = Cursors.Default;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Location = new Point(380, 188);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmUserAdminPassword";
			RightToLeft = RightToLeft.No;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "Administrator Passwort";
			((System.ComponentModel.ISupportInitialize)Image1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Only a close with OK is validated. Cancel, Escape and any other result pass straight
			// to the base handler. The arguments 4 and "" go to clsHash.ValidatePassword
			// unchanged.
			if (base.DialogResult == DialogResult.OK && !clsHash.ValidatePassword(4, txtPassword.Text, ""))
			{
				txtPassword.Focus();
				// Shown modally over this dialog before the close is cancelled, so each wrong
				// entry costs the countdown wait before the user can type again.
				frmPasswordInputBlocked.FactoryShowDialog(this);
				// Keeps the dialog open, so FactoryShowDialog does not return until a valid
				// password is accepted or the user cancels.
				e.Cancel = true;
			}
			base.OnClosing(e);
		}
	}
}
