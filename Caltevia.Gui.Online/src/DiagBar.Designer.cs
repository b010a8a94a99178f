namespace Caltevia.Gui.Online
{
	partial class DiagBar
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.valueRangesBar = new PrireLin.Components.GUI.NativeControls.ValueRangesBar();
			((System.ComponentModel.ISupportInitialize)(this.valueRangesBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// valueRangesBar
			// 
			this.valueRangesBar.AutoSize = true;
			this.valueRangesBar.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.valueRangesBar.BarColor = System.Drawing.Color.Khaki;
			this.valueRangesBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.valueRangesBar.Location = new System.Drawing.Point(182, 0);
			this.valueRangesBar.Name = "valueRangesBar";
			this.valueRangesBar.Size = new System.Drawing.Size(370, 13);
			this.valueRangesBar.TabIndex = 0;
			// 
			// DiagBar
			// 
			this.Controls.Add(this.valueRangesBar);
			this.Name = "DiagBar";
			((System.ComponentModel.ISupportInitialize)(this.valueRangesBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private PrireLin.Components.GUI.NativeControls.ValueRangesBar valueRangesBar;
	}
}
