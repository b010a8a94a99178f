#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
using System;
using System.Resources;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace RalveZo.Gui.Online
{
	public partial class OnlineGui : BaseForm
	{
	  	
		
		private void InitializeComponentPart5()
		{ 
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineGui));
						
			     
			this.textboxSiBurnoutDetection.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiBurnoutDetection.RootPathProvider = this.panelServiceInterface;
			this.textboxSiBurnoutDetection.Size = new System.Drawing.Size(584,28);
			this.textboxSiBurnoutDetection.TabIndex = 11;
			this.textboxSiBurnoutDetection.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiMeasCurrent, true);
			this.textboxSiMeasCurrent.AutoSize = true;
			this.textboxSiMeasCurrent.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_MEAS_CURRENT");
			this.textboxSiMeasCurrent.DataPathValid = true;
			this.textboxSiMeasCurrent.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiMeasCurrent.Location = new System.Drawing.Point(8,288);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiMeasCurrent, true);
			this.textboxSiMeasCurrent.Name = "textboxSiMeasCurrent";
			this.textboxSiMeasCurrent.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiMeasCurrent.RootPathProvider = this.panelServiceInterface;
			this.textboxSiMeasCurrent.Size = new System.Drawing.Size(584,28);
			this.textboxSiMeasCurrent.TabIndex = 10;
			this.textboxSiMeasCurrent.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiEventChainErrors, true);
			this.textboxSiEventChainErrors.AutoSize = true;
			this.textboxSiEventChainErrors.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_EVENT_CHAIN_ERRORS");
			this.textboxSiEventChainErrors.DataPathValid = true;
			this.textboxSiEventChainErrors.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiEventChainErrors.Location = new System.Drawing.Point(8,260);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiEventChainErrors, true);
			this.textboxSiEventChainErrors.Name = "textboxSiEventChainErrors";
			this.textboxSiEventChainErrors.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiEventChainErrors.RootPathProvider = this.panelServiceInterface;
			this.textboxSiEventChainErrors.Size = new System.Drawing.Size(584,28);
			this.textboxSiEventChainErrors.TabIndex = 9;
			this.textboxSiEventChainErrors.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiMaxCycleTime, true);
			this.textboxSiMaxCycleTime.AutoSize = true;
			this.textboxSiMaxCycleTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_MAX_CYCLE_TIME");
			this.textboxSiMaxCycleTime.DataPathValid = true;
			this.textboxSiMaxCycleTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiMaxCycleTime.Location = new System.Drawing.Point(8,232);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiMaxCycleTime, true);
			this.textboxSiMaxCycleTime.Name = "textboxSiMaxCycleTime";
			this.textboxSiMaxCycleTime.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiMaxCycleTime.RootPathProvider = this.panelServiceInterface;
			this.textboxSiMaxCycleTime.Size = new System.Drawing.Size(584,28);
			this.textboxSiMaxCycleTime.TabIndex = 8;
			this.textboxSiMaxCycleTime.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiCycleTime, true);
			this.textboxSiCycleTime.AutoSize = true;
			this.textboxSiCycleTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_CYCLE_TIME");
			this.textboxSiCycleTime.DataPathValid = true;
			this.textboxSiCycleTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiCycleTime.Location = new System.Drawing.Point(8,204);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiCycleTime, true);
			this.textboxSiCycleTime.Name = "textboxSiCycleTime";
			this.textboxSiCycleTime.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiCycleTime.RootPathProvider = this.panelServiceInterface;
			this.textboxSiCycleTime.Size = new System.Drawing.Size(584,28);
			this.textboxSiCycleTime.TabIndex = 7;
			this.textboxSiCycleTime.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiAdcPga, true);
			this.textboxSiAdcPga.AutoSize = true;
			this.textboxSiAdcPga.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_ADC_PGA");
			this.textboxSiAdcPga.DataPathValid = true;
			this.textboxSiAdcPga.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiAdcPga.Location = new System.Drawing.Point(8,176);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiAdcPga, true);
			this.textboxSiAdcPga.Name = "textboxSiAdcPga";
			this.textboxSiAdcPga.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiAdcPga.RootPathProvider = this.panelServiceInterface;
			this.textboxSiAdcPga.Size = new System.Drawing.Size(584,28);
			this.textboxSiAdcPga.TabIndex = 6;
			this.textboxSiAdcPga.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiTerminalTemp, true);
			this.textboxSiTerminalTemp.AutoSize = true;
			this.textboxSiTerminalTemp.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_TERMINAL_TEMP");
			this.textboxSiTerminalTemp.DataPathValid = true;
			this.textboxSiTerminalTemp.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiTerminalTemp.Location = new System.Drawing.Point(8,148);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiTerminalTemp, true);
			this.textboxSiTerminalTemp.Name = "textboxSiTerminalTemp";
			this.textboxSiTerminalTemp.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiTerminalTemp.RootPathProvider = this.panelServiceInterface;
			this.textboxSiTerminalTemp.Size = new System.Drawing.Size(584,28);
			this.textboxSiTerminalTemp.TabIndex = 5;
			this.textboxSiTerminalTemp.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiDiagnosis, true);
			this.textboxSiDiagnosis.AutoSize = true;
			this.textboxSiDiagnosis.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_DIAGNOSIS");
			this.textboxSiDiagnosis.DataPathValid = true;
			this.textboxSiDiagnosis.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiDiagnosis.Location = new System.Drawing.Point(8,120);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiDiagnosis, true);
			this.textboxSiDiagnosis.Name = "textboxSiDiagnosis";
			this.textboxSiDiagnosis.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiDiagnosis.RootPathProvider = this.panelServiceInterface;
			this.textboxSiDiagnosis.Size = new System.Drawing.Size(584,28);
			this.textboxSiDiagnosis.TabIndex = 4;
			this.textboxSiDiagnosis.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiAdcValue, true);
			this.textboxSiAdcValue.AutoSize = true;
			this.textboxSiAdcValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_ADC_VALUE");
			this.textboxSiAdcValue.DataPathValid = true;
			this.textboxSiAdcValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiAdcValue.Location = new System.Drawing.Point(8,92);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiAdcValue, true);
			this.textboxSiAdcValue.Name = "textboxSiAdcValue";
			this.textboxSiAdcValue.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiAdcValue.RootPathProvider = this.panelServiceInterface;
			this.textboxSiAdcValue.Size = new System.Drawing.Size(584,28);
			this.textboxSiAdcValue.TabIndex = 3;
			this.textboxSiAdcValue.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiValue, true);
			this.textboxSiValue.AutoSize = true;
			this.textboxSiValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_VALUE");
			this.textboxSiValue.DataPathValid = true;
			this.textboxSiValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiValue.Location = new System.Drawing.Point(8,64);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiValue, true);
			this.textboxSiValue.Name = "textboxSiValue";
			this.textboxSiValue.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiValue.RootPathProvider = this.panelServiceInterface;
			this.textboxSiValue.Size = new System.Drawing.Size(584,28);
			this.textboxSiValue.TabIndex = 2;
			this.textboxSiValue.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiChannel, true);
			this.textboxSiChannel.AutoSize = true;
			this.textboxSiChannel.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_CHANNEL");
			this.textboxSiChannel.DataPathValid = true;
			this.textboxSiChannel.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiChannel.Location = new System.Drawing.Point(8,36);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiChannel, true);
			this.textboxSiChannel.Name = "textboxSiChannel";
			this.textboxSiChannel.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiChannel.RootPathProvider = this.panelServiceInterface;
			this.textboxSiChannel.Size = new System.Drawing.Size(584,28);
			this.textboxSiChannel.TabIndex = 1;
			this.textboxSiChannel.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSiServiceMode, true);
			this.textboxSiServiceMode.AutoSize = true;
			this.textboxSiServiceMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SI_SERVICE_MODE");
			this.textboxSiServiceMode.DataPathValid = true;
			this.textboxSiServiceMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSiServiceMode.Location = new System.Drawing.Point(8,8);
			this.guiManager.SetManagedByGuiFramework(this.textboxSiServiceMode, true);
			this.textboxSiServiceMode.Name = "textboxSiServiceMode";
			this.textboxSiServiceMode.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0,0,0,8);
			this.textboxSiServiceMode.RootPathProvider = this.panelServiceInterface;
			this.textboxSiServiceMode.Size = new System.Drawing.Size(584,28);
			this.textboxSiServiceMode.TabIndex = 0;
			this.textboxSiServiceMode.TextboxOptions.Size = new System.Drawing.Size(402,13);
			this.textboxSiServiceMode.ValidationEnabled = false;
			     
			this.toolstripMain.CanOverflow = false;
			this.toolstripMain.Dock = System.Windows.Forms.DockStyle.None;
			this.toolstripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.toolbuttonSynchronizeChannels,
						this.toolStripSeparator1,
						this.toolmenuDeviceActions});
			this.toolstripMain.Location = new System.Drawing.Point(0,0);
			this.toolstripMain.Name = "toolstripMain";
			this.toolstripMain.Size = new System.Drawing.Size(70,25);
			this.toolstripMain.TabIndex = 0;
			this.toolstripMain.Text = "toolbarApplication";
			// 
			// toolbuttonSynchronizeChannels
			// 
			this.toolbuttonSynchronizeChannels.Image = ((System.Drawing.Image)(resources.GetObject("toolbuttonSynchronizeChannels.Image")));
			this.toolbuttonSynchronizeChannels.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbuttonSynchronizeChannels.Name = "toolbuttonSynchronizeChannels";
			this.toolbuttonSynchronizeChannels.Size = new System.Drawing.Size(23,22);
			this.toolbuttonSynchronizeChannels.Click += new System.EventHandler(this.toolbuttonSynchronizeChannels_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6,25);
			// 
			// toolmenuDeviceActions
			// 
			this.toolmenuDeviceActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.menuitemActivateWriteLock,
						this.menuitemIdentNumberSelection,
						this.toolStripSeparator2,
						this.menuitemRestart,
						this.toolStripSeparator3,
						this.menuitemResetBusAddress,
						this.menuitemResetToFactoryDefaults});
			this.toolmenuDeviceActions.Image = ((System.Drawing.Image)(resources.GetObject("toolmenuDeviceActions.Image")));
			this.toolmenuDeviceActions.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolmenuDeviceActions.Name = "toolmenuDeviceActions";
			this.toolmenuDeviceActions.Size = new System.Drawing.Size(29,22);
			this.menuitemActivateWriteLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuitemActivateWriteLock.Name = "menuitemActivateWriteLock";
			this.menuitemActivateWriteLock.Size = new System.Drawing.Size(67,22);
			this.menuitemActivateWriteLock.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
			this.menuitemIdentNumberSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuitemIdentNumberSelection.Name = "menuitemIdentNumberSelection";
			this.menuitemIdentNumberSelection.Size = new System.Drawing.Size(67,22);
			this.menuitemIdentNumberSelection.Click += new System.EventHandler(this.menuitemIdentNumberSelection_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(64,6);
			this.menuitemRestart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuitemRestart.Name = "menuitemRestart";
			this.menuitemRestart.Size = new System.Drawing.Size(67,22);
			this.menuitemRestart.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(64,6);
			this.menuitemResetBusAddress.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuitemResetBusAddress.Name = "menuitemResetBusAddress";
			this.menuitemResetBusAddress.Size = new System.Drawing.Size(67,22);
			this.menuitemResetBusAddress.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
			this.menuitemResetToFactoryDefaults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuitemResetToFactoryDefaults.Name = "menuitemResetToFactoryDefaults";
			this.menuitemResetToFactoryDefaults.Size = new System.Drawing.Size(67,22);
			this.menuitemResetToFactoryDefaults.Click += new System.EventHandler(this.menuitemDeviceAction_Click);
			     
			this.Name = "OnlineGui";
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
			this.panelUserToolbar.ResumeLayout(false);
			this.panelUserToolbar.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelActionArea.ResumeLayout(false);
			this.panelActionArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderDevice)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).EndInit();
			this.taskpaneNavigation.ResumeLayout(false);
			this.expandoNavigation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderTB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataPathProviderAIFB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceTag)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceBodyTemp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceAsicRejection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceInstalldate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceDescriptor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceAlertKey)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceStrategy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceStRev)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceHardwareRevision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceSoftwareRevision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceSerialNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceManufacturer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxDeviceDiagnosticMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchPhase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchOperation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchRup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBatchId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelGeneralStRev)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlertKey)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelStrategy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelTag)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutUnitText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutDecPlaces)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale100)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutScale0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelOutValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvFTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale100)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelPvScale0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelCurrentMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelTargetMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHysteresis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLoLo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmLo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHi)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelAlarmHiHi)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelFailsafeValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelFailsafeType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelExtRjValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelRjType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelWireCheck1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelCompWire1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelSensorConn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxChannelBias1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelPriValueUnit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelLinType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelUpperSensorLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelLowerSensorLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelPrimaryValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceConfiguration)).EndInit();
			this.sectionDeviceConfiguration.ResumeLayout(false);
			this.sectionDeviceConfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.universalLabel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceIdentInformation)).EndInit();
			this.sectionDeviceIdentInformation.ResumeLayout(false);
			this.sectionDeviceIdentInformation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceGeneral)).EndInit();
			this.sectionDeviceGeneral.ResumeLayout(false);
			this.sectionDeviceGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionDeviceDiagSettings)).EndInit();
			this.sectionDeviceDiagSettings.ResumeLayout(false);
			this.sectionDeviceDiagSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempHigh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceBodyTempLow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceMemError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorDeviceHwError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelBatch)).EndInit();
			this.sectionChannelBatch.ResumeLayout(false);
			this.sectionChannelBatch.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelInformation)).EndInit();
			this.sectionChannelInformation.ResumeLayout(false);
			this.sectionChannelInformation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelOut)).EndInit();
			this.sectionChannelOut.ResumeLayout(false);
			this.sectionChannelOut.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.containerChannelOut)).EndInit();
			this.containerChannelOut.ResumeLayout(false);
			this.containerChannelOut.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxChannelSimulationEnabled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutLimits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxChannelOutQuality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelProcessVariable)).EndInit();
			this.sectionChannelProcessVariable.ResumeLayout(false);
			this.sectionChannelProcessVariable.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelMode)).EndInit();
			this.sectionChannelMode.ResumeLayout(false);
			this.sectionChannelMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelAlarms)).EndInit();
			this.sectionChannelAlarms.ResumeLayout(false);
			this.sectionChannelAlarms.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelFailsafe)).EndInit();
			this.sectionChannelFailsafe.ResumeLayout(false);
			this.sectionChannelFailsafe.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelColdJunctionComp)).EndInit();
			this.sectionChannelColdJunctionComp.ResumeLayout(false);
			this.sectionChannelColdJunctionComp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensorConnection)).EndInit();
			this.sectionChannelSensorConnection.ResumeLayout(false);
			this.sectionChannelSensorConnection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelSensor)).EndInit();
			this.sectionChannelSensor.ResumeLayout(false);
			this.sectionChannelSensor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelChannelPrimaryValueStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolChannel)).EndInit();
			this.tabcontrolChannel.ResumeLayout(false);
			this.tabpageChannelInformation.ResumeLayout(false);
			this.tabpageChannelInformation.PerformLayout();
			this.panelChannelGeneral.ResumeLayout(false);
			this.panelChannelGeneral.PerformLayout();
			this.tabpageChannelConfiguration.ResumeLayout(false);
			this.tabpageChannelConfiguration.PerformLayout();
			this.panelChannelConfiguration.ResumeLayout(false);
			this.panelChannelConfiguration.PerformLayout();
			this.tabpageChannelAlarmFailsafe.ResumeLayout(false);
			this.tabpageChannelAlarmFailsafe.PerformLayout();
			this.panelChannelAlarmFailsafe.ResumeLayout(false);
			this.panelChannelAlarmFailsafe.PerformLayout();
			this.tabpageChannelMeasurement.ResumeLayout(false);
			this.tabpageChannelMeasurement.PerformLayout();
			this.panelChannelMeasurement.ResumeLayout(false);
			this.panelChannelMeasurement.PerformLayout();
			this.tabpageChannelDiagnostics.ResumeLayout(false);
			this.tabpageChannelDiagnostics.PerformLayout();
			this.panelChannelDiagnostics.ResumeLayout(false);
			this.panelChannelDiagnostics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionChannelDiagnostics)).EndInit();
			this.sectionChannelDiagnostics.ResumeLayout(false);
			this.sectionChannelDiagnostics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelRangeError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelSensorConnError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.diagEventSwitchConfiguratorChannelDisabled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabcontrolDevice)).EndInit();
			this.tabcontrolDevice.ResumeLayout(false);
			this.tabpageDeviceInformation.ResumeLayout(false);
			this.tabpageDeviceInformation.PerformLayout();
			this.panelDeviceInformation.ResumeLayout(false);
			this.panelDeviceInformation.PerformLayout();
			this.tabpageDeviceDiagnostics.ResumeLayout(false);
			this.tabpageDeviceDiagnostics.PerformLayout();
			this.panelDeviceDiagnostics.ResumeLayout(false);
			this.panelDeviceDiagnostics.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelServiceInterface)).EndInit();
			this.panelServiceInterface.ResumeLayout(false);
			this.panelServiceInterface.PerformLayout();
			this.panelServiceInterfaceContent.ResumeLayout(false);
			this.panelServiceInterfaceContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkboxSetAddressSupported)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxCommProfileRev)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxImStaticRevision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiBurnoutDetection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiMeasCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiEventChainErrors)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiMaxCycleTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiCycleTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiAdcPga)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiTerminalTemp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiDiagnosis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiAdcValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiChannel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSiServiceMode)).EndInit();
			this.toolstripMain.ResumeLayout(false);
			this.toolstripMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
