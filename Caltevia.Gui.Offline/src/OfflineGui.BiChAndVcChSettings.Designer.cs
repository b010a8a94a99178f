using System;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using CtrlOptions = PrireLin.Components.GUI.NativeControls.ControlPropertyClass;

namespace Caltevia.Gui.Offline
{
	partial class OfflineGui
	{
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponentPart6()
		{
			// 
			// sectionBiChProcessDataSettings
			// 
   			this.sectionBiChProcessDataSettings.Location = new System.Drawing.Point(0, 0);
   			this.sectionBiChProcessDataSettings.Name = "sectionBiChProcessDataSettings";
   			this.sectionBiChProcessDataSettings.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
   			this.sectionBiChProcessDataSettings.RootPathProvider = this.dataPathProviderBiChannel;
   			this.sectionBiChProcessDataSettings.Size = new System.Drawing.Size(600, 164);
   			this.sectionBiChProcessDataSettings.TabIndex = 0;
			// 
			// textboxBiChProcessDataFSafeValueD
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChProcessDataFSafeValueD, true);
			this.textboxBiChProcessDataFSafeValueD.AutoSize = true;
			this.textboxBiChProcessDataFSafeValueD.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_VAL_D");
			this.textboxBiChProcessDataFSafeValueD.DataPathValid = true;
			this.textboxBiChProcessDataFSafeValueD.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxBiChProcessDataFSafeValueD.Location = new System.Drawing.Point(16, 104);
			this.guiManager.SetManagedByGuiFramework(this.textboxBiChProcessDataFSafeValueD, true);
			this.textboxBiChProcessDataFSafeValueD.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxBiChProcessDataFSafeValueD.Name = "textboxBiChProcessDataFSafeValueD";
			this.textboxBiChProcessDataFSafeValueD.RootPathProvider = this.sectionBiChProcessDataSettings;
			this.textboxBiChProcessDataFSafeValueD.Size = new System.Drawing.Size(568, 20);
			this.textboxBiChProcessDataFSafeValueD.TabIndex = 4;
			this.textboxBiChProcessDataFSafeValueD.TextboxOptions.Size = new System.Drawing.Size(386, 20);
			// 
			// comboboxBiChProcessDataFSafeType
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChProcessDataFSafeType, true);
			this.comboboxBiChProcessDataFSafeType.AutoSize = true;
			this.comboboxBiChProcessDataFSafeType.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.comboboxBiChProcessDataFSafeType.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_TYPE");
			this.comboboxBiChProcessDataFSafeType.DataPathValid = true;
			this.comboboxBiChProcessDataFSafeType.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxBiChProcessDataFSafeType.Location = new System.Drawing.Point(16, 79);
			this.guiManager.SetManagedByGuiFramework(this.comboboxBiChProcessDataFSafeType, true);
			this.comboboxBiChProcessDataFSafeType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.comboboxBiChProcessDataFSafeType.Name = "comboboxBiChProcessDataFSafeType";
			this.comboboxBiChProcessDataFSafeType.RootPathProvider = this.sectionBiChProcessDataSettings;
			this.comboboxBiChProcessDataFSafeType.Size = new System.Drawing.Size(568, 21);
			this.comboboxBiChProcessDataFSafeType.TabIndex = 3;
			// 
			// checkboxBiChProcessDataInvert
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBiChProcessDataInvert, true);
			this.checkboxBiChProcessDataInvert.AutoSize = true;
			this.checkboxBiChProcessDataInvert.CheckboxOptions.Size = new System.Drawing.Size(386, 14);
			this.checkboxBiChProcessDataInvert.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("INVERT");
			this.checkboxBiChProcessDataInvert.DataPathValid = true;
			this.checkboxBiChProcessDataInvert.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkboxBiChProcessDataInvert.Location = new System.Drawing.Point(16, 47);
			this.guiManager.SetManagedByGuiFramework(this.checkboxBiChProcessDataInvert, true);
			this.checkboxBiChProcessDataInvert.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.checkboxBiChProcessDataInvert.Name = "checkboxBiChProcessDataInvert";
			this.checkboxBiChProcessDataInvert.RootPathProvider = this.sectionBiChProcessDataSettings;
			this.checkboxBiChProcessDataInvert.Size = new System.Drawing.Size(568, 16);
			this.checkboxBiChProcessDataInvert.TabIndex = 2;
			// 
			// comboboxBiProcessDataTargetMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiProcessDataTargetMode, true);
			this.comboboxBiProcessDataTargetMode.AutoSize = true;
			this.comboboxBiProcessDataTargetMode.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
			this.comboboxBiProcessDataTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
			this.comboboxBiProcessDataTargetMode.DataPathValid = true;
			this.comboboxBiProcessDataTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxBiProcessDataTargetMode.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.comboboxBiProcessDataTargetMode, true);
			this.comboboxBiProcessDataTargetMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.comboboxBiProcessDataTargetMode.Name = "comboboxBiProcessDataTargetMode";
			this.comboboxBiProcessDataTargetMode.RootPathProvider = this.sectionBiChProcessDataSettings;
			this.comboboxBiProcessDataTargetMode.Size = new System.Drawing.Size(568, 21);
			this.comboboxBiProcessDataTargetMode.TabIndex = 1;
			// 
			// textboxBiChConfigurationSensorManufacturer
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChConfigurationSensorManufacturer, true);
			this.textboxBiChConfigurationSensorManufacturer.AutoSize = true;
			this.textboxBiChConfigurationSensorManufacturer.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_MAN");
			this.textboxBiChConfigurationSensorManufacturer.DataPathValid = true;
			this.textboxBiChConfigurationSensorManufacturer.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxBiChConfigurationSensorManufacturer.Location = new System.Drawing.Point(16, 146);
			this.guiManager.SetManagedByGuiFramework(this.textboxBiChConfigurationSensorManufacturer, true);
			this.textboxBiChConfigurationSensorManufacturer.Name = "textboxBiChConfigurationSensorManufacturer";
			this.textboxBiChConfigurationSensorManufacturer.RootPathProvider = this.sectionBiChConfigurationSensor;
			this.textboxBiChConfigurationSensorManufacturer.Size = new System.Drawing.Size(568, 20);
			this.textboxBiChConfigurationSensorManufacturer.TabIndex = 5;
			this.textboxBiChConfigurationSensorManufacturer.TextboxOptions.Size = new System.Drawing.Size(386, 20);
			// 
			// sectionBiChConfigurationSensor
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBiChConfigurationSensor, true);
			this.sectionBiChConfigurationSensor.AutoSize = true;
			this.sectionBiChConfigurationSensor.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionBiChConfigurationSensor.Controls.Add(this.textboxBiChConfigurationSensorManufacturer);
			this.sectionBiChConfigurationSensor.Controls.Add(this.textboxBiChConfigurationSensorSerialNumber);
			this.sectionBiChConfigurationSensor.Controls.Add(this.textboxBiChConfigurationSensorId);
			this.sectionBiChConfigurationSensor.Controls.Add(this.checkboxgroupBiChConfigurationWireCheck);
			this.sectionBiChConfigurationSensor.Controls.Add(this.labelBiChConfigurationSensorConfig);
			this.sectionBiChConfigurationSensor.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DITB[i]");
			this.sectionBiChConfigurationSensor.DataPathValid = true;
			this.sectionBiChConfigurationSensor.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionBiChConfigurationSensor.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionBiChConfigurationSensor.Location = new System.Drawing.Point(0, 0);
			this.sectionBiChConfigurationSensor.Name = "sectionBiChConfigurationSensor";
			this.sectionBiChConfigurationSensor.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionBiChConfigurationSensor.RootPathProvider = this.dataPathProviderBiChannel;
			this.sectionBiChConfigurationSensor.Size = new System.Drawing.Size(600, 182);
			this.sectionBiChConfigurationSensor.TabIndex = 0;
			// 
			// textboxBiChConfigurationSensorSerialNumber
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChConfigurationSensorSerialNumber, true);
			this.textboxBiChConfigurationSensorSerialNumber.AutoSize = true;
			this.textboxBiChConfigurationSensorSerialNumber.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_SER_NUM");
			this.textboxBiChConfigurationSensorSerialNumber.DataPathValid = true;
			this.textboxBiChConfigurationSensorSerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxBiChConfigurationSensorSerialNumber.Location = new System.Drawing.Point(16, 118);
			this.guiManager.SetManagedByGuiFramework(this.textboxBiChConfigurationSensorSerialNumber, true);
			this.textboxBiChConfigurationSensorSerialNumber.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.textboxBiChConfigurationSensorSerialNumber.Name = "textboxBiChConfigurationSensorSerialNumber";
			this.textboxBiChConfigurationSensorSerialNumber.RootPathProvider = this.sectionBiChConfigurationSensor;
			this.textboxBiChConfigurationSensorSerialNumber.Size = new System.Drawing.Size(568, 20);
			this.textboxBiChConfigurationSensorSerialNumber.TabIndex = 4;
			this.textboxBiChConfigurationSensorSerialNumber.TextboxOptions.Size = new System.Drawing.Size(386, 20);
			// 
			// textboxBiChConfigurationSensorId
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChConfigurationSensorId, true);
			this.textboxBiChConfigurationSensorId.AutoSize = true;
			this.textboxBiChConfigurationSensorId.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_ID");
			this.textboxBiChConfigurationSensorId.DataPathValid = true;
			this.textboxBiChConfigurationSensorId.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxBiChConfigurationSensorId.Location = new System.Drawing.Point(16, 90);
			this.guiManager.SetManagedByGuiFramework(this.textboxBiChConfigurationSensorId, true);
			this.textboxBiChConfigurationSensorId.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.textboxBiChConfigurationSensorId.Name = "textboxBiChConfigurationSensorId";
			this.textboxBiChConfigurationSensorId.RootPathProvider = this.sectionBiChConfigurationSensor;
			this.textboxBiChConfigurationSensorId.Size = new System.Drawing.Size(568, 20);
			this.textboxBiChConfigurationSensorId.TabIndex = 3;
			this.textboxBiChConfigurationSensorId.TextboxOptions.Size = new System.Drawing.Size(386, 20);
			// 
			// checkboxgroupBiChConfigurationWireCheck
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxgroupBiChConfigurationWireCheck, true);
			this.checkboxgroupBiChConfigurationWireCheck.AutoSize = true;
		    this.checkboxgroupBiChConfigurationWireCheck.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_WIRE_CHECK");
			this.checkboxgroupBiChConfigurationWireCheck.DataPathValid = true;
			this.checkboxgroupBiChConfigurationWireCheck.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkboxgroupBiChConfigurationWireCheck.GroupOptions.Size = new System.Drawing.Size(386, 0);
			this.checkboxgroupBiChConfigurationWireCheck.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
			this.checkboxgroupBiChConfigurationWireCheck.Location = new System.Drawing.Point(16, 58);
			this.guiManager.SetManagedByGuiFramework(this.checkboxgroupBiChConfigurationWireCheck, true);
			this.checkboxgroupBiChConfigurationWireCheck.Margin = new System.Windows.Forms.Padding(0, 16, 0, 16);
			this.checkboxgroupBiChConfigurationWireCheck.Name = "checkboxgroupBiChConfigurationWireCheck";
			this.checkboxgroupBiChConfigurationWireCheck.RootPathProvider = this.sectionBiChConfigurationSensor;
			this.checkboxgroupBiChConfigurationWireCheck.ShowInvisibleCheckedItems = false;
			this.checkboxgroupBiChConfigurationWireCheck.Size = new System.Drawing.Size(568, 16);
			this.checkboxgroupBiChConfigurationWireCheck.TabIndex = 2;
			// 
			// labelBiChConfigurationSensorConfig
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChConfigurationSensorConfig, true);
			this.labelBiChConfigurationSensorConfig.AutoSize = true;
			this.labelBiChConfigurationSensorConfig.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_CONFIG");
			this.labelBiChConfigurationSensorConfig.DataPathValid = true;
			this.labelBiChConfigurationSensorConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBiChConfigurationSensorConfig.LabelOptions.Size = new System.Drawing.Size(386, 13);
			this.labelBiChConfigurationSensorConfig.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.labelBiChConfigurationSensorConfig, true);
			this.labelBiChConfigurationSensorConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.labelBiChConfigurationSensorConfig.Name = "labelBiChConfigurationSensorConfig";
			this.labelBiChConfigurationSensorConfig.RootPathProvider = this.sectionBiChConfigurationSensor;
			this.labelBiChConfigurationSensorConfig.Size = new System.Drawing.Size(568, 16);
			this.labelBiChConfigurationSensorConfig.TabIndex = 1;
			// 
			// textboxVcChGeneralBatchPhase
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralBatchPhase, true);
			this.textboxVcChGeneralBatchPhase.AutoSize = true;
			this.textboxVcChGeneralBatchPhase.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Phase");
			this.textboxVcChGeneralBatchPhase.DataPathValid = true;
			this.textboxVcChGeneralBatchPhase.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralBatchPhase.Location = new System.Drawing.Point(24, 82);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralBatchPhase, true);
			this.textboxVcChGeneralBatchPhase.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxVcChGeneralBatchPhase.Name = "textboxVcChGeneralBatchPhase";
			this.textboxVcChGeneralBatchPhase.RootPathProvider = this.sectionVcChGeneralBatch;
			this.textboxVcChGeneralBatchPhase.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChGeneralBatchPhase.TabIndex = 4;
			this.textboxVcChGeneralBatchPhase.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// sectionVcChGeneralBatch
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChGeneralBatch, true);
			this.sectionVcChGeneralBatch.AutoSize = true;
			this.sectionVcChGeneralBatch.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionVcChGeneralBatch.Controls.Add(this.textboxVcChGeneralBatchPhase);
			this.sectionVcChGeneralBatch.Controls.Add(this.textboxVcChGeneralBatchOperation);
			this.sectionVcChGeneralBatch.Controls.Add(this.textboxVcChGeneralBatchRup);
			this.sectionVcChGeneralBatch.Controls.Add(this.textboxVcChGeneralBatchId);
			this.sectionVcChGeneralBatch.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
			this.sectionVcChGeneralBatch.DataPathValid = true;
			this.sectionVcChGeneralBatch.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionVcChGeneralBatch.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionVcChGeneralBatch.Location = new System.Drawing.Point(0, 98);
			this.sectionVcChGeneralBatch.Name = "sectionVcChGeneralBatch";
			this.sectionVcChGeneralBatch.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
			this.sectionVcChGeneralBatch.RootPathProvider = this.dataPathProviderVcChannel;
			this.sectionVcChGeneralBatch.Size = new System.Drawing.Size(600, 122);
			this.sectionVcChGeneralBatch.TabIndex = 1;
			// 
			// textboxVcChGeneralBatchOperation
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralBatchOperation, true);
			this.textboxVcChGeneralBatchOperation.AutoSize = true;
			this.textboxVcChGeneralBatchOperation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Operation");
			this.textboxVcChGeneralBatchOperation.DataPathValid = true;
			this.textboxVcChGeneralBatchOperation.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralBatchOperation.Location = new System.Drawing.Point(24, 58);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralBatchOperation, true);
			this.textboxVcChGeneralBatchOperation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxVcChGeneralBatchOperation.Name = "textboxVcChGeneralBatchOperation";
			this.textboxVcChGeneralBatchOperation.RootPathProvider = this.sectionVcChGeneralBatch;
			this.textboxVcChGeneralBatchOperation.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChGeneralBatchOperation.TabIndex = 3;
			this.textboxVcChGeneralBatchOperation.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// textboxVcChGeneralBatchRup
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralBatchRup, true);
			this.textboxVcChGeneralBatchRup.AutoSize = true;
			this.textboxVcChGeneralBatchRup.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Rup");
			this.textboxVcChGeneralBatchRup.DataPathValid = true;
			this.textboxVcChGeneralBatchRup.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralBatchRup.Location = new System.Drawing.Point(24, 34);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralBatchRup, true);
			this.textboxVcChGeneralBatchRup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxVcChGeneralBatchRup.Name = "textboxVcChGeneralBatchRup";
			this.textboxVcChGeneralBatchRup.RootPathProvider = this.sectionVcChGeneralBatch;
			this.textboxVcChGeneralBatchRup.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChGeneralBatchRup.TabIndex = 2;
			this.textboxVcChGeneralBatchRup.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// textboxVcChGeneralBatchId
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralBatchId, true);
			this.textboxVcChGeneralBatchId.AutoSize = true;
			this.textboxVcChGeneralBatchId.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Batch_ID");
			this.textboxVcChGeneralBatchId.DataPathValid = true;
			this.textboxVcChGeneralBatchId.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralBatchId.Location = new System.Drawing.Point(24, 10);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralBatchId, true);
			this.textboxVcChGeneralBatchId.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxVcChGeneralBatchId.Name = "textboxVcChGeneralBatchId";
			this.textboxVcChGeneralBatchId.RootPathProvider = this.sectionVcChGeneralBatch;
			this.textboxVcChGeneralBatchId.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChGeneralBatchId.TabIndex = 1;
			this.textboxVcChGeneralBatchId.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// sectionVcChGeneralInformation
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChGeneralInformation, true);
			this.sectionVcChGeneralInformation.AutoSize = true;
			this.sectionVcChGeneralInformation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionVcChGeneralInformation.Controls.Add(this.textboxVcChGeneralFbAlertKey);
			this.sectionVcChGeneralInformation.Controls.Add(this.textboxVcChGeneralFbStrategy);
			this.sectionVcChGeneralInformation.Controls.Add(this.textboxVcChGeneralFbTag);
			this.sectionVcChGeneralInformation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
			this.sectionVcChGeneralInformation.DataPathValid = true;
			this.sectionVcChGeneralInformation.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionVcChGeneralInformation.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionVcChGeneralInformation.Location = new System.Drawing.Point(0, 0);
			this.sectionVcChGeneralInformation.Name = "sectionVcChGeneralInformation";
			this.sectionVcChGeneralInformation.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
			this.sectionVcChGeneralInformation.RootPathProvider = this.dataPathProviderVcChannel;
			this.sectionVcChGeneralInformation.Size = new System.Drawing.Size(600, 98);
			this.sectionVcChGeneralInformation.TabIndex = 0;
			// 
			// textboxVcChGeneralFbAlertKey
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralFbAlertKey, true);
			this.textboxVcChGeneralFbAlertKey.AutoSize = true;
			this.textboxVcChGeneralFbAlertKey.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.ALERT_KEY");
			this.textboxVcChGeneralFbAlertKey.DataPathValid = true;
			this.textboxVcChGeneralFbAlertKey.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralFbAlertKey.Location = new System.Drawing.Point(24, 58);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralFbAlertKey, true);
			this.textboxVcChGeneralFbAlertKey.Name = "textboxVcChGeneralFbAlertKey";
			this.textboxVcChGeneralFbAlertKey.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.textboxVcChGeneralFbAlertKey.RootPathProvider = this.sectionVcChGeneralInformation;
			this.textboxVcChGeneralFbAlertKey.Size = new System.Drawing.Size(560, 24);
			this.textboxVcChGeneralFbAlertKey.TabIndex = 3;
			this.textboxVcChGeneralFbAlertKey.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// textboxVcChGeneralFbStrategy
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralFbStrategy, true);
			this.textboxVcChGeneralFbStrategy.AutoSize = true;
			this.textboxVcChGeneralFbStrategy.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.STRATEGY");
			this.textboxVcChGeneralFbStrategy.DataPathValid = true;
			this.textboxVcChGeneralFbStrategy.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralFbStrategy.Location = new System.Drawing.Point(24, 34);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralFbStrategy, true);
			this.textboxVcChGeneralFbStrategy.Name = "textboxVcChGeneralFbStrategy";
			this.textboxVcChGeneralFbStrategy.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.textboxVcChGeneralFbStrategy.RootPathProvider = this.sectionVcChGeneralInformation;
			this.textboxVcChGeneralFbStrategy.Size = new System.Drawing.Size(560, 24);
			this.textboxVcChGeneralFbStrategy.TabIndex = 2;
			this.textboxVcChGeneralFbStrategy.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// textboxVcChGeneralFbTag
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChGeneralFbTag, true);
			this.textboxVcChGeneralFbTag.AutoSize = true;
			this.textboxVcChGeneralFbTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TAG_DESC");
			this.textboxVcChGeneralFbTag.DataPathValid = true;
			this.textboxVcChGeneralFbTag.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChGeneralFbTag.Location = new System.Drawing.Point(24, 10);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChGeneralFbTag, true);
			this.textboxVcChGeneralFbTag.Name = "textboxVcChGeneralFbTag";
			this.textboxVcChGeneralFbTag.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.textboxVcChGeneralFbTag.RootPathProvider = this.sectionVcChGeneralInformation;
			this.textboxVcChGeneralFbTag.Size = new System.Drawing.Size(560, 24);
			this.textboxVcChGeneralFbTag.TabIndex = 1;
			this.textboxVcChGeneralFbTag.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// textboxVcChProcessDataFsafeValue
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChProcessDataFsafeValue, true);
			this.textboxVcChProcessDataFsafeValue.AutoSize = true;
			this.textboxVcChProcessDataFsafeValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_VAL_D");
			this.textboxVcChProcessDataFsafeValue.DataPathValid = true;
			this.textboxVcChProcessDataFsafeValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChProcessDataFsafeValue.Location = new System.Drawing.Point(24, 128);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChProcessDataFsafeValue, true);
			this.textboxVcChProcessDataFsafeValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxVcChProcessDataFsafeValue.Name = "textboxVcChProcessDataFsafeValue";
			this.textboxVcChProcessDataFsafeValue.RootPathProvider = this.sectionVcChProcessDataSettings;
			this.textboxVcChProcessDataFsafeValue.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChProcessDataFsafeValue.TabIndex = 5;
			this.textboxVcChProcessDataFsafeValue.TextboxOptions.Size = new System.Drawing.Size(378, 20);
			// 
			// sectionVcChProcessDataSettings
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChProcessDataSettings, true);
			this.sectionVcChProcessDataSettings.AutoSize = true;
			this.sectionVcChProcessDataSettings.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionVcChProcessDataSettings.Controls.Add(this.textboxVcChProcessDataFsafeValue);
			this.sectionVcChProcessDataSettings.Controls.Add(this.comboboxVcChProcessDataFsafeType);
			this.sectionVcChProcessDataSettings.Controls.Add(this.textboxVcChProcessDataFsafeTime);
			this.sectionVcChProcessDataSettings.Controls.Add(this.checkboxVcChProcessDataInvertOut);
			this.sectionVcChProcessDataSettings.Controls.Add(this.comboboxVcChProcessDataTargetMode);
			this.sectionVcChProcessDataSettings.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
			this.sectionVcChProcessDataSettings.DataPathValid = true;
			this.sectionVcChProcessDataSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionVcChProcessDataSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionVcChProcessDataSettings.Location = new System.Drawing.Point(0, 0);
			this.sectionVcChProcessDataSettings.Name = "sectionVcChProcessDataSettings";
			this.sectionVcChProcessDataSettings.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
			this.sectionVcChProcessDataSettings.RootPathProvider = this.dataPathProviderVcChannel;
			this.sectionVcChProcessDataSettings.Size = new System.Drawing.Size(600, 168);
			this.sectionVcChProcessDataSettings.TabIndex = 0;
			// 
			// comboboxVcChProcessDataFsafeType
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChProcessDataFsafeType, true);
			this.comboboxVcChProcessDataFsafeType.AutoSize = true;
			this.comboboxVcChProcessDataFsafeType.ComboboxOptions.Size = new System.Drawing.Size(378, 21);
			this.comboboxVcChProcessDataFsafeType.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_TYPE");
			this.comboboxVcChProcessDataFsafeType.DataPathValid = true;
			this.comboboxVcChProcessDataFsafeType.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxVcChProcessDataFsafeType.Location = new System.Drawing.Point(24, 103);
			this.guiManager.SetManagedByGuiFramework(this.comboboxVcChProcessDataFsafeType, true);
			this.comboboxVcChProcessDataFsafeType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.comboboxVcChProcessDataFsafeType.Name = "comboboxVcChProcessDataFsafeType";
			this.comboboxVcChProcessDataFsafeType.RootPathProvider = this.sectionVcChProcessDataSettings;
			this.comboboxVcChProcessDataFsafeType.Size = new System.Drawing.Size(560, 21);
			this.comboboxVcChProcessDataFsafeType.TabIndex = 4;
			// 
			// textboxVcChProcessDataFsafeTime
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChProcessDataFsafeTime, true);
			this.textboxVcChProcessDataFsafeTime.AutoSize = true;
			this.textboxVcChProcessDataFsafeTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_TIME");
			this.textboxVcChProcessDataFsafeTime.DataPathValid = true;
			this.textboxVcChProcessDataFsafeTime.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChProcessDataFsafeTime.Location = new System.Drawing.Point(24, 79);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChProcessDataFsafeTime, true);
			this.textboxVcChProcessDataFsafeTime.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.textboxVcChProcessDataFsafeTime.Name = "textboxVcChProcessDataFsafeTime";
			this.textboxVcChProcessDataFsafeTime.RootPathProvider = this.sectionVcChProcessDataSettings;
			this.textboxVcChProcessDataFsafeTime.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChProcessDataFsafeTime.TabIndex = 3;
			this.textboxVcChProcessDataFsafeTime.TextboxOptions.Size = new System.Drawing.Size(320, 20);
			textboxVcChProcessDataFsafeTime.UnitSettings.Visible = true;
			// 
			// checkboxVcChProcessDataInvertOut
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChProcessDataInvertOut, true);
			this.checkboxVcChProcessDataInvertOut.AutoSize = true;
			this.checkboxVcChProcessDataInvertOut.CheckboxOptions.Size = new System.Drawing.Size(378, 14);
			this.checkboxVcChProcessDataInvertOut.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("INVERT");
			this.checkboxVcChProcessDataInvertOut.DataPathValid = true;
			this.checkboxVcChProcessDataInvertOut.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkboxVcChProcessDataInvertOut.Location = new System.Drawing.Point(24, 47);
			this.guiManager.SetManagedByGuiFramework(this.checkboxVcChProcessDataInvertOut, true);
			this.checkboxVcChProcessDataInvertOut.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.checkboxVcChProcessDataInvertOut.Name = "checkboxVcChProcessDataInvertOut";
			this.checkboxVcChProcessDataInvertOut.RootPathProvider = this.sectionVcChProcessDataSettings;
			this.checkboxVcChProcessDataInvertOut.Size = new System.Drawing.Size(560, 16);
			this.checkboxVcChProcessDataInvertOut.TabIndex = 2;
			// 
			// comboboxVcChProcessDataTargetMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChProcessDataTargetMode, true);
			this.comboboxVcChProcessDataTargetMode.AutoSize = true;
			this.comboboxVcChProcessDataTargetMode.ComboboxOptions.Size = new System.Drawing.Size(378, 21);
			this.comboboxVcChProcessDataTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
			this.comboboxVcChProcessDataTargetMode.DataPathValid = true;
			this.comboboxVcChProcessDataTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxVcChProcessDataTargetMode.Location = new System.Drawing.Point(24, 10);
			this.guiManager.SetManagedByGuiFramework(this.comboboxVcChProcessDataTargetMode, true);
			this.comboboxVcChProcessDataTargetMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.comboboxVcChProcessDataTargetMode.Name = "comboboxVcChProcessDataTargetMode";
			this.comboboxVcChProcessDataTargetMode.RootPathProvider = this.sectionVcChProcessDataSettings;
			this.comboboxVcChProcessDataTargetMode.Size = new System.Drawing.Size(560, 21);
			this.comboboxVcChProcessDataTargetMode.TabIndex = 1;
			// 
			// comboboxVcChConfigurationSensorUsage
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChConfigurationSensorUsage, true);
			this.comboboxVcChConfigurationSensorUsage.AutoSize = true;
			this.comboboxVcChConfigurationSensorUsage.ComboboxOptions.Size = new System.Drawing.Size(278, 21);
			this.comboboxVcChConfigurationSensorUsage.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_USAGE");
			this.comboboxVcChConfigurationSensorUsage.DataPathValid = true;
			this.comboboxVcChConfigurationSensorUsage.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxVcChConfigurationSensorUsage.LabelSettings.Width = 250;
			this.comboboxVcChConfigurationSensorUsage.Location = new System.Drawing.Point(24, 39);
			this.guiManager.SetManagedByGuiFramework(this.comboboxVcChConfigurationSensorUsage, true);
			this.comboboxVcChConfigurationSensorUsage.Name = "comboboxVcChConfigurationSensorUsage";
			this.comboboxVcChConfigurationSensorUsage.RootPathProvider = this.sectionVcChConfigurationSettings;
			this.comboboxVcChConfigurationSensorUsage.Size = new System.Drawing.Size(560, 21);
			this.comboboxVcChConfigurationSensorUsage.TabIndex = 2;
			this.comboboxVcChConfigurationSensorUsage.ValueChanged += new System.EventHandler(this.comboboxVcChConfigurationSensorUsage_ValueChanged);
			// 
			// sectionVcChConfigurationSettings
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChConfigurationSettings, true);
			this.sectionVcChConfigurationSettings.AutoSize = true;
			this.sectionVcChConfigurationSettings.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.sectionVcChConfigurationSettings.Controls.Add(this.comboboxVcChConfigurationSensorUsage);
			this.sectionVcChConfigurationSettings.Controls.Add(this.comboboxVcChConfigurationActuatorAction);
			this.sectionVcChConfigurationSettings.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].VCTransducerBlock[i]");
			this.sectionVcChConfigurationSettings.DataPathValid = true;
			this.sectionVcChConfigurationSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionVcChConfigurationSettings.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionVcChConfigurationSettings.Location = new System.Drawing.Point(0, 186);
			this.sectionVcChConfigurationSettings.Name = "sectionVcChConfigurationSettings";
			this.sectionVcChConfigurationSettings.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 24);
			this.sectionVcChConfigurationSettings.RootPathProvider = this.dataPathProviderVcChannel;
			this.sectionVcChConfigurationSettings.Size = new System.Drawing.Size(600, 84);
			this.sectionVcChConfigurationSettings.TabIndex = 1;
			// 
			// comboboxVcChConfigurationActuatorAction
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChConfigurationActuatorAction, true);
			this.comboboxVcChConfigurationActuatorAction.AutoSize = true;
			this.comboboxVcChConfigurationActuatorAction.ComboboxOptions.Size = new System.Drawing.Size(278, 21);
			this.comboboxVcChConfigurationActuatorAction.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ACTUATOR_ACTION");
			this.comboboxVcChConfigurationActuatorAction.DataPathValid = true;
			this.comboboxVcChConfigurationActuatorAction.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxVcChConfigurationActuatorAction.LabelSettings.Width = 250;
			this.comboboxVcChConfigurationActuatorAction.Location = new System.Drawing.Point(24, 10);
			this.guiManager.SetManagedByGuiFramework(this.comboboxVcChConfigurationActuatorAction, true);
			this.comboboxVcChConfigurationActuatorAction.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.comboboxVcChConfigurationActuatorAction.Name = "comboboxVcChConfigurationActuatorAction";
			this.comboboxVcChConfigurationActuatorAction.RootPathProvider = this.sectionVcChConfigurationSettings;
			this.comboboxVcChConfigurationActuatorAction.Size = new System.Drawing.Size(560, 21);
			this.comboboxVcChConfigurationActuatorAction.TabIndex = 1;
			// 
			// textboxVcChConfigurationActuatorSerial
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChConfigurationActuatorSerial, true);
			this.textboxVcChConfigurationActuatorSerial.AutoSize = true;
			this.textboxVcChConfigurationActuatorSerial.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ACTUATOR_SER_NUM");
			this.textboxVcChConfigurationActuatorSerial.DataPathValid = true;
			this.textboxVcChConfigurationActuatorSerial.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxVcChConfigurationActuatorSerial.LabelSettings.Width = 250;
			this.textboxVcChConfigurationActuatorSerial.Location = new System.Drawing.Point(24, 142);
			this.guiManager.SetManagedByGuiFramework(this.textboxVcChConfigurationActuatorSerial, true);
			this.textboxVcChConfigurationActuatorSerial.Name = "textboxVcChConfigurationActuatorSerial";
			this.textboxVcChConfigurationActuatorSerial.RootPathProvider = this.sectionVcChConfigurationGeneral;
			this.textboxVcChConfigurationActuatorSerial.Size = new System.Drawing.Size(560, 20);
			this.textboxVcChConfigurationActuatorSerial.TabIndex = 6;
		}
	}
}
