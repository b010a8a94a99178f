namespace RalveZo.Gui.Online
{
	partial class DialogChannelSyncProgress
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Initializes the component.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.apngPictureBox = new PrireLin.Components.GUI.NativeControls.APNGPictureBox();
            this.labelText = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.apngPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // apngPictureBox
            // 
            this.apngPictureBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.apngPictureBox.Location = new System.Drawing.Point(8, 8);
            this.apngPictureBox.Name = "apngPictureBox";
            this.apngPictureBox.Size = new System.Drawing.Size(384, 92);
            this.apngPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // labelText
            // 
            this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelText, true);
            this.labelText.AutoSize = true;
            this.labelText.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
            this.labelText.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelText.Location = new System.Drawing.Point(8, 100);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(384, 3);
            this.labelText.TabIndex = 1;
            this.labelText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // DialogChannelSyncProgress
            // 
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.apngPictureBox);
            this.Name = "DialogChannelSyncProgress";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(400, 160);
            ((System.ComponentModel.ISupportInitialize)(this.apngPictureBox)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private PrireLin.Components.GUI.NativeControls.APNGPictureBox apngPictureBox;
		private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelText;
	}
}
