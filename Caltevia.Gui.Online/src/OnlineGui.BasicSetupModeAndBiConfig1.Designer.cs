namespace Caltevia.Gui.Online {
    partial class OnlineGui {
        private void InitializeComponentPart4() {
            
      //
      // wizardpageReadConfig
      //
      this.wizardpageReadConfig.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.wizardpageReadConfig.Size = new System.Drawing.Size(826, 557);
      this.wizardpageReadConfig.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.InitializeValues");
      this.wizardpageReadConfig.TabIndex = 1;
      this.wizardpageReadConfig.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageReadConfig_PageEnter);
      //
      // wizardpageDeviceMode
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageDeviceMode, true);
      this.wizardpageDeviceMode.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.False;
      this.wizardpageDeviceMode.CancelAction.SwitchTo = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.LastPage;
      this.wizardpageDeviceMode.Location = new System.Drawing.Point(0, 0);
      this.wizardpageDeviceMode.Name = "wizardpageDeviceMode";
      this.wizardpageDeviceMode.PanelContent.AutoScroll = true;
      this.wizardpageDeviceMode.PanelContent.Controls.Add(this.sectionBasicSetupIdentNumber);
      this.wizardpageDeviceMode.PanelContent.Controls.Add(this.sectionBasicSetupDeviceMode);
      this.wizardpageDeviceMode.PanelContent.Controls.Add(this.messageareaBasicSetupDeviceModeDisabledMsg);
      this.wizardpageDeviceMode.PanelContent.Padding = new System.Windows.Forms.Padding(16, 8, 8, 8);
      this.wizardpageDeviceMode.Size = new System.Drawing.Size(826, 557);
      this.wizardpageDeviceMode.TabIndex = 2;
      this.wizardpageDeviceMode.Next += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.wizardpageDeviceMode_Next);
      //
      // sectionBasicSetupIdentNumber
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupIdentNumber, true);
      this.sectionBasicSetupIdentNumber.AutoSize = true;
      this.sectionBasicSetupIdentNumber.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionBasicSetupIdentNumber.Controls.Add(this.radiogroupBasicSetupIdentNumber);
      this.sectionBasicSetupIdentNumber.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupIdentNumber.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupIdentNumber.Location = new System.Drawing.Point(16, 66);
      this.sectionBasicSetupIdentNumber.Name = "sectionBasicSetupIdentNumber";
      this.sectionBasicSetupIdentNumber.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 32);
      this.sectionBasicSetupIdentNumber.Size = new System.Drawing.Size(802, 42);
      this.sectionBasicSetupIdentNumber.TabIndex = 2;
      //
      // radiogroupBasicSetupIdentNumber
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.radiogroupBasicSetupIdentNumber, true);
      this.radiogroupBasicSetupIdentNumber.AutoSize = true;
      this.radiogroupBasicSetupIdentNumber.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.IDENT_NUMBER_SELECTOR");
      this.radiogroupBasicSetupIdentNumber.DataPathValid = true;
      this.radiogroupBasicSetupIdentNumber.Dock = System.Windows.Forms.DockStyle.Top;
      this.radiogroupBasicSetupIdentNumber.GroupOptions.ItemSpacing = 20;
      this.radiogroupBasicSetupIdentNumber.LabelSettings.Visible = false;
      this.radiogroupBasicSetupIdentNumber.Location = new System.Drawing.Point(16, 21);
      this.guiManager.SetManagedByGuiFramework(this.radiogroupBasicSetupIdentNumber, true);
      this.radiogroupBasicSetupIdentNumber.MultiLineEntries = true;
      this.radiogroupBasicSetupIdentNumber.Name = "radiogroupBasicSetupIdentNumber";
      this.radiogroupBasicSetupIdentNumber.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
      this.radiogroupBasicSetupIdentNumber.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.radiogroupBasicSetupIdentNumber.ShowHelpBelowEntry = true;
      this.radiogroupBasicSetupIdentNumber.Size = new System.Drawing.Size(778, 0);
      this.radiogroupBasicSetupIdentNumber.TabIndex = 1;
      //
      // sectionBasicSetupDeviceMode
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupDeviceMode, true);
      this.sectionBasicSetupDeviceMode.AutoSize = true;
      this.sectionBasicSetupDeviceMode.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionBasicSetupDeviceMode.Controls.Add(this.radiogroupBasicSetupDeviceMode);
      this.sectionBasicSetupDeviceMode.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupDeviceMode.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupDeviceMode.Location = new System.Drawing.Point(16, 24);
      this.sectionBasicSetupDeviceMode.Name = "sectionBasicSetupDeviceMode";
      this.sectionBasicSetupDeviceMode.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 32);
      this.sectionBasicSetupDeviceMode.Size = new System.Drawing.Size(802, 42);
      this.sectionBasicSetupDeviceMode.TabIndex = 1;
      //
      // radiogroupBasicSetupDeviceMode
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.radiogroupBasicSetupDeviceMode, true);
      this.radiogroupBasicSetupDeviceMode.AutoSize = true;
      this.radiogroupBasicSetupDeviceMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.CALTEVIA_MODE");
      this.radiogroupBasicSetupDeviceMode.DataPathValid = true;
      this.radiogroupBasicSetupDeviceMode.Dock = System.Windows.Forms.DockStyle.Top;
      this.radiogroupBasicSetupDeviceMode.GroupOptions.ItemSpacing = 20;
      this.radiogroupBasicSetupDeviceMode.LabelSettings.Visible = false;
      this.radiogroupBasicSetupDeviceMode.Location = new System.Drawing.Point(16, 21);
      this.guiManager.SetManagedByGuiFramework(this.radiogroupBasicSetupDeviceMode, true);
      this.radiogroupBasicSetupDeviceMode.MultiLineEntries = true;
      this.radiogroupBasicSetupDeviceMode.Name = "radiogroupBasicSetupDeviceMode";
      this.radiogroupBasicSetupDeviceMode.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
      this.radiogroupBasicSetupDeviceMode.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.radiogroupBasicSetupDeviceMode.ShowHelpBelowEntry = true;
      this.radiogroupBasicSetupDeviceMode.Size = new System.Drawing.Size(778, 0);
      this.radiogroupBasicSetupDeviceMode.TabIndex = 1;
      //
      // messageareaBasicSetupDeviceModeDisabledMsg
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaBasicSetupDeviceModeDisabledMsg, true);
      this.messageareaBasicSetupDeviceModeDisabledMsg.AutoSize = true;
      this.messageareaBasicSetupDeviceModeDisabledMsg.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.messageareaBasicSetupDeviceModeDisabledMsg.Dock = System.Windows.Forms.DockStyle.Top;
      this.messageareaBasicSetupDeviceModeDisabledMsg.Location = new System.Drawing.Point(16, 8);
      this.messageareaBasicSetupDeviceModeDisabledMsg.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
      this.messageareaBasicSetupDeviceModeDisabledMsg.Name = "messageareaBasicSetupDeviceModeDisabledMsg";
      this.messageareaBasicSetupDeviceModeDisabledMsg.Size = new System.Drawing.Size(802, 0);
      this.messageareaBasicSetupDeviceModeDisabledMsg.TabIndex = 0;
      this.messageareaBasicSetupDeviceModeDisabledMsg.Visible = false;
      //
      // wizardpageBiConfig1
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageBiConfig1, true);
      this.wizardpageBiConfig1.CancelAction.SwitchTo = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.LastPage;
      this.wizardpageBiConfig1.Location = new System.Drawing.Point(0, 0);
      this.wizardpageBiConfig1.Name = "wizardpageBiConfig1";
      this.wizardpageBiConfig1.PanelContent.AutoScroll = true;
      this.wizardpageBiConfig1.PanelContent.Controls.Add(this.sectionBasicSetupCycleTime14710);
      this.wizardpageBiConfig1.PanelContent.Controls.Add(this.sectionBasicSetupBiChannel10);
      this.wizardpageBiConfig1.PanelContent.Controls.Add(this.sectionBasicSetupBiChannel7);
      this.wizardpageBiConfig1.PanelContent.Controls.Add(this.sectionBasicSetupBiChannel4);
      this.wizardpageBiConfig1.PanelContent.Controls.Add(this.sectionBasicSetupBiChannel1);
      this.wizardpageBiConfig1.PanelContent.Controls.Add(this.messageareaBasicSetupBiConfig1DisabledMsg);
      this.wizardpageBiConfig1.PanelContent.Padding = new System.Windows.Forms.Padding(16, 8, 8, 8);
      this.wizardpageBiConfig1.Size = new System.Drawing.Size(826, 557);
      this.wizardpageBiConfig1.TabIndex = 3;
      //
      // sectionBasicSetupCycleTime14710
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupCycleTime14710, true);
      this.sectionBasicSetupCycleTime14710.AutoSize = true;
      this.sectionBasicSetupCycleTime14710.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionBasicSetupCycleTime14710.Controls.Add(this.rangesbarBasicSetupBiCycleTime14710);
      this.sectionBasicSetupCycleTime14710.Controls.Add(this.labelBasicSetupBiCycleTime14710);
      this.sectionBasicSetupCycleTime14710.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupCycleTime14710.DataPathValid = true;
      this.sectionBasicSetupCycleTime14710.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupCycleTime14710.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupCycleTime14710.Location = new System.Drawing.Point(16, 357);
      this.sectionBasicSetupCycleTime14710.Name = "sectionBasicSetupCycleTime14710";
      this.sectionBasicSetupCycleTime14710.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
      this.sectionBasicSetupCycleTime14710.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.sectionBasicSetupCycleTime14710.Size = new System.Drawing.Size(802, 95);
      this.sectionBasicSetupCycleTime14710.TabIndex = 5;
      //
      // rangesbarBasicSetupBiCycleTime14710
      //
      this.rangesbarBasicSetupBiCycleTime14710.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
      this.rangesbarBasicSetupBiCycleTime14710.AutoSize = true;
      this.rangesbarBasicSetupBiCycleTime14710.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.rangesbarBasicSetupBiCycleTime14710.BarHeight = 6;
      this.rangesbarBasicSetupBiCycleTime14710.Dock = System.Windows.Forms.DockStyle.Top;
      this.rangesbarBasicSetupBiCycleTime14710.Location = new System.Drawing.Point(16, 42);
      this.rangesbarBasicSetupBiCycleTime14710.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
      this.rangesbarBasicSetupBiCycleTime14710.Name = "rangesbarBasicSetupBiCycleTime14710";
      this.rangesbarBasicSetupBiCycleTime14710.ShowRangeNames = true;
      this.rangesbarBasicSetupBiCycleTime14710.Size = new System.Drawing.Size(770, 29);
      this.rangesbarBasicSetupBiCycleTime14710.TabIndex = 2;
      //
      // labelBasicSetupBiCycleTime14710
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiCycleTime14710, true);
      this.labelBasicSetupBiCycleTime14710.AutoSize = true;
      this.labelBasicSetupBiCycleTime14710.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel_1_4_7_10_MeasurementCycleTime");
      this.labelBasicSetupBiCycleTime14710.DataPathValid = true;
      this.labelBasicSetupBiCycleTime14710.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelBasicSetupBiCycleTime14710.LabelOptions.Size = new System.Drawing.Size(538, 13);
      this.labelBasicSetupBiCycleTime14710.LabelSettings.Width = 200;
      this.labelBasicSetupBiCycleTime14710.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiCycleTime14710, true);
      this.labelBasicSetupBiCycleTime14710.Name = "labelBasicSetupBiCycleTime14710";
      this.labelBasicSetupBiCycleTime14710.RootPathProvider = this.sectionBasicSetupCycleTime14710;
      this.labelBasicSetupBiCycleTime14710.Size = new System.Drawing.Size(770, 16);
      this.labelBasicSetupBiCycleTime14710.TabIndex = 1;
      //
      // sectionBasicSetupBiChannel10
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupBiChannel10, true);
      this.sectionBasicSetupBiChannel10.AutoSize = true;
      this.sectionBasicSetupBiChannel10.Controls.Add(this.comboboxBasicSetupBiChannel10SensorOnTime);
      this.sectionBasicSetupBiChannel10.Controls.Add(this.checkboxBasicSetupBiChannel10Enabled);
      this.sectionBasicSetupBiChannel10.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupBiChannel10.DataPathValid = true;
      this.sectionBasicSetupBiChannel10.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupBiChannel10.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupBiChannel10.Location = new System.Drawing.Point(16, 282);
      this.sectionBasicSetupBiChannel10.Name = "sectionBasicSetupBiChannel10";
      this.sectionBasicSetupBiChannel10.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
      this.sectionBasicSetupBiChannel10.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.sectionBasicSetupBiChannel10.Size = new System.Drawing.Size(802, 75);
      this.sectionBasicSetupBiChannel10.TabIndex = 4;
      //
      // comboboxBasicSetupBiChannel10SensorOnTime
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBasicSetupBiChannel10SensorOnTime, true);
      this.comboboxBasicSetupBiChannel10SensorOnTime.AutoSize = true;
      this.comboboxBasicSetupBiChannel10SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
      this.comboboxBasicSetupBiChannel10SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel10_SensorOnTime");
      this.comboboxBasicSetupBiChannel10SensorOnTime.DataPathValid = true;
      this.comboboxBasicSetupBiChannel10SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxBasicSetupBiChannel10SensorOnTime.LabelSettings.Width = 200;
      this.comboboxBasicSetupBiChannel10SensorOnTime.Location = new System.Drawing.Point(16, 30);
      this.guiManager.SetManagedByGuiFramework(this.comboboxBasicSetupBiChannel10SensorOnTime, true);
      this.comboboxBasicSetupBiChannel10SensorOnTime.Name = "comboboxBasicSetupBiChannel10SensorOnTime";
      this.comboboxBasicSetupBiChannel10SensorOnTime.RootPathProvider = this.sectionBasicSetupBiChannel10;
      this.comboboxBasicSetupBiChannel10SensorOnTime.Size = new System.Drawing.Size(770, 21);
      this.comboboxBasicSetupBiChannel10SensorOnTime.TabIndex = 2;
      this.comboboxBasicSetupBiChannel10SensorOnTime.TreatReadonlyAsDisabled = true;
      //
      // checkboxBasicSetupBiChannel10Enabled
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel10Enabled, true);
      this.checkboxBasicSetupBiChannel10Enabled.AutoSize = true;
      this.checkboxBasicSetupBiChannel10Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
      this.checkboxBasicSetupBiChannel10Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel10_Enabled");
      this.checkboxBasicSetupBiChannel10Enabled.DataPathValid = true;
      this.checkboxBasicSetupBiChannel10Enabled.Dock = System.Windows.Forms.DockStyle.Top;
      this.checkboxBasicSetupBiChannel10Enabled.LabelSettings.Width = 200;
      this.checkboxBasicSetupBiChannel10Enabled.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel10Enabled, true);
      this.checkboxBasicSetupBiChannel10Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.checkboxBasicSetupBiChannel10Enabled.Name = "checkboxBasicSetupBiChannel10Enabled";
      this.checkboxBasicSetupBiChannel10Enabled.RootPathProvider = this.sectionBasicSetupBiChannel10;
      this.checkboxBasicSetupBiChannel10Enabled.Size = new System.Drawing.Size(770, 16);
      this.checkboxBasicSetupBiChannel10Enabled.TabIndex = 1;
      //
      // sectionBasicSetupBiChannel7
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupBiChannel7, true);
      this.sectionBasicSetupBiChannel7.AutoSize = true;
      this.sectionBasicSetupBiChannel7.Controls.Add(this.comboboxBasicSetupBiChannel7SensorOnTime);
      this.sectionBasicSetupBiChannel7.Controls.Add(this.checkboxBasicSetupBiChannel7Enabled);
      this.sectionBasicSetupBiChannel7.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupBiChannel7.DataPathValid = true;
      this.sectionBasicSetupBiChannel7.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupBiChannel7.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupBiChannel7.Location = new System.Drawing.Point(16, 207);
      this.sectionBasicSetupBiChannel7.Name = "sectionBasicSetupBiChannel7";
      this.sectionBasicSetupBiChannel7.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
      this.sectionBasicSetupBiChannel7.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.sectionBasicSetupBiChannel7.Size = new System.Drawing.Size(802, 75);
      this.sectionBasicSetupBiChannel7.TabIndex = 3;
      //
      // comboboxBasicSetupBiChannel7SensorOnTime
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBasicSetupBiChannel7SensorOnTime, true);
      this.comboboxBasicSetupBiChannel7SensorOnTime.AutoSize = true;
      this.comboboxBasicSetupBiChannel7SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
      this.comboboxBasicSetupBiChannel7SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel7_SensorOnTime");
      this.comboboxBasicSetupBiChannel7SensorOnTime.DataPathValid = true;
      this.comboboxBasicSetupBiChannel7SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxBasicSetupBiChannel7SensorOnTime.LabelSettings.Width = 200;
      this.comboboxBasicSetupBiChannel7SensorOnTime.Location = new System.Drawing.Point(16, 30);
      this.guiManager.SetManagedByGuiFramework(this.comboboxBasicSetupBiChannel7SensorOnTime, true);
      this.comboboxBasicSetupBiChannel7SensorOnTime.Name = "comboboxBasicSetupBiChannel7SensorOnTime";
      this.comboboxBasicSetupBiChannel7SensorOnTime.RootPathProvider = this.sectionBasicSetupBiChannel7;
      this.comboboxBasicSetupBiChannel7SensorOnTime.Size = new System.Drawing.Size(770, 21);
      this.comboboxBasicSetupBiChannel7SensorOnTime.TabIndex = 2;
      this.comboboxBasicSetupBiChannel7SensorOnTime.TreatReadonlyAsDisabled = true;
      //
      // checkboxBasicSetupBiChannel7Enabled
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel7Enabled, true);
      this.checkboxBasicSetupBiChannel7Enabled.AutoSize = true;
      this.checkboxBasicSetupBiChannel7Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
      this.checkboxBasicSetupBiChannel7Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel7_Enabled");
      this.checkboxBasicSetupBiChannel7Enabled.DataPathValid = true;
      this.checkboxBasicSetupBiChannel7Enabled.Dock = System.Windows.Forms.DockStyle.Top;
      this.checkboxBasicSetupBiChannel7Enabled.LabelSettings.Width = 200;
      this.checkboxBasicSetupBiChannel7Enabled.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel7Enabled, true);
      this.checkboxBasicSetupBiChannel7Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.checkboxBasicSetupBiChannel7Enabled.Name = "checkboxBasicSetupBiChannel7Enabled";
      this.checkboxBasicSetupBiChannel7Enabled.RootPathProvider = this.sectionBasicSetupBiChannel7;
      this.checkboxBasicSetupBiChannel7Enabled.Size = new System.Drawing.Size(770, 16);
      this.checkboxBasicSetupBiChannel7Enabled.TabIndex = 1;
      //
      // sectionBasicSetupBiChannel4
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupBiChannel4, true);
      this.sectionBasicSetupBiChannel4.AutoSize = true;
      this.sectionBasicSetupBiChannel4.Controls.Add(this.comboboxBasicSetupBiChannel4SensorOnTime);
      this.sectionBasicSetupBiChannel4.Controls.Add(this.checkboxBasicSetupBiChannel4Enabled);
      this.sectionBasicSetupBiChannel4.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupBiChannel4.DataPathValid = true;
      this.sectionBasicSetupBiChannel4.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupBiChannel4.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupBiChannel4.Location = new System.Drawing.Point(16, 132);
      this.sectionBasicSetupBiChannel4.Name = "sectionBasicSetupBiChannel4";
      this.sectionBasicSetupBiChannel4.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
      this.sectionBasicSetupBiChannel4.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.sectionBasicSetupBiChannel4.Size = new System.Drawing.Size(802, 75);
      this.sectionBasicSetupBiChannel4.TabIndex = 2;
      //
      // comboboxBasicSetupBiChannel4SensorOnTime
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBasicSetupBiChannel4SensorOnTime, true);
      this.comboboxBasicSetupBiChannel4SensorOnTime.AutoSize = true;
      this.comboboxBasicSetupBiChannel4SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
      this.comboboxBasicSetupBiChannel4SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel4_SensorOnTime");
      this.comboboxBasicSetupBiChannel4SensorOnTime.DataPathValid = true;
      this.comboboxBasicSetupBiChannel4SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxBasicSetupBiChannel4SensorOnTime.LabelSettings.Width = 200;
      this.comboboxBasicSetupBiChannel4SensorOnTime.Location = new System.Drawing.Point(16, 30);
      this.guiManager.SetManagedByGuiFramework(this.comboboxBasicSetupBiChannel4SensorOnTime, true);
      this.comboboxBasicSetupBiChannel4SensorOnTime.Name = "comboboxBasicSetupBiChannel4SensorOnTime";
      this.comboboxBasicSetupBiChannel4SensorOnTime.RootPathProvider = this.sectionBasicSetupBiChannel4;
      this.comboboxBasicSetupBiChannel4SensorOnTime.Size = new System.Drawing.Size(770, 21);
      this.comboboxBasicSetupBiChannel4SensorOnTime.TabIndex = 2;
      this.comboboxBasicSetupBiChannel4SensorOnTime.TreatReadonlyAsDisabled = true;
      //
      // checkboxBasicSetupBiChannel4Enabled
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel4Enabled, true);
      this.checkboxBasicSetupBiChannel4Enabled.AutoSize = true;
      this.checkboxBasicSetupBiChannel4Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
      this.checkboxBasicSetupBiChannel4Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel4_Enabled");
      this.checkboxBasicSetupBiChannel4Enabled.DataPathValid = true;
      this.checkboxBasicSetupBiChannel4Enabled.Dock = System.Windows.Forms.DockStyle.Top;
      this.checkboxBasicSetupBiChannel4Enabled.LabelSettings.Width = 200;
      this.checkboxBasicSetupBiChannel4Enabled.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel4Enabled, true);
      this.checkboxBasicSetupBiChannel4Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.checkboxBasicSetupBiChannel4Enabled.Name = "checkboxBasicSetupBiChannel4Enabled";
      this.checkboxBasicSetupBiChannel4Enabled.RootPathProvider = this.sectionBasicSetupBiChannel4;
      this.checkboxBasicSetupBiChannel4Enabled.Size = new System.Drawing.Size(770, 16);
      this.checkboxBasicSetupBiChannel4Enabled.TabIndex = 1;
      //
      // sectionBasicSetupBiChannel1
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupBiChannel1, true);
      this.sectionBasicSetupBiChannel1.AutoSize = true;
      this.sectionBasicSetupBiChannel1.Controls.Add(this.messageareaDeviceSetupChannel4710DisabledHint);
      this.sectionBasicSetupBiChannel1.Controls.Add(this.comboboxBasicSetupBiChannel1SensorOnTime);
      this.sectionBasicSetupBiChannel1.Controls.Add(this.comboboxBasicSetupBiChannel1Mode);
      this.sectionBasicSetupBiChannel1.Controls.Add(this.checkboxBasicSetupBiChannel1Enabled);
      this.sectionBasicSetupBiChannel1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupBiChannel1.DataPathValid = true;
      this.sectionBasicSetupBiChannel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupBiChannel1.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupBiChannel1.Location = new System.Drawing.Point(16, 24);
      this.sectionBasicSetupBiChannel1.Name = "sectionBasicSetupBiChannel1";
      this.sectionBasicSetupBiChannel1.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
      this.sectionBasicSetupBiChannel1.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.sectionBasicSetupBiChannel1.Size = new System.Drawing.Size(802, 108);
      this.sectionBasicSetupBiChannel1.TabIndex = 1;
      //
      // messageareaDeviceSetupChannel4710DisabledHint
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaDeviceSetupChannel4710DisabledHint, true);
      this.messageareaDeviceSetupChannel4710DisabledHint.AutoSize = true;
      this.messageareaDeviceSetupChannel4710DisabledHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.messageareaDeviceSetupChannel4710DisabledHint.Dock = System.Windows.Forms.DockStyle.Top;
      this.messageareaDeviceSetupChannel4710DisabledHint.Location = new System.Drawing.Point(16, 84);
      this.messageareaDeviceSetupChannel4710DisabledHint.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.messageareaDeviceSetupChannel4710DisabledHint.Name = "messageareaDeviceSetupChannel4710DisabledHint";
      this.messageareaDeviceSetupChannel4710DisabledHint.Size = new System.Drawing.Size(770, 0);
      this.messageareaDeviceSetupChannel4710DisabledHint.TabIndex = 4;
      this.messageareaDeviceSetupChannel4710DisabledHint.Visible = false;
      //
      // comboboxBasicSetupBiChannel1SensorOnTime
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBasicSetupBiChannel1SensorOnTime, true);
      this.comboboxBasicSetupBiChannel1SensorOnTime.AutoSize = true;
      this.comboboxBasicSetupBiChannel1SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
      this.comboboxBasicSetupBiChannel1SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel1_SensorOnTime");
      this.comboboxBasicSetupBiChannel1SensorOnTime.DataPathValid = true;
      this.comboboxBasicSetupBiChannel1SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxBasicSetupBiChannel1SensorOnTime.LabelSettings.Width = 200;
      this.comboboxBasicSetupBiChannel1SensorOnTime.Location = new System.Drawing.Point(16, 55);
      this.guiManager.SetManagedByGuiFramework(this.comboboxBasicSetupBiChannel1SensorOnTime, true);
      this.comboboxBasicSetupBiChannel1SensorOnTime.Name = "comboboxBasicSetupBiChannel1SensorOnTime";
      this.comboboxBasicSetupBiChannel1SensorOnTime.RootPathProvider = this.sectionBasicSetupBiChannel1;
      this.comboboxBasicSetupBiChannel1SensorOnTime.Size = new System.Drawing.Size(770, 21);
      this.comboboxBasicSetupBiChannel1SensorOnTime.TabIndex = 3;
      this.comboboxBasicSetupBiChannel1SensorOnTime.TreatReadonlyAsDisabled = true;
      //
      // comboboxBasicSetupBiChannel1Mode
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBasicSetupBiChannel1Mode, true);
      this.comboboxBasicSetupBiChannel1Mode.AutoSize = true;
      this.comboboxBasicSetupBiChannel1Mode.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
      this.comboboxBasicSetupBiChannel1Mode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel1_Mode");
      this.comboboxBasicSetupBiChannel1Mode.DataPathValid = true;
      this.comboboxBasicSetupBiChannel1Mode.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxBasicSetupBiChannel1Mode.LabelSettings.Width = 200;
      this.comboboxBasicSetupBiChannel1Mode.Location = new System.Drawing.Point(16, 30);
      this.guiManager.SetManagedByGuiFramework(this.comboboxBasicSetupBiChannel1Mode, true);
      this.comboboxBasicSetupBiChannel1Mode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.comboboxBasicSetupBiChannel1Mode.Name = "comboboxBasicSetupBiChannel1Mode";
      this.comboboxBasicSetupBiChannel1Mode.RootPathProvider = this.sectionBasicSetupBiChannel1;
      this.comboboxBasicSetupBiChannel1Mode.Size = new System.Drawing.Size(770, 21);
      this.comboboxBasicSetupBiChannel1Mode.TabIndex = 2;
      this.comboboxBasicSetupBiChannel1Mode.TreatReadonlyAsDisabled = true;
      //
      // checkboxBasicSetupBiChannel1Enabled
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBasicSetupBiChannel1Enabled, true);
      this.checkboxBasicSetupBiChannel1Enabled.AutoSize = true;
      this.checkboxBasicSetupBiChannel1Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
      this.checkboxBasicSetupBiChannel1Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel1_Enabled");
      this.checkboxBasicSetupBiChannel1Enabled.DataPathValid = true;
      this.checkboxBasicSetupBiChannel1Enabled.Dock = System.Windows.Forms.DockStyle.Top;
      this.checkboxBasicSetupBiChannel1Enabled.LabelSettings.Width = 200;
      this.checkboxBasicSetupBiChannel1Enabled.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.checkboxBasicSetupBiChannel1Enabled, true);
      this.checkboxBasicSetupBiChannel1Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.checkboxBasicSetupBiChannel1Enabled.Name = "checkboxBasicSetupBiChannel1Enabled";
      this.checkboxBasicSetupBiChannel1Enabled.RootPathProvider = this.sectionBasicSetupBiChannel1;
      this.checkboxBasicSetupBiChannel1Enabled.Size = new System.Drawing.Size(770, 16);
      this.checkboxBasicSetupBiChannel1Enabled.TabIndex = 1;
      //
      // messageareaBasicSetupBiConfig1DisabledMsg
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaBasicSetupBiConfig1DisabledMsg, true);
      this.messageareaBasicSetupBiConfig1DisabledMsg.AutoSize = true;
      this.messageareaBasicSetupBiConfig1DisabledMsg.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.messageareaBasicSetupBiConfig1DisabledMsg.Dock = System.Windows.Forms.DockStyle.Top;
      this.messageareaBasicSetupBiConfig1DisabledMsg.Location = new System.Drawing.Point(16, 8);
      this.messageareaBasicSetupBiConfig1DisabledMsg.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
      this.messageareaBasicSetupBiConfig1DisabledMsg.Name = "messageareaBasicSetupBiConfig1DisabledMsg";
      this.messageareaBasicSetupBiConfig1DisabledMsg.Size = new System.Drawing.Size(802, 0);
      this.messageareaBasicSetupBiConfig1DisabledMsg.TabIndex = 0;
      this.messageareaBasicSetupBiConfig1DisabledMsg.Visible = false;
      //
      // wizardpageBiConfig2
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageBiConfig2, true);
      this.wizardpageBiConfig2.CancelAction.SwitchTo = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.LastPage;
      this.wizardpageBiConfig2.Location = new System.Drawing.Point(0, 0);
      this.wizardpageBiConfig2.Name = "wizardpageBiConfig2";
      this.wizardpageBiConfig2.PanelContent.AutoScroll = true;
      this.wizardpageBiConfig2.PanelContent.Controls.Add(this.sectionBasicSetupBiCycleTime2356891112);
      this.wizardpageBiConfig2.PanelContent.Controls.Add(this.sectionBasicSetupBiChannels2356891112);
      this.wizardpageBiConfig2.PanelContent.Controls.Add(this.messageareaBasicSetupBiConfig2DisabledMsg);
      this.wizardpageBiConfig2.PanelContent.Padding = new System.Windows.Forms.Padding(16, 8, 8, 8);
      this.wizardpageBiConfig2.Size = new System.Drawing.Size(826, 557);
      this.wizardpageBiConfig2.TabIndex = 4;
      //
      // sectionBasicSetupBiCycleTime2356891112
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupBiCycleTime2356891112, true);
      this.sectionBasicSetupBiCycleTime2356891112.AutoSize = true;
      this.sectionBasicSetupBiCycleTime2356891112.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionBasicSetupBiCycleTime2356891112.Controls.Add(this.rangesbarBasicSetupBiCycleTime2356891112);
      this.sectionBasicSetupBiCycleTime2356891112.Controls.Add(this.labelBasicSetupBiCycleTime2356891112);
      this.sectionBasicSetupBiCycleTime2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupBiCycleTime2356891112.DataPathValid = true;
      this.sectionBasicSetupBiCycleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupBiCycleTime2356891112.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupBiCycleTime2356891112.Location = new System.Drawing.Point(16, 218);
      this.sectionBasicSetupBiCycleTime2356891112.Name = "sectionBasicSetupBiCycleTime2356891112";
      this.sectionBasicSetupBiCycleTime2356891112.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
      this.sectionBasicSetupBiCycleTime2356891112.RootPathProvider = this.dataPathProviderBasicDeviceSetupWizard;
      this.sectionBasicSetupBiCycleTime2356891112.Size = new System.Drawing.Size(802, 95);
      this.sectionBasicSetupBiCycleTime2356891112.TabIndex = 2;
      //
      // rangesbarBasicSetupBiCycleTime2356891112
      //
      this.rangesbarBasicSetupBiCycleTime2356891112.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
      this.rangesbarBasicSetupBiCycleTime2356891112.AutoSize = true;
      this.rangesbarBasicSetupBiCycleTime2356891112.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.rangesbarBasicSetupBiCycleTime2356891112.BarHeight = 6;
      this.rangesbarBasicSetupBiCycleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
      this.rangesbarBasicSetupBiCycleTime2356891112.Location = new System.Drawing.Point(16, 42);
      this.rangesbarBasicSetupBiCycleTime2356891112.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
      this.rangesbarBasicSetupBiCycleTime2356891112.Name = "rangesbarBasicSetupBiCycleTime2356891112";
      this.rangesbarBasicSetupBiCycleTime2356891112.ShowRangeNames = true;
      this.rangesbarBasicSetupBiCycleTime2356891112.Size = new System.Drawing.Size(770, 29);
      this.rangesbarBasicSetupBiCycleTime2356891112.TabIndex = 2;
      //
      // labelBasicSetupBiCycleTime2356891112
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiCycleTime2356891112, true);
      this.labelBasicSetupBiCycleTime2356891112.AutoSize = true;
      this.labelBasicSetupBiCycleTime2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycleTime");
      this.labelBasicSetupBiCycleTime2356891112.DataPathValid = true;
      this.labelBasicSetupBiCycleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelBasicSetupBiCycleTime2356891112.LabelOptions.Size = new System.Drawing.Size(538, 13);
      this.labelBasicSetupBiCycleTime2356891112.LabelSettings.Width = 200;
      this.labelBasicSetupBiCycleTime2356891112.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiCycleTime2356891112, true);
      this.labelBasicSetupBiCycleTime2356891112.Name = "labelBasicSetupBiCycleTime2356891112";
      this.labelBasicSetupBiCycleTime2356891112.RootPathProvider = this.sectionBasicSetupBiCycleTime2356891112;
      this.labelBasicSetupBiCycleTime2356891112.Size = new System.Drawing.Size(770, 16);
      this.labelBasicSetupBiCycleTime2356891112.TabIndex = 1;
      //
      // sectionBasicSetupBiChannels2356891112
      //
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupBiChannels2356891112, true);
      this.sectionBasicSetupBiChannels2356891112.AutoSize = true;
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel12Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel11Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel9Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel8Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel6Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel5Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel3Config);
      this.sectionBasicSetupBiChannels2356891112.Controls.Add(this.panelBasicSetupBiChannel2Config);
      this.sectionBasicSetupBiChannels2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
      this.sectionBasicSetupBiChannels2356891112.DataPathValid = true;
      this.sectionBasicSetupBiChannels2356891112.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionBasicSetupBiChannels2356891112.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionBasicSetupBiChannels2356891112.Location = new System.Drawing.Point(16, 24);
        }
    }
}
