using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.ShellControls;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;

namespace RalveZo.Gui.Offline
{
	public partial class OfflineGui : BaseForm
	{
        private void InitializeComponentPart3()
        {
            //
            // textboxChannelPvFTime
            //
            this.textboxChannelPvFTime.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelPvFTime.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelPvFTime.TabIndex = 3;
            this.textboxChannelPvFTime.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelPvFTime.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelPvScale100, true);
            //
            // textboxChannelPvScale100
            //
            this.textboxChannelPvScale100.AutoSize = true;
            this.textboxChannelPvScale100.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PV_SCALE.EU_at_100pct");
            this.textboxChannelPvScale100.DataPathValid = true;
            this.textboxChannelPvScale100.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelPvScale100.LabelSettings.Width = 180;
            this.textboxChannelPvScale100.Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelPvScale100, true);
            this.textboxChannelPvScale100.Name = "textboxChannelPvScale100";
            this.textboxChannelPvScale100.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelPvScale100.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelPvScale100.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelPvScale100.TabIndex = 2;
            this.textboxChannelPvScale100.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelPvScale100.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelPvScale0, true);
            //
            // textboxChannelPvScale0
            //
            this.textboxChannelPvScale0.AutoSize = true;
            this.textboxChannelPvScale0.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PV_SCALE.EU_at_0pct");
            this.textboxChannelPvScale0.DataPathValid = true;
            this.textboxChannelPvScale0.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelPvScale0.LabelSettings.Width = 180;
            this.textboxChannelPvScale0.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelPvScale0, true);
            this.textboxChannelPvScale0.Name = "textboxChannelPvScale0";
            this.textboxChannelPvScale0.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelPvScale0.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelPvScale0.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelPvScale0.TabIndex = 1;
            this.textboxChannelPvScale0.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelPvScale0.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelTargetMode, true);
            //
            // sectionChannelTargetMode
            //
            this.sectionChannelTargetMode.AutoSize = true;
            this.sectionChannelTargetMode.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelTargetMode.Controls.Add(this.comboboxChannelTargetMode);
            this.sectionChannelTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelTargetMode.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelTargetMode.Location = new System.Drawing.Point(8, 8);
            this.sectionChannelTargetMode.Name = "sectionChannelTargetMode";
            this.sectionChannelTargetMode.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelTargetMode.Size = new System.Drawing.Size(584, 47);
            this.sectionChannelTargetMode.TabIndex = 3;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelTargetMode, true);
            //
            // comboboxChannelTargetMode
            //
            this.comboboxChannelTargetMode.AutoSize = true;
            this.comboboxChannelTargetMode.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
            this.comboboxChannelTargetMode.DataPathValid = true;
            this.comboboxChannelTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelTargetMode.LabelSettings.Width = 180;
            this.comboboxChannelTargetMode.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelTargetMode, true);
            this.comboboxChannelTargetMode.Name = "comboboxChannelTargetMode";
            this.comboboxChannelTargetMode.RootPathProvider = this.dataPathProviderAIFB;
            this.comboboxChannelTargetMode.Size = new System.Drawing.Size(552, 21);
            this.comboboxChannelTargetMode.TabIndex = 0;
            //
            // tabpageChannelAlarmFailsafe
            //
            this.tabpageChannelAlarmFailsafe.AutoScroll = true;
            this.tabpageChannelAlarmFailsafe.Controls.Add(this.panelChannelAlarmFailsafe);
            this.tabpageChannelAlarmFailsafe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageChannelAlarmFailsafe.Location = new System.Drawing.Point(0, 0);
            this.tabpageChannelAlarmFailsafe.Name = "tabpageChannelAlarmFailsafe";
            this.tabpageChannelAlarmFailsafe.Size = new System.Drawing.Size(0, 0);
            this.tabpageChannelAlarmFailsafe.TabIndex = 2;
            //
            // panelChannelAlarmFailsafe
            //
            this.panelChannelAlarmFailsafe.AutoSize = true;
            this.panelChannelAlarmFailsafe.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelChannelAlarmFailsafe.Controls.Add(this.sectionChannelAlarms);
            this.panelChannelAlarmFailsafe.Controls.Add(this.sectionChannelFailsafe);
            this.panelChannelAlarmFailsafe.Location = new System.Drawing.Point(0, 0);
            this.panelChannelAlarmFailsafe.Name = "panelChannelAlarmFailsafe";
            this.panelChannelAlarmFailsafe.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.panelChannelAlarmFailsafe.Size = new System.Drawing.Size(600, 257);
            this.panelChannelAlarmFailsafe.TabIndex = 0;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelAlarms, true);
            //
            // sectionChannelAlarms
            //
            this.sectionChannelAlarms.AutoSize = true;
            this.sectionChannelAlarms.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelAlarms.Controls.Add(this.textboxChannelAlarmHysteresis);
            this.sectionChannelAlarms.Controls.Add(this.textboxChannelAlarmLoLo);
            this.sectionChannelAlarms.Controls.Add(this.textboxChannelAlarmLo);
            this.sectionChannelAlarms.Controls.Add(this.textboxChannelAlarmHi);
            this.sectionChannelAlarms.Controls.Add(this.textboxChannelAlarmHiHi);
            this.sectionChannelAlarms.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelAlarms.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelAlarms.Location = new System.Drawing.Point(8, 91);
            this.sectionChannelAlarms.Name = "sectionChannelAlarms";
            this.sectionChannelAlarms.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelAlarms.Size = new System.Drawing.Size(584, 166);
            this.sectionChannelAlarms.TabIndex = 1;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmHysteresis, true);
            //
            // textboxChannelAlarmHysteresis
            //
            this.textboxChannelAlarmHysteresis.AutoSize = true;
            this.textboxChannelAlarmHysteresis.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ALARM_HYS");
            this.textboxChannelAlarmHysteresis.DataPathValid = true;
            this.textboxChannelAlarmHysteresis.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelAlarmHysteresis.LabelSettings.Width = 180;
            this.textboxChannelAlarmHysteresis.Location = new System.Drawing.Point(16, 122);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmHysteresis, true);
            this.textboxChannelAlarmHysteresis.Name = "textboxChannelAlarmHysteresis";
            this.textboxChannelAlarmHysteresis.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelAlarmHysteresis.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelAlarmHysteresis.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelAlarmHysteresis.TabIndex = 5;
            this.textboxChannelAlarmHysteresis.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelAlarmHysteresis.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmLoLo, true);
            //
            // textboxChannelAlarmLoLo
            //
            this.textboxChannelAlarmLoLo.AutoSize = true;
            this.textboxChannelAlarmLoLo.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("LO_LO_LIM");
            this.textboxChannelAlarmLoLo.DataPathValid = true;
            this.textboxChannelAlarmLoLo.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelAlarmLoLo.LabelSettings.Width = 180;
            this.textboxChannelAlarmLoLo.Location = new System.Drawing.Point(16, 94);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmLoLo, true);
            this.textboxChannelAlarmLoLo.Name = "textboxChannelAlarmLoLo";
            this.textboxChannelAlarmLoLo.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelAlarmLoLo.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelAlarmLoLo.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelAlarmLoLo.TabIndex = 4;
            this.textboxChannelAlarmLoLo.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelAlarmLoLo.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmLo, true);
            //
            // textboxChannelAlarmLo
            //
            this.textboxChannelAlarmLo.AutoSize = true;
            this.textboxChannelAlarmLo.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("LO_LIM");
            this.textboxChannelAlarmLo.DataPathValid = true;
            this.textboxChannelAlarmLo.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelAlarmLo.LabelSettings.Width = 180;
            this.textboxChannelAlarmLo.Location = new System.Drawing.Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmLo, true);
            this.textboxChannelAlarmLo.Name = "textboxChannelAlarmLo";
            this.textboxChannelAlarmLo.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelAlarmLo.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelAlarmLo.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelAlarmLo.TabIndex = 3;
            this.textboxChannelAlarmLo.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelAlarmLo.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmHi, true);
            //
            // textboxChannelAlarmHi
            //
            this.textboxChannelAlarmHi.AutoSize = true;
            this.textboxChannelAlarmHi.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("HI_LIM");
            this.textboxChannelAlarmHi.DataPathValid = true;
            this.textboxChannelAlarmHi.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelAlarmHi.LabelSettings.Width = 180;
            this.textboxChannelAlarmHi.Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmHi, true);
            this.textboxChannelAlarmHi.Name = "textboxChannelAlarmHi";
            this.textboxChannelAlarmHi.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelAlarmHi.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelAlarmHi.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelAlarmHi.TabIndex = 2;
            this.textboxChannelAlarmHi.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelAlarmHi.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlarmHiHi, true);
            //
            // textboxChannelAlarmHiHi
            //
            this.textboxChannelAlarmHiHi.AutoSize = true;
            this.textboxChannelAlarmHiHi.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("HI_HI_LIM");
            this.textboxChannelAlarmHiHi.DataPathValid = true;
            this.textboxChannelAlarmHiHi.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelAlarmHiHi.LabelSettings.Width = 180;
            this.textboxChannelAlarmHiHi.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlarmHiHi, true);
            this.textboxChannelAlarmHiHi.Name = "textboxChannelAlarmHiHi";
            this.textboxChannelAlarmHiHi.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelAlarmHiHi.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelAlarmHiHi.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelAlarmHiHi.TabIndex = 1;
            this.textboxChannelAlarmHiHi.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelAlarmHiHi.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelFailsafe, true);
            //
            // sectionChannelFailsafe
            //
            this.sectionChannelFailsafe.AutoSize = true;
            this.sectionChannelFailsafe.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelFailsafe.Controls.Add(this.textboxChannelFailsafeValue);
            this.sectionChannelFailsafe.Controls.Add(this.comboboxChannelFailsafeType);
            this.sectionChannelFailsafe.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelFailsafe.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelFailsafe.Location = new System.Drawing.Point(8, 8);
            this.sectionChannelFailsafe.Name = "sectionChannelFailsafe";
            this.sectionChannelFailsafe.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelFailsafe.Size = new System.Drawing.Size(584, 83);
            this.sectionChannelFailsafe.TabIndex = 0;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelFailsafeValue, true);
            //
            // textboxChannelFailsafeValue
            //
            this.textboxChannelFailsafeValue.AutoSize = true;
            this.textboxChannelFailsafeValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_VALUE");
            this.textboxChannelFailsafeValue.DataPathValid = true;
            this.textboxChannelFailsafeValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelFailsafeValue.LabelSettings.Width = 180;
            this.textboxChannelFailsafeValue.Location = new System.Drawing.Point(16, 39);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelFailsafeValue, true);
            this.textboxChannelFailsafeValue.Name = "textboxChannelFailsafeValue";
            this.textboxChannelFailsafeValue.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelFailsafeValue.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelFailsafeValue.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelFailsafeValue.TabIndex = 2;
            this.textboxChannelFailsafeValue.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelFailsafeValue.TreatReadonlyAsDisabled = true;
            this.textboxChannelFailsafeValue.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelFailsafeType, true);
            //
            // comboboxChannelFailsafeType
            //
            this.comboboxChannelFailsafeType.AutoSize = true;
            this.comboboxChannelFailsafeType.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelFailsafeType.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FSAFE_TYPE");
            this.comboboxChannelFailsafeType.DataPathValid = true;
            this.comboboxChannelFailsafeType.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelFailsafeType.LabelSettings.Width = 180;
            this.comboboxChannelFailsafeType.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelFailsafeType, true);
            this.comboboxChannelFailsafeType.Name = "comboboxChannelFailsafeType";
            this.comboboxChannelFailsafeType.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.comboboxChannelFailsafeType.RootPathProvider = this.dataPathProviderAIFB;
            this.comboboxChannelFailsafeType.Size = new System.Drawing.Size(552, 29);
            this.comboboxChannelFailsafeType.TabIndex = 1;
            //
            // tabpageChannelMeasurement
            //
            this.tabpageChannelMeasurement.AutoScroll = true;
            this.tabpageChannelMeasurement.Controls.Add(this.panelChannelMeasurement);
            this.tabpageChannelMeasurement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageChannelMeasurement.Location = new System.Drawing.Point(0, 0);
            this.tabpageChannelMeasurement.Name = "tabpageChannelMeasurement";
            this.tabpageChannelMeasurement.Size = new System.Drawing.Size(0, 0);
            this.tabpageChannelMeasurement.TabIndex = 3;
            //
            // panelChannelMeasurement
            //
            this.panelChannelMeasurement.AutoSize = true;
            this.panelChannelMeasurement.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelChannelMeasurement.Controls.Add(this.sectionChannelColdJunctionComp);
            this.panelChannelMeasurement.Controls.Add(this.sectionChannelSensorConnection);
            this.panelChannelMeasurement.Controls.Add(this.sectionChannelSensor);
            this.panelChannelMeasurement.Location = new System.Drawing.Point(0, 0);
            this.panelChannelMeasurement.Name = "panelChannelMeasurement";
            this.panelChannelMeasurement.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.panelChannelMeasurement.Size = new System.Drawing.Size(600, 331);
            this.panelChannelMeasurement.TabIndex = 0;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelColdJunctionComp, true);
            //
            // sectionChannelColdJunctionComp
            //
            this.sectionChannelColdJunctionComp.AutoSize = true;
            this.sectionChannelColdJunctionComp.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelColdJunctionComp.Controls.Add(this.textboxChannelExtRjValue);
            this.sectionChannelColdJunctionComp.Controls.Add(this.comboboxChannelRjType);
            this.sectionChannelColdJunctionComp.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelColdJunctionComp.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelColdJunctionComp.Location = new System.Drawing.Point(8, 248);
            this.sectionChannelColdJunctionComp.Name = "sectionChannelColdJunctionComp";
            this.sectionChannelColdJunctionComp.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelColdJunctionComp.Size = new System.Drawing.Size(584, 83);
            this.sectionChannelColdJunctionComp.TabIndex = 2;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelExtRjValue, true);
            //
            // textboxChannelExtRjValue
            //
            this.textboxChannelExtRjValue.AutoSize = true;
            this.textboxChannelExtRjValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("EXTERNAL_RJ_VALUE");
            this.textboxChannelExtRjValue.DataPathValid = true;
            this.textboxChannelExtRjValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelExtRjValue.LabelSettings.Width = 180;
            this.textboxChannelExtRjValue.Location = new System.Drawing.Point(16, 39);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelExtRjValue, true);
            this.textboxChannelExtRjValue.Name = "textboxChannelExtRjValue";
            this.textboxChannelExtRjValue.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelExtRjValue.RootPathProvider = this.dataPathProviderTB;
            this.textboxChannelExtRjValue.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelExtRjValue.TabIndex = 2;
            this.textboxChannelExtRjValue.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelExtRjValue.TreatReadonlyAsDisabled = true;
            this.textboxChannelExtRjValue.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelRjType, true);
            //
            // comboboxChannelRjType
            //
            this.comboboxChannelRjType.AutoSize = true;
            this.comboboxChannelRjType.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelRjType.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("RJ_TYPE");
            this.comboboxChannelRjType.DataPathValid = true;
            this.comboboxChannelRjType.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelRjType.LabelSettings.Width = 180;
            this.comboboxChannelRjType.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelRjType, true);
            this.comboboxChannelRjType.Name = "comboboxChannelRjType";
            this.comboboxChannelRjType.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.comboboxChannelRjType.RootPathProvider = this.dataPathProviderTB;
            this.comboboxChannelRjType.Size = new System.Drawing.Size(552, 29);
            this.comboboxChannelRjType.TabIndex = 1;
            this.comboboxChannelRjType.TreatReadonlyAsDisabled = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelSensorConnection, true);
            //
            // sectionChannelSensorConnection
            //
            this.sectionChannelSensorConnection.AutoSize = true;
            this.sectionChannelSensorConnection.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelSensorConnection.Controls.Add(this.comboboxChannelWireCheck1);
            this.sectionChannelSensorConnection.Controls.Add(this.textboxChannelCompWire1);
            this.sectionChannelSensorConnection.Controls.Add(this.comboboxChannelSensorConn);
            this.sectionChannelSensorConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelSensorConnection.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelSensorConnection.Location = new System.Drawing.Point(8, 128);
            this.sectionChannelSensorConnection.Name = "sectionChannelSensorConnection";
            this.sectionChannelSensorConnection.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelSensorConnection.Size = new System.Drawing.Size(584, 120);
            this.sectionChannelSensorConnection.TabIndex = 1;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelWireCheck1, true);
            //
            // comboboxChannelWireCheck1
            //
            this.comboboxChannelWireCheck1.AutoSize = true;
            this.comboboxChannelWireCheck1.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelWireCheck1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_WIRE_CHECK_1");
            this.comboboxChannelWireCheck1.DataPathValid = true;
            this.comboboxChannelWireCheck1.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelWireCheck1.LabelSettings.Width = 180;
            this.comboboxChannelWireCheck1.Location = new System.Drawing.Point(16, 67);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelWireCheck1, true);
            this.comboboxChannelWireCheck1.Name = "comboboxChannelWireCheck1";
            this.comboboxChannelWireCheck1.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 16);
            this.comboboxChannelWireCheck1.RootPathProvider = this.dataPathProviderTB;
            this.comboboxChannelWireCheck1.Size = new System.Drawing.Size(552, 37);
            this.comboboxChannelWireCheck1.TabIndex = 3;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelCompWire1, true);
            //
            // textboxChannelCompWire1
            //
            this.textboxChannelCompWire1.AutoSize = true;
            this.textboxChannelCompWire1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("COMP_WIRE1");
            this.textboxChannelCompWire1.DataPathValid = true;
            this.textboxChannelCompWire1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelCompWire1.LabelSettings.Width = 180;
            this.textboxChannelCompWire1.Location = new System.Drawing.Point(16, 39);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelCompWire1, true);
            this.textboxChannelCompWire1.Name = "textboxChannelCompWire1";
            this.textboxChannelCompWire1.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.textboxChannelCompWire1.RootPathProvider = this.dataPathProviderTB;
            this.textboxChannelCompWire1.Size = new System.Drawing.Size(552, 28);
            this.textboxChannelCompWire1.TabIndex = 2;
            this.textboxChannelCompWire1.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelCompWire1.TreatReadonlyAsDisabled = true;
            this.textboxChannelCompWire1.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelSensorConn, true);
            //
            // comboboxChannelSensorConn
            //
            this.comboboxChannelSensorConn.AutoSize = true;
            this.comboboxChannelSensorConn.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelSensorConn.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SENSOR_CONNECTION");
            this.comboboxChannelSensorConn.DataPathValid = true;
            this.comboboxChannelSensorConn.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelSensorConn.LabelSettings.Width = 180;
            this.comboboxChannelSensorConn.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelSensorConn, true);
            this.comboboxChannelSensorConn.Name = "comboboxChannelSensorConn";
            this.comboboxChannelSensorConn.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.comboboxChannelSensorConn.RootPathProvider = this.dataPathProviderTB;
            this.comboboxChannelSensorConn.Size = new System.Drawing.Size(552, 29);
            this.comboboxChannelSensorConn.TabIndex = 1;
            this.comboboxChannelSensorConn.TreatReadonlyAsDisabled = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelSensor, true);
            //
            // sectionChannelSensor
            //
            this.sectionChannelSensor.AutoSize = true;
            this.sectionChannelSensor.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelSensor.Controls.Add(this.textboxChannelBias1);
            this.sectionChannelSensor.Controls.Add(this.comboboxChannelPriValueUnit);
            this.sectionChannelSensor.Controls.Add(this.comboboxChannelLinType);
            this.sectionChannelSensor.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelSensor.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelSensor.Location = new System.Drawing.Point(8, 8);
            this.sectionChannelSensor.Name = "sectionChannelSensor";
            this.sectionChannelSensor.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelSensor.Size = new System.Drawing.Size(584, 120);
            this.sectionChannelSensor.TabIndex = 0;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBias1, true);
            //
            // textboxChannelBias1
            //
            this.textboxChannelBias1.AutoSize = true;
            this.textboxChannelBias1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BIAS_1");
            this.textboxChannelBias1.DataPathValid = true;
            this.textboxChannelBias1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxChannelBias1.LabelSettings.Width = 180;
            this.textboxChannelBias1.Location = new System.Drawing.Point(16, 68);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelBias1, true);
            this.textboxChannelBias1.Name = "textboxChannelBias1";
            this.textboxChannelBias1.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 16);
            this.textboxChannelBias1.RootPathProvider = this.dataPathProviderTB;
            this.textboxChannelBias1.Size = new System.Drawing.Size(552, 36);
            this.textboxChannelBias1.TabIndex = 3;
            this.textboxChannelBias1.TextboxOptions.Size = new System.Drawing.Size(282, 20);
            this.textboxChannelBias1.UnitSettings.Visible = true;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelPriValueUnit, true);
            //
            // comboboxChannelPriValueUnit
            //
            this.comboboxChannelPriValueUnit.AutoSize = true;
            this.comboboxChannelPriValueUnit.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelPriValueUnit.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PRIMARY_VALUE_UNIT");
            this.comboboxChannelPriValueUnit.DataPathValid = true;
            this.comboboxChannelPriValueUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelPriValueUnit.LabelSettings.Width = 180;
            this.comboboxChannelPriValueUnit.Location = new System.Drawing.Point(16, 39);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelPriValueUnit, true);
            this.comboboxChannelPriValueUnit.Name = "comboboxChannelPriValueUnit";
            this.comboboxChannelPriValueUnit.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.comboboxChannelPriValueUnit.RootPathProvider = this.dataPathProviderTB;
            this.comboboxChannelPriValueUnit.Size = new System.Drawing.Size(552, 29);
            this.comboboxChannelPriValueUnit.TabIndex = 2;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelLinType, true);
            //
            // comboboxChannelLinType
            //
            this.comboboxChannelLinType.AutoSize = true;
            this.comboboxChannelLinType.ComboboxOptions.Size = new System.Drawing.Size(340, 21);
            this.comboboxChannelLinType.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("LIN_TYPE");
            this.comboboxChannelLinType.DataPathValid = true;
            this.comboboxChannelLinType.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxChannelLinType.LabelSettings.Width = 180;
            this.comboboxChannelLinType.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelLinType, true);
            this.comboboxChannelLinType.Name = "comboboxChannelLinType";
            this.comboboxChannelLinType.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            this.comboboxChannelLinType.RootPathProvider = this.dataPathProviderTB;
            this.comboboxChannelLinType.Size = new System.Drawing.Size(552, 29);
            this.comboboxChannelLinType.TabIndex = 1;
            //
            // tabpageChannelDiagnostics
            //
            this.tabpageChannelDiagnostics.AutoScroll = true;
            this.tabpageChannelDiagnostics.Controls.Add(this.panelChannelDiagnostics);
            this.tabpageChannelDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabpageChannelDiagnostics.Location = new System.Drawing.Point(0, 0);
            this.tabpageChannelDiagnostics.Name = "tabpageChannelDiagnostics";
            this.tabpageChannelDiagnostics.Size = new System.Drawing.Size(0, 0);
            this.tabpageChannelDiagnostics.TabIndex = 4;
            //
            // panelChannelDiagnostics
            //
            this.panelChannelDiagnostics.AutoSize = true;
            this.panelChannelDiagnostics.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.panelChannelDiagnostics.Controls.Add(this.sectionChannelDiagnostics);
            this.panelChannelDiagnostics.Location = new System.Drawing.Point(0, 0);
            this.panelChannelDiagnostics.Name = "panelChannelDiagnostics";
            this.panelChannelDiagnostics.Padding = new System.Windows.Forms.Padding(8);
            this.panelChannelDiagnostics.Size = new System.Drawing.Size(600, 264);
            this.panelChannelDiagnostics.TabIndex = 0;
            //
            // sectionChannelDiagnostics
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelDiagnostics, true);
            this.sectionChannelDiagnostics.AutoSize = true;
            this.sectionChannelDiagnostics.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            this.sectionChannelDiagnostics.Controls.Add(this.diagEventSwitchConfiguratorChannelRangeError);
            this.sectionChannelDiagnostics.Controls.Add(this.diagEventSwitchConfiguratorChannelSensorConnError);
            this.sectionChannelDiagnostics.Controls.Add(this.diagEventSwitchConfiguratorChannelDisabled);
            this.sectionChannelDiagnostics.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionChannelDiagnostics.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionChannelDiagnostics.Location = new System.Drawing.Point(8, 8);
            this.sectionChannelDiagnostics.Name = "sectionChannelDiagnostics";
            this.sectionChannelDiagnostics.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionChannelDiagnostics.Size = new System.Drawing.Size(584, 248);
            this.sectionChannelDiagnostics.TabIndex = 0;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorChannelRangeError, true);
            //
            // diagEventSwitchConfiguratorChannelRangeError
            //
            this.diagEventSwitchConfiguratorChannelRangeError.AutoSize = true;
            this.diagEventSwitchConfiguratorChannelRangeError.ConfigDataPath = "^[x].PhysicalBlock.DIAG_EVENT_SWITCH.Channels[x].DIA_EXT_Cx_SENSOR_RANGE_ERROR";
            this.diagEventSwitchConfiguratorChannelRangeError.DataPathValid = true;
            this.diagEventSwitchConfiguratorChannelRangeError.Dock = System.Windows.Forms.DockStyle.Top;
            this.diagEventSwitchConfiguratorChannelRangeError.Location = new System.Drawing.Point(16, 158);
            this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorChannelRangeError, true);
            this.diagEventSwitchConfiguratorChannelRangeError.Name = "diagEventSwitchConfiguratorChannelRangeError";
            this.diagEventSwitchConfiguratorChannelRangeError.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.diagEventSwitchConfiguratorChannelRangeError.RootPathProvider = this.dataPathProviderTB;
            this.diagEventSwitchConfiguratorChannelRangeError.Size = new System.Drawing.Size(552, 74);
            this.diagEventSwitchConfiguratorChannelRangeError.TabIndex = 3;
            //
            // codiaTooltip
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorChannelSensorConnError, true);
            //
            // diagEventSwitchConfiguratorChannelSensorConnError
            //
            this.diagEventSwitchConfiguratorChannelSensorConnError.AutoSize = true;
            this.diagEventSwitchConfiguratorChannelSensorConnError.ConfigDataPath = "^[x].PhysicalBlock.DIAG_EVENT_SWITCH.Channels[x].DIA_EXT_Cx_SENSOR_CONNECTION_ERROR";
            this.diagEventSwitchConfiguratorChannelSensorConnError.DataPathValid = true;
            this.diagEventSwitchConfiguratorChannelSensorConnError.Dock = System.Windows.Forms.DockStyle.Top;
        }
	}
}
