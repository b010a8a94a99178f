namespace Caltevia.Gui.Online
    {
    partial class IdentificationAreaOnline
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.labelDeviceID = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelTag = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.labelDeviceDesription = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceDesription)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this.labelTag);
            this.panelContent.Controls.Add(this.labelDeviceDesription);
            this.panelContent.Controls.Add(this.labelDeviceID);
            this.panelContent.Location = new System.Drawing.Point(108, 19);
            this.panelContent.MinimumSize = new System.Drawing.Size(170, 0);
            this.panelContent.Size = new System.Drawing.Size(520, 47);
            // 
            // labelDeviceID
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceID, true);
            this.labelDeviceID.AutoSize = true;
            this.labelDeviceID.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DEVICE_ID");
            this.labelDeviceID.DataPathValid = true;
            this.labelDeviceID.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceID.LabelOptions.Size = new System.Drawing.Size(392, 13);
            this.labelDeviceID.LabelSettings.Width = 120;
            this.labelDeviceID.Location = new System.Drawing.Point(0, 0);
            this.labelDeviceID.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelDeviceID.Name = "labelDeviceID";
            this.labelDeviceID.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.labelDeviceID.Size = new System.Drawing.Size(520, 13);
            this.labelDeviceID.TabIndex = 0;
            // 
            // labelTag
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelTag, true);
            this.labelTag.AutoSize = true;
            this.labelTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.StdBlockParameters.TAG_DESC");
            this.labelTag.DataPathValid = true;
            this.labelTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTag.LabelOptions.Size = new System.Drawing.Size(392, 13);
            this.labelTag.LabelSettings.Width = 120;
            this.labelTag.Location = new System.Drawing.Point(0, 34);
            this.labelTag.Name = "labelTag";
            this.labelTag.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.labelTag.Size = new System.Drawing.Size(520, 13);
            this.labelTag.TabIndex = 2;
            // 
            // labelDeviceDesription
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceDesription, true);
            this.labelDeviceDesription.AutoSize = true;
            this.labelDeviceDesription.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DeviceDescription_Static");
            this.labelDeviceDesription.DataPathValid = true;
            this.labelDeviceDesription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceDesription.LabelOptions.Size = new System.Drawing.Size(392, 13);
            this.labelDeviceDesription.LabelSettings.Width = 120;
            this.labelDeviceDesription.Location = new System.Drawing.Point(0, 17);
            this.labelDeviceDesription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelDeviceDesription.Name = "labelDeviceDesription";
            this.labelDeviceDesription.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.labelDeviceDesription.Size = new System.Drawing.Size(520, 13);
            this.labelDeviceDesription.TabIndex = 3;
            // 
            // IdentificationAreaOnline
            // 
            this.Name = "IdentificationAreaOnline";
            this.Size = new System.Drawing.Size(736, 86);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelDeviceDesription)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        #endregion

        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceID;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelTag;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceDesription;

        }
    }
