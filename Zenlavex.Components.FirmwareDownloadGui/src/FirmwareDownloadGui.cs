/*
 * Shows a wizard that walks through device identification, firmware file selection, a download
 * progress page and one of three end pages: success, error or cancelled. The identify page's
 * read-only fields, the file name box, the progress page and the error reason label are bound to
 * device data through data paths. The file name is chosen with a browse dialog that reports back
 * through a callback. When the progress page moves on, its command result picks the success or
 * error page. A cancel command's result messages set a flag that the cancelled page reads on
 * entry, to decide whether to run a 30-second wait before restart is allowed. Texts and images are
 * loaded when the resource manager provider initializes, not in the constructor.
 */
#region

using System;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using ECommandState = PrireLin.DataTypes.ECommandState;

#endregion

namespace Zenlavex.Components.FirmwareDownloadGui
{
	/// <summary>
	/// Wizard for firmware download
	/// </summary>
	public class FirmwareDownloadGui : BaseForm
	{
		/// <summary>
		/// Owns the restart timer, because the timer is constructed with this container; Dispose
		/// releases it through this field.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Controls

		/// <summary>
		/// Read-only field on the first page bound to the software revision. The controls on that
		/// page are all docked Top, and their Locations put the last one added, the tag box, at the
		/// top and this one at the bottom.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceIdentSW_REV;
		/// <summary>
		/// Bound to FirmwareDownload.Filename, so a name typed here or set by the dialog callback
		/// reaches the data model.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox stringTextboxFilename;
		private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceIdentTag;
		private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceIdentLocation;
		private PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox textboxDeviceIdentSerial;
		private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonBrowseFilename;
		/// <summary>
		/// Filtered to *.bin files; it is shown through the interaction manager rather than by
		/// calling ShowDialog directly.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard wizard;
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardPageIdentifyDevice;
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardPageSelectFile;
		/// <summary>
		/// Bound to FirmwareDownload.ProgressContainer, with Back and Next disabled. Its Next event
		/// and its cancel action lead to the end pages.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage progressWizardPage;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelIdentifyDevice;
		private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelFinishedSuccess;
		/// <summary>
		/// Sends the argument "Restart" to the function execution command path; its caption is the
		/// fixed text set at resource initialization.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.CommandButton commandButtonReboot;
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardPageFinishedSuccess;
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardPageFinishedError;
		private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelFinishedError;
		/// <summary>
		/// Bound to FirmwareDownload.FIRMWAREDL_STATUS as multi-line text; the error page's enter
		/// and leave handlers switch that binding on and off.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelFinishedErrorReason;
		private Zenlavex.Components.CommonGuiElements.IdentificationAreaOnline identificationAreaOnline1;
		private PrireLin.Components.GUI.NativeControls.AdvancedPictureBox pictureBoxFinishedSuccess;
		private PrireLin.Components.GUI.NativeControls.AdvancedPictureBox pictureBoxFinishedError;
		private PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage wizardPageCancelled;
		private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelCancelled;
		private PrireLin.Components.GUI.NativeControls.AdvancedPictureBox pictureBoxCancelled;
		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelDeviceIdentInformation;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelSelectFile;
		/// <summary>
		/// Counts restart wait ticks, from 0 up to its Maximum of 30; hidden until the cancelled
		/// page starts a wait.
		/// </summary>
		private System.Windows.Forms.ProgressBar progressbarCancelledWaitRestart;
		/// <summary>
		/// Ticks every 1000 ms once started; started only by the cancelled page's enter handler.
		/// </summary>
		private System.Windows.Forms.Timer timerCancelledRestart;
		private PrireLin.Components.GUI.NativeControls.AdvancedLabel labelCancelledRestartHint;

		#endregion Controls

		#region Initalization

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The timer was created with the components container, so disposing that container
			// also stops and releases the timer.
			if(disposing)
				if(null != components)
					components.Dispose();
			
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.textboxDeviceIdentSW_REV = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.wizard = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard();
			this.wizardPageIdentifyDevice = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.textboxDeviceIdentTag = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.wizardPageSelectFile = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.panelSelectFile = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.stringTextboxFilename = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.buttonBrowseFilename = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.progressWizardPage = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage();
			this.wizardPageFinishedSuccess = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.pictureBoxFinishedSuccess = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
			this.commandButtonReboot = new PrireLin.Frameworks.GUIBase.StandardControls.CommandButton();
			this.labelFinishedSuccess = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
			this.wizardPageFinishedError = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.pictureBoxFinishedError = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
			this.labelFinishedErrorReason = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.labelFinishedError = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
			this.wizardPageCancelled = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.pictureBoxCancelled = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
			this.labelCancelled = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
			this.identificationAreaOnline1 = new Zenlavex.Components.CommonGuiElements.IdentificationAreaOnline();
			this.textboxDeviceIdentSerial = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.labelDeviceIdentInformation = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.textboxDeviceIdentLocation = new PrireLin.Frameworks.GUIBase.StandardControls.StringTextbox();
			this.panelIdentifyDevice = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.progressbarCancelledWaitRestart = new System.Windows.Forms.ProgressBar();
			this.timerCancelledRestart = new System.Windows.Forms.Timer(this.components);
			this.labelCancelledRestartHint = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
			this.panelIdentificationArea.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentSW_REV)).BeginInit();
			this.wizard.SuspendLayout();

			this.wizardPageIdentifyDevice.PanelContent.SuspendLayout();
			this.wizardPageIdentifyDevice.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentTag)).BeginInit();
			this.wizardPageSelectFile.PanelContent.SuspendLayout();
			this.wizardPageSelectFile.SuspendLayout();
			this.panelSelectFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.stringTextboxFilename)).BeginInit();
			this.progressWizardPage.SuspendLayout();
			this.wizardPageFinishedSuccess.PanelContent.SuspendLayout();
			this.wizardPageFinishedSuccess.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinishedSuccess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.commandButtonReboot)).BeginInit();
			this.wizardPageFinishedError.PanelContent.SuspendLayout();
			this.wizardPageFinishedError.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinishedError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelFinishedErrorReason)).BeginInit();
			this.wizardPageCancelled.PanelContent.SuspendLayout();
			this.wizardPageCancelled.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancelled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentSerial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceIdentInformation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentLocation)).BeginInit();
			this.panelIdentifyDevice.SuspendLayout();

			this.SuspendLayout();

			// 
			// guiManager
			// 
			this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;

			// 
			// codiaTooltip
			// 
			this.codiaTooltip.InitialDelay = 2000;

			// 
			// messageArea
			// 
			this.messageArea.Size = new System.Drawing.Size(864, 9);

			// 
			// panelIdentificationArea
			// 
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationAreaOnline1);
			this.panelIdentificationArea.Size = new System.Drawing.Size(864, 58);

			// 
			// panelUserToolbar
			// 
			this.panelUserToolbar.Size = new System.Drawing.Size(775, 25);

			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Controls.Add(this.wizard);
			this.panelContent.Location = new System.Drawing.Point(0, 93);
			this.panelContent.Size = new System.Drawing.Size(864, 460);

			// 
			// panelActionArea
			// 
			this.panelActionArea.Location = new System.Drawing.Point(0, 553);
			this.panelActionArea.Size = new System.Drawing.Size(864, 48);
			this.panelActionArea.TabIndex = 0;
			this.panelActionArea.Visible = false;

			// 
			// textboxDeviceIdentSW_REV
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceIdentSW_REV, true);
			this.textboxDeviceIdentSW_REV.AutoSize = true;
			this.textboxDeviceIdentSW_REV.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("IdentificationMaintenance.SOFTWARE_REVISION");
			this.textboxDeviceIdentSW_REV.DataPathValid = true;
			this.textboxDeviceIdentSW_REV.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxDeviceIdentSW_REV.Location = new System.Drawing.Point(8, 116);
			this.guiManager.SetManagedByGuiFramework(this.textboxDeviceIdentSW_REV, true);
			this.textboxDeviceIdentSW_REV.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.textboxDeviceIdentSW_REV.Name = "textboxDeviceIdentSW_REV";
			this.textboxDeviceIdentSW_REV.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.On;
			this.textboxDeviceIdentSW_REV.Size = new System.Drawing.Size(584, 20);
			this.textboxDeviceIdentSW_REV.TabIndex = 4;
			this.textboxDeviceIdentSW_REV.TextboxOptions.Size = new System.Drawing.Size(402, 20);

			// 
			// textboxDeviceIdentTag
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceIdentTag, true);
			this.textboxDeviceIdentTag.AutoSize = true;
			this.textboxDeviceIdentTag.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Sk3DeviceInformation.TAG");
			this.textboxDeviceIdentTag.DataPathValid = true;
			this.textboxDeviceIdentTag.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxDeviceIdentTag.Location = new System.Drawing.Point(8, 8);
			this.guiManager.SetManagedByGuiFramework(this.textboxDeviceIdentTag, true);
			this.textboxDeviceIdentTag.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.textboxDeviceIdentTag.Name = "textboxDeviceIdentTag";
			this.textboxDeviceIdentTag.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.On;
			this.textboxDeviceIdentTag.Size = new System.Drawing.Size(584, 20);
			this.textboxDeviceIdentTag.TabIndex = 0;
			this.textboxDeviceIdentTag.TextboxOptions.Size = new System.Drawing.Size(402, 20);

			// 
			// wizard
			// 
			this.wizard.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.wizard, true);
			this.wizard.Name = "wizard";
			this.wizard.Pages.AddRange(new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.WizardPage[] {
																											  this.wizardPageIdentifyDevice,
																											  this.wizardPageSelectFile,
																											  this.progressWizardPage,
																											  this.wizardPageFinishedSuccess,
																											  this.wizardPageFinishedError,
																											  this.wizardPageCancelled});
			this.wizard.Size = new System.Drawing.Size(862, 458);
			this.wizard.TabIndex = 0;

			// 
			// wizardPageIdentifyDevice
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardPageIdentifyDevice, true);
			this.wizardPageIdentifyDevice.CloseVisible = true;
			this.wizardPageIdentifyDevice.Location = new System.Drawing.Point(0, 0);
			this.wizardPageIdentifyDevice.Name = "wizardPageIdentifyDevice";
			this.wizardPageIdentifyDevice.PanelContent.AutoScroll = true;
			this.wizardPageIdentifyDevice.PanelContent.Controls.Add(this.panelIdentifyDevice);
			this.wizardPageIdentifyDevice.Size = new System.Drawing.Size(862, 410);
			this.wizardPageIdentifyDevice.TabIndex = 2;

			// 
			// panelSelectFile
			// 
			this.panelSelectFile.AutoSize = true;
			this.panelSelectFile.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelSelectFile.Controls.Add(this.stringTextboxFilename);
			this.panelSelectFile.Controls.Add(this.buttonBrowseFilename);
			this.panelSelectFile.Location = new System.Drawing.Point(8, 8);
			this.panelSelectFile.Name = "panelSelectFile";
			this.panelSelectFile.Size = new System.Drawing.Size(568, 20);
			this.panelSelectFile.TabIndex = 3;

			// 
			// stringTextboxFilename
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.stringTextboxFilename, true);
			this.stringTextboxFilename.AutoSize = true;
			this.stringTextboxFilename.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareDownload.Filename");
			this.stringTextboxFilename.DataPathValid = true;
			this.stringTextboxFilename.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.stringTextboxFilename, true);
			this.stringTextboxFilename.Name = "stringTextboxFilename";
			this.stringTextboxFilename.Size = new System.Drawing.Size(535, 20);
			this.stringTextboxFilename.TabIndex = 1;
			this.stringTextboxFilename.TextboxOptions.Size = new System.Drawing.Size(353, 20);

			// 
			// buttonBrowseFilename
			// 
			this.buttonBrowseFilename.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonBrowseFilename.Location = new System.Drawing.Point(538, 0);
			this.buttonBrowseFilename.Name = "buttonBrowseFilename";
			this.buttonBrowseFilename.Size = new System.Drawing.Size(30, 20);
			this.buttonBrowseFilename.TabIndex = 2;
			this.buttonBrowseFilename.Text = "...";
			this.buttonBrowseFilename.Click += new System.EventHandler(this.buttonBrowseFilename_Click);

			// 
			// wizardPageSelectFile
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardPageSelectFile, true);
			this.wizardPageSelectFile.Location = new System.Drawing.Point(0, 0);
			this.wizardPageSelectFile.Name = "wizardPageSelectFile";
			this.wizardPageSelectFile.NextAction.SessionAction = PrireLin.Frameworks.GUIBase.SessionAction.None;
			this.wizardPageSelectFile.PanelContent.AutoScroll = true;
			this.wizardPageSelectFile.PanelContent.Controls.Add(this.panelSelectFile);
			this.wizardPageSelectFile.Size = new System.Drawing.Size(862, 410);
			this.wizardPageSelectFile.TabIndex = 3;

			// 
			// progressWizardPage
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.progressWizardPage, true);
			this.progressWizardPage.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.progressWizardPage.CancelAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareDownload.CancelCommand");
			this.progressWizardPage.CancelAction.CommandExecution = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.CommandBehavior.ExecuteAndSwitchWhenFinished;
			this.progressWizardPage.CancelAction.CommandExecutionFinished +=
				new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.SwitchCommandExecutionFinishedEventHandler(
				this.progressWizardPage_CancelAction_CommandExecutionFinished);
			this.progressWizardPage.ConnectionBreakAction.SwitchTo =
				PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.SpecifiedPage;
			this.progressWizardPage.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareDownload.ProgressContainer");
			this.progressWizardPage.DataPathValid = true;
			this.progressWizardPage.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.progressWizardPage, true);
			this.progressWizardPage.Name = "progressWizardPage";
			this.progressWizardPage.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.progressWizardPage.Size = new System.Drawing.Size(862, 410);
			this.progressWizardPage.TabIndex = 4;
			this.progressWizardPage.Next += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.progressWizardPage_Next);

			// 
			// wizardPageFinishedSuccess
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardPageFinishedSuccess, true);
			this.wizardPageFinishedSuccess.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.wizardPageFinishedSuccess.CloseVisible = true;
			this.wizardPageFinishedSuccess.Location = new System.Drawing.Point(0, 0);
			this.wizardPageFinishedSuccess.Name = "wizardPageFinishedSuccess";
			this.wizardPageFinishedSuccess.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.wizardPageFinishedSuccess.PanelContent.AutoScroll = true;
			this.wizardPageFinishedSuccess.PanelContent.Controls.Add(this.pictureBoxFinishedSuccess);
			this.wizardPageFinishedSuccess.PanelContent.Controls.Add(this.commandButtonReboot);
			this.wizardPageFinishedSuccess.PanelContent.Controls.Add(this.labelFinishedSuccess);
			this.wizardPageFinishedSuccess.RestartVisible = true;
			this.wizardPageFinishedSuccess.Size = new System.Drawing.Size(862, 410);
			this.wizardPageFinishedSuccess.TabIndex = 5;

			// 
			// pictureBoxFinishedSuccess
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureBoxFinishedSuccess, true);
			this.pictureBoxFinishedSuccess.Location = new System.Drawing.Point(16, 16);
			this.pictureBoxFinishedSuccess.Name = "pictureBoxFinishedSuccess";
			this.pictureBoxFinishedSuccess.Size = new System.Drawing.Size(64, 64);
			this.pictureBoxFinishedSuccess.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxFinishedSuccess.TabIndex = 1;
			this.pictureBoxFinishedSuccess.TabStop = false;

			// 
			// commandButtonReboot
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.commandButtonReboot, true);
			this.commandButtonReboot.AutoSize = true;
			this.commandButtonReboot.ButtonOptions.Size = new System.Drawing.Size(300, 6);
			this.commandButtonReboot.ButtonOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.FixedText;
			this.commandButtonReboot.CommandArgument = "Restart";
			this.commandButtonReboot.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FunctionExecution.FunctionExecutionCommand");
			this.commandButtonReboot.DataPathValid = true;
			this.commandButtonReboot.LabelSettings.Visible = false;
			this.commandButtonReboot.Location = new System.Drawing.Point(104, 56);
			this.guiManager.SetManagedByGuiFramework(this.commandButtonReboot, true);
			this.commandButtonReboot.Name = "commandButtonReboot";
			this.commandButtonReboot.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Hidden;
			this.commandButtonReboot.Size = new System.Drawing.Size(300, 6);
			this.commandButtonReboot.TabIndex = 3;

			// 
			// labelFinishedSuccess
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelFinishedSuccess, true);
			this.labelFinishedSuccess.AutoSize = true;
			this.labelFinishedSuccess.Location = new System.Drawing.Point(104, 16);
			this.labelFinishedSuccess.Name = "labelFinishedSuccess";
			this.labelFinishedSuccess.Size = new System.Drawing.Size(0, 3);
			this.labelFinishedSuccess.TabIndex = 2;

			// 
			// wizardPageFinishedError
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardPageFinishedError, true);
			this.wizardPageFinishedError.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.wizardPageFinishedError.CloseVisible = true;
			this.wizardPageFinishedError.Location = new System.Drawing.Point(0, 0);
			this.wizardPageFinishedError.Name = "wizardPageFinishedError";
			this.wizardPageFinishedError.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.wizardPageFinishedError.PanelContent.AutoScroll = true;
			this.wizardPageFinishedError.PanelContent.Controls.Add(this.pictureBoxFinishedError);
			this.wizardPageFinishedError.PanelContent.Controls.Add(this.labelFinishedErrorReason);
			this.wizardPageFinishedError.PanelContent.Controls.Add(this.labelFinishedError);
			this.wizardPageFinishedError.PanelContent.Padding = new System.Windows.Forms.Padding(104, 16, 16, 0);
			this.wizardPageFinishedError.RestartVisible = true;
			this.wizardPageFinishedError.Size = new System.Drawing.Size(862, 410);
			this.wizardPageFinishedError.TabIndex = 0;
			this.wizardPageFinishedError.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardPageFinishedError_PageEnter);
			this.wizardPageFinishedError.PageLeave += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardPageFinishedError_PageLeave);

			// 
			// pictureBoxFinishedError
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureBoxFinishedError, true);
			this.pictureBoxFinishedError.Location = new System.Drawing.Point(16, 16);
			this.pictureBoxFinishedError.Name = "pictureBoxFinishedError";
			this.pictureBoxFinishedError.Size = new System.Drawing.Size(64, 64);
			this.pictureBoxFinishedError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxFinishedError.TabIndex = 1;
			this.pictureBoxFinishedError.TabStop = false;

			// 
			// labelFinishedErrorReason
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelFinishedErrorReason, true);
			this.labelFinishedErrorReason.AutoSize = true;
			this.labelFinishedErrorReason.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("FirmwareDownload.FIRMWAREDL_STATUS");
			this.labelFinishedErrorReason.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.String;
			this.labelFinishedErrorReason.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFinishedErrorReason.LabelOptions.MultiLine = true;
			this.labelFinishedErrorReason.LabelOptions.Size = new System.Drawing.Size(718, 13);
			this.labelFinishedErrorReason.LabelSettings.Visible = false;
			this.labelFinishedErrorReason.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
			this.labelFinishedErrorReason.Location = new System.Drawing.Point(104, 35);
			this.guiManager.SetManagedByGuiFramework(this.labelFinishedErrorReason, true);
			this.labelFinishedErrorReason.Name = "labelFinishedErrorReason";
			this.labelFinishedErrorReason.Size = new System.Drawing.Size(742, 16);
			this.labelFinishedErrorReason.TabIndex = 3;

			// 
			// labelFinishedError
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelFinishedError, true);
			this.labelFinishedError.AutoSize = true;
			this.labelFinishedError.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFinishedError.Location = new System.Drawing.Point(104, 16);
			this.labelFinishedError.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.labelFinishedError.Name = "labelFinishedError";
			this.labelFinishedError.Size = new System.Drawing.Size(742, 3);
			this.labelFinishedError.TabIndex = 2;

			// 
			// wizardPageCancelled
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardPageCancelled, true);
			this.wizardPageCancelled.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.wizardPageCancelled.CloseVisible = true;
			this.wizardPageCancelled.Location = new System.Drawing.Point(0, 0);
			this.wizardPageCancelled.Name = "wizardPageCancelled";
			this.wizardPageCancelled.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.Off;
			this.wizardPageCancelled.PanelContent.AutoScroll = true;
			this.wizardPageCancelled.PanelContent.Controls.Add(this.progressbarCancelledWaitRestart);
			this.wizardPageCancelled.PanelContent.Controls.Add(this.labelCancelledRestartHint);
			this.wizardPageCancelled.PanelContent.Controls.Add(this.pictureBoxCancelled);
			this.wizardPageCancelled.PanelContent.Controls.Add(this.labelCancelled);
			this.wizardPageCancelled.PanelContent.Padding = new System.Windows.Forms.Padding(104, 16, 16, 0);
			this.wizardPageCancelled.RestartVisible = true;
			this.wizardPageCancelled.Size = new System.Drawing.Size(862, 410);
			this.wizardPageCancelled.TabIndex = 6;
			this.wizardPageCancelled.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardPageCancelled_PageEnter);
			this.wizardPageCancelled.PageLeave += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardPageCancelled_PageLeave);

			// 
			// pictureBoxCancelled
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureBoxCancelled, true);
			this.pictureBoxCancelled.Location = new System.Drawing.Point(16, 16);
			this.pictureBoxCancelled.Name = "pictureBoxCancelled";
			this.pictureBoxCancelled.Size = new System.Drawing.Size(64, 64);
			this.pictureBoxCancelled.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxCancelled.TabIndex = 1;
			this.pictureBoxCancelled.TabStop = false;

			// 
			// labelCancelled
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelCancelled, true);
			this.labelCancelled.AutoSize = true;
			this.labelCancelled.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelCancelled.Location = new System.Drawing.Point(104, 16);
			this.labelCancelled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 32);
			this.labelCancelled.Name = "labelCancelled";
			this.labelCancelled.Size = new System.Drawing.Size(742, 3);
			this.labelCancelled.TabIndex = 2;

			// 
			// identificationAreaOnline1
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationAreaOnline1, true);
			this.identificationAreaOnline1.AutoSize = true;
			this.identificationAreaOnline1.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationAreaOnline1.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationAreaOnline1, true);
			this.identificationAreaOnline1.Name = "identificationAreaOnline1";
			this.identificationAreaOnline1.Size = new System.Drawing.Size(864, 58);
			this.identificationAreaOnline1.TabIndex = 0;

			// 
			// textboxDeviceIdentSerial
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceIdentSerial, true);
			this.textboxDeviceIdentSerial.AutoSize = true;
			this.textboxDeviceIdentSerial.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("IdentificationMaintenance.SERIAL_NUMBER");
			this.textboxDeviceIdentSerial.DataPathValid = true;
			this.textboxDeviceIdentSerial.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxDeviceIdentSerial.Location = new System.Drawing.Point(8, 88);
			this.guiManager.SetManagedByGuiFramework(this.textboxDeviceIdentSerial, true);
			this.textboxDeviceIdentSerial.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.textboxDeviceIdentSerial.Name = "textboxDeviceIdentSerial";
			this.textboxDeviceIdentSerial.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.On;
			this.textboxDeviceIdentSerial.Size = new System.Drawing.Size(584, 20);
			this.textboxDeviceIdentSerial.TabIndex = 3;
			this.textboxDeviceIdentSerial.TextboxOptions.Size = new System.Drawing.Size(402, 20);

			// 
			// labelDeviceIdentInformation
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelDeviceIdentInformation, true);
			this.labelDeviceIdentInformation.AutoSize = true;
			this.labelDeviceIdentInformation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("Sk3DeviceInformation.INFORMATION");
			this.labelDeviceIdentInformation.DataPathValid = true;
			this.labelDeviceIdentInformation.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.String;
			this.labelDeviceIdentInformation.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeviceIdentInformation.LabelOptions.Size = new System.Drawing.Size(402, 13);
			this.labelDeviceIdentInformation.Location = new System.Drawing.Point(8, 64);
			this.guiManager.SetManagedByGuiFramework(this.labelDeviceIdentInformation, true);
			this.labelDeviceIdentInformation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.labelDeviceIdentInformation.Name = "labelDeviceIdentInformation";
			this.labelDeviceIdentInformation.Size = new System.Drawing.Size(584, 16);
			this.labelDeviceIdentInformation.TabIndex = 2;

			// 
			// textboxDeviceIdentLocation
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxDeviceIdentLocation, true);
			this.textboxDeviceIdentLocation.AutoSize = true;
			this.textboxDeviceIdentLocation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("IdentificationMaintenance.LOCATION");
			this.textboxDeviceIdentLocation.DataPathValid = true;
			this.textboxDeviceIdentLocation.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxDeviceIdentLocation.Location = new System.Drawing.Point(8, 36);
			this.guiManager.SetManagedByGuiFramework(this.textboxDeviceIdentLocation, true);
			this.textboxDeviceIdentLocation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.textboxDeviceIdentLocation.Name = "textboxDeviceIdentLocation";
			this.textboxDeviceIdentLocation.ReadOnlyPreset = PrireLin.Components.GUI.NativeControls.BooleanSetting.On;
			this.textboxDeviceIdentLocation.Size = new System.Drawing.Size(584, 20);
			this.textboxDeviceIdentLocation.TabIndex = 1;
			this.textboxDeviceIdentLocation.TextboxOptions.Size = new System.Drawing.Size(402, 20);

			// 
			// panelIdentifyDevice
			// 
			this.panelIdentifyDevice.AutoSize = true;
			this.panelIdentifyDevice.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.panelIdentifyDevice.Controls.Add(this.textboxDeviceIdentSW_REV);
			this.panelIdentifyDevice.Controls.Add(this.textboxDeviceIdentSerial);
			this.panelIdentifyDevice.Controls.Add(this.labelDeviceIdentInformation);
			this.panelIdentifyDevice.Controls.Add(this.textboxDeviceIdentLocation);
			this.panelIdentifyDevice.Controls.Add(this.textboxDeviceIdentTag);
			this.panelIdentifyDevice.Location = new System.Drawing.Point(0, 0);
			this.panelIdentifyDevice.Name = "panelIdentifyDevice";
			this.panelIdentifyDevice.Padding = new System.Windows.Forms.Padding(8);
			this.panelIdentifyDevice.Size = new System.Drawing.Size(600, 152);
			this.panelIdentifyDevice.TabIndex = 1;

			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Firmware|*.bin";

			// 
			// progressbarCancelledWaitRestart
			// 
			this.progressbarCancelledWaitRestart.Dock = System.Windows.Forms.DockStyle.Top;
			this.progressbarCancelledWaitRestart.Location = new System.Drawing.Point(107, 61);
			this.progressbarCancelledWaitRestart.Maximum = 30;
			this.progressbarCancelledWaitRestart.MaximumSize = new System.Drawing.Size(400, 100);
			this.progressbarCancelledWaitRestart.Name = "progressbarCancelledWaitRestart";
			this.progressbarCancelledWaitRestart.Size = new System.Drawing.Size(400, 17);
			this.progressbarCancelledWaitRestart.TabIndex = 3;
			this.progressbarCancelledWaitRestart.Visible = false;

			// 
			// timerCancelledRestart
			// 
			this.timerCancelledRestart.Interval = 1000;
			this.timerCancelledRestart.Tick += new System.EventHandler(this.timerCancelledRestart_Tick);

			// 
			// labelCancelledRestartHint
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelCancelledRestartHint, true);
			this.labelCancelledRestartHint.AutoSize = true;
			this.labelCancelledRestartHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.labelCancelledRestartHint.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelCancelledRestartHint.Location = new System.Drawing.Point(104, 51);
			this.labelCancelledRestartHint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.labelCancelledRestartHint.Name = "labelCancelledRestartHint";
			this.labelCancelledRestartHint.Size = new System.Drawing.Size(742, 3);
			this.labelCancelledRestartHint.TabIndex = 4;
			this.labelCancelledRestartHint.Visible = false;

			// 
			// FirmwareDownloadGui
			// 
			this.Name = "FirmwareDownloadGui";
			this.Size = new System.Drawing.Size(864, 624);
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
			this.panelContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentSW_REV)).EndInit();
			this.wizard.ResumeLayout(false);

			this.wizardPageIdentifyDevice.PanelContent.ResumeLayout(false);
			this.wizardPageIdentifyDevice.PanelContent.PerformLayout();
			this.wizardPageIdentifyDevice.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentTag)).EndInit();
			this.wizardPageSelectFile.PanelContent.ResumeLayout(false);
			this.wizardPageSelectFile.PanelContent.PerformLayout();
			this.wizardPageSelectFile.ResumeLayout(false);
			this.panelSelectFile.ResumeLayout(false);
			this.panelSelectFile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.stringTextboxFilename)).EndInit();
			this.progressWizardPage.ResumeLayout(false);
			this.wizardPageFinishedSuccess.PanelContent.ResumeLayout(false);
			this.wizardPageFinishedSuccess.PanelContent.PerformLayout();
			this.wizardPageFinishedSuccess.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinishedSuccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.commandButtonReboot)).EndInit();
			this.wizardPageFinishedError.PanelContent.ResumeLayout(false);
			this.wizardPageFinishedError.PanelContent.PerformLayout();
			this.wizardPageFinishedError.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinishedError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelFinishedErrorReason)).EndInit();
			this.wizardPageCancelled.PanelContent.ResumeLayout(false);
			this.wizardPageCancelled.PanelContent.PerformLayout();
			this.wizardPageCancelled.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancelled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentSerial)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelDeviceIdentInformation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxDeviceIdentLocation)).EndInit();
			this.panelIdentifyDevice.ResumeLayout(false);
			this.panelIdentifyDevice.PerformLayout();

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#endregion Initalization

		#region Constructor

		/// <summary>
		/// Public constructor
		/// </summary>
		public FirmwareDownloadGui()
		{
			// Erforderlich für die Unterstützung des Windows Form-Designers
			InitializeComponent();

			// This must run after InitializeComponent, because that is where the identification
			// area is created.
			this.identificationAreaOnline1.HideSegmentAndSystemStatus();
		}

		#endregion Constructor

		#region IHmiGuiElement Members

		/// <summary>
		/// OnResourceManagerProviderInitialization
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnResourceManagerProviderInitialization( object sender, EventArgs e )
		{
			// Call base
			base.OnResourceManagerProviderInitialization( sender, e );

			// Initialize texts
			this.wizardPageIdentifyDevice.StepTitle = this.resourceManagerProvider.ResourceManager.GetString( "Sk3FwDlGui.Strings", "WizardTitle", "08c950de-0207-4072-8d37-07423051f865", "Firmware Download", "Firmware update wizard title");
			// Every page reuses the title of the first page. These lines must stay after that
			// title is fetched, or the other pages get the old value.
			this.wizardPageSelectFile.StepTitle = this.wizardPageIdentifyDevice.StepTitle;
			this.progressWizardPage.StepTitle = this.wizardPageIdentifyDevice.StepTitle;
			this.wizardPageFinishedSuccess.StepTitle = this.wizardPageIdentifyDevice.StepTitle;
			this.wizardPageFinishedError.StepTitle = this.wizardPageIdentifyDevice.StepTitle;
			this.wizardPageCancelled.StepTitle = this.wizardPageIdentifyDevice.StepTitle;

			// Each lookup passes a resource group, a key, an identifier, fallback text and a
			// translator note. The three end pages all carry step number 4 because their Next
			// actions are disabled, so a run ends on whichever one of them is reached.
			this.wizardPageIdentifyDevice.StepDescription = this.resourceManagerProvider.ResourceManager.GetString( "Sk3FwDlGui.Strings", "WizardStep1", "04da489d-03db-4001-9171-0049b5df5eb1", "1. Identify Device to Update", "Wizard Step description" );
			this.wizardPageSelectFile.StepDescription = this.resourceManagerProvider.ResourceManager.GetString( "Sk3FwDlGui.Strings", "WizardStep2", "dfad61d0-baad-416b-80fa-1799ebb8fad2", "2. File Selection", "Wizard Step description" );
			this.progressWizardPage.StepDescription = this.resourceManagerProvider.ResourceManager.GetString( "Sk3FwDlGui.Strings", "WizardStep3", "071bae1d-ecfd-4a16-9874-180cbb22747a", "3. Downloading Firmware", "Wizard Step description" );
			this.wizardPageFinishedSuccess.StepDescription = this.resourceManagerProvider.ResourceManager.GetString( "Sk3FwDlGui.Strings", "WizardStep4", "0b14c212-167e-479d-9b1f-ffe410da3753", "4. Download Successful", "Wizard Step description" );
			this.wizardPageFinishedError.StepDescription = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "WizardStep4Fail", "cb2ce95f-75a5-4d2c-b16f-50bc6b3d518f", "4. Firmware Download Failed", "Wizard Step description");
			this.wizardPageCancelled.StepDescription = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "WizardStep4Cancelled", "8689c466-6dde-43dd-9d29-96032c941c81", "4. Firmware Download Cancelled", "Firmware download was cancelled step description");

			// The success text asks for a device reboot, which the reboot button on the same page
			// offers.
			this.labelFinishedSuccess.Text = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "DownloadSuccess", "c6480561-80f8-4fee-a979-32c51d5bba04", "Download successful. Do not forget to reboot device to activate the new firmware.", "Message shown when download is successful");
			this.labelFinishedError.Text = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "DownloadFailed", "83343fde-2bbf-4864-8d2a-1c8cbda5be62", "Firmware Download Failed", "Message shown when download failed");
			this.labelCancelled.Text = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "DownloadCancelled", "3e9bc4d6-db03-417f-ba36-612f944c6b0d", "Firmware Download Cancelled by User", "Text shown when user cancels download");
			this.labelCancelledRestartHint.Text = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "DownloadCancelledRestartHint", "c6d3fc0c-40e4-4ef8-9e3c-b5c2d4186f5b", "Please wait until device has completed post-cancel actions.", "Text shown after user canceled download and while progress bar is shown in order to wait until device is ready again");
			// The button was set to the FixedText caption style in InitializeComponent, so this
			// string is the caption it shows.
			this.commandButtonReboot.ButtonOptions.FixedText = this.resourceManagerProvider.ResourceManager.GetString("Sk3FwDlGui.Strings", "RebootButton", "8936c3cd-b328-4489-93eb-dce48c429b34", "Click here to reboot device", "Text on button to reboot device");

			this.pictureBoxFinishedSuccess.Image = this.resourceManagerProvider.ResourceManager.GetImage( "PrireLin.CommonImages", "Wizard.Result.Success.64px.Shadow", "db7ecffc-c5ae-4ce1-a15e-6e3abd4f4885" );
			this.pictureBoxFinishedError.Image = this.resourceManagerProvider.ResourceManager.GetImage( "PrireLin.CommonImages", "Wizard.Result.Error.64px.Shadow", "7976db33-0bc9-4365-a3b7-e01b15b0f74d" );
			// Reuses the same error image as the error page, under a separate identifier.
			this.pictureBoxCancelled.Image = this.resourceManagerProvider.ResourceManager.GetImage("PrireLin.CommonImages", "Wizard.Result.Error.64px.Shadow", "83027787-b924-47b4-a13f-0ed2069de787");
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Runs when the "..." button next to the file name box is clicked.
		/// </summary>
		private void buttonBrowseFilename_Click( object sender, EventArgs e )
		{
			// The dialog's result comes back through the callback and not as a return value. The
			// file name is set there.
			this.interactionManager.ShowCommonDialog( this.openFileDialog1, this.OpenFileDialog1ClosedEventHandler );
		}

		/// <summary>
		/// Callback passed to ShowCommonDialog. It reads FileName from the same dialog instance, so
		/// the field must stay the dialog that was shown.
		/// </summary>
		private void OpenFileDialog1ClosedEventHandler( object sender, CommonDialogClosedEventArgs e )
		{
            if( e.DialogResult == DialogResult.OK )
			{
				// The file name is written only on OK. Cancelling the dialog leaves any name that
				// was entered before.
				this.stringTextboxFilename.Value = openFileDialog1.FileName;
			}
		}

		// Next page is decided by CommandResult
		private void progressWizardPage_Next( object sender, ExtActionPageSwitchEventArgs e )
		{
			// Every result other than Succeeded leads to the error page, including a result that
			// is not yet set.
			if(this.progressWizardPage.CommandResult == ECommandState.Succeeded)
				e.NewIndex = this.wizardPageFinishedSuccess.Index;
			else
				e.NewIndex = this.wizardPageFinishedError.Index;
		}

		private void wizardPageFinishedError_PageEnter( object sender, PageSwitchEventArgs e )
		{
			// The reason label is bound to the status data path only while the error page is
			// shown. Leaving the page unbinds it again.
			this.labelFinishedErrorReason.DataPathValid = true;
		}

		/// <summary>
		/// Counterpart to the enter handler. Setting DataPathValid to false keeps the reason label
		/// unbound while other pages are shown.
		/// </summary>
		private void wizardPageFinishedError_PageLeave( object sender, PageSwitchEventArgs e )
		{
			this.labelFinishedErrorReason.DataPathValid = false;
		}

		/// <summary>
		/// Handler for the progress page's cancel action, which runs
		/// FirmwareDownload.CancelCommand. The action's execution mode is
		/// ExecuteAndSwitchWhenFinished, and this handler is subscribed to its
		/// CommandExecutionFinished event.
		/// </summary>
		private void progressWizardPage_CancelAction_CommandExecutionFinished( object sender, SwitchCommandExecutionFinishedEventArgs e )
		{
			// This is true only when exactly one result message exists and it is non-empty. A null
			// array, an empty array, two or more messages, or one empty string all give false. The
			// flag is overwritten on every cancel, so it always reflects the last cancel.
			this.canceledDuringErase = (e.CommandExecutionResultMessages != null &&
				e.CommandExecutionResultMessages.Length == 1 &&
				e.CommandExecutionResultMessages[0].Length > 0);
		}

		#endregion wizard page handling

		#region additional cancel page logic

		/// <summary>
		/// This is false until a cancel command finishes. It is written only by the cancel-finished
		/// handler and read only when the cancel page is entered.
		/// </summary>
		private bool canceledDuringErase = false;

		/// <summary>
		/// Runs on every arrival at the cancelled page, including any later arrival; the Value
		/// reset below makes each wait start from 0 again.
		/// </summary>
		private void wizardPageCancelled_PageEnter( object sender, PageSwitchEventArgs e )
		{
			// The wait bar is shown only when the page is reached straight from the progress page
			// and the last cancel reported a message. Any other way onto this page shows just the
			// cancel text.
			if(e.OldIndex == this.progressWizardPage.Index && this.canceledDuringErase)
			{
				// show progress bar for device to setup again
				this.progressbarCancelledWaitRestart.Value = 0;
				this.progressbarCancelledWaitRestart.Visible = true;
				this.labelCancelledRestartHint.Visible = true;
				// Starting the timer after Value is reset means the first tick moves the bar to 1,
				// so the wait takes the full 30 ticks.
				this.timerCancelledRestart.Start();
				// Restart stays disabled during the wait and is set back in the leave handler.
				// That handler also runs when the timer finishes, so restart does not stay off
				// once the wait is over.
				this.wizardPageCancelled.RestartAction.Enabled = BooleanSetting.Off;
			}
		}

		/// <summary>
		/// Also called from the tick handler with null arguments when the wait ends, so it must not
		/// read sender or e.
		/// </summary>
		private void wizardPageCancelled_PageLeave( object sender, PageSwitchEventArgs e )
		{
			// Stopping first ensures no further tick runs once the bar is hidden. A tick with
			// Value already at Maximum would try to raise it past its limit.
			this.timerCancelledRestart.Stop();
			this.progressbarCancelledWaitRestart.Visible = false;
			this.labelCancelledRestartHint.Visible = false;
			// Undoes the Off set on entry. Otherwise restart would stay disabled after the wait,
			// or after leaving the page early.
			this.wizardPageCancelled.RestartAction.Enabled = BooleanSetting.NotDefined; // use auto setting (depends on parameter state visibility)
		}

		/// <summary>
		/// Each call adds one step. For example, entry sets Value to 0, and the thirtieth tick
		/// brings it to 30, which equals Maximum and ends the wait.
		/// </summary>
		private void timerCancelledRestart_Tick( object sender, System.EventArgs e )
		{
			// The timer ticks once per second and the bar's Maximum is 30, so the wait lasts about
			// 30 seconds. Each tick raises Value by one. Once Value reaches Maximum, the check
			// below stops the timer, so Value never goes past Maximum; raising it further would
			// throw.
			this.progressbarCancelledWaitRestart.Value++;

			// Reaching Maximum reuses the leave handler to stop the timer, hide the bar and hint,
			// and give back the restart action. The event args are passed as null because that
			// handler never reads them.
			if(this.progressbarCancelledWaitRestart.Value == this.progressbarCancelledWaitRestart.Maximum)
			{
				// close progress bar
				wizardPageCancelled_PageLeave( this, null );
			}
		}

		#endregion additional cancel page logic
	}
}
