namespace RalveZo.Gui.Online
{
	partial class IdentificationAreaOnline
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
			this.panel2ndColumn = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.pictureDeviceDiagnosis = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
			this.panel1stColumn = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.labelTag = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceDesription = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelDeviceID = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.panelContent.SuspendLayout();
			this.panel2ndColumn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureDeviceDiagnosis)).BeginInit();
			this.panel1stColumn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelTag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceDesription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceID)).BeginInit();
			this.SuspendLayout();
			// 
			// panelContent
			// 
			this.panelContent.AutoSize = true;
			this.panelContent.Controls.Add(this.panel2ndColumn);
			this.panelContent.Controls.Add(this.panel1stColumn);
			this.panelContent.Location = new System.Drawing.Point(108, 19);
			this.panelContent.MaximumSize = new System.Drawing.Size(650, 0);
			this.panelContent.MinimumSize = new System.Drawing.Size(370, 0);
			this.panelContent.Size = new System.Drawing.Size(650, 47);
			// 
			// panel2ndColumn
			// 
			this.panel2ndColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panel2ndColumn.AutoSize = true;
			this.panel2ndColumn.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
			this.panel2ndColumn.Controls.Add(this.pictureDeviceDiagnosis);
			this.panel2ndColumn.Location = new System.Drawing.Point(490, 0);
			this.panel2ndColumn.Name = "panel2ndColumn";
			this.panel2ndColumn.Size = new System.Drawing.Size(160, 16);
			this.panel2ndColumn.TabIndex = 1;
			// 
			// pictureDeviceDiagnosis
			// 
			this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.pictureDeviceDiagnosis, true);
			this.pictureDeviceDiagnosis.AutoSize = true;
			this.pictureDeviceDiagnosis.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.NE107_STATUS_ARRAY.OverallStatus");
			this.pictureDeviceDiagnosis.DataPathValid = true;
			this.pictureDeviceDiagnosis.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureDeviceDiagnosis.LabelSettings.Width = 120;
			this.pictureDeviceDiagnosis.Location = new System.Drawing.Point(0, 0);
			this.pictureDeviceDiagnosis.Name = "pictureDeviceDiagnosis";
			this.pictureDeviceDiagnosis.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
			this.pictureDeviceDiagnosis.Size = new System.Drawing.Size(160, 16);
			this.pictureDeviceDiagnosis.TabIndex = 0;
			// 
			// panel1stColumn
			// 
			this.panel1stColumn.AutoSize = true;
			this.panel1stColumn.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.BothDirections;
			this.panel1stColumn.Controls.Add(this.labelTag);
			this.panel1stColumn.Controls.Add(this.labelDeviceDesription);
			this.panel1stColumn.Controls.Add(this.labelDeviceID);
			this.panel1stColumn.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1stColumn.Location = new System.Drawing.Point(0, 0);
			this.panel1stColumn.Margin = new System.Windows.Forms.Padding(0, 0, 192, 0);
			this.panel1stColumn.Name = "panel1stColumn";
			this.panel1stColumn.Size = new System.Drawing.Size(458, 47);
			this.panel1stColumn.TabIndex = 0;
			// 
			// labelTag
			// 
			this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelTag, true);
			this.labelTag.AutoSize = true;
			this.labelTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.StdBlockParameters.TAG_DESC");
			this.labelTag.DataPathValid = true;
			this.labelTag.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTag.LabelOptions.Size = new System.Drawing.Size(330, 13);
            this.labelTag.LabelSettings.Width = 120;
			this.labelTag.Location = new System.Drawing.Point(0, 34);
			this.labelTag.Name = "labelTag";
			this.labelTag.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
			this.labelTag.Size = new System.Drawing.Size(458, 13);
			this.labelTag.TabIndex = 5;
			// 
			// labelDeviceDesription
			// 
			this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceDesription, true);
			this.labelDeviceDesription.AutoSize = true;
			this.labelDeviceDesription.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DeviceDescription_Static");
			this.labelDeviceDesription.DataPathValid = true;
			this.labelDeviceDesription.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeviceDesription.LabelOptions.Size = new System.Drawing.Size(330, 13);
			this.labelDeviceDesription.LabelSettings.Width = 120;
			this.labelDeviceDesription.Location = new System.Drawing.Point(0, 17);
			this.labelDeviceDesription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.labelDeviceDesription.Name = "labelDeviceDesription";
			this.labelDeviceDesription.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
			this.labelDeviceDesription.Size = new System.Drawing.Size(458, 13);
			this.labelDeviceDesription.TabIndex = 6;
			// 
			// labelDeviceID
			// 
			this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceID, true);
			this.labelDeviceID.AutoSize = true;
			this.labelDeviceID.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DEVICE_ID");
			this.labelDeviceID.DataPathValid = true;
			this.labelDeviceID.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeviceID.LabelOptions.Size = new System.Drawing.Size(330, 13);
			this.labelDeviceID.LabelSettings.Width = 120;
			this.labelDeviceID.Location = new System.Drawing.Point(0, 0);
			this.labelDeviceID.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.labelDeviceID.Name = "labelDeviceID";
			this.labelDeviceID.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
			this.labelDeviceID.Size = new System.Drawing.Size(458, 13);
			this.labelDeviceID.TabIndex = 4;
			// 
			// IdentificationAreaOnline
			// 
			this.Name = "IdentificationAreaOnline";
			this.Size = new System.Drawing.Size(962, 86);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.panel2ndColumn.ResumeLayout(false);
			this.panel2ndColumn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureDeviceDiagnosis)).EndInit();
			this.panel1stColumn.ResumeLayout(false);
			this.panel1stColumn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelTag)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceDesription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceID)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panel1stColumn;
		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelTag;
		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceDesription;
		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceID;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panel2ndColumn;
		private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox pictureDeviceDiagnosis;
	}
}
