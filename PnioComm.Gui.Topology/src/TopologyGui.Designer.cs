using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using PrireLin.Components.GUI.NativeControls;

namespace PnioComm.Gui.Topology
{
    partial class TopologyGui
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.wizardTopologyScan = new Wizard();
            this.wizardpageIntro = new DefaultWizardPage();
            this.labelIntroMessage = new AdvancedLabel();
            this.wizardpageDeviceScan = new ProgressWizardPage();
            this.wizardpageMergeView = new DefaultWizardPage();
            this.treeviewMergeView = new PrireLin.Components.GUI.NativeControls.TreeViewCB();
            this.imageListMergeTree = new System.Windows.Forms.ImageList(components);
            this.splitterMergeView = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
            this.panelMergeViewHints = new AdvancedPanel();
            this.buttonUnselectAllNewDevices = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
            this.buttonSelectAllNewDevices = new AdvancedButton();
            this.buttonUnselectAllMissingDevices = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
            this.buttonSelectAllMissingDevices = new AdvancedButton();
            this.messageareaMergeHints = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
            this.wizardpageApplyTopology = new ProgressWizardPage();
            this.wizardpageResult = new DefaultWizardPage();
            this.labelResultMessage = new AdvancedLabel();
            this.pictureboxResult = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
            this.identificationAreaOffline = new PnioComm.Shared.Controls.IdentificationAreaOffline();
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.wizardTopologyScan.SuspendLayout();
            this.wizardpageIntro.PanelContent.SuspendLayout();
            this.wizardpageIntro.SuspendLayout();
            this.wizardpageDeviceScan.SuspendLayout();
            this.wizardpageMergeView.PanelContent.SuspendLayout();
            this.wizardpageMergeView.SuspendLayout();
            this.panelMergeViewHints.SuspendLayout();
            this.wizardpageApplyTopology.SuspendLayout();
            this.wizardpageResult.PanelContent.SuspendLayout();
            this.wizardpageResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxResult)).BeginInit();
            this.SuspendLayout();
            // 
            // panelIdentificationArea
            // 
            this.panelIdentificationArea.AutoSize = true;
            this.panelIdentificationArea.Controls.Add(this.identificationAreaOffline);
            this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 64);
            // 
            // panelUserToolbar
            // 
            this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
            // 
            // panelContent
            // 
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelContent.Controls.Add(this.wizardTopologyScan);
            this.panelContent.Location = new System.Drawing.Point(0, 99);
            this.panelContent.Size = new System.Drawing.Size(1024, 606);
            // 
            // panelActionArea
            // 
            this.panelActionArea.Visible = false;
            // 
            // wizardTopologyScan
            // 
            this.wizardTopologyScan.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.wizardTopologyScan, true);
            this.wizardTopologyScan.Name = "wizardTopologyScan";
            this.wizardTopologyScan.Pages.AddRange(new WizardPage[] {
            this.wizardpageIntro,
            this.wizardpageDeviceScan,
            this.wizardpageMergeView,
            this.wizardpageApplyTopology,
            this.wizardpageResult});
            this.wizardTopologyScan.Size = new System.Drawing.Size(1022, 604);
            this.wizardTopologyScan.TabIndex = 0;
            // 
            // wizardpageIntro
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageIntro, true);
            this.wizardpageIntro.CloseVisible = true;
            this.wizardpageIntro.Location = new System.Drawing.Point(0, 0);
            this.wizardpageIntro.Name = "wizardpageIntro";
            this.wizardpageIntro.PanelContent.Controls.Add(this.labelIntroMessage);
            this.wizardpageIntro.Size = new System.Drawing.Size(1022, 556);
            this.wizardpageIntro.StartVisible = true;
            this.wizardpageIntro.TabIndex = 3;
            // 
            // labelIntroMessage
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelIntroMessage, true);
            this.labelIntroMessage.AutoSize = true;
            this.labelIntroMessage.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.labelIntroMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelIntroMessage.Location = new System.Drawing.Point(16, 16);
            this.labelIntroMessage.Margin = new System.Windows.Forms.Padding(16);
            this.labelIntroMessage.Name = "labelIntroMessage";
            this.labelIntroMessage.Size = new System.Drawing.Size(990, 3);
            this.labelIntroMessage.TabIndex = 0;
            // 
            // wizardpageDeviceScan
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageDeviceScan, true);
            this.wizardpageDeviceScan.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageDeviceScan.CancelAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageDeviceScan.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.CreateScanMergeListProgress");
            this.wizardpageDeviceScan.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.wizardpageDeviceScan, true);
            this.wizardpageDeviceScan.Name = "wizardpageDeviceScan";
            this.wizardpageDeviceScan.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageDeviceScan.Size = new System.Drawing.Size(1022, 570);
            this.wizardpageDeviceScan.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.CreateScanMergeList");
            this.wizardpageDeviceScan.TabIndex = 5;
            this.wizardpageDeviceScan.PageEnter += new PageSwitchEventHandler(this.wizardpageDeviceScan_PageEnter);
            this.wizardpageDeviceScan.PageLeave += new PageSwitchEventHandler(this.wizardpageDeviceScan_PageLeave);
            this.wizardpageDeviceScan.Next += new ExtActionPageSwitchEventHandler(this.wizardpageDeviceScan_Next);
            // 
            // wizardpageMergeView
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageMergeView, true);
            this.wizardpageMergeView.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageMergeView.Location = new System.Drawing.Point(0, 0);
            this.wizardpageMergeView.Name = "wizardpageMergeView";
            this.wizardpageMergeView.PanelContent.Controls.Add(this.treeviewMergeView);
            this.wizardpageMergeView.PanelContent.Controls.Add(this.splitterMergeView);
            this.wizardpageMergeView.PanelContent.Controls.Add(this.panelMergeViewHints);
            this.wizardpageMergeView.Size = new System.Drawing.Size(1022, 570);
            this.wizardpageMergeView.TabIndex = 7;
            this.wizardpageMergeView.PageEnter += new PageSwitchEventHandler(this.wizardpageMergeView_PageEnter);
            this.wizardpageMergeView.Next += new ExtActionPageSwitchEventHandler(this.wizardpageMergeView_Next);
            this.wizardpageMergeView.Cancel += new ExtActionPageSwitchEventHandler(this.wizardpageMergeView_Cancel);
            // 
            // treeviewMergeView
            // 
            this.treeviewMergeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeviewMergeView.ImageIndex = 0;
            this.treeviewMergeView.ImageList = this.imageListMergeTree;
            this.treeviewMergeView.Location = new System.Drawing.Point(8, 8);
            this.treeviewMergeView.Margin = new System.Windows.Forms.Padding(8);
            this.treeviewMergeView.Name = "treeviewMergeView";
            this.treeviewMergeView.SelectedImageIndex = 0;
            this.treeviewMergeView.Size = new System.Drawing.Size(703, 498);
            this.treeviewMergeView.TabIndex = 0;
            // 
            // imageListMergeTree
            // 
            this.imageListMergeTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListMergeTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMergeTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitterMergeView
            // 
            this.splitterMergeView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.splitterMergeView.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterMergeView.Location = new System.Drawing.Point(719, 0);
            this.splitterMergeView.Name = "splitterMergeView";
            this.splitterMergeView.Size = new System.Drawing.Size(3, 514);
            this.splitterMergeView.TabIndex = 1;
            this.splitterMergeView.TabStop = false;
            // 
            // panelMergeViewHints
            // 
            this.panelMergeViewHints.Controls.Add(this.buttonUnselectAllNewDevices);
            this.panelMergeViewHints.Controls.Add(this.buttonSelectAllNewDevices);
            this.panelMergeViewHints.Controls.Add(this.buttonUnselectAllMissingDevices);
            this.panelMergeViewHints.Controls.Add(this.buttonSelectAllMissingDevices);
            this.panelMergeViewHints.Controls.Add(this.messageareaMergeHints);
            this.panelMergeViewHints.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelMergeViewHints.Location = new System.Drawing.Point(722, 0);
            this.panelMergeViewHints.Name = "panelMergeViewHints";
            this.panelMergeViewHints.Padding = new System.Windows.Forms.Padding(8);
            this.panelMergeViewHints.Size = new System.Drawing.Size(300, 514);
            this.panelMergeViewHints.TabIndex = 2;
            // 
            // buttonUnselectAllNewDevices
            // 
            this.buttonUnselectAllNewDevices.AutoSize = true;
            this.buttonUnselectAllNewDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.buttonUnselectAllNewDevices.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonUnselectAllNewDevices.Location = new System.Drawing.Point(8, 106);
            this.buttonUnselectAllNewDevices.Name = "buttonUnselectAllNewDevices";
            this.buttonUnselectAllNewDevices.Size = new System.Drawing.Size(284, 6);
            this.buttonUnselectAllNewDevices.TabIndex = 2;
            this.buttonUnselectAllNewDevices.UseVisualStyleBackColor = true;
            this.buttonUnselectAllNewDevices.Click += new System.EventHandler(this.buttonUnselectAllNewDevices_Click);
            // 
            // buttonSelectAllNewDevices
            // 
            this.buttonSelectAllNewDevices.AutoSize = true;
            this.buttonSelectAllNewDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.buttonSelectAllNewDevices.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonSelectAllNewDevices.Location = new System.Drawing.Point(8, 92);
            this.buttonSelectAllNewDevices.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.buttonSelectAllNewDevices.Name = "buttonSelectAllNewDevices";
            this.buttonSelectAllNewDevices.Size = new System.Drawing.Size(284, 6);
            this.buttonSelectAllNewDevices.TabIndex = 1;
            this.buttonSelectAllNewDevices.UseVisualStyleBackColor = true;
            this.buttonSelectAllNewDevices.Click += new System.EventHandler(this.buttonSelectAllNewDevices_Click);
            // 
            // buttonUnselectAllMissingDevices
            // 
            this.buttonUnselectAllMissingDevices.AutoSize = true;
            this.buttonUnselectAllMissingDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.buttonUnselectAllMissingDevices.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonUnselectAllMissingDevices.Location = new System.Drawing.Point(8, 54);
            this.buttonUnselectAllMissingDevices.Margin = new System.Windows.Forms.Padding(0, 0, 0, 32);
            this.buttonUnselectAllMissingDevices.Name = "buttonUnselectAllMissingDevices";
            this.buttonUnselectAllMissingDevices.Size = new System.Drawing.Size(284, 6);
            this.buttonUnselectAllMissingDevices.TabIndex = 4;
            this.buttonUnselectAllMissingDevices.UseVisualStyleBackColor = true;
            this.buttonUnselectAllMissingDevices.Click += new System.EventHandler(this.buttonUnselectAllMissingDevices_Click);
            // 
            // buttonSelectAllMissingDevices
            // 
            this.buttonSelectAllMissingDevices.AutoSize = true;
            this.buttonSelectAllMissingDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.buttonSelectAllMissingDevices.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonSelectAllMissingDevices.Location = new System.Drawing.Point(8, 40);
            this.buttonSelectAllMissingDevices.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.buttonSelectAllMissingDevices.Name = "buttonSelectAllMissingDevices";
            this.buttonSelectAllMissingDevices.Size = new System.Drawing.Size(284, 6);
            this.buttonSelectAllMissingDevices.TabIndex = 3;
            this.buttonSelectAllMissingDevices.UseVisualStyleBackColor = true;
            this.buttonSelectAllMissingDevices.Click += new System.EventHandler(this.buttonSelectAllMissingDevices_Click);
            // 
            // messageareaMergeHints
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaMergeHints, true);
            this.messageareaMergeHints.AutoSize = true;
            this.messageareaMergeHints.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.messageareaMergeHints.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaMergeHints.Location = new System.Drawing.Point(8, 8);
            this.messageareaMergeHints.Margin = new System.Windows.Forms.Padding(0, 0, 0, 32);
            this.messageareaMergeHints.MessageSpacing = 8;
            this.messageareaMergeHints.Name = "messageareaMergeHints";
            this.messageareaMergeHints.Size = new System.Drawing.Size(284, 0);
            this.messageareaMergeHints.TabIndex = 0;
            // 
            // wizardpageApplyTopology
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageApplyTopology, true);
            this.wizardpageApplyTopology.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageApplyTopology.CancelAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageApplyTopology.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.ApplyConfiguredDtmsProgress");
            this.wizardpageApplyTopology.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.wizardpageApplyTopology, true);
            this.wizardpageApplyTopology.Name = "wizardpageApplyTopology";
            this.wizardpageApplyTopology.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageApplyTopology.Size = new System.Drawing.Size(1022, 570);
            this.wizardpageApplyTopology.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.ApplyConfiguredDtms");
            this.wizardpageApplyTopology.TabIndex = 9;
            this.wizardpageApplyTopology.PageEnter += new PageSwitchEventHandler(this.wizardpageApplyTopology_PageEnter);
            this.wizardpageApplyTopology.PageLeave += new PageSwitchEventHandler(this.wizardpageApplyTopology_PageLeave);
            // 
            // wizardpageResult
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageResult, true);
            this.wizardpageResult.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
            this.wizardpageResult.CloseVisible = true;
            this.wizardpageResult.Location = new System.Drawing.Point(0, 0);
            this.wizardpageResult.Name = "wizardpageResult";
            this.wizardpageResult.PanelContent.Controls.Add(this.labelResultMessage);
            this.wizardpageResult.PanelContent.Controls.Add(this.pictureboxResult);
            this.wizardpageResult.RestartVisible = true;
            this.wizardpageResult.Size = new System.Drawing.Size(1022, 570);
            this.wizardpageResult.TabIndex = 11;
            this.wizardpageResult.PageEnter += new PageSwitchEventHandler(this.wizardpageResult_PageEnter);
            // 
            // labelResultMessage
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelResultMessage, true);
            this.labelResultMessage.AutoSize = true;
            this.labelResultMessage.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
            this.labelResultMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelResultMessage.Location = new System.Drawing.Point(96, 16);
            this.labelResultMessage.Margin = new System.Windows.Forms.Padding(96, 16, 16, 0);
            this.labelResultMessage.Name = "labelResultMessage";
            this.labelResultMessage.Size = new System.Drawing.Size(38, 3);
            this.labelResultMessage.TabIndex = 1;
            // 
            // pictureboxResult
            // 
            this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureboxResult, true);
            this.pictureboxResult.Location = new System.Drawing.Point(16, 16);
            this.pictureboxResult.Name = "pictureboxResult";
            this.pictureboxResult.Size = new System.Drawing.Size(64, 64);
            this.pictureboxResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureboxResult.TabIndex = 0;
            this.pictureboxResult.TabStop = false;
            // 
            // identificationAreaOffline
            // 
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOffline, true);
            this.identificationAreaOffline.AutoSize = true;
            this.identificationAreaOffline.Dock = System.Windows.Forms.DockStyle.Top;
            this.identificationAreaOffline.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.identificationAreaOffline, true);
            this.identificationAreaOffline.Name = "identificationAreaOffline";
            this.identificationAreaOffline.Size = new System.Drawing.Size(1024, 64);
            this.identificationAreaOffline.TabIndex = 0;
            // 
            // TopologyGui
            // 
            this.Name = "TopologyGui";
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.wizardTopologyScan.ResumeLayout(false);
            this.wizardpageIntro.PanelContent.ResumeLayout(false);
            this.wizardpageIntro.PanelContent.PerformLayout();
            this.wizardpageIntro.ResumeLayout(false);
            this.wizardpageDeviceScan.ResumeLayout(false);
            this.wizardpageMergeView.PanelContent.ResumeLayout(false);
            this.wizardpageMergeView.ResumeLayout(false);
            this.panelMergeViewHints.ResumeLayout(false);
            this.panelMergeViewHints.PerformLayout();
            this.wizardpageApplyTopology.ResumeLayout(false);
            this.wizardpageResult.PanelContent.ResumeLayout(false);
            this.wizardpageResult.PanelContent.PerformLayout();
            this.wizardpageResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Wizard wizardTopologyScan;
        private DefaultWizardPage wizardpageIntro;
        private ProgressWizardPage wizardpageDeviceScan;
        private DefaultWizardPage wizardpageMergeView;
        private ProgressWizardPage wizardpageApplyTopology;
        private DefaultWizardPage wizardpageResult;
        private TreeViewCB treeviewMergeView;
        private CollapsibleSplitter splitterMergeView;
        private AdvancedPanel panelMergeViewHints;
        private System.Windows.Forms.ImageList imageListMergeTree;
        private AdvancedPictureBox pictureboxResult;
        private PnioComm.Shared.Controls.IdentificationAreaOffline identificationAreaOffline;
        private AdvancedLabel labelResultMessage;
        private AdvancedLabel labelIntroMessage;
        private AdvancedButton buttonUnselectAllMissingDevices;
        private AdvancedButton buttonSelectAllMissingDevices;
        private AdvancedButton buttonUnselectAllNewDevices;
        private AdvancedButton buttonSelectAllNewDevices;
        private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaMergeHints;
    }
}
