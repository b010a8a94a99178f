/*
 * Sets up the navigation task pane, its page panels, and the data-bound labels, text boxes and
 * status lists on each page.
 */
namespace Zenlavex.Components.OnlineGui
{
  public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
  {
    /// <summary>
    /// Loads the checked and unchecked status bitmaps from the form's resources.
    /// </summary>
    private void InitializeComponentPart3()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zenlavex.Components.OnlineGui.OnlineGui));
      //universalLabel2
      this.universalLabel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabel2.LabelOptions.Size = new System.Drawing.Size(104, 13);
      this.universalLabel2.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabel2.LabelSettings.Width = 120;
      this.universalLabel2.Location = new System.Drawing.Point(0, 72);
      this.guiManager.SetManagedByGuiFramework(this.universalLabel2, true);
      this.universalLabel2.Name = "universalLabel2";
      this.universalLabel2.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabel2.RootPathProvider = this.parameterSectionSeg2;
      this.universalLabel2.Size = new System.Drawing.Size(256, 24);
      this.universalLabel2.TabIndex = 3;
      //flagsStatusList2
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.flagsStatusList2, true);
      this.flagsStatusList2.AutoSize = true;
      this.flagsStatusList2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DIAGNOSIS");
      this.flagsStatusList2.DataPathValid = true;
      this.flagsStatusList2.EnumImageVisibility = PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.CheckedAndUnchecked;
      this.flagsStatusList2.LabelSettings.Width = 80;
      this.flagsStatusList2.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Middle;
      this.flagsStatusList2.Location = new System.Drawing.Point(320, 0);
      this.guiManager.SetManagedByGuiFramework(this.flagsStatusList2, true);
      this.flagsStatusList2.Name = "flagsStatusList2";
      this.flagsStatusList2.RootPathProvider = this.parameterSectionSeg2;
      this.flagsStatusList2.Size = new System.Drawing.Size(352, 16);
      this.flagsStatusList2.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("flagsStatusList2.StatusListOptions.CheckedImage")));
      this.flagsStatusList2.StatusListOptions.ItemSpacing = 1;
      this.flagsStatusList2.StatusListOptions.Size = new System.Drawing.Size(240, 0);
      this.flagsStatusList2.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("flagsStatusList2.StatusListOptions.UncheckedImage")));
      this.flagsStatusList2.TabIndex = 2;
      //universalLabel3
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabel3, true);
      this.universalLabel3.AutoSize = true;
      this.universalLabel3.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("NUMBER_OF_DEVICES");
      this.universalLabel3.DataPathValid = true;
      this.universalLabel3.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
      this.universalLabel3.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabel3.LabelOptions.Size = new System.Drawing.Size(104, 13);
      this.universalLabel3.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabel3.LabelSettings.Width = 120;
      this.universalLabel3.Location = new System.Drawing.Point(0, 48);
      this.guiManager.SetManagedByGuiFramework(this.universalLabel3, true);
      this.universalLabel3.Name = "universalLabel3";
      this.universalLabel3.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabel3.RootPathProvider = this.parameterSectionSeg2;
      this.universalLabel3.Size = new System.Drawing.Size(256, 24);
      this.universalLabel3.TabIndex = 2;
      //universalLabelTag2
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelTag2, true);
      this.universalLabelTag2.AutoSize = true;
      this.universalLabelTag2.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TAG");
      this.universalLabelTag2.DataPathValid = true;
      this.universalLabelTag2.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelTag2.LabelOptions.Size = new System.Drawing.Size(104, 13);
      this.universalLabelTag2.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabelTag2.LabelSettings.Width = 120;
      this.universalLabelTag2.Location = new System.Drawing.Point(0, 24);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelTag2, true);
      this.universalLabelTag2.Name = "universalLabelTag2";
      this.universalLabelTag2.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelTag2.RootPathProvider = this.parameterSectionSeg2;
      this.universalLabelTag2.Size = new System.Drawing.Size(256, 24);
      this.universalLabelTag2.TabIndex = 1;
      //enumPicturebox1
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumPicturebox1, true);
      this.enumPicturebox1.AutoSize = true;
      this.enumPicturebox1.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SummaryStatus");
      this.enumPicturebox1.DataPathValid = true;
      this.enumPicturebox1.Dock = System.Windows.Forms.DockStyle.Top;
      this.enumPicturebox1.LabelSettings.Width = 120;
      this.enumPicturebox1.Location = new System.Drawing.Point(0, 0);
      this.guiManager.SetManagedByGuiFramework(this.enumPicturebox1, true);
      this.enumPicturebox1.Name = "enumPicturebox1";
      this.enumPicturebox1.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.enumPicturebox1.RootPathProvider = this.parameterSectionSeg2;
      this.enumPicturebox1.Size = new System.Drawing.Size(256, 24);
      this.enumPicturebox1.TabIndex = 0;
      //taskPane
      this.taskPane.AutoScroll = true;
      this.taskPane.AutoScrollMargin = new System.Drawing.Size(12, 12);
      this.taskPane.Dock = System.Windows.Forms.DockStyle.Left;
      this.taskPane.Expandos.AddRange(new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando[] {
            this.taskPanelExpando,
            this.relatedFunctionsExpando});
      this.taskPane.Location = new System.Drawing.Point(0, 0);
      this.taskPane.Name = "taskPane";
      this.taskPane.PreSelectedTaskItem = this.taskItemSysOverview;
      this.taskPane.Size = new System.Drawing.Size(200, 517);
      this.taskPane.TabIndex = 0;
      this.taskPane.Text = "taskPane1";
      this.taskPane.BeforeAssignedControlSwitch += new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventHandler(this.taskPane_BeforeAssignedControlSwitch);
      //taskPanelExpando
      this.taskPanelExpando.AutoLayout = true;
      this.taskPanelExpando.CanCollapse = false;
      this.taskPanelExpando.Items.Add(this.taskItemSysOverview);
      this.taskPanelExpando.Items.Add(this.taskItemIaM);
      this.taskPanelExpando.Items.Add(this.taskItemSysDiag);
      this.taskPanelExpando.Items.Add(this.taskItemSegDiag);
      this.taskPanelExpando.Items.Add(this.taskItemRedPartner);
      this.taskPanelExpando.Items.Add(this.taskItemExpertSettings);
      this.taskPanelExpando.Items.Add(this.taskItemInternalParameters);
      this.taskPanelExpando.Items.Add(this.taskItemLogbook);
      this.taskPanelExpando.Location = new System.Drawing.Point(12, 12);
      this.taskPanelExpando.Name = "taskPanelExpando";
      this.taskPanelExpando.Size = new System.Drawing.Size(176, 401);
      this.taskPanelExpando.SizeMode = PrireLin.Components.GUI.NativeControls.XPExplorerBar.ExpandoSizeMode.AutoSize;
      this.taskPanelExpando.SpecialGroup = true;
      this.taskPanelExpando.TabIndex = 0;
      this.taskPanelExpando.Text = "Navigation";
      //taskItemSysOverview
      this.taskItemSysOverview.AssignedControl = this.panelSystemOverview;
      this.taskItemSysOverview.CanBeSelected = true;
      this.taskItemSysOverview.Location = new System.Drawing.Point(13, 33);
      this.taskItemSysOverview.Name = "taskItemSysOverview";
      this.taskItemSysOverview.Size = new System.Drawing.Size(150, 16);
      this.taskItemSysOverview.TabIndex = 0;
      this.taskItemSysOverview.Text = "System Overview";
      this.taskItemSysOverview.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      //taskItemIaM
      this.taskItemIaM.AssignedControl = this.panelIaM;
      this.taskItemIaM.CanBeSelected = true;
      this.taskItemIaM.Location = new System.Drawing.Point(13, 53);
      this.taskItemIaM.Name = "taskItemIaM";
      this.taskItemIaM.Size = new System.Drawing.Size(150, 26);
      this.taskItemIaM.TabIndex = 1;
      this.taskItemIaM.Text = "Identification & Maintenance";
      this.taskItemIaM.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      //panelIaM
      this.panelIaM.AutoScroll = true;
      this.panelIaM.Controls.Add(this.dataPathPanelLayoutIuM);
      this.panelIaM.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelIaM.Location = new System.Drawing.Point(205, 0);
      this.panelIaM.Name = "panelIaM";
      this.panelIaM.Size = new System.Drawing.Size(841, 517);
      this.panelIaM.TabIndex = 4;
      this.panelIaM.VisibleChanged += new System.EventHandler(this.PanelVisibleChanged);
      //dataPathPanelLayoutIuM
      this.dataPathPanelLayoutIuM.AutoSize = true;
      this.dataPathPanelLayoutIuM.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.dataPathPanelLayoutIuM.Controls.Add(this.parameterSectionDevMetrics);
      this.dataPathPanelLayoutIuM.Controls.Add(this.parameterSectionInstallParams);
      this.dataPathPanelLayoutIuM.Location = new System.Drawing.Point(0, 0);
      this.dataPathPanelLayoutIuM.Name = "dataPathPanelLayoutIuM";
      this.dataPathPanelLayoutIuM.Padding = new System.Windows.Forms.Padding(8);
      this.dataPathPanelLayoutIuM.Size = new System.Drawing.Size(448, 350);
      this.dataPathPanelLayoutIuM.TabIndex = 0;
      //parameterSectionDevMetrics
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionDevMetrics, true);
      this.parameterSectionDevMetrics.AutoSize = true;
      this.parameterSectionDevMetrics.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.parameterSectionDevMetrics.Controls.Add(this.universalLabelSerial);
      this.parameterSectionDevMetrics.Controls.Add(this.universalLabelORDERID);
      this.parameterSectionDevMetrics.Controls.Add(this.universalLabelSW_REV);
      this.parameterSectionDevMetrics.Controls.Add(this.universalLabelST_REV);
      this.parameterSectionDevMetrics.Controls.Add(this.universalLabelInformation);
      this.parameterSectionDevMetrics.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("IdentificationMaintenance");
      this.parameterSectionDevMetrics.DataPathValid = true;
      this.parameterSectionDevMetrics.Dock = System.Windows.Forms.DockStyle.Top;
      this.parameterSectionDevMetrics.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.parameterSectionDevMetrics.HeaderCaption.Text = "Device Metrics";
      this.parameterSectionDevMetrics.Location = new System.Drawing.Point(8, 185);
      this.parameterSectionDevMetrics.Name = "parameterSectionDevMetrics";
      this.parameterSectionDevMetrics.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.parameterSectionDevMetrics.RootPathProvider = this.panelIaM;
      this.parameterSectionDevMetrics.Size = new System.Drawing.Size(432, 157);
      this.parameterSectionDevMetrics.TabIndex = 1;
      //universalLabelSerial
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelSerial, true);
      this.universalLabelSerial.AutoSize = true;
      this.universalLabelSerial.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SERIAL_NUMBER");
      this.universalLabelSerial.DataPathValid = true;
      this.universalLabelSerial.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelSerial.LabelOptions.Size = new System.Drawing.Size(218, 13);
      this.universalLabelSerial.Location = new System.Drawing.Point(16, 117);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelSerial, true);
      this.universalLabelSerial.Name = "universalLabelSerial";
      this.universalLabelSerial.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelSerial.RootPathProvider = this.parameterSectionDevMetrics;
      this.universalLabelSerial.Size = new System.Drawing.Size(400, 24);
      this.universalLabelSerial.TabIndex = 5;
      //universalLabelORDERID
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelORDERID, true);
      this.universalLabelORDERID.AutoSize = true;
      this.universalLabelORDERID.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ORDER_ID");
      this.universalLabelORDERID.DataPathValid = true;
      this.universalLabelORDERID.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelORDERID.LabelOptions.Size = new System.Drawing.Size(218, 13);
      this.universalLabelORDERID.Location = new System.Drawing.Point(16, 93);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelORDERID, true);
      this.universalLabelORDERID.Name = "universalLabelORDERID";
      this.universalLabelORDERID.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelORDERID.RootPathProvider = this.parameterSectionDevMetrics;
      this.universalLabelORDERID.Size = new System.Drawing.Size(400, 24);
      this.universalLabelORDERID.TabIndex = 4;
      //universalLabelSW_REV
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelSW_REV, true);
      this.universalLabelSW_REV.AutoSize = true;
      this.universalLabelSW_REV.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SOFTWARE_REVISION");
      this.universalLabelSW_REV.DataPathValid = true;
      this.universalLabelSW_REV.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelSW_REV.LabelOptions.Size = new System.Drawing.Size(218, 13);
      this.universalLabelSW_REV.Location = new System.Drawing.Point(16, 69);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelSW_REV, true);
      this.universalLabelSW_REV.Name = "universalLabelSW_REV";
      this.universalLabelSW_REV.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelSW_REV.RootPathProvider = this.parameterSectionDevMetrics;
      this.universalLabelSW_REV.Size = new System.Drawing.Size(400, 24);
      this.universalLabelSW_REV.TabIndex = 3;
      //universalLabelST_REV
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelST_REV, true);
      this.universalLabelST_REV.AutoSize = true;
      this.universalLabelST_REV.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("ST_REV");
      this.universalLabelST_REV.DataPathValid = true;
      this.universalLabelST_REV.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Integer;
      this.universalLabelST_REV.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelST_REV.LabelOptions.Size = new System.Drawing.Size(218, 13);
      this.universalLabelST_REV.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabelST_REV.Location = new System.Drawing.Point(16, 45);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelST_REV, true);
      this.universalLabelST_REV.Name = "universalLabelST_REV";
      this.universalLabelST_REV.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelST_REV.RootPathProvider = this.parameterSectionDevMetrics;
      this.universalLabelST_REV.Size = new System.Drawing.Size(400, 24);
      this.universalLabelST_REV.TabIndex = 2;
      //universalLabelInformation
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelInformation, true);
      this.universalLabelInformation.AutoSize = true;
      this.universalLabelInformation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Sk3DeviceInformation.INFORMATION");
      this.universalLabelInformation.DataPathValid = true;
      this.universalLabelInformation.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
      this.universalLabelInformation.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelInformation.LabelOptions.Size = new System.Drawing.Size(218, 13);
      this.universalLabelInformation.Location = new System.Drawing.Point(16, 21);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelInformation, true);
      this.universalLabelInformation.Name = "universalLabelInformation";
      this.universalLabelInformation.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelInformation.RootPathProvider = this.panelIaM;
      this.universalLabelInformation.Size = new System.Drawing.Size(400, 24);
      this.universalLabelInformation.TabIndex = 1;
      //parameterSectionInstallParams
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionInstallParams, true);
      this.parameterSectionInstallParams.AutoSize = true;
      this.parameterSectionInstallParams.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.parameterSectionInstallParams.Controls.Add(this.stringTextboxLocation);
      this.parameterSectionInstallParams.Controls.Add(this.stringTextboxInstallDate);
      this.parameterSectionInstallParams.Controls.Add(this.stringTextboxSignature);
      this.parameterSectionInstallParams.Controls.Add(this.stringTextboxDescriptor);
      this.parameterSectionInstallParams.Controls.Add(this.stringTextboxTag);
      this.parameterSectionInstallParams.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("IdentificationMaintenance");
      this.parameterSectionInstallParams.DataPathValid = true;
      this.parameterSectionInstallParams.Dock = System.Windows.Forms.DockStyle.Top;
      this.parameterSectionInstallParams.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.parameterSectionInstallParams.HeaderCaption.Text = "Installation Parameters";
      this.parameterSectionInstallParams.Location = new System.Drawing.Point(8, 8);
      this.parameterSectionInstallParams.Name = "parameterSectionInstallParams";
      this.parameterSectionInstallParams.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.parameterSectionInstallParams.RootPathProvider = this.panelIaM;
      this.parameterSectionInstallParams.Size = new System.Drawing.Size(432, 177);
      this.parameterSectionInstallParams.TabIndex = 0;
      //stringTextboxLocation
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.stringTextboxLocation, true);
      this.stringTextboxLocation.AutoSize = true;
      this.stringTextboxLocation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("LOCATION");
      this.stringTextboxLocation.DataPathValid = true;
      this.stringTextboxLocation.Dock = System.Windows.Forms.DockStyle.Top;
      this.stringTextboxLocation.Location = new System.Drawing.Point(16, 133);
      this.guiManager.SetManagedByGuiFramework(this.stringTextboxLocation, true);
      this.stringTextboxLocation.Name = "stringTextboxLocation";
      this.stringTextboxLocation.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.stringTextboxLocation.RootPathProvider = this.parameterSectionInstallParams;
      this.stringTextboxLocation.Size = new System.Drawing.Size(400, 28);
      this.stringTextboxLocation.TabIndex = 5;
      this.stringTextboxLocation.TextboxOptions.Size = new System.Drawing.Size(218, 20);
      //stringTextboxInstallDate
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.stringTextboxInstallDate, true);
      this.stringTextboxInstallDate.AutoSize = true;
      this.stringTextboxInstallDate.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("INSTALL_DATE");
      this.stringTextboxInstallDate.DataPathValid = true;
      this.stringTextboxInstallDate.Dock = System.Windows.Forms.DockStyle.Top;
      this.stringTextboxInstallDate.Location = new System.Drawing.Point(16, 105);
      this.guiManager.SetManagedByGuiFramework(this.stringTextboxInstallDate, true);
      this.stringTextboxInstallDate.Name = "stringTextboxInstallDate";
      this.stringTextboxInstallDate.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.stringTextboxInstallDate.RootPathProvider = this.parameterSectionInstallParams;
      this.stringTextboxInstallDate.Size = new System.Drawing.Size(400, 28);
      this.stringTextboxInstallDate.TabIndex = 4;
      this.stringTextboxInstallDate.TextboxOptions.Size = new System.Drawing.Size(218, 20);
      //stringTextboxSignature
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.stringTextboxSignature, true);
      this.stringTextboxSignature.AutoSize = true;
      this.stringTextboxSignature.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIGNATURE");
      this.stringTextboxSignature.DataPathValid = true;
      this.stringTextboxSignature.Dock = System.Windows.Forms.DockStyle.Top;
      this.stringTextboxSignature.Location = new System.Drawing.Point(16, 77);
      this.guiManager.SetManagedByGuiFramework(this.stringTextboxSignature, true);
      this.stringTextboxSignature.Name = "stringTextboxSignature";
      this.stringTextboxSignature.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.stringTextboxSignature.RootPathProvider = this.parameterSectionInstallParams;
      this.stringTextboxSignature.Size = new System.Drawing.Size(400, 28);
      this.stringTextboxSignature.TabIndex = 3;
      this.stringTextboxSignature.TextboxOptions.Size = new System.Drawing.Size(218, 20);
      //stringTextboxDescriptor
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.stringTextboxDescriptor, true);
      this.stringTextboxDescriptor.AutoSize = true;
      this.stringTextboxDescriptor.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DESCRIPTOR");
      this.stringTextboxDescriptor.DataPathValid = true;
      this.stringTextboxDescriptor.Dock = System.Windows.Forms.DockStyle.Top;
      this.stringTextboxDescriptor.Location = new System.Drawing.Point(16, 49);
      this.guiManager.SetManagedByGuiFramework(this.stringTextboxDescriptor, true);
      this.stringTextboxDescriptor.Name = "stringTextboxDescriptor";
      this.stringTextboxDescriptor.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.stringTextboxDescriptor.RootPathProvider = this.parameterSectionInstallParams;
      this.stringTextboxDescriptor.Size = new System.Drawing.Size(400, 28);
      this.stringTextboxDescriptor.TabIndex = 2;
      this.stringTextboxDescriptor.TextboxOptions.Size = new System.Drawing.Size(218, 20);
      //stringTextboxTag
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.stringTextboxTag, true);
      this.stringTextboxTag.AutoSize = true;
      this.stringTextboxTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Sk3DeviceInformation.TAG");
      this.stringTextboxTag.DataPathValid = true;
      this.stringTextboxTag.Dock = System.Windows.Forms.DockStyle.Top;
      this.stringTextboxTag.Location = new System.Drawing.Point(16, 21);
      this.guiManager.SetManagedByGuiFramework(this.stringTextboxTag, true);
      this.stringTextboxTag.Name = "stringTextboxTag";
      this.stringTextboxTag.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.stringTextboxTag.RootPathProvider = this.panelIaM;
      this.stringTextboxTag.Size = new System.Drawing.Size(400, 28);
      this.stringTextboxTag.TabIndex = 1;
      this.stringTextboxTag.TextboxOptions.Size = new System.Drawing.Size(218, 20);
      //taskItemSysDiag
      this.taskItemSysDiag.AssignedControl = this.panelSystemDiagnosis;
      this.taskItemSysDiag.CanBeSelected = true;
      this.taskItemSysDiag.Location = new System.Drawing.Point(13, 83);
      this.taskItemSysDiag.Name = "taskItemSysDiag";
      this.taskItemSysDiag.Size = new System.Drawing.Size(150, 16);
      this.taskItemSysDiag.TabIndex = 2;
      this.taskItemSysDiag.Text = "System Diagnosis";
      this.taskItemSysDiag.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      //panelSystemDiagnosis
      this.panelSystemDiagnosis.AutoScroll = true;
      this.panelSystemDiagnosis.Controls.Add(this.dataPathPanelLayoutSysDiag);
      this.panelSystemDiagnosis.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelSystemDiagnosis.Location = new System.Drawing.Point(205, 0);
      this.panelSystemDiagnosis.Name = "panelSystemDiagnosis";
      this.panelSystemDiagnosis.Size = new System.Drawing.Size(841, 517);
      this.panelSystemDiagnosis.TabIndex = 2;
      this.panelSystemDiagnosis.VisibleChanged += new System.EventHandler(this.PanelVisibleChanged);
      //dataPathPanelLayoutSysDiag
      this.dataPathPanelLayoutSysDiag.AutoSize = true;
      this.dataPathPanelLayoutSysDiag.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.dataPathPanelLayoutSysDiag.Controls.Add(this.parameterSectionDetailSysDiag);
      this.dataPathPanelLayoutSysDiag.Location = new System.Drawing.Point(0, 0);
      this.dataPathPanelLayoutSysDiag.Name = "dataPathPanelLayoutSysDiag";
      this.dataPathPanelLayoutSysDiag.Padding = new System.Windows.Forms.Padding(8);
      this.dataPathPanelLayoutSysDiag.Size = new System.Drawing.Size(560, 125);
      this.dataPathPanelLayoutSysDiag.TabIndex = 0;
      //parameterSectionDetailSysDiag
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionDetailSysDiag, true);
      this.parameterSectionDetailSysDiag.AutoSize = true;
      this.parameterSectionDetailSysDiag.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.parameterSectionDetailSysDiag.Controls.Add(this.flagsStatusList5);
      this.parameterSectionDetailSysDiag.Controls.Add(this.enumPictureboxSummarySystemDiag);
      this.parameterSectionDetailSysDiag.DataPathValid = true;
      this.parameterSectionDetailSysDiag.Dock = System.Windows.Forms.DockStyle.Top;
      this.parameterSectionDetailSysDiag.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.parameterSectionDetailSysDiag.HeaderCaption.Text = "Detailed System Diagnosis";
      this.parameterSectionDetailSysDiag.Location = new System.Drawing.Point(8, 8);
      this.parameterSectionDetailSysDiag.Name = "parameterSectionDetailSysDiag";
      this.parameterSectionDetailSysDiag.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.parameterSectionDetailSysDiag.RootPathProvider = this.panelSystemDiagnosis;
      this.parameterSectionDetailSysDiag.Size = new System.Drawing.Size(544, 109);
      this.parameterSectionDetailSysDiag.TabIndex = 0;
      //flagsStatusList5
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.flagsStatusList5, true);
      this.flagsStatusList5.AutoSize = true;
      this.flagsStatusList5.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SystemDiagnosis.DIAGNOSIS");
      this.flagsStatusList5.DataPathValid = true;
      this.flagsStatusList5.Dock = System.Windows.Forms.DockStyle.Top;
      this.flagsStatusList5.EnumImageVisibility = PrireLin.Frameworks.GUIBase.StandardControls.FlagsStatusListEnumImageVisibility.CheckedAndUnchecked;
      this.flagsStatusList5.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Middle;
      this.flagsStatusList5.Location = new System.Drawing.Point(16, 69);
      this.guiManager.SetManagedByGuiFramework(this.flagsStatusList5, true);
      this.flagsStatusList5.Name = "flagsStatusList5";
      this.flagsStatusList5.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.flagsStatusList5.RootPathProvider = this.panelSystemDiagnosis;
      this.flagsStatusList5.Size = new System.Drawing.Size(512, 24);
      this.flagsStatusList5.StatusListOptions.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("flagsStatusList5.StatusListOptions.CheckedImage")));
      this.flagsStatusList5.StatusListOptions.ItemSpacing = 1;
      this.flagsStatusList5.StatusListOptions.Size = new System.Drawing.Size(330, 0);
      this.flagsStatusList5.StatusListOptions.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("flagsStatusList5.StatusListOptions.UncheckedImage")));
      this.flagsStatusList5.TabIndex = 2;
      //enumPictureboxSummarySystemDiag
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.enumPictureboxSummarySystemDiag, true);
      this.enumPictureboxSummarySystemDiag.AutoSize = true;
      this.enumPictureboxSummarySystemDiag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SystemDiagnosis.SummaryStatus");
      this.enumPictureboxSummarySystemDiag.DataPathValid = true;
      this.enumPictureboxSummarySystemDiag.Dock = System.Windows.Forms.DockStyle.Top;
      this.enumPictureboxSummarySystemDiag.Location = new System.Drawing.Point(16, 21);
      this.guiManager.SetManagedByGuiFramework(this.enumPictureboxSummarySystemDiag, true);
      this.enumPictureboxSummarySystemDiag.Name = "enumPictureboxSummarySystemDiag";
      this.enumPictureboxSummarySystemDiag.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 32);
      this.enumPictureboxSummarySystemDiag.PictureboxOptions.Size = new System.Drawing.Size(16, 0);
      this.enumPictureboxSummarySystemDiag.Size = new System.Drawing.Size(512, 48);
      this.enumPictureboxSummarySystemDiag.TabIndex = 1;
      //taskItemSegDiag
      this.taskItemSegDiag.AssignedControl = this.panelSegmentDiag;
      this.taskItemSegDiag.CanBeSelected = true;
      this.taskItemSegDiag.Location = new System.Drawing.Point(13, 103);
      this.taskItemSegDiag.Name = "taskItemSegDiag";
      this.taskItemSegDiag.Size = new System.Drawing.Size(150, 16);
      this.taskItemSegDiag.TabIndex = 3;
      this.taskItemSegDiag.Text = "Segment Diagnosis";
      this.taskItemSegDiag.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      //taskItemRedPartner
      this.taskItemRedPartner.AssignedControl = this.panelRedDiag;
      this.taskItemRedPartner.CanBeSelected = true;
      this.taskItemRedPartner.Location = new System.Drawing.Point(13, 123);
      this.taskItemRedPartner.Name = "taskItemRedPartner";
      this.taskItemRedPartner.Size = new System.Drawing.Size(150, 26);
      this.taskItemRedPartner.TabIndex = 4;
      this.taskItemRedPartner.Text = "Redundancy Partner Diagnosis";
      this.taskItemRedPartner.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.taskItemRedPartner.Visible = false;
      //panelRedDiag
      this.panelRedDiag.AutoScroll = true;
      this.panelRedDiag.Controls.Add(this.dataPathPanelLayoutRedDiag);
      this.panelRedDiag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("RedundancyPartner");
      this.panelRedDiag.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelRedDiag.Location = new System.Drawing.Point(205, 0);
      this.panelRedDiag.Name = "panelRedDiag";
      this.panelRedDiag.Size = new System.Drawing.Size(841, 517);
      this.panelRedDiag.TabIndex = 7;
      this.panelRedDiag.VisibleChanged += new System.EventHandler(this.PanelVisibleChanged);
      //dataPathPanelLayoutRedDiag
      this.dataPathPanelLayoutRedDiag.AutoSize = true;
      this.dataPathPanelLayoutRedDiag.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.dataPathPanelLayoutRedDiag.Controls.Add(this.parameterSectionR_DevInfo);
      this.dataPathPanelLayoutRedDiag.Controls.Add(this.parameterSectionRedDiag);
      this.dataPathPanelLayoutRedDiag.Location = new System.Drawing.Point(0, 0);
      this.dataPathPanelLayoutRedDiag.Name = "dataPathPanelLayoutRedDiag";
      this.dataPathPanelLayoutRedDiag.Padding = new System.Windows.Forms.Padding(8);
      this.dataPathPanelLayoutRedDiag.Size = new System.Drawing.Size(560, 234);
      this.dataPathPanelLayoutRedDiag.TabIndex = 0;
      //parameterSectionR_DevInfo
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.parameterSectionR_DevInfo, true);
      this.parameterSectionR_DevInfo.AutoSize = true;
      this.parameterSectionR_DevInfo.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertically;
      this.parameterSectionR_DevInfo.Controls.Add(this.universalLabelR_SWREV);
      this.parameterSectionR_DevInfo.Controls.Add(this.universalLabelR_Serial);
      this.parameterSectionR_DevInfo.Controls.Add(this.universalLabelR_InstallDate);
      this.parameterSectionR_DevInfo.Controls.Add(this.universalLabelR_Information);
      this.parameterSectionR_DevInfo.Dock = System.Windows.Forms.DockStyle.Top;
      this.parameterSectionR_DevInfo.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.parameterSectionR_DevInfo.HeaderCaption.Text = "Device Information";
      this.parameterSectionR_DevInfo.Location = new System.Drawing.Point(8, 93);
      this.parameterSectionR_DevInfo.Name = "parameterSectionR_DevInfo";
      this.parameterSectionR_DevInfo.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
      this.parameterSectionR_DevInfo.Size = new System.Drawing.Size(544, 133);
      this.parameterSectionR_DevInfo.TabIndex = 1;
      //universalLabelR_SWREV
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelR_SWREV, true);
      this.universalLabelR_SWREV.AutoSize = true;
      this.universalLabelR_SWREV.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("R_SOFTWARE_REVISION");
      this.universalLabelR_SWREV.DataPathValid = true;
      this.universalLabelR_SWREV.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelR_SWREV.LabelOptions.Size = new System.Drawing.Size(330, 13);
      this.universalLabelR_SWREV.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabelR_SWREV.Location = new System.Drawing.Point(16, 93);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelR_SWREV, true);
      this.universalLabelR_SWREV.Name = "universalLabelR_SWREV";
      this.universalLabelR_SWREV.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelR_SWREV.RootPathProvider = this.panelRedDiag;
      this.universalLabelR_SWREV.Size = new System.Drawing.Size(512, 24);
      this.universalLabelR_SWREV.TabIndex = 4;
      //universalLabelR_Serial
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelR_Serial, true);
      this.universalLabelR_Serial.AutoSize = true;
      this.universalLabelR_Serial.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("R_SERIAL_NUMBER");
      this.universalLabelR_Serial.DataPathValid = true;
      this.universalLabelR_Serial.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelR_Serial.LabelOptions.Size = new System.Drawing.Size(330, 13);
      this.universalLabelR_Serial.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabelR_Serial.Location = new System.Drawing.Point(16, 69);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelR_Serial, true);
      this.universalLabelR_Serial.Name = "universalLabelR_Serial";
      this.universalLabelR_Serial.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelR_Serial.RootPathProvider = this.panelRedDiag;
      this.universalLabelR_Serial.Size = new System.Drawing.Size(512, 24);
      this.universalLabelR_Serial.TabIndex = 3;
      //universalLabelR_InstallDate
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelR_InstallDate, true);
      this.universalLabelR_InstallDate.AutoSize = true;
      this.universalLabelR_InstallDate.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("R_INSTALL_DATE");
      this.universalLabelR_InstallDate.DataPathValid = true;
      this.universalLabelR_InstallDate.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelR_InstallDate.LabelOptions.Size = new System.Drawing.Size(330, 13);
      this.universalLabelR_InstallDate.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabelR_InstallDate.Location = new System.Drawing.Point(16, 45);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelR_InstallDate, true);
      this.universalLabelR_InstallDate.Name = "universalLabelR_InstallDate";
      this.universalLabelR_InstallDate.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
      this.universalLabelR_InstallDate.RootPathProvider = this.panelRedDiag;
      this.universalLabelR_InstallDate.Size = new System.Drawing.Size(512, 24);
      this.universalLabelR_InstallDate.TabIndex = 2;
      //universalLabelR_Information
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.universalLabelR_Information, true);
      this.universalLabelR_Information.AutoSize = true;
      this.universalLabelR_Information.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("R_INFORMATION");
      this.universalLabelR_Information.DataPathValid = true;
      this.universalLabelR_Information.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
      this.universalLabelR_Information.Dock = System.Windows.Forms.DockStyle.Top;
      this.universalLabelR_Information.LabelOptions.Size = new System.Drawing.Size(330, 13);
      this.universalLabelR_Information.LabelOptions.TextAlign = PrireLin.Frameworks.GUIBase.ExtendedHorizontalAlignment.Left;
      this.universalLabelR_Information.Location = new System.Drawing.Point(16, 21);
      this.guiManager.SetManagedByGuiFramework(this.universalLabelR_Information, true);
    }
  }
}
