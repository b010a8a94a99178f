/*
 * Sets layout and data-path bindings for the per-channel diagnostic event controls, the device
 * information and diagnostics tabs, and the channel assignment panel, which starts hidden.
 */
namespace Caltevia.Gui.Offline
{
    using System.Windows.Forms;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
    using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Frameworks.GUIBase.StandardControls;
    
    public partial class OfflineGui : BaseForm
    {
        #region "Section Methods"

        /// <summary>
        /// Module comboboxes numbered 1 to 12 bind the zero-based paths Slot[0] to Slot[11], and
        /// each path resolves relative to the control's RootPathProvider section.
        /// </summary>
        private void InitializeComponentPart9()
		{
			// 
			// diageventconfVcChDiagnosticsSensorAElecError
			// 
			this.diageventconfVcChDiagnosticsSensorAElecError.RootPathProvider = this.sectionVcChDiagnosticsSettings;
			this.diageventconfVcChDiagnosticsSensorAElecError.Size = new System.Drawing.Size(560, 66);
			this.diageventconfVcChDiagnosticsSensorAElecError.TabIndex = 5;
			// 
			// diageventconfVcChDiagnosticsValveStrokeLimitExceeded
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded, true);
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.AutoSize = true;
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED";
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.DataPathValid = true;
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.Dock = System.Windows.Forms.DockStyle.Top;
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.LabelWidth = 250;
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.Location = new System.Drawing.Point(24, 232);
			this.guiManager.SetManagedByGuiFramework(this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded, true);
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.Name = "diageventconfVcChDiagnosticsValveStrokeLimitExceeded";
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.RootPathProvider = this.sectionVcChDiagnosticsSettings;
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.Size = new System.Drawing.Size(560, 66);
			this.diageventconfVcChDiagnosticsValveStrokeLimitExceeded.TabIndex = 4;
			// 
			// diageventconfVcChDiagnosticsValveElecError
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfVcChDiagnosticsValveElecError, true);
			this.diageventconfVcChDiagnosticsValveElecError.AutoSize = true;
			this.diageventconfVcChDiagnosticsValveElecError.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_VALVE_EL_ERROR";
			this.diageventconfVcChDiagnosticsValveElecError.DataPathValid = true;
			this.diageventconfVcChDiagnosticsValveElecError.Dock = System.Windows.Forms.DockStyle.Top;
			this.diageventconfVcChDiagnosticsValveElecError.LabelWidth = 250;
			this.diageventconfVcChDiagnosticsValveElecError.Location = new System.Drawing.Point(24, 158);
			this.guiManager.SetManagedByGuiFramework(this.diageventconfVcChDiagnosticsValveElecError, true);
			this.diageventconfVcChDiagnosticsValveElecError.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diageventconfVcChDiagnosticsValveElecError.Name = "diageventconfVcChDiagnosticsValveElecError";
			this.diageventconfVcChDiagnosticsValveElecError.RootPathProvider = this.sectionVcChDiagnosticsSettings;
			this.diageventconfVcChDiagnosticsValveElecError.Size = new System.Drawing.Size(560, 66);
			this.diageventconfVcChDiagnosticsValveElecError.TabIndex = 3;
			// 
			// diageventconfVcChDiagnosticsValveMechWarning
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfVcChDiagnosticsValveMechWarning, true);
			this.diageventconfVcChDiagnosticsValveMechWarning.AutoSize = true;
			this.diageventconfVcChDiagnosticsValveMechWarning.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_VALVE_MECH_WARNING";
			this.diageventconfVcChDiagnosticsValveMechWarning.DataPathValid = true;
			this.diageventconfVcChDiagnosticsValveMechWarning.Dock = System.Windows.Forms.DockStyle.Top;
			this.diageventconfVcChDiagnosticsValveMechWarning.LabelWidth = 250;
			this.diageventconfVcChDiagnosticsValveMechWarning.Location = new System.Drawing.Point(24, 84);
			this.guiManager.SetManagedByGuiFramework(this.diageventconfVcChDiagnosticsValveMechWarning, true);
			this.diageventconfVcChDiagnosticsValveMechWarning.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diageventconfVcChDiagnosticsValveMechWarning.Name = "diageventconfVcChDiagnosticsValveMechWarning";
			this.diageventconfVcChDiagnosticsValveMechWarning.RootPathProvider = this.sectionVcChDiagnosticsSettings;
			this.diageventconfVcChDiagnosticsValveMechWarning.Size = new System.Drawing.Size(560, 66);
			this.diageventconfVcChDiagnosticsValveMechWarning.TabIndex = 2;
			// 
			// diageventconfVcChDiagnosticsValveMechError
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfVcChDiagnosticsValveMechError, true);
			this.diageventconfVcChDiagnosticsValveMechError.AutoSize = true;
			this.diageventconfVcChDiagnosticsValveMechError.ConfigDataPath = "DIAG_EVENT_SWITCH.Channels[c].DIA_EXT_Cx_VALVE_MECH_ERROR";
			this.diageventconfVcChDiagnosticsValveMechError.DataPathValid = true;
			this.diageventconfVcChDiagnosticsValveMechError.Dock = System.Windows.Forms.DockStyle.Top;
			this.diageventconfVcChDiagnosticsValveMechError.LabelWidth = 250;
			this.diageventconfVcChDiagnosticsValveMechError.Location = new System.Drawing.Point(24, 10);
			this.guiManager.SetManagedByGuiFramework(this.diageventconfVcChDiagnosticsValveMechError, true);
			this.diageventconfVcChDiagnosticsValveMechError.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diageventconfVcChDiagnosticsValveMechError.Name = "diageventconfVcChDiagnosticsValveMechError";
			this.diageventconfVcChDiagnosticsValveMechError.RootPathProvider = this.sectionVcChDiagnosticsSettings;
			this.diageventconfVcChDiagnosticsValveMechError.Size = new System.Drawing.Size(560, 66);
			this.diageventconfVcChDiagnosticsValveMechError.TabIndex = 1;
			// 
			// tabcontrolDevice
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.tabcontrolDevice, true);
			this.tabcontrolDevice.Controls.Add(this.tabpageDeviceInformation);
			this.tabcontrolDevice.Controls.Add(this.tabpageDeviceDiagnostics);
			this.tabcontrolDevice.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabcontrolDevice.Location = new System.Drawing.Point(196, 0);
			this.tabcontrolDevice.Name = "tabcontrolDevice";
			this.tabcontrolDevice.Size = new System.Drawing.Size(826, 605);
			this.tabcontrolDevice.TabIndex = 3;
			// 
			// tabpageDeviceInformation
			// 
			this.tabpageDeviceInformation.AutoScroll = true;
			this.tabpageDeviceInformation.Controls.Add(this.panelDeviceInformation);
			this.tabpageDeviceInformation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabpageDeviceInformation.Location = new System.Drawing.Point(0, 22);
			this.tabpageDeviceInformation.Name = "tabpageDeviceInformation";
			this.tabpageDeviceInformation.Size = new System.Drawing.Size(826, 583);
			this.tabpageDeviceInformation.TabIndex = 0;
			// 
			// panelDeviceInformation
			// 
			this.panelDeviceInformation.AutoSize = true;
			this.panelDeviceInformation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelDeviceInformation.Controls.Add(this.sectionDeviceInformationIdentification);
			this.panelDeviceInformation.Controls.Add(this.sectionDeviceInformationGeneral);
			this.panelDeviceInformation.Location = new System.Drawing.Point(8, 10);
			this.panelDeviceInformation.Name = "panelDeviceInformation";
			this.panelDeviceInformation.Size = new System.Drawing.Size(600, 268);
			this.panelDeviceInformation.TabIndex = 0;
			// 
			// tabpageDeviceDiagnostics
			// 
			this.tabpageDeviceDiagnostics.AutoScroll = true;
			this.tabpageDeviceDiagnostics.Controls.Add(this.sectionDeviceDiagnosticsSettings);
			this.tabpageDeviceDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabpageDeviceDiagnostics.Location = new System.Drawing.Point(0, 0);
			this.tabpageDeviceDiagnostics.Name = "tabpageDeviceDiagnostics";
			this.tabpageDeviceDiagnostics.Size = new System.Drawing.Size(0, 0);
			this.tabpageDeviceDiagnostics.TabIndex = 1;
			// 
			// sectionDeviceDiagnosticsSettings
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceDiagnosticsSettings, true);
			this.sectionDeviceDiagnosticsSettings.AutoSize = true;
			this.sectionDeviceDiagnosticsSettings.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionDeviceDiagnosticsSettings.Controls.Add(this.diageventconfDeviceDiagnosticsMemoryError);
			this.sectionDeviceDiagnosticsSettings.Controls.Add(this.diageventconfDeviceDiagnosticsHardwareError);
			this.sectionDeviceDiagnosticsSettings.Controls.Add(this.comboboxDeviceDiagnosticsCondensedStatus);
			this.sectionDeviceDiagnosticsSettings.DataPath = new DataPath("PhysicalBlock");
			this.sectionDeviceDiagnosticsSettings.DataPathValid = true;
			this.sectionDeviceDiagnosticsSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionDeviceDiagnosticsSettings.Location = new System.Drawing.Point(8, 8);
			this.sectionDeviceDiagnosticsSettings.Name = "sectionDeviceDiagnosticsSettings";
			this.sectionDeviceDiagnosticsSettings.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionDeviceDiagnosticsSettings.RootPathProvider = this.dataPathProviderDevice;
			this.sectionDeviceDiagnosticsSettings.Size = new System.Drawing.Size(600, 203);
			this.sectionDeviceDiagnosticsSettings.TabIndex = 0;
			// 
			// diageventconfDeviceDiagnosticsMemoryError
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfDeviceDiagnosticsMemoryError, true);
			this.diageventconfDeviceDiagnosticsMemoryError.AutoSize = true;
			this.diageventconfDeviceDiagnosticsMemoryError.ConfigDataPath = "DIAG_EVENT_SWITCH.DIA_EXT_MEM_ERROR";
			this.diageventconfDeviceDiagnosticsMemoryError.DataPathValid = true;
			this.diageventconfDeviceDiagnosticsMemoryError.Dock = System.Windows.Forms.DockStyle.Top;
			this.diageventconfDeviceDiagnosticsMemoryError.Location = new System.Drawing.Point(16, 121);
			this.guiManager.SetManagedByGuiFramework(this.diageventconfDeviceDiagnosticsMemoryError, true);
			this.diageventconfDeviceDiagnosticsMemoryError.Name = "diageventconfDeviceDiagnosticsMemoryError";
			this.diageventconfDeviceDiagnosticsMemoryError.RootPathProvider = this.sectionDeviceDiagnosticsSettings;
			this.diageventconfDeviceDiagnosticsMemoryError.Size = new System.Drawing.Size(568, 66);
			this.diageventconfDeviceDiagnosticsMemoryError.TabIndex = 3;
			// 
			// diageventconfDeviceDiagnosticsHardwareError
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diageventconfDeviceDiagnosticsHardwareError, true);
			this.diageventconfDeviceDiagnosticsHardwareError.AutoSize = true;
			this.diageventconfDeviceDiagnosticsHardwareError.ConfigDataPath = "DIAG_EVENT_SWITCH.DIA_EXT_HW_ERROR";
			this.diageventconfDeviceDiagnosticsHardwareError.DataPathValid = true;
			this.diageventconfDeviceDiagnosticsHardwareError.Dock = System.Windows.Forms.DockStyle.Top;
			this.diageventconfDeviceDiagnosticsHardwareError.Location = new System.Drawing.Point(16, 47);
			this.guiManager.SetManagedByGuiFramework(this.diageventconfDeviceDiagnosticsHardwareError, true);
			this.diageventconfDeviceDiagnosticsHardwareError.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.diageventconfDeviceDiagnosticsHardwareError.Name = "diageventconfDeviceDiagnosticsHardwareError";
			this.diageventconfDeviceDiagnosticsHardwareError.RootPathProvider = this.sectionDeviceDiagnosticsSettings;
			this.diageventconfDeviceDiagnosticsHardwareError.Size = new System.Drawing.Size(568, 66);
			this.diageventconfDeviceDiagnosticsHardwareError.TabIndex = 2;
			// 
			// comboboxDeviceDiagnosticsCondensedStatus
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxDeviceDiagnosticsCondensedStatus, true);
			this.comboboxDeviceDiagnosticsCondensedStatus.AutoSize = true;
			this.comboboxDeviceDiagnosticsCondensedStatus.ComboboxOptions.Size = new System.Drawing.Size(356, 21);
			this.comboboxDeviceDiagnosticsCondensedStatus.DataPath = new DataPath("COND_STATUS_DIAG");
			this.comboboxDeviceDiagnosticsCondensedStatus.DataPathValid = true;
			this.comboboxDeviceDiagnosticsCondensedStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxDeviceDiagnosticsCondensedStatus.LabelSettings.Width = 180;
			this.comboboxDeviceDiagnosticsCondensedStatus.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.comboboxDeviceDiagnosticsCondensedStatus, true);
			this.comboboxDeviceDiagnosticsCondensedStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.comboboxDeviceDiagnosticsCondensedStatus.Name = "comboboxDeviceDiagnosticsCondensedStatus";
			this.comboboxDeviceDiagnosticsCondensedStatus.RootPathProvider = this.sectionDeviceDiagnosticsSettings;
			this.comboboxDeviceDiagnosticsCondensedStatus.Size = new System.Drawing.Size(568, 21);
			this.comboboxDeviceDiagnosticsCondensedStatus.TabIndex = 1;
			// 
			// panelChannelAssignment
			// 
			this.panelChannelAssignment.AutoScroll = true;
			this.panelChannelAssignment.Controls.Add(this.panelChannelAssignmentLayout);
			this.panelChannelAssignment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelChannelAssignment.Location = new System.Drawing.Point(196, 0);
			this.panelChannelAssignment.Name = "panelChannelAssignment";
			this.panelChannelAssignment.Size = new System.Drawing.Size(826, 605);
			this.panelChannelAssignment.TabIndex = 1;
			this.panelChannelAssignment.Visible = false;
			// 
			// panelChannelAssignmentLayout
			// 
			this.panelChannelAssignmentLayout.AutoSize = true;
			this.panelChannelAssignmentLayout.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelChannelAssignmentLayout.Controls.Add(this.sectionChAsConfigData);
			this.panelChannelAssignmentLayout.Controls.Add(this.sectionChAsModules);
			this.panelChannelAssignmentLayout.Controls.Add(this.sectionChAsDevice);
			this.panelChannelAssignmentLayout.Controls.Add(this.sectionChAsAutoConfig);
			this.panelChannelAssignmentLayout.Location = new System.Drawing.Point(8, 8);
			this.panelChannelAssignmentLayout.Name = "panelChannelAssignmentLayout";
			this.panelChannelAssignmentLayout.Size = new System.Drawing.Size(600, 510);
			this.panelChannelAssignmentLayout.TabIndex = 0;
			// 
			// sectionChAsConfigData
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChAsConfigData, true);
			this.sectionChAsConfigData.AutoSize = true;
			this.sectionChAsConfigData.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionChAsConfigData.Controls.Add(this.labelChAsConfigData);
			this.sectionChAsConfigData.DataPath = new DataPath("ChannelAssignment");
			this.sectionChAsConfigData.DataPathValid = true;
			this.sectionChAsConfigData.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionChAsConfigData.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionChAsConfigData.Location = new System.Drawing.Point(0, 471);
			this.sectionChAsConfigData.Name = "sectionChAsConfigData";
			this.sectionChAsConfigData.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionChAsConfigData.RootPathProvider = this.dataPathProviderChannelAssignment;
			this.sectionChAsConfigData.Size = new System.Drawing.Size(600, 39);
			this.sectionChAsConfigData.TabIndex = 2;
			// 
			// labelChAsConfigData
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelChAsConfigData, true);
			this.labelChAsConfigData.AutoSize = true;
			this.labelChAsConfigData.DataPath = new DataPath("SlaveBusParameterSet");
			this.labelChAsConfigData.DataPathValid = true;
			this.labelChAsConfigData.DataStatePreset = PrireLin.Frameworks.GUIBase.DataStatePreset.InvalidModified;
			this.labelChAsConfigData.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
			this.labelChAsConfigData.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelChAsConfigData.LabelOptions.MultiLine = true;
			this.labelChAsConfigData.LabelOptions.Size = new System.Drawing.Size(568, 13);
			this.labelChAsConfigData.LabelSettings.Visible = false;
			this.labelChAsConfigData.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
			this.labelChAsConfigData.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.labelChAsConfigData, true);
			this.labelChAsConfigData.Name = "labelChAsConfigData";
			this.labelChAsConfigData.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
			this.labelChAsConfigData.RootPathProvider = this.sectionChAsConfigData;
			this.labelChAsConfigData.Size = new System.Drawing.Size(568, 13);
			this.labelChAsConfigData.TabIndex = 3;
			// 
			// sectionChAsModules
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChAsModules, true);
			this.sectionChAsModules.AutoSize = true;
			this.sectionChAsModules.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule12Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule11Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule10Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule9Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule8Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule7Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule6Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule5Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule4Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule3Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule2Config);
			this.sectionChAsModules.Controls.Add(this.enumcomboboxChAsModule1Config);
			this.sectionChAsModules.DataPath = new DataPath("ChannelAssignment");
			this.sectionChAsModules.DataPathValid = true;
			this.sectionChAsModules.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionChAsModules.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionChAsModules.Location = new System.Drawing.Point(0, 149);
			this.sectionChAsModules.Name = "sectionChAsModules";
			this.sectionChAsModules.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionChAsModules.RootPathProvider = this.dataPathProviderChannelAssignment;
			this.sectionChAsModules.Size = new System.Drawing.Size(600, 322);
			this.sectionChAsModules.TabIndex = 1;
			// 
			// enumcomboboxChAsModule12Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule12Config, true);
			this.enumcomboboxChAsModule12Config.AutoSize = true;
			this.enumcomboboxChAsModule12Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule12Config.DataPath = new DataPath("Slot[11].Module");
			this.enumcomboboxChAsModule12Config.DataPathValid = true;
			this.enumcomboboxChAsModule12Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule12Config.Location = new System.Drawing.Point(16, 285);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule12Config, true);
			this.enumcomboboxChAsModule12Config.Name = "enumcomboboxChAsModule12Config";
			this.enumcomboboxChAsModule12Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule12Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule12Config.TabIndex = 17;
			// 
			// enumcomboboxChAsModule11Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule11Config, true);
			this.enumcomboboxChAsModule11Config.AutoSize = true;
			this.enumcomboboxChAsModule11Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule11Config.DataPath = new DataPath("Slot[10].Module");
			this.enumcomboboxChAsModule11Config.DataPathValid = true;
			this.enumcomboboxChAsModule11Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule11Config.Location = new System.Drawing.Point(16, 260);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule11Config, true);
			this.enumcomboboxChAsModule11Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule11Config.Name = "enumcomboboxChAsModule11Config";
			this.enumcomboboxChAsModule11Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule11Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule11Config.TabIndex = 16;
			// 
			// enumcomboboxChAsModule10Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule10Config, true);
			this.enumcomboboxChAsModule10Config.AutoSize = true;
			this.enumcomboboxChAsModule10Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule10Config.DataPath = new DataPath("Slot[9].Module");
			this.enumcomboboxChAsModule10Config.DataPathValid = true;
			this.enumcomboboxChAsModule10Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule10Config.Location = new System.Drawing.Point(16, 235);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule10Config, true);
			this.enumcomboboxChAsModule10Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule10Config.Name = "enumcomboboxChAsModule10Config";
			this.enumcomboboxChAsModule10Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule10Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule10Config.TabIndex = 15;
			// 
			// enumcomboboxChAsModule9Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule9Config, true);
			this.enumcomboboxChAsModule9Config.AutoSize = true;
			this.enumcomboboxChAsModule9Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule9Config.DataPath = new DataPath("Slot[8].Module");
			this.enumcomboboxChAsModule9Config.DataPathValid = true;
			this.enumcomboboxChAsModule9Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule9Config.Location = new System.Drawing.Point(16, 210);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule9Config, true);
			this.enumcomboboxChAsModule9Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule9Config.Name = "enumcomboboxChAsModule9Config";
			this.enumcomboboxChAsModule9Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule9Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule9Config.TabIndex = 14;
			// 
			// enumcomboboxChAsModule8Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule8Config, true);
			this.enumcomboboxChAsModule8Config.AutoSize = true;
			this.enumcomboboxChAsModule8Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule8Config.DataPath = new DataPath("Slot[7].Module");
			this.enumcomboboxChAsModule8Config.DataPathValid = true;
			this.enumcomboboxChAsModule8Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule8Config.Location = new System.Drawing.Point(16, 185);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule8Config, true);
			this.enumcomboboxChAsModule8Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule8Config.Name = "enumcomboboxChAsModule8Config";
			this.enumcomboboxChAsModule8Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule8Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule8Config.TabIndex = 13;
			// 
			// enumcomboboxChAsModule7Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule7Config, true);
			this.enumcomboboxChAsModule7Config.AutoSize = true;
			this.enumcomboboxChAsModule7Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule7Config.DataPath = new DataPath("Slot[6].Module");
			this.enumcomboboxChAsModule7Config.DataPathValid = true;
			this.enumcomboboxChAsModule7Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule7Config.Location = new System.Drawing.Point(16, 160);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule7Config, true);
			this.enumcomboboxChAsModule7Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule7Config.Name = "enumcomboboxChAsModule7Config";
			this.enumcomboboxChAsModule7Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule7Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule7Config.TabIndex = 12;
			// 
			// enumcomboboxChAsModule6Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule6Config, true);
			this.enumcomboboxChAsModule6Config.AutoSize = true;
			this.enumcomboboxChAsModule6Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule6Config.DataPath = new DataPath("Slot[5].Module");
			this.enumcomboboxChAsModule6Config.DataPathValid = true;
			this.enumcomboboxChAsModule6Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule6Config.Location = new System.Drawing.Point(16, 135);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule6Config, true);
			this.enumcomboboxChAsModule6Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule6Config.Name = "enumcomboboxChAsModule6Config";
			this.enumcomboboxChAsModule6Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule6Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule6Config.TabIndex = 11;
			// 
			// enumcomboboxChAsModule5Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule5Config, true);
			this.enumcomboboxChAsModule5Config.AutoSize = true;
			this.enumcomboboxChAsModule5Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule5Config.DataPath = new DataPath("Slot[4].Module");
			this.enumcomboboxChAsModule5Config.DataPathValid = true;
			this.enumcomboboxChAsModule5Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule5Config.Location = new System.Drawing.Point(16, 110);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule5Config, true);
			this.enumcomboboxChAsModule5Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule5Config.Name = "enumcomboboxChAsModule5Config";
			this.enumcomboboxChAsModule5Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule5Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule5Config.TabIndex = 10;
			// 
			// enumcomboboxChAsModule4Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule4Config, true);
			this.enumcomboboxChAsModule4Config.AutoSize = true;
			this.enumcomboboxChAsModule4Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule4Config.DataPath = new DataPath("Slot[3].Module");
			this.enumcomboboxChAsModule4Config.DataPathValid = true;
			this.enumcomboboxChAsModule4Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule4Config.Location = new System.Drawing.Point(16, 85);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule4Config, true);
			this.enumcomboboxChAsModule4Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule4Config.Name = "enumcomboboxChAsModule4Config";
			this.enumcomboboxChAsModule4Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule4Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule4Config.TabIndex = 9;
			// 
			// enumcomboboxChAsModule3Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule3Config, true);
			this.enumcomboboxChAsModule3Config.AutoSize = true;
			this.enumcomboboxChAsModule3Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule3Config.DataPath = new DataPath("Slot[2].Module");
			this.enumcomboboxChAsModule3Config.DataPathValid = true;
			this.enumcomboboxChAsModule3Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule3Config.Location = new System.Drawing.Point(16, 60);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule3Config, true);
			this.enumcomboboxChAsModule3Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule3Config.Name = "enumcomboboxChAsModule3Config";
			this.enumcomboboxChAsModule3Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule3Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule3Config.TabIndex = 8;
			// 
			// enumcomboboxChAsModule2Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule2Config, true);
			this.enumcomboboxChAsModule2Config.AutoSize = true;
			this.enumcomboboxChAsModule2Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule2Config.DataPath = new DataPath("Slot[1].Module");
			this.enumcomboboxChAsModule2Config.DataPathValid = true;
			this.enumcomboboxChAsModule2Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule2Config.Location = new System.Drawing.Point(16, 35);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule2Config, true);
			this.enumcomboboxChAsModule2Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule2Config.Name = "enumcomboboxChAsModule2Config";
			this.enumcomboboxChAsModule2Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule2Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule2Config.TabIndex = 7;
			// 
			// enumcomboboxChAsModule1Config
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsModule1Config, true);
			this.enumcomboboxChAsModule1Config.AutoSize = true;
			this.enumcomboboxChAsModule1Config.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsModule1Config.DataPath = new DataPath("Slot[0].Module");
			this.enumcomboboxChAsModule1Config.DataPathValid = true;
			this.enumcomboboxChAsModule1Config.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsModule1Config.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsModule1Config, true);
			this.enumcomboboxChAsModule1Config.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.enumcomboboxChAsModule1Config.Name = "enumcomboboxChAsModule1Config";
			this.enumcomboboxChAsModule1Config.RootPathProvider = this.sectionChAsModules;
			this.enumcomboboxChAsModule1Config.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsModule1Config.TabIndex = 6;
			// 
			// sectionChAsDevice
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChAsDevice, true);
			this.sectionChAsDevice.AutoSize = true;
			this.sectionChAsDevice.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionChAsDevice.Controls.Add(this.enumcomboboxChAsDiagMode);
			this.sectionChAsDevice.Controls.Add(this.enumcomboboxChAsCalteviaMode);
			this.sectionChAsDevice.Controls.Add(this.labelChAsIdentNo);
			this.sectionChAsDevice.DataPath = new DataPath("ChannelAssignment");
			this.sectionChAsDevice.DataPathValid = true;
			this.sectionChAsDevice.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionChAsDevice.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionChAsDevice.Location = new System.Drawing.Point(0, 49);
			this.sectionChAsDevice.Name = "sectionChAsDevice";
			this.sectionChAsDevice.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionChAsDevice.RootPathProvider = this.dataPathProviderChannelAssignment;
			this.sectionChAsDevice.Size = new System.Drawing.Size(600, 100);
			this.sectionChAsDevice.TabIndex = 0;
			// 
			// enumcomboboxChAsDiagMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsDiagMode, true);
			this.enumcomboboxChAsDiagMode.AutoSize = true;
			this.enumcomboboxChAsDiagMode.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsDiagMode.DataPath = new DataPath("DiagnosisMode");
			this.enumcomboboxChAsDiagMode.DataPathValid = true;
			this.enumcomboboxChAsDiagMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsDiagMode.Location = new System.Drawing.Point(16, 63);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsDiagMode, true);
			this.enumcomboboxChAsDiagMode.Name = "enumcomboboxChAsDiagMode";
			this.enumcomboboxChAsDiagMode.RootPathProvider = this.sectionChAsDevice;
			this.enumcomboboxChAsDiagMode.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsDiagMode.TabIndex = 5;
			// 
			// enumcomboboxChAsCalteviaMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumcomboboxChAsCalteviaMode, true);
			this.enumcomboboxChAsCalteviaMode.AutoSize = true;
			this.enumcomboboxChAsCalteviaMode.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.enumcomboboxChAsCalteviaMode.DataPath = new DataPath("CalteviaMode");
			this.enumcomboboxChAsCalteviaMode.DataPathValid = true;
			this.enumcomboboxChAsCalteviaMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.enumcomboboxChAsCalteviaMode.Location = new System.Drawing.Point(16, 34);
			this.guiManager.SetManagedByGuiFramework(this.enumcomboboxChAsCalteviaMode, true);
			this.enumcomboboxChAsCalteviaMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.enumcomboboxChAsCalteviaMode.Name = "enumcomboboxChAsCalteviaMode";
			this.enumcomboboxChAsCalteviaMode.RootPathProvider = this.sectionChAsDevice;
			this.enumcomboboxChAsCalteviaMode.Size = new System.Drawing.Size(568, 21);
			this.enumcomboboxChAsCalteviaMode.TabIndex = 4;
			// 
			// labelChAsIdentNo
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelChAsIdentNo, true);
			this.labelChAsIdentNo.AutoSize = true;
			this.labelChAsIdentNo.DataPath = new DataPath("IdentNumberUI");
			this.labelChAsIdentNo.DataPathValid = true;
			this.labelChAsIdentNo.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
			this.labelChAsIdentNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelChAsIdentNo.LabelOptions.Size = new System.Drawing.Size(386, 13);
			this.labelChAsIdentNo.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.labelChAsIdentNo, true);
			this.labelChAsIdentNo.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.labelChAsIdentNo.Name = "labelChAsIdentNo";
			this.labelChAsIdentNo.RootPathProvider = this.sectionChAsDevice;
			this.labelChAsIdentNo.Size = new System.Drawing.Size(568, 16);
		}

        #endregion
    }
}
