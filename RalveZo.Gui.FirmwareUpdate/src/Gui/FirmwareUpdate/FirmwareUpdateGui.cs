/*
 * Runs a four-page firmware update wizard: file selection, warning about cyclic data exchange,
 * download with progress, and result. Page handlers choose the next page from each command's
 * result and fill the shared result-page controls, either directly on success or through
 * PrepareResultPageForError on failure or cancel. An observer subscribed to the device's command
 * revision is built in the constructor, registered with the data access manager when the GUI
 * manager raises Initialized, and released when it raises Release. Texts and images are loaded
 * from resources only on Initialized, so the controls show designer defaults until then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using BrinoLin.Infrastructure.Localization;


using PrireLin;
using PrireLin.DataTypes;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;

using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using RalveZo.Gui.Online;
using System.Resources;


namespace RalveZo.Gui.FirmwareUpdate
{
  /// <summary>
  /// Wizard to update the device firmware from a firmware file.
  /// </summary>
  public partial class FirmwareUpdateGui : BaseForm
  {
    /// <summary>
    /// Watches a single data path under subscription key 0; it must be released through
    /// guiManager_Release once it has been registered in guiManager_Initialized.
    /// </summary>
    private Observer observer;
    
    #region Euce
    public FirmwareUpdateGui()
    {
      // Force reference to PrireLin.Frameworks.GUIBaseModule
      PrireLin.Frameworks.GUIBaseModule.GuiBaseControlPort.ForceRealReference();

      // Must run before the call below, because identificationAreaOnline is only created inside
      // InitializeComponent.
      InitializeComponent();

      identificationAreaOnline.HideOverallStatus();
      
      // Initialized and Release come in a pair: the first registers the observer and loads texts,
      // the second releases the observer.
      guiManager.Initialized += new EventHandler(guiManager_Initialized);
      guiManager.Release += new EventHandler(guiManager_Release);

      // listen to protocol version changes
      this.observer = new Observer(this);
      // Updates to PhysicalBlock.CommandRevision reach observer_Update only after Enabled is set
      // and the observer has been added to the data access manager.
      this.observer.AddSubscription(0, new DataPath("PhysicalBlock.CommandRevision"));
      this.observer.Update += new ObserverUpdateEventHandler(observer_Update);
      this.observer.Enabled = true;
    }
    
    private void guiManager_Initialized(object sender, EventArgs e)
    {
      // Registration waits for Initialized instead of running in the constructor, which keeps it
      // paired with the release in guiManager_Release.
      dataAccessManager.AddObserver(this.observer);

      // Every caption, description and image on all pages comes from this resource manager.
      IResourceManager rm = resourceManagerProvider.ResourceManager;

      // Set wizard title and descriptions
      wizardpageFileSelection.StepTitle = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.WizardTitle", "827890bc-6f8a-409a-9f03-554ee4717a0c", "Firmware update", "Title shown in header of each wizard page");
      // All four pages reuse the title looked up for page 1, so one resource entry controls the
      // header of the whole wizard.
      this.wizardpageDxWarning.StepTitle = wizardpageFileSelection.StepTitle;
      this.wizardpageDownload.StepTitle = wizardpageFileSelection.StepTitle;
      this.wizardpageResult.StepTitle = wizardpageFileSelection.StepTitle;

      wizardpageFileSelection.StepDescription = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.WizardpageFileSelection.Description", "9c4021a6-c473-410d-838e-85970fe31f35", "Please select a firmware file and ensure that you chose the right target device.", "Description shown on wizard page 1");
      this.wizardpageDownload.StepDescription = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.WizardpageDownload.Description", "86154ed4-ee76-40e7-ba7f-a6387b3d3de2", "Firmware update in progress...", "Description shown on wizard page 2");
      this.wizardpageResult.StepDescription = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.WizardpageResult.Description", "60f56a28-db2a-4143-a3ec-8e0d09682e59", "", "Description shown on wizard page 3");

      // Set section captions
      this.sectionDeviceInformation.HeaderCaption.Text = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.SectionDeviceInformation.Caption", "71d6330a-e4d6-4214-aa18-40f8c0be1805", "Device data", ".");
      this.sectionFileSelection.HeaderCaption.Text = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.SectionFileSelection.Caption", "75f0e85d-08cf-4cc5-a2e5-8e4c5782a4a2", "Firmware file", ".");

      // Set warning image and text in case of active dx (on page "CheckDxState")
      this.pictureboxDxWarning.Image = rm.GetImage("Resources.PrireLin.CommonImages", "Messagebox.Exclamation");
      // The trailing argument fills each {0}, so every {0}{0} pair becomes a blank line between
      // paragraphs.
      this.labelDxWarning.Text = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.LabelDxWarning.Text", "ef14a2d3-3e81-40e2-93a9-5893ac3813c7", @"Cyclic data exchange in progress!{0}{0}During firmware update the device will interrupt all measurements. Therefore all values returned in cyclic data exchange will get status 'BAD'.{0}{0}Are you sure you want to update the device firmware now?", "Update warning when device is currently in DX", Environment.NewLine);

      // Setup device restart part of result page
      this.labelRestartHint.Text = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.LabelRestartHint.Text", "ee2410df-41e7-4e94-9af7-77cc61f7b15e", "Please restart the device to activate the new firmware.{0}Be aware that the restart may take up to two minutes. No communication to device will be possible during this time.", "Text above reboot button after successful update ({0} is linebreak placeholder)", Environment.NewLine);
      // FixedText is used because the designer sets the button caption style to
      // CaptionStyle.FixedText.
      this.buttonRestartDevice.ButtonOptions.FixedText = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.ButtonReboot.Text", "e44811a0-6001-4a41-9cf5-69812b5140cc", "Click here to reboot device", "Text on button to reboot device after successful update");

      // Add firmware version still not supporting firmware update error message to message area above section DeviceInformation
      this.messageareaFirmwareTooOld.Messages.Add(new MessageTemplate(null, rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.Error.FwVersionTooOld.Text", "98359af6-7071-410a-a112-2bcbc2944dfc", "Software revision of device does not support a firmware update via OBTANOR.", "Message shown on first page if firmware is too old and does not support an update via PB"), rm.GetImage("Resources.PrireLin.CommonImages", "Messagebox.Exclamation")));
    }
    
    private void guiManager_Release(object sender, EventArgs e)
    {
      // Pairs with the AddObserver call made in guiManager_Initialized.
      this.observer.Release();
    }
    #endregion

    #region Wizardpage
    
    #region Page 1

    /// <summary>
    /// This flag is set true on enter and false in PageLeave, so the panel's bound device data and
    /// file name are valid only while page 1 is the current page.
    /// </summary>
    private void wizardpageFileSelection_PageEnter(object sender, PageSwitchEventArgs e)
    {
      panelFileSelectionLayout.DataPathValid = true;
    }

    /// <summary>
    /// The dialog opens through the interaction manager, and the result arrives asynchronously in
    /// dialogOpenFirmwareFile_Closed.
    /// </summary>
    private void buttonOpenFirmwareFile_Click(object sender, EventArgs e)
    {
      // show common dialog
      interactionManager.ShowCommonDialog(this.dialogOpenFirmwareFile, dialogOpenFirmwareFile_Closed);
    }

    void dialogOpenFirmwareFile_Closed(object sender, CommonDialogClosedEventArgs e)
    {
      // Only OK writes the path. Cancel keeps any earlier file name, which reaches the
      // FirmwareUpdate.Filename parameter through the section and textbox data paths.
      if (e.DialogResult == DialogResult.OK)
      {
        // write selected filename to param
        this.textboxFirmwareFile.Value = this.dialogOpenFirmwareFile.FileName;
      }
    }

    /// <summary>
    /// Handles the CommandExecutionFinished event of the next wizard action on page 1
    /// </summary>
    private void wizardpageFileSelection_NextAction_CommandExecutionFinished(object sender, SwitchCommandExecutionFinishedEventArgs e)
    {
      // The Next command here is FirmwareUpdate.CheckCyclicCommunication. Error jumps to the
      // result page, Succeeded skips the warning page, and any other result leaves the default
      // switch to the next page in order, which is the warning page.
      if (e.CommandExecutionResult == ECommandState.Error) // dx state cannot be read
      {
        // show error page
        PrepareResultPageForError();
        // Setting NewIndex overrides the wizard's default target page.
        e.NewIndex = wizardpageResult.Index;
      }
      else if (e.CommandExecutionResult == ECommandState.Succeeded) // dx state could be read and it was "OFF"
      {
        // skip dx warning page and continue with download
        e.NewIndex = wizardpageDownload.Index;
      }
      // else: continue with the dx warning page
    }

    private void wizardpageFileSelection_PageLeave(object sender, PageSwitchEventArgs e)
    {
      panelFileSelectionLayout.DataPathValid = false;
    }
    #endregion

    #region Page dx warning
    /// <summary>
    /// Handles the CommandExecutionFinished event of the cancel action on page 2
    /// </summary>
    void wizardpageDxWarning_CancelAction_CommandExecutionFinished(object sender, SwitchCommandExecutionFinishedEventArgs e)
    {
      // show error page
      bool canceled = true;
      // Canceling here marks the result as canceled, so the result page shows the error image
      // without the generic failure title.
      PrepareResultPageForError(canceled);
    }
    
    #endregion

    #region Download page (page 3)

    /// <summary>
    /// The result page is filled from the download page's final command state, which sorts every
    /// outcome into success, cancel or failure.
    /// </summary>
    private void wizardpageDownload_Next(object sender, ExtActionPageSwitchEventArgs e)
    {
      // set image and text on result page depending on download result
      IResourceManager rm = resourceManagerProvider.ResourceManager;
      if (this.wizardpageDownload.CommandResult == ECommandState.Succeeded) // success!
      {
        pictureboxResultImage.Image = rm.GetImage("Resources.PrireLin.CommonImages", "Wizard.NewStyle.Result.Success.80x60.png");
        this.labelUpdateResult.Text = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.Success.GenericTitle", "b009de1c-3b13-4d3e-9b9d-a78c9239b462", "Firmware update successful.", "Message shown when firmware update was successful");
        this.labelUpdateResult.Visible = true;
        // On success the detail message stays hidden, and only the restart hint and the restart
        // button are shown.
        this.labelUpdateResultDetail.VisiblePreset = BooleanSetting.Off;
        // Enabling the button's data binding here is undone again in wizardpageResult_PageLeave.
        this.buttonRestartDevice.DataPathValid = true;
        this.buttonRestartDevice.VisiblePreset = BooleanSetting.Undefined; // will set back to off automatically after button was pressed
        this.labelRestartHint.Visible = true;
      }
      else if (this.wizardpageDownload.CommandResult == ECommandState.Canceled) // cancel action
      {
        // A user cancel uses the same error layout, but PrepareResultPageForError hides the
        // generic title.
        bool canceled = true;
        PrepareResultPageForError(canceled);
      }
      else // all other type of failures
      {
        // Every other state, including an error, shows the generic failure title above the detail
        // message.
        bool canceled = false;
        PrepareResultPageForError(canceled);
      }
    }
    #endregion

    #region ResultPage

    /// <summary>
    /// Turns off both bindings so that they stay inactive until the success branch or
    /// PrepareResultPageForError turns them back on.
    /// </summary>
    private void wizardpageResult_PageLeave(object sender, PageSwitchEventArgs e)
    {
      // disable param and button
      this.labelUpdateResultDetail.DataPathValid = false;
      this.buttonRestartDevice.DataPathValid = false;
    }

    /// <summary>
    /// Hides the hint together with the button so the restart prompt cannot be used twice on the
    /// same result page.
    /// </summary>
    void buttonRestartDevice_ButtonClick(object sender, EventArgs e)
    {
      // hide restart hint and button
      this.buttonRestartDevice.VisiblePreset = BooleanSetting.Off;
      this.labelRestartHint.Visible = false;
    }
    #endregion

    #region Helper

    /// <summary>
    /// Used by page 1's Next handler, the warning page's cancel handler and the download handler.
    /// It always sets the error image, shows the detail label bound to
    /// FirmwareUpdate.ResultMessage, and hides the restart controls. For example, canceled = true
    /// hides the title, while false sets the text to "Firmware update failed.".
    /// </summary>
    void PrepareResultPageForError(bool canceled = false)
    {
      IResourceManager rm = resourceManagerProvider.ResourceManager;

      // set image and text
      this.pictureboxResultImage.Image = rm.GetImage("Resources.PrireLin.CommonImages", "Wizard.NewStyle.Result.Error.80x60.png");
      if (canceled)
      {
        this.labelUpdateResult.Visible = false;
      }
      else
      {
        this.labelUpdateResult.Text = rm.GetString("RalveZo.Gui.Online.Strings", "FirmwareUpdate.Failed.GenericTitle", "0e58ec5c-3617-4882-ae18-2905378df1a8", "Firmware update failed.","Message shown as generic first message when firmware update failed (detail message with exact reason shown below)");
        this.labelUpdateResult.Visible = true;
      }
      this.labelUpdateResultDetail.DataPathValid = true;
      this.labelUpdateResultDetail.VisiblePreset = BooleanSetting.Undefined; // enable as soon as we have writer's error message

      // hide restart button and hint
      this.buttonRestartDevice.VisiblePreset = BooleanSetting.Off;
      // Hides the hint in case an earlier successful run left it visible.
      this.labelRestartHint.Visible = false;
    }
    #endregion
    #endregion
  }

}
