using System;

using Microsoft.VisualBasic.CompilerServices;

using IxmeLix5;

namespace PasswordUtilities
{
	public partial class ctrlOptions : ctrlPWBase
	{
		// Diese Klasse überschreibt Dispose, um die Komponentenliste zu bereinigen.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				m_Language = null;
			}
			base.Dispose(disposing);
		}
	
		public ctrlOptions() : base()
		{
			m_PasswordChanged = new bool[5];
			m_Passwords = new string[5];
			m_Changed = false;
	
			//Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
	
			//Language für die Steuerung
			m_Language = new clsControlLanguageHelper(modGlobalVariables.MainLanguage, this, null);
	
			m_ChkUserList = new System.Collections.Generic.List<System.Windows.Forms.CheckBox>();
			this.m_ChkUserList.Add(chkUser0);
			this.m_ChkUserList.Add(chkUser1);
			this.m_ChkUserList.Add(chkUser2);
			this.m_ChkUserList.Add(chkUser3);
		}
	
		// Für Windows Form-Designer erforderlich.
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.Button btOK;

		internal System.Windows.Forms.Label lblUser4;
		internal System.Windows.Forms.Label lblUser3;
		internal System.Windows.Forms.Label lblUser0;
		private System.Windows.Forms.Button _btPassword4;

		public virtual System.Windows.Forms.Button btPassword4
		{
			get
			{
				return _btPassword4;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = btPassword_Click;
				if (_btPassword4 != null)
				{
					_btPassword4.Click -= obj;
				}
				_btPassword4 = value;
				if (_btPassword4 != null)
				{
					_btPassword4.Click += obj;
				}
			}
		}
		private System.Windows.Forms.Button _btPassword3;

		public virtual System.Windows.Forms.Button btPassword3
		{
			get
			{
				return _btPassword3;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = btPassword_Click;
				if (_btPassword3 != null)
				{
					_btPassword3.Click -= obj;
				}
				_btPassword3 = value;
				if (_btPassword3 != null)
				{
					_btPassword3.Click += obj;
				}
			}
		}
		private System.Windows.Forms.Button _btPassword2;

		public virtual System.Windows.Forms.Button btPassword2
		{
			get
			{
				return _btPassword2;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = btPassword_Click;
				if (_btPassword2 != null)
				{
					_btPassword2.Click -= obj;
				}
				_btPassword2 = value;
				if (_btPassword2 != null)
				{
					_btPassword2.Click += obj;
				}
			}
		}
		private System.Windows.Forms.Button _btPassword1;

		public virtual System.Windows.Forms.Button btPassword1
		{
			get
			{
				return _btPassword1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = btPassword_Click;
				if (_btPassword1 != null)
				{
					_btPassword1.Click -= obj;
				}
				_btPassword1 = value;
				if (_btPassword1 != null)
				{
					_btPassword1.Click += obj;
				}
			}
		}
		private System.Windows.Forms.Button _btPassword0;

		public virtual System.Windows.Forms.Button btPassword0
		{
			get
			{
				return _btPassword0;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = btPassword_Click;
				if (_btPassword0 != null)
				{
					_btPassword0.Click -= obj;
				}
				_btPassword0 = value;
				if (_btPassword0 != null)
				{
					_btPassword0.Click += obj;
				}
			}
		}
		private System.Windows.Forms.CheckBox _chkUser0;

		internal virtual System.Windows.Forms.CheckBox chkUser0
		{
			get
			{
				return _chkUser0;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = chkUser_CheckedChanged;
				if (_chkUser0 != null)
				{
					_chkUser0.CheckedChanged -= obj;
				}
				_chkUser0 = value;
				if (_chkUser0 != null)
				{
					_chkUser0.CheckedChanged += obj;
				}
			}
		}
		private System.Windows.Forms.CheckBox _chkUser1;

		internal virtual System.Windows.Forms.CheckBox chkUser1
		{
			get
			{
				return _chkUser1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = chkUser_CheckedChanged;
				if (_chkUser1 != null)
				{
					_chkUser1.CheckedChanged -= obj;
				}
				_chkUser1 = value;
				if (_chkUser1 != null)
				{
					_chkUser1.CheckedChanged += obj;
				}
			}
		}
		private System.Windows.Forms.CheckBox _chkUser2;

		internal virtual System.Windows.Forms.CheckBox chkUser2
		{
			get
			{
				return _chkUser2;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = chkUser_CheckedChanged;
				if (_chkUser2 != null)
				{
					_chkUser2.CheckedChanged -= obj;
				}
				_chkUser2 = value;
				if (_chkUser2 != null)
				{
					_chkUser2.CheckedChanged += obj;
				}
			}
		}
		private System.Windows.Forms.CheckBox _chkUser3;

		internal virtual System.Windows.Forms.CheckBox chkUser3
		{
			get
			{
				return _chkUser3;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj = chkUser_CheckedChanged;
				if (_chkUser3 != null)
				{
					_chkUser3.CheckedChanged -= obj;
				}
				_chkUser3 = value;
				if (_chkUser3 != null)
				{
					_chkUser3.CheckedChanged += obj;
				}
			}
		}
		public System.Windows.Forms.Button btCancel;
		internal System.Windows.Forms.Label lblUser1;
		internal System.Windows.Forms.Label lblUser2;
	
		//Die folgende Prozedur wird vom Windows Form-Designer benötigt.
		//Sie kann mit dem Windows Form-Designer modifiziert werden.
		//Verwenden Sie nicht den Code-Editor zur Bearbeitung.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.btPassword4 = new System.Windows.Forms.Button();
			this.btPassword3 = new System.Windows.Forms.Button();
			this.btPassword2 = new System.Windows.Forms.Button();
			this.btPassword1 = new System.Windows.Forms.Button();
			this.btPassword0 = new System.Windows.Forms.Button();
			this.lblUser4 = new System.Windows.Forms.Label();
			this.lblUser3 = new System.Windows.Forms.Label();
			this.lblUser1 = new System.Windows.Forms.Label();
			this.lblUser2 = new System.Windows.Forms.Label();
			this.lblUser0 = new System.Windows.Forms.Label();
			this.chkUser0 = new System.Windows.Forms.CheckBox();
			this.chkUser1 = new System.Windows.Forms.CheckBox();
			this.chkUser2 = new System.Windows.Forms.CheckBox();
			this.chkUser3 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			//btCancel
			//
			this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btCancel.Location = new System.Drawing.Point(249, 152);
			this.btCancel.Name = "btCancel";
			this.btCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btCancel.Size = new System.Drawing.Size(80, 22);
			this.btCancel.TabIndex = 9;
			this.btCancel.Text = "&Abbruch";
			this.btCancel.UseVisualStyleBackColor = false;
			//
			//btOK
			//
			this.btOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btOK.BackColor = System.Drawing.SystemColors.Control;
			this.btOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btOK.Location = new System.Drawing.Point(157, 152);
			this.btOK.Name = "btOK";
			this.btOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btOK.Size = new System.Drawing.Size(80, 22);
			this.btOK.TabIndex = 10;
			this.btOK.Text = "&OK";
			this.btOK.UseVisualStyleBackColor = false;
			//
			//btPassword4
			//
			this.btPassword4.BackColor = System.Drawing.SystemColors.Control;
			this.btPassword4.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPassword4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btPassword4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btPassword4.Location = new System.Drawing.Point(206, 116);
			this.btPassword4.Name = "btPassword4";
			this.btPassword4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btPassword4.Size = new System.Drawing.Size(123, 22);
			this.btPassword4.TabIndex = 25;
			this.btPassword4.Text = "Passwort &ändern";
			this.btPassword4.UseVisualStyleBackColor = false;
			//
			//btPassword3
			//
			this.btPassword3.BackColor = System.Drawing.SystemColors.Control;
			this.btPassword3.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPassword3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btPassword3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btPassword3.Location = new System.Drawing.Point(206, 88);
			this.btPassword3.Name = "btPassword3";
			this.btPassword3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btPassword3.Size = new System.Drawing.Size(123, 22);
			this.btPassword3.TabIndex = 24;
			this.btPassword3.Text = "Passwort &ändern";
			this.btPassword3.UseVisualStyleBackColor = false;
			//
			//btPassword2
			//
			this.btPassword2.BackColor = System.Drawing.SystemColors.Control;
			this.btPassword2.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPassword2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btPassword2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btPassword2.Location = new System.Drawing.Point(206, 60);
			this.btPassword2.Name = "btPassword2";
			this.btPassword2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btPassword2.Size = new System.Drawing.Size(123, 22);
			this.btPassword2.TabIndex = 22;
			this.btPassword2.Text = "Passwort &ändern";
			this.btPassword2.UseVisualStyleBackColor = false;
			//
			//btPassword1
			//
			this.btPassword1.BackColor = System.Drawing.SystemColors.Control;
			this.btPassword1.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPassword1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btPassword1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btPassword1.Location = new System.Drawing.Point(206, 32);
			this.btPassword1.Name = "btPassword1";
			this.btPassword1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btPassword1.Size = new System.Drawing.Size(123, 22);
			this.btPassword1.TabIndex = 20;
			this.btPassword1.Text = "Passwort &ändern";
			this.btPassword1.UseVisualStyleBackColor = false;
			//
			//btPassword0
			//
			this.btPassword0.BackColor = System.Drawing.SystemColors.Control;
			this.btPassword0.Cursor = System.Windows.Forms.Cursors.Default;
			this.btPassword0.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btPassword0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btPassword0.Location = new System.Drawing.Point(206, 4);
			this.btPassword0.Name = "btPassword0";
			this.btPassword0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btPassword0.Size = new System.Drawing.Size(123, 22);
			this.btPassword0.TabIndex = 18;
			this.btPassword0.Text = "Passwort &ändern";
			this.btPassword0.UseVisualStyleBackColor = false;
			//
			//lblUser4
			//
			this.lblUser4.Location = new System.Drawing.Point(8, 116);
			this.lblUser4.Name = "lblUser4";
			this.lblUser4.Size = new System.Drawing.Size(162, 22);
			this.lblUser4.TabIndex = 35;
			this.lblUser4.Text = "Administrator";
			this.lblUser4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//lblUser3
			//
			this.lblUser3.Location = new System.Drawing.Point(8, 88);
			this.lblUser3.Name = "lblUser3";
			this.lblUser3.Size = new System.Drawing.Size(162, 22);
			this.lblUser3.TabIndex = 34;
			this.lblUser3.Text = "Planungs Ingenieur";
			this.lblUser3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//lblUser1
			//
			this.lblUser1.Location = new System.Drawing.Point(8, 32);
			this.lblUser1.Name = "lblUser1";
			this.lblUser1.Size = new System.Drawing.Size(162, 22);
			this.lblUser1.TabIndex = 33;
			this.lblUser1.Text = "Bediener";
			this.lblUser1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//lblUser2
			//
			this.lblUser2.Location = new System.Drawing.Point(8, 60);
			this.lblUser2.Name = "lblUser2";
			this.lblUser2.Size = new System.Drawing.Size(162, 22);
			this.lblUser2.TabIndex = 32;
			this.lblUser2.Text = "Wartungs-Personal";
			this.lblUser2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//lblUser0
			//
			this.lblUser0.Location = new System.Drawing.Point(8, 4);
			this.lblUser0.Name = "lblUser0";
			this.lblUser0.Size = new System.Drawing.Size(162, 22);
			this.lblUser0.TabIndex = 31;
			this.lblUser0.Text = "Beobachter";
			this.lblUser0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//chkUser0
			//
			this.chkUser0.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUser0.Location = new System.Drawing.Point(176, 4);
			this.chkUser0.Name = "chkUser0";
			this.chkUser0.Size = new System.Drawing.Size(20, 22);
			this.chkUser0.TabIndex = 36;
			this.chkUser0.Tag = "NOLANG";
			//
			//chkUser1
			//
			this.chkUser1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUser1.Location = new System.Drawing.Point(176, 32);
			this.chkUser1.Name = "chkUser1";
			this.chkUser1.Size = new System.Drawing.Size(20, 24);
			this.chkUser1.TabIndex = 37;
			this.chkUser1.Tag = "NOLANG";
			//
			//chkUser2
			//
			this.chkUser2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUser2.Location = new System.Drawing.Point(176, 60);
			this.chkUser2.Name = "chkUser2";
			this.chkUser2.Size = new System.Drawing.Size(20, 22);
			this.chkUser2.TabIndex = 38;
			this.chkUser2.Tag = "NOLANG";
			//
			//chkUser3
			//
			this.chkUser3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUser3.Location = new System.Drawing.Point(176, 88);
			this.chkUser3.Name = "chkUser3";
			this.chkUser3.Size = new System.Drawing.Size(20, 22);
			this.chkUser3.TabIndex = 39;
			this.chkUser3.Tag = "NOLANG";
			//
			//ctrlOptions
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkUser3);
			this.Controls.Add(this.chkUser2);
			this.Controls.Add(this.chkUser1);
			this.Controls.Add(this.chkUser0);
			this.Controls.Add(this.lblUser4);
			this.Controls.Add(this.lblUser3);
			this.Controls.Add(this.lblUser1);
			this.Controls.Add(this.lblUser2);
			this.Controls.Add(this.lblUser0);
			this.Controls.Add(this.btPassword4);
			this.Controls.Add(this.btPassword3);
			this.Controls.Add(this.btPassword2);
			this.Controls.Add(this.btPassword1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btPassword0);
			((System.Windows.Forms.Control)this).Name = "ctrlOptions";
			this.Size = new System.Drawing.Size(337, 184);
			this.ResumeLayout(false);

		}
	}
}
