/*
 * Shows the scan's path as a backslash path in a label, shortened to fit, with the full path as
 * the label's tooltip. OnSetScanEngine builds the path once from the engine's first node, and
 * every resize fits it again through SetPathText.
 */
using PWBaseAddin;
using PWBaseAddin.TopologyScan.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PWTopologyScan.Controls
{
	public class ctrlScanPath : ctrlScanBase
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox frameScanPath;
		private System.Windows.Forms.Label lblScanPath;
		private System.Windows.Forms.ToolTip toolTip;

		string m_HostPc = "HOST PC";
		string m_ScanPath = "";






		public ctrlScanPath()
		{
			InitializeComponent();
		}




		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}




		protected override void OnSetScanEngine()
		{
			IQuaneVelProjectNode quaneVelProjectNode;


			// Starts from node 0, so the engine must hold at least one node. The walk climbs
			// through each node's first parent and prepends only Device captions. For example,
			// Device D1 under a non-device node under Device GW gives "\GW\D1", and then "\HOST
			// PC\GW\D1".
			quaneVelProjectNode = this.ScanEngine.GetNode(0).ProjectNode;
			base.OnSetScanEngine();
			while (quaneVelProjectNode != null)
			{
				if (quaneVelProjectNode.NodeTyp == QuaneVelEnumProjectNodeTyp.Device)
				{
					m_ScanPath = "\\" + quaneVelProjectNode.Caption + m_ScanPath;
				}

				if (quaneVelProjectNode.Parents.Count > 0)
				{
					quaneVelProjectNode = quaneVelProjectNode.Parents[0];
				}
				else
				{
					quaneVelProjectNode = null;
				}
			}

			m_ScanPath = "\\" + m_HostPc + m_ScanPath;
			toolTip.SetToolTip(lblScanPath, m_ScanPath);
			SetPathText();
		}




		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			SetPathText();
		}




		private void SetPathText()
		{
			string path;
			System.Drawing.SizeF retsize;
			int width;
			string shorten1;
			string shorten2;
			int count;


			// A resize from the base's layout comes before this control's own InitializeComponent.
			if (lblScanPath == null) return;
			path = m_ScanPath;
			// Paths of eight characters or fewer are shown whole. A longer path that measures
			// wider than the label's inner width is cut from the middle. The halves lose one
			// character in turn, the first half when both are equal, and are joined by " ... ".
			// This stops when the text fits or eight characters remain, so 20 characters go 10+10,
			// 9+10, 9+9, down to 4+4 at most.
			if (path.Length > 8)
			{
				using (System.Drawing.Graphics g = this.CreateGraphics())
				{
					width = lblScanPath.Width - lblScanPath.Padding.Left - lblScanPath.Padding.Right;
					retsize = g.MeasureString(path, lblScanPath.Font);
					if (retsize.Width > width)
					{
						shorten1 = path.Substring(0, path.Length / 2);
						shorten2 = path.Substring(shorten1.Length);
						while (true)
						{
							if (shorten1.Length == shorten2.Length)
							{
								shorten1 = shorten1.Substring(0, shorten1.Length - 1);
							}
							else
							{
								shorten2 = shorten2.Substring(1);
							}
							path = shorten1 + " ... " + shorten2;
							retsize = g.MeasureString(shorten1 + " ... " + shorten2, lblScanPath.Font);
							count = shorten1.Length + shorten2.Length;

							if (retsize.Width < width) break;
							if (count <= 8) break;
						}
					}
				}
			}
			lblScanPath.Text = path;
		}




		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.frameScanPath = new System.Windows.Forms.GroupBox();
			this.lblScanPath = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.frameScanPath.SuspendLayout();
			this.SuspendLayout();
			// 
			// frameScanPath
			// 
			this.frameScanPath.Controls.Add(this.lblScanPath);
			this.frameScanPath.Dock = System.Windows.Forms.DockStyle.Fill;
			this.frameScanPath.Location = new System.Drawing.Point(0, 0);
			this.frameScanPath.Name = "frameScanPath";
			this.frameScanPath.Size = new System.Drawing.Size(416, 46);
			this.frameScanPath.TabIndex = 0;
			this.frameScanPath.TabStop = false;
			this.frameScanPath.Text = "Scan Path";
			// 
			// lblScanPath
			// 
			this.lblScanPath.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblScanPath.Location = new System.Drawing.Point(3, 16);
			this.lblScanPath.Margin = new System.Windows.Forms.Padding(0);
			this.lblScanPath.Name = "lblScanPath";
			this.lblScanPath.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.lblScanPath.Size = new System.Drawing.Size(410, 27);
			this.lblScanPath.TabIndex = 0;
			this.lblScanPath.Tag = "NOLANG";
			this.lblScanPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblScanPath.UseMnemonic = false;
			// 
			// ctrlScanPath
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.frameScanPath);
			this.Name = "ctrlScanPath";
			this.Size = new System.Drawing.Size(416, 46);
			this.frameScanPath.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
