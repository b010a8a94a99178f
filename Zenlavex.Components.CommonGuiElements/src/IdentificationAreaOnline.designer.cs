#pragma warning disable 1591

namespace Zenlavex.Components.CommonGuiElements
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

        /// <summary>
        /// Die Methode HideSegmentAndSystemStatus() wird aus der Client-Applikation
        /// aufgerufen um den Status anzuzeigen - außerhalb des Messmodus (z.B. Identifikationsmodus)
        /// mit dem Methoden-Aufruf wird die Anzeige des Status ausgeblendet.
        /// </summary>
        public void HideSegmentAndSystemStatus()
        {
            /// nichts ist zu sehen, die Segmente nicht mehr initialisiert und nicht mehr ansprechbar
            this.dataPathPanelDiagOverview.Visible = false;
            this.enumPictureboxSystemSummary.DataPathValid = false;
            this.enumPictureboxSeg1.DataPathValid = false;
            this.enumPictureboxSeg2.DataPathValid = false;
            this.enumPictureboxSeg3.DataPathValid = false;
            this.enumPictureboxSeg4.DataPathValid = false;
            /// die Anzeigegröße wird angepasst
            this.panelContent.MinimumSize = new System.Drawing.Size(this.panelContent.MinimumSize.Width - this.dataPathPanelDevInfo.Margin.Right,0);
            this.dataPathPanelDevInfo.Margin = new System.Windows.Forms.Padding(0);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.stringLabelDeviceTag = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.stringLabelDeviceName = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.dataPathPanelDevInfo = new PrireLin.Frameworks.GUIBase.DataPathPanel();
            this.universalLabelDescription = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.dataPathPanelDiagOverview = new PrireLin.Frameworks.GUIBase.DataPathPanel();
            this.templateSegmentStatus = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate();
            this.panelSegmentStatus = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.enumPictureboxSeg1 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.enumPictureboxSeg2 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.enumPictureboxSeg3 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.enumPictureboxSeg4 = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.templateSystemStatus = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate();
            this.enumPictureboxSystemSummary = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stringLabelDeviceTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stringLabelDeviceName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathPanelDevInfo)).BeginInit();
            this.dataPathPanelDevInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabelDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathPanelDiagOverview)).BeginInit();
            this.dataPathPanelDiagOverview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateSegmentStatus)).BeginInit();
            this.templateSegmentStatus.SuspendLayout();
            this.panelSegmentStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateSystemStatus)).BeginInit();
            this.templateSystemStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSystemSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this.dataPathPanelDevInfo);
            this.panelContent.Controls.Add(this.dataPathPanelDiagOverview);
            this.panelContent.Location = new System.Drawing.Point(108, 15);
            this.panelContent.MaximumSize = new System.Drawing.Size(700, 0);
            this.panelContent.MinimumSize = new System.Drawing.Size(460, 0);
            this.panelContent.Size = new System.Drawing.Size(700, 47);
            // 
            // stringLabelDeviceTag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.stringLabelDeviceTag, true);
            this.stringLabelDeviceTag.AutoSize = true;
            this.stringLabelDeviceTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Sk3DeviceInformation.TAG");
            this.stringLabelDeviceTag.DataPathValid = true;
            this.stringLabelDeviceTag.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.stringLabelDeviceTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.stringLabelDeviceTag.LabelOptions.Size = new System.Drawing.Size(270, 13);
            this.stringLabelDeviceTag.LabelSettings.Width = 130;
            this.stringLabelDeviceTag.Location = new System.Drawing.Point(0, 34);
            this.stringLabelDeviceTag.Name = "stringLabelDeviceTag";
            this.stringLabelDeviceTag.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.stringLabelDeviceTag.Size = new System.Drawing.Size(408, 13);
            this.stringLabelDeviceTag.TabIndex = 0;
            // 
            // stringLabelDeviceName
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.stringLabelDeviceName, true);
            this.stringLabelDeviceName.AutoSize = true;
            this.stringLabelDeviceName.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceTypeInformation.DeviceName");
            this.stringLabelDeviceName.DataPathValid = true;
            this.stringLabelDeviceName.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.stringLabelDeviceName.Dock = System.Windows.Forms.DockStyle.Top;
            this.stringLabelDeviceName.LabelOptions.Size = new System.Drawing.Size(270, 13);
            this.stringLabelDeviceName.LabelSettings.Width = 130;
            this.stringLabelDeviceName.Location = new System.Drawing.Point(0, 0);
            this.stringLabelDeviceName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.stringLabelDeviceName.Name = "stringLabelDeviceName";
            this.stringLabelDeviceName.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.stringLabelDeviceName.Size = new System.Drawing.Size(408, 13);
            this.stringLabelDeviceName.TabIndex = 1;
            // 
            // dataPathPanelDevInfo
            // 
            this.dataPathPanelDevInfo.AutoSize = true;
            this.dataPathPanelDevInfo.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
            this.dataPathPanelDevInfo.Controls.Add(this.stringLabelDeviceTag);
            this.dataPathPanelDevInfo.Controls.Add(this.universalLabelDescription);
            this.dataPathPanelDevInfo.Controls.Add(this.stringLabelDeviceName);
            this.dataPathPanelDevInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataPathPanelDevInfo.Location = new System.Drawing.Point(0, 0);
            this.dataPathPanelDevInfo.Margin = new System.Windows.Forms.Padding(0, 0, 292, 0);
            this.dataPathPanelDevInfo.Name = "dataPathPanelDevInfo";
            this.dataPathPanelDevInfo.Size = new System.Drawing.Size(408, 47);
            this.dataPathPanelDevInfo.TabIndex = 2;
            // 
            // universalLabelDescription
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.universalLabelDescription, true);
            this.universalLabelDescription.AutoSize = true;
            this.universalLabelDescription.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceTypeInformation.Description");
            this.universalLabelDescription.DataPathValid = true;
            this.universalLabelDescription.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.Automatic;
            this.universalLabelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.universalLabelDescription.LabelOptions.Size = new System.Drawing.Size(270, 13);
            this.universalLabelDescription.LabelSettings.Width = 130;
            this.universalLabelDescription.Location = new System.Drawing.Point(0, 17);
            this.universalLabelDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.universalLabelDescription.Name = "universalLabelDescription";
            this.universalLabelDescription.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.universalLabelDescription.Size = new System.Drawing.Size(408, 13);
            this.universalLabelDescription.TabIndex = 2;
            // 
            // dataPathPanelDiagOverview
            // 
            this.dataPathPanelDiagOverview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dataPathPanelDiagOverview.AutoSize = true;
            this.dataPathPanelDiagOverview.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
            this.dataPathPanelDiagOverview.Controls.Add(this.templateSegmentStatus);
            this.dataPathPanelDiagOverview.Controls.Add(this.templateSystemStatus);
            this.dataPathPanelDiagOverview.Location = new System.Drawing.Point(439, 0);
            this.dataPathPanelDiagOverview.Name = "dataPathPanelDiagOverview";
            this.dataPathPanelDiagOverview.Size = new System.Drawing.Size(260, 36);
            this.dataPathPanelDiagOverview.TabIndex = 3;
            // 
            // templateSegmentStatus
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.templateSegmentStatus, true);
            this.templateSegmentStatus.AutoSize = true;
            this.templateSegmentStatus.Controls.Add(this.panelSegmentStatus);
            this.templateSegmentStatus.DataState = PrireLin.Frameworks.GUIBase.DataState.NotModified;
            this.templateSegmentStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateSegmentStatus.LabelSettings.FixedText = "Segment Status";
            this.templateSegmentStatus.LabelSettings.Width = 120;
            this.templateSegmentStatus.Location = new System.Drawing.Point(0, 20);
            this.templateSegmentStatus.Name = "templateSegmentStatus";
            this.templateSegmentStatus.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.templateSegmentStatus.Size = new System.Drawing.Size(260, 16);
            this.templateSegmentStatus.TabIndex = 8;
            // 
            // panelSegmentStatus
            // 
            this.panelSegmentStatus.AutoSize = true;
            this.panelSegmentStatus.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
            this.panelSegmentStatus.Controls.Add(this.enumPictureboxSeg1);
            this.panelSegmentStatus.Controls.Add(this.enumPictureboxSeg2);
            this.panelSegmentStatus.Controls.Add(this.enumPictureboxSeg3);
            this.panelSegmentStatus.Controls.Add(this.enumPictureboxSeg4);
            this.panelSegmentStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSegmentStatus.Location = new System.Drawing.Point(128, 0);
            this.panelSegmentStatus.Name = "panelSegmentStatus";
            this.panelSegmentStatus.Size = new System.Drawing.Size(132, 16);
            this.panelSegmentStatus.TabIndex = 3;
            // 
            // enumPictureboxSeg1
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.enumPictureboxSeg1, true);
            this.enumPictureboxSeg1.AutoSize = true;
            this.enumPictureboxSeg1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[0].SummaryStatus");
            this.enumPictureboxSeg1.DataPathValid = true;
            this.enumPictureboxSeg1.LabelSettings.Visible = false;
            this.enumPictureboxSeg1.Location = new System.Drawing.Point(0, 0);
            this.enumPictureboxSeg1.Name = "enumPictureboxSeg1";
            this.enumPictureboxSeg1.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.enumPictureboxSeg1.Size = new System.Drawing.Size(32, 16);
            this.enumPictureboxSeg1.TabIndex = 2;
            // 
            // enumPictureboxSeg2
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.enumPictureboxSeg2, true);
            this.enumPictureboxSeg2.AutoSize = true;
            this.enumPictureboxSeg2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[1].SummaryStatus");
            this.enumPictureboxSeg2.DataPathValid = true;
            this.enumPictureboxSeg2.LabelSettings.Visible = false;
            this.enumPictureboxSeg2.Location = new System.Drawing.Point(32, 0);
            this.enumPictureboxSeg2.Name = "enumPictureboxSeg2";
            this.enumPictureboxSeg2.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.enumPictureboxSeg2.Size = new System.Drawing.Size(32, 16);
            this.enumPictureboxSeg2.TabIndex = 4;
            // 
            // enumPictureboxSeg3
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.enumPictureboxSeg3, true);
            this.enumPictureboxSeg3.AutoSize = true;
            this.enumPictureboxSeg3.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[2].SummaryStatus");
            this.enumPictureboxSeg3.DataPathValid = true;
            this.enumPictureboxSeg3.LabelSettings.Visible = false;
            this.enumPictureboxSeg3.Location = new System.Drawing.Point(64, 0);
            this.enumPictureboxSeg3.Name = "enumPictureboxSeg3";
            this.enumPictureboxSeg3.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.enumPictureboxSeg3.Size = new System.Drawing.Size(32, 16);
            this.enumPictureboxSeg3.TabIndex = 5;
            // 
            // enumPictureboxSeg4
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.enumPictureboxSeg4, true);
            this.enumPictureboxSeg4.AutoSize = true;
            this.enumPictureboxSeg4.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Segment[3].SummaryStatus");
            this.enumPictureboxSeg4.DataPathValid = true;
            this.enumPictureboxSeg4.LabelSettings.Visible = false;
            this.enumPictureboxSeg4.Location = new System.Drawing.Point(96, 0);
            this.enumPictureboxSeg4.Name = "enumPictureboxSeg4";
            this.enumPictureboxSeg4.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.enumPictureboxSeg4.Size = new System.Drawing.Size(32, 16);
            this.enumPictureboxSeg4.TabIndex = 6;
            // 
            // templateSystemStatus
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.templateSystemStatus, true);
            this.templateSystemStatus.AutoSize = true;
            this.templateSystemStatus.Controls.Add(this.enumPictureboxSystemSummary);
            this.templateSystemStatus.DataState = PrireLin.Frameworks.GUIBase.DataState.NotModified;
            this.templateSystemStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateSystemStatus.LabelSettings.FixedText = "System Status";
            this.templateSystemStatus.LabelSettings.Width = 120;
            this.templateSystemStatus.Location = new System.Drawing.Point(0, 0);
            this.templateSystemStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.templateSystemStatus.Name = "templateSystemStatus";
            this.templateSystemStatus.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.templateSystemStatus.Size = new System.Drawing.Size(260, 16);
            this.templateSystemStatus.TabIndex = 7;
            // 
            // enumPictureboxSystemSummary
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.enumPictureboxSystemSummary, true);
            this.enumPictureboxSystemSummary.AutoSize = true;
            this.enumPictureboxSystemSummary.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SystemDiagnosis.SummaryStatus");
            this.enumPictureboxSystemSummary.DataPathValid = true;
            this.enumPictureboxSystemSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.enumPictureboxSystemSummary.LabelSettings.Visible = false;
            this.enumPictureboxSystemSummary.Location = new System.Drawing.Point(128, 0);
            this.enumPictureboxSystemSummary.Name = "enumPictureboxSystemSummary";
            this.enumPictureboxSystemSummary.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.enumPictureboxSystemSummary.Size = new System.Drawing.Size(132, 16);
            this.enumPictureboxSystemSummary.TabIndex = 0;
            // 
            // IdentificationAreaOnline
            // 
            this.Name = "IdentificationAreaOnline";
            this.Size = new System.Drawing.Size(960, 78);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stringLabelDeviceTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stringLabelDeviceName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathPanelDevInfo)).EndInit();
            this.dataPathPanelDevInfo.ResumeLayout(false);
            this.dataPathPanelDevInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.universalLabelDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathPanelDiagOverview)).EndInit();
            this.dataPathPanelDiagOverview.ResumeLayout(false);
            this.dataPathPanelDiagOverview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.templateSegmentStatus)).EndInit();
            this.templateSegmentStatus.ResumeLayout(false);
            this.templateSegmentStatus.PerformLayout();
            this.panelSegmentStatus.ResumeLayout(false);
            this.panelSegmentStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSeg4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateSystemStatus)).EndInit();
            this.templateSystemStatus.ResumeLayout(false);
            this.templateSystemStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enumPictureboxSystemSummary)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Vom Komponenten-Designer generierter Code


        #region Members

        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel stringLabelDeviceTag;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel stringLabelDeviceName;
        private PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelDevInfo;
        private PrireLin.Frameworks.GUIBase.DataPathPanel dataPathPanelDiagOverview;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSystemSummary;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSeg1;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSeg2;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSeg3;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox enumPictureboxSeg4;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel universalLabelDescription;    
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate templateSystemStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplate templateSegmentStatus;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelSegmentStatus;

        #endregion Members

    }
}
#pragma warning restore 1591
