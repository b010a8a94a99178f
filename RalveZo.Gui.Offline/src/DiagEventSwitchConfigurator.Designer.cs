namespace RalveZo.Gui.Offline
{
    partial class DiagEventSwitchConfigurator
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
            if (disposing && components != null)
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
            this.comboboxConfDiagnosis = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxConfStatus = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.pictureboxDiagStatus = new PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox();
            this.labelSettingsHiddenHint = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxConfDiagnosis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxConfStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxDiagStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSettingsHiddenHint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // comboboxConfDiagnosis
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.comboboxConfDiagnosis, true);
            this.comboboxConfDiagnosis.AutoSize = true;
            this.comboboxConfDiagnosis.ComboboxOptions.Size = new System.Drawing.Size(296, 21);
            this.comboboxConfDiagnosis.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxConfDiagnosis.LabelSettings.Width = 160;
            this.comboboxConfDiagnosis.Location = new System.Drawing.Point(0, 20);
            this.comboboxConfDiagnosis.Name = "comboboxConfDiagnosis";
            this.comboboxConfDiagnosis.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(20, 0, 0, 4);
            this.comboboxConfDiagnosis.RootPathProvider = this;
            this.comboboxConfDiagnosis.Size = new System.Drawing.Size(508, 25);
            this.comboboxConfDiagnosis.TabIndex = 1;
            // 
            // comboboxConfStatus
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.comboboxConfStatus, true);
            this.comboboxConfStatus.AutoSize = true;
            this.comboboxConfStatus.ComboboxOptions.Size = new System.Drawing.Size(296, 21);
            this.comboboxConfStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxConfStatus.LabelSettings.Width = 160;
            this.comboboxConfStatus.Location = new System.Drawing.Point(0, 45);
            this.comboboxConfStatus.Name = "comboboxConfStatus";
            this.comboboxConfStatus.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(20, 0, 0, 0);
            this.comboboxConfStatus.RootPathProvider = this;
            this.comboboxConfStatus.Size = new System.Drawing.Size(508, 21);
            this.comboboxConfStatus.TabIndex = 2;
            // 
            // pictureboxDiagStatus
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.pictureboxDiagStatus, true);
            this.pictureboxDiagStatus.AutoSize = true;
            this.pictureboxDiagStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureboxDiagStatus.LabelSettings.Text = PrireLin.Frameworks.GUIBase.LabelText.Automatic;
            this.pictureboxDiagStatus.LabelSettings.Width = 180;
            this.pictureboxDiagStatus.Location = new System.Drawing.Point(0, 0);
            this.pictureboxDiagStatus.Name = "pictureboxDiagStatus";
            this.pictureboxDiagStatus.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
            this.pictureboxDiagStatus.RootPathProvider = this;
            this.pictureboxDiagStatus.Size = new System.Drawing.Size(508, 20);
            this.pictureboxDiagStatus.SubImageIdentifier = "x16";
            this.pictureboxDiagStatus.TabIndex = 0;
            // 
            // labelSettingsHiddenHint
            // 
            this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelSettingsHiddenHint, true);
            this.labelSettingsHiddenHint.AutoSize = true;
            this.labelSettingsHiddenHint.Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.AdvancedLabelOptions)(this.labelSettingsHiddenHint.LabelOptions)).MultiLine = true;
            this.labelSettingsHiddenHint.LabelOptions.Size = new System.Drawing.Size(296, 13);
            this.labelSettingsHiddenHint.LabelSettings.Width = 160;
            this.labelSettingsHiddenHint.Location = new System.Drawing.Point(0, 66);
            this.labelSettingsHiddenHint.Name = "labelSettingsHiddenHint";
            this.labelSettingsHiddenHint.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(20, 0, 0, 0);
            this.labelSettingsHiddenHint.RootPathProvider = this;
            this.labelSettingsHiddenHint.Size = new System.Drawing.Size(508, 16);
            this.labelSettingsHiddenHint.TabIndex = 3;
            // 
            // DiagEventSwitchConfigurator
            // 
            this.Controls.Add(this.labelSettingsHiddenHint);
            this.Controls.Add(this.comboboxConfStatus);
            this.Controls.Add(this.comboboxConfDiagnosis);
            this.Controls.Add(this.pictureboxDiagStatus);
            this.Name = "DiagEventSwitchConfigurator";
            this.Size = new System.Drawing.Size(508, 102);
            ((System.ComponentModel.ISupportInitialize)(this.comboboxConfDiagnosis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxConfStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxDiagStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSettingsHiddenHint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxConfDiagnosis;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxConfStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.EnumPicturebox pictureboxDiagStatus;
        private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelSettingsHiddenHint;
    }
}
