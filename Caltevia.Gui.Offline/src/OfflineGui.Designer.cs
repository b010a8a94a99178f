using System;
using System.ComponentModel;
using System.Drawing;

using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

using Caltevia.Gui.Online;

namespace Caltevia.Gui.Offline {
	public partial class OfflineGui {
		private void InitializeComponentPart2 () {
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule8Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule7Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule6Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule5Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule4Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule3Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule2Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsModule1Config)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChAsDevice)).BeginInit();
			this.sectionChAsDevice.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsDiagMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enumcomboboxChAsCalteviaMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChAsIdentNo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChAsAutoConfig)).BeginInit();
			this.sectionChAsAutoConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonChAsAutoAdjust)).BeginInit();
			this.SuspendLayout();
			// 
			// interactionManager
			// 
			interactionManager.CancelControl = actionArea;
			interactionManager.DefaultControl = actionArea;
			// 
			// messageArea
			// 
			messageArea.BlendControl = identificationAreaOffline;
			// 
			// panelIdentificationArea
			// 
			panelIdentificationArea.AutoSize = true;
			panelIdentificationArea.Controls.Add(identificationAreaOffline);
			panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
			// 
			// panelUserToolbar
			// 
			panelUserToolbar.Size = new System.Drawing.Size(935, 25);
			// 
			// panelContent
			// 
			panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			panelContent.Controls.Add(panelChannelAssignment);
			panelContent.Controls.Add(tabcontrolVcChannel);
			panelContent.Controls.Add(tabcontrolBiChannel);
			panelContent.Controls.Add(tabcontrolDevice);
			panelContent.Controls.Add(wizardBasicDeviceSetup);
			panelContent.Controls.Add(splitterMain);
			panelContent.Controls.Add(taskpaneNavigation);
			panelContent.Location = new System.Drawing.Point(0, 93);
			panelContent.Size = new System.Drawing.Size(1024, 607);
			// 
			// panelActionArea
			// 
			panelActionArea.AutoSize = true;
			panelActionArea.Controls.Add(actionArea);
			panelActionArea.Location = new System.Drawing.Point(0, 700);
			panelActionArea.Size = new System.Drawing.Size(1024, 45);
			// 
			// actionArea
			// 
			this.actionArea.ButtonSet = ((ButtonSet) (14));
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.DefaultButton = ((SessionAction) (2));
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1024, 45);
			this.actionArea.TabIndex = 0;
			// 
			// identificationAreaOffline
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOffline, true);
			this.identificationAreaOffline.AutoSize = true;
			this.identificationAreaOffline.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationAreaOffline.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationAreaOffline, true);
			this.identificationAreaOffline.Name = "identificationAreaOffline";
			this.identificationAreaOffline.Size = new System.Drawing.Size(1024, 58);
			this.identificationAreaOffline.TabIndex = 0;
			// 
			// taskpaneNavigation
			// 
			this.taskpaneNavigation.AutoScroll = true;
			this.taskpaneNavigation.AutoScrollMargin = new System.Drawing.Size(12, 12);
			this.taskpaneNavigation.Dock = System.Windows.Forms.DockStyle.Left;
			this.taskpaneNavigation.Expandos.AddRange(new Expando[] {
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
			this.expandoMenu.Items.Add(this.taskitemChannelAssignment);
			this.expandoMenu.Location = new System.Drawing.Point(12, 12);
			this.expandoMenu.Name = "expandoMenu";
			this.expandoMenu.Size = new System.Drawing.Size(167, 140);
			this.expandoMenu.SizeMode = ExpandoSizeMode.FixedHeight;
			this.expandoMenu.SpecialGroup = true;
			this.expandoMenu.TabIndex = 0;
			// 
			// taskitemBasicDeviceSetup
			// 
			this.taskitemBasicDeviceSetup.CanBeSelected = true;
			this.taskitemBasicDeviceSetup.CustomSettings.Margin = new Margin(0, 0, 0, 16);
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
			this.taskitemDevice.CustomSettings.Margin = new Margin(0, 0, 0, 16);
			this.taskitemDevice.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemDevice.Location = new System.Drawing.Point(13, 65);
			this.taskitemDevice.Name = "taskitemDevice";
			this.taskitemDevice.Size = new System.Drawing.Size(141, 16);
			this.taskitemDevice.TabIndex = 1;
			this.taskitemDevice.Text = "-";
			// 
			// taskitemChannelAssignment
			// 
			this.taskitemChannelAssignment.CanBeSelected = true;
			this.taskitemChannelAssignment.CustomSettings.Margin = new Margin(0, 16, 0, 0);
			this.taskitemChannelAssignment.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannelAssignment.Location = new System.Drawing.Point(13, 113);
			this.taskitemChannelAssignment.Name = "taskitemChannelAssignment";
			this.taskitemChannelAssignment.Size = new System.Drawing.Size(141, 16);
			this.taskitemChannelAssignment.TabIndex = 2;
			this.taskitemChannelAssignment.Text = "-";
			// 
			// splitterMain
			// 
			this.splitterMain.BackgroundStyle = CollapsibleSplitterBackground.None;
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
			this.wizardBasicDeviceSetup.Pages.AddRange(new WizardPage[] {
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
			((VirtualWizardAction) (this.wizardpageBasicSetupCurrentConfig.NextAction)).CommandDataPath = new DataPath("DeviceSetup.InitializeValues");
			((VirtualWizardAction) (this.wizardpageBasicSetupCurrentConfig.NextAction)).CommandRootPathProvider = ((IDataPathProvider) (this.dataPathProviderBasicDeviceSetupOverview));
			this.wizardpageBasicSetupCurrentConfig.NextAction.AssignedControlStateChanged += new System.EventHandler(this.wizardpageBasicSetupCurrentConfig_NextAction_AssignedControlStateChanged);
			// 
			// wizardpageBasicSetupCurrentConfig.PanelContent
			// 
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
			this.sectionBasicSetupChangeConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.panelBasicSetupChangeConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.buttonBasicSetupChangeConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.sectionBasicSetupCurrentBiChannelConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.sectionBasicSetupCurrentBiChannelConfig.RootPathProvider = ((IDataPathProvider) (this.dataPathProviderBasicDeviceSetupOverview));
			this.sectionBasicSetupCurrentBiChannelConfig.Size = new System.Drawing.Size(810, 330);
			this.sectionBasicSetupCurrentBiChannelConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannelMeasurementCycyleTime2356891112
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112, true);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.AutoSize = true;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.DataPath = new DataPath("PhysicalBlock.Channel2356891112CycleTimeString");
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.DataPathValid = true;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.LabelSettings.Width = 200;
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Location = new System.Drawing.Point(16, 282);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112, true);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Name = "labelBasicSetupBiChannelMeasurementCycyleTime2356891112";
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.Size = new System.Drawing.Size(778, 16);
			this.labelBasicSetupBiChannelMeasurementCycyleTime2356891112.TabIndex = 14;
			// 
			// panelBasicSetupBiChannel12CurrentConfig
			// 
			this.panelBasicSetupBiChannel12CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel12CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel12CurrentConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.labelBasicSetupBiChannel12CurrentConfig.DataPath = new DataPath("DITB[11].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel12CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel12CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel12CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel12CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel12CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel12CurrentConfig, true);
			this.labelBasicSetupBiChannel12CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel12CurrentConfig.Name = "labelBasicSetupBiChannel12CurrentConfig";
			this.labelBasicSetupBiChannel12CurrentConfig.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel12CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel12CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel12CurrentConfigLabel
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel12CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.DataPath = new DataPath("DIFB[11].TaggedChannelName");
			this.labelBasicSetupBiChannel12CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel12CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.Name = "labelBasicSetupBiChannel12CurrentConfigLabel";
			this.labelBasicSetupBiChannel12CurrentConfigLabel.ParameterStateVisibility = ControlVisibility.Visible;
			this.labelBasicSetupBiChannel12CurrentConfigLabel.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel12CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel12CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel11CurrentConfig
			// 
			this.panelBasicSetupBiChannel11CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel11CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel11CurrentConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.labelBasicSetupBiChannel11CurrentConfig.DataPath = new DataPath("DITB[10].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel11CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel11CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel11CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel11CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel11CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel11CurrentConfig, true);
			this.labelBasicSetupBiChannel11CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel11CurrentConfig.Name = "labelBasicSetupBiChannel11CurrentConfig";
			this.labelBasicSetupBiChannel11CurrentConfig.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel11CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel11CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel11CurrentConfigLabel
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel11CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.DataPath = new DataPath("DIFB[10].TaggedChannelName");
			this.labelBasicSetupBiChannel11CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel11CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.Name = "labelBasicSetupBiChannel11CurrentConfigLabel";
			this.labelBasicSetupBiChannel11CurrentConfigLabel.ParameterStateVisibility = ControlVisibility.Visible;
			this.labelBasicSetupBiChannel11CurrentConfigLabel.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel11CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel11CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel9CurrentConfig
			// 
			this.panelBasicSetupBiChannel9CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel9CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel9CurrentConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.labelBasicSetupBiChannel9CurrentConfig.DataPath = new DataPath("DITB[8].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel9CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel9CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel9CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel9CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel9CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel9CurrentConfig, true);
			this.labelBasicSetupBiChannel9CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel9CurrentConfig.Name = "labelBasicSetupBiChannel9CurrentConfig";
			this.labelBasicSetupBiChannel9CurrentConfig.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel9CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel9CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel9CurrentConfigLabel
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel9CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.DataPath = new DataPath("DIFB[8].TaggedChannelName");
			this.labelBasicSetupBiChannel9CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel9CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.Name = "labelBasicSetupBiChannel9CurrentConfigLabel";
			this.labelBasicSetupBiChannel9CurrentConfigLabel.ParameterStateVisibility = ControlVisibility.Visible;
			this.labelBasicSetupBiChannel9CurrentConfigLabel.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel9CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel9CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel8CurrentConfig
			// 
			this.panelBasicSetupBiChannel8CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel8CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel8CurrentConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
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
			this.labelBasicSetupBiChannel8CurrentConfig.DataPath = new DataPath("DITB[7].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel8CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel8CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel8CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel8CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel8CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel8CurrentConfig, true);
			this.labelBasicSetupBiChannel8CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel8CurrentConfig.Name = "labelBasicSetupBiChannel8CurrentConfig";
			this.labelBasicSetupBiChannel8CurrentConfig.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel8CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel8CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel8CurrentConfigLabel
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel8CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel8CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel8CurrentConfigLabel.DataPath = new DataPath("DIFB[7].TaggedChannelName");
			this.labelBasicSetupBiChannel8CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel8CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel8CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel8CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel8CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel8CurrentConfigLabel.Name = "labelBasicSetupBiChannel8CurrentConfigLabel";
			this.labelBasicSetupBiChannel8CurrentConfigLabel.ParameterStateVisibility = ControlVisibility.Visible;
			this.labelBasicSetupBiChannel8CurrentConfigLabel.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel8CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel8CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel6CurrentConfig
			// 
			this.panelBasicSetupBiChannel6CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel6CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel6CurrentConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
			this.panelBasicSetupBiChannel6CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel6CurrentConfig);
			this.panelBasicSetupBiChannel6CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel6CurrentConfigLabel);
			this.panelBasicSetupBiChannel6CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupBiChannel6CurrentConfig.Location = new System.Drawing.Point(16, 182);
			this.panelBasicSetupBiChannel6CurrentConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.panelBasicSetupBiChannel6CurrentConfig.Name = "panelBasicSetupBiChannel6CurrentConfig";
			this.panelBasicSetupBiChannel6CurrentConfig.Size = new System.Drawing.Size(778, 16);
			this.panelBasicSetupBiChannel6CurrentConfig.TabIndex = 9;
			// 
			// labelBasicSetupBiChannel6CurrentConfig
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel6CurrentConfig, true);
			this.labelBasicSetupBiChannel6CurrentConfig.AutoSize = true;
			this.labelBasicSetupBiChannel6CurrentConfig.DataPath = new DataPath("DITB[5].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel6CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel6CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel6CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel6CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel6CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel6CurrentConfig, true);
			this.labelBasicSetupBiChannel6CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel6CurrentConfig.Name = "labelBasicSetupBiChannel6CurrentConfig";
			this.labelBasicSetupBiChannel6CurrentConfig.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel6CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel6CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel6CurrentConfigLabel
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel6CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel6CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel6CurrentConfigLabel.DataPath = new DataPath("DIFB[5].TaggedChannelName");
			this.labelBasicSetupBiChannel6CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel6CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel6CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel6CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel6CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel6CurrentConfigLabel.Name = "labelBasicSetupBiChannel6CurrentConfigLabel";
			this.labelBasicSetupBiChannel6CurrentConfigLabel.ParameterStateVisibility = ControlVisibility.Visible;
			this.labelBasicSetupBiChannel6CurrentConfigLabel.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel6CurrentConfigLabel.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel6CurrentConfigLabel.TabIndex = 0;
			// 
			// panelBasicSetupBiChannel5CurrentConfig
			// 
			this.panelBasicSetupBiChannel5CurrentConfig.AutoHide = true;
			this.panelBasicSetupBiChannel5CurrentConfig.AutoSize = true;
			this.panelBasicSetupBiChannel5CurrentConfig.AutoSizeDirection = ((AutoSizeDirection) (1));
			this.panelBasicSetupBiChannel5CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel5CurrentConfig);
			this.panelBasicSetupBiChannel5CurrentConfig.Controls.Add(this.labelBasicSetupBiChannel5CurrentConfigLabel);
			this.panelBasicSetupBiChannel5CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBasicSetupBiChannel5CurrentConfig.Location = new System.Drawing.Point(16, 162);
			this.panelBasicSetupBiChannel5CurrentConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.panelBasicSetupBiChannel5CurrentConfig.Name = "panelBasicSetupBiChannel5CurrentConfig";
			this.panelBasicSetupBiChannel5CurrentConfig.Size = new System.Drawing.Size(778, 16);
			this.panelBasicSetupBiChannel5CurrentConfig.TabIndex = 8;
			// 
			// labelBasicSetupBiChannel5CurrentConfig
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel5CurrentConfig, true);
			this.labelBasicSetupBiChannel5CurrentConfig.AutoSize = true;
			this.labelBasicSetupBiChannel5CurrentConfig.DataPath = new DataPath("DITB[4].SENSOR_CONFIG");
			this.labelBasicSetupBiChannel5CurrentConfig.DataPathValid = true;
			this.labelBasicSetupBiChannel5CurrentConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBasicSetupBiChannel5CurrentConfig.LabelOptions.Size = new System.Drawing.Size(546, 13);
			this.labelBasicSetupBiChannel5CurrentConfig.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel5CurrentConfig.Location = new System.Drawing.Point(208, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel5CurrentConfig, true);
			this.labelBasicSetupBiChannel5CurrentConfig.Margin = new System.Windows.Forms.Padding(208, 0, 0, 0);
			this.labelBasicSetupBiChannel5CurrentConfig.Name = "labelBasicSetupBiChannel5CurrentConfig";
			this.labelBasicSetupBiChannel5CurrentConfig.RootPathProvider = ((IDataPathProvider) (this.sectionBasicSetupCurrentBiChannelConfig));
			this.labelBasicSetupBiChannel5CurrentConfig.Size = new System.Drawing.Size(570, 16);
			this.labelBasicSetupBiChannel5CurrentConfig.TabIndex = 1;
			// 
			// labelBasicSetupBiChannel5CurrentConfigLabel
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBasicSetupBiChannel5CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel5CurrentConfigLabel.AutoSize = true;
			this.labelBasicSetupBiChannel5CurrentConfigLabel.DataPath = new DataPath("DIFB[4].TaggedChannelName");
			this.labelBasicSetupBiChannel5CurrentConfigLabel.DataPathValid = true;
			this.labelBasicSetupBiChannel5CurrentConfigLabel.LabelOptions.Size = new System.Drawing.Size(200, 13);
			this.labelBasicSetupBiChannel5CurrentConfigLabel.LabelSettings.Visible = false;
			this.labelBasicSetupBiChannel5CurrentConfigLabel.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.labelBasicSetupBiChannel5CurrentConfigLabel, true);
			this.labelBasicSetupBiChannel5CurrentConfigLabel.Name = "labelBasicSetupBiChannel5CurrentConfigLabel";
		}
	}
}
