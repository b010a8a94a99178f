namespace Caltevia.Gui.Offline
{
    public partial class OfflineGui
    {
        private void InitializeComponentPart4()
        {
            // 
            // sectionBasicSetupCycleTime14710
            // 
            sectionBasicSetupCycleTime14710.Location = new System.Drawing.Point(16, 341);
            sectionBasicSetupCycleTime14710.Name = "sectionBasicSetupCycleTime14710";
            sectionBasicSetupCycleTime14710.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
            sectionBasicSetupCycleTime14710.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupCycleTime14710.Size = new System.Drawing.Size(802, 95);
            sectionBasicSetupCycleTime14710.TabIndex = 4;
            // 
            // rangesbarBasicSetupBiCycleTime14710
            // 
            rangesbarBasicSetupBiCycleTime14710.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            rangesbarBasicSetupBiCycleTime14710.AutoSize = true;
            rangesbarBasicSetupBiCycleTime14710.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            rangesbarBasicSetupBiCycleTime14710.BarHeight = 6;
            rangesbarBasicSetupBiCycleTime14710.Dock = System.Windows.Forms.DockStyle.Top;
            rangesbarBasicSetupBiCycleTime14710.Location = new System.Drawing.Point(16, 42);
            rangesbarBasicSetupBiCycleTime14710.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
            rangesbarBasicSetupBiCycleTime14710.Name = "rangesbarBasicSetupBiCycleTime14710";
            rangesbarBasicSetupBiCycleTime14710.ShowRangeNames = true;
            rangesbarBasicSetupBiCycleTime14710.Size = new System.Drawing.Size(770, 29);
            rangesbarBasicSetupBiCycleTime14710.TabIndex = 2;
            // 
            // labelBasicSetupBiCycleTime14710
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(labelBasicSetupBiCycleTime14710, true);
            labelBasicSetupBiCycleTime14710.AutoSize = true;
            labelBasicSetupBiCycleTime14710.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel_1_4_7_10_MeasurementCycleTime");
            labelBasicSetupBiCycleTime14710.DataPathValid = true;
            labelBasicSetupBiCycleTime14710.Dock = System.Windows.Forms.DockStyle.Top;
            labelBasicSetupBiCycleTime14710.LabelOptions.Size = new System.Drawing.Size(538, 13);
            labelBasicSetupBiCycleTime14710.LabelSettings.Width = 200;
            labelBasicSetupBiCycleTime14710.Location = new System.Drawing.Point(16, 10);
            guiManager.SetManagedByGuiFramework(labelBasicSetupBiCycleTime14710, true);
            labelBasicSetupBiCycleTime14710.Name = "labelBasicSetupBiCycleTime14710";
            labelBasicSetupBiCycleTime14710.RootPathProvider = sectionBasicSetupCycleTime14710;
            labelBasicSetupBiCycleTime14710.Size = new System.Drawing.Size(770, 16);
            labelBasicSetupBiCycleTime14710.TabIndex = 1;

            // 
            // sectionBasicSetupBiChannel10
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(sectionBasicSetupBiChannel10, true);
            sectionBasicSetupBiChannel10.AutoSize = true;
            sectionBasicSetupBiChannel10.Controls.Add(comboboxBasicSetupBiChannel10SensorOnTime);
            sectionBasicSetupBiChannel10.Controls.Add(checkboxBasicSetupBiChannel10Enabled);
            sectionBasicSetupBiChannel10.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
            sectionBasicSetupBiChannel10.DataPathValid = true;
            sectionBasicSetupBiChannel10.Dock = System.Windows.Forms.DockStyle.Top;
            sectionBasicSetupBiChannel10.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            sectionBasicSetupBiChannel10.Location = new System.Drawing.Point(16, 266);
            sectionBasicSetupBiChannel10.Name = "sectionBasicSetupBiChannel10";
            sectionBasicSetupBiChannel10.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
            sectionBasicSetupBiChannel10.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupBiChannel10.Size = new System.Drawing.Size(802, 75);
            sectionBasicSetupBiChannel10.TabIndex = 3;
            // 
            // comboboxBasicSetupBiChannel10SensorOnTime
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(comboboxBasicSetupBiChannel10SensorOnTime, true);
            comboboxBasicSetupBiChannel10SensorOnTime.AutoSize = true;
            comboboxBasicSetupBiChannel10SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
            comboboxBasicSetupBiChannel10SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel10_SensorOnTime");
            comboboxBasicSetupBiChannel10SensorOnTime.DataPathValid = true;
            comboboxBasicSetupBiChannel10SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
            comboboxBasicSetupBiChannel10SensorOnTime.LabelSettings.Width = 200;
            comboboxBasicSetupBiChannel10SensorOnTime.Location = new System.Drawing.Point(16, 30);
            guiManager.SetManagedByGuiFramework(comboboxBasicSetupBiChannel10SensorOnTime, true);
            comboboxBasicSetupBiChannel10SensorOnTime.Name = "comboboxBasicSetupBiChannel10SensorOnTime";
            comboboxBasicSetupBiChannel10SensorOnTime.RootPathProvider = sectionBasicSetupBiChannel10;
            comboboxBasicSetupBiChannel10SensorOnTime.Size = new System.Drawing.Size(770, 21);
            comboboxBasicSetupBiChannel10SensorOnTime.TabIndex = 2;
            comboboxBasicSetupBiChannel10SensorOnTime.TreatReadonlyAsDisabled = true;
            // 
            // checkboxBasicSetupBiChannel10Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel10Enabled, true);
            checkboxBasicSetupBiChannel10Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel10Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
            checkboxBasicSetupBiChannel10Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel10_Enabled");
            checkboxBasicSetupBiChannel10Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel10Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel10Enabled.LabelSettings.Width = 200;
            checkboxBasicSetupBiChannel10Enabled.Location = new System.Drawing.Point(16, 10);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel10Enabled, true);
            checkboxBasicSetupBiChannel10Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            checkboxBasicSetupBiChannel10Enabled.Name = "checkboxBasicSetupBiChannel10Enabled";
            checkboxBasicSetupBiChannel10Enabled.RootPathProvider = sectionBasicSetupBiChannel10;
            checkboxBasicSetupBiChannel10Enabled.Size = new System.Drawing.Size(770, 16);
            checkboxBasicSetupBiChannel10Enabled.TabIndex = 1;
            // 
            // sectionBasicSetupBiChannel7
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(sectionBasicSetupBiChannel7, true);
            sectionBasicSetupBiChannel7.AutoSize = true;
            sectionBasicSetupBiChannel7.Controls.Add(comboboxBasicSetupBiChannel7SensorOnTime);
            sectionBasicSetupBiChannel7.Controls.Add(checkboxBasicSetupBiChannel7Enabled);
            sectionBasicSetupBiChannel7.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
            sectionBasicSetupBiChannel7.DataPathValid = true;
            sectionBasicSetupBiChannel7.Dock = System.Windows.Forms.DockStyle.Top;
            sectionBasicSetupBiChannel7.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            sectionBasicSetupBiChannel7.Location = new System.Drawing.Point(16, 191);
            sectionBasicSetupBiChannel7.Name = "sectionBasicSetupBiChannel7";
            sectionBasicSetupBiChannel7.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
            sectionBasicSetupBiChannel7.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupBiChannel7.Size = new System.Drawing.Size(802, 75);
            sectionBasicSetupBiChannel7.TabIndex = 2;
            // 
            // comboboxBasicSetupBiChannel7SensorOnTime
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(comboboxBasicSetupBiChannel7SensorOnTime, true);
            comboboxBasicSetupBiChannel7SensorOnTime.AutoSize = true;
            comboboxBasicSetupBiChannel7SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
            comboboxBasicSetupBiChannel7SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel7_SensorOnTime");
            comboboxBasicSetupBiChannel7SensorOnTime.DataPathValid = true;
            comboboxBasicSetupBiChannel7SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
            comboboxBasicSetupBiChannel7SensorOnTime.LabelSettings.Width = 200;
            comboboxBasicSetupBiChannel7SensorOnTime.Location = new System.Drawing.Point(16, 30);
            guiManager.SetManagedByGuiFramework(comboboxBasicSetupBiChannel7SensorOnTime, true);
            comboboxBasicSetupBiChannel7SensorOnTime.Name = "comboboxBasicSetupBiChannel7SensorOnTime";
            comboboxBasicSetupBiChannel7SensorOnTime.RootPathProvider = sectionBasicSetupBiChannel7;
            comboboxBasicSetupBiChannel7SensorOnTime.Size = new System.Drawing.Size(770, 21);
            comboboxBasicSetupBiChannel7SensorOnTime.TabIndex = 2;
            comboboxBasicSetupBiChannel7SensorOnTime.TreatReadonlyAsDisabled = true;
            // 
            // checkboxBasicSetupBiChannel7Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel7Enabled, true);
            checkboxBasicSetupBiChannel7Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel7Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
            checkboxBasicSetupBiChannel7Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel7_Enabled");
            checkboxBasicSetupBiChannel7Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel7Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel7Enabled.LabelSettings.Width = 200;
            checkboxBasicSetupBiChannel7Enabled.Location = new System.Drawing.Point(16, 10);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel7Enabled, true);
            checkboxBasicSetupBiChannel7Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            checkboxBasicSetupBiChannel7Enabled.Name = "checkboxBasicSetupBiChannel7Enabled";
            checkboxBasicSetupBiChannel7Enabled.RootPathProvider = sectionBasicSetupBiChannel7;
            checkboxBasicSetupBiChannel7Enabled.Size = new System.Drawing.Size(770, 16);
            checkboxBasicSetupBiChannel7Enabled.TabIndex = 1;
            // 
            // sectionBasicSetupBiChannel4
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(sectionBasicSetupBiChannel4, true);
            sectionBasicSetupBiChannel4.AutoSize = true;
            sectionBasicSetupBiChannel4.Controls.Add(comboboxBasicSetupBiChannel4SensorOnTime);
            sectionBasicSetupBiChannel4.Controls.Add(checkboxBasicSetupBiChannel4Enabled);
            sectionBasicSetupBiChannel4.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
            sectionBasicSetupBiChannel4.DataPathValid = true;
            sectionBasicSetupBiChannel4.Dock = System.Windows.Forms.DockStyle.Top;
            sectionBasicSetupBiChannel4.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            sectionBasicSetupBiChannel4.Location = new System.Drawing.Point(16, 116);
            sectionBasicSetupBiChannel4.Name = "sectionBasicSetupBiChannel4";
            sectionBasicSetupBiChannel4.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
            sectionBasicSetupBiChannel4.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupBiChannel4.Size = new System.Drawing.Size(802, 75);
            sectionBasicSetupBiChannel4.TabIndex = 1;
            // 
            // comboboxBasicSetupBiChannel4SensorOnTime
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(comboboxBasicSetupBiChannel4SensorOnTime, true);
            comboboxBasicSetupBiChannel4SensorOnTime.AutoSize = true;
            comboboxBasicSetupBiChannel4SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
            comboboxBasicSetupBiChannel4SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel4_SensorOnTime");
            comboboxBasicSetupBiChannel4SensorOnTime.DataPathValid = true;
            comboboxBasicSetupBiChannel4SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
            comboboxBasicSetupBiChannel4SensorOnTime.LabelSettings.Width = 200;
            comboboxBasicSetupBiChannel4SensorOnTime.Location = new System.Drawing.Point(16, 30);
            guiManager.SetManagedByGuiFramework(comboboxBasicSetupBiChannel4SensorOnTime, true);
            comboboxBasicSetupBiChannel4SensorOnTime.Name = "comboboxBasicSetupBiChannel4SensorOnTime";
            comboboxBasicSetupBiChannel4SensorOnTime.RootPathProvider = sectionBasicSetupBiChannel4;
            comboboxBasicSetupBiChannel4SensorOnTime.Size = new System.Drawing.Size(770, 21);
            comboboxBasicSetupBiChannel4SensorOnTime.TabIndex = 2;
            comboboxBasicSetupBiChannel4SensorOnTime.TreatReadonlyAsDisabled = true;
            // 
            // checkboxBasicSetupBiChannel4Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel4Enabled, true);
            checkboxBasicSetupBiChannel4Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel4Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
            checkboxBasicSetupBiChannel4Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel4_Enabled");
            checkboxBasicSetupBiChannel4Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel4Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel4Enabled.LabelSettings.Width = 200;
            checkboxBasicSetupBiChannel4Enabled.Location = new System.Drawing.Point(16, 10);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel4Enabled, true);
            checkboxBasicSetupBiChannel4Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            checkboxBasicSetupBiChannel4Enabled.Name = "checkboxBasicSetupBiChannel4Enabled";
            checkboxBasicSetupBiChannel4Enabled.RootPathProvider = sectionBasicSetupBiChannel4;
            checkboxBasicSetupBiChannel4Enabled.Size = new System.Drawing.Size(770, 16);
            checkboxBasicSetupBiChannel4Enabled.TabIndex = 1;
            // 
            // sectionBasicSetupBiChannel1
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(sectionBasicSetupBiChannel1, true);
            sectionBasicSetupBiChannel1.AutoSize = true;
            sectionBasicSetupBiChannel1.Controls.Add(messageareaDeviceSetupChannel4710DisabledHint);
            sectionBasicSetupBiChannel1.Controls.Add(comboboxBasicSetupBiChannel1SensorOnTime);
            sectionBasicSetupBiChannel1.Controls.Add(comboboxBasicSetupBiChannel1Mode);
            sectionBasicSetupBiChannel1.Controls.Add(checkboxBasicSetupBiChannel1Enabled);
            sectionBasicSetupBiChannel1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
            sectionBasicSetupBiChannel1.DataPathValid = true;
            sectionBasicSetupBiChannel1.Dock = System.Windows.Forms.DockStyle.Top;
            sectionBasicSetupBiChannel1.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            sectionBasicSetupBiChannel1.Location = new System.Drawing.Point(16, 8);
            sectionBasicSetupBiChannel1.Name = "sectionBasicSetupBiChannel1";
            sectionBasicSetupBiChannel1.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
            sectionBasicSetupBiChannel1.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupBiChannel1.Size = new System.Drawing.Size(802, 108);
            sectionBasicSetupBiChannel1.TabIndex = 0;
            // 
            // messageareaDeviceSetupChannel4710DisabledHint
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(messageareaDeviceSetupChannel4710DisabledHint, true);
            messageareaDeviceSetupChannel4710DisabledHint.AutoSize = true;
            messageareaDeviceSetupChannel4710DisabledHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            messageareaDeviceSetupChannel4710DisabledHint.Dock = System.Windows.Forms.DockStyle.Top;
            messageareaDeviceSetupChannel4710DisabledHint.Location = new System.Drawing.Point(16, 84);
            messageareaDeviceSetupChannel4710DisabledHint.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            messageareaDeviceSetupChannel4710DisabledHint.Name = "messageareaDeviceSetupChannel4710DisabledHint";
            messageareaDeviceSetupChannel4710DisabledHint.Size = new System.Drawing.Size(770, 0);
            messageareaDeviceSetupChannel4710DisabledHint.TabIndex = 4;
            messageareaDeviceSetupChannel4710DisabledHint.Visible = false;

            // 
            // comboboxBasicSetupBiChannel1SensorOnTime
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(comboboxBasicSetupBiChannel1SensorOnTime, true);
            comboboxBasicSetupBiChannel1SensorOnTime.AutoSize = true;
            comboboxBasicSetupBiChannel1SensorOnTime.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
            comboboxBasicSetupBiChannel1SensorOnTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel1_SensorOnTime");
            comboboxBasicSetupBiChannel1SensorOnTime.DataPathValid = true;
            comboboxBasicSetupBiChannel1SensorOnTime.Dock = System.Windows.Forms.DockStyle.Top;
            comboboxBasicSetupBiChannel1SensorOnTime.LabelSettings.Width = 200;
            comboboxBasicSetupBiChannel1SensorOnTime.Location = new System.Drawing.Point(16, 55);
            guiManager.SetManagedByGuiFramework(comboboxBasicSetupBiChannel1SensorOnTime, true);
            comboboxBasicSetupBiChannel1SensorOnTime.Name = "comboboxBasicSetupBiChannel1SensorOnTime";
            comboboxBasicSetupBiChannel1SensorOnTime.RootPathProvider = sectionBasicSetupBiChannel1;
            comboboxBasicSetupBiChannel1SensorOnTime.Size = new System.Drawing.Size(770, 21);
            comboboxBasicSetupBiChannel1SensorOnTime.TabIndex = 3;
            comboboxBasicSetupBiChannel1SensorOnTime.TreatReadonlyAsDisabled = true;
            // 
            // comboboxBasicSetupBiChannel1Mode
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(comboboxBasicSetupBiChannel1Mode, true);
            comboboxBasicSetupBiChannel1Mode.AutoSize = true;
            comboboxBasicSetupBiChannel1Mode.ComboboxOptions.Size = new System.Drawing.Size(538, 21);
            comboboxBasicSetupBiChannel1Mode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel1_Mode");
            comboboxBasicSetupBiChannel1Mode.DataPathValid = true;
            comboboxBasicSetupBiChannel1Mode.Dock = System.Windows.Forms.DockStyle.Top;
            comboboxBasicSetupBiChannel1Mode.LabelSettings.Width = 200;
            comboboxBasicSetupBiChannel1Mode.Location = new System.Drawing.Point(16, 30);
            guiManager.SetManagedByGuiFramework(comboboxBasicSetupBiChannel1Mode, true);
            comboboxBasicSetupBiChannel1Mode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            comboboxBasicSetupBiChannel1Mode.Name = "comboboxBasicSetupBiChannel1Mode";
            comboboxBasicSetupBiChannel1Mode.RootPathProvider = sectionBasicSetupBiChannel1;
            comboboxBasicSetupBiChannel1Mode.Size = new System.Drawing.Size(770, 21);
            comboboxBasicSetupBiChannel1Mode.TabIndex = 2;
            comboboxBasicSetupBiChannel1Mode.TreatReadonlyAsDisabled = true;
            // 
            // checkboxBasicSetupBiChannel1Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel1Enabled, true);
            checkboxBasicSetupBiChannel1Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel1Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 14);
            checkboxBasicSetupBiChannel1Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel1_Enabled");
            checkboxBasicSetupBiChannel1Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel1Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel1Enabled.LabelSettings.Width = 200;
            checkboxBasicSetupBiChannel1Enabled.Location = new System.Drawing.Point(16, 10);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel1Enabled, true);
            checkboxBasicSetupBiChannel1Enabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            checkboxBasicSetupBiChannel1Enabled.Name = "checkboxBasicSetupBiChannel1Enabled";
            checkboxBasicSetupBiChannel1Enabled.RootPathProvider = sectionBasicSetupBiChannel1;
            checkboxBasicSetupBiChannel1Enabled.Size = new System.Drawing.Size(770, 16);
            checkboxBasicSetupBiChannel1Enabled.TabIndex = 1;

            // 
            // wizardpageBiConfig2
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(wizardpageBiConfig2, true);
            wizardpageBiConfig2.CancelAction.SwitchTo = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.PreviousPage;
            wizardpageBiConfig2.Location = new System.Drawing.Point(0, 0);
            wizardpageBiConfig2.Name = "wizardpageBiConfig2";
            wizardpageBiConfig2.PanelContent.AutoScroll = true;
            wizardpageBiConfig2.PanelContent.Controls.Add(sectionBasicSetupBiCycleTime2356891112);
            wizardpageBiConfig2.PanelContent.Controls.Add(sectionBasicSetupBiChannels2356891112);
            wizardpageBiConfig2.PanelContent.Padding = new System.Windows.Forms.Padding(16, 8, 8, 8);
            wizardpageBiConfig2.Size = new System.Drawing.Size(826, 557);
            wizardpageBiConfig2.TabIndex = 4;

            // 
            // sectionBasicSetupBiCycleTime2356891112
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(sectionBasicSetupBiCycleTime2356891112, true);
            sectionBasicSetupBiCycleTime2356891112.AutoSize = true;
            sectionBasicSetupBiCycleTime2356891112.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            sectionBasicSetupBiCycleTime2356891112.Controls.Add(rangesbarBasicSetupBiCycleTime2356891112);
            sectionBasicSetupBiCycleTime2356891112.Controls.Add(labelBasicSetupBiCycleTime2356891112);
            sectionBasicSetupBiCycleTime2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
            sectionBasicSetupBiCycleTime2356891112.DataPathValid = true;
            sectionBasicSetupBiCycleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
            sectionBasicSetupBiCycleTime2356891112.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            sectionBasicSetupBiCycleTime2356891112.Location = new System.Drawing.Point(16, 202);
            sectionBasicSetupBiCycleTime2356891112.Name = "sectionBasicSetupBiCycleTime2356891112";
            sectionBasicSetupBiCycleTime2356891112.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 24);
            sectionBasicSetupBiCycleTime2356891112.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupBiCycleTime2356891112.Size = new System.Drawing.Size(802, 95);
            sectionBasicSetupBiCycleTime2356891112.TabIndex = 1;
            // 
            // rangesbarBasicSetupBiCycleTime2356891112
            // 
            rangesbarBasicSetupBiCycleTime2356891112.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            rangesbarBasicSetupBiCycleTime2356891112.AutoSize = true;
            rangesbarBasicSetupBiCycleTime2356891112.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            rangesbarBasicSetupBiCycleTime2356891112.BarHeight = 6;
            rangesbarBasicSetupBiCycleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
            rangesbarBasicSetupBiCycleTime2356891112.Location = new System.Drawing.Point(16, 42);
            rangesbarBasicSetupBiCycleTime2356891112.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
            rangesbarBasicSetupBiCycleTime2356891112.Name = "rangesbarBasicSetupBiCycleTime2356891112";
            rangesbarBasicSetupBiCycleTime2356891112.ShowRangeNames = true;
            rangesbarBasicSetupBiCycleTime2356891112.Size = new System.Drawing.Size(770, 29);
            rangesbarBasicSetupBiCycleTime2356891112.TabIndex = 2;
            // 
            // labelBasicSetupBiCycleTime2356891112
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(labelBasicSetupBiCycleTime2356891112, true);
            labelBasicSetupBiCycleTime2356891112.AutoSize = true;
            labelBasicSetupBiCycleTime2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycleTime");
            labelBasicSetupBiCycleTime2356891112.DataPathValid = true;
            labelBasicSetupBiCycleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
            labelBasicSetupBiCycleTime2356891112.LabelOptions.Size = new System.Drawing.Size(538, 13);
            labelBasicSetupBiCycleTime2356891112.LabelSettings.Width = 200;
            labelBasicSetupBiCycleTime2356891112.Location = new System.Drawing.Point(16, 10);
            guiManager.SetManagedByGuiFramework(labelBasicSetupBiCycleTime2356891112, true);
            labelBasicSetupBiCycleTime2356891112.Name = "labelBasicSetupBiCycleTime2356891112";
            labelBasicSetupBiCycleTime2356891112.RootPathProvider = sectionBasicSetupBiCycleTime2356891112;
            labelBasicSetupBiCycleTime2356891112.Size = new System.Drawing.Size(770, 16);
            labelBasicSetupBiCycleTime2356891112.TabIndex = 1;

            // 
            // sectionBasicSetupBiChannels2356891112
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(sectionBasicSetupBiChannels2356891112, true);
            sectionBasicSetupBiChannels2356891112.AutoSize = true;
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel12Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel11Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel9Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel8Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel6Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel5Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel3Config);
            sectionBasicSetupBiChannels2356891112.Controls.Add(panelBasicSetupBiChannel2Config);
            sectionBasicSetupBiChannels2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup");
            sectionBasicSetupBiChannels2356891112.DataPathValid = true;
            sectionBasicSetupBiChannels2356891112.Dock = System.Windows.Forms.DockStyle.Top;
            sectionBasicSetupBiChannels2356891112.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            sectionBasicSetupBiChannels2356891112.Location = new System.Drawing.Point(16, 8);
            sectionBasicSetupBiChannels2356891112.Name = "sectionBasicSetupBiChannels2356891112";
            sectionBasicSetupBiChannels2356891112.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            sectionBasicSetupBiChannels2356891112.RootPathProvider = dataPathProviderBasicDeviceSetupWizard;
            sectionBasicSetupBiChannels2356891112.Size = new System.Drawing.Size(802, 194);
            sectionBasicSetupBiChannels2356891112.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel12Config
            // 
            panelBasicSetupBiChannel12Config.AutoHide = true;
            panelBasicSetupBiChannel12Config.AutoSize = true;
            panelBasicSetupBiChannel12Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            panelBasicSetupBiChannel12Config.Controls.Add(checkboxBasicSetupBiChannel12Enabled);
            panelBasicSetupBiChannel12Config.Controls.Add(labelBasicSetupBiChannel12ConfigLabel);
            panelBasicSetupBiChannel12Config.Dock = System.Windows.Forms.DockStyle.Top;
            panelBasicSetupBiChannel12Config.Location = new System.Drawing.Point(16, 157);
            panelBasicSetupBiChannel12Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            panelBasicSetupBiChannel12Config.Name = "panelBasicSetupBiChannel12Config";
            panelBasicSetupBiChannel12Config.Size = new System.Drawing.Size(770, 17);
            panelBasicSetupBiChannel12Config.TabIndex = 8;
            // 
            // checkboxBasicSetupBiChannel12Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel12Enabled, true);
            checkboxBasicSetupBiChannel12Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel12Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            checkboxBasicSetupBiChannel12Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            checkboxBasicSetupBiChannel12Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel12_Enabled");
            checkboxBasicSetupBiChannel12Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel12Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel12Enabled.LabelSettings.Visible = false;
            checkboxBasicSetupBiChannel12Enabled.Location = new System.Drawing.Point(232, 0);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel12Enabled, true);
            checkboxBasicSetupBiChannel12Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            checkboxBasicSetupBiChannel12Enabled.Name = "checkboxBasicSetupBiChannel12Enabled";
            checkboxBasicSetupBiChannel12Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            checkboxBasicSetupBiChannel12Enabled.RootPathProvider = sectionBasicSetupBiChannels2356891112;
            checkboxBasicSetupBiChannel12Enabled.Size = new System.Drawing.Size(538, 17);
            checkboxBasicSetupBiChannel12Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel12ConfigLabel
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(labelBasicSetupBiChannel12ConfigLabel, true);
            labelBasicSetupBiChannel12ConfigLabel.AutoSize = true;
            labelBasicSetupBiChannel12ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel12_Tag");
            labelBasicSetupBiChannel12ConfigLabel.DataPathValid = true;
            labelBasicSetupBiChannel12ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            labelBasicSetupBiChannel12ConfigLabel.LabelSettings.Visible = false;
            labelBasicSetupBiChannel12ConfigLabel.Location = new System.Drawing.Point(0, 0);
            guiManager.SetManagedByGuiFramework(labelBasicSetupBiChannel12ConfigLabel, true);
            labelBasicSetupBiChannel12ConfigLabel.Name = "labelBasicSetupBiChannel12ConfigLabel";
            labelBasicSetupBiChannel12ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            labelBasicSetupBiChannel12ConfigLabel.RootPathProvider = sectionBasicSetupBiChannels2356891112;
            labelBasicSetupBiChannel12ConfigLabel.Size = new System.Drawing.Size(200, 13);
            labelBasicSetupBiChannel12ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel11Config
            // 
            panelBasicSetupBiChannel11Config.AutoHide = true;
            panelBasicSetupBiChannel11Config.AutoSize = true;
            panelBasicSetupBiChannel11Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            panelBasicSetupBiChannel11Config.Controls.Add(checkboxBasicSetupBiChannel11Enabled);
            panelBasicSetupBiChannel11Config.Controls.Add(labelBasicSetupBiChannel11ConfigLabel);
            panelBasicSetupBiChannel11Config.Dock = System.Windows.Forms.DockStyle.Top;
            panelBasicSetupBiChannel11Config.Location = new System.Drawing.Point(16, 136);
            panelBasicSetupBiChannel11Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            panelBasicSetupBiChannel11Config.Name = "panelBasicSetupBiChannel11Config";
            panelBasicSetupBiChannel11Config.Size = new System.Drawing.Size(770, 17);
            panelBasicSetupBiChannel11Config.TabIndex = 7;
            // 
            // checkboxBasicSetupBiChannel11Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel11Enabled, true);
            checkboxBasicSetupBiChannel11Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel11Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            checkboxBasicSetupBiChannel11Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            checkboxBasicSetupBiChannel11Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel11_Enabled");
            checkboxBasicSetupBiChannel11Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel11Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel11Enabled.LabelSettings.Visible = false;
            checkboxBasicSetupBiChannel11Enabled.Location = new System.Drawing.Point(232, 0);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel11Enabled, true);
            checkboxBasicSetupBiChannel11Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            checkboxBasicSetupBiChannel11Enabled.Name = "checkboxBasicSetupBiChannel11Enabled";
            checkboxBasicSetupBiChannel11Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            checkboxBasicSetupBiChannel11Enabled.RootPathProvider = sectionBasicSetupBiChannels2356891112;
            checkboxBasicSetupBiChannel11Enabled.Size = new System.Drawing.Size(538, 17);
            checkboxBasicSetupBiChannel11Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel11ConfigLabel
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(labelBasicSetupBiChannel11ConfigLabel, true);
            labelBasicSetupBiChannel11ConfigLabel.AutoSize = true;
            labelBasicSetupBiChannel11ConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel11_Tag");
            labelBasicSetupBiChannel11ConfigLabel.DataPathValid = true;
            labelBasicSetupBiChannel11ConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
            labelBasicSetupBiChannel11ConfigLabel.LabelSettings.Visible = false;
            labelBasicSetupBiChannel11ConfigLabel.Location = new System.Drawing.Point(0, 0);
            guiManager.SetManagedByGuiFramework(labelBasicSetupBiChannel11ConfigLabel, true);
            labelBasicSetupBiChannel11ConfigLabel.Name = "labelBasicSetupBiChannel11ConfigLabel";
            labelBasicSetupBiChannel11ConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            labelBasicSetupBiChannel11ConfigLabel.RootPathProvider = sectionBasicSetupBiChannels2356891112;
            labelBasicSetupBiChannel11ConfigLabel.Size = new System.Drawing.Size(200, 13);
            labelBasicSetupBiChannel11ConfigLabel.TabIndex = 0;
            // 
            // panelBasicSetupBiChannel9Config
            // 
            panelBasicSetupBiChannel9Config.AutoHide = true;
            panelBasicSetupBiChannel9Config.AutoSize = true;
            panelBasicSetupBiChannel9Config.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            panelBasicSetupBiChannel9Config.Controls.Add(checkboxBasicSetupBiChannel9Enabled);
            panelBasicSetupBiChannel9Config.Controls.Add(labelBasicSetupBiChannel9ConfigLabel);
            panelBasicSetupBiChannel9Config.Dock = System.Windows.Forms.DockStyle.Top;
            panelBasicSetupBiChannel9Config.Location = new System.Drawing.Point(16, 115);
            panelBasicSetupBiChannel9Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            panelBasicSetupBiChannel9Config.Name = "panelBasicSetupBiChannel9Config";
            panelBasicSetupBiChannel9Config.Size = new System.Drawing.Size(770, 17);
            panelBasicSetupBiChannel9Config.TabIndex = 6;
            // 
            // checkboxBasicSetupBiChannel9Enabled
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(checkboxBasicSetupBiChannel9Enabled, true);
            checkboxBasicSetupBiChannel9Enabled.AutoSize = true;
            checkboxBasicSetupBiChannel9Enabled.CheckboxOptions.Size = new System.Drawing.Size(538, 17);
            checkboxBasicSetupBiChannel9Enabled.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            checkboxBasicSetupBiChannel9Enabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BI_Channel9_Enabled");
            checkboxBasicSetupBiChannel9Enabled.DataPathValid = true;
            checkboxBasicSetupBiChannel9Enabled.Dock = System.Windows.Forms.DockStyle.Top;
            checkboxBasicSetupBiChannel9Enabled.LabelSettings.Visible = false;
            checkboxBasicSetupBiChannel9Enabled.Location = new System.Drawing.Point(232, 0);
            guiManager.SetManagedByGuiFramework(checkboxBasicSetupBiChannel9Enabled, true);
            checkboxBasicSetupBiChannel9Enabled.Margin = new System.Windows.Forms.Padding(232, 0, 0, 0);
            checkboxBasicSetupBiChannel9Enabled.Name = "checkboxBasicSetupBiChannel9Enabled";
            checkboxBasicSetupBiChannel9Enabled.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
            checkboxBasicSetupBiChannel9Enabled.RootPathProvider = sectionBasicSetupBiChannels2356891112;
            checkboxBasicSetupBiChannel9Enabled.Size = new System.Drawing.Size(538, 17);
            checkboxBasicSetupBiChannel9Enabled.TabIndex = 1;
            // 
            // labelBasicSetupBiChannel9ConfigLabel
            // 
            codiaTooltip.SetAdvancedTooltipProxyDetected(labelBasicSetupBiChannel9ConfigLabel, true);
        }
    }
}
