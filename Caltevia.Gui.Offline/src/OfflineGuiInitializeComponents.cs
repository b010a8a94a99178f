/*
 * Sets layout, nesting and data-path bindings for channel tabs and device sections.
 */
namespace Caltevia.Gui.Offline
{
    public partial class OfflineGui
    {
        /// <summary>
        /// Each bound control resolves its DataPath through its RootPathProvider, usually the
        /// enclosing section.
        /// </summary>
        private void InitializeComponentPart8()
        {
            // 
            // sectionVcChMonitoringCyclicFunctionTest
            // 
            this.sectionVcChMonitoringCyclicFunctionTest.Name = "sectionVcChMonitoringCyclicFunctionTest";
            this.sectionVcChMonitoringCyclicFunctionTest.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 24);
            this.sectionVcChMonitoringCyclicFunctionTest.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChMonitoringCyclicFunctionTest.Size = new System.Drawing.Size(600, 74);
            this.sectionVcChMonitoringCyclicFunctionTest.TabIndex = 0;
            // 
            // templateVcChMonitoringCyclicTestTime
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateVcChMonitoringCyclicTestTime, true);
            this.templateVcChMonitoringCyclicTestTime.AutoSize = true;
            this.templateVcChMonitoringCyclicTestTime.Controls.Add(this.panelVcChMonitoringCyclicTestTime);
            this.templateVcChMonitoringCyclicTestTime.DataPathValid = true;
            this.templateVcChMonitoringCyclicTestTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateVcChMonitoringCyclicTestTime.LabelDataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("CYCLE_TEST_TIME.Label");
            this.templateVcChMonitoringCyclicTestTime.Location = new System.Drawing.Point(24, 30);
            this.guiManager.SetManagedByGuiFramework(this.templateVcChMonitoringCyclicTestTime, true);
            this.templateVcChMonitoringCyclicTestTime.Name = "templateVcChMonitoringCyclicTestTime";
            this.templateVcChMonitoringCyclicTestTime.ObserveSubControlsDataState = true;
            this.templateVcChMonitoringCyclicTestTime.RootPathProvider = this.sectionVcChMonitoringCyclicFunctionTest;
            this.templateVcChMonitoringCyclicTestTime.Size = new System.Drawing.Size(560, 20);
            this.templateVcChMonitoringCyclicTestTime.TabIndex = 2;
            // 
            // panelVcChMonitoringCyclicTestTime
            // 
            this.panelVcChMonitoringCyclicTestTime.AutoSize = true;
            this.panelVcChMonitoringCyclicTestTime.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelVcChMonitoringCyclicTestTime.Controls.Add(this.updownVcChMonitoringCyclicTestHours);
            this.panelVcChMonitoringCyclicTestTime.Controls.Add(this.updownVcChMonitoringCyclicTestSeconds);
            this.panelVcChMonitoringCyclicTestTime.Controls.Add(this.updownVcChMonitoringCyclicTestMinutes);
            this.panelVcChMonitoringCyclicTestTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelVcChMonitoringCyclicTestTime.Location = new System.Drawing.Point(182, 0);
            this.panelVcChMonitoringCyclicTestTime.Name = "panelVcChMonitoringCyclicTestTime";
            this.panelVcChMonitoringCyclicTestTime.Size = new System.Drawing.Size(378, 20);
            this.panelVcChMonitoringCyclicTestTime.TabIndex = 0;
            // 
            // updownVcChMonitoringCyclicTestHours
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.updownVcChMonitoringCyclicTestHours, true);
            this.updownVcChMonitoringCyclicTestHours.AutoSize = true;
            this.updownVcChMonitoringCyclicTestHours.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("CYCLE_TEST_TIME.Hours");
            this.updownVcChMonitoringCyclicTestHours.DataPathValid = true;
            this.updownVcChMonitoringCyclicTestHours.LabelSettings.Width = 50;
            this.updownVcChMonitoringCyclicTestHours.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.updownVcChMonitoringCyclicTestHours, true);
            this.updownVcChMonitoringCyclicTestHours.Name = "updownVcChMonitoringCyclicTestHours";
            this.updownVcChMonitoringCyclicTestHours.ParameterStateVisibility = global::PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.updownVcChMonitoringCyclicTestHours.RootPathProvider = this.sectionVcChMonitoringCyclicFunctionTest;
            this.updownVcChMonitoringCyclicTestHours.Size = new System.Drawing.Size(110, 20);
            this.updownVcChMonitoringCyclicTestHours.TabIndex = 0;
            this.updownVcChMonitoringCyclicTestHours.ValidationEnabled = false;
            // 
            // updownVcChMonitoringCyclicTestSeconds
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.updownVcChMonitoringCyclicTestSeconds, true);
            this.updownVcChMonitoringCyclicTestSeconds.AutoSize = true;
            this.updownVcChMonitoringCyclicTestSeconds.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("CYCLE_TEST_TIME.Seconds");
            this.updownVcChMonitoringCyclicTestSeconds.DataPathValid = true;
            this.updownVcChMonitoringCyclicTestSeconds.LabelSettings.Width = 60;
            this.updownVcChMonitoringCyclicTestSeconds.Location = new System.Drawing.Point(258, 0);
            this.guiManager.SetManagedByGuiFramework(this.updownVcChMonitoringCyclicTestSeconds, true);
            this.updownVcChMonitoringCyclicTestSeconds.Name = "updownVcChMonitoringCyclicTestSeconds";
            this.updownVcChMonitoringCyclicTestSeconds.ParameterStateVisibility = global::PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.updownVcChMonitoringCyclicTestSeconds.RootPathProvider = this.sectionVcChMonitoringCyclicFunctionTest;
            this.updownVcChMonitoringCyclicTestSeconds.Size = new System.Drawing.Size(120, 20);
            this.updownVcChMonitoringCyclicTestSeconds.TabIndex = 2;
            this.updownVcChMonitoringCyclicTestSeconds.ValidationEnabled = false;
            // 
            // updownVcChMonitoringCyclicTestMinutes
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.updownVcChMonitoringCyclicTestMinutes, true);
            this.updownVcChMonitoringCyclicTestMinutes.AutoSize = true;
            this.updownVcChMonitoringCyclicTestMinutes.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("CYCLE_TEST_TIME.Minutes");
            this.updownVcChMonitoringCyclicTestMinutes.DataPathValid = true;
            this.updownVcChMonitoringCyclicTestMinutes.LabelSettings.Width = 60;
            this.updownVcChMonitoringCyclicTestMinutes.Location = new System.Drawing.Point(124, 0);
            this.guiManager.SetManagedByGuiFramework(this.updownVcChMonitoringCyclicTestMinutes, true);
            this.updownVcChMonitoringCyclicTestMinutes.Name = "updownVcChMonitoringCyclicTestMinutes";
            this.updownVcChMonitoringCyclicTestMinutes.ParameterStateVisibility = global::PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.updownVcChMonitoringCyclicTestMinutes.RootPathProvider = this.sectionVcChMonitoringCyclicFunctionTest;
            this.updownVcChMonitoringCyclicTestMinutes.Size = new System.Drawing.Size(120, 20);
            this.updownVcChMonitoringCyclicTestMinutes.TabIndex = 1;
            this.updownVcChMonitoringCyclicTestMinutes.ValidationEnabled = false;
            // 
            // checkboxVcChMonitoringCyclicTestEnabled
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChMonitoringCyclicTestEnabled, true);
            this.checkboxVcChMonitoringCyclicTestEnabled.AutoSize = true;
            this.checkboxVcChMonitoringCyclicTestEnabled.CheckboxOptions.Size = new System.Drawing.Size(378, 14);
            this.checkboxVcChMonitoringCyclicTestEnabled.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("CYCLE_TEST_CMD");
            this.checkboxVcChMonitoringCyclicTestEnabled.DataPathValid = true;
            this.checkboxVcChMonitoringCyclicTestEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChMonitoringCyclicTestEnabled.Location = new System.Drawing.Point(24, 10);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChMonitoringCyclicTestEnabled, true);
            this.checkboxVcChMonitoringCyclicTestEnabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChMonitoringCyclicTestEnabled.Name = "checkboxVcChMonitoringCyclicTestEnabled";
            this.checkboxVcChMonitoringCyclicTestEnabled.RootPathProvider = this.sectionVcChMonitoringCyclicFunctionTest;
            this.checkboxVcChMonitoringCyclicTestEnabled.Size = new System.Drawing.Size(560, 16);
            this.checkboxVcChMonitoringCyclicTestEnabled.TabIndex = 1;
            // 
            // textboxDeviceInformationInstallDate
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInformationInstallDate, true);
            this.textboxDeviceInformationInstallDate.AutoSize = true;
            this.textboxDeviceInformationInstallDate.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DEVICE_INSTAL_DATE");
            this.textboxDeviceInformationInstallDate.DataPathValid = true;
            this.textboxDeviceInformationInstallDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxDeviceInformationInstallDate.Location = new System.Drawing.Point(16, 122);
            this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInformationInstallDate, true);
            this.textboxDeviceInformationInstallDate.Name = "textboxDeviceInformationInstallDate";
            this.textboxDeviceInformationInstallDate.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxDeviceInformationInstallDate.RootPathProvider = this.sectionDeviceInformationIdentification;
            this.textboxDeviceInformationInstallDate.Size = new System.Drawing.Size(568, 28);
            this.textboxDeviceInformationInstallDate.TabIndex = 5;
            this.textboxDeviceInformationInstallDate.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            // 
            // sectionDeviceInformationIdentification
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceInformationIdentification, true);
            this.sectionDeviceInformationIdentification.AutoSize = true;
            this.sectionDeviceInformationIdentification.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionDeviceInformationIdentification.Controls.Add(this.textboxDeviceInformationInstallDate);
            this.sectionDeviceInformationIdentification.Controls.Add(this.textboxDeviceInformationMessage);
            this.sectionDeviceInformationIdentification.Controls.Add(this.textboxDeviceInformationDescriptor);
            this.sectionDeviceInformationIdentification.Controls.Add(this.textboxDeviceInformationAlertKey);
            this.sectionDeviceInformationIdentification.Controls.Add(this.textboxDeviceInformationStrategy);
            this.sectionDeviceInformationIdentification.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock");
            this.sectionDeviceInformationIdentification.DataPathValid = true;
            this.sectionDeviceInformationIdentification.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionDeviceInformationIdentification.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionDeviceInformationIdentification.Location = new System.Drawing.Point(0, 102);
            this.sectionDeviceInformationIdentification.Name = "sectionDeviceInformationIdentification";
            this.sectionDeviceInformationIdentification.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionDeviceInformationIdentification.RootPathProvider = this.dataPathProviderDevice;
            this.sectionDeviceInformationIdentification.Size = new System.Drawing.Size(600, 166);
            this.sectionDeviceInformationIdentification.TabIndex = 1;
            // 
            // textboxDeviceInformationMessage
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInformationMessage, true);
            this.textboxDeviceInformationMessage.AutoSize = true;
            this.textboxDeviceInformationMessage.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DEVICE_MESSAGE");
            this.textboxDeviceInformationMessage.DataPathValid = true;
            this.textboxDeviceInformationMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxDeviceInformationMessage.Location = new System.Drawing.Point(16, 94);
            this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInformationMessage, true);
            this.textboxDeviceInformationMessage.Name = "textboxDeviceInformationMessage";
            this.textboxDeviceInformationMessage.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxDeviceInformationMessage.RootPathProvider = this.sectionDeviceInformationIdentification;
            this.textboxDeviceInformationMessage.Size = new System.Drawing.Size(568, 28);
            this.textboxDeviceInformationMessage.TabIndex = 4;
            this.textboxDeviceInformationMessage.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            // 
            // textboxDeviceInformationDescriptor
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInformationDescriptor, true);
            this.textboxDeviceInformationDescriptor.AutoSize = true;
            this.textboxDeviceInformationDescriptor.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DESCRIPTOR");
            this.textboxDeviceInformationDescriptor.DataPathValid = true;
            this.textboxDeviceInformationDescriptor.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxDeviceInformationDescriptor.Location = new System.Drawing.Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInformationDescriptor, true);
            this.textboxDeviceInformationDescriptor.Name = "textboxDeviceInformationDescriptor";
            this.textboxDeviceInformationDescriptor.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxDeviceInformationDescriptor.RootPathProvider = this.sectionDeviceInformationIdentification;
            this.textboxDeviceInformationDescriptor.Size = new System.Drawing.Size(568, 28);
            this.textboxDeviceInformationDescriptor.TabIndex = 3;
            this.textboxDeviceInformationDescriptor.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            // 
            // textboxDeviceInformationAlertKey
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInformationAlertKey, true);
            this.textboxDeviceInformationAlertKey.AutoSize = true;
            this.textboxDeviceInformationAlertKey.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.ALERT_KEY");
            this.textboxDeviceInformationAlertKey.DataPathValid = true;
            this.textboxDeviceInformationAlertKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxDeviceInformationAlertKey.Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInformationAlertKey, true);
            this.textboxDeviceInformationAlertKey.Name = "textboxDeviceInformationAlertKey";
            this.textboxDeviceInformationAlertKey.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxDeviceInformationAlertKey.RootPathProvider = this.sectionDeviceInformationIdentification;
            this.textboxDeviceInformationAlertKey.Size = new System.Drawing.Size(568, 28);
            this.textboxDeviceInformationAlertKey.TabIndex = 2;
            this.textboxDeviceInformationAlertKey.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            // 
            // textboxDeviceInformationStrategy
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInformationStrategy, true);
            this.textboxDeviceInformationStrategy.AutoSize = true;
            this.textboxDeviceInformationStrategy.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.STRATEGY");
            this.textboxDeviceInformationStrategy.DataPathValid = true;
            this.textboxDeviceInformationStrategy.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxDeviceInformationStrategy.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInformationStrategy, true);
            this.textboxDeviceInformationStrategy.Name = "textboxDeviceInformationStrategy";
            this.textboxDeviceInformationStrategy.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxDeviceInformationStrategy.RootPathProvider = this.sectionDeviceInformationIdentification;
            this.textboxDeviceInformationStrategy.Size = new System.Drawing.Size(568, 28);
            this.textboxDeviceInformationStrategy.TabIndex = 0;
            this.textboxDeviceInformationStrategy.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            // 
            // sectionDeviceInformationGeneral
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceInformationGeneral, true);
            this.sectionDeviceInformationGeneral.AutoSize = true;
            this.sectionDeviceInformationGeneral.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionDeviceInformationGeneral.Controls.Add(this.labelDeviceInformationManufacturer);
            this.sectionDeviceInformationGeneral.Controls.Add(this.labelDeviceInformationDeviceId);
            this.sectionDeviceInformationGeneral.Controls.Add(this.textboxDeviceInformationTag);
            this.sectionDeviceInformationGeneral.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock");
            this.sectionDeviceInformationGeneral.DataPathValid = true;
            this.sectionDeviceInformationGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionDeviceInformationGeneral.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionDeviceInformationGeneral.Location = new System.Drawing.Point(0, 0);
            this.sectionDeviceInformationGeneral.Name = "sectionDeviceInformationGeneral";
            this.sectionDeviceInformationGeneral.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionDeviceInformationGeneral.RootPathProvider = this.dataPathProviderDevice;
            this.sectionDeviceInformationGeneral.Size = new System.Drawing.Size(600, 102);
            this.sectionDeviceInformationGeneral.TabIndex = 0;
            // 
            // labelDeviceInformationManufacturer
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceInformationManufacturer, true);
            this.labelDeviceInformationManufacturer.AutoSize = true;
            this.labelDeviceInformationManufacturer.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("Manufacturer_Static");
            this.labelDeviceInformationManufacturer.DataPathValid = true;
            this.labelDeviceInformationManufacturer.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceInformationManufacturer.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelDeviceInformationManufacturer.Location = new System.Drawing.Point(16, 62);
            this.guiManager.SetManagedByGuiFramework(this.labelDeviceInformationManufacturer, true);
            this.labelDeviceInformationManufacturer.Name = "labelDeviceInformationManufacturer";
            this.labelDeviceInformationManufacturer.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.labelDeviceInformationManufacturer.RootPathProvider = this.sectionDeviceInformationGeneral;
            this.labelDeviceInformationManufacturer.Size = new System.Drawing.Size(568, 24);
            this.labelDeviceInformationManufacturer.TabIndex = 3;
            // 
            // labelDeviceInformationDeviceId
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceInformationDeviceId, true);
            this.labelDeviceInformationDeviceId.AutoSize = true;
            this.labelDeviceInformationDeviceId.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DeviceId_Static");
            this.labelDeviceInformationDeviceId.DataPathValid = true;
            this.labelDeviceInformationDeviceId.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceInformationDeviceId.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelDeviceInformationDeviceId.Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.labelDeviceInformationDeviceId, true);
            this.labelDeviceInformationDeviceId.Name = "labelDeviceInformationDeviceId";
            this.labelDeviceInformationDeviceId.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.labelDeviceInformationDeviceId.RootPathProvider = this.sectionDeviceInformationGeneral;
            this.labelDeviceInformationDeviceId.Size = new System.Drawing.Size(568, 24);
            this.labelDeviceInformationDeviceId.TabIndex = 2;
            // 
            // textboxDeviceInformationTag
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceInformationTag, true);
            this.textboxDeviceInformationTag.AutoSize = true;
            this.textboxDeviceInformationTag.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TAG_DESC");
            this.textboxDeviceInformationTag.DataPathValid = true;
            this.textboxDeviceInformationTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxDeviceInformationTag.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxDeviceInformationTag, true);
            this.textboxDeviceInformationTag.Name = "textboxDeviceInformationTag";
            this.textboxDeviceInformationTag.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxDeviceInformationTag.RootPathProvider = this.sectionDeviceInformationGeneral;
            this.textboxDeviceInformationTag.Size = new System.Drawing.Size(568, 28);
            this.textboxDeviceInformationTag.TabIndex = 0;
            this.textboxDeviceInformationTag.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            // 
            // tabcontrolBiChannel
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.tabcontrolBiChannel, true);
            this.tabcontrolBiChannel.Controls.Add(this.tabpageBiChGeneral);
            this.tabcontrolBiChannel.Controls.Add(this.tabpageBiChProcessData);
            this.tabcontrolBiChannel.Controls.Add(this.tabpageBiChConfiguration);
            this.tabcontrolBiChannel.Controls.Add(this.tabpageBiChDiagnostics);
            this.tabcontrolBiChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcontrolBiChannel.Location = new System.Drawing.Point(196, 0);
            this.tabcontrolBiChannel.Name = "tabcontrolBiChannel";
            this.tabcontrolBiChannel.Size = new System.Drawing.Size(826, 605);
            this.tabcontrolBiChannel.TabIndex = 5;
            this.tabcontrolBiChannel.Visible = false;
            // 
            // tabpageBiChGeneral
            // 
            this.tabpageBiChGeneral.AutoScroll = true;
            this.tabpageBiChGeneral.Controls.Add(this.panelBiChGeneral);
            this.tabpageBiChGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageBiChGeneral.Location = new System.Drawing.Point(0, 22);
            this.tabpageBiChGeneral.Name = "tabpageBiChGeneral";
            this.tabpageBiChGeneral.Padding = new System.Windows.Forms.Padding(8);
            this.tabpageBiChGeneral.Size = new System.Drawing.Size(826, 583);
            this.tabpageBiChGeneral.TabIndex = 0;
            // 
            // panelBiChGeneral
            // 
            this.panelBiChGeneral.AutoSize = true;
            this.panelBiChGeneral.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBiChGeneral.Controls.Add(this.sectionBiChGeneralBatch);
            this.panelBiChGeneral.Controls.Add(this.sectionBiChGeneralInformation);
            this.panelBiChGeneral.Location = new System.Drawing.Point(8, 8);
            this.panelBiChGeneral.Name = "panelBiChGeneral";
            this.panelBiChGeneral.Size = new System.Drawing.Size(600, 220);
            this.panelBiChGeneral.TabIndex = 0;
            // 
            // tabpageBiChProcessData
            // 
            this.tabpageBiChProcessData.AutoScroll = true;
            this.tabpageBiChProcessData.Controls.Add(this.panelBiChProcessData);
            this.tabpageBiChProcessData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageBiChProcessData.Location = new System.Drawing.Point(0, 0);
            this.tabpageBiChProcessData.Name = "tabpageBiChProcessData";
            this.tabpageBiChProcessData.Size = new System.Drawing.Size(0, 0);
            this.tabpageBiChProcessData.TabIndex = 1;
            // 
            // panelBiChProcessData
            // 
            this.panelBiChProcessData.AutoSize = true;
            this.panelBiChProcessData.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBiChProcessData.Controls.Add(this.sectionBiChProcessDataSettings);
            this.panelBiChProcessData.Location = new System.Drawing.Point(8, 8);
            this.panelBiChProcessData.Name = "panelBiChProcessData";
            this.panelBiChProcessData.Size = new System.Drawing.Size(600, 164);
            this.panelBiChProcessData.TabIndex = 0;
            // 
            // tabpageBiChConfiguration
            // 
            this.tabpageBiChConfiguration.AutoScroll = true;
            this.tabpageBiChConfiguration.Controls.Add(this.panelBiChConfiguration);
            this.tabpageBiChConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageBiChConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tabpageBiChConfiguration.Name = "tabpageBiChConfiguration";
            this.tabpageBiChConfiguration.Size = new System.Drawing.Size(0, 0);
            this.tabpageBiChConfiguration.TabIndex = 2;
            // 
            // panelBiChConfiguration
            // 
            this.panelBiChConfiguration.AutoSize = true;
            this.panelBiChConfiguration.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelBiChConfiguration.Controls.Add(this.sectionBiChConfigurationSensor);
            this.panelBiChConfiguration.Location = new System.Drawing.Point(8, 8);
            this.panelBiChConfiguration.Name = "panelBiChConfiguration";
            this.panelBiChConfiguration.Size = new System.Drawing.Size(600, 182);
            this.panelBiChConfiguration.TabIndex = 0;
            // 
            // tabpageBiChDiagnostics
            // 
            this.tabpageBiChDiagnostics.AutoScroll = true;
            this.tabpageBiChDiagnostics.Controls.Add(this.sectionBiChDiagnosticsSettings);
            this.tabpageBiChDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageBiChDiagnostics.Location = new System.Drawing.Point(0, 0);
            this.tabpageBiChDiagnostics.Name = "tabpageBiChDiagnostics";
            this.tabpageBiChDiagnostics.Size = new System.Drawing.Size(0, 0);
            this.tabpageBiChDiagnostics.TabIndex = 3;
            // 
            // sectionBiChDiagnosticsSettings
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBiChDiagnosticsSettings, true);
            this.sectionBiChDiagnosticsSettings.AutoSize = true;
            this.sectionBiChDiagnosticsSettings.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionBiChDiagnosticsSettings.Controls.Add(this.diageventconfBiChDiagnosticsSensorError);
            this.sectionBiChDiagnosticsSettings.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("^[c].PhysicalBlock");
            this.sectionBiChDiagnosticsSettings.DataPathValid = true;
            this.sectionBiChDiagnosticsSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionBiChDiagnosticsSettings.Location = new System.Drawing.Point(8, 8);
            this.sectionBiChDiagnosticsSettings.Name = "sectionBiChDiagnosticsSettings";
            this.sectionBiChDiagnosticsSettings.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionBiChDiagnosticsSettings.RootPathProvider = this.dataPathProviderBiChannel;
            this.sectionBiChDiagnosticsSettings.Size = new System.Drawing.Size(600, 92);
            this.sectionBiChDiagnosticsSettings.TabIndex = 0;
            // 
            // diageventconfBiChDiagnosticsSensorError
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfBiChDiagnosticsSensorError, true);
            this.diageventconfBiChDiagnosticsSensorError.AutoSize = true;
            this.diageventconfBiChDiagnosticsSensorError.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_SENSOR_EL_ERROR";
            this.diageventconfBiChDiagnosticsSensorError.DataPathValid = true;
            this.diageventconfBiChDiagnosticsSensorError.Dock = System.Windows.Forms.DockStyle.Top;
            this.diageventconfBiChDiagnosticsSensorError.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.diageventconfBiChDiagnosticsSensorError, true);
            this.diageventconfBiChDiagnosticsSensorError.Name = "diageventconfBiChDiagnosticsSensorError";
            this.diageventconfBiChDiagnosticsSensorError.RootPathProvider = this.sectionBiChDiagnosticsSettings;
            this.diageventconfBiChDiagnosticsSensorError.Size = new System.Drawing.Size(568, 66);
            this.diageventconfBiChDiagnosticsSensorError.TabIndex = 1;
            // 
            // tabcontrolVcChannel
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.tabcontrolVcChannel, true);
            this.tabcontrolVcChannel.Controls.Add(this.tabpageVcChGeneral);
            this.tabcontrolVcChannel.Controls.Add(this.tabpageVcChProcessData);
            this.tabcontrolVcChannel.Controls.Add(this.tabpageVcChConfiguration);
            this.tabcontrolVcChannel.Controls.Add(this.tabpageVcChMonitoring);
            this.tabcontrolVcChannel.Controls.Add(this.tabpageVcChDiagnostics);
            this.tabcontrolVcChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabcontrolVcChannel.Location = new System.Drawing.Point(196, 0);
            this.tabcontrolVcChannel.Name = "tabcontrolVcChannel";
            this.tabcontrolVcChannel.Size = new System.Drawing.Size(826, 605);
            this.tabcontrolVcChannel.TabIndex = 2;
            // 
            // tabpageVcChGeneral
            // 
            this.tabpageVcChGeneral.AutoScroll = true;
            this.tabpageVcChGeneral.Controls.Add(this.panelVcChGeneral);
            this.tabpageVcChGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageVcChGeneral.Location = new System.Drawing.Point(0, 22);
            this.tabpageVcChGeneral.Name = "tabpageVcChGeneral";
            this.tabpageVcChGeneral.Size = new System.Drawing.Size(826, 583);
            this.tabpageVcChGeneral.TabIndex = 0;
            // 
            // panelVcChGeneral
            // 
            this.panelVcChGeneral.AutoSize = true;
            this.panelVcChGeneral.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelVcChGeneral.Controls.Add(this.sectionVcChGeneralBatch);
            this.panelVcChGeneral.Controls.Add(this.sectionVcChGeneralInformation);
            this.panelVcChGeneral.Location = new System.Drawing.Point(8, 8);
            this.panelVcChGeneral.Name = "panelVcChGeneral";
            this.panelVcChGeneral.Size = new System.Drawing.Size(600, 220);
            this.panelVcChGeneral.TabIndex = 0;
            // 
            // tabpageVcChProcessData
            // 
            this.tabpageVcChProcessData.AutoScroll = true;
            this.tabpageVcChProcessData.Controls.Add(this.panelVcChProcessData);
            this.tabpageVcChProcessData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageVcChProcessData.Location = new System.Drawing.Point(0, 0);
            this.tabpageVcChProcessData.Name = "tabpageVcChProcessData";
            this.tabpageVcChProcessData.Size = new System.Drawing.Size(0, 0);
            this.tabpageVcChProcessData.TabIndex = 1;
            // 
            // panelVcChProcessData
            // 
            this.panelVcChProcessData.AutoSize = true;
            this.panelVcChProcessData.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelVcChProcessData.Controls.Add(this.sectionVcChProcessDataSettings);
            this.panelVcChProcessData.Location = new System.Drawing.Point(8, 8);
            this.panelVcChProcessData.Name = "panelVcChProcessData";
            this.panelVcChProcessData.Size = new System.Drawing.Size(600, 168);
            this.panelVcChProcessData.TabIndex = 0;
            // 
            // tabpageVcChConfiguration
            // 
            this.tabpageVcChConfiguration.AutoScroll = true;
            this.tabpageVcChConfiguration.Controls.Add(this.panelVcChConfiguration);
            this.tabpageVcChConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageVcChConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tabpageVcChConfiguration.Name = "tabpageVcChConfiguration";
            this.tabpageVcChConfiguration.Size = new System.Drawing.Size(0, 0);
            this.tabpageVcChConfiguration.TabIndex = 2;
            // 
            // panelVcChConfiguration
            // 
            this.panelVcChConfiguration.AutoSize = true;
            this.panelVcChConfiguration.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelVcChConfiguration.Controls.Add(this.sectionVcChConfigurationSettings);
            this.panelVcChConfiguration.Controls.Add(this.sectionVcChConfigurationGeneral);
            this.panelVcChConfiguration.Location = new System.Drawing.Point(8, 8);
            this.panelVcChConfiguration.Name = "panelVcChConfiguration";
            this.panelVcChConfiguration.Size = new System.Drawing.Size(600, 270);
            this.panelVcChConfiguration.TabIndex = 0;
            // 
            // tabpageVcChMonitoring
            // 
            this.tabpageVcChMonitoring.AutoScroll = true;
            this.tabpageVcChMonitoring.Controls.Add(this.panelVcChMonitoring);
            this.tabpageVcChMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageVcChMonitoring.Location = new System.Drawing.Point(0, 0);
            this.tabpageVcChMonitoring.Name = "tabpageVcChMonitoring";
            this.tabpageVcChMonitoring.Size = new System.Drawing.Size(0, 0);
            this.tabpageVcChMonitoring.TabIndex = 3;
            // 
            // panelVcChMonitoring
            // 
            this.panelVcChMonitoring.AutoSize = true;
            this.panelVcChMonitoring.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelVcChMonitoring.Controls.Add(this.sectionVcChMonitoringTravelCount);
            this.panelVcChMonitoring.Controls.Add(this.sectionVcChMonitoringBreakTravelTimes);
            this.panelVcChMonitoring.Controls.Add(this.sectionVcChMonitoringWireChecks);
            this.panelVcChMonitoring.Controls.Add(this.sectionVcChMonitoringCyclicFunctionTest);
            this.panelVcChMonitoring.Location = new System.Drawing.Point(8, 8);
            this.panelVcChMonitoring.Name = "panelVcChMonitoring";
            this.panelVcChMonitoring.Size = new System.Drawing.Size(600, 580);
            this.panelVcChMonitoring.TabIndex = 0;
            // 
            // tabpageVcChDiagnostics
            // 
            this.tabpageVcChDiagnostics.AutoScroll = true;
            this.tabpageVcChDiagnostics.Controls.Add(this.panelVcChDiagnostics);
            this.tabpageVcChDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageVcChDiagnostics.Location = new System.Drawing.Point(0, 0);
            this.tabpageVcChDiagnostics.Name = "tabpageVcChDiagnostics";
            this.tabpageVcChDiagnostics.Size = new System.Drawing.Size(0, 0);
            this.tabpageVcChDiagnostics.TabIndex = 4;
            // 
            // panelVcChDiagnostics
            // 
            this.panelVcChDiagnostics.AutoSize = true;
            this.panelVcChDiagnostics.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelVcChDiagnostics.Controls.Add(this.sectionVcChDiagnosticsSettings);
            this.panelVcChDiagnostics.Location = new System.Drawing.Point(8, 8);
            this.panelVcChDiagnostics.Name = "panelVcChDiagnostics";
            this.panelVcChDiagnostics.Size = new System.Drawing.Size(600, 462);
            this.panelVcChDiagnostics.TabIndex = 0;
            // 
            // sectionVcChDiagnosticsSettings
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChDiagnosticsSettings, true);
            this.sectionVcChDiagnosticsSettings.AutoSize = true;
            this.sectionVcChDiagnosticsSettings.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionVcChDiagnosticsSettings.Controls.Add(this.diageventconfVcChDiagnosticsSensorBElecError);
            this.sectionVcChDiagnosticsSettings.Controls.Add(this.diageventconfVcChDiagnosticsSensorAElecError);
            this.sectionVcChDiagnosticsSettings.Controls.Add(this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded);
            this.sectionVcChDiagnosticsSettings.Controls.Add(this.diageventconfVcChDiagnosticsValveElecError);
            this.sectionVcChDiagnosticsSettings.Controls.Add(this.diageventconfVcChDiagnosticsValveMechWarning);
            this.sectionVcChDiagnosticsSettings.Controls.Add(this.diageventconfVcChDiagnosticsValveMechError);
            this.sectionVcChDiagnosticsSettings.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("^[c].PhysicalBlock");
            this.sectionVcChDiagnosticsSettings.DataPathValid = true;
            this.sectionVcChDiagnosticsSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChDiagnosticsSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChDiagnosticsSettings.Location = new System.Drawing.Point(0, 0);
            this.sectionVcChDiagnosticsSettings.Name = "sectionVcChDiagnosticsSettings";
            this.sectionVcChDiagnosticsSettings.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
            this.sectionVcChDiagnosticsSettings.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChDiagnosticsSettings.Size = new System.Drawing.Size(600, 462);
            this.sectionVcChDiagnosticsSettings.TabIndex = 0;
            // 
            // diageventconfVcChDiagnosticsSensorBElecError
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfVcChDiagnosticsSensorBElecError, true);
            this.diageventconfVcChDiagnosticsSensorBElecError.AutoSize = true;
            this.diageventconfVcChDiagnosticsSensorBElecError.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_SENSOR_B_EL_ERROR";
            this.diageventconfVcChDiagnosticsSensorBElecError.DataPathValid = true;
            this.diageventconfVcChDiagnosticsSensorBElecError.Dock = System.Windows.Forms.DockStyle.Top;
            this.diageventconfVcChDiagnosticsSensorBElecError.LabelWidth = 250;
            this.diageventconfVcChDiagnosticsSensorBElecError.Location = new System.Drawing.Point(24, 380);
            this.guiManager.SetManagedByGuiFramework(this.diageventconfVcChDiagnosticsSensorBElecError, true);
            this.diageventconfVcChDiagnosticsSensorBElecError.Name = "diageventconfVcChDiagnosticsSensorBElecError";
            this.diageventconfVcChDiagnosticsSensorBElecError.RootPathProvider = this.sectionVcChDiagnosticsSettings;
            this.diageventconfVcChDiagnosticsSensorBElecError.Size = new System.Drawing.Size(560, 66);
            this.diageventconfVcChDiagnosticsSensorBElecError.TabIndex = 6;
            // 
            // diageventconfVcChDiagnosticsSensorAElecError
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfVcChDiagnosticsSensorAElecError, true);
            this.diageventconfVcChDiagnosticsSensorAElecError.AutoSize = true;
            this.diageventconfVcChDiagnosticsSensorAElecError.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_SENSOR_A_EL_ERROR";
            this.diageventconfVcChDiagnosticsSensorAElecError.DataPathValid = true;
            this.diageventconfVcChDiagnosticsSensorAElecError.Dock = System.Windows.Forms.DockStyle.Top;
            this.diageventconfVcChDiagnosticsSensorAElecError.LabelWidth = 250;
            this.diageventconfVcChDiagnosticsSensorAElecError.Location = new System.Drawing.Point(24, 306);
            this.guiManager.SetManagedByGuiFramework(this.diageventconfVcChDiagnosticsSensorAElecError, true);
            this.diageventconfVcChDiagnosticsSensorAElecError.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.diageventconfVcChDiagnosticsSensorAElecError.Name = "diageventconfVcChDiagnosticsSensorAElecError";
        }
    }
}
