namespace RalveZo.Gui.Offline
{
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.StandardControls;
    using System.Drawing;
    using System.Windows.Forms;
    using Padding = System.Windows.Forms.Padding;

    public partial class OfflineGui
    {
        #region Component Designer generated code

        /// <summary>
        /// This was extracted from InitializeComponent.
        /// </summary>
        private void InitializeComponentPart2()
        {
            this.sectionDeviceDiagSettings.Controls.Add(this.diagEventSwitchConfiguratorDeviceBodyTempLow);
            this.sectionDeviceDiagSettings.Controls.Add(this.diagEventSwitchConfiguratorDeviceMemError);
            this.sectionDeviceDiagSettings.Controls.Add(this.diagEventSwitchConfiguratorDeviceHwError);
            this.sectionDeviceDiagSettings.Controls.Add(this.comboboxDeviceDiagnosticMode);
            this.sectionDeviceDiagSettings.Dock = DockStyle.Top;
            this.sectionDeviceDiagSettings.HeaderCaption.FontStyle = FontStyle.Bold;
            this.sectionDeviceDiagSettings.Location = new Point(8, 8);
            this.sectionDeviceDiagSettings.Name = "sectionDeviceDiagSettings";
            this.sectionDeviceDiagSettings.PaddingInner = new Padding(16, 8, 16, 16);
            this.sectionDeviceDiagSettings.Size = new Size(584, 359);
            this.sectionDeviceDiagSettings.TabIndex = 0;
            //
            // diagEventSwitchConfiguratorDeviceBodyTempHigh
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorDeviceBodyTempHigh, true);
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.AutoSize = true;
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.ConfigDataPath = "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_BODY_TEMP_HI";
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.DataPathValid = true;
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.Dock = DockStyle.Top;
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.Location = new Point(16, 269);
            this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorDeviceBodyTempHigh, true);
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.Name = "diagEventSwitchConfiguratorDeviceBodyTempHigh";
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.Padding = new Padding(0, 0, 0, 8);
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.RootPathProvider = this.dataPathProviderDevice;
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.Size = new Size(552, 74);
            this.diagEventSwitchConfiguratorDeviceBodyTempHigh.TabIndex = 5;
            //
            // diagEventSwitchConfiguratorDeviceBodyTempLow
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorDeviceBodyTempLow, true);
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.AutoSize = true;
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.ConfigDataPath = "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_BODY_TEMP_LO";
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.DataPathValid = true;
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.Dock = DockStyle.Top;
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.Location = new Point(16, 195);
            this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorDeviceBodyTempLow, true);
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.Name = "diagEventSwitchConfiguratorDeviceBodyTempLow";
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.Padding = new Padding(0, 0, 0, 8);
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.RootPathProvider = this.dataPathProviderDevice;
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.Size = new Size(552, 74);
            this.diagEventSwitchConfiguratorDeviceBodyTempLow.TabIndex = 4;
            //
            // diagEventSwitchConfiguratorDeviceMemError
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorDeviceMemError, true);
            this.diagEventSwitchConfiguratorDeviceMemError.AutoSize = true;
            this.diagEventSwitchConfiguratorDeviceMemError.ConfigDataPath = "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_MEM_ERR";
            this.diagEventSwitchConfiguratorDeviceMemError.DataPathValid = true;
            this.diagEventSwitchConfiguratorDeviceMemError.Dock = DockStyle.Top;
            this.diagEventSwitchConfiguratorDeviceMemError.Location = new Point(16, 121);
            this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorDeviceMemError, true);
            this.diagEventSwitchConfiguratorDeviceMemError.Name = "diagEventSwitchConfiguratorDeviceMemError";
            this.diagEventSwitchConfiguratorDeviceMemError.Padding = new Padding(0, 0, 0, 8);
            this.diagEventSwitchConfiguratorDeviceMemError.RootPathProvider = this.dataPathProviderDevice;
            this.diagEventSwitchConfiguratorDeviceMemError.Size = new Size(552, 74);
            this.diagEventSwitchConfiguratorDeviceMemError.TabIndex = 3;
            //
            // diagEventSwitchConfiguratorDeviceHwError
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.diagEventSwitchConfiguratorDeviceHwError, true);
            this.diagEventSwitchConfiguratorDeviceHwError.AutoSize = true;
            this.diagEventSwitchConfiguratorDeviceHwError.ConfigDataPath = "PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_HW_ERROR";
            this.diagEventSwitchConfiguratorDeviceHwError.DataPathValid = true;
            this.diagEventSwitchConfiguratorDeviceHwError.Dock = DockStyle.Top;
            this.diagEventSwitchConfiguratorDeviceHwError.Location = new Point(16, 47);
            this.guiManager.SetManagedByGuiFramework(this.diagEventSwitchConfiguratorDeviceHwError, true);
            this.diagEventSwitchConfiguratorDeviceHwError.Name = "diagEventSwitchConfiguratorDeviceHwError";
            this.diagEventSwitchConfiguratorDeviceHwError.Padding = new Padding(0, 0, 0, 8);
            this.diagEventSwitchConfiguratorDeviceHwError.RootPathProvider = this.dataPathProviderDevice;
            this.diagEventSwitchConfiguratorDeviceHwError.Size = new Size(552, 74);
            this.diagEventSwitchConfiguratorDeviceHwError.TabIndex = 2;
            //
            // comboboxDeviceDiagnosticMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxDeviceDiagnosticMode, true);
            this.comboboxDeviceDiagnosticMode.AutoSize = true;
            this.comboboxDeviceDiagnosticMode.ComboboxOptions.Size = new Size(340, 21);
            this.comboboxDeviceDiagnosticMode.DataPath = new DataPath("PhysicalBlock.COND_STATUS_DIAG");
            this.comboboxDeviceDiagnosticMode.DataPathValid = true;
            this.comboboxDeviceDiagnosticMode.Dock = DockStyle.Top;
            this.comboboxDeviceDiagnosticMode.LabelSettings.Width = 180;
            this.comboboxDeviceDiagnosticMode.Location = new Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxDeviceDiagnosticMode, true);
            this.comboboxDeviceDiagnosticMode.Name = "comboboxDeviceDiagnosticMode";
            this.comboboxDeviceDiagnosticMode.Padding = new Boundary(0, 0, 0, 16);
            this.comboboxDeviceDiagnosticMode.RootPathProvider = this.dataPathProviderDevice;
            this.comboboxDeviceDiagnosticMode.Size = new Size(552, 37);
            this.comboboxDeviceDiagnosticMode.TabIndex = 1;
            //
            // actionArea
            //
            this.actionArea.ButtonSet = ButtonSet.OkCancelApply;
            this.actionArea.ButtonSize = new Size(100, 23);
            this.actionArea.DefaultButton = SessionAction.Ok;
            this.actionArea.Dock = DockStyle.Top;
            this.actionArea.Location = new Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            this.actionArea.Size = new Size(1024, 45);
            this.actionArea.TabIndex = 0;
            //
            // identificationAreaOffline
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOffline, true);
            this.identificationAreaOffline.AutoSize = true;
            this.identificationAreaOffline.Dock = DockStyle.Top;
            this.identificationAreaOffline.Location = new Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.identificationAreaOffline, true);
            this.identificationAreaOffline.Name = "identificationAreaOffline";
            this.identificationAreaOffline.Size = new Size(1024, 58);
            this.identificationAreaOffline.TabIndex = 0;
            //
            // taskpaneNavigation
            //
            this.taskpaneNavigation.AutoScroll = true;
            this.taskpaneNavigation.AutoScrollMargin = new Size(12, 12);
            this.taskpaneNavigation.Dock = DockStyle.Left;
            this.taskpaneNavigation.Expandos.AddRange(new Expando[] { this.expandoNavigation });
            this.taskpaneNavigation.Location = new Point(0, 0);
            this.taskpaneNavigation.Name = "taskpaneNavigation";
            this.taskpaneNavigation.Size = new Size(183, 605);
            this.taskpaneNavigation.TabIndex = 0;
            this.taskpaneNavigation.Text = "taskPane1";
            this.taskpaneNavigation.BeforeAssignedControlSwitch += new TaskItemSwitchEventHandler(this.taskpaneNavigation_BeforeAssignedControlSwitch);
            //
            // expandoNavigation
            //
            this.expandoNavigation.AutoLayout = true;
            this.expandoNavigation.CanCollapse = false;
            this.expandoNavigation.CausesValidation = false;
            this.expandoNavigation.Items.Add(this.taskitemDevice);
            this.expandoNavigation.Items.Add(this.taskitemChannel1);
            this.expandoNavigation.Items.Add(this.taskitemChannel2);
            this.expandoNavigation.Items.Add(this.taskitemChannel3);
            this.expandoNavigation.Items.Add(this.taskitemChannel4);
            this.expandoNavigation.Items.Add(this.taskitemChannel5);
            this.expandoNavigation.Items.Add(this.taskitemChannel6);
            this.expandoNavigation.Items.Add(this.taskitemChannel7);
            this.expandoNavigation.Items.Add(this.taskitemChannel8);
            this.expandoNavigation.Items.Add(this.taskitemChannelAssignment);
            this.expandoNavigation.Location = new Point(12, 12);
            this.expandoNavigation.Name = "expandoNavigation";
            this.expandoNavigation.Size = new Size(159, 581);
            this.expandoNavigation.SizeMode = ExpandoSizeMode.Fill;
            this.expandoNavigation.SpecialGroup = true;
            this.expandoNavigation.TabIndex = 0;
            //
            // taskitemDevice
            //
            this.taskitemDevice.CanBeSelected = true;
            this.taskitemDevice.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemDevice.Location = new Point(13, 33);
            this.taskitemDevice.Name = "taskitemDevice";
            this.taskitemDevice.Size = new Size(133, 16);
            this.taskitemDevice.TabIndex = 0;
            //
            // taskitemChannel1
            //
            this.taskitemChannel1.CanBeSelected = true;
            this.taskitemChannel1.CustomSettings.Margin = new Margin(0, 16, 0, 0);
            this.taskitemChannel1.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel1.Location = new Point(13, 65);
            this.taskitemChannel1.Name = "taskitemChannel1";
            this.taskitemChannel1.Size = new Size(133, 16);
            this.taskitemChannel1.TabIndex = 2;
            //
            // taskitemChannel2
            //
            this.taskitemChannel2.CanBeSelected = true;
            this.taskitemChannel2.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel2.Location = new Point(13, 85);
            this.taskitemChannel2.Name = "taskitemChannel2";
            this.taskitemChannel2.Size = new Size(133, 16);
            this.taskitemChannel2.TabIndex = 3;
            //
            // taskitemChannel3
            //
            this.taskitemChannel3.CanBeSelected = true;
            this.taskitemChannel3.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel3.Location = new Point(13, 105);
            this.taskitemChannel3.Name = "taskitemChannel3";
            this.taskitemChannel3.Size = new Size(133, 16);
            this.taskitemChannel3.TabIndex = 4;
            //
            // taskitemChannel4
            //
            this.taskitemChannel4.CanBeSelected = true;
            this.taskitemChannel4.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel4.Location = new Point(13, 125);
            this.taskitemChannel4.Name = "taskitemChannel4";
            this.taskitemChannel4.Size = new Size(133, 16);
            this.taskitemChannel4.TabIndex = 5;
            //
            // taskitemChannel5
            //
            this.taskitemChannel5.CanBeSelected = true;
            this.taskitemChannel5.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel5.Location = new Point(13, 145);
            this.taskitemChannel5.Name = "taskitemChannel5";
            this.taskitemChannel5.Size = new Size(133, 16);
            this.taskitemChannel5.TabIndex = 6;
            //
            // taskitemChannel6
            //
            this.taskitemChannel6.CanBeSelected = true;
            this.taskitemChannel6.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel6.Location = new Point(13, 165);
            this.taskitemChannel6.Name = "taskitemChannel6";
            this.taskitemChannel6.Size = new Size(133, 16);
            this.taskitemChannel6.TabIndex = 7;
            //
            // taskitemChannel7
            //
            this.taskitemChannel7.CanBeSelected = true;
            this.taskitemChannel7.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel7.Location = new Point(13, 185);
            this.taskitemChannel7.Name = "taskitemChannel7";
            this.taskitemChannel7.Size = new Size(133, 16);
            this.taskitemChannel7.TabIndex = 8;
            //
            // taskitemChannel8
            //
            this.taskitemChannel8.CanBeSelected = true;
            this.taskitemChannel8.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannel8.Location = new Point(13, 205);
            this.taskitemChannel8.Name = "taskitemChannel8";
            this.taskitemChannel8.Size = new Size(133, 16);
            this.taskitemChannel8.TabIndex = 9;
            //
            // taskitemChannelAssignment
            //
            this.taskitemChannelAssignment.CanBeSelected = true;
            this.taskitemChannelAssignment.CustomSettings.Margin = new Margin(0, 16, 0, 0);
            this.taskitemChannelAssignment.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
            this.taskitemChannelAssignment.Location = new Point(13, 237);
            this.taskitemChannelAssignment.Name = "taskitemChannelAssignment";
            this.taskitemChannelAssignment.Size = new Size(133, 16);
            this.taskitemChannelAssignment.TabIndex = 1;
            //
            // splitterNavigation
            //
            this.splitterNavigation.BackgroundStyle = CollapsibleSplitterBackground.Gradient;
            this.splitterNavigation.Location = new Point(183, 0);
            this.splitterNavigation.Name = "splitterNavigation";
            this.splitterNavigation.ShowArrows = true;
            this.splitterNavigation.Size = new Size(5, 605);
            this.splitterNavigation.TabIndex = 1;
            this.splitterNavigation.TabStop = false;
            //
            // tabcontrolChannel
            //
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.tabcontrolChannel, true);
            this.tabcontrolChannel.Controls.Add(this.tabpageChannelInformation);
            this.tabcontrolChannel.Controls.Add(this.tabpageChannelConfiguration);
            this.tabcontrolChannel.Controls.Add(this.tabpageChannelAlarmFailsafe);
            this.tabcontrolChannel.Controls.Add(this.tabpageChannelMeasurement);
            this.tabcontrolChannel.Controls.Add(this.tabpageChannelDiagnostics);
            this.tabcontrolChannel.Dock = DockStyle.Fill;
            this.tabcontrolChannel.Location = new Point(188, 0);
            this.tabcontrolChannel.Name = "tabcontrolChannel";
            this.tabcontrolChannel.Size = new Size(834, 605);
            this.tabcontrolChannel.TabIndex = 4;
            //
            // tabpageChannelInformation
            //
            this.tabpageChannelInformation.AutoScroll = true;
            this.tabpageChannelInformation.Controls.Add(this.panelChannelGeneral);
            this.tabpageChannelInformation.Dock = DockStyle.Fill;
            this.tabpageChannelInformation.Location = new Point(0, 22);
            this.tabpageChannelInformation.Name = "tabpageChannelInformation";
            this.tabpageChannelInformation.Size = new Size(834, 583);
            this.tabpageChannelInformation.TabIndex = 0;
            //
            // panelChannelGeneral
            //
            this.panelChannelGeneral.AutoSize = true;
            this.panelChannelGeneral.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.panelChannelGeneral.Controls.Add(this.sectionChannelBatch);
            this.panelChannelGeneral.Controls.Add(this.sectionChannelInformation);
            this.panelChannelGeneral.Location = new Point(0, 0);
            this.panelChannelGeneral.Name = "panelChannelGeneral";
            this.panelChannelGeneral.Padding = new Padding(8, 8, 8, 0);
            this.panelChannelGeneral.Size = new Size(600, 256);
            this.panelChannelGeneral.TabIndex = 0;
            //
            // sectionChannelBatch
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelBatch, true);
            this.sectionChannelBatch.AutoSize = true;
            this.sectionChannelBatch.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.sectionChannelBatch.Controls.Add(this.textboxChannelBatchPhase);
            this.sectionChannelBatch.Controls.Add(this.textboxChannelBatchOperation);
            this.sectionChannelBatch.Controls.Add(this.textboxChannelBatchRup);
            this.sectionChannelBatch.Controls.Add(this.textboxChannelBatchId);
            this.sectionChannelBatch.Dock = DockStyle.Top;
            this.sectionChannelBatch.HeaderCaption.FontStyle = FontStyle.Bold;
            this.sectionChannelBatch.Location = new Point(8, 118);
            this.sectionChannelBatch.Name = "sectionChannelBatch";
            this.sectionChannelBatch.PaddingInner = new Padding(16, 8, 16, 16);
            this.sectionChannelBatch.Size = new Size(584, 138);
            this.sectionChannelBatch.TabIndex = 1;
            //
            // textboxChannelBatchPhase
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchPhase, true);
            this.textboxChannelBatchPhase.AutoSize = true;
            this.textboxChannelBatchPhase.DataPath = new DataPath("BATCH.Phase");
            this.textboxChannelBatchPhase.DataPathValid = true;
            this.textboxChannelBatchPhase.Dock = DockStyle.Top;
            this.textboxChannelBatchPhase.LabelSettings.Width = 180;
            this.textboxChannelBatchPhase.Location = new Point(16, 94);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchPhase, true);
            this.textboxChannelBatchPhase.Name = "textboxChannelBatchPhase";
            this.textboxChannelBatchPhase.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelBatchPhase.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelBatchPhase.Size = new Size(552, 28);
            this.textboxChannelBatchPhase.TabIndex = 4;
            this.textboxChannelBatchPhase.TextboxOptions.Size = new Size(340, 20);
            //
            // textboxChannelBatchOperation
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchOperation, true);
            this.textboxChannelBatchOperation.AutoSize = true;
            this.textboxChannelBatchOperation.DataPath = new DataPath("BATCH.Operation");
            this.textboxChannelBatchOperation.DataPathValid = true;
            this.textboxChannelBatchOperation.Dock = DockStyle.Top;
            this.textboxChannelBatchOperation.LabelSettings.Width = 180;
            this.textboxChannelBatchOperation.Location = new Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchOperation, true);
            this.textboxChannelBatchOperation.Name = "textboxChannelBatchOperation";
            this.textboxChannelBatchOperation.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelBatchOperation.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelBatchOperation.Size = new Size(552, 28);
            this.textboxChannelBatchOperation.TabIndex = 3;
            this.textboxChannelBatchOperation.TextboxOptions.Size = new Size(340, 20);
            //
            // textboxChannelBatchRup
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchRup, true);
            this.textboxChannelBatchRup.AutoSize = true;
            this.textboxChannelBatchRup.DataPath = new DataPath("BATCH.Rup");
            this.textboxChannelBatchRup.DataPathValid = true;
            this.textboxChannelBatchRup.Dock = DockStyle.Top;
            this.textboxChannelBatchRup.LabelSettings.Width = 180;
            this.textboxChannelBatchRup.Location = new Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchRup, true);
            this.textboxChannelBatchRup.Name = "textboxChannelBatchRup";
            this.textboxChannelBatchRup.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelBatchRup.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelBatchRup.Size = new Size(552, 28);
            this.textboxChannelBatchRup.TabIndex = 2;
            this.textboxChannelBatchRup.TextboxOptions.Size = new Size(340, 20);
            //
            // textboxChannelBatchId
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelBatchId, true);
            this.textboxChannelBatchId.AutoSize = true;
            this.textboxChannelBatchId.DataPath = new DataPath("BATCH.Batch_ID");
            this.textboxChannelBatchId.DataPathValid = true;
            this.textboxChannelBatchId.Dock = DockStyle.Top;
            this.textboxChannelBatchId.LabelSettings.Width = 180;
            this.textboxChannelBatchId.Location = new Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelBatchId, true);
            this.textboxChannelBatchId.Name = "textboxChannelBatchId";
            this.textboxChannelBatchId.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelBatchId.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelBatchId.Size = new Size(552, 28);
            this.textboxChannelBatchId.TabIndex = 1;
            this.textboxChannelBatchId.TextboxOptions.Size = new Size(340, 20);
            //
            // sectionChannelInformation
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelInformation, true);
            this.sectionChannelInformation.AutoSize = true;
            this.sectionChannelInformation.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.sectionChannelInformation.Controls.Add(this.textboxChannelAlertKey);
            this.sectionChannelInformation.Controls.Add(this.textboxChannelStrategy);
            this.sectionChannelInformation.Controls.Add(this.textboxChannelTag);
            this.sectionChannelInformation.Dock = DockStyle.Top;
            this.sectionChannelInformation.HeaderCaption.FontStyle = FontStyle.Bold;
            this.sectionChannelInformation.Location = new Point(8, 8);
            this.sectionChannelInformation.Name = "sectionChannelInformation";
            this.sectionChannelInformation.PaddingInner = new Padding(16, 8, 16, 16);
            this.sectionChannelInformation.Size = new Size(584, 110);
            this.sectionChannelInformation.TabIndex = 0;
            //
            // textboxChannelAlertKey
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelAlertKey, true);
            this.textboxChannelAlertKey.AutoSize = true;
            this.textboxChannelAlertKey.DataPath = new DataPath("StdBlockParameters.ALERT_KEY");
            this.textboxChannelAlertKey.DataPathValid = true;
            this.textboxChannelAlertKey.Dock = DockStyle.Top;
            this.textboxChannelAlertKey.LabelSettings.Width = 180;
            this.textboxChannelAlertKey.Location = new Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelAlertKey, true);
            this.textboxChannelAlertKey.Name = "textboxChannelAlertKey";
            this.textboxChannelAlertKey.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelAlertKey.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelAlertKey.Size = new Size(552, 28);
            this.textboxChannelAlertKey.TabIndex = 3;
            this.textboxChannelAlertKey.TextboxOptions.Size = new Size(340, 20);
            //
            // textboxChannelStrategy
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelStrategy, true);
            this.textboxChannelStrategy.AutoSize = true;
            this.textboxChannelStrategy.DataPath = new DataPath("StdBlockParameters.STRATEGY");
            this.textboxChannelStrategy.DataPathValid = true;
            this.textboxChannelStrategy.Dock = DockStyle.Top;
            this.textboxChannelStrategy.LabelSettings.Width = 180;
            this.textboxChannelStrategy.Location = new Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelStrategy, true);
            this.textboxChannelStrategy.Name = "textboxChannelStrategy";
            this.textboxChannelStrategy.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelStrategy.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelStrategy.Size = new Size(552, 28);
            this.textboxChannelStrategy.TabIndex = 2;
            this.textboxChannelStrategy.TextboxOptions.Size = new Size(340, 20);
            //
            // textboxChannelTag
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelTag, true);
            this.textboxChannelTag.AutoSize = true;
            this.textboxChannelTag.DataPath = new DataPath("StdBlockParameters.TAG_DESC");
            this.textboxChannelTag.DataPathValid = true;
            this.textboxChannelTag.Dock = DockStyle.Top;
            this.textboxChannelTag.LabelSettings.Width = 180;
            this.textboxChannelTag.Location = new Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelTag, true);
            this.textboxChannelTag.Name = "textboxChannelTag";
            this.textboxChannelTag.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelTag.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelTag.Size = new Size(552, 28);
            this.textboxChannelTag.TabIndex = 1;
            this.textboxChannelTag.TextboxOptions.Size = new Size(340, 20);
            //
            // tabpageChannelConfiguration
            //
            this.tabpageChannelConfiguration.AutoScroll = true;
            this.tabpageChannelConfiguration.Controls.Add(this.panelChannelConfiguration);
            this.tabpageChannelConfiguration.Dock = DockStyle.Fill;
            this.tabpageChannelConfiguration.Location = new Point(0, 0);
            this.tabpageChannelConfiguration.Name = "tabpageChannelConfiguration";
            this.tabpageChannelConfiguration.Size = new Size(0, 0);
            this.tabpageChannelConfiguration.TabIndex = 1;
            //
            // panelChannelConfiguration
            //
            this.panelChannelConfiguration.AutoSize = true;
            this.panelChannelConfiguration.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.panelChannelConfiguration.Controls.Add(this.sectionChannelOut);
            this.panelChannelConfiguration.Controls.Add(this.sectionChannelProcessVariable);
            this.panelChannelConfiguration.Controls.Add(this.sectionChannelTargetMode);
            this.panelChannelConfiguration.Location = new Point(0, 0);
            this.panelChannelConfiguration.Name = "panelChannelConfiguration";
            this.panelChannelConfiguration.Padding = new Padding(8, 8, 8, 0);
            this.panelChannelConfiguration.Size = new Size(600, 332);
            this.panelChannelConfiguration.TabIndex = 0;
            //
            // sectionChannelOut
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelOut, true);
            this.sectionChannelOut.AutoSize = true;
            this.sectionChannelOut.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.sectionChannelOut.Controls.Add(this.textboxChannelOutUnitText);
            this.sectionChannelOut.Controls.Add(this.comboboxChannelOutUnit);
            this.sectionChannelOut.Controls.Add(this.textboxChannelOutDecPlaces);
            this.sectionChannelOut.Controls.Add(this.textboxChannelOutScale100);
            this.sectionChannelOut.Controls.Add(this.textboxChannelOutScale0);
            this.sectionChannelOut.Dock = DockStyle.Top;
            this.sectionChannelOut.HeaderCaption.FontStyle = FontStyle.Bold;
            this.sectionChannelOut.Location = new Point(8, 165);
            this.sectionChannelOut.Name = "sectionChannelOut";
            this.sectionChannelOut.PaddingInner = new Padding(16, 8, 16, 16);
            this.sectionChannelOut.Size = new Size(584, 167);
            this.sectionChannelOut.TabIndex = 2;
            //
            // textboxChannelOutUnitText
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutUnitText, true);
            this.textboxChannelOutUnitText.AutoSize = true;
            this.textboxChannelOutUnitText.DataPath = new DataPath("OUT_UNIT_TEXT");
            this.textboxChannelOutUnitText.DataPathValid = true;
            this.textboxChannelOutUnitText.Dock = DockStyle.Top;
            this.textboxChannelOutUnitText.LabelSettings.Width = 180;
            this.textboxChannelOutUnitText.Location = new Point(16, 123);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutUnitText, true);
            this.textboxChannelOutUnitText.Name = "textboxChannelOutUnitText";
            this.textboxChannelOutUnitText.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelOutUnitText.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelOutUnitText.Size = new Size(552, 28);
            this.textboxChannelOutUnitText.TabIndex = 5;
            this.textboxChannelOutUnitText.TextboxOptions.Size = new Size(340, 20);
            this.textboxChannelOutUnitText.TreatReadonlyAsDisabled = true;
            //
            // comboboxChannelOutUnit
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxChannelOutUnit, true);
            this.comboboxChannelOutUnit.AutoSize = true;
            this.comboboxChannelOutUnit.ComboboxOptions.Size = new Size(340, 21);
            this.comboboxChannelOutUnit.DataPath = new DataPath("OUT_SCALE.Units_Index");
            this.comboboxChannelOutUnit.DataPathValid = true;
            this.comboboxChannelOutUnit.Dock = DockStyle.Top;
            this.comboboxChannelOutUnit.LabelSettings.Width = 180;
            this.comboboxChannelOutUnit.Location = new Point(16, 94);
            this.guiManager.SetManagedByGuiFramework(this.comboboxChannelOutUnit, true);
            this.comboboxChannelOutUnit.Name = "comboboxChannelOutUnit";
            this.comboboxChannelOutUnit.Padding = new Boundary(0, 0, 0, 8);
            this.comboboxChannelOutUnit.RootPathProvider = this.dataPathProviderAIFB;
            this.comboboxChannelOutUnit.Size = new Size(552, 29);
            this.comboboxChannelOutUnit.TabIndex = 4;
            //
            // textboxChannelOutDecPlaces
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutDecPlaces, true);
            this.textboxChannelOutDecPlaces.AutoSize = true;
            this.textboxChannelOutDecPlaces.DataPath = new DataPath("OUT_SCALE.Decimal_Point");
            this.textboxChannelOutDecPlaces.DataPathValid = true;
            this.textboxChannelOutDecPlaces.Dock = DockStyle.Top;
            this.textboxChannelOutDecPlaces.LabelSettings.Width = 180;
            this.textboxChannelOutDecPlaces.Location = new Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutDecPlaces, true);
            this.textboxChannelOutDecPlaces.Name = "textboxChannelOutDecPlaces";
            this.textboxChannelOutDecPlaces.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelOutDecPlaces.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelOutDecPlaces.Size = new Size(552, 28);
            this.textboxChannelOutDecPlaces.TabIndex = 3;
            this.textboxChannelOutDecPlaces.TextboxOptions.Size = new Size(340, 20);
            //
            // textboxChannelOutScale100
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutScale100, true);
            this.textboxChannelOutScale100.AutoSize = true;
            this.textboxChannelOutScale100.DataPath = new DataPath("OUT_SCALE.EU_at_100pct");
            this.textboxChannelOutScale100.DataPathValid = true;
            this.textboxChannelOutScale100.Dock = DockStyle.Top;
            this.textboxChannelOutScale100.LabelSettings.Width = 180;
            this.textboxChannelOutScale100.Location = new Point(16, 38);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutScale100, true);
            this.textboxChannelOutScale100.Name = "textboxChannelOutScale100";
            this.textboxChannelOutScale100.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelOutScale100.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelOutScale100.Size = new Size(552, 28);
            this.textboxChannelOutScale100.TabIndex = 2;
            this.textboxChannelOutScale100.TextboxOptions.Size = new Size(282, 20);
            this.textboxChannelOutScale100.UnitSettings.Visible = true;
            //
            // textboxChannelOutScale0
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelOutScale0, true);
            this.textboxChannelOutScale0.AutoSize = true;
            this.textboxChannelOutScale0.DataPath = new DataPath("OUT_SCALE.EU_at_0pct");
            this.textboxChannelOutScale0.DataPathValid = true;
            this.textboxChannelOutScale0.Dock = DockStyle.Top;
            this.textboxChannelOutScale0.LabelSettings.Width = 180;
            this.textboxChannelOutScale0.Location = new Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelOutScale0, true);
            this.textboxChannelOutScale0.Name = "textboxChannelOutScale0";
            this.textboxChannelOutScale0.Padding = new Boundary(0, 0, 0, 8);
            this.textboxChannelOutScale0.RootPathProvider = this.dataPathProviderAIFB;
            this.textboxChannelOutScale0.Size = new Size(552, 28);
            this.textboxChannelOutScale0.TabIndex = 1;
            this.textboxChannelOutScale0.TextboxOptions.Size = new Size(282, 20);
            this.textboxChannelOutScale0.UnitSettings.Visible = true;
            //
            // sectionChannelProcessVariable
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionChannelProcessVariable, true);
            this.sectionChannelProcessVariable.AutoSize = true;
            this.sectionChannelProcessVariable.AutoSizeDirection = AutoSizeDirection.Vertical;
            this.sectionChannelProcessVariable.Controls.Add(this.textboxChannelPvFTime);
            this.sectionChannelProcessVariable.Controls.Add(this.textboxChannelPvScale100);
            this.sectionChannelProcessVariable.Controls.Add(this.textboxChannelPvScale0);
            this.sectionChannelProcessVariable.Dock = DockStyle.Top;
            this.sectionChannelProcessVariable.HeaderCaption.FontStyle = FontStyle.Bold;
            this.sectionChannelProcessVariable.Location = new Point(8, 55);
            this.sectionChannelProcessVariable.Name = "sectionChannelProcessVariable";
            this.sectionChannelProcessVariable.PaddingInner = new Padding(16, 8, 16, 16);
            this.sectionChannelProcessVariable.Size = new Size(584, 110);
            this.sectionChannelProcessVariable.TabIndex = 1;
            //
            // textboxChannelPvFTime
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxChannelPvFTime, true);
            this.textboxChannelPvFTime.AutoSize = true;
            this.textboxChannelPvFTime.DataPath = new DataPath("PV_FTIME");
            this.textboxChannelPvFTime.DataPathValid = true;
            this.textboxChannelPvFTime.Dock = DockStyle.Top;
            this.textboxChannelPvFTime.LabelSettings.Width = 180;
            this.textboxChannelPvFTime.Location = new Point(16, 66);
            this.guiManager.SetManagedByGuiFramework(this.textboxChannelPvFTime, true);
            this.textboxChannelPvFTime.Name = "textboxChannelPvFTime";
            this.textboxChannelPvFTime.Padding = new Boundary(0, 0, 0, 8);
        }

        #endregion
    }
}
