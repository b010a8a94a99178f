using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using IxmeLix5;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PasswordUtilities
{
	internal partial class frmUserChangePassword : frmBaseForm
	{

		private bool m_Cancel;
		private string m_Desc;
		private string m_Password;

		private clsControlLanguageHelper m_Language;

		private System.ComponentModel.IContainer components;

		// Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components is object)
				{
					components.Dispose();
				}

				m_Language = null;
			}

			base.Dispose(Disposing);
		}

		// Für den Windows Form-Designer ist die folgende Prozedur erforderlich.
		// Die Prozedur kann mit dem Windows Form-Designer modifiziert werden.
		// Verwenden Sie nicht den Code-Editor zur Bearbeitung.
		public System.Windows.Forms.ToolTip ToolTip1;
		private System.Windows.Forms.Button _btCancel;

		public virtual System.Windows.Forms.Button btCancel
		{
			get
			{
				return _btCancel;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = btCancel_Click;
				if (_btCancel != null)
				{
					_btCancel.Click -= handler;
				}

				_btCancel = value;
				if (_btCancel != null)
				{
					_btCancel.Click += handler;
				}
			}
		}

		private System.Windows.Forms.Button _btOk;

		public virtual System.Windows.Forms.Button btOk
		{
			get
			{
				return _btOk;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = btOK_Click;
				if (_btOk != null)
				{
					_btOk.Click -= handler;
				}

				_btOk = value;
				if (_btOk != null)
				{
					_btOk.Click += handler;
				}
			}
		}

		private System.Windows.Forms.PictureBox _Image1;

		public virtual System.Windows.Forms.PictureBox Image1
		{
			get
			{
				return _Image1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Image1 = value;
			}
		}

		private System.Windows.Forms.Label _lblPassword1;

		public virtual System.Windows.Forms.Label lblPassword1
		{
			get
			{
				return _lblPassword1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblPassword1 = value;
			}
		}

		private System.Windows.Forms.Label _lblPassword0;

		public virtual System.Windows.Forms.Label lblPassword0
		{
			get
			{
				return _lblPassword0;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_lblPassword0 = value;
			}
		}

		private System.Windows.Forms.TextBox _txtPassword1;

		public virtual System.Windows.Forms.TextBox txtPassword1
		{
			get
			{
				return _txtPassword1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtPassword1 = value;
			}
		}

		private System.Windows.Forms.TextBox _txtPassword0;

		public virtual System.Windows.Forms.TextBox txtPassword0
		{
			get
			{
				return _txtPassword0;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_txtPassword0 = value;
			}
		}

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserChangePassword));
			this.components = new System.ComponentModel.Container();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.txtPassword1 = new System.Windows.Forms.TextBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.txtPassword0 = new System.Windows.Forms.TextBox();
			this.btOk = new System.Windows.Forms.Button();
			this.Image1 = new System.Windows.Forms.PictureBox();
			this.lblPassword1 = new System.Windows.Forms.Label();
			this.lblPassword0 = new System.Windows.Forms.Label();
			(( System.ComponentModel.ISupportInitialize ) this.Image1).BeginInit();
			this.SuspendLayout();
			// 
			// txtPassword1
			// 
			this.txtPassword1.AcceptsReturn = true;
			this.txtPassword1.BackColor = System.Drawing.SystemColors.Window;
			this.txtPassword1.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtPassword1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtPassword1.Location = new System.Drawing.Point(177, 37);
			this.txtPassword1.MaxLength = 100;
			this.txtPassword1.Name = "txtPassword1";
			this.txtPassword1.PasswordChar = '*';
			this.txtPassword1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtPassword1.Size = new System.Drawing.Size(125, 20);
			this.txtPassword1.TabIndex = 1;
			// 
			// btCancel
			// 
			this.btCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btCancel.Location = new System.Drawing.Point(222, 62);
			this.btCancel.Name = "btCancel";
			this.btCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btCancel.Size = new System.Drawing.Size(80, 22);
			this.btCancel.TabIndex = 3;
			this.btCancel.TabStop = false;
			this.btCancel.Text = "&Abbruch";
			this.btCancel.UseVisualStyleBackColor = false;
			// 
			// txtPassword0
			// 
			this.txtPassword0.AcceptsReturn = true;
			this.txtPassword0.BackColor = System.Drawing.SystemColors.Window;
			this.txtPassword0.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtPassword0.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtPassword0.Location = new System.Drawing.Point(177, 9);
			this.txtPassword0.MaxLength = 100;
			this.txtPassword0.Name = "txtPassword0";
			this.txtPassword0.PasswordChar = '*';
			this.txtPassword0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtPassword0.Size = new System.Drawing.Size(125, 20);
			this.txtPassword0.TabIndex = 0;
			// 
			// btOk
			// 
			this.btOk.BackColor = System.Drawing.SystemColors.Control;
			this.btOk.Cursor = System.Windows.Forms.Cursors.Default;
			this.btOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btOk.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btOk.Location = new System.Drawing.Point(130, 62);
			this.btOk.Name = "btOk";
			this.btOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btOk.Size = new System.Drawing.Size(80, 22);
			this.btOk.TabIndex = 2;
			this.btOk.TabStop = false;
			this.btOk.Text = "&OK";
			this.btOk.UseVisualStyleBackColor = false;
			// 
			// Image1
			// 
			this.Image1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Image1.Image = ( System.Drawing.Image ) (resources.GetObject("Image1.Image"));
			this.Image1.Location = new System.Drawing.Point(6, 8);
			this.Image1.Name = "Image1";
			this.Image1.Size = new System.Drawing.Size(34, 34);
			this.Image1.TabIndex = 4;
			this.Image1.TabStop = false;
			// 
			// lblPassword1
			// 
			this.lblPassword1.BackColor = System.Drawing.SystemColors.Control;
			this.lblPassword1.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPassword1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPassword1.Location = new System.Drawing.Point(48, 40);
			this.lblPassword1.Name = "lblPassword1";
			this.lblPassword1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblPassword1.Size = new System.Drawing.Size(131, 13);
			this.lblPassword1.TabIndex = 5;
			this.lblPassword1.Text = "Passwort bestätigen";
			// 
			// lblPassword0
			// 
			this.lblPassword0.BackColor = System.Drawing.SystemColors.Control;
			this.lblPassword0.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPassword0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPassword0.Location = new System.Drawing.Point(48, 12);
			this.lblPassword0.Name = "lblPassword0";
			this.lblPassword0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblPassword0.Size = new System.Drawing.Size(131, 13);
			this.lblPassword0.TabIndex = 4;
			this.lblPassword0.Text = "Passwort";
			// 
			// frmUserChangePassword
			// 
			this.AcceptButton = this.btOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(310, 90);
			this.Controls.Add(this.txtPassword1);
			this.Controls.Add(this.txtPassword0);
			this.Controls.Add(this.lblPassword1);
			this.Controls.Add(this.lblPassword0);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.Image1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(380, 188);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUserChangePassword";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Passwort %s";
			(( System.ComponentModel.ISupportInitialize ) this.Image1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
