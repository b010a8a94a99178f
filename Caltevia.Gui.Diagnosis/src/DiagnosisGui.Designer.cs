namespace Caltevia.Gui.Diagnosis
{
    public partial class DiagnosisGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.identificationAreaOnline = new Caltevia.Gui.Online.IdentificationAreaOnline();
            this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
            this.panelDiagnosis = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.diagnosisDevice = new ChannelDiagnosis();
            this.diagnosisChannel1 = new ChannelDiagnosis();
            this.diagnosisChannel2 = new ChannelDiagnosis();
            this.diagnosisChannel3 = new ChannelDiagnosis();
            this.diagnosisChannel4 = new ChannelDiagnosis();
            this.diagnosisChannel5 = new ChannelDiagnosis();
            this.diagnosisChannel6 = new ChannelDiagnosis();
            this.diagnosisChannel7 = new ChannelDiagnosis();
            this.diagnosisChannel8 = new ChannelDiagnosis();
            this.diagnosisChannel9 = new ChannelDiagnosis();
            this.diagnosisChannel10 = new ChannelDiagnosis();
            this.diagnosisChannel11 = new ChannelDiagnosis();
            this.diagnosisChannel12 = new ChannelDiagnosis();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            this.panelDiagnosis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel12)).BeginInit();
            this.SuspendLayout();
            // 
            // guiManager
            // 
            this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
            // 
            // interactionManager
            // 
            this.interactionManager.CancelControl = this.actionArea;
            this.interactionManager.DefaultControl = this.actionArea;
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSize = true;
            this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline);
            this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
            // 
            // panelUserToolbar
            // 
            this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
            // 
            // panelContent
            // 
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelContent.Controls.Add(this.panelDiagnosis);
            this.panelContent.Location = new System.Drawing.Point(0, 93);
            this.panelContent.Size = new System.Drawing.Size(1024, 607);
            // 
            // panelActionArea
            // 
            this.panelActionArea.AutoSize = true;
            this.panelActionArea.Controls.Add(this.actionArea);
            this.panelActionArea.Location = new System.Drawing.Point(0, 700);
            this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
            // 
            // identificationAreaOnline
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline, true);
            this.identificationAreaOnline.AutoSize = true;
            this.identificationAreaOnline.Dock = System.Windows.Forms.DockStyle.Top;
            this.identificationAreaOnline.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline, true);
            this.identificationAreaOnline.Name = "identificationAreaOnline";
            this.identificationAreaOnline.Size = new System.Drawing.Size(1024, 58);
            this.identificationAreaOnline.TabIndex = 0;
            // 
            // actionArea
            // 
            this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.CloseOnly;
            this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
            this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionArea.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            this.actionArea.Size = new System.Drawing.Size(1024, 45);
            this.actionArea.TabIndex = 0;
            // 
            // panelDiagnosis
            // 
            this.panelDiagnosis.AutoSize = true;
            this.panelDiagnosis.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel12);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel11);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel10);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel9);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel8);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel7);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel6);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel5);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel4);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel3);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel2);
            this.panelDiagnosis.Controls.Add(this.diagnosisChannel1);
            this.panelDiagnosis.Controls.Add(this.diagnosisDevice);
            this.panelDiagnosis.Location = new System.Drawing.Point(8, 8);
            this.panelDiagnosis.Name = "panelDiagnosis";
            this.panelDiagnosis.Size = new System.Drawing.Size(800, 42);
            this.panelDiagnosis.TabIndex = 0;
            // 
            // diagnosisDevice
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisDevice, true);
            this.diagnosisDevice.AutoSize = true;
            this.diagnosisDevice.Channel = -1;
            this.diagnosisDevice.DataPathValid = true;
            this.diagnosisDevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisDevice.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisDevice, true);
            this.diagnosisDevice.Name = "diagnosisDevice";
            this.diagnosisDevice.Size = new System.Drawing.Size(800, 42);
            this.diagnosisDevice.TabIndex = 0;
            // 
            // diagnosisChannel1
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel1, true);
            this.diagnosisChannel1.AutoSize = true;
            this.diagnosisChannel1.Channel = 0;
            this.diagnosisChannel1.DataPathValid = true;
            this.diagnosisChannel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel1.Location = new System.Drawing.Point(0, 42);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel1, true);
            this.diagnosisChannel1.Name = "diagnosisChannel1";
            this.diagnosisChannel1.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel1.TabIndex = 1;
            this.diagnosisChannel1.Visible = false;
            // 
            // diagnosisChannel2
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel2, true);
            this.diagnosisChannel2.AutoSize = true;
            this.diagnosisChannel2.Channel = 1;
            this.diagnosisChannel2.DataPathValid = true;
            this.diagnosisChannel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel2.Location = new System.Drawing.Point(0, 42);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel2, true);
            this.diagnosisChannel2.Name = "diagnosisChannel2";
            this.diagnosisChannel2.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel2.TabIndex = 2;
            this.diagnosisChannel2.Visible = false;
            // 
            // diagnosisChannel3
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel3, true);
            this.diagnosisChannel3.AutoSize = true;
            this.diagnosisChannel3.Channel = 2;
            this.diagnosisChannel3.DataPathValid = true;
            this.diagnosisChannel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel3.Location = new System.Drawing.Point(0, 42);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel3, true);
            this.diagnosisChannel3.Name = "diagnosisChannel3";
            this.diagnosisChannel3.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel3.TabIndex = 3;
            this.diagnosisChannel3.Visible = false;
            // 
            // diagnosisChannel4
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel4, true);
            this.diagnosisChannel4.AutoSize = true;
            this.diagnosisChannel4.Channel = 3;
            this.diagnosisChannel4.DataPathValid = true;
            this.diagnosisChannel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel4.Location = new System.Drawing.Point(0, 42);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel4, true);
            this.diagnosisChannel4.Name = "diagnosisChannel4";
            this.diagnosisChannel4.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel4.TabIndex = 4;
            this.diagnosisChannel4.Visible = false;
            // 
            // diagnosisChannel5
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel5, true);
            this.diagnosisChannel5.AutoSize = true;
            this.diagnosisChannel5.Channel = 4;
            this.diagnosisChannel5.DataPathValid = true;
            this.diagnosisChannel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel5.Location = new System.Drawing.Point(0, 42);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel5, true);
            this.diagnosisChannel5.Name = "diagnosisChannel5";
            this.diagnosisChannel5.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel5.TabIndex = 5;
            this.diagnosisChannel5.Visible = false;
            // 
            // diagnosisChannel6
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel6, true);
            this.diagnosisChannel6.AutoSize = true;
            this.diagnosisChannel6.Channel = 5;
            this.diagnosisChannel6.DataPathValid = true;
            this.diagnosisChannel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel6.Location = new System.Drawing.Point(0, 84);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel6, true);
            this.diagnosisChannel6.Name = "diagnosisChannel6";
            this.diagnosisChannel6.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel6.TabIndex = 6;
            this.diagnosisChannel6.Visible = false;
            // 
            // diagnosisChannel7
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel7, true);
            this.diagnosisChannel7.AutoSize = true;
            this.diagnosisChannel7.Channel = 6;
            this.diagnosisChannel7.DataPathValid = true;
            this.diagnosisChannel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel7.Location = new System.Drawing.Point(0, 126);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel7, true);
            this.diagnosisChannel7.Name = "diagnosisChannel7";
            this.diagnosisChannel7.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel7.TabIndex = 7;
            this.diagnosisChannel7.Visible = false;
            // 
            // diagnosisChannel8
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel8, true);
            this.diagnosisChannel8.AutoSize = true;
            this.diagnosisChannel8.Channel = 7;
            this.diagnosisChannel8.DataPathValid = true;
            this.diagnosisChannel8.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel8.Location = new System.Drawing.Point(0, 168);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel8, true);
            this.diagnosisChannel8.Name = "diagnosisChannel8";
            this.diagnosisChannel8.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel8.TabIndex = 8;
            this.diagnosisChannel8.Visible = false;
            // 
            // diagnosisChannel9
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel9, true);
            this.diagnosisChannel9.AutoSize = true;
            this.diagnosisChannel9.Channel = 8;
            this.diagnosisChannel9.DataPathValid = true;
            this.diagnosisChannel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel9.Location = new System.Drawing.Point(0, 210);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel9, true);
            this.diagnosisChannel9.Name = "diagnosisChannel9";
            this.diagnosisChannel9.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel9.TabIndex = 9;
            this.diagnosisChannel9.Visible = false;
            // 
            // diagnosisChannel10
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel10, true);
            this.diagnosisChannel10.AutoSize = true;
            this.diagnosisChannel10.Channel = 9;
            this.diagnosisChannel10.DataPathValid = true;
            this.diagnosisChannel10.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel10.Location = new System.Drawing.Point(0, 252);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel10, true);
            this.diagnosisChannel10.Name = "diagnosisChannel10";
            this.diagnosisChannel10.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel10.TabIndex = 10;
            this.diagnosisChannel10.Visible = false;
            // 
            // diagnosisChannel11
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel11, true);
            this.diagnosisChannel11.AutoSize = true;
            this.diagnosisChannel11.Channel = 10;
            this.diagnosisChannel11.DataPathValid = true;
            this.diagnosisChannel11.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel11.Location = new System.Drawing.Point(0, 294);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel11, true);
            this.diagnosisChannel11.Name = "diagnosisChannel11";
            this.diagnosisChannel11.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel11.TabIndex = 11;
            this.diagnosisChannel11.Visible = false;
            // 
            // diagnosisChannel12
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagnosisChannel12, true);
            this.diagnosisChannel12.AutoSize = true;
            this.diagnosisChannel12.Channel = 11;
            this.diagnosisChannel12.DataPathValid = true;
            this.diagnosisChannel12.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagnosisChannel12.Location = new System.Drawing.Point(0, 336);
            this.guiManager.SetManagedByGuiFramework(this.diagnosisChannel12, true);
            this.diagnosisChannel12.Name = "diagnosisChannel12";
            this.diagnosisChannel12.Size = new System.Drawing.Size(800, 42);
            this.diagnosisChannel12.TabIndex = 12;
            this.diagnosisChannel12.Visible = false;
            // 
            // DiagnosisGui
            // 
            this.Name = "DiagnosisGui";
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelActionArea.ResumeLayout(false);
            this.panelActionArea.PerformLayout();
            this.panelDiagnosis.ResumeLayout(false);
            this.panelDiagnosis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diagnosisChannel12)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private System.ComponentModel.IContainer components;
        private Caltevia.Gui.Online.IdentificationAreaOnline identificationAreaOnline;
        private PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
        private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelDiagnosis;
        private ChannelDiagnosis diagnosisChannel12;
        private ChannelDiagnosis diagnosisChannel11;
        private ChannelDiagnosis diagnosisChannel10;
        private ChannelDiagnosis diagnosisChannel9;
        private ChannelDiagnosis diagnosisChannel8;
        private ChannelDiagnosis diagnosisChannel7;
        private ChannelDiagnosis diagnosisChannel6;
        private ChannelDiagnosis diagnosisChannel5;
        private ChannelDiagnosis diagnosisChannel4;
        private ChannelDiagnosis diagnosisChannel3;
        private ChannelDiagnosis diagnosisChannel2;
        private ChannelDiagnosis diagnosisChannel1;
        private ChannelDiagnosis diagnosisDevice;
    }
}
