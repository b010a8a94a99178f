/*
 * Shows a borderless modal notice after a failed password entry and closes it once a countdown
 * reaches zero. FactoryShowDialog builds the form, sets the remaining seconds and blocks in
 * ShowDialog. OnLoad shows the start value in the counter label and enables the one-second timer.
 * Each Tick lowers the shared seconds field and, when it reaches zero or less, stops the timer,
 * sets DialogResult to OK and closes the form. The form has no buttons and no control box, so the
 * countdown is the way it is meant to end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using IxmeLix5;

namespace PasswordUtilities
{
	internal class frmPasswordInputBlocked : frmBaseForm
	{
		private clsControlLanguageHelper m_Language;

		[System.Runtime.CompilerServices.AccessedThroughProperty("GroupBox1")]
		private GroupBox _GroupBox1;

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblInvalidPassword")]
		private Label _lblInvalidPassword;

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblCounter")]
		private Label _lblCounter;

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblMessage")]
		private Label _lblMessage;

		[System.Runtime.CompilerServices.AccessedThroughProperty("Image1")]
		private PictureBox _Image1;

		/// <summary>
		/// Remaining seconds shared by OnLoad and the Tick handler. The constructor sets it to 0,
		/// so callers must assign it between construction and ShowDialog for the countdown to last
		/// more than one tick.
		/// </summary>
		private int m_Seconds;

		private System.ComponentModel.IContainer components;

		public ToolTip ToolTip1;

		[System.Runtime.CompilerServices.AccessedThroughProperty("timCountDown")]
		private System.Windows.Forms.Timer _timCountDown;

		public static void FactoryShowDialog(IWin32Window parent)
		{
			using (frmPasswordInputBlocked frmPasswordInputBlocked = new frmPasswordInputBlocked())
			{
				// Assigned after the constructor because the constructor resets it to 0. With 3,
				// the ticks leave 2, then 1, then 0, so the dialog stays up for about three
				// seconds.
				frmPasswordInputBlocked.m_Seconds = 3;
				frmPasswordInputBlocked.ShowDialog(parent);
			}
		}

		internal virtual GroupBox GroupBox1
		{
			get
			{
				return _GroupBox1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_GroupBox1 = value;
			}
		}

		internal virtual Label lblInvalidPassword
		{
			get
			{
				return _lblInvalidPassword;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblInvalidPassword = value;
			}
		}

		internal virtual Label lblCounter
		{
			get
			{
				return _lblCounter;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblCounter = value;
			}
		}

		public virtual Label lblMessage
		{
			get
			{
				return _lblMessage;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblMessage = value;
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

		public frmPasswordInputBlocked()
			: base()
		{
			m_Seconds = 0;
			InitializeComponent();
			// Built after InitializeComponent so the controls already exist when Update runs over
			// this form.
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

		internal virtual System.Windows.Forms.Timer timCountDown
		{
			get
			{
				return _timCountDown;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Moves the Tick handler from any previous timer to the new one. Because
				// InitializeComponent assigns through this property, timCountDown_Tick gets wired
				// there; assigning the backing field directly would leave the countdown without a
				// handler.
				EventHandler value2 = timCountDown_Tick;
				System.Windows.Forms.Timer timer = _timCountDown;
				if (timer != null)
				{
					timer.Tick -= value2;
				}
				_timCountDown = value;
				timer = _timCountDown;
				if (timer != null)
				{
					timer.Tick += value2;
				}
			}
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPasswordInputBlocked));
			ToolTip1 = new ToolTip(components);
			timCountDown = new System.Windows.Forms.Timer(components);
			GroupBox1 = new GroupBox();
			lblInvalidPassword = new Label();
			lblCounter = new Label();
			lblMessage = new Label();
			Image1 = new PictureBox();
			GroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)Image1).BeginInit();
			SuspendLayout();
			timCountDown.Interval = 1000;
			GroupBox1.Controls.Add(lblInvalidPassword);
			GroupBox1.Controls.Add(lblCounter);
			GroupBox1.Controls.Add(lblMessage);
			GroupBox1.Controls.Add(Image1);
			GroupBox1.Location = new Point(5, -1);
			GroupBox1.Name = "GroupBox1";
			GroupBox1.Size = new Size(386, 91);
			GroupBox1.TabIndex = 0;
			GroupBox1.TabStop = false;
			lblInvalidPassword.Location = new Point(58, 8);
			lblInvalidPassword.Name = "lblInvalidPassword";
			lblInvalidPassword.Size = new Size(312, 22);
			lblInvalidPassword.TabIndex = 10;
			lblInvalidPassword.Text = "Ungültiges Passwort!";
			lblCounter.Location = new Point(5, 55);
			lblCounter.Name = "lblCounter";
			lblCounter.Size = new Size(47, 16);
			lblCounter.TabIndex = 9;
			lblMessage.BackColor = SystemColors.Control;
			lblMessage.Cursor = Cursors.Default;
			lblMessage.ForeColor = SystemColors.ControlText;
			lblMessage.Location = new Point(58, 37);
			lblMessage.Name = "lblMessage";
			lblMessage.RightToLeft = RightToLeft.No;
			lblMessage.Size = new Size(316, 46);
			lblMessage.TabIndex = 7;
			lblMessage.Text = "Die Passwort-Eingabe ist auf Grund der Eingabe eines ungültigen Passworts gesperrt. Nach Ablauf der Sperrperiode können Sie erneut eine Eingabe vornehmen.";
			Image1.Cursor = Cursors.Default;
			Image1.Image = (System.Drawing.Image)resources.GetObject("Image1.Image");
			Image1.Location = new Point(8, 18);
			Image1.Name = "Image1";
			Image1.Size = new Size(34, 34);
			Image1.TabIndex = 8;
			Image1.TabStop = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.AutoSize = true;
			BackColor = SystemColors.Control;
			base.ClientSize = new Size(398, 93);
			base.ControlBox = false;
			base.Controls.Add(GroupBox1);
			Cursor = Cursors.Default;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Location = new Point(380, 188);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmPasswordInputBlocked";
			RightToLeft = RightToLeft.No;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "Passwort-Eingabe gesperrt";
			GroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)Image1).EndInit();
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Shows the start value before the first tick, for example "3 sec".
			lblCounter.Text = Conversions.ToString(m_Seconds) + " sec";
			// Only the one-second interval is set in the designer, so counting starts here when
			// the form loads rather than at construction.
			timCountDown.Enabled = true;
		}

		private void timCountDown_Tick(object sender, EventArgs e)
		{
			// Overflow on the decrement would throw; from a non-negative start the value stops at
			// 0, or at -1 if it started at 0.
			checked
			{
				m_Seconds--;
				// The test is "<= 0" rather than "== 0" so that a start value of 0 still ends the
				// dialog, at -1, on the first tick.
				if (m_Seconds <= 0)
				{
					timCountDown.Enabled = false;
					base.DialogResult = DialogResult.OK;
					Close();
				}
				// This also runs on the closing tick, so the label shows the final value before
				// the modal loop hides the form.
				lblCounter.Text = Conversions.ToString(m_Seconds) + " sec";
			}
		}
	}
}
