/*
 * Sets up the channel enable rows, the write and failure wizard pages, and the device-actions
 * toolstrip.
 */
namespace Caltevia.Gui.Online {
    
    
    public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm {
        
        private void InitializeComponentPart5() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineGui));
            // 
            // sectionBasicSetupBiChannels2356891112
            // 
            this.sectionBasicSetupBiChannels2356891112.Name = "sectionBasicSetupBiChannels2356891112";
            this.sectionBasicSetupBiChannels2356891112.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionBasicSetupBiChannels2356891112.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
            this.sectionBasicSetupBiChannels2356891112.Size = new System.Drawing.Size(802, 194);
            this.sectionBasicSetupBiChannels2356891112.TabIndex = 1;
            // 
            // panelBasicSetupBiChannel12Config
            // 
            this.panelBasicSetupBiChannel12Config.AutoHide = true;
            this.panelBasicSetupBiChannel12Config.AutoSize = true;
            this.panelBasicSetupBiChannel12Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel12Config.Controls.Add(this.checkboxBasicSetupBiChannel12Enabled);
            this.panelBasicSetupBiChannel12Config.Controls.Add(this.labelBasicSetupBiChannel12ConfigLabel);
            this.panelBasicSetupBiChannel12Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel12Config.Location = new System.Drawing.Point(16, 157);
            this.panelBasicSetupBiChannel12Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel12Config.Name = "panelBasicSetupBiChannel12Config";
            this.panelBasicSetupBiChannel12Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel12Config.TabIndex = 8;
            // 
            // checkboxBasicSetupBiChannel12Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel12Enabled, true);
            this.checkboxBasicSetupBiChannel12Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel12Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel12Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel12Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel12_Enabled");
            this.checkboxBasicSetupBiChannel12Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel12Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel12Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel12Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel12Enabled, true);
            this.checkboxBasicSetupBiChannel12Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel12Enabled.Name = "checkboxBasicSetupBiChannel12Enabled";
            this.checkboxBasicSetupBiChannel12Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel12Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel12Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel12Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel12ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel12ConfigLabel, true);
            this.labelBasicSetupBiChannel12ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel12ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel12_Tag");
            this.labelBasicSetupBiChannel12ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel12ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel12ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel12ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel12ConfigLabel, true);
            this.labelBasicSetupBiChannel12ConfigLabel.Name = "labelBasicSetupBiChannel12ConfigLabel";
            this.labelBasicSetupBiChannel12ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel12ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel12ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel12ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel11Config
            // 
            this.panelBasicSetupBiChannel11Config.AutoHide = true;
            this.panelBasicSetupBiChannel11Config.AutoSize = true;
            this.panelBasicSetupBiChannel11Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel11Config.Controls.Add(this.checkboxBasicSetupBiChannel11Enabled);
            this.panelBasicSetupBiChannel11Config.Controls.Add(this.labelBasicSetupBiChannel11ConfigLabel);
            this.panelBasicSetupBiChannel11Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel11Config.Location = new System.Drawing.Point(16, 136);
            this.panelBasicSetupBiChannel11Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel11Config.Name = "panelBasicSetupBiChannel11Config";
            this.panelBasicSetupBiChannel11Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel11Config.TabIndex = 7;
            // 
            // checkboxBasicSetupBiChannel11Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel11Enabled, true);
            this.checkboxBasicSetupBiChannel11Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel11Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel11Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel11Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel11_Enabled");
            this.checkboxBasicSetupBiChannel11Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel11Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel11Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel11Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel11Enabled, true);
            this.checkboxBasicSetupBiChannel11Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel11Enabled.Name = "checkboxBasicSetupBiChannel11Enabled";
            this.checkboxBasicSetupBiChannel11Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel11Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel11Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel11Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel11ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel11ConfigLabel, true);
            this.labelBasicSetupBiChannel11ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel11ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel11_Tag");
            this.labelBasicSetupBiChannel11ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel11ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel11ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel11ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel11ConfigLabel, true);
            this.labelBasicSetupBiChannel11ConfigLabel.Name = "labelBasicSetupBiChannel11ConfigLabel";
            this.labelBasicSetupBiChannel11ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel11ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel11ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel11ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel9Config
            // 
            this.panelBasicSetupBiChannel9Config.AutoHide = true;
            this.panelBasicSetupBiChannel9Config.AutoSize = true;
            this.panelBasicSetupBiChannel9Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel9Config.Controls.Add(this.checkboxBasicSetupBiChannel9Enabled);
            this.panelBasicSetupBiChannel9Config.Controls.Add(this.labelBasicSetupBiChannel9ConfigLabel);
            this.panelBasicSetupBiChannel9Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel9Config.Location = new System.Drawing.Point(16, 115);
            this.panelBasicSetupBiChannel9Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel9Config.Name = "panelBasicSetupBiChannel9Config";
            this.panelBasicSetupBiChannel9Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel9Config.TabIndex = 6;
            // 
            // checkboxBasicSetupBiChannel9Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel9Enabled, true);
            this.checkboxBasicSetupBiChannel9Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel9Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel9Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel9Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel9_Enabled");
            this.checkboxBasicSetupBiChannel9Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel9Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel9Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel9Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel9Enabled, true);
            this.checkboxBasicSetupBiChannel9Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel9Enabled.Name = "checkboxBasicSetupBiChannel9Enabled";
            this.checkboxBasicSetupBiChannel9Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel9Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel9Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel9Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel9ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel9ConfigLabel, true);
            this.labelBasicSetupBiChannel9ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel9ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel9_Tag");
            this.labelBasicSetupBiChannel9ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel9ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel9ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel9ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel9ConfigLabel, true);
            this.labelBasicSetupBiChannel9ConfigLabel.Name = "labelBasicSetupBiChannel9ConfigLabel";
            this.labelBasicSetupBiChannel9ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel9ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel9ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel9ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel8Config
            // 
            this.panelBasicSetupBiChannel8Config.AutoHide = true;
            this.panelBasicSetupBiChannel8Config.AutoSize = true;
            this.panelBasicSetupBiChannel8Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel8Config.Controls.Add(this.checkboxBasicSetupBiChannel8Enabled);
            this.panelBasicSetupBiChannel8Config.Controls.Add(this.labelBasicSetupBiChannel8ConfigLabel);
            this.panelBasicSetupBiChannel8Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel8Config.Location = new System.Drawing.Point(16, 94);
            this.panelBasicSetupBiChannel8Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel8Config.Name = "panelBasicSetupBiChannel8Config";
            this.panelBasicSetupBiChannel8Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel8Config.TabIndex = 5;
            // 
            // checkboxBasicSetupBiChannel8Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel8Enabled, true);
            this.checkboxBasicSetupBiChannel8Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel8Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel8Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel8Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel8_Enabled");
            this.checkboxBasicSetupBiChannel8Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel8Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel8Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel8Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel8Enabled, true);
            this.checkboxBasicSetupBiChannel8Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel8Enabled.Name = "checkboxBasicSetupBiChannel8Enabled";
            this.checkboxBasicSetupBiChannel8Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel8Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel8Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel8Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel8ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel8ConfigLabel, true);
            this.labelBasicSetupBiChannel8ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel8ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel8_Tag");
            this.labelBasicSetupBiChannel8ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel8ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel8ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel8ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel8ConfigLabel, true);
            this.labelBasicSetupBiChannel8ConfigLabel.Name = "labelBasicSetupBiChannel8ConfigLabel";
            this.labelBasicSetupBiChannel8ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel8ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel8ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel8ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel6Config
            // 
            this.panelBasicSetupBiChannel6Config.AutoHide = true;
            this.panelBasicSetupBiChannel6Config.AutoSize = true;
            this.panelBasicSetupBiChannel6Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel6Config.Controls.Add(this.checkboxBasicSetupBiChannel6Enabled);
            this.panelBasicSetupBiChannel6Config.Controls.Add(this.labelBasicSetupBiChannel6ConfigLabel);
            this.panelBasicSetupBiChannel6Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel6Config.Location = new System.Drawing.Point(16, 73);
            this.panelBasicSetupBiChannel6Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel6Config.Name = "panelBasicSetupBiChannel6Config";
            this.panelBasicSetupBiChannel6Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel6Config.TabIndex = 4;
            // 
            // checkboxBasicSetupBiChannel6Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel6Enabled, true);
            this.checkboxBasicSetupBiChannel6Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel6Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel6Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel6Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel6_Enabled");
            this.checkboxBasicSetupBiChannel6Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel6Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel6Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel6Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel6Enabled, true);
            this.checkboxBasicSetupBiChannel6Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel6Enabled.Name = "checkboxBasicSetupBiChannel6Enabled";
            this.checkboxBasicSetupBiChannel6Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel6Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel6Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel6Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel6ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel6ConfigLabel, true);
            this.labelBasicSetupBiChannel6ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel6ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel6_Tag");
            this.labelBasicSetupBiChannel6ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel6ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel6ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel6ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel6ConfigLabel, true);
            this.labelBasicSetupBiChannel6ConfigLabel.Name = "labelBasicSetupBiChannel6ConfigLabel";
            this.labelBasicSetupBiChannel6ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel6ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel6ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel6ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel5Config
            // 
            this.panelBasicSetupBiChannel5Config.AutoHide = true;
            this.panelBasicSetupBiChannel5Config.AutoSize = true;
            this.panelBasicSetupBiChannel5Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel5Config.Controls.Add(this.checkboxBasicSetupBiChannel5Enabled);
            this.panelBasicSetupBiChannel5Config.Controls.Add(this.labelBasicSetupBiChannel5ConfigLabel);
            this.panelBasicSetupBiChannel5Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel5Config.Location = new System.Drawing.Point(16, 52);
            this.panelBasicSetupBiChannel5Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel5Config.Name = "panelBasicSetupBiChannel5Config";
            this.panelBasicSetupBiChannel5Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel5Config.TabIndex = 3;
            // 
            // checkboxBasicSetupBiChannel5Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel5Enabled, true);
            this.checkboxBasicSetupBiChannel5Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel5Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel5Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel5Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel5_Enabled");
            this.checkboxBasicSetupBiChannel5Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel5Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel5Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel5Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel5Enabled, true);
            this.checkboxBasicSetupBiChannel5Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel5Enabled.Name = "checkboxBasicSetupBiChannel5Enabled";
            this.checkboxBasicSetupBiChannel5Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel5Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel5Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel5Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel5ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel5ConfigLabel, true);
            this.labelBasicSetupBiChannel5ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel5ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel5_Tag");
            this.labelBasicSetupBiChannel5ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel5ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel5ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel5ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel5ConfigLabel, true);
            this.labelBasicSetupBiChannel5ConfigLabel.Name = "labelBasicSetupBiChannel5ConfigLabel";
            this.labelBasicSetupBiChannel5ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel5ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel5ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel5ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel3Config
            // 
            this.panelBasicSetupBiChannel3Config.AutoHide = true;
            this.panelBasicSetupBiChannel3Config.AutoSize = true;
            this.panelBasicSetupBiChannel3Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel3Config.Controls.Add(this.checkboxBasicSetupBiChannel3Enabled);
            this.panelBasicSetupBiChannel3Config.Controls.Add(this.labelBasicSetupBiChannel3ConfigLabel);
            this.panelBasicSetupBiChannel3Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel3Config.Location = new System.Drawing.Point(16, 31);
            this.panelBasicSetupBiChannel3Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel3Config.Name = "panelBasicSetupBiChannel3Config";
            this.panelBasicSetupBiChannel3Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel3Config.TabIndex = 2;
            // 
            // checkboxBasicSetupBiChannel3Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel3Enabled, true);
            this.checkboxBasicSetupBiChannel3Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel3Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel3Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel3Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel3_Enabled");
            this.checkboxBasicSetupBiChannel3Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel3Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel3Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel3Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel3Enabled, true);
            this.checkboxBasicSetupBiChannel3Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel3Enabled.Name = "checkboxBasicSetupBiChannel3Enabled";
            this.checkboxBasicSetupBiChannel3Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel3Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel3Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel3Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel3ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel3ConfigLabel, true);
            this.labelBasicSetupBiChannel3ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel3ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel3_Tag");
            this.labelBasicSetupBiChannel3ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel3ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel3ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel3ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel3ConfigLabel, true);
            this.labelBasicSetupBiChannel3ConfigLabel.Name = "labelBasicSetupBiChannel3ConfigLabel";
            this.labelBasicSetupBiChannel3ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel3ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel3ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel3ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel2Config
            // 
            this.panelBasicSetupBiChannel2Config.AutoHide = true;
            this.panelBasicSetupBiChannel2Config.AutoSize = true;
            this.panelBasicSetupBiChannel2Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBasicSetupBiChannel2Config.Controls.Add(this.checkboxBasicSetupBiChannel2Enabled);
            this.panelBasicSetupBiChannel2Config.Controls.Add(this.labelBasicSetupBiChannel2ConfigLabel);
            this.panelBasicSetupBiChannel2Config.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBasicSetupBiChannel2Config.Location = new System.Drawing.Point(16, 10);
            this.panelBasicSetupBiChannel2Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBasicSetupBiChannel2Config.Name = "panelBasicSetupBiChannel2Config";
            this.panelBasicSetupBiChannel2Config.Size = new System.Drawing.Size(770, 17);
            this.panelBasicSetupBiChannel2Config.TabIndex = 1;
            // 
            // checkboxBasicSetupBiChannel2Enabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel2Enabled, true);
            this.checkboxBasicSetupBiChannel2Enabled.AutoSize = true;
            this.checkboxBasicSetupBiChannel2Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel2Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.ParameterLabel;
            this.checkboxBasicSetupBiChannel2Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel2_Enabled");
            this.checkboxBasicSetupBiChannel2Enabled.DataPathValid = true;
            this.checkboxBasicSetupBiChannel2Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBasicSetupBiChannel2Enabled.LabelSettings.Visible = false;
            this.checkboxBasicSetupBiChannel2Enabled.Location = new System.Drawing.Point(232, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel2Enabled, true);
            this.checkboxBasicSetupBiChannel2Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            this.checkboxBasicSetupBiChannel2Enabled.Name = "checkboxBasicSetupBiChannel2Enabled";
            this.checkboxBasicSetupBiChannel2Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.checkboxBasicSetupBiChannel2Enabled.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.checkboxBasicSetupBiChannel2Enabled.Size = new System.Drawing.Size(538, 17);
            this.checkboxBasicSetupBiChannel2Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel2ConfigLabel
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel2ConfigLabel, true);
            this.labelBasicSetupBiChannel2ConfigLabel.AutoSize = true;
            this.labelBasicSetupBiChannel2ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel2_Tag");
            this.labelBasicSetupBiChannel2ConfigLabel.DataPathValid = true;
            this.labelBasicSetupBiChannel2ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel2ConfigLabel.LabelSettings.Visible = false;
            this.labelBasicSetupBiChannel2ConfigLabel.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel2ConfigLabel, true);
            this.labelBasicSetupBiChannel2ConfigLabel.Name = "labelBasicSetupBiChannel2ConfigLabel";
            this.labelBasicSetupBiChannel2ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            this.labelBasicSetupBiChannel2ConfigLabel.RootPathProvider = this.sectionBasicSetupBiChannels2356891112;
            this.labelBasicSetupBiChannel2ConfigLabel.Size = new System.Drawing.Size(200, 13);
            this.labelBasicSetupBiChannel2ConfigLabel.TabIndex = 0;
            // 
            // messageareaBasicSetupBiConfig2DisabledMsg
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaBasicSetupBiConfig2DisabledMsg, true);
            this.messageareaBasicSetupBiConfig2DisabledMsg.AutoSize = true;
            this.messageareaBasicSetupBiConfig2DisabledMsg.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.messageareaBasicSetupBiConfig2DisabledMsg.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaBasicSetupBiConfig2DisabledMsg.Location = new System.Drawing.Point(16, 8);
            this.messageareaBasicSetupBiConfig2DisabledMsg.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.messageareaBasicSetupBiConfig2DisabledMsg.Name = "messageareaBasicSetupBiConfig2DisabledMsg";
            this.messageareaBasicSetupBiConfig2DisabledMsg.Size = new System.Drawing.Size(802, 0);
            this.messageareaBasicSetupBiConfig2DisabledMsg.TabIndex = 0;
            this.messageareaBasicSetupBiConfig2DisabledMsg.Visible = false;
            // 
            // wizardpageWriteConfig
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageWriteConfig, true);
            this.wizardpageWriteConfig.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
            this.wizardpageWriteConfig.CancelAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
            this.wizardpageWriteConfig.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.WriteValuesProgressContainer");
            this.wizardpageWriteConfig.DataPathValid = true;
            this.wizardpageWriteConfig.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.wizardpageWriteConfig, true);
            this.wizardpageWriteConfig.Name = "wizardpageWriteConfig";
            this.wizardpageWriteConfig.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
            this.wizardpageWriteConfig.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
            this.wizardpageWriteConfig.Size = new System.Drawing.Size(826, 557);
            this.wizardpageWriteConfig.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.WriteValues");
            this.wizardpageWriteConfig.TabIndex = 5;
            this.wizardpageWriteConfig.Next += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.wizardpageWriteConfig_Next);
            // 
            // wizardpageFailure
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageFailure, true);
            this.wizardpageFailure.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
            this.wizardpageFailure.CloseVisible = true;
            this.wizardpageFailure.Location = new System.Drawing.Point(0, 0);
            this.wizardpageFailure.Name = "wizardpageFailure";
            this.wizardpageFailure.PanelContent.Controls.Add(this.pictureboxBasicSetupDownloadError);
            this.wizardpageFailure.PanelContent.Controls.Add(this.labelBasicSetupDownloadErrorDetails);
            this.wizardpageFailure.PanelContent.Controls.Add(this.labelBasicSetupDownloadError);
            this.wizardpageFailure.PanelContent.Padding = new System.Windows.Forms.Padding(16, 16, 16, 0);
            this.wizardpageFailure.RestartVisible = true;
            this.wizardpageFailure.Size = new System.Drawing.Size(826, 557);
            this.wizardpageFailure.TabIndex = 6;
            this.wizardpageFailure.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageFailure_PageEnter);
            // 
            // pictureboxBasicSetupDownloadError
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureboxBasicSetupDownloadError, true);
            this.pictureboxBasicSetupDownloadError.Location = new System.Drawing.Point(16, 16);
            this.pictureboxBasicSetupDownloadError.Name = "pictureboxBasicSetupDownloadError";
            this.pictureboxBasicSetupDownloadError.Size = new System.Drawing.Size(80, 60);
            this.pictureboxBasicSetupDownloadError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureboxBasicSetupDownloadError.TabIndex = 0;
            this.pictureboxBasicSetupDownloadError.TabStop = false;
            // 
            // labelBasicSetupDownloadErrorDetails
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelBasicSetupDownloadErrorDetails, true);
            this.labelBasicSetupDownloadErrorDetails.AutoSize = true;
            this.labelBasicSetupDownloadErrorDetails.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.labelBasicSetupDownloadErrorDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBasicSetupDownloadErrorDetails.Location = new System.Drawing.Point(128, 51);
            this.labelBasicSetupDownloadErrorDetails.Margin = new System.Windows.Forms.Padding(112, 0, 0, 0);
            this.labelBasicSetupDownloadErrorDetails.Name = "labelBasicSetupDownloadErrorDetails";
            this.labelBasicSetupDownloadErrorDetails.Size = new System.Drawing.Size(682, 3);
            this.labelBasicSetupDownloadErrorDetails.TabIndex = 2;
            // 
            // labelBasicSetupDownloadError
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelBasicSetupDownloadError, true);
            this.labelBasicSetupDownloadError.AutoSize = true;
            this.labelBasicSetupDownloadError.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.labelBasicSetupDownloadError.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBasicSetupDownloadError.Location = new System.Drawing.Point(128, 32);
            this.labelBasicSetupDownloadError.Margin = new System.Windows.Forms.Padding(112, 16, 0, 16);
            this.labelBasicSetupDownloadError.Name = "labelBasicSetupDownloadError";
            this.labelBasicSetupDownloadError.Size = new System.Drawing.Size(682, 3);
            this.labelBasicSetupDownloadError.TabIndex = 1;
            // 
            // toolstripMain
            // 
            this.toolstripMain.CanOverflow = false;
            this.toolstripMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolstripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolmenuDeviceActions});
            this.toolstripMain.Location = new System.Drawing.Point(0, 0);
            this.toolstripMain.Name = "toolstripMain";
            this.toolstripMain.Size = new System.Drawing.Size(41, 25);
            this.toolstripMain.TabIndex = 0;
            this.toolstripMain.Text = "toolbarApplication";
            // 
            // toolmenuDeviceActions
            // 
            this.toolmenuDeviceActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuitemActivateWriteLock,
            this.toolStripSeparator2,
            this.menuitemRestart,
            this.toolStripSeparator3,
            this.menuitemResetBusAddress,
            this.menuitemResetToFactoryDefaults});
            this.toolmenuDeviceActions.Image = ((System.Drawing.Image)(resources.GetObject("toolmenuDeviceActions.Image")));
            this.toolmenuDeviceActions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolmenuDeviceActions.Name = "toolmenuDeviceActions";
            this.toolmenuDeviceActions.Size = new System.Drawing.Size(29, 22);
            // 
            // menuitemActivateWriteLock
            // 
            this.menuitemActivateWriteLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuitemActivateWriteLock.Name = "menuitemActivateWriteLock";
            this.menuitemActivateWriteLock.Size = new System.Drawing.Size(67, 22);
            this.menuitemActivateWriteLock.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(64, 6);
            // 
            // menuitemRestart
            // 
            this.menuitemRestart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuitemRestart.Name = "menuitemRestart";
            this.menuitemRestart.Size = new System.Drawing.Size(67, 22);
            this.menuitemRestart.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(64, 6);
            // 
            // menuitemResetBusAddress
            // 
            this.menuitemResetBusAddress.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuitemResetBusAddress.Name = "menuitemResetBusAddress";
            this.menuitemResetBusAddress.Size = new System.Drawing.Size(67, 22);
            this.menuitemResetBusAddress.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
            // 
            // menuitemResetToFactoryDefaults
            // 
            this.menuitemResetToFactoryDefaults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuitemResetToFactoryDefaults.Name = "menuitemResetToFactoryDefaults";
            this.menuitemResetToFactoryDefaults.Size = new System.Drawing.Size(67, 22);
        }
    }
}
