#pragma warning disable 1591

namespace Caltevia.Gui.Online {
    
    public partial class OnlineGui {

        private void InitializeComponentPart11() {
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.updownVcChMonitoringCyclicTestMinutes)).DataPathValid = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.updownVcChMonitoringCyclicTestMinutes)).LabelSettings)).Width = 60;
            ((System.Windows.Forms.Control)(this.updownVcChMonitoringCyclicTestMinutes)).Location = new System.Drawing.Point(124, 0);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.updownVcChMonitoringCyclicTestMinutes)), true);
            ((System.Windows.Forms.Control)(this.updownVcChMonitoringCyclicTestMinutes)).Name = "updownVcChMonitoringCyclicTestMinutes";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.updownVcChMonitoringCyclicTestMinutes)).ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.updownVcChMonitoringCyclicTestMinutes)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChMonitoringCyclicFunctionTest));
            ((System.Windows.Forms.Control)(this.updownVcChMonitoringCyclicTestMinutes)).Size = new System.Drawing.Size(120, 20);
            ((System.Windows.Forms.Control)(this.updownVcChMonitoringCyclicTestMinutes)).TabIndex = 1;
            this.updownVcChMonitoringCyclicTestMinutes.ValidationEnabled = false;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.checkboxVcChMonitoringCyclicTestEnabled)), true);
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).AutoSize = true;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.checkboxVcChMonitoringCyclicTestEnabled.CheckboxOptions)).Size = new System.Drawing.Size(378, 14);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.checkboxVcChMonitoringCyclicTestEnabled)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("CYCLE_TEST_CMD");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.checkboxVcChMonitoringCyclicTestEnabled)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).Location = new System.Drawing.Point(24, 10);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.checkboxVcChMonitoringCyclicTestEnabled)), true);
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).Name = "checkboxVcChMonitoringCyclicTestEnabled";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.checkboxVcChMonitoringCyclicTestEnabled)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChMonitoringCyclicFunctionTest));
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).Size = new System.Drawing.Size(560, 16);
            ((System.Windows.Forms.Control)(this.checkboxVcChMonitoringCyclicTestEnabled)).TabIndex = 1;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelVcChDiagnosticsTravelCount)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelCount)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TRAVEL_COUNT_RO");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelCount)).DataPathValid = true;
            this.labelVcChDiagnosticsTravelCount.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelVcChDiagnosticsTravelCount.LabelOptions)).Size = new System.Drawing.Size(170, 13);
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsTravelCount)).LabelSettings)).Width = 300;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).Location = new System.Drawing.Point(24, 218);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelVcChDiagnosticsTravelCount)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).Name = "labelVcChDiagnosticsTravelCount";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelCount)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).Size = new System.Drawing.Size(560, 16);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelCount)).TabIndex = 9;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsTravelCount)).UnitSettings)).Visible = true;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.sectionVcChDiagnosticsMeasuredValues)), true);
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionVcChDiagnosticsMeasuredValues)).AutoHide = true;
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).AutoSize = true;
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionVcChDiagnosticsMeasuredValues)).AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.barVcChDiagnosticsTravelCount);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.labelVcChDiagnosticsTravelCount);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.barVcChDiagnosticsTravelTimeCloseOpen);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.labelVcChDiagnosticsTravelTimeCloseOpen);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.barVcChDiagnosticsTravelTimeOpenClose);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.labelVcChDiagnosticsTravelTimeOpenClose);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.barVcChDiagnosticsBreakTimeCloseOpen);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.labelVcChDiagnosticsBreakTimeCloseOpen);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.barVcChDiagnosticsBreakTimeOpenClose);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Controls.Add(this.labelVcChDiagnosticsBreakTimeOpenClose);
            this.sectionVcChDiagnosticsMeasuredValues.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].VCTransducerBlock[i]");
            this.sectionVcChDiagnosticsMeasuredValues.DataPathValid = true;
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionVcChDiagnosticsMeasuredValues)).HeaderCaption.FontStyle = ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)));
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Name = "sectionVcChDiagnosticsMeasuredValues";
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionVcChDiagnosticsMeasuredValues)).PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
            this.sectionVcChDiagnosticsMeasuredValues.RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.dataPathProviderVcChannel));
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).Size = new System.Drawing.Size(600, 274);
            ((System.Windows.Forms.Control)(this.sectionVcChDiagnosticsMeasuredValues)).TabIndex = 0;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.barVcChDiagnosticsTravelCount)), true);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelCount)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TravelCountBarValues");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelCount)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelCount)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.barVcChDiagnosticsTravelCount)).LabelSettings)).Visible = false;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelCount)).Location = new System.Drawing.Point(24, 234);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.barVcChDiagnosticsTravelCount)), true);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelCount)).Name = "barVcChDiagnosticsTravelCount";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelCount)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelCount)).Size = new System.Drawing.Size(560, 24);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelCount)).TabIndex = 10;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.barVcChDiagnosticsTravelTimeCloseOpen)), true);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelTimeCloseOpen)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TravelTimeCloseOpenBarValues");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelTimeCloseOpen)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeCloseOpen)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.barVcChDiagnosticsTravelTimeCloseOpen)).LabelSettings)).Visible = false;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeCloseOpen)).Location = new System.Drawing.Point(24, 182);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.barVcChDiagnosticsTravelTimeCloseOpen)), true);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeCloseOpen)).Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeCloseOpen)).Name = "barVcChDiagnosticsTravelTimeCloseOpen";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelTimeCloseOpen)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeCloseOpen)).Size = new System.Drawing.Size(560, 24);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeCloseOpen)).TabIndex = 8;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelVcChDiagnosticsTravelTimeCloseOpen)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TRAVEL_TIME_CLOSE_OPEN_ACT");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).DataPathValid = true;
            this.labelVcChDiagnosticsTravelTimeCloseOpen.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelVcChDiagnosticsTravelTimeCloseOpen.LabelOptions)).Size = new System.Drawing.Size(170, 13);
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).LabelSettings)).Width = 300;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).Location = new System.Drawing.Point(24, 166);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelVcChDiagnosticsTravelTimeCloseOpen)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).Name = "labelVcChDiagnosticsTravelTimeCloseOpen";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).Size = new System.Drawing.Size(560, 16);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).TabIndex = 7;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsTravelTimeCloseOpen)).UnitSettings)).Visible = true;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.barVcChDiagnosticsTravelTimeOpenClose)), true);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelTimeOpenClose)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TravelTimeOpenCloseBarValues");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelTimeOpenClose)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeOpenClose)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.barVcChDiagnosticsTravelTimeOpenClose)).LabelSettings)).Visible = false;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeOpenClose)).Location = new System.Drawing.Point(24, 130);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.barVcChDiagnosticsTravelTimeOpenClose)), true);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeOpenClose)).Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeOpenClose)).Name = "barVcChDiagnosticsTravelTimeOpenClose";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsTravelTimeOpenClose)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeOpenClose)).Size = new System.Drawing.Size(560, 24);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsTravelTimeOpenClose)).TabIndex = 6;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelVcChDiagnosticsTravelTimeOpenClose)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelTimeOpenClose)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TRAVEL_TIME_OPEN_CLOSE_ACT");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelTimeOpenClose)).DataPathValid = true;
            this.labelVcChDiagnosticsTravelTimeOpenClose.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelVcChDiagnosticsTravelTimeOpenClose.LabelOptions)).Size = new System.Drawing.Size(170, 13);
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsTravelTimeOpenClose)).LabelSettings)).Width = 300;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).Location = new System.Drawing.Point(24, 114);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelVcChDiagnosticsTravelTimeOpenClose)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).Name = "labelVcChDiagnosticsTravelTimeOpenClose";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsTravelTimeOpenClose)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).Size = new System.Drawing.Size(560, 16);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsTravelTimeOpenClose)).TabIndex = 5;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsTravelTimeOpenClose)).UnitSettings)).Visible = true;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.barVcChDiagnosticsBreakTimeCloseOpen)), true);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsBreakTimeCloseOpen)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BreakTimeCloseOpenBarValues");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsBreakTimeCloseOpen)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeCloseOpen)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.barVcChDiagnosticsBreakTimeCloseOpen)).LabelSettings)).Visible = false;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeCloseOpen)).Location = new System.Drawing.Point(24, 78);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.barVcChDiagnosticsBreakTimeCloseOpen)), true);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeCloseOpen)).Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeCloseOpen)).Name = "barVcChDiagnosticsBreakTimeCloseOpen";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsBreakTimeCloseOpen)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeCloseOpen)).Size = new System.Drawing.Size(560, 24);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeCloseOpen)).TabIndex = 4;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelVcChDiagnosticsBreakTimeCloseOpen)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BREAK_TIME_CLOSE_OPEN_ACT");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).DataPathValid = true;
            this.labelVcChDiagnosticsBreakTimeCloseOpen.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelVcChDiagnosticsBreakTimeCloseOpen.LabelOptions)).Size = new System.Drawing.Size(170, 13);
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).LabelSettings)).Width = 300;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).Location = new System.Drawing.Point(24, 62);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelVcChDiagnosticsBreakTimeCloseOpen)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).Name = "labelVcChDiagnosticsBreakTimeCloseOpen";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).Size = new System.Drawing.Size(560, 16);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).TabIndex = 3;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsBreakTimeCloseOpen)).UnitSettings)).Visible = true;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.barVcChDiagnosticsBreakTimeOpenClose)), true);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsBreakTimeOpenClose)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BreakTimeOpenCloseBarValues");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsBreakTimeOpenClose)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeOpenClose)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.barVcChDiagnosticsBreakTimeOpenClose)).LabelSettings)).Visible = false;
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeOpenClose)).Location = new System.Drawing.Point(24, 26);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.barVcChDiagnosticsBreakTimeOpenClose)), true);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeOpenClose)).Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeOpenClose)).Name = "barVcChDiagnosticsBreakTimeOpenClose";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.barVcChDiagnosticsBreakTimeOpenClose)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeOpenClose)).Size = new System.Drawing.Size(560, 24);
            ((System.Windows.Forms.Control)(this.barVcChDiagnosticsBreakTimeOpenClose)).TabIndex = 2;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelVcChDiagnosticsBreakTimeOpenClose)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeOpenClose)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsBreakTimeOpenClose)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("BREAK_TIME_OPEN_CLOSE_ACT");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsBreakTimeOpenClose)).DataPathValid = true;
            this.labelVcChDiagnosticsBreakTimeOpenClose.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeOpenClose)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelVcChDiagnosticsBreakTimeOpenClose.LabelOptions)).Size = new System.Drawing.Size(170, 13);
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsBreakTimeOpenClose)).LabelSettings)).Width = 300;
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeOpenClose)).Location = new System.Drawing.Point(24, 10);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelVcChDiagnosticsBreakTimeOpenClose)), true);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeOpenClose)).Name = "labelVcChDiagnosticsBreakTimeOpenClose";
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelVcChDiagnosticsBreakTimeOpenClose)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionVcChDiagnosticsMeasuredValues));
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeOpenClose)).Size = new System.Drawing.Size(560, 16);
            ((System.Windows.Forms.Control)(this.labelVcChDiagnosticsBreakTimeOpenClose)).TabIndex = 1;
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlLabelOptions)(((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelVcChDiagnosticsBreakTimeOpenClose)).UnitSettings)).Visible = true;
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.textboxDeviceInformationInstallDate)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationInstallDate)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationInstallDate)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DEVICE_INSTAL_DATE");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationInstallDate)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationInstallDate)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationInstallDate)).Location = new System.Drawing.Point(16, 122);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.textboxDeviceInformationInstallDate)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationInstallDate)).Name = "textboxDeviceInformationInstallDate";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.textboxDeviceInformationInstallDate)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationInstallDate)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationIdentification));
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationInstallDate)).Size = new System.Drawing.Size(568, 28);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationInstallDate)).TabIndex = 5;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.textboxDeviceInformationInstallDate.TextboxOptions)).Size = new System.Drawing.Size(386, 20);
            // 
            // sectionDeviceInformationIdentification
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.sectionDeviceInformationIdentification)), true);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).AutoSize = true;
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionDeviceInformationIdentification)).AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Controls.Add(this.textboxDeviceInformationInstallDate);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Controls.Add(this.textboxDeviceInformationMessage);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Controls.Add(this.textboxDeviceInformationDescriptor);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Controls.Add(this.textboxDeviceInformationAlertKey);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Controls.Add(this.textboxDeviceInformationStrategy);
            this.sectionDeviceInformationIdentification.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock");
            this.sectionDeviceInformationIdentification.DataPathValid = true;
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionDeviceInformationIdentification)).HeaderCaption.FontStyle = ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)));
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Location = new System.Drawing.Point(0, 174);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Name = "sectionDeviceInformationIdentification";
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionDeviceInformationIdentification)).PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionDeviceInformationIdentification.RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.dataPathProviderDevice));
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).Size = new System.Drawing.Size(600, 166);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationIdentification)).TabIndex = 1;
            // 
            // textboxDeviceInformationMessage
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.textboxDeviceInformationMessage)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationMessage)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationMessage)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DEVICE_MESSAGE");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationMessage)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationMessage)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationMessage)).Location = new System.Drawing.Point(16, 94);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.textboxDeviceInformationMessage)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationMessage)).Name = "textboxDeviceInformationMessage";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.textboxDeviceInformationMessage)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationMessage)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationIdentification));
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationMessage)).Size = new System.Drawing.Size(568, 28);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationMessage)).TabIndex = 4;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.textboxDeviceInformationMessage.TextboxOptions)).Size = new System.Drawing.Size(386, 20);
            // 
            // textboxDeviceInformationDescriptor
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.textboxDeviceInformationDescriptor)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationDescriptor)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationDescriptor)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DESCRIPTOR");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationDescriptor)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationDescriptor)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationDescriptor)).Location = new System.Drawing.Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.textboxDeviceInformationDescriptor)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationDescriptor)).Name = "textboxDeviceInformationDescriptor";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.textboxDeviceInformationDescriptor)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationDescriptor)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationIdentification));
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationDescriptor)).Size = new System.Drawing.Size(568, 28);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationDescriptor)).TabIndex = 3;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.textboxDeviceInformationDescriptor.TextboxOptions)).Size = new System.Drawing.Size(386, 20);
            // 
            // textboxDeviceInformationAlertKey
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.textboxDeviceInformationAlertKey)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationAlertKey)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationAlertKey)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.ALERT_KEY");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationAlertKey)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationAlertKey)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationAlertKey)).Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.textboxDeviceInformationAlertKey)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationAlertKey)).Name = "textboxDeviceInformationAlertKey";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.textboxDeviceInformationAlertKey)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationAlertKey)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationIdentification));
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationAlertKey)).Size = new System.Drawing.Size(568, 28);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationAlertKey)).TabIndex = 2;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.textboxDeviceInformationAlertKey.TextboxOptions)).Size = new System.Drawing.Size(386, 20);
            // 
            // textboxDeviceInformationStrategy
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.textboxDeviceInformationStrategy)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationStrategy)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationStrategy)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.STRATEGY");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationStrategy)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationStrategy)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationStrategy)).Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.textboxDeviceInformationStrategy)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationStrategy)).Name = "textboxDeviceInformationStrategy";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.textboxDeviceInformationStrategy)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationStrategy)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationIdentification));
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationStrategy)).Size = new System.Drawing.Size(568, 28);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationStrategy)).TabIndex = 0;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.textboxDeviceInformationStrategy.TextboxOptions)).Size = new System.Drawing.Size(386, 20);
            // 
            // labelDeviceInformationPhybStRev
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelDeviceInformationPhybStRev)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationPhybStRev)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationPhybStRev)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.ST_REV");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationPhybStRev)).DataPathValid = true;
            this.labelDeviceInformationPhybStRev.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
            ((System.Windows.Forms.Control)(this.labelDeviceInformationPhybStRev)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelDeviceInformationPhybStRev.LabelOptions)).Size = new System.Drawing.Size(386, 13);
            this.labelDeviceInformationPhybStRev.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Right;
            ((System.Windows.Forms.Control)(this.labelDeviceInformationPhybStRev)).Location = new System.Drawing.Point(16, 134);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelDeviceInformationPhybStRev)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationPhybStRev)).Name = "labelDeviceInformationPhybStRev";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelDeviceInformationPhybStRev)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationPhybStRev)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationGeneral));
            ((System.Windows.Forms.Control)(this.labelDeviceInformationPhybStRev)).Size = new System.Drawing.Size(568, 24);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationPhybStRev)).TabIndex = 6;
            // 
            // sectionDeviceInformationGeneral
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.sectionDeviceInformationGeneral)), true);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).AutoSize = true;
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionDeviceInformationGeneral)).AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Controls.Add(this.labelDeviceInformationPhybStRev);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Controls.Add(this.labelDeviceInformationSoftwareRev);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Controls.Add(this.labelDeviceInformationSerialNo);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Controls.Add(this.labelDeviceInformationManufacturer);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Controls.Add(this.labelDeviceInformationDeviceId);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Controls.Add(this.textboxDeviceInformationTag);
            this.sectionDeviceInformationGeneral.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock");
            this.sectionDeviceInformationGeneral.DataPathValid = true;
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionDeviceInformationGeneral)).HeaderCaption.FontStyle = ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)));
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Name = "sectionDeviceInformationGeneral";
            ((PrireLin.Components.GUI.NativeControls.GroupingSection)(this.sectionDeviceInformationGeneral)).PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionDeviceInformationGeneral.RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.dataPathProviderDevice));
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).Size = new System.Drawing.Size(600, 174);
            ((System.Windows.Forms.Control)(this.sectionDeviceInformationGeneral)).TabIndex = 0;
            // 
            // labelDeviceInformationSoftwareRev
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelDeviceInformationSoftwareRev)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSoftwareRev)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationSoftwareRev)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SOFTWARE_REVISION");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationSoftwareRev)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSoftwareRev)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelDeviceInformationSoftwareRev.LabelOptions)).Size = new System.Drawing.Size(386, 13);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSoftwareRev)).Location = new System.Drawing.Point(16, 110);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelDeviceInformationSoftwareRev)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSoftwareRev)).Name = "labelDeviceInformationSoftwareRev";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelDeviceInformationSoftwareRev)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationSoftwareRev)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationGeneral));
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSoftwareRev)).Size = new System.Drawing.Size(568, 24);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSoftwareRev)).TabIndex = 5;
            // 
            // labelDeviceInformationSerialNo
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelDeviceInformationSerialNo)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSerialNo)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationSerialNo)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DEVICE_SER_NUM");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationSerialNo)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSerialNo)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelDeviceInformationSerialNo.LabelOptions)).Size = new System.Drawing.Size(386, 13);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSerialNo)).Location = new System.Drawing.Point(16, 86);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelDeviceInformationSerialNo)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSerialNo)).Name = "labelDeviceInformationSerialNo";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelDeviceInformationSerialNo)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationSerialNo)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationGeneral));
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSerialNo)).Size = new System.Drawing.Size(568, 24);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationSerialNo)).TabIndex = 4;
            // 
            // labelDeviceInformationManufacturer
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelDeviceInformationManufacturer)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationManufacturer)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationManufacturer)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Manufacturer_Static");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationManufacturer)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.labelDeviceInformationManufacturer)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelDeviceInformationManufacturer.LabelOptions)).Size = new System.Drawing.Size(386, 13);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationManufacturer)).Location = new System.Drawing.Point(16, 62);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelDeviceInformationManufacturer)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationManufacturer)).Name = "labelDeviceInformationManufacturer";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelDeviceInformationManufacturer)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationManufacturer)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationGeneral));
            ((System.Windows.Forms.Control)(this.labelDeviceInformationManufacturer)).Size = new System.Drawing.Size(568, 24);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationManufacturer)).TabIndex = 3;
            // 
            // labelDeviceInformationDeviceId
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.labelDeviceInformationDeviceId)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationDeviceId)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationDeviceId)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DEVICE_ID");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationDeviceId)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.labelDeviceInformationDeviceId)).Dock = System.Windows.Forms.DockStyle.Top;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.labelDeviceInformationDeviceId.LabelOptions)).Size = new System.Drawing.Size(386, 13);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationDeviceId)).Location = new System.Drawing.Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.labelDeviceInformationDeviceId)), true);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationDeviceId)).Name = "labelDeviceInformationDeviceId";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.labelDeviceInformationDeviceId)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.labelDeviceInformationDeviceId)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationGeneral));
            ((System.Windows.Forms.Control)(this.labelDeviceInformationDeviceId)).Size = new System.Drawing.Size(568, 24);
            ((System.Windows.Forms.Control)(this.labelDeviceInformationDeviceId)).TabIndex = 2;
            // 
            // textboxDeviceInformationTag
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(((System.ComponentModel.Component)(this.textboxDeviceInformationTag)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationTag)).AutoSize = true;
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationTag)).DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TAG_DESC");
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationTag)).DataPathValid = true;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationTag)).Dock = System.Windows.Forms.DockStyle.Top;
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationTag)).Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(((PrireLin.Frameworks.GUIBase.IManageableControl)(this.textboxDeviceInformationTag)), true);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationTag)).Name = "textboxDeviceInformationTag";
            ((PrireLin.Frameworks.GUIBase.BaseControls.StandardControlBase)(this.textboxDeviceInformationTag)).Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
            ((PrireLin.Frameworks.GUIBase.BaseControls.ManagedStandardControlBase)(this.textboxDeviceInformationTag)).RootPathProvider = ((PrireLin.Frameworks.GUIBase.IDataPathProvider)(this.sectionDeviceInformationGeneral));
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationTag)).Size = new System.Drawing.Size(568, 28);
            ((System.Windows.Forms.Control)(this.textboxDeviceInformationTag)).TabIndex = 0;
            ((PrireLin.Components.GUI.NativeControls.ControlPropertyClass)(this.textboxDeviceInformationTag.TextboxOptions)).Size = new System.Drawing.Size(386, 20);
            // 
            // tabcontrolBiChannel
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(((System.ComponentModel.Component)(this.tabcontrolBiChannel)), true);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Controls.Add(this.tabpageBiChGeneral);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Controls.Add(this.tabpageBiChProcessData);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Controls.Add(this.tabpageBiChConfiguration);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Controls.Add(this.tabpageBiChDiagnostics);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Location = new System.Drawing.Point(196, 0);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Name = "tabcontrolBiChannel";
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Size = new System.Drawing.Size(826, 605);
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).TabIndex = 5;
            ((System.Windows.Forms.Control)(this.tabcontrolBiChannel)).Visible = false;
            // 
            // tabpageBiChGeneral
            // 
            ((System.Windows.Forms.ScrollableControl)(this.tabpageBiChGeneral)).AutoScroll = true;
            ((System.Windows.Forms.Control)(this.tabpageBiChGeneral)).Controls.Add(this.panelBiChGeneral);
            ((System.Windows.Forms.Control)(this.tabpageBiChGeneral)).Dock = System.Windows.Forms.DockStyle.Fill;
            ((PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPageBase)(this.tabpageBiChGeneral)).Location = new System.Drawing.Point(0, 22);
            ((System.Windows.Forms.Control)(this.tabpageBiChGeneral)).Name = "tabpageBiChGeneral";
            ((System.Windows.Forms.Control)(this.tabpageBiChGeneral)).Padding = new System.Windows.Forms.Padding(8);
            ((System.Windows.Forms.Control)(this.tabpageBiChGeneral)).Size = new System.Drawing.Size(826, 583);
            ((PrireLin.Components.GUI.NativeControls.AdvancedTabControl.AdvancedTabPageBase)(this.tabpageBiChGeneral)).TabIndex = 0;
            // 
            // panelBiChGeneral
            // 
            ((System.Windows.Forms.Control)(this.panelBiChGeneral)).AutoSize = true;
            this.panelBiChGeneral.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
            ((System.Windows.Forms.Control)(this.panelBiChGeneral)).Controls.Add(this.sectionBiChGeneralBatch);
            ((System.Windows.Forms.Control)(this.panelBiChGeneral)).Controls.Add(this.sectionBiChGeneralInformation);
            ((System.Windows.Forms.Control)(this.panelBiChGeneral)).Location = new System.Drawing.Point(8, 8);
            ((System.Windows.Forms.Control)(this.panelBiChGeneral)).Name = "panelBiChGeneral";
        }
    }
}

#pragma warning restore 1591
