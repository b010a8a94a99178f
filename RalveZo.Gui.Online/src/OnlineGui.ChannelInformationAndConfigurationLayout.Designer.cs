namespace RalveZo.Gui.Online
{
    using System.Drawing;
    using System.Windows.Forms;
    using PrireLin;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
    
    /// <summary>
    /// Definition of the OnlineGui class.
    /// </summary>
    public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
    {
    private void InitializeComponentPart2()
    {
      // 
      // labelDeviceHardwareRevision
      // 
      this.labelDeviceHardwareRevision.DataPathValid = true;
      this.labelDeviceHardwareRevision.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceHardwareRevision.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceHardwareRevision.LabelSettings.Width = 180;
      this.labelDeviceHardwareRevision.Location = new System.Drawing.Point(16, 134);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceHardwareRevision, true);
      this.labelDeviceHardwareRevision.Name = "labelDeviceHardwareRevision";
      this.labelDeviceHardwareRevision.Padding = new Boundary(0, 0, 0, 8);
      this.labelDeviceHardwareRevision.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceHardwareRevision.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceHardwareRevision.TabIndex = 6;
      // 
      // labelDeviceSoftwareRevision
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceSoftwareRevision, true);
      this.labelDeviceSoftwareRevision.AutoSize = true;
      this.labelDeviceSoftwareRevision.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.SOFTWARE_REVISION");
      this.labelDeviceSoftwareRevision.DataPathValid = true;
      this.labelDeviceSoftwareRevision.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceSoftwareRevision.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceSoftwareRevision.LabelSettings.Width = 180;
      this.labelDeviceSoftwareRevision.Location = new System.Drawing.Point(16, 110);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceSoftwareRevision, true);
      this.labelDeviceSoftwareRevision.Name = "labelDeviceSoftwareRevision";
      this.labelDeviceSoftwareRevision.Padding = new Boundary(0, 0, 0, 8);
      this.labelDeviceSoftwareRevision.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceSoftwareRevision.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceSoftwareRevision.TabIndex = 5;
      // 
      // labelDeviceSerialNumber
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceSerialNumber, true);
      this.labelDeviceSerialNumber.AutoSize = true;
      this.labelDeviceSerialNumber.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DEVICE_SER_NUM");
      this.labelDeviceSerialNumber.DataPathValid = true;
      this.labelDeviceSerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceSerialNumber.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceSerialNumber.LabelSettings.Width = 180;
      this.labelDeviceSerialNumber.Location = new System.Drawing.Point(16, 86);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceSerialNumber, true);
      this.labelDeviceSerialNumber.Name = "labelDeviceSerialNumber";
      this.labelDeviceSerialNumber.Padding = new Boundary(0, 0, 0, 8);
      this.labelDeviceSerialNumber.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceSerialNumber.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceSerialNumber.TabIndex = 4;
      // 
      // labelDeviceManufacturer
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceManufacturer, true);
      this.labelDeviceManufacturer.AutoSize = true;
      this.labelDeviceManufacturer.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.Manufacturer_Static");
      this.labelDeviceManufacturer.DataPathValid = true;
      this.labelDeviceManufacturer.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceManufacturer.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceManufacturer.LabelSettings.Width = 180;
      this.labelDeviceManufacturer.Location = new System.Drawing.Point(16, 62);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceManufacturer, true);
      this.labelDeviceManufacturer.Name = "labelDeviceManufacturer";
      this.labelDeviceManufacturer.Padding = new Boundary(0, 0, 0, 8);
      this.labelDeviceManufacturer.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceManufacturer.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceManufacturer.TabIndex = 3;
      // 
      // labelDeviceId
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceId, true);
      this.labelDeviceId.AutoSize = true;
      this.labelDeviceId.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.DEVICE_ID");
      this.labelDeviceId.DataPathValid = true;
      this.labelDeviceId.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceId.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelDeviceId.LabelSettings.Width = 180;
      this.labelDeviceId.Location = new System.Drawing.Point(16, 38);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceId, true);
      this.labelDeviceId.Name = "labelDeviceId";
      this.labelDeviceId.Padding = new Boundary(0, 0, 0, 8);
      this.labelDeviceId.RootPathProvider = this.dataPathProviderDevice;
      this.labelDeviceId.Size = new System.Drawing.Size(552, 24);
      this.labelDeviceId.TabIndex = 2;
      // 
      // comboboxDeviceDiagnosticMode
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxDeviceDiagnosticMode, true);
      this.comboboxDeviceDiagnosticMode.AutoSize = true;
      this.comboboxDeviceDiagnosticMode.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
      this.comboboxDeviceDiagnosticMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.COND_STATUS_DIAG");
      this.comboboxDeviceDiagnosticMode.DataPathValid = true;
      this.comboboxDeviceDiagnosticMode.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxDeviceDiagnosticMode.LabelSettings.Width = 180;
      this.comboboxDeviceDiagnosticMode.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.comboboxDeviceDiagnosticMode, true);
      this.comboboxDeviceDiagnosticMode.Name = "comboboxDeviceDiagnosticMode";
      this.comboboxDeviceDiagnosticMode.Padding = new Boundary(0, 0, 0, 16);
      this.comboboxDeviceDiagnosticMode.RootPathProvider = this.dataPathProviderDevice;
      this.comboboxDeviceDiagnosticMode.Size = new System.Drawing.Size(552, 37);
      this.comboboxDeviceDiagnosticMode.TabIndex = 1;
      // 
      // textboxChannelBatchPhase
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchPhase, true);
      this.textboxChannelBatchPhase.AutoSize = true;
      this.textboxChannelBatchPhase.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Phase");
      this.textboxChannelBatchPhase.DataPathValid = true;
      this.textboxChannelBatchPhase.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelBatchPhase.LabelSettings.Width = 180;
      this.textboxChannelBatchPhase.Location = new System.Drawing.Point(16, 94);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchPhase, true);
      this.textboxChannelBatchPhase.Name = "textboxChannelBatchPhase";
      this.textboxChannelBatchPhase.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelBatchPhase.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelBatchPhase.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelBatchPhase.TabIndex = 4;
      this.textboxChannelBatchPhase.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelBatchOperation
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchOperation, true);
      this.textboxChannelBatchOperation.AutoSize = true;
      this.textboxChannelBatchOperation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Operation");
      this.textboxChannelBatchOperation.DataPathValid = true;
      this.textboxChannelBatchOperation.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelBatchOperation.LabelSettings.Width = 180;
      this.textboxChannelBatchOperation.Location = new System.Drawing.Point(16, 66);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchOperation, true);
      this.textboxChannelBatchOperation.Name = "textboxChannelBatchOperation";
      this.textboxChannelBatchOperation.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelBatchOperation.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelBatchOperation.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelBatchOperation.TabIndex = 3;
      this.textboxChannelBatchOperation.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelBatchRup
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchRup, true);
      this.textboxChannelBatchRup.AutoSize = true;
      this.textboxChannelBatchRup.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Rup");
      this.textboxChannelBatchRup.DataPathValid = true;
      this.textboxChannelBatchRup.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelBatchRup.LabelSettings.Width = 180;
      this.textboxChannelBatchRup.Location = new System.Drawing.Point(16, 38);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchRup, true);
      this.textboxChannelBatchRup.Name = "textboxChannelBatchRup";
      this.textboxChannelBatchRup.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelBatchRup.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelBatchRup.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelBatchRup.TabIndex = 2;
      this.textboxChannelBatchRup.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelBatchId
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchId, true);
      this.textboxChannelBatchId.AutoSize = true;
      this.textboxChannelBatchId.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BATCH.Batch_ID");
      this.textboxChannelBatchId.DataPathValid = true;
      this.textboxChannelBatchId.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelBatchId.LabelSettings.Width = 180;
      this.textboxChannelBatchId.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchId, true);
      this.textboxChannelBatchId.Name = "textboxChannelBatchId";
      this.textboxChannelBatchId.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelBatchId.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelBatchId.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelBatchId.TabIndex = 1;
      this.textboxChannelBatchId.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // labelChannelGeneralStRev
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelChannelGeneralStRev, true);
      this.labelChannelGeneralStRev.AutoSize = true;
      this.labelChannelGeneralStRev.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("CombinedStRev");
      this.labelChannelGeneralStRev.DataPathValid = true;
      this.labelChannelGeneralStRev.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelChannelGeneralStRev.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelChannelGeneralStRev.LabelOptions.TextAlign = ExtendedHorizontalAlignment.Right;
      this.labelChannelGeneralStRev.LabelSettings.Width = 180;
      this.labelChannelGeneralStRev.Location = new System.Drawing.Point(16, 94);
      this.guiManager.SetManagedByGuiFramework(this.labelChannelGeneralStRev, true);
      this.labelChannelGeneralStRev.Name = "labelChannelGeneralStRev";
      this.labelChannelGeneralStRev.Padding = new Boundary(0, 0, 0, 8);
      this.labelChannelGeneralStRev.RootPathProvider = this.dataPathProviderAIFB;
      this.labelChannelGeneralStRev.Size = new System.Drawing.Size(552, 24);
      this.labelChannelGeneralStRev.TabIndex = 4;
      // 
      // textboxChannelAlertKey
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlertKey, true);
      this.textboxChannelAlertKey.AutoSize = true;
      this.textboxChannelAlertKey.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.ALERT_KEY");
      this.textboxChannelAlertKey.DataPathValid = true;
      this.textboxChannelAlertKey.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelAlertKey.LabelSettings.Width = 180;
      this.textboxChannelAlertKey.Location = new System.Drawing.Point(16, 66);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlertKey, true);
      this.textboxChannelAlertKey.Name = "textboxChannelAlertKey";
      this.textboxChannelAlertKey.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelAlertKey.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelAlertKey.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelAlertKey.TabIndex = 3;
      this.textboxChannelAlertKey.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelStrategy
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelStrategy, true);
      this.textboxChannelStrategy.AutoSize = true;
      this.textboxChannelStrategy.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.STRATEGY");
      this.textboxChannelStrategy.DataPathValid = true;
      this.textboxChannelStrategy.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelStrategy.LabelSettings.Width = 180;
      this.textboxChannelStrategy.Location = new System.Drawing.Point(16, 38);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelStrategy, true);
      this.textboxChannelStrategy.Name = "textboxChannelStrategy";
      this.textboxChannelStrategy.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelStrategy.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelStrategy.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelStrategy.TabIndex = 2;
      this.textboxChannelStrategy.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelTag
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelTag, true);
      this.textboxChannelTag.AutoSize = true;
      this.textboxChannelTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TAG_DESC");
      this.textboxChannelTag.DataPathValid = true;
      this.textboxChannelTag.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelTag.LabelSettings.Width = 180;
      this.textboxChannelTag.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelTag, true);
      this.textboxChannelTag.Name = "textboxChannelTag";
      this.textboxChannelTag.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelTag.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelTag.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelTag.TabIndex = 1;
      this.textboxChannelTag.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelOutUnitText
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutUnitText, true);
      this.textboxChannelOutUnitText.AutoSize = true;
      this.textboxChannelOutUnitText.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_UNIT_TEXT");
      this.textboxChannelOutUnitText.DataPathValid = true;
      this.textboxChannelOutUnitText.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelOutUnitText.LabelSettings.Width = 180;
      this.textboxChannelOutUnitText.Location = new System.Drawing.Point(16, 238);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutUnitText, true);
      this.textboxChannelOutUnitText.Name = "textboxChannelOutUnitText";
      this.textboxChannelOutUnitText.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelOutUnitText.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelOutUnitText.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelOutUnitText.TabIndex = 6;
      this.textboxChannelOutUnitText.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      this.textboxChannelOutUnitText.TreatReadonlyAsDisabled = true;
      // 
      // comboboxChannelOutUnit
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelOutUnit, true);
      this.comboboxChannelOutUnit.AutoSize = true;
      this.comboboxChannelOutUnit.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
      this.comboboxChannelOutUnit.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_SCALE.Units_Index");
      this.comboboxChannelOutUnit.DataPathValid = true;
      this.comboboxChannelOutUnit.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxChannelOutUnit.LabelSettings.Width = 180;
      this.comboboxChannelOutUnit.Location = new System.Drawing.Point(16, 209);
      this.guiManager.SetManagedByGuiFramework(this.comboboxChannelOutUnit, true);
      this.comboboxChannelOutUnit.Name = "comboboxChannelOutUnit";
      this.comboboxChannelOutUnit.Padding = new Boundary(0, 0, 0, 8);
      this.comboboxChannelOutUnit.RootPathProvider = this.dataPathProviderAIFB;
      this.comboboxChannelOutUnit.Size = new System.Drawing.Size(552, 29);
      this.comboboxChannelOutUnit.TabIndex = 5;
      // 
      // textboxChannelOutDecPlaces
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutDecPlaces, true);
      this.textboxChannelOutDecPlaces.AutoSize = true;
      this.textboxChannelOutDecPlaces.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_SCALE.Decimal_Point");
      this.textboxChannelOutDecPlaces.DataPathValid = true;
      this.textboxChannelOutDecPlaces.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelOutDecPlaces.LabelSettings.Width = 180;
      this.textboxChannelOutDecPlaces.Location = new System.Drawing.Point(16, 181);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutDecPlaces, true);
      this.textboxChannelOutDecPlaces.Name = "textboxChannelOutDecPlaces";
      this.textboxChannelOutDecPlaces.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelOutDecPlaces.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelOutDecPlaces.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelOutDecPlaces.TabIndex = 4;
      this.textboxChannelOutDecPlaces.TextboxOptions.Size = new System.Drawing.Size(340, 20);
      // 
      // textboxChannelOutScale100
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutScale100, true);
      this.textboxChannelOutScale100.AutoSize = true;
      this.textboxChannelOutScale100.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_SCALE.EU_at_100pct");
      this.textboxChannelOutScale100.DataPathValid = true;
      this.textboxChannelOutScale100.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelOutScale100.LabelSettings.Width = 180;
      this.textboxChannelOutScale100.Location = new System.Drawing.Point(16, 153);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutScale100, true);
      this.textboxChannelOutScale100.Name = "textboxChannelOutScale100";
      this.textboxChannelOutScale100.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelOutScale100.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelOutScale100.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelOutScale100.TabIndex = 3;
      this.textboxChannelOutScale100.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelOutScale100.UnitSettings.Visible = true;
      // 
      // textboxChannelOutScale0
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutScale0, true);
      this.textboxChannelOutScale0.AutoSize = true;
      this.textboxChannelOutScale0.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_SCALE.EU_at_0pct");
      this.textboxChannelOutScale0.DataPathValid = true;
      this.textboxChannelOutScale0.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelOutScale0.LabelSettings.Width = 180;
      this.textboxChannelOutScale0.Location = new System.Drawing.Point(16, 125);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutScale0, true);
      this.textboxChannelOutScale0.Name = "textboxChannelOutScale0";
      this.textboxChannelOutScale0.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelOutScale0.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelOutScale0.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelOutScale0.TabIndex = 2;
      this.textboxChannelOutScale0.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelOutScale0.UnitSettings.Visible = true;
      // 
      // labelChannelStatus
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelChannelStatus, true);
      this.labelChannelStatus.AutoSize = true;
      this.labelChannelStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Status");
      this.labelChannelStatus.DataPathValid = true;
      this.labelChannelStatus.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelChannelStatus.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelChannelStatus.LabelSettings.Visible = false;
      this.labelChannelStatus.Location = new System.Drawing.Point(212, 24);
      this.guiManager.SetManagedByGuiFramework(this.labelChannelStatus, true);
      this.labelChannelStatus.Name = "labelChannelStatus";
      this.labelChannelStatus.Padding = new Boundary(0, 0, 0, 4);
      this.labelChannelStatus.ParameterStateVisibility = ControlVisibility.Visible;
      this.labelChannelStatus.RootPathProvider = this.dataPathProviderAIFB;
      this.labelChannelStatus.Size = new System.Drawing.Size(340, 17);
      this.labelChannelStatus.TabIndex = 3;
      // 
      // textboxChannelOutValue
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutValue, true);
      this.textboxChannelOutValue.AutoSize = true;
      this.textboxChannelOutValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Value");
      this.textboxChannelOutValue.DataPathValid = true;
      this.textboxChannelOutValue.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelOutValue.LabelSettings.Visible = false;
      this.textboxChannelOutValue.Location = new System.Drawing.Point(212, 0);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutValue, true);
      this.textboxChannelOutValue.Name = "textboxChannelOutValue";
      this.textboxChannelOutValue.Padding = new Boundary(0, 0, 0, 4);
      this.textboxChannelOutValue.ParameterStateVisibility = ControlVisibility.Visible;
      this.textboxChannelOutValue.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelOutValue.Size = new System.Drawing.Size(340, 24);
      this.textboxChannelOutValue.TabIndex = 2;
      this.textboxChannelOutValue.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelOutValue.UnitSettings.Visible = true;
      // 
      // textboxChannelPvFTime
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelPvFTime, true);
      this.textboxChannelPvFTime.AutoSize = true;
      this.textboxChannelPvFTime.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PV_FTIME");
      this.textboxChannelPvFTime.DataPathValid = true;
      this.textboxChannelPvFTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelPvFTime.LabelSettings.Width = 180;
      this.textboxChannelPvFTime.Location = new System.Drawing.Point(16, 66);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelPvFTime, true);
      this.textboxChannelPvFTime.Name = "textboxChannelPvFTime";
      this.textboxChannelPvFTime.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelPvFTime.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelPvFTime.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelPvFTime.TabIndex = 3;
      this.textboxChannelPvFTime.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelPvFTime.UnitSettings.Visible = true;
      // 
      // textboxChannelPvScale100
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelPvScale100, true);
      this.textboxChannelPvScale100.AutoSize = true;
      this.textboxChannelPvScale100.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PV_SCALE.EU_at_100pct");
      this.textboxChannelPvScale100.DataPathValid = true;
      this.textboxChannelPvScale100.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelPvScale100.LabelSettings.Width = 180;
      this.textboxChannelPvScale100.Location = new System.Drawing.Point(16, 38);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelPvScale100, true);
      this.textboxChannelPvScale100.Name = "textboxChannelPvScale100";
      this.textboxChannelPvScale100.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelPvScale100.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelPvScale100.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelPvScale100.TabIndex = 2;
      this.textboxChannelPvScale100.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelPvScale100.UnitSettings.Visible = true;
      // 
      // textboxChannelPvScale0
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelPvScale0, true);
      this.textboxChannelPvScale0.AutoSize = true;
      this.textboxChannelPvScale0.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PV_SCALE.EU_at_0pct");
      this.textboxChannelPvScale0.DataPathValid = true;
      this.textboxChannelPvScale0.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelPvScale0.LabelSettings.Width = 180;
      this.textboxChannelPvScale0.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelPvScale0, true);
      this.textboxChannelPvScale0.Name = "textboxChannelPvScale0";
      this.textboxChannelPvScale0.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelPvScale0.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelPvScale0.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelPvScale0.TabIndex = 1;
      this.textboxChannelPvScale0.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelPvScale0.UnitSettings.Visible = true;
      // 
      // labelChannelCurrentMode
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelChannelCurrentMode, true);
      this.labelChannelCurrentMode.AutoSize = true;
      this.labelChannelCurrentMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.MODE_BLK.Actual");
      this.labelChannelCurrentMode.DataPathValid = true;
      this.labelChannelCurrentMode.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
      this.labelChannelCurrentMode.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelChannelCurrentMode.LabelOptions.Size = new System.Drawing.Size(340, 13);
      this.labelChannelCurrentMode.LabelSettings.Width = 180;
      this.labelChannelCurrentMode.Location = new System.Drawing.Point(16, 39);
      this.guiManager.SetManagedByGuiFramework(this.labelChannelCurrentMode, true);
      this.labelChannelCurrentMode.Name = "labelChannelCurrentMode";
      this.labelChannelCurrentMode.Padding = new Boundary(0, 0, 0, 8);
      this.labelChannelCurrentMode.RootPathProvider = this.dataPathProviderAIFB;
      this.labelChannelCurrentMode.Size = new System.Drawing.Size(552, 24);
      this.labelChannelCurrentMode.TabIndex = 2;
      // 
      // comboboxChannelTargetMode
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelTargetMode, true);
      this.comboboxChannelTargetMode.AutoSize = true;
      this.comboboxChannelTargetMode.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
      this.comboboxChannelTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
      this.comboboxChannelTargetMode.DataPathValid = true;
      this.comboboxChannelTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
      this.comboboxChannelTargetMode.LabelSettings.Width = 180;
      this.comboboxChannelTargetMode.Location = new System.Drawing.Point(16, 10);
      this.guiManager.SetManagedByGuiFramework(this.comboboxChannelTargetMode, true);
      this.comboboxChannelTargetMode.Name = "comboboxChannelTargetMode";
      this.comboboxChannelTargetMode.Padding = new Boundary(0, 0, 0, 8);
      this.comboboxChannelTargetMode.RootPathProvider = this.dataPathProviderAIFB;
      this.comboboxChannelTargetMode.Size = new System.Drawing.Size(552, 29);
      this.comboboxChannelTargetMode.TabIndex = 1;
      // 
      // textboxChannelAlarmHysteresis
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmHysteresis, true);
      this.textboxChannelAlarmHysteresis.AutoSize = true;
      this.textboxChannelAlarmHysteresis.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ALARM_HYS");
      this.textboxChannelAlarmHysteresis.DataPathValid = true;
      this.textboxChannelAlarmHysteresis.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelAlarmHysteresis.LabelSettings.Width = 180;
      this.textboxChannelAlarmHysteresis.Location = new System.Drawing.Point(16, 122);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmHysteresis, true);
      this.textboxChannelAlarmHysteresis.Name = "textboxChannelAlarmHysteresis";
      this.textboxChannelAlarmHysteresis.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelAlarmHysteresis.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelAlarmHysteresis.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelAlarmHysteresis.TabIndex = 5;
      this.textboxChannelAlarmHysteresis.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelAlarmHysteresis.UnitSettings.Visible = true;
      // 
      // textboxChannelAlarmLoLo
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmLoLo, true);
      this.textboxChannelAlarmLoLo.AutoSize = true;
      this.textboxChannelAlarmLoLo.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("LO_LO_LIM");
      this.textboxChannelAlarmLoLo.DataPathValid = true;
      this.textboxChannelAlarmLoLo.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelAlarmLoLo.LabelSettings.Width = 180;
      this.textboxChannelAlarmLoLo.Location = new System.Drawing.Point(16, 94);
      this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmLoLo, true);
      this.textboxChannelAlarmLoLo.Name = "textboxChannelAlarmLoLo";
      this.textboxChannelAlarmLoLo.Padding = new Boundary(0, 0, 0, 8);
      this.textboxChannelAlarmLoLo.RootPathProvider = this.dataPathProviderAIFB;
      this.textboxChannelAlarmLoLo.Size = new System.Drawing.Size(552, 28);
      this.textboxChannelAlarmLoLo.StatusDataPath = new PrireLin.Frameworks.GUIBase.DataPath("LO_LO_ALM.Alarm_State");
      this.textboxChannelAlarmLoLo.TabIndex = 4;
      this.textboxChannelAlarmLoLo.TextboxOptions.Size = new System.Drawing.Size(282, 20);
      this.textboxChannelAlarmLoLo.UnitSettings.Visible = true;
      // 
      // textboxChannelAlarmLo
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmLo, true);
      this.textboxChannelAlarmLo.AutoSize = true;
      this.textboxChannelAlarmLo.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("LO_LIM");
      this.textboxChannelAlarmLo.DataPathValid = true;
      this.textboxChannelAlarmLo.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxChannelAlarmLo.LabelSettings.Width = 180;
    }

    }
}
