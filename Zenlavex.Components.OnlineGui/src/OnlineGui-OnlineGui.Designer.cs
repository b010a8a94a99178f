namespace Zenlavex.Components.OnlineGui {
    public partial class OnlineGui { 
private void InitializeComponentPart2() {
 System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Zenlavex.Components.OnlineGui.OnlineGui));
this.watchdogMode.TabIndex = 3; 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.retryLimit, true); 
        this.retryLimit.AutoSize = true;
        this.retryLimit.ComboboxOptions.Size = new global::System.Drawing.Size(218, 21);
        this.retryLimit.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("RETRY_LIMIT");
        this.retryLimit.DataPathValid = true;
        this.retryLimit.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.retryLimit.Location = new global::System.Drawing.Point(16, 50);
        this.guiManager.SetManagedByGuiFramework(this.retryLimit, true);
        this.retryLimit.Name = "retryLimit";
        this.retryLimit.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.retryLimit.RootPathProvider = this.parameterSectionMasterSettings;
        this.retryLimit.Size = new global::System.Drawing.Size(400, 29);
        this.retryLimit.TabIndex = 2; 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumComboboxNumMbpSegments, true); 
        this.enumComboboxNumMbpSegments.AutoSize = true;
        this.enumComboboxNumMbpSegments.ComboboxOptions.Size = new global::System.Drawing.Size(218, 21);
        this.enumComboboxNumMbpSegments.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("NUM_MBP_SEGMENTS");
        this.enumComboboxNumMbpSegments.DataPathValid = true;
        this.enumComboboxNumMbpSegments.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.enumComboboxNumMbpSegments.Location = new global::System.Drawing.Point(16, 21);
        this.guiManager.SetManagedByGuiFramework(this.enumComboboxNumMbpSegments, true);
        this.enumComboboxNumMbpSegments.Name = "enumComboboxNumMbpSegments";
        this.enumComboboxNumMbpSegments.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.enumComboboxNumMbpSegments.RootPathProvider = this.parameterSectionMasterSettings;
        this.enumComboboxNumMbpSegments.Size = new global::System.Drawing.Size(400, 29);
        this.enumComboboxNumMbpSegments.TabIndex = 1; 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionSeg1, true); 
        this.parameterSectionSeg1.AutoSize = true;
        this.parameterSectionSeg1.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.parameterSectionSeg1.Controls.Add(this.advancedPanel1);
        this.parameterSectionSeg1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("Segment[0]");
        this.parameterSectionSeg1.DataPathValid = true;
        this.parameterSectionSeg1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.parameterSectionSeg1.HeaderCaption.FontStyle = global::System.Drawing.FontStyle.Bold;
        this.parameterSectionSeg1.HeaderCaption.Text = "PA Segment 1";
        this.parameterSectionSeg1.Location = new global::System.Drawing.Point(8, 8);
        this.parameterSectionSeg1.Name = "parameterSectionSeg1";
        this.parameterSectionSeg1.PaddingInner = new global::System.Windows.Forms.Padding(16, 8, 8, 16);
        this.parameterSectionSeg1.RootPathProvider = this.panelSegmentDiag;
        this.parameterSectionSeg1.Size = new global::System.Drawing.Size(696, 157);
        this.parameterSectionSeg1.TabIndex = 0;
        // 
        // advancedPanel1
        // 
        this.advancedPanel1.AutoSize = true;
        this.advancedPanel1.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.advancedPanel1.Controls.Add(this.universalLabelMaxRetries1);
        this.advancedPanel1.Controls.Add(this.universalLabelCycleTime1);
        this.advancedPanel1.Controls.Add(this.flagsStatusList1);
        this.advancedPanel1.Controls.Add(this.universalLabelNumDevs1);
        this.advancedPanel1.Controls.Add(this.universalLabelTag1);
        this.advancedPanel1.Controls.Add(this.enumPictureboxSummaryStatus1);
        this.advancedPanel1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.advancedPanel1.Location = new global::System.Drawing.Point(16, 21);
        this.advancedPanel1.Name = "advancedPanel1";
        this.advancedPanel1.Padding = new global::System.Windows.Forms.Padding(0, 0, 416, 0);
        this.advancedPanel1.Size = new global::System.Drawing.Size(672, 120);
        this.advancedPanel1.TabIndex = 1;
        // 
        // universalLabelMaxRetries1
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelMaxRetries1, true); 
        this.universalLabelMaxRetries1.AutoSize = true;
        this.universalLabelMaxRetries1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MAX_RETRIES_IN_LAST_CYCLE");
        this.universalLabelMaxRetries1.DataPathValid = true;
        this.universalLabelMaxRetries1.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabelMaxRetries1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabelMaxRetries1.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabelMaxRetries1.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabelMaxRetries1.LabelSettings.Width = 120;
        this.universalLabelMaxRetries1.Location = new global::System.Drawing.Point(0, 96);
        this.guiManager.SetManagedByGuiFramework(this.universalLabelMaxRetries1, true);
        this.universalLabelMaxRetries1.Name = "universalLabelMaxRetries1";
        this.universalLabelMaxRetries1.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabelMaxRetries1.RootPathProvider = this.parameterSectionSeg1;
        this.universalLabelMaxRetries1.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabelMaxRetries1.TabIndex = 4;
        // 
        // universalLabelCycleTime1
        // 
        this.universalLabelCycleTime1.AddUnitToValue = true;
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelCycleTime1, true); 
        this.universalLabelCycleTime1.AutoSize = true;
        this.universalLabelCycleTime1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MBP_CYCLE_TIME");
        this.universalLabelCycleTime1.DataPathValid = true;
        this.universalLabelCycleTime1.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabelCycleTime1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabelCycleTime1.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabelCycleTime1.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabelCycleTime1.LabelSettings.Width = 120;
        this.universalLabelCycleTime1.Location = new global::System.Drawing.Point(0, 72);
        this.guiManager.SetManagedByGuiFramework(this.universalLabelCycleTime1, true);
        this.universalLabelCycleTime1.Name = "universalLabelCycleTime1";
        this.universalLabelCycleTime1.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabelCycleTime1.RootPathProvider = this.parameterSectionSeg1;
        this.universalLabelCycleTime1.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabelCycleTime1.TabIndex = 3;
        // 
        // flagsStatusList1
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.flagsStatusList1, true); 
        this.flagsStatusList1.AutoSize = true;
        this.flagsStatusList1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DIAGNOSIS");
        this.flagsStatusList1.DataPathValid = true;
        this.flagsStatusList1.EnumImageVisibility = global::PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.@Unchecked;
        this.flagsStatusList1.LabelSettings.Width = 80;
        this.flagsStatusList1.LineAlignment = global::PrireLin.Components.GUI.NativeControls.VerticalAlignment.@Center;
        this.flagsStatusList1.Location = new global::System.Drawing.Point(320, 0);
        this.guiManager.SetManagedByGuiFramework(this.flagsStatusList1, true);
        this.flagsStatusList1.Name = "flagsStatusList1";
        this.flagsStatusList1.RootPathProvider = this.parameterSectionSeg1;
        this.flagsStatusList1.Size = new global::System.Drawing.Size(352, 16);
        this.flagsStatusList1.StatusListOptions.CheckedImage = ((global::System.Drawing.Bitmap)(resources.GetObject("flagsStatusList1.StatusListOptions.CheckedImage")));
        this.flagsStatusList1.StatusListOptions.ItemSpacing = 1;
        this.flagsStatusList1.StatusListOptions.Size = new global::System.Drawing.Size(240, 0);
        this.flagsStatusList1.StatusListOptions.UncheckedImage = ((global::System.Drawing.Bitmap)(resources.GetObject("flagsStatusList1.StatusListOptions.UncheckedImage")));
        this.flagsStatusList1.TabIndex = 2;
        // 
        // universalLabelNumDevs1
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelNumDevs1, true); 
        this.universalLabelNumDevs1.AutoSize = true;
        this.universalLabelNumDevs1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("NUMBER_OF_DEVICES");
        this.universalLabelNumDevs1.DataPathValid = true;
        this.universalLabelNumDevs1.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabelNumDevs1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabelNumDevs1.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabelNumDevs1.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabelNumDevs1.LabelSettings.Width = 120;
        this.universalLabelNumDevs1.Location = new global::System.Drawing.Point(0, 48);
        this.guiManager.SetManagedByGuiFramework(this.universalLabelNumDevs1, true);
        this.universalLabelNumDevs1.Name = "universalLabelNumDevs1";
        this.universalLabelNumDevs1.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabelNumDevs1.RootPathProvider = this.parameterSectionSeg1;
        this.universalLabelNumDevs1.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabelNumDevs1.TabIndex = 2;
        // 
        // universalLabelTag1
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelTag1, true); 
        this.universalLabelTag1.AutoSize = true;
        this.universalLabelTag1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("TAG");
        this.universalLabelTag1.DataPathValid = true;
        this.universalLabelTag1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabelTag1.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabelTag1.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabelTag1.LabelSettings.Width = 120;
        this.universalLabelTag1.Location = new global::System.Drawing.Point(0, 24);
        this.guiManager.SetManagedByGuiFramework(this.universalLabelTag1, true);
        this.universalLabelTag1.Name = "universalLabelTag1";
        this.universalLabelTag1.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabelTag1.RootPathProvider = this.parameterSectionSeg1;
        this.universalLabelTag1.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabelTag1.TabIndex = 1;
        // 
        // enumPictureboxSummaryStatus1
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumPictureboxSummaryStatus1, true); 
        this.enumPictureboxSummaryStatus1.AutoSize = true;
        this.enumPictureboxSummaryStatus1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("SummaryStatus");
        this.enumPictureboxSummaryStatus1.DataPathValid = true;
        this.enumPictureboxSummaryStatus1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.enumPictureboxSummaryStatus1.LabelSettings.Width = 120;
        this.enumPictureboxSummaryStatus1.Location = new global::System.Drawing.Point(0, 0);
        this.guiManager.SetManagedByGuiFramework(this.enumPictureboxSummaryStatus1, true);
        this.enumPictureboxSummaryStatus1.Name = "enumPictureboxSummaryStatus1";
        this.enumPictureboxSummaryStatus1.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.enumPictureboxSummaryStatus1.RootPathProvider = this.parameterSectionSeg1;
        this.enumPictureboxSummaryStatus1.Size = new global::System.Drawing.Size(256, 24);
        this.enumPictureboxSummaryStatus1.TabIndex = 0;
        // 
        // panelSegmentDiag
        // 
        this.panelSegmentDiag.AutoScroll = true;
        this.panelSegmentDiag.Controls.Add(this.dataPathPanelLayoutSegDiag12);
        this.panelSegmentDiag.Dock = global::System.Windows.Forms.DockStyle.@Fill;
        this.panelSegmentDiag.Location = new global::System.Drawing.Point(205, 0);
        this.panelSegmentDiag.Name = "panelSegmentDiag";
        this.panelSegmentDiag.Size = new global::System.Drawing.Size(841, 517);
        this.panelSegmentDiag.TabIndex = 1;
        this.panelSegmentDiag.VisibleChanged += new global::System.EventHandler(this.PanelVisibleChanged);
        // 
        // dataPathPanelLayoutSegDiag12
        // 
        this.dataPathPanelLayoutSegDiag12.AutoSize = true;
        this.dataPathPanelLayoutSegDiag12.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.dataPathPanelLayoutSegDiag12.Controls.Add(this.parameterSectionSeg4);
        this.dataPathPanelLayoutSegDiag12.Controls.Add(this.parameterSectionSeg3);
        this.dataPathPanelLayoutSegDiag12.Controls.Add(this.parameterSectionSeg2);
        this.dataPathPanelLayoutSegDiag12.Controls.Add(this.parameterSectionSeg1);
        this.dataPathPanelLayoutSegDiag12.Location = new global::System.Drawing.Point(0, 0);
        this.dataPathPanelLayoutSegDiag12.Name = "dataPathPanelLayoutSegDiag12";
        this.dataPathPanelLayoutSegDiag12.Padding = new global::System.Windows.Forms.Padding(8);
        this.dataPathPanelLayoutSegDiag12.Size = new global::System.Drawing.Size(712, 644);
        this.dataPathPanelLayoutSegDiag12.TabIndex = 0;
        // 
        // parameterSectionSeg4
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionSeg4, true); 
        this.parameterSectionSeg4.AutoSize = true;
        this.parameterSectionSeg4.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.parameterSectionSeg4.Controls.Add(this.advancedPanel4);
        this.parameterSectionSeg4.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("Segment[3]");
        this.parameterSectionSeg4.DataPathValid = true;
        this.parameterSectionSeg4.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.parameterSectionSeg4.HeaderCaption.FontStyle = global::System.Drawing.FontStyle.Bold;
        this.parameterSectionSeg4.HeaderCaption.Text = "PA Segment 4";
        this.parameterSectionSeg4.Location = new global::System.Drawing.Point(8, 479);
        this.parameterSectionSeg4.Name = "parameterSectionSeg4";
        this.parameterSectionSeg4.PaddingInner = new global::System.Windows.Forms.Padding(16, 8, 8, 16);
        this.parameterSectionSeg4.RootPathProvider = this.panelSegmentDiag;
        this.parameterSectionSeg4.Size = new global::System.Drawing.Size(696, 157);
        this.parameterSectionSeg4.TabIndex = 3;
        // 
        // advancedPanel4
        // 
        this.advancedPanel4.AutoSize = true;
        this.advancedPanel4.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.advancedPanel4.Controls.Add(this.universalLabel7);
        this.advancedPanel4.Controls.Add(this.flagsStatusList4);
        this.advancedPanel4.Controls.Add(this.universalLabel8);
        this.advancedPanel4.Controls.Add(this.universalLabel9);
        this.advancedPanel4.Controls.Add(this.universalLabelTag4);
        this.advancedPanel4.Controls.Add(this.enumPicturebox3);
        this.advancedPanel4.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.advancedPanel4.Location = new global::System.Drawing.Point(16, 21);
        this.advancedPanel4.Name = "advancedPanel4";
        this.advancedPanel4.Padding = new global::System.Windows.Forms.Padding(0, 0, 416, 0);
        this.advancedPanel4.Size = new global::System.Drawing.Size(672, 120);
        this.advancedPanel4.TabIndex = 1;
        // 
        // universalLabel7
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel7, true); 
        this.universalLabel7.AutoSize = true;
        this.universalLabel7.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MAX_RETRIES_IN_LAST_CYCLE");
        this.universalLabel7.DataPathValid = true;
        this.universalLabel7.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel7.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel7.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel7.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel7.LabelSettings.Width = 120;
        this.universalLabel7.Location = new global::System.Drawing.Point(0, 96);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel7, true);
        this.universalLabel7.Name = "universalLabel7";
        this.universalLabel7.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel7.RootPathProvider = this.parameterSectionSeg4;
        this.universalLabel7.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel7.TabIndex = 4;
        // 
        // flagsStatusList4
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.flagsStatusList4, true); 
        this.flagsStatusList4.AutoSize = true;
        this.flagsStatusList4.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DIAGNOSIS");
        this.flagsStatusList4.DataPathValid = true;
        this.flagsStatusList4.EnumImageVisibility = global::PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.@Unchecked;
        this.flagsStatusList4.LabelSettings.Width = 80;
        this.flagsStatusList4.LineAlignment = global::PrireLin.Components.GUI.NativeControls.VerticalAlignment.@Center;
        this.flagsStatusList4.Location = new global::System.Drawing.Point(320, 1);
        this.guiManager.SetManagedByGuiFramework(this.flagsStatusList4, true);
        this.flagsStatusList4.Name = "flagsStatusList4";
        this.flagsStatusList4.RootPathProvider = this.parameterSectionSeg4;
        this.flagsStatusList4.Size = new global::System.Drawing.Size(352, 16);
        this.flagsStatusList4.StatusListOptions.CheckedImage = ((global::System.Drawing.Bitmap)(resources.GetObject("flagsStatusList4.StatusListOptions.CheckedImage")));
        this.flagsStatusList4.StatusListOptions.ItemSpacing = 1;
        this.flagsStatusList4.StatusListOptions.Size = new global::System.Drawing.Size(240, 0);
        this.flagsStatusList4.StatusListOptions.UncheckedImage = ((global::System.Drawing.Bitmap)(resources.GetObject("flagsStatusList4.StatusListOptions.UncheckedImage")));
        this.flagsStatusList4.TabIndex = 2;
        // 
        // universalLabel8
        // 
        this.universalLabel8.AddUnitToValue = true;
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel8, true); 
        this.universalLabel8.AutoSize = true;
        this.universalLabel8.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MBP_CYCLE_TIME");
        this.universalLabel8.DataPathValid = true;
        this.universalLabel8.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel8.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel8.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel8.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel8.LabelSettings.Width = 120;
        this.universalLabel8.Location = new global::System.Drawing.Point(0, 72);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel8, true);
        this.universalLabel8.Name = "universalLabel8";
        this.universalLabel8.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel8.RootPathProvider = this.parameterSectionSeg4;
        this.universalLabel8.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel8.TabIndex = 3;
        // 
        // universalLabel9
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel9, true); 
        this.universalLabel9.AutoSize = true;
        this.universalLabel9.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("NUMBER_OF_DEVICES");
        this.universalLabel9.DataPathValid = true;
        this.universalLabel9.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel9.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel9.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel9.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel9.LabelSettings.Width = 120;
        this.universalLabel9.Location = new global::System.Drawing.Point(0, 48);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel9, true);
        this.universalLabel9.Name = "universalLabel9";
        this.universalLabel9.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel9.RootPathProvider = this.parameterSectionSeg4;
        this.universalLabel9.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel9.TabIndex = 2;
        // 
        // universalLabelTag4
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelTag4, true); 
        this.universalLabelTag4.AutoSize = true;
        this.universalLabelTag4.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("TAG");
        this.universalLabelTag4.DataPathValid = true;
        this.universalLabelTag4.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabelTag4.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabelTag4.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabelTag4.LabelSettings.Width = 120;
        this.universalLabelTag4.Location = new global::System.Drawing.Point(0, 24);
        this.guiManager.SetManagedByGuiFramework(this.universalLabelTag4, true);
        this.universalLabelTag4.Name = "universalLabelTag4";
        this.universalLabelTag4.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabelTag4.RootPathProvider = this.parameterSectionSeg4;
        this.universalLabelTag4.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabelTag4.TabIndex = 1;
        // 
        // enumPicturebox3
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumPicturebox3, true); 
        this.enumPicturebox3.AutoSize = true;
        this.enumPicturebox3.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("SummaryStatus");
        this.enumPicturebox3.DataPathValid = true;
        this.enumPicturebox3.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.enumPicturebox3.LabelSettings.Width = 120;
        this.enumPicturebox3.Location = new global::System.Drawing.Point(0, 0);
        this.guiManager.SetManagedByGuiFramework(this.enumPicturebox3, true);
        this.enumPicturebox3.Name = "enumPicturebox3";
        this.enumPicturebox3.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.enumPicturebox3.RootPathProvider = this.parameterSectionSeg4;
        this.enumPicturebox3.Size = new global::System.Drawing.Size(256, 24);
        this.enumPicturebox3.TabIndex = 0;
        // 
        // parameterSectionSeg3
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionSeg3, true); 
        this.parameterSectionSeg3.AutoSize = true;
        this.parameterSectionSeg3.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.parameterSectionSeg3.Controls.Add(this.advancedPanel3);
        this.parameterSectionSeg3.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("Segment[2]");
        this.parameterSectionSeg3.DataPathValid = true;
        this.parameterSectionSeg3.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.parameterSectionSeg3.HeaderCaption.FontStyle = global::System.Drawing.FontStyle.Bold;
        this.parameterSectionSeg3.HeaderCaption.Text = "PA Segment 3";
        this.parameterSectionSeg3.Location = new global::System.Drawing.Point(8, 322);
        this.parameterSectionSeg3.Name = "parameterSectionSeg3";
        this.parameterSectionSeg3.PaddingInner = new global::System.Windows.Forms.Padding(16, 8, 8, 16);
        this.parameterSectionSeg3.RootPathProvider = this.panelSegmentDiag;
        this.parameterSectionSeg3.Size = new global::System.Drawing.Size(696, 157);
        this.parameterSectionSeg3.TabIndex = 2;
        // 
        // advancedPanel3
        // 
        this.advancedPanel3.AutoSize = true;
        this.advancedPanel3.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.advancedPanel3.Controls.Add(this.universalLabel4);
        this.advancedPanel3.Controls.Add(this.flagsStatusList3);
        this.advancedPanel3.Controls.Add(this.universalLabel5);
        this.advancedPanel3.Controls.Add(this.universalLabel6);
        this.advancedPanel3.Controls.Add(this.universalLabelTag3);
        this.advancedPanel3.Controls.Add(this.enumPicturebox2);
        this.advancedPanel3.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.advancedPanel3.Location = new global::System.Drawing.Point(16, 21);
        this.advancedPanel3.Name = "advancedPanel3";
        this.advancedPanel3.Padding = new global::System.Windows.Forms.Padding(0, 0, 416, 0);
        this.advancedPanel3.Size = new global::System.Drawing.Size(672, 120);
        this.advancedPanel3.TabIndex = 1;
        // 
        // universalLabel4
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel4, true); 
        this.universalLabel4.AutoSize = true;
        this.universalLabel4.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MAX_RETRIES_IN_LAST_CYCLE");
        this.universalLabel4.DataPathValid = true;
        this.universalLabel4.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel4.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel4.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel4.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel4.LabelSettings.Width = 120;
        this.universalLabel4.Location = new global::System.Drawing.Point(0, 96);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel4, true);
        this.universalLabel4.Name = "universalLabel4";
        this.universalLabel4.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel4.RootPathProvider = this.parameterSectionSeg3;
        this.universalLabel4.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel4.TabIndex = 4;
        // 
        // flagsStatusList3
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.flagsStatusList3, true); 
        this.flagsStatusList3.AutoSize = true;
        this.flagsStatusList3.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("DIAGNOSIS");
        this.flagsStatusList3.DataPathValid = true;
        this.flagsStatusList3.EnumImageVisibility = global::PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.@Unchecked;
        this.flagsStatusList3.LabelSettings.Width = 80;
        this.flagsStatusList3.LineAlignment = global::PrireLin.Components.GUI.NativeControls.VerticalAlignment.@Center;
        this.flagsStatusList3.Location = new global::System.Drawing.Point(320, 0);
        this.guiManager.SetManagedByGuiFramework(this.flagsStatusList3, true);
        this.flagsStatusList3.Name = "flagsStatusList3";
        this.flagsStatusList3.RootPathProvider = this.parameterSectionSeg3;
        this.flagsStatusList3.Size = new global::System.Drawing.Size(352, 16);
        this.flagsStatusList3.StatusListOptions.CheckedImage = ((global::System.Drawing.Bitmap)(resources.GetObject("flagsStatusList3.StatusListOptions.CheckedImage")));
        this.flagsStatusList3.StatusListOptions.ItemSpacing = 1;
        this.flagsStatusList3.StatusListOptions.Size = new global::System.Drawing.Size(240, 0);
        this.flagsStatusList3.StatusListOptions.UncheckedImage = ((global::System.Drawing.Bitmap)(resources.GetObject("flagsStatusList3.StatusListOptions.UncheckedImage")));
        this.flagsStatusList3.TabIndex = 2;
        // 
        // universalLabel5
        // 
        this.universalLabel5.AddUnitToValue = true;
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel5, true); 
        this.universalLabel5.AutoSize = true;
        this.universalLabel5.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MBP_CYCLE_TIME");
        this.universalLabel5.DataPathValid = true;
        this.universalLabel5.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel5.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel5.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel5.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel5.LabelSettings.Width = 120;
        this.universalLabel5.Location = new global::System.Drawing.Point(0, 72);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel5, true);
        this.universalLabel5.Name = "universalLabel5";
        this.universalLabel5.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel5.RootPathProvider = this.parameterSectionSeg3;
        this.universalLabel5.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel5.TabIndex = 3;
        // 
        // universalLabel6
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel6, true); 
        this.universalLabel6.AutoSize = true;
        this.universalLabel6.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("NUMBER_OF_DEVICES");
        this.universalLabel6.DataPathValid = true;
        this.universalLabel6.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel6.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel6.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel6.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel6.LabelSettings.Width = 120;
        this.universalLabel6.Location = new global::System.Drawing.Point(0, 48);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel6, true);
        this.universalLabel6.Name = "universalLabel6";
        this.universalLabel6.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel6.RootPathProvider = this.parameterSectionSeg3;
        this.universalLabel6.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel6.TabIndex = 2;
        // 
        // universalLabelTag3
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelTag3, true); 
        this.universalLabelTag3.AutoSize = true;
        this.universalLabelTag3.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("TAG");
        this.universalLabelTag3.DataPathValid = true;
        this.universalLabelTag3.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabelTag3.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabelTag3.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabelTag3.LabelSettings.Width = 120;
        this.universalLabelTag3.Location = new global::System.Drawing.Point(0, 24);
        this.guiManager.SetManagedByGuiFramework(this.universalLabelTag3, true);
        this.universalLabelTag3.Name = "universalLabelTag3";
        this.universalLabelTag3.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabelTag3.RootPathProvider = this.parameterSectionSeg3;
        this.universalLabelTag3.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabelTag3.TabIndex = 1;
        // 
        // enumPicturebox2
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumPicturebox2, true); 
        this.enumPicturebox2.AutoSize = true;
        this.enumPicturebox2.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("SummaryStatus");
        this.enumPicturebox2.DataPathValid = true;
        this.enumPicturebox2.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.enumPicturebox2.LabelSettings.Width = 120;
        this.enumPicturebox2.Location = new global::System.Drawing.Point(0, 0);
        this.guiManager.SetManagedByGuiFramework(this.enumPicturebox2, true);
        this.enumPicturebox2.Name = "enumPicturebox2";
        this.enumPicturebox2.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.enumPicturebox2.RootPathProvider = this.parameterSectionSeg3;
        this.enumPicturebox2.Size = new global::System.Drawing.Size(256, 24);
        this.enumPicturebox2.TabIndex = 0;
        // 
        // parameterSectionSeg2
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionSeg2, true); 
        this.parameterSectionSeg2.AutoSize = true;
        this.parameterSectionSeg2.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.parameterSectionSeg2.Controls.Add(this.advancedPanel2);
        this.parameterSectionSeg2.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("Segment[1]");
        this.parameterSectionSeg2.DataPathValid = true;
        this.parameterSectionSeg2.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.parameterSectionSeg2.HeaderCaption.FontStyle = global::System.Drawing.FontStyle.Bold;
        this.parameterSectionSeg2.HeaderCaption.Text = "PA Segment 2";
        this.parameterSectionSeg2.Location = new global::System.Drawing.Point(8, 165);
        this.parameterSectionSeg2.Name = "parameterSectionSeg2";
        this.parameterSectionSeg2.PaddingInner = new global::System.Windows.Forms.Padding(16, 8, 8, 16);
        this.parameterSectionSeg2.RootPathProvider = this.panelSegmentDiag;
        this.parameterSectionSeg2.Size = new global::System.Drawing.Size(696, 157);
        this.parameterSectionSeg2.TabIndex = 1;
        // 
        // advancedPanel2
        // 
        this.advancedPanel2.AutoSize = true;
        this.advancedPanel2.AutoSizeDirection = global::PrireLin.Components.GUI.NativeControls.AutoSizeDirection.@Vertical;
        this.advancedPanel2.Controls.Add(this.universalLabel1);
        this.advancedPanel2.Controls.Add(this.universalLabel2);
        this.advancedPanel2.Controls.Add(this.flagsStatusList2);
        this.advancedPanel2.Controls.Add(this.universalLabel3);
        this.advancedPanel2.Controls.Add(this.universalLabelTag2);
        this.advancedPanel2.Controls.Add(this.enumPicturebox1);
        this.advancedPanel2.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.advancedPanel2.Location = new global::System.Drawing.Point(16, 21);
        this.advancedPanel2.Name = "advancedPanel2";
        this.advancedPanel2.Padding = new global::System.Windows.Forms.Padding(0, 0, 416, 0);
        this.advancedPanel2.Size = new global::System.Drawing.Size(672, 120);
        this.advancedPanel2.TabIndex = 1;
        // 
        // universalLabel1
        // 
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel1, true); 
        this.universalLabel1.AutoSize = true;
        this.universalLabel1.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MAX_RETRIES_IN_LAST_CYCLE");
        this.universalLabel1.DataPathValid = true;
        this.universalLabel1.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
        this.universalLabel1.Dock = global::System.Windows.Forms.DockStyle.@Top;
        this.universalLabel1.LabelOptions.Size = new global::System.Drawing.Size(104, 13);
        this.universalLabel1.LabelOptions.TextAlign = global::PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.@Right;
        this.universalLabel1.LabelSettings.Width = 120;
        this.universalLabel1.Location = new global::System.Drawing.Point(0, 96);
        this.guiManager.SetManagedByGuiFramework(this.universalLabel1, true);
        this.universalLabel1.Name = "universalLabel1";
        this.universalLabel1.Padding = new global::PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
        this.universalLabel1.RootPathProvider = this.parameterSectionSeg2;
        this.universalLabel1.Size = new global::System.Drawing.Size(256, 24);
        this.universalLabel1.TabIndex = 4;
        // 
        // universalLabel2
        // 
        this.universalLabel2.AddUnitToValue = true;
this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel2, true); 
        this.universalLabel2.AutoSize = true;
        this.universalLabel2.DataPath = new global::PrireLin.Frameworks.GUIBase.DataPath("MBP_CYCLE_TIME");
        this.universalLabel2.DataPathValid = true;
        this.universalLabel2.DataType = global::PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.@Integer;
    }
}}
