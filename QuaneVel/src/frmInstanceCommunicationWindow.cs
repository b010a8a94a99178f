/*
 * Hosts the hidden, off-screen window that a second process finds by its title, which is the mutex
 * name followed by a fixed suffix. For message 74 it reads LParam as modInstance.CopyDataStruct,
 * reads its data as a Unicode string and queues PWPO's single-instance callback with it through
 * BeginInvoke. All other messages go to the base handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PWID.Interfaces;

namespace QuaneVel
{
	public class frmInstanceCommunicationWindow : Form
	{
		public frmInstanceCommunicationWindow(string singleinstancemutexid)
		{
			this.InitializeComponent();
			// An empty name falls back to the same fixed identifier Initialize uses when there is
			// no frame connector.
			if (string.IsNullOrEmpty(singleinstancemutexid))
			{
				singleinstancemutexid = "{FB2174FA-FDAF-45E6-93F9-28415343E698}";
			}
			base.Text = singleinstancemutexid + base.Text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.SuspendLayout();
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(116, 14);
			base.Location = new Point(-10000, -10000);
			base.Name = "frmInstanceCommunicationWindow";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.Manual;
			this.Text = "######QUANEVEL######";
			this.ResumeLayout(false);
		}

		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			if (msg != 74)
			{
				base.WndProc(ref m);
				return;
			}
			object copyData = Marshal.PtrToStructure(m.LParam, typeof(modInstance.CopyDataStruct));
			modInstance.CopyDataStruct copyDataStruct = (modInstance.CopyDataStruct)((copyData != null) ? copyData : default(modInstance.CopyDataStruct));
			string parameter = Marshal.PtrToStringUni(copyDataStruct.lpData);
			IQuaneVelGUIThreadInvoker pwpo = modGlobalVariables.PWPO;
			Action<string> method = new Action<string>(modGlobalVariables.PWPO.DoOnSingleInstanceActivatedCallback);
			pwpo.BeginInvoke(method, new object[]
			{
				parameter
			});
		}

		private IContainer components;
	}
}
