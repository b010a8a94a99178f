namespace Caltevia.Gui.Online
{
  partial class OnlineGui
  {
    private void InitializeComponentPart2()
    {
			this.templateVcChProcessDataReadbackSensor2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataReadbackSensor2LB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataReadbackSensor2SC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataReadbackSensor2State)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templateVcChProcessDataReadbackSensor1)).BeginInit();
			this.templateVcChProcessDataReadbackSensor1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataReadbackSensor1LB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataReadbackSensor1SC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataReadbackSensor1State)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChProcessDataReadbackPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxVcChProcessDataOutDInverted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChProcessDataOut)).BeginInit();
			this.sectionVcChProcessDataOut.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.templateVcChProcessDataOutD)).BeginInit();
			this.templateVcChProcessDataOutD.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxVcChProcessDataOutDLimits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxVcChProcessDataOutDQuality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChProcessDataOutDStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChProcessDataOutDValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templateVcChProcessDataSetPoint)).BeginInit();
			this.templateVcChProcessDataSetPoint.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChConfigurationSetPointStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationSetPointValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templateVcChProcessDataRcasOut)).BeginInit();
			this.templateVcChProcessDataRcasOut.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChConfigurationRcasOutStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationRcasOutValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templateVcChProcessDataRcasIn)).BeginInit();
			this.templateVcChProcessDataRcasIn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChConfigurationRcasInStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationRcasInValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChProcessDataFsafeValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChProcessDataSettings)).BeginInit();
			this.sectionVcChProcessDataSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxVcChProcessDataFsafeType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChProcessDataFsafeTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxVcChProcessDataInvertOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxVcChProcessDataTargetMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChProcessDataActualMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChConfigurationSelfCalibStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChConfigurationSelfCalibration)).BeginInit();
			this.sectionVcChConfigurationSelfCalibration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonVcChConfigurationStartSelfCalib)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxVcChConfigurationSensorUsage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChConfigurationSettings)).BeginInit();
			this.sectionVcChConfigurationSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxVcChConfigurationActuatorAction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationActuatorSerial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChConfigurationGeneral)).BeginInit();
			this.sectionVcChConfigurationGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationActuatorManufacturer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationActuatorId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationValveSerial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationValveManufacturer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChConfigurationValveId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringTravelCountLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChMonitoringTravelCount)).BeginInit();
			this.sectionVcChMonitoringTravelCount.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringTravelCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxVcChMonitoringTravelCountMonitoringEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringTravelTimeCloseOpenTol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChMonitoringBreakTravelTimes)).BeginInit();
			this.sectionVcChMonitoringBreakTravelTimes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringTravelTimeCloseOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringTravelTimeOpenCloseTol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringTravelTimeOpenClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringBreakTimeCloseOpenTol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringBreakTimeCloseOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringBreakTimeOpenCloseTol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxVcChMonitoringBreakTimeOpenClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxVcChMonitoringTimeMonitoringEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxgroupVcChMonitoringSensorBWireChecks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChMonitoringWireChecks)).BeginInit();
			this.sectionVcChMonitoringWireChecks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkboxgroupVcChMonitoringSensorAWireChecks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxgroupVcChMonitoringValveWireChecks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChMonitoringCyclicFunctionTest)).BeginInit();
			this.sectionVcChMonitoringCyclicFunctionTest.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.templateVcChMonitoringCyclicTestTime)).BeginInit();
			this.templateVcChMonitoringCyclicTestTime.SuspendLayout();
			this.panelVcChMonitoringCyclicTestTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updownVcChMonitoringCyclicTestHours)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updownVcChMonitoringCyclicTestSeconds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updownVcChMonitoringCyclicTestMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxVcChMonitoringCyclicTestEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChDiagnosticsTravelCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChDiagnosticsMeasuredValues)).BeginInit();
			this.sectionVcChDiagnosticsMeasuredValues.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.barVcChDiagnosticsTravelCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barVcChDiagnosticsTravelTimeCloseOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barVcChDiagnosticsTravelTimeOpenClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChDiagnosticsTravelTimeOpenClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barVcChDiagnosticsBreakTimeCloseOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barVcChDiagnosticsBreakTimeOpenClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelVcChDiagnosticsBreakTimeOpenClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInformationInstallDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceInformationIdentification)).BeginInit();
			this.sectionDeviceInformationIdentification.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInformationMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInformationDescriptor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInformationAlertKey)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInformationStrategy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceInformationPhybStRev)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceInformationGeneral)).BeginInit();
			this.sectionDeviceInformationGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceInformationSoftwareRev)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceInformationSerialNo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceInformationManufacturer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceInformationDeviceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInformationTag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolBiChannel)).BeginInit();
			this.tabcontrolBiChannel.SuspendLayout();
			this.tabpageBiChGeneral.SuspendLayout();
			this.panelBiChGeneral.SuspendLayout();
			this.tabpageBiChProcessData.SuspendLayout();
			this.panelBiChProcessData.SuspendLayout();
			this.tabpageBiChConfiguration.SuspendLayout();
			this.panelBiChConfiguration.SuspendLayout();
			this.tabpageBiChDiagnostics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionBiChDiagnosticsSettings)).BeginInit();
			this.sectionBiChDiagnosticsSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfBiChDiagnosticsSensorError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolVcChannel)).BeginInit();
			this.tabcontrolVcChannel.SuspendLayout();
			this.tabpageVcChGeneral.SuspendLayout();
			this.panelVcChGeneral.SuspendLayout();
			this.tabpageVcChProcessData.SuspendLayout();
			this.panelVcChProcessData.SuspendLayout();
			this.tabpageVcChConfiguration.SuspendLayout();
			this.panelVcChConfiguration.SuspendLayout();
			this.tabpageVcChMonitoring.SuspendLayout();
			this.panelVcChMonitoring.SuspendLayout();
			this.tabpageVcChDiagnostics.SuspendLayout();
			this.panelVcChDiagnostics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionVcChDiagnosticsSettings)).BeginInit();
			this.sectionVcChDiagnosticsSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfVcChDiagnosticsSensorBElecError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfVcChDiagnosticsSensorAElecError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfVcChDiagnosticsValveElecError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfVcChDiagnosticsValveMechWarning)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfVcChDiagnosticsValveMechError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolDevice)).BeginInit();
			this.tabcontrolDevice.SuspendLayout();
			this.tabpageDeviceInformation.SuspendLayout();
			this.panelDeviceInformation.SuspendLayout();
			this.tabpageDeviceDiagnostics.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiagnosticsSettings)).BeginInit();
			this.sectionDeviceDiagnosticsSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfDeviceDiagnosticsMemoryError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.diageventconfDeviceDiagnosticsHardwareError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceDiagnosticsCondensedStatus)).BeginInit();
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
			// messageArea
			// 
			this.messageArea.BlendControl = this.identificationAreaOnline;
			// 
			// panelIdentificationArea
			// 
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline);
			this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
			// 
			// panelUserToolbar
			// 
			this.panelUserToolbar.Controls.Add(this.toolstripMain);
			this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Controls.Add(this.tabcontrolBiChannel);
			this.panelContent.Controls.Add(this.tabcontrolVcChannel);
			this.panelContent.Controls.Add(this.tabcontrolDevice);
			this.panelContent.Controls.Add(this.wizardBasicDeviceSetup);
			this.panelContent.Controls.Add(this.splitterMain);
			this.panelContent.Controls.Add(this.taskpaneNavigation);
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
			// actionArea
			// 
			this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.ApplyRevert;
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1024, 45);
			this.actionArea.TabIndex = 0;
			// 
			// codiaTooltip
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline, true);
			// 
			// identificationAreaOnline
			// 
			this.identificationAreaOnline.AutoSize = true;
			this.identificationAreaOnline.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationAreaOnline.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline, true);
			this.identificationAreaOnline.Name = "identificationAreaOnline";
			this.identificationAreaOnline.Size = new System.Drawing.Size(1024, 58);
			this.identificationAreaOnline.TabIndex = 0;
			// 
			// taskpaneNavigation
			// 
			this.taskpaneNavigation.AutoScroll = true;
			this.taskpaneNavigation.AutoScrollMargin = new System.Drawing.Size(12, 12);
			this.taskpaneNavigation.Dock = System.Windows.Forms.DockStyle.Left;
			this.taskpaneNavigation.Expandos.AddRange(new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando[] {
            this.expandoMenu});
			this.taskpaneNavigation.Location = new System.Drawing.Point(0, 0);
			this.taskpaneNavigation.Name = "taskpaneNavigation";
			this.taskpaneNavigation.Size = new System.Drawing.Size(191, 605);
			this.taskpaneNavigation.TabIndex = 1;
			// 
			// expandoMenu
			// 
			this.expandoMenu.AutoLayout = true;
			this.expandoMenu.CanCollapse = false;
			this.expandoMenu.Items.Add(this.taskitemBasicDeviceSetup);
			this.expandoMenu.Items.Add(this.taskitemDevice);
			this.expandoMenu.Location = new System.Drawing.Point(12, 12);
			this.expandoMenu.Name = "expandoMenu";
			this.expandoMenu.Size = new System.Drawing.Size(167, 92);
			this.expandoMenu.SizeMode = PrireLin.Components.GUI.NativeControls.XPExplorerBar.ExpandoSizeMode.AutoSize;
			this.expandoMenu.SpecialGroup = true;
			this.expandoMenu.TabIndex = 0;
			// 
			// taskitemBasicDeviceSetup
			// 
			this.taskitemBasicDeviceSetup.CanBeSelected = true;
			this.taskitemBasicDeviceSetup.CustomSettings.Margin = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Margin(0, 0, 0, 16);
			this.taskitemBasicDeviceSetup.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemBasicDeviceSetup.Location = new System.Drawing.Point(13, 33);
			this.taskitemBasicDeviceSetup.Name = "taskitemBasicDeviceSetup";
			this.taskitemBasicDeviceSetup.Size = new System.Drawing.Size(141, 16);
			this.taskitemBasicDeviceSetup.TabIndex = 0;
			this.taskitemBasicDeviceSetup.Text = "-";
			// 
			// taskitemDevice
			// 
			this.taskitemDevice.CanBeSelected = true;
			this.taskitemDevice.CustomSettings.Margin = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Margin(0, 0, 0, 16);
			this.taskitemDevice.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemDevice.Location = new System.Drawing.Point(13, 65);
			this.taskitemDevice.Name = "taskitemDevice";
			this.taskitemDevice.Size = new System.Drawing.Size(141, 16);
			this.taskitemDevice.TabIndex = 1;
			this.taskitemDevice.Text = "-";
			// 
			// splitterMain
			// 
			this.splitterMain.BackgroundStyle = PrireLin.Components.GUI.NativeControls.CollapsibleSplitterBackground.Gradient;
			this.splitterMain.Location = new System.Drawing.Point(191, 0);
			this.splitterMain.Name = "splitterMain";
			this.splitterMain.ShowArrows = true;
			this.splitterMain.Size = new System.Drawing.Size(5, 605);
			this.splitterMain.TabIndex = 4;
			this.splitterMain.TabStop = false;
			// 
			// wizardBasicDeviceSetup
			// 
			this.wizardBasicDeviceSetup.Location = new System.Drawing.Point(196, 0);
			this.guiManager.SetManagedByGuiFramework(this.wizardBasicDeviceSetup, true);
			this.wizardBasicDeviceSetup.Name = "wizardBasicDeviceSetup";
			this.wizardBasicDeviceSetup.Pages.AddRange(new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.WizardPage[] {
            this.wizardpageBasicSetupCurrentConfig,
            this.wizardpageReadConfig,
            this.wizardpageDeviceMode,
            this.wizardpageBiConfig1,
            this.wizardpageBiConfig2,
            this.wizardpageWriteConfig,
            this.wizardpageFailure});
			this.wizardBasicDeviceSetup.Size = new System.Drawing.Size(826, 605);
			this.wizardBasicDeviceSetup.TabIndex = 0;
			// 
			// wizardpageBasicSetupCurrentConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageBasicSetupCurrentConfig, true);
			this.wizardpageBasicSetupCurrentConfig.CloseVisible = true;
			this.wizardpageBasicSetupCurrentConfig.Location = new System.Drawing.Point(0, 0);
			this.wizardpageBasicSetupCurrentConfig.Name = "wizardpageBasicSetupCurrentConfig";
			this.wizardpageBasicSetupCurrentConfig.NextAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.InitializeValues");
			this.wizardpageBasicSetupCurrentConfig.NextAction.CommandRootPathProvider = this.dataPathProviderBasicDeviceSetupOverview;
			this.wizardpageBasicSetupCurrentConfig.NextAction.AssignedControlStateChanged += new System.EventHandler(this.wizardpageBasicSetupCurrentConfig_NextAction_AssignedControlStateChanged);
			this.wizardpageBasicSetupCurrentConfig.PanelContent.AutoScroll = true;
			this.wizardpageBasicSetupCurrentConfig.PanelContent.Controls.Add(this.sectionBasicSetupChangeConfig);
			this.wizardpageBasicSetupCurrentConfig.PanelContent.Controls.Add(this.sectionBasicSetupCurrentBiChannelConfig);
			this.wizardpageBasicSetupCurrentConfig.PanelContent.Controls.Add(this.sectionBasicSetupCurrentDeviceConfig);
			this.wizardpageBasicSetupCurrentConfig.PanelContent.Padding = new System.Windows.Forms.Padding(8);
			this.wizardpageBasicSetupCurrentConfig.Size = new System.Drawing.Size(826, 557);
			this.wizardpageBasicSetupCurrentConfig.StartVisible = true;
			this.wizardpageBasicSetupCurrentConfig.TabIndex = 0;
			this.wizardpageBasicSetupCurrentConfig.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageBasicSetupCurrentConfig_PageEnter);
			// 
			// sectionBasicSetupChangeConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupChangeConfig, true);
			this.sectionBasicSetupChangeConfig.AutoSize = true;
			this.sectionBasicSetupChangeConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionBasicSetupChangeConfig.Controls.Add(this.panelBasicSetupChangeConfig);
			this.sectionBasicSetupChangeConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionBasicSetupChangeConfig.Location = new System.Drawing.Point(8, 412);
			this.sectionBasicSetupChangeConfig.Name = "sectionBasicSetupChangeConfig";
			this.sectionBasicSetupChangeConfig.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionBasicSetupChangeConfig.Size = new System.Drawing.Size(810, 49);
			this.sectionBasicSetupChangeConfig.TabIndex = 2;
			// 
			// panelBasicSetupChangeConfig
			//
			this.panelBasicSetupChangeConfig.AutoSize = true;
			this.panelBasicSetupChangeConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelBasicSetupChangeConfig.Controls.Add(this.buttonBasicSetupChangeConfig);
			this.panelBasicSetupChangeConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupChangeConfig.Location = new System.Drawing.Point(16, 10);
			this.panelBasicSetupChangeConfig.Name = "panelBasicSetupChangeConfig";
			this.panelBasicSetupChangeConfig.Size = new System.Drawing.Size(778, 23);
			this.panelBasicSetupChangeConfig.TabIndex = 1;
			// 
			// buttonBasicSetupChangeConfig
			//
			this.buttonBasicSetupChangeConfig.AutoSize = true;
			this.buttonBasicSetupChangeConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.buttonBasicSetupChangeConfig.Location = new System.Drawing.Point(0, 0);
			this.buttonBasicSetupChangeConfig.Name = "buttonBasicSetupChangeConfig";
			this.buttonBasicSetupChangeConfig.Size = new System.Drawing.Size(201, 23);
			this.buttonBasicSetupChangeConfig.TabIndex = 0;
			this.buttonBasicSetupChangeConfig.Text = " ";
			this.buttonBasicSetupChangeConfig.UseVisualStyleBackColor = true;
			this.buttonBasicSetupChangeConfig.Click += new System.EventHandler(this.buttonBasicSetupChangeConfig_Click);
			// 
			// sectionBasicSetupCurrentBiChannelConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBasicSetupCurrentBiChannelConfig, true);
			this.sectionBasicSetupCurrentBiChannelConfig.AutoSize = true;
			this.sectionBasicSetupCurrentBiChannelConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel12CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel11CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel9CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel8CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel6CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel5CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel3CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel2CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.labelBasicSetupBiChannelMeasurementCycyleTime14710);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel10CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel7CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel4CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.Controls.Add(this.panelBasicSetupBiChannel1CurrentConfig);
			this.sectionBasicSetupCurrentBiChannelConfig.DataPathValid = true;
			this.sectionBasicSetupCurrentBiChannelConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionBasicSetupCurrentBiChannelConfig.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionBasicSetupCurrentBiChannelConfig.Location = new System.Drawing.Point(8, 82);
			this.sectionBasicSetupCurrentBiChannelConfig.Name = "sectionBasicSetupCurrentBiChannelConfig";
			this.sectionBasicSetupCurrentBiChannelConfig.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionBasicSetupCurrentBiChannelConfig.RootPathProvider = this.dataPathProviderBasicDeviceSetupOverview;
			this.sectionBasicSetupCurrentBiChannelConfig.Size = new System.Drawing.Size(810, 330);
			this.sectionBasicSetupCurrentBiChannelConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannelMeasurementCycyleTime2356891112
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112, true);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.AutoSize = true;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.Channel2356891112CycleTimeString");
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.DataPathValid = true;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.LabelSettings.Width = 200;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Location = new System.Drawing.Point(16, 282);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112, true);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Name = "labelBasicSetupBiChannelMeasurementCycyleTime2356891112";
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Size = new System.Drawing.Size(778, 16);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.TabIndex = 14;
			// 
			// panelBasicSetupBiChannel12CurrentConfig
			//
			this.panelBasicSetupBiChannel12CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel12CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel12CurrentConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelBasicSetupBiChannel12CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel12CurrentConfig);
			this.panelBasicSetupBiChannel12CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel12CurrentConfigLabel);
			this.panelBasicSetupBiChannel12CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupBiChannel12CurrentConfig.Location = new System.Drawing.Point(16, 262);
			this.panelBasicSetupBiChannel12CurrentConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.panelBasicSetupBiChannel12CurrentConfig.Name = "panelBasicSetupBiChannel12CurrentConfig";
			this.panelBasicSetupBiChannel12CurrentConfig.Size = new System.Drawing.Size(778, 16);
			this.panelBasicSetupBiChannel12CurrentConfig.TabIndex = 13;
			// 
			// labelBasicSetupBiChannel12CurrentConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel12CurrentConfig, true);
			this.labelBasicSetupBiChannel12CurrentConfig.AutoSize = true;
			this.labelBasicSetupBiChannel12CurrentConfig.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DITB[11].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel12CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel12CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel12CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel12CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel12CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel12CurrentConfig, true);
			this.labelBasicSetupBiChannel12CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel12CurrentConfig.Name = "labelBasicSetupBiChannel12CurrentConfig";
			this.labelBasicSetupBiChannel12CurrentConfig.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel12CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel12CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel12CurrentConfigLabel
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel12CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DIFB[11].TaggedChannelName");
			this.labelBasicSetupBiChannel12CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel12CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.Name = "labelBasicSetupBiChannel12CurrentConfigLabel";
			this.labelBasicSetupBiChannel12CurrentConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel11CurrentConfig
			//
			this.panelBasicSetupBiChannel11CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel11CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel11CurrentConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelBasicSetupBiChannel11CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel11CurrentConfig);
			this.panelBasicSetupBiChannel11CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel11CurrentConfigLabel);
			this.panelBasicSetupBiChannel11CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupBiChannel11CurrentConfig.Location = new System.Drawing.Point(16, 242);
			this.panelBasicSetupBiChannel11CurrentConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.panelBasicSetupBiChannel11CurrentConfig.Name = "panelBasicSetupBiChannel11CurrentConfig";
			this.panelBasicSetupBiChannel11CurrentConfig.Size = new System.Drawing.Size(778, 16);
			this.panelBasicSetupBiChannel11CurrentConfig.TabIndex = 12;
			// 
			// labelBasicSetupBiChannel11CurrentConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel11CurrentConfig, true);
			this.labelBasicSetupBiChannel11CurrentConfig.AutoSize = true;
			this.labelBasicSetupBiChannel11CurrentConfig.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DITB[10].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel11CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel11CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel11CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel11CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel11CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel11CurrentConfig, true);
			this.labelBasicSetupBiChannel11CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel11CurrentConfig.Name = "labelBasicSetupBiChannel11CurrentConfig";
			this.labelBasicSetupBiChannel11CurrentConfig.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel11CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel11CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel11CurrentConfigLabel
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel11CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DIFB[10].TaggedChannelName");
			this.labelBasicSetupBiChannel11CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel11CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.Name = "labelBasicSetupBiChannel11CurrentConfigLabel";
			this.labelBasicSetupBiChannel11CurrentConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel9CurrentConfig
			//
			this.panelBasicSetupBiChannel9CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel9CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel9CurrentConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelBasicSetupBiChannel9CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel9CurrentConfig);
			this.panelBasicSetupBiChannel9CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel9CurrentConfigLabel);
			this.panelBasicSetupBiChannel9CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupBiChannel9CurrentConfig.Location = new System.Drawing.Point(16, 222);
			this.panelBasicSetupBiChannel9CurrentConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.panelBasicSetupBiChannel9CurrentConfig.Name = "panelBasicSetupBiChannel9CurrentConfig";
			this.panelBasicSetupBiChannel9CurrentConfig.Size = new System.Drawing.Size(778, 16);
			this.panelBasicSetupBiChannel9CurrentConfig.TabIndex = 11;
			// 
			// labelBasicSetupBiChannel9CurrentConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel9CurrentConfig, true);
			this.labelBasicSetupBiChannel9CurrentConfig.AutoSize = true;
			this.labelBasicSetupBiChannel9CurrentConfig.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DITB[8].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel9CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel9CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel9CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel9CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel9CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel9CurrentConfig, true);
			this.labelBasicSetupBiChannel9CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel9CurrentConfig.Name = "labelBasicSetupBiChannel9CurrentConfig";
			this.labelBasicSetupBiChannel9CurrentConfig.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel9CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel9CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel9CurrentConfigLabel
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel9CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DIFB[8].TaggedChannelName");
			this.labelBasicSetupBiChannel9CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel9CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.Name = "labelBasicSetupBiChannel9CurrentConfigLabel";
			this.labelBasicSetupBiChannel9CurrentConfigLabel.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel8CurrentConfig
			//
			this.panelBasicSetupBiChannel8CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel8CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel8CurrentConfig.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelBasicSetupBiChannel8CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel8CurrentConfig);
			this.panelBasicSetupBiChannel8CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel8CurrentConfigLabel);
			this.panelBasicSetupBiChannel8CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupBiChannel8CurrentConfig.Location = new System.Drawing.Point(16, 202);
			this.panelBasicSetupBiChannel8CurrentConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.panelBasicSetupBiChannel8CurrentConfig.Name = "panelBasicSetupBiChannel8CurrentConfig";
			this.panelBasicSetupBiChannel8CurrentConfig.Size = new System.Drawing.Size(778, 16);
			this.panelBasicSetupBiChannel8CurrentConfig.TabIndex = 10;
			// 
			// labelBasicSetupBiChannel8CurrentConfig
			//
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel8CurrentConfig, true);
			this.labelBasicSetupBiChannel8CurrentConfig.AutoSize = true;
			this.labelBasicSetupBiChannel8CurrentConfig.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DITB[7].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel8CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel8CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel8CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel8CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel8CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel8CurrentConfig, true);
			this.labelBasicSetupBiChannel8CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel8CurrentConfig.Name = "labelBasicSetupBiChannel8CurrentConfig";
			this.labelBasicSetupBiChannel8CurrentConfig.RootPathProvider = this.sectionBasicSetupCurrentBiChannelConfig;
			this.labelBasicSetupBiChannel8CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel8CurrentConfig.TabIndex = 1;
		}
	}
}
