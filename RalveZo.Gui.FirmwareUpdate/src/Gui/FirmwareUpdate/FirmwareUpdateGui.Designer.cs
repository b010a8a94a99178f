namespace RalveZo.Gui.FirmwareUpdate
{
  partial class FirmwareUpdateGui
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.wizardFirmwareUpdate = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard();
      this.wizardpageFileSelection = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
      this.panelFileSelectionLayout = new PrireLin.Frameworks.GUIBase.DataPathPanel();
      this.sectionFileSelection = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.panelOpenFirmwarFile = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
      this.buttonOpenFirmwareFile = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
      this.textboxFirmwareFile = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
      this.sectionDeviceInformation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
      this.labelDeviceFirmwareVersion = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.labelDeviceSerialNo = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.labelDeviceTag = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.messageareaFirmwareTooOld = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
      this.wizardpageDxWarning = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
      this.pictureboxDxWarning = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
      this.labelDxWarning = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
      this.wizardpageDownload = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage();
      this.wizardpageResult = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
      this.buttonRestartDevice = new PrireLin.Frameworks.GUIBase.StandardControls.CommandButton();
      this.labelRestartHint = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
      this.labelUpdateResultDetail = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
      this.labelUpdateResult = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
      this.pictureboxResultImage = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
      this.dialogOpenFirmwareFile = new System.Windows.Forms.OpenFileDialog();
      this.identificationAreaOnline = new RalveZo.Gui.Online.IdentificationAreaOnline();
      this.panelIdentificationArea.SuspendLayout();
      this.panelContent.SuspendLayout();
      this.wizardFirmwareUpdate.SuspendLayout();
      this.wizardpageFileSelection.PanelContent.SuspendLayout();
      this.wizardpageFileSelection.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelFileSelectionLayout)).BeginInit();
      this.panelFileSelectionLayout.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionFileSelection)).BeginInit();
      this.sectionFileSelection.SuspendLayout();
      this.panelOpenFirmwarFile.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxFirmwareFile)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceInformation)).BeginInit();
      this.sectionDeviceInformation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceFirmwareVersion)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceSerialNo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceTag)).BeginInit();
      this.wizardpageDxWarning.PanelContent.SuspendLayout();
      this.wizardpageDxWarning.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureboxDxWarning)).BeginInit();
      this.wizardpageDownload.SuspendLayout();
      this.wizardpageResult.PanelContent.SuspendLayout();
      this.wizardpageResult.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonRestartDevice)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelUpdateResultDetail)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureboxResultImage)).BeginInit();
      this.SuspendLayout();
      // 
      // guiManager
      // 
      this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
      // 
      // panelIdentificationArea
      // 
      this.panelIdentificationArea.AutoSize = true;
      this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline);
      this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
      // 
      // panelUserToolbar
      // 
      this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
      // 
      // panelContent
      // 
      this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelContent.Controls.Add(this.wizardFirmwareUpdate);
      this.panelContent.Location = new System.Drawing.Point(0, 93);
      this.panelContent.Size = new System.Drawing.Size(1024, 652);
      // 
      // panelActionArea
      // 
      this.panelActionArea.AutoSize = true;
      this.panelActionArea.Location = new System.Drawing.Point(0, 745);
      this.panelActionArea.Size = new System.Drawing.Size(1024, 0);
      this.panelActionArea.Visible = false;
      // 
      // wizardFirmwareUpdate
      // 
      this.wizardFirmwareUpdate.Location = new System.Drawing.Point(0, 0);
      this.guiManager.SetManagedByGuiFramework(this.wizardFirmwareUpdate, true);
      this.wizardFirmwareUpdate.Name = "wizardFirmwareUpdate";
      this.wizardFirmwareUpdate.Pages.AddRange(new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.WizardPage[] {
            this.wizardpageFileSelection,
            this.wizardpageDxWarning,
            this.wizardpageDownload,
            this.wizardpageResult});
      this.wizardFirmwareUpdate.Size = new System.Drawing.Size(1022, 650);
      this.wizardFirmwareUpdate.TabIndex = 0;
      // 
      // wizardpageFileSelection
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageFileSelection, true);
      this.wizardpageFileSelection.CloseVisible = true;
      this.wizardpageFileSelection.Location = new System.Drawing.Point(0, 0);
      this.wizardpageFileSelection.Name = "wizardpageFileSelection";
      this.wizardpageFileSelection.NextAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareUpdate.CheckCyclicCommunication");
      this.wizardpageFileSelection.NextAction.CommandExecution = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.CommandBehavior.ExecuteAndSwitchWhenFinished;
      this.wizardpageFileSelection.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
      this.wizardpageFileSelection.NextAction.SessionAction = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
      this.wizardpageFileSelection.NextAction.CommandExecutionFinished += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.SwitchCommandExecutionFinishedEventHandler(this.wizardpageFileSelection_NextAction_CommandExecutionFinished);
      // 
      // wizardpageFileSelection.PanelContent
      // 
      this.wizardpageFileSelection.PanelContent.AutoScroll = true;
      this.wizardpageFileSelection.PanelContent.Controls.Add(this.panelFileSelectionLayout);
      this.wizardpageFileSelection.Size = new System.Drawing.Size(1022, 602);
      this.wizardpageFileSelection.StartVisible = true;
      this.wizardpageFileSelection.TabIndex = 1;
      this.wizardpageFileSelection.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageFileSelection_PageEnter);
      this.wizardpageFileSelection.PageLeave += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageFileSelection_PageLeave);
      // 
      // panelFileSelectionLayout
      // 
      this.panelFileSelectionLayout.AutoSize = true;
      this.panelFileSelectionLayout.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.panelFileSelectionLayout.Controls.Add(this.sectionFileSelection);
      this.panelFileSelectionLayout.Controls.Add(this.sectionDeviceInformation);
      this.panelFileSelectionLayout.Controls.Add(this.messageareaFirmwareTooOld);
      this.panelFileSelectionLayout.Location = new System.Drawing.Point(0, 0);
      this.panelFileSelectionLayout.Name = "panelFileSelectionLayout";
      this.panelFileSelectionLayout.Padding = new System.Windows.Forms.Padding(8, 8, 0, 0);
      this.panelFileSelectionLayout.Size = new System.Drawing.Size(600, 259);
      this.panelFileSelectionLayout.TabIndex = 0;
      // 
      // sectionFileSelection
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionFileSelection, true);
      this.sectionFileSelection.AutoSize = true;
      this.sectionFileSelection.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionFileSelection.Controls.Add(this.panelOpenFirmwarFile);
      this.sectionFileSelection.Controls.Add(this.textboxFirmwareFile);
      this.sectionFileSelection.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareUpdate");
      this.sectionFileSelection.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionFileSelection.Enabled = false;
      this.sectionFileSelection.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionFileSelection.Location = new System.Drawing.Point(8, 186);
      this.sectionFileSelection.Name = "sectionFileSelection";
      this.sectionFileSelection.PaddingInner = new System.Windows.Forms.Padding(0, 8, 16, 16);
      this.sectionFileSelection.RootPathProvider = this.panelFileSelectionLayout;
      this.sectionFileSelection.Size = new System.Drawing.Size(592, 73);
      this.sectionFileSelection.TabIndex = 1;
      // 
      // panelOpenFirmwarFile
      // 
      this.panelOpenFirmwarFile.AutoSize = true;
      this.panelOpenFirmwarFile.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.panelOpenFirmwarFile.Controls.Add(this.buttonOpenFirmwareFile);
      this.panelOpenFirmwarFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelOpenFirmwarFile.Location = new System.Drawing.Point(0, 34);
      this.panelOpenFirmwarFile.Name = "panelOpenFirmwarFile";
      this.panelOpenFirmwarFile.Size = new System.Drawing.Size(576, 23);
      this.panelOpenFirmwarFile.TabIndex = 0;
      // 
      // buttonOpenFirmwareFile
      // 
      this.buttonOpenFirmwareFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOpenFirmwareFile.AutoSize = true;
      this.buttonOpenFirmwareFile.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.buttonOpenFirmwareFile.Location = new System.Drawing.Point(501, 0);
      this.buttonOpenFirmwareFile.Name = "buttonOpenFirmwareFile";
      this.buttonOpenFirmwareFile.Size = new System.Drawing.Size(75, 23);
      this.buttonOpenFirmwareFile.TabIndex = 0;
      this.buttonOpenFirmwareFile.Text = "...";
      this.buttonOpenFirmwareFile.UseVisualStyleBackColor = true;
      this.buttonOpenFirmwareFile.Click += new System.EventHandler(this.buttonOpenFirmwareFile_Click);
      // 
      // textboxFirmwareFile
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxFirmwareFile, true);
      this.textboxFirmwareFile.AutoSize = true;
      this.textboxFirmwareFile.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Filename");
      this.textboxFirmwareFile.DataPathValid = true;
      this.textboxFirmwareFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.textboxFirmwareFile.LabelSettings.Visible = false;
      this.textboxFirmwareFile.Location = new System.Drawing.Point(0, 10);
      this.guiManager.SetManagedByGuiFramework(this.textboxFirmwareFile, true);
      this.textboxFirmwareFile.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.textboxFirmwareFile.Name = "textboxFirmwareFile";
      this.textboxFirmwareFile.RootPathProvider = this.sectionFileSelection;
      this.textboxFirmwareFile.Size = new System.Drawing.Size(576, 20);
      this.textboxFirmwareFile.TabIndex = 1;
      this.textboxFirmwareFile.TextboxOptions.Size = new System.Drawing.Size(552, 20);
      // 
      // sectionDeviceInformation
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionDeviceInformation, true);
      this.sectionDeviceInformation.AutoSize = true;
      this.sectionDeviceInformation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.sectionDeviceInformation.Controls.Add(this.labelDeviceFirmwareVersion);
      this.sectionDeviceInformation.Controls.Add(this.labelDeviceSerialNo);
      this.sectionDeviceInformation.Controls.Add(this.labelDeviceTag);
      this.sectionDeviceInformation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock");
      this.sectionDeviceInformation.DataPathValid = true;
      this.sectionDeviceInformation.Dock = System.Windows.Forms.DockStyle.Top;
      this.sectionDeviceInformation.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
      this.sectionDeviceInformation.Location = new System.Drawing.Point(8, 88);
      this.sectionDeviceInformation.Name = "sectionDeviceInformation";
      this.sectionDeviceInformation.PaddingInner = new System.Windows.Forms.Padding(24, 8, 16, 16);
      this.sectionDeviceInformation.RootPathProvider = this.panelFileSelectionLayout;
      this.sectionDeviceInformation.Size = new System.Drawing.Size(592, 98);
      this.sectionDeviceInformation.TabIndex = 0;
      // 
      // labelDeviceFirmwareVersion
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceFirmwareVersion, true);
      this.labelDeviceFirmwareVersion.AutoSize = true;
      this.labelDeviceFirmwareVersion.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SOFTWARE_REVISION");
      this.labelDeviceFirmwareVersion.DataPathValid = true;
      this.labelDeviceFirmwareVersion.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceFirmwareVersion.Location = new System.Drawing.Point(24, 58);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceFirmwareVersion, true);
      this.labelDeviceFirmwareVersion.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.labelDeviceFirmwareVersion.Name = "labelDeviceFirmwareVersion";
      this.labelDeviceFirmwareVersion.RootPathProvider = this.sectionDeviceInformation;
      this.labelDeviceFirmwareVersion.Size = new System.Drawing.Size(552, 16);
      this.labelDeviceFirmwareVersion.TabIndex = 2;
      // 
      // labelDeviceSerialNo
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceSerialNo, true);
      this.labelDeviceSerialNo.AutoSize = true;
      this.labelDeviceSerialNo.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("DEVICE_SER_NUM");
      this.labelDeviceSerialNo.DataPathValid = true;
      this.labelDeviceSerialNo.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceSerialNo.Location = new System.Drawing.Point(24, 34);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceSerialNo, true);
      this.labelDeviceSerialNo.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.labelDeviceSerialNo.Name = "labelDeviceSerialNo";
      this.labelDeviceSerialNo.RootPathProvider = this.sectionDeviceInformation;
      this.labelDeviceSerialNo.Size = new System.Drawing.Size(552, 16);
      this.labelDeviceSerialNo.TabIndex = 1;
      // 
      // labelDeviceTag
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceTag, true);
      this.labelDeviceTag.AutoSize = true;
      this.labelDeviceTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TAG_DESC");
      this.labelDeviceTag.DataPathValid = true;
      this.labelDeviceTag.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDeviceTag.Location = new System.Drawing.Point(24, 10);
      this.guiManager.SetManagedByGuiFramework(this.labelDeviceTag, true);
      this.labelDeviceTag.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.labelDeviceTag.Name = "labelDeviceTag";
      this.labelDeviceTag.RootPathProvider = this.sectionDeviceInformation;
      this.labelDeviceTag.Size = new System.Drawing.Size(552, 16);
      this.labelDeviceTag.TabIndex = 0;
      // 
      // messageareaFirmwareTooOld
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaFirmwareTooOld, true);
      this.messageareaFirmwareTooOld.AutoSize = true;
      this.messageareaFirmwareTooOld.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.messageareaFirmwareTooOld.Dock = System.Windows.Forms.DockStyle.Top;
      this.messageareaFirmwareTooOld.Location = new System.Drawing.Point(8, 40);
      this.messageareaFirmwareTooOld.Margin = new System.Windows.Forms.Padding(0, 32, 0, 48);
      this.messageareaFirmwareTooOld.Name = "messageareaFirmwareTooOld";
      this.messageareaFirmwareTooOld.Size = new System.Drawing.Size(592, 0);
      this.messageareaFirmwareTooOld.TabIndex = 2;
      this.messageareaFirmwareTooOld.Visible = false;
      // 
      // wizardpageDxWarning
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageDxWarning, true);
      this.wizardpageDxWarning.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
      this.wizardpageDxWarning.CancelAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareUpdate.Cancel");
      this.wizardpageDxWarning.CancelAction.CommandExecution = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.CommandBehavior.ExecuteAndSwitchWhenFinished;
      this.wizardpageDxWarning.CancelAction.CommandExecutionFinished += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.SwitchCommandExecutionFinishedEventHandler(this.wizardpageDxWarning_CancelAction_CommandExecutionFinished);
      this.wizardpageDxWarning.Location = new System.Drawing.Point(0, 0);
      this.wizardpageDxWarning.Name = "wizardpageDxWarning";
      // 
      // wizardpageDxWarning.PanelContent
      // 
      this.wizardpageDxWarning.PanelContent.Controls.Add(this.pictureboxDxWarning);
      this.wizardpageDxWarning.PanelContent.Controls.Add(this.labelDxWarning);
      this.wizardpageDxWarning.PanelContent.Padding = new System.Windows.Forms.Padding(64, 16, 16, 0);
      this.wizardpageDxWarning.Size = new System.Drawing.Size(1022, 602);
      this.wizardpageDxWarning.StartVisible = true;
      this.wizardpageDxWarning.TabIndex = 7;
      // 
      // pictureboxDxWarning
      // 
      this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureboxDxWarning, true);
      this.pictureboxDxWarning.Location = new System.Drawing.Point(16, 16);
      this.pictureboxDxWarning.Name = "pictureboxDxWarning";
      this.pictureboxDxWarning.Size = new System.Drawing.Size(32, 32);
      this.pictureboxDxWarning.TabIndex = 1;
      this.pictureboxDxWarning.TabStop = false;
      // 
      // labelDxWarning
      // 
      this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelDxWarning, true);
      this.labelDxWarning.AutoSize = true;
      this.labelDxWarning.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.labelDxWarning.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelDxWarning.Location = new System.Drawing.Point(64, 16);
      this.labelDxWarning.Name = "labelDxWarning";
      this.labelDxWarning.Size = new System.Drawing.Size(942, 3);
      this.labelDxWarning.TabIndex = 0;
      // 
      // wizardpageDownload
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageDownload, true);
      this.wizardpageDownload.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
      this.wizardpageDownload.CancelAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareUpdate.Cancel");
      this.wizardpageDownload.CancelAction.CommandExecution = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.CommandBehavior.ExecuteAndSwitchImmediately;
      this.wizardpageDownload.CancelAction.SessionAction = PrireLin.Frameworks.GUIBase.SessionAction.None;
      this.wizardpageDownload.CancelAction.SwitchTo = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.None;
      this.wizardpageDownload.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareUpdate.Progress");
      this.wizardpageDownload.DataPathValid = true;
      this.wizardpageDownload.IgnoreValueOnMarquee = true;
      this.wizardpageDownload.Location = new System.Drawing.Point(0, 0);
      this.guiManager.SetManagedByGuiFramework(this.wizardpageDownload, true);
      this.wizardpageDownload.Name = "wizardpageDownload";
      this.wizardpageDownload.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
      this.wizardpageDownload.Size = new System.Drawing.Size(1022, 602);
      this.wizardpageDownload.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.Start");
      this.wizardpageDownload.TabIndex = 3;
      this.wizardpageDownload.Next += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.wizardpageDownload_Next);
      // 
      // wizardpageResult
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageResult, true);
      this.wizardpageResult.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
      this.wizardpageResult.CloseVisible = true;
      this.wizardpageResult.Location = new System.Drawing.Point(0, 0);
      this.wizardpageResult.Name = "wizardpageResult";
      // 
      // wizardpageResult.PanelContent
      // 
      this.wizardpageResult.PanelContent.AutoScroll = true;
      this.wizardpageResult.PanelContent.Controls.Add(this.buttonRestartDevice);
      this.wizardpageResult.PanelContent.Controls.Add(this.labelRestartHint);
      this.wizardpageResult.PanelContent.Controls.Add(this.labelUpdateResultDetail);
      this.wizardpageResult.PanelContent.Controls.Add(this.labelUpdateResult);
      this.wizardpageResult.PanelContent.Controls.Add(this.pictureboxResultImage);
      this.wizardpageResult.PanelContent.Padding = new System.Windows.Forms.Padding(112, 16, 16, 0);
      this.wizardpageResult.RestartVisible = true;
      this.wizardpageResult.Size = new System.Drawing.Size(1022, 602);
      this.wizardpageResult.TabIndex = 5;
      this.wizardpageResult.PageLeave += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageResult_PageLeave);
      // 
      // buttonRestartDevice
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.buttonRestartDevice, true);
      this.buttonRestartDevice.AutoSize = true;
      this.buttonRestartDevice.ButtonOptions.Size = new System.Drawing.Size(400, 6);
      this.buttonRestartDevice.ButtonOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.FixedText;
      this.buttonRestartDevice.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.RestartDevice");
      this.buttonRestartDevice.Dock = System.Windows.Forms.DockStyle.Top;
      this.buttonRestartDevice.LabelSettings.Visible = false;
      this.buttonRestartDevice.Location = new System.Drawing.Point(112, 67);
      this.guiManager.SetManagedByGuiFramework(this.buttonRestartDevice, true);
      this.buttonRestartDevice.MaximumSize = new System.Drawing.Size(400, 0);
      this.buttonRestartDevice.Name = "buttonRestartDevice";
      this.buttonRestartDevice.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
      this.buttonRestartDevice.Size = new System.Drawing.Size(400, 6);
      this.buttonRestartDevice.TabIndex = 3;
      this.buttonRestartDevice.ButtonClick += new System.EventHandler(this.buttonRestartDevice_ButtonClick);
      // 
      // labelRestartHint
      // 
      this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelRestartHint, true);
      this.labelRestartHint.AutoSize = true;
      this.labelRestartHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.labelRestartHint.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelRestartHint.Location = new System.Drawing.Point(112, 56);
      this.labelRestartHint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.labelRestartHint.Name = "labelRestartHint";
      this.labelRestartHint.Size = new System.Drawing.Size(894, 3);
      this.labelRestartHint.TabIndex = 4;
      // 
      // labelUpdateResultDetail
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelUpdateResultDetail, true);
      this.labelUpdateResultDetail.AutoSize = true;
      this.labelUpdateResultDetail.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareUpdate.ResultMessage");
      this.labelUpdateResultDetail.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelUpdateResultDetail.LabelOptions.Size = new System.Drawing.Size(894, 13);
      this.labelUpdateResultDetail.LabelSettings.Visible = false;
      this.labelUpdateResultDetail.Location = new System.Drawing.Point(112, 43);
      this.guiManager.SetManagedByGuiFramework(this.labelUpdateResultDetail, true);
      this.labelUpdateResultDetail.Name = "labelUpdateResultDetail";
      this.labelUpdateResultDetail.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
      this.labelUpdateResultDetail.Size = new System.Drawing.Size(894, 13);
      this.labelUpdateResultDetail.TabIndex = 2;
      // 
      // labelUpdateResult
      // 
      this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelUpdateResult, true);
      this.labelUpdateResult.AutoSize = true;
      this.labelUpdateResult.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
      this.labelUpdateResult.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelUpdateResult.Location = new System.Drawing.Point(112, 16);
      this.labelUpdateResult.Margin = new System.Windows.Forms.Padding(0, 0, 0, 24);
      this.labelUpdateResult.Name = "labelUpdateResult";
      this.labelUpdateResult.Size = new System.Drawing.Size(894, 3);
      this.labelUpdateResult.TabIndex = 1;
      // 
      // pictureboxResultImage
      // 
      this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureboxResultImage, true);
      this.pictureboxResultImage.Location = new System.Drawing.Point(16, 16);
      this.pictureboxResultImage.Name = "pictureboxResultImage";
      this.pictureboxResultImage.Size = new System.Drawing.Size(80, 60);
      this.pictureboxResultImage.TabIndex = 0;
      this.pictureboxResultImage.TabStop = false;
      // 
      // identificationAreaOnline
      // 
      this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline, true);
      this.identificationAreaOnline.AutoSize = true;
      this.identificationAreaOnline.Dock = System.Windows.Forms.DockStyle.Top;
      this.identificationAreaOnline.Location = new System.Drawing.Point(0, 0);
      this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline, true);
      this.identificationAreaOnline.Name = "identificationAreaOnline";
      this.identificationAreaOnline.Size = new System.Drawing.Size(1024, 58);
      this.identificationAreaOnline.TabIndex = 0;
      // 
      // FirmwareUpdateGui
      // 
      this.Name = "FirmwareUpdateGui";
      this.panelIdentificationArea.ResumeLayout(false);
      this.panelIdentificationArea.PerformLayout();
      this.panelContent.ResumeLayout(false);
      this.wizardFirmwareUpdate.ResumeLayout(false);
      this.wizardpageFileSelection.PanelContent.ResumeLayout(false);
      this.wizardpageFileSelection.PanelContent.PerformLayout();
      this.wizardpageFileSelection.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelFileSelectionLayout)).EndInit();
      this.panelFileSelectionLayout.ResumeLayout(false);
      this.panelFileSelectionLayout.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sectionFileSelection)).EndInit();
      this.sectionFileSelection.ResumeLayout(false);
      this.sectionFileSelection.PerformLayout();
      this.panelOpenFirmwarFile.ResumeLayout(false);
      this.panelOpenFirmwarFile.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textboxFirmwareFile)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sectionDeviceInformation)).EndInit();
      this.sectionDeviceInformation.ResumeLayout(false);
      this.sectionDeviceInformation.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceFirmwareVersion)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceSerialNo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelDeviceTag)).EndInit();
      this.wizardpageDxWarning.PanelContent.ResumeLayout(false);
      this.wizardpageDxWarning.PanelContent.PerformLayout();
      this.wizardpageDxWarning.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureboxDxWarning)).EndInit();
      this.wizardpageDownload.ResumeLayout(false);
      this.wizardpageResult.PanelContent.ResumeLayout(false);
      this.wizardpageResult.PanelContent.PerformLayout();
      this.wizardpageResult.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.buttonRestartDevice)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelUpdateResultDetail)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureboxResultImage)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private RalveZo.Gui.Online.IdentificationAreaOnline identificationAreaOnline;
    private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard wizardFirmwareUpdate;
    private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageFileSelection;
    private PrireLin.Frameworks.GUIBase.DataPathPanel panelFileSelectionLayout;
    private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionFileSelection;
    private PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection sectionDeviceInformation;
    private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage wizardpageDownload;
    private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageResult;
    private System.Windows.Forms.OpenFileDialog dialogOpenFirmwareFile;
    private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxFirmwareFile;
    private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelOpenFirmwarFile;
    private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonOpenFirmwareFile;
    private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceFirmwareVersion;
    private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceSerialNo;
    private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceTag;
    private PrireLin.Components.GUI.NativeControls.AdvancedPictureBox pictureboxResultImage;
    private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelUpdateResultDetail;
    private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelUpdateResult;
    private PrireLin.Frameworks.GUIBase.StandardControls.CommandButton buttonRestartDevice;
    private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelRestartHint;
    private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardpageDxWarning;
    private PrireLin.Components.GUI.NativeControls.AdvancedPictureBox pictureboxDxWarning;
    private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelDxWarning;
    private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaFirmwareTooOld;
  }
}
