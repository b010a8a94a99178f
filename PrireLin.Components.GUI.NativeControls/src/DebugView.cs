/*
 * Shows Debug output in a window. A private TraceListener registered with Debug.Listeners forwards
 * each Write and WriteLine to the form through BeginInvoke, so text traced from any thread is
 * appended on the form's UI thread. Start creates and shows one instance at a time, and closing
 * the form unregisters the listener and clears that instance so the next Start builds a new
 * window. The log can be cleared, copied to the clipboard or saved as UTF-8 text, and copies and
 * saved files begin with a header of time, the caller's info string and the CLR and OS versions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
	public class DebugView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonClipboard;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private PrireLin.Components.GUI.NativeControls.AdvancedCheckBox checkBoxAutoScroll;
		private PrireLin.Components.GUI.NativeControls.AdvancedCheckBox checkBoxStayOnTop;
		private System.Windows.Forms.Button buttonClear;

		/// <summary>
		/// Set by Start and reset on closing, so at most one window is open at a time.
		/// </summary>
		private static DebugView _instance;
		private readonly MyListener _listener;
		private readonly string _info;
		private PrireLin.Components.GUI.NativeControls.AdvancedTextBox textBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DebugView(string frameInfo)
		{
			// Remember component arguments
			_info = frameInfo;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Start in checked state
			checkBoxAutoScroll.Checked = true;

			// Create and hook up into tracing events
			_listener = new MyListener(this);
			if (!DesignMode)
			{
				Debug.Listeners.Add(_listener);
			}
		}

		public static void Start(string info)
		{
			// Does nothing while a window is open, so the info string from a later call is ignored
			// until that window closes.
			if (_instance == null)
			{
				_instance = new DebugView(info);
				_instance.Show();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private class MyListener : TraceListener
		{
			public delegate void WriteLineDelegate(string line);

			private readonly DebugView _view;

			private readonly WriteLineDelegate _delegateWrite;
			private readonly WriteLineDelegate _delegateWriteLine;

			public MyListener(DebugView view)
			{
				_view = view;

				_delegateWrite = _view.Write;
				_delegateWriteLine = _view.WriteLine;
			}
			
			public override void Write(string message)
			{
				// BeginInvoke queues the append onto the form's thread and returns at once, so the
				// tracing thread does not wait for the text box.
				_view.BeginInvoke(_delegateWrite, new object[] {message});
			}

			public override void WriteLine(string message)
			{
				_view.BeginInvoke(_delegateWriteLine, new object[] { message });
			}
		}

		public void Write(string line)
		{
			textBox.Text += line;
			if (checkBoxAutoScroll.Checked)
			{
				textBox.ScrollToLastLine();
			}
		}

		public void WriteLine(string line)
		{
			// WriteLine appends the text and then Environment.NewLine, while Write adds no line
			// break.
			textBox.Text += line;
			textBox.Text += System.Environment.NewLine;
			if (checkBoxAutoScroll.Checked)
			{
				textBox.ScrollToLastLine();
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.textBox = new PrireLin.Components.GUI.NativeControls.AdvancedTextBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.buttonClear = new System.Windows.Forms.Button();
			this.checkBoxStayOnTop = new PrireLin.Components.GUI.NativeControls.AdvancedCheckBox();
			this.checkBoxAutoScroll = new PrireLin.Components.GUI.NativeControls.AdvancedCheckBox();
			this.buttonClipboard = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.textBox);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(10);
			this.panel1.Size = new System.Drawing.Size(736, 354);
			this.panel1.TabIndex = 0;
			// 
			// textBox
			// 
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Location = new System.Drawing.Point(10, 10);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox.Size = new System.Drawing.Size(716, 286);
			this.textBox.TabIndex = 3;
			this.textBox.WordWrap = false;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.buttonClear);
			this.panel3.Controls.Add(this.checkBoxStayOnTop);
			this.panel3.Controls.Add(this.checkBoxAutoScroll);
			this.panel3.Controls.Add(this.buttonClipboard);
			this.panel3.Controls.Add(this.buttonSave);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(10, 296);
			this.panel3.Name = "panel3";
			this.panel3.Padding = new System.Windows.Forms.Padding(8);
			this.panel3.Size = new System.Drawing.Size(716, 48);
			this.panel3.TabIndex = 2;
			// 
			// buttonClear
			// 
			this.buttonClear.Location = new System.Drawing.Point(312, 16);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(120, 23);
			this.buttonClear.TabIndex = 5;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// checkBoxStayOnTop
			// 
			this.checkBoxStayOnTop.Location = new System.Drawing.Point(576, 16);
			this.checkBoxStayOnTop.Name = "checkBoxStayOnTop";
			this.checkBoxStayOnTop.Size = new System.Drawing.Size(128, 24);
			this.checkBoxStayOnTop.TabIndex = 4;
			this.checkBoxStayOnTop.Text = "Stay on top";
			this.checkBoxStayOnTop.CheckedChanged += new System.EventHandler(this.checkBoxStayOnTop_CheckedChanged);
			// 
			// checkBoxAutoScroll
			// 
			this.checkBoxAutoScroll.Location = new System.Drawing.Point(456, 16);
			this.checkBoxAutoScroll.Name = "checkBoxAutoScroll";
			this.checkBoxAutoScroll.Size = new System.Drawing.Size(112, 24);
			this.checkBoxAutoScroll.TabIndex = 3;
			this.checkBoxAutoScroll.Text = "Auto Scroll";
			// 
			// buttonClipboard
			// 
			this.buttonClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.buttonClipboard.Location = new System.Drawing.Point(8, 16);
			this.buttonClipboard.Name = "buttonClipboard";
			this.buttonClipboard.Size = new System.Drawing.Size(152, 23);
			this.buttonClipboard.TabIndex = 2;
			this.buttonClipboard.Text = "Copy to clipboard";
			this.buttonClipboard.Click += new System.EventHandler(this.buttonClipboard_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.buttonSave.Location = new System.Drawing.Point(168, 16);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(136, 23);
			this.buttonSave.TabIndex = 0;
			this.buttonSave.Text = "Save to file...";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "txt";
			this.saveFileDialog.Filter = "Text Files|*.txt";
			this.saveFileDialog.RestoreDirectory = true;
			// 
			// DebugView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 13);
			this.ClientSize = new System.Drawing.Size(736, 354);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "DebugView";
			this.Text = "Fabrikam DebugView";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DebugView_Closing);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DebugView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!DesignMode)
			{
				Debug.Listeners.Remove(_listener);
			}
			// Clearing the static lets Start open a fresh window after this one closes.
			_instance = null;
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			textBox.Text = string.Empty;
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				Stream stream;
				if ((stream= saveFileDialog.OpenFile())!=null)
				{
					// The file receives the UTF-8 bytes of the header followed by the text box
					// contents.
					byte[] buffer= Encoding.UTF8.GetBytes(PrepareLog());
					stream.Write(buffer, 0, buffer.Length);
					stream.Close();
				}
			}
		}

		private void buttonClipboard_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetDataObject(PrepareLog(), true);
		}

		private string PrepareLog()
		{
			// The header is the long date and time, _info, the CLR version and the OS version,
			// each on its own line, then a blank line before the log text.
			StringBuilder log= new StringBuilder();
		
			log.Append(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
			log.Append(Environment.NewLine);
			log.Append(_info);
			
			log.Append(Environment.NewLine);
			log.Append("CLR: " + Environment.Version);
			log.Append(Environment.NewLine);
			log.Append("OS: " + Environment.OSVersion);
			log.Append(Environment.NewLine);
			log.Append(Environment.NewLine);
		
			log.Append(textBox.Text);
			return log.ToString();
		}

		private void checkBoxStayOnTop_CheckedChanged(object sender, System.EventArgs e)
		{
			// TopMost follows the check box directly.
			TopMost= checkBoxStayOnTop.Checked;
		}
	}
}
