/*
 * Sets up the online device form and its user-visible texts. The constructor hooks the gui
 * manager's Initialized and Release events and installs a path resolver on the data access
 * manager. It builds one observer that watches device mode, write locks, write protection and
 * diagnostic values, then enables it. When Initialized fires, LocalizeGui creates every caption,
 * image, message template and the unlock command; only after that are this observer and
 * basicSetupObserver registered with the data access manager. Release releases the same two
 * observers, and several message areas share one template instance each.
 */
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBaseModule;
using System;
using System.Text;
using System.Windows.Forms;

namespace Caltevia.Gui.Online
{
  public partial class OnlineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm
  {
    /// <summary>
    /// Holds twelve entries, one per sensor-input channel named in the wizard step titles (1, 4, 7,
    /// 10 plus 2, 3, 5, 6, 8, 9, 11, 12). Every element starts as null and nothing in this
    /// constructor or the event handlers fills it.
    /// </summary>
    private string[] biChannelTags = new string[12];

    /// <summary>
    /// Wires objects together and reads no device values itself, because the observer is handed to
    /// the data access manager only later, in GuiManager_Initialized. The order is deliberate:
    /// subscriptions and the Update handler are attached before observer.Enabled is set, so the
    /// observer is switched on only once it is fully configured.
    /// </summary>
    public OnlineGui() {
      GuiBaseControlPort.ForceRealReference();

      // Designer setup must run first: guiManager, dataAccessManager and the controls used further
      // down, such as checkboxgroupBiChConfigurationWireCheck, are dereferenced right after this
      // call.
      InitializeComponent();

      #region GuiEvents

      // These two handlers bracket the form's data life: Initialized localizes and registers both
      // observers, and Release releases both. Any observer added to one handler needs matching
      // handling in the other.
      this.guiManager.Initialized += new EventHandler(GuiManager_Initialized);
      this.guiManager.Release += new EventHandler(GuiManager_Release);

      #endregion

      // The resolver is installed here, before any observer is registered in
      // GuiManager_Initialized, so it is already in place when the registered subscriptions are
      // handed over.
      this.dataAccessManager.DataPathResolver = new DeviceModelIndirection();

      // Each subscription is keyed by the integer value of a SubscriptionId member, and a single
      // Update handler receives changes for all of them. Adding a tag therefore needs a new
      // SubscriptionId value plus handling in observer_Update.
      this.observer = new Observer(this);
      this.observer.AddSubscription((int)SubscriptionId.CalteviaMode, new DataPath("PhysicalBlock.CALTEVIA_MODE"));
      this.observer.AddSubscription((int)SubscriptionId.WriteLocking, new DataPath("PhysicalBlock.WRITE_LOCKING"));
      this.observer.AddSubscription((int)SubscriptionId.HwWriteProtection, new DataPath("PhysicalBlock.HW_WRITE_PROTECTION"));
      this.observer.AddSubscription((int)SubscriptionId.DiagEnumeration, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.OverallStatus.EnumerationList"));
      // This tag is the device diagnosis, not the overall status list, but it goes into the same observer; its
      // integer value must not collide with any other SubscriptionId value, or the update handler cannot
      // tell the overall device status from this one.
      this.observer.AddSubscription((int)SubscriptionId.DeviceDiag, new DataPath("PhysicalBlock.NE107_STATUS_ARRAY.Device.OverallStatus"));
      // The next two subscriptions watch the two members of TEMP_WRITE_LOCK. They pair with the
      // hint messages LocalizeGui builds under the keys TempWriteLock.Bit0DataExchange and
      // TempWriteLock.Bit1OldBiDataExchange.
      this.observer.AddSubscription((int)SubscriptionId.TempWriteLockDx, new DataPath("PhysicalBlock.TEMP_WRITE_LOCK.DataExchange"));
      this.observer.AddSubscription((int)SubscriptionId.TempWriteLockBi, new DataPath("PhysicalBlock.TEMP_WRITE_LOCK.OldBIMode"));
      // Attached before the observer is enabled, so no update can arrive without a handler.
      this.observer.Update += new ObserverUpdateEventHandler(observer_Update);

      // These three setup steps run while the observer is still disabled; enabling it is the
      // constructor's last step besides the label path.
      this.InitializeTaskItems();
      this.InitializeDeviceActions();
      this.InitializeBasicSetupWizard();

      this.observer.Enabled = true;

      // A relative path into element [0] of DITB, unlike the absolute PhysicalBlock paths used for
      // the subscriptions above.
      checkboxgroupBiChConfigurationWireCheck.LabelDataPath = new DataPath("^.^.DITB[0].SENSOR_WIRE_CHECK.Label");
    }

    /// <summary>
    /// Localization runs first, so the message templates, command and texts exist before either
    /// observer is handed to the data access manager. Swapping the two steps would register
    /// observers while msgTemplateHwWriteProtection and msgTemplateWriteLock are still unassigned.
    /// </summary>
    private void GuiManager_Initialized(object sender, EventArgs e) {
      this.LocalizeGui();
      this.dataAccessManager.AddObserver(this.observer);
      this.dataAccessManager.AddObserver(this.basicSetupObserver);
    }

    /// <summary>
    /// Each GetString call passes the string set, a key, an identifier, the English text and a
    /// note; GetImage takes a set and key, sometimes with an identifier. This runs from
    /// GuiManager_Initialized rather than the constructor, and it replaces any designer-set texts
    /// and images with resource values.
    /// </summary>
    private void LocalizeGui() {

      // Fetched once and reused for every string and image lookup below.
      var resManager = this.resourceManagerProvider.ResourceManager;
      this.expandoMenu.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.ExpandoMenu.Text", "48e65092-187b-4b72-9399-9f605df261fd",
            "Navigation", ".");

      this.taskitemBasicDeviceSetup.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.TaskitemBasicDeviceSetup.Text", "ca58d365-d1fa-4287-b43f-d338d9f1696d",
            "Basic device setup", ".");
      this.taskitemDevice.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.TaskitemDevice.Text", "ee789e81-65b0-48d9-919a-b43fe500f070",
            "Device", ".");

      // Caption, text, horizontal layout and image, stored in a field only; no message area
      // receives this template here.
      this.msgTemplateHwWriteProtection =
        new MessageTemplate(
          resManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgHardwareWriteLockActive.Caption", "d51528a8-f71f-4142-b83c-bd274ca7077d",
            "Hardware Write Lock Active!", "."),
          resManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgHardwareWriteLockActive.Text", "70a2e64f-fce6-4512-85d7-f5938c97efe1",
            "Write protection switch set at device. Deactivate write protection to edit values.", "."),
            MessageLayout.Horizontal, resManager.GetImage("Caltevia.Gui.Online.Images", "MessageArea.MessageSoftwareWriteLockActive.Image", "34aae95a-1330-4dbc-a2cd-f63df9b0c0f2")
          );
      // Unlike the hardware template, this one gets an unlock command and blinking below.
      this.msgTemplateWriteLock =
        new MessageTemplate(
          resManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.Caption", "88c4b7d4-81c2-4f2e-9c18-1b82b4be1c2c",
            "Write Lock Active!", "."),
          resManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.Text", "630c4691-a996-4cf3-8b63-8dba2d764994",
            "Software Write Lock is activated in device.", "."),
            MessageLayout.Horizontal, resManager.GetImage("Caltevia.Gui.Online.Images", "MessageArea.MessageSoftwareWriteLockActive.Image", "2e5bd441-f3df-4906-9a44-41f101372afc")
          );
      // The delegate forwards its sender, which is the command object, to commandExecuter. The
      // executer then acts on the data path registered for that object a few lines down.
      this.msgTemplateWriteLockUnlockCmd =
        new MessageCommand(
          resManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.UnlockLink.Text", "42feb43c-990e-4b2c-8a96-8e86f51b3a13",
            "Unlock Device", "."),
          delegate(object d_sender, EventArgs d_e) {
            commandExecuter.ExecuteControlCommand(d_sender);
          });
      // The link appears inside the software write-lock message, so the unlock action is offered
      // only where that template is shown.
      this.msgTemplateWriteLock.Commands.Add(msgTemplateWriteLockUnlockCmd);
      // Only this template is set to blink; msgTemplateHwWriteProtection keeps its default
      // attention setting.
      this.msgTemplateWriteLock.AttractAttention = MessageAttractAttention.Blink;
      // This registration links the command object that the delegate forwards to
      // PhysicalBlock.DeactivateWriteLock. The delegate only runs on a click, so registering after
      // the delegate is built is fine.
      this.commandExecuter.AddCommandExecutionControl(this.msgTemplateWriteLockUnlockCmd,
        new DataPath("PhysicalBlock.DeactivateWriteLock"));

      // A null caption gives a text-only hint with the common information icon. The same instance
      // goes into both monitoring message areas, so the travel-time and travel-count hints are one
      // object.
      MessageTemplate commonMessageTemplate = new MessageTemplate(null,
        resManager.GetString("Caltevia.Gui.Online.Strings", "VcChannel.Monitoring.TravelTimesCountDisabledHint.Text", "32ed6b89-8fa7-40a9-a424-ba2704095893",
          "Adjust a proper 'Sensor usage' in order to be able to activate monitoring.",
        "Message shown above Travel times settings when Sensor usage is set to 'no position detection' and therefore the settings are disabled"),
        MessageLayout.Horizontal,
        resManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information")
      );

      this.messageareaVcChMonitoringTravelTimesHint.Messages.Add(commonMessageTemplate);
      this.messageareaVcChMonitoringTravelCountHint.Messages.Add(commonMessageTemplate);

      // Reassigning the local does not affect the earlier template, because the two monitoring
      // areas already hold references to it. This second instance is shared by the two
      // sensor-input wizard pages and the wire-check configuration.
      commonMessageTemplate = new MessageTemplate(
        null,
        resManager.GetString("Caltevia.Gui.Online.Strings", "TempWriteLock.Bit1OldBiDataExchange.ControlsDisabledHint", "d1130b83-60d0-49d5-9afe-cf9cd23f5ab6",
          "These setting(s) cannot be changed while device is in DataExchange.",
        "Message shown at several places where controls are disabled device in DX with OLD BI ident"),
        MessageLayout.Horizontal,
        resManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information"));

      this.messageareaBasicSetupBiConfig1DisabledMsg.Messages.Add(commonMessageTemplate);
      this.messageareaBasicSetupBiConfig2DisabledMsg.Messages.Add(commonMessageTemplate);

      // The wire-check area shares the old-BI data-exchange hint with the two wizard pages above
      // rather than getting its own copy.
      this.messageareaBiChConfigurationWireCheckDisabledMsg.Messages.Add(commonMessageTemplate);

      // The English text matches the previous template, but the key differs (Bit0DataExchange vs
      // Bit1OldBiDataExchange), so translations can diverge. This instance is shared by the
      // device-mode wizard area and the condensed diagnostics status area.
      commonMessageTemplate = new MessageTemplate(
        null,
        resManager.GetString("Caltevia.Gui.Online.Strings", "TempWriteLock.Bit0DataExchange.ControlsDisabledHint", "d08ded4e-aeed-4c0b-bd10-bf53235cad29",
          "These setting(s) cannot be changed while device is in DataExchange.",
        "Message shown at several places where controls are disabled device in DX."),
        MessageLayout.Horizontal,
        resManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information"));

      this.messageareaBasicSetupDeviceModeDisabledMsg.Messages.Add(commonMessageTemplate);
      this.messageareaDeviceDiagnosticsCondensedStatusDisabledMsg.Messages.Add(commonMessageTemplate);

      this.toolmenuDeviceActions.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "Toolbar.toolmenuDeviceActions.Text", "b78de8f9-87c4-4b8b-8847-f9c062534fac",
        "Device actions", "DropDown Menu which contains the device actions");

      // The error picture pairs with labelBasicSetupDownloadError, set at the end of this method,
      // on the wizard failure step.
      this.pictureboxBasicSetupDownloadError.Image = resManager.GetImage("Resources.PrireLin.CommonImages", "Wizard.NewStyle.Result.Error.80x60.png");

      // Both bitmaps are loaded once and reused by every boolean picture box below and by the
      // checkback status list. For each control, true maps to the checked image and false to the
      // unchecked one.
      System.Drawing.Bitmap falseImage = resManager.GetImage("Caltevia.Gui.Online.Images", "DefaultUncheckedImage");
      System.Drawing.Bitmap trueImage = resManager.GetImage("Caltevia.Gui.Online.Images", "DefaultCheckedImage");
      this.pictureboxBiChProcessDataOutInverted.TrueImage = trueImage;
      this.pictureboxBiChProcessDataOutInverted.FalseImage = falseImage;
      this.pictureboxBiChProcessDataSimulateDEnabled.TrueImage = trueImage;
      this.pictureboxBiChProcessDataSimulateDEnabled.FalseImage = falseImage;
      this.pictureboxBiChProcessDataSimulateFEnabled.TrueImage = trueImage;
      this.pictureboxBiChProcessDataSimulateFEnabled.FalseImage = falseImage;

      this.pictureboxVcChProcessDataOutDInverted.TrueImage = trueImage;
      this.pictureboxVcChProcessDataOutDInverted.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSensor1LB.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSensor1LB.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSensor1SC.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSensor1SC.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSensor1State.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSensor1State.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSensor2LB.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSensor2LB.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSensor2SC.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSensor2SC.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSensor2State.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSensor2State.FalseImage = falseImage;
      this.pictureboxVcChProcessDataReadbackSimulationEnabled.TrueImage = trueImage;
      this.pictureboxVcChProcessDataReadbackSimulationEnabled.FalseImage = falseImage;

      // The status list uses the same bitmaps under its own property names: CheckedImage takes
      // trueImage and UncheckedImage takes falseImage.
      this.statuslistVcChProcessDataCheckBack.StatusListOptions.CheckedImage = trueImage;
      this.statuslistVcChProcessDataCheckBack.StatusListOptions.UncheckedImage = falseImage;


      // Step titles and descriptions follow the wizard order as shown: current configuration,
      // reading, device mode, the two sensor-input loops, writing, and failure.
      this.wizardpageBasicSetupCurrentConfig.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBasicSetupCurrentConfig.StepTitle", "bdc83b97-a083-4ac2-aa72-89331f43a2ac",
        "Basic device setup", ".");
      this.wizardpageReadConfig.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageReadConfig.StepTitle", "e69d6ea4-06c8-43f7-bb7c-998bbd2cbb02",
        "Initializing values", ".");
      this.wizardpageReadConfig.StepDescription = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageReadConfig.StepDescription", "2fb8f5ca-1318-45c2-96f1-5ff2ec243a00",
        "Please wait while current configuration is read from device.", ".");

      this.wizardpageDeviceMode.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageDeviceMode.StepTitle", "94a575f9-c9c8-4a28-b8e0-8ad3fb7e4da8",
        "Device type", ".");
      this.wizardpageDeviceMode.StepDescription = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageDeviceMode.StepDescription", "b560e141-7b56-4f36-87ab-1f99bf4b75b0",
        "Please select the desired operating mode and ident number for the device.", ".");

      // The two sensor-input pages split the twelve channels into two measurement loops: 1, 4, 7,
      // 10 on the first page and 2, 3, 5, 6, 8, 9, 11, 12 on the second. Together they cover every
      // channel exactly once.
      this.wizardpageBiConfig1.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig1.StepTitle", "a61cd3b8-e8a1-441e-877b-287df1105017",
        "Sensor input - Adjustment of channels 1, 4, 7 and 10", ".");
      this.wizardpageBiConfig1.StepDescription = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig1.StepDescription", "8552fc18-5bc4-44c7-b9b7-523f74cfec8d",
        "Channels 1, 4, 7 and 10 are processed within one measurement loop. Measurement cycle time is build up from single Sensor-on times.", ".");
      this.wizardpageBiConfig2.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig2.StepTitle", "494d45e3-6f2d-4052-84e9-cfc3e619f6ca",
        "Sensor input - Adjustment of channels 2, 3, 5, 6, 8, 9, 11 and 12", ".");
      this.wizardpageBiConfig2.StepDescription = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig2.StepDescription", "057f0d64-b00e-475b-a5c4-f6a8f3533f80",
        "Channels 2, 3, 5, 6, 8, 9, 11 and 12 are processed within a second measurement loop. Measurement cycle time is build up from single Sensor-on times.", ".");

      this.wizardpageWriteConfig.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageWriteConfig.StepTitle", "59d38e98-1e55-4478-8a9c-ba1370696ff5",
        "Applying new configuration", ".");
      this.wizardpageWriteConfig.StepDescription = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageWriteConfig.StepDescription", "374d11aa-42ff-40d4-a8b7-8d2a194a11d8",
        "Please wait until new configuration is written to device.", ".");

      this.wizardpageFailure.StepTitle = resManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageFailure.StepTitle", "ceb58c95-cfb7-4d1a-8bd7-02f07761578c",
        "Download error", ".");

      // Tab captions repeat across the device, BI-channel and VC-channel page groups, but each tab
      // has its own key and identifier, so each can be translated separately.
      this.tabpageDeviceInformation.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageDeviceInformation.Caption", "ecb1894c-214b-48bf-9dea-9084e3786c97",
        "Device information", ".");
      this.tabpageDeviceDiagnostics.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageDeviceDiagnostics.Caption", "c19ede7b-46ff-4556-af8a-1293819c7a9f",
        "Diagnostics", ".");

      this.tabpageBiChGeneral.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChGeneral.Caption", "93dbb55b-0769-45dd-a1e4-536b031cb4cd",
        "General", ".");
      this.tabpageBiChProcessData.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChProcessData.Caption", "2c1ec80c-7b98-4bee-9f69-a40268eb6835",
        "Process data", ".");
      this.tabpageBiChConfiguration.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChConfiguration.Caption", "fd1bb0b6-0f87-42fb-b2e2-40eecfda7b26",
        "Configuration", ".");
      this.tabpageBiChDiagnostics.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChDiagnostics.Caption", "ae01facd-2393-489b-a65b-02466717fa99",
        "Diagnostics", ".");

      this.tabpageVcChGeneral.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChGeneral.Caption", "31da579a-6c5e-4d5e-81df-7028cf7a0834",
        "General", ".");
      this.tabpageVcChProcessData.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChProcessData.Caption", "2315b286-031c-400e-bef8-500088c9330c",
        "Process data", ".");
      this.tabpageVcChConfiguration.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChConfiguration.Caption", "5e0d2102-fdcf-40e9-8d78-af175b6cf8b7",
        "Configuration", ".");
      this.tabpageVcChMonitoring.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChMonitoring.Caption", "e3702b82-1464-4da5-a994-bcaf8557ade0",
        "Monitoring", ".");
      this.tabpageVcChDiagnostics.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChDiagnostics.Caption", "f2c7808b-aab6-4fb2-9856-54b40f39e837",
        "Diagnostics", ".");

      // Section headers are set through HeaderCaption.Text rather than Text, unlike the tabs and
      // task items above.
      this.sectionBasicSetupCurrentDeviceConfig.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupCurrentDeviceConfig.Caption",
        "0c9f5e88-6fd1-4b61-9ed6-40ecb2015268", "Device configuration", ".");
      this.sectionBasicSetupCurrentBiChannelConfig.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupCurrentBiChannelConfig.Caption",
        "361c2bb9-bfcf-4491-88ce-6b320f624a41", "Channel configuration", ".");
      this.sectionBasicSetupDeviceMode.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupDeviceMode.Caption", "1c7b5f33-339c-4691-a4dd-cbbda5f9ca2b",
        "Device mode", ".");
      this.sectionBasicSetupIdentNumber.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupIdentNumber.Caption", "3e7521ed-04ad-4523-a48e-ed6b635bbc96",
        "Ident number", ".");
      this.sectionBasicSetupCycleTime14710.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupCycleTime1471.Caption", "9b80c984-c1e4-4785-a7be-bd3655ff9366",
        "Measurement cycle", ".");
      this.sectionBasicSetupBiChannels2356891112.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupBiChannels2356891112.Caption", "79c2e111-30fd-4170-8f26-aa6fcd78f826",
        "Channel configuration", ".");
      this.sectionBasicSetupBiCycleTime2356891112.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupBiCycleTime2356891112.Caption", "dfb6d056-8d11-488a-ae22-379a51c25074",
        "Measurement cycle", ".");

      this.sectionDeviceInformationGeneral.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionDeviceInformationGeneral.Caption", "4678f765-0b56-404c-bbd1-8de46b65e443",
        "General", ".");
      this.sectionDeviceInformationIdentification.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionDeviceInformationIdentification.Caption", "160745d2-90fb-43e3-8ea7-4ddbcf3573a9",
        "Identification information", ".");

      this.sectionDeviceDiagnosticsSettings.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionDeviceDiagnosticsSettings.Caption", "149b23bc-1aa5-4602-968e-80c7432f1f50",
        "Settings", ".");

      this.sectionBiChGeneralInformation.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChGeneralInformation.Caption", "3f2977b4-c225-433c-80fa-b1f4b4d8e2cd",
        "Information", ".");
      this.sectionBiChGeneralBatch.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChGeneralBatch.Caption", "c8bc825f-758f-4fcd-9ef1-f51d090d7cf1",
        "Batch", ".");
      this.sectionBiChProcessDataSettings.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChProcessDataSettings.Caption", "ab0e8c68-ce0d-450a-a97b-d621b5845f04",
        "Settings", ".");
      this.sectionBiChProcessDataOut.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChProcessDataOut.Caption", "a11a916b-7b95-430b-94ad-948ca314e873",
        "Out", ".");
      this.sectionBiChConfigurationSensor.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChConfigurationSensor.Caption", "cd4ede25-f085-4e82-bdad-c38ffe779399",
        "Sensor", ".");
      this.sectionBiChDiagnosticsSettings.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChDiagnosticsSettings.Caption", "9e8e5c89-d2e6-418a-9a30-bd3fdd98107e",
        "Settings", ".");

      this.sectionVcChGeneralInformation.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChGeneralInformation.Caption", "b29f9c65-4ca6-4e39-a971-59397af4a3bd",
        "Information", ".");
      this.sectionVcChGeneralBatch.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChGeneralBatch.Caption", "a5d121ba-b31a-49d8-bd58-eadd480e285b",
        "Batch", ".");
      this.sectionVcChProcessDataSettings.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChProcessDataSettings.Caption", "6b8f3ea9-1fbc-4ca0-bb6f-1ba241bbf59b",
        "Settings", ".");
      this.sectionVcChProcessDataOut.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChProcessDataOut.Caption", "262b63ae-3ed0-43ab-9be5-a33665c757bb",
        "Out", ".");
      this.sectionVcChProcessDataReadBack.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChProcessDataReadBack.Caption", "50394a00-3071-45c7-b5fe-53d094ab3a3d",
        "Readback", ".");
      this.sectionVcChProcessDataCheckBack.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChProcessDataCheckBack.Caption", "550956ba-3bef-44cc-935f-a7b57f6e0269",
        "Checkback", ".");
      this.sectionVcChConfigurationGeneral.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChConfigurationGeneral.Caption", "8cacf935-9806-4911-992d-baf280b5d394",
        "General", ".");
      this.sectionVcChConfigurationSettings.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChConfigurationSettings.Caption", "46bfe7d0-9964-44df-b800-1fae4ddc51f4",
        "Settings", ".");
      this.sectionVcChConfigurationSelfCalibration.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChConfigurationSelfCalibration.Caption", "027416c1-07a7-4ae9-94fe-78822ab9ee2b",
        "Initialization run", ".");
      this.sectionVcChMonitoringCyclicFunctionTest.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringCyclicFunctionTest.Caption", "594726bf-03db-4323-8d2e-85be3fed1888",
        "Cyclic function test", ".");
      this.sectionVcChMonitoringWireChecks.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringWireChecks.Caption", "bf1621e9-378a-4733-9b56-334c0d4fdd27",
        "Wire checks", ".");
      this.sectionVcChMonitoringBreakTravelTimes.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringBreakTravelTimes.Caption", "103f358a-1268-4165-8ebf-5c3ed5ffee23",
        "Breakaway/transit time monitoring", ".");
      this.sectionVcChMonitoringTravelCount.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringTravelCount.Caption", "240f3bc8-60f2-43f1-bb0e-bac3e9fe8ffe",
        "Stroke count monitoring", ".");

      this.sectionVcChDiagnosticsMeasuredValues.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChDiagnosticsMeasuredValues.Caption", "ca8c2067-670a-4a39-8f0c-2ad92121aa7d",
        "Measured values", ".");
      this.sectionVcChDiagnosticsSettings.HeaderCaption.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChDiagnosticsSettings.Caption", "9b586754-6672-4ff0-8130-9c80c8dcb4f7",
        "Settings", ".");

      // Button text for restarting the basic setup configuration change; its action is not wired
      // up here.
      this.buttonBasicSetupChangeConfig.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "buttonBasicSetupChangeConfig.Text", "293cc292-066e-4962-9c28-9ff91c640d7f",
        "Change configuration", ".");

      // Text for the download-failure step, shown next to the error image assigned earlier.
      this.labelBasicSetupDownloadError.Text = resManager.GetString("Caltevia.Gui.Online.Strings", "labelBasicSetupDownloadError.Text", "29fe6ae3-4e44-412b-9a14-88864b20084d",
        "An error occurred during download of configuration data.", ".");
    }

    /// <summary>
    /// Mirrors GuiManager_Initialized by releasing exactly the two observers it registered,
    /// observer and basicSetupObserver.
    /// </summary>
    private void GuiManager_Release(object sender, EventArgs e) {
      this.observer.Release();
      this.basicSetupObserver.Release();
    }
  }
}
