/*
 * Builds a device configuration form whose navigation pane switches between a basic setup wizard,
 * a device view, a channel assignment panel and per-channel views for 12 BI and 4 VC channels.
 * Each task item's Tag holds a TaskitemData naming its view control, its data path provider and,
 * for channel items, an indexed data path. A selection is cancelled when first raised and is only
 * repeated once the interaction manager reports that the session may be left. Two observers get
 * their subscriptions in the constructor, are registered with the data access manager when the GUI
 * manager raises Initialized, and are released on Release.
 */
namespace Caltevia.Gui.Offline {
    public partial class OfflineGui : PrireLin.Frameworks.GUIBase.BaseControls.BaseForm {

        #region Fields

        /// <summary>
        /// Its length sets how many per-channel tag subscriptions InitializeBasicSetupWizard adds
        /// to the basic setup observer. With 12 entries that is DeviceSetup.BI_Channel1_Tag through
        /// DeviceSetup.BI_Channel12_Tag, which matches the 12 BI task items built in
        /// InitializeTaskItems.
        /// </summary>
        private string[] biChannelTags = new string[12];

        #endregion Fields


        #region Constructor

        /// <summary>
        /// The order matters here. The components are created first, then the GUI manager handlers
        /// are attached, then the main observer gets its mode subscription and Update handler.
        /// InitializeTaskItems adds the channel name subscriptions and InitializeBasicSetupWizard
        /// creates the second observer. Only after all subscriptions exist is the main observer
        /// enabled.
        /// </summary>
        public OfflineGui() {
            // Runs ahead of InitializeComponent, so it happens before any control of this form is
            // created.
            PrireLin.Frameworks.GUIBaseModule.GuiBaseControlPort.ForceRealReference();

            // Everything after this line dereferences the components it sets up (guiManager,
            // dataAccessManager, the task items and views), so it has to come first.
            InitializeComponent();

            // attach to GUI manager events
            guiManager.Initialized += new System.EventHandler(GuiManager_Initialized);
            // Neither observer is registered with the data access manager in the constructor.
            // Registration waits for Initialized, and Release is the matching teardown.
            guiManager.Release += new System.EventHandler(GuiManager_Release);

            // attach (required) data path indirection
            dataAccessManager.DataPathResolver = new Caltevia.Gui.Online.DeviceModelIndirection();

            // initialize data access observer
            observer = new PrireLin.Frameworks.GUIBase.Observer(this);
            // Subscription id 2 is CALTEVIA_MODE, handled in observer_Update. More subscriptions are
            // added later in InitializeTaskItems, before the observer is enabled.
            observer.AddSubscription((int)SubscriptionId.CalteviaMode, new PrireLin.Frameworks.GUIBase.DataPath("PhysicalBlock.CALTEVIA_MODE"));
            // The handler is attached here, but updates are only delivered to this observer once
            // Enabled is set at the end of the constructor. By then InitializeTaskItems has added
            // 12 BI and 4 VC name subscriptions as well.
            observer.Update += new PrireLin.Frameworks.GUIBase.ObserverUpdateEventHandler(observer_Update);

            // initialize all task item
            InitializeTaskItems();

            // initialize wizard
            InitializeBasicSetupWizard();

            // activate observer
            observer.Enabled = true;

            // attach PI channel data path provider to desired label
            checkboxgroupBiChConfigurationWireCheck.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.^.DITB[0].SENSOR_WIRE_CHECK.Label");
        }

        #endregion Constructor


        #region Methods

        #region Initialization

        /// <summary>
        /// Texts are localized first, then both observers are handed to the data access manager.
        /// basicSetupObserver is only assigned in InitializeBasicSetupWizard during construction,
        /// so this handler relies on Initialized being raised after the constructor has finished.
        /// </summary>
        private void GuiManager_Initialized(object sender, System.EventArgs e) {
            LocalizeGui();

            // activate observers
            dataAccessManager.AddObserver(observer);
            dataAccessManager.AddObserver(basicSetupObserver);
        }

        /// <summary>
        /// Every text comes from the same resource manager and, with one exception for images, from
        /// the same string resource set. Each GetString call passes the set name, a lookup key, an
        /// identifier string and an English text, and one call also passes an explanatory sentence.
        /// </summary>
        private void LocalizeGui() {
            // The manager is read once and reused for every lookup below.
            BrinoLin.Infrastructure.Localization.IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

            // task items
            expandoMenu.Text =            resourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.ExpandoMenu.Text",             "d8e698c5-3011-4418-bb67-fe58f6aaa3ae", "Navigation");
            // These are the captions of the three fixed navigation items. The dynamic channel
            // items are not localized here; they start with the text "-".
            taskitemBasicDeviceSetup.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.TaskitemBasicDeviceSetup.Text", "b73a7b80-52b7-4330-902e-45141a0fe043", "Basic device setup");
            taskitemDevice.Text =           resourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.TaskitemDevice.Text",           "a3f1f61b-e50e-48c2-a184-e90f9edb1769", "Device");
            taskitemChannelAssignment.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.TaskitemChannelAssignment.Text", "f0c144ab-8d26-42ff-b6ff-735a9f38e100", "Channel assignment");

            // common messages
            PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate infoMessageTemplate = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate(null, resourceManager.GetString("Caltevia.Gui.Online.Strings", "VcChannel.Monitoring.TravelTimesCountDisabledHint.Text", "aa4974ac-351b-474b-a088-4dbed96400ae",                "Adjust a proper 'Sensor usage' in order to be able to activate monitoring.", "Message shown above Travel times settings when Sensor usage is set to 'no position detection' and therefore the settings are disabled"), PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.FixedLine, resourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information"));
            // One template instance is added to both message areas, so the travel-times hint and
            // the travel-count hint show the same text, layout and icon.
            messageareaVcChMonitoringTravelTimesHint.Messages.Add(infoMessageTemplate);
            messageareaVcChMonitoringTravelCountHint.Messages.Add(infoMessageTemplate);

            // basic setup result error
            pictureboxBasicSetupDownloadError.Image = resourceManager.GetImage("Resources.PrireLin.CommonImages", "Wizard.NewStyle.Result.Error.80x60.png");

            // basic setup wizard
            wizardpageBasicSetupCurrentConfig.StepTitle =            resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBasicSetupCurrentConfig.StepTitle",            "7d13e054-9fe9-401c-88fc-65b696e9ed1b", "Basic device setup");
            wizardpageReadConfig.StepTitle =                         resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageReadConfig.StepTitle",                         "d1c2ec48-40bd-4f68-8e15-e63a8d4dc5d4", "Initializing values");
            // This description and the write page's description use keys with the .Offline suffix.
            // The step titles and the other descriptions use keys without it.
            wizardpageReadConfig.StepDescription =                   resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageReadConfig.StepDescription.Offline",           "2e8a63ad-d1fb-4155-befa-620db4dffbe3", "Please wait while current configuration is read.");
            wizardpageDeviceMode.StepTitle =                         resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageDeviceMode.StepTitle",                         "a981f313-21ba-423f-b6cf-5003398d3f54", "Device type");
            wizardpageDeviceMode.StepDescription =                   resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageDeviceMode.StepDescription",                   "fa4d31b0-f6f9-415e-8097-8b6dcc488f86", "Please select the desired operating mode and ident number for the device.");
            // The two BI configuration pages split the 12 channels into two measurement loops: 1,
            // 4, 7, 10 and the remaining eight. This matches the two measurement-cycle
            // subscriptions added in InitializeBasicSetupWizard.
            wizardpageBiConfig1.StepTitle =                          resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig1.StepTitle",                          "dda584a2-c34a-4e50-bc79-d6c3623014c4", "Sensor input - Adjustment of channels 1, 4, 7 and 10");
            wizardpageBiConfig1.StepDescription =                    resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig1.StepDescription",                    "52141057-9e3b-43d4-a66e-d7cf6c6106d2", "Channels 1, 4, 7 and 10 are processed within one measurement loop. Measurement cycle time is build up from single Sensor-on times.");
            wizardpageBiConfig2.StepTitle =                          resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig2.StepTitle",                          "c56a2fe5-14f8-4998-b6af-6564dafcb2ff", "Sensor input - Adjustment of channels 2, 3, 5, 6, 8, 9, 11 and 12");
            wizardpageBiConfig2.StepDescription =                    resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageBiConfig2.StepDescription",                    "39f012bc-82d9-44ea-8bfb-c500f706f5de", "Channels 2, 3, 5, 6, 8, 9, 11 and 12 are processed within a second measurement loop. Measurement cycle time is build up from single Sensor-on times.");
            wizardpageWriteConfig.StepTitle =                        resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageWriteConfig.StepTitle",                        "af340a86-a594-4be2-a440-c0b6f081f2af", "Applying new configuration");
            wizardpageWriteConfig.StepDescription =                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageWriteConfig.StepDescription.Offline",          "eb259ef8-2b7b-43d5-a533-2c54f1ccb46f", "Please wait until new configuration is applied.");
            wizardpageFailure.StepTitle =                            resourceManager.GetString("Caltevia.Gui.Online.Strings", "wizardpageFailure.StepTitle",                            "d9496a21-7f8a-42f8-a202-63cb2f11055e", "Download error");
            // Tab captions are read from keys ending in .Caption but are assigned to the tab's
            // Text property.
            tabpageDeviceInformation.Text =                          resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageDeviceInformation.Caption",                      "204eb546-2741-4923-bb25-789b57432f7e", "Device information");
            tabpageDeviceDiagnostics.Text =                          resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageDeviceDiagnostics.Caption",                      "d76f79fe-9773-4565-a17a-8026e3a5f702", "Diagnostics");
            tabpageBiChGeneral.Text =                                resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChGeneral.Caption",                            "7f91a9d2-24ac-430d-ba8d-e37b806721b7", "General");
            tabpageBiChProcessData.Text =                            resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChProcessData.Caption",                        "18b01ece-d02a-49a4-a5c7-fa0dbd1c82da", "Process data");
            tabpageBiChConfiguration.Text =                          resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChConfiguration.Caption",                      "0e328a22-3911-400f-a6b5-686168525fbc", "Configuration");
            tabpageBiChDiagnostics.Text =                            resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageBiChDiagnostics.Caption",                        "5a0d8ab9-0321-49ec-a8af-7175329ea5f0", "Diagnostics");
            tabpageVcChGeneral.Text =                                resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChGeneral.Caption",                            "8f32b969-1b10-45b0-9b7a-98c25013a053", "General");
            tabpageVcChProcessData.Text =                            resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChProcessData.Caption",                        "62b2f4ba-0ab7-450d-8083-fd59c8eda109", "Process data");
            tabpageVcChConfiguration.Text =                          resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChConfiguration.Caption",                      "52b4f02e-ff2e-41a6-bc84-c71c20f34d0b", "Configuration");
            tabpageVcChMonitoring.Text =                             resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChMonitoring.Caption",                         "55717644-ff27-4bf7-9b81-f67e211c73c5", "Monitoring");
            tabpageVcChDiagnostics.Text =                            resourceManager.GetString("Caltevia.Gui.Online.Strings", "tabpageVcChDiagnostics.Caption",                        "890774ca-c9ad-4f1a-9580-9635cf1eca08", "Diagnostics");

            // Section controls receive their localized caption through HeaderCaption.Text rather
            // than their own Text.
            sectionBasicSetupCurrentDeviceConfig.HeaderCaption.Text =            resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupCurrentDeviceConfig.Caption",            "7fe091e3-e48a-414c-8089-65b9a9bd73bd", "Device configuration");
            sectionBasicSetupCurrentBiChannelConfig.HeaderCaption.Text =         resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupCurrentBiChannelConfig.Caption",         "6d5f94fe-4179-4add-a77d-a3900e87452d", "Channel configuration");
            sectionBasicSetupDeviceMode.HeaderCaption.Text =                     resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupDeviceMode.Caption",                     "6a6d0aba-4ef6-49fc-8b7c-58e09c03288e", "Device mode");
            sectionBasicSetupIdentNumber.HeaderCaption.Text =                    resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupIdentNumber.Caption",                    "a527143c-8549-4268-8ecd-c25d62e310be", "Ident number");
            sectionBasicSetupCycleTime14710.HeaderCaption.Text =                 resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupCycleTime1471.Caption",                  "2c6ef61c-c2c3-4abe-8241-424ea3e00ca8", "Measurement cycle");
            sectionBasicSetupBiChannels2356891112.HeaderCaption.Text =           resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupBiChannels2356891112.Caption",           "32790062-b1a8-4056-a243-e09e5cad330a", "Channel configuration");
            sectionBasicSetupBiCycleTime2356891112.HeaderCaption.Text =          resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBasicSetupBiCycleTime2356891112.Caption",          "6d3343a6-e269-48dd-be8e-51695b1f848e", "Measurement cycle");
            sectionDeviceInformationGeneral.HeaderCaption.Text =                 resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionDeviceInformationGeneral.Caption",                 "e89e1051-5886-4237-b865-4dd3351f5e39", "General");
            sectionDeviceInformationIdentification.HeaderCaption.Text =          resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionDeviceInformationIdentification.Caption",          "70a28572-1098-4bc5-bd83-c1a2f76b0bd0", "Identification information");
            sectionDeviceDiagnosticsSettings.HeaderCaption.Text =                resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionDeviceDiagnosticsSettings.Caption",                "3d999654-ed49-4238-a097-e9da1affcd8d", "Settings");
            sectionBiChGeneralInformation.HeaderCaption.Text =                   resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChGeneralInformation.Caption",                   "f82a74a9-bafa-4e59-82b8-9459272a1eac", "Information");
            sectionBiChGeneralBatch.HeaderCaption.Text =                         resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChGeneralBatch.Caption",                         "be6f84ed-34ab-48e5-a7aa-9f82867fe2ee", "Batch");
            sectionBiChProcessDataSettings.HeaderCaption.Text =                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChProcessDataSettings.Caption",                  "d6e33154-9df6-4735-af5c-f9ccaec98daf", "Settings");
            sectionBiChConfigurationSensor.HeaderCaption.Text =                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChConfigurationSensor.Caption",                  "33f5d17b-7089-4f83-a6a9-4f59a11b4b94", "Sensor");
            sectionBiChDiagnosticsSettings.HeaderCaption.Text =                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionBiChDiagnosticsSettings.Caption",                  "e671e5da-f402-4bca-9406-5962652feca4", "Settings");
            sectionVcChGeneralInformation.HeaderCaption.Text =                   resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChGeneralInformation.Caption",                   "17b60dfe-5880-49b7-a790-a8d39b3205a7", "Information");
            sectionVcChGeneralBatch.HeaderCaption.Text =                         resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChGeneralBatch.Caption",                         "9abf82fe-2d32-49a6-bd9f-e660ea54dc81", "Batch");
            sectionVcChProcessDataSettings.HeaderCaption.Text =                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChProcessDataSettings.Caption",                  "d30ff801-53e6-4524-b08b-809200f3ad2c", "Settings");
            sectionVcChConfigurationGeneral.HeaderCaption.Text =                 resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChConfigurationGeneral.Caption",                 "82771b8e-add6-47f7-9f45-d4fe846f88c8", "General");
            sectionVcChConfigurationSettings.HeaderCaption.Text =                resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChConfigurationSettings.Caption",                "d8a4da92-9479-4127-a811-de53493c0343", "Settings");
            sectionVcChMonitoringCyclicFunctionTest.HeaderCaption.Text =         resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringCyclicFunctionTest.Caption",         "01908705-9285-471c-ad1e-c8410701f599", "Cyclic function test");
            sectionVcChMonitoringWireChecks.HeaderCaption.Text =                 resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringWireChecks.Caption",                 "f8454274-d9df-4a78-9c8c-7433a1a01c1e", "Wire checks");
            sectionVcChMonitoringBreakTravelTimes.HeaderCaption.Text =           resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringBreakTravelTimes.Caption",           "a0492ed4-e859-4091-9940-c53ff5d4b50a", "Breakaway/transit time monitoring");
            sectionVcChMonitoringTravelCount.HeaderCaption.Text =                resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChMonitoringTravelCount.Caption",                "911758b3-2f81-473c-8e1f-9612871630a9", "Stroke count monitoring");
            sectionVcChDiagnosticsSettings.HeaderCaption.Text =                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionVcChDiagnosticsSettings.Caption",                  "0411b4af-4752-4f9d-9e43-40ba3e245e2a", "Settings");
            sectionChAsAutoConfig.HeaderCaption.Text =                           resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionChAsAutoConfig.Caption",                           "b22dbf7a-697f-4c19-9c59-af4cb6263d57", "Automatic configuration");
            sectionChAsDevice.HeaderCaption.Text =                               resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionChAsDevice.Caption",                               "8b60392c-c7c4-4017-ac5f-83c2274329c8", "Device configuration");
            sectionChAsModules.HeaderCaption.Text =                              resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionChAsModules.Caption",                              "de0286b8-7fa8-4bf9-89ae-efc72c3298d7", "Module configuration");
            sectionChAsConfigData.HeaderCaption.Text =                           resourceManager.GetString("Caltevia.Gui.Online.Strings", "sectionChAsConfigData.Caption",                           "5ee00f95-06e4-46cd-8c6c-42790bda538e", "Binary configuration data");

            // The button and the download error label are the last two texts. The error picture
            // was already set above from the common image set.
            buttonBasicSetupChangeConfig.Text =                                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "buttonBasicSetupChangeConfig.Text",                       "ec011d13-7391-4df9-81ed-218ec9e13d37", "Change configuration");
            labelBasicSetupDownloadError.Text =                                  resourceManager.GetString("Caltevia.Gui.Online.Strings", "labelBasicSetupDownloadError.Text",                       "4351fc98-8341-470f-ba42-444d79368fab", "An error occurred during download of configuration data.");
        }

        /// <summary>
        /// This undoes the registration done in GuiManager_Initialized by releasing both observers
        /// that were added there.
        /// </summary>
        private void GuiManager_Release(object sender, System.EventArgs e) {
            observer.Release();
            basicSetupObserver.Release();
        }

        #region Task items

        #region InitializeTaskItems

        /// <summary>
        /// Each navigation item's Tag is a TaskitemData of view control, data path provider and an
        /// optional data path. The three fixed items pass a null path, so selecting them leaves
        /// their provider's path unchanged. The method then creates 16 channel items, adds a name
        /// subscription for each one, hooks the switch handler, and finally routes an initial
        /// switch to the Device item through the same handler.
        /// </summary>
        private void InitializeTaskItems() {
            // basic device setup
            taskitemBasicDeviceSetup.Tag = new TaskitemData(wizardBasicDeviceSetup, dataPathProviderBasicDeviceSetupOverview, null);

            // device
            taskitemDevice.Tag = new TaskitemData(tabcontrolDevice, dataPathProviderDevice, null);
            
            // channel assigment
            taskitemChannelAssignment.Tag = new TaskitemData(panelChannelAssignment, dataPathProviderChannelAssignment, null);

            // dynamic bi channel task items
            BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, BiChannelColors.Length == 12,                             "Defined number of BI channel colors does not match number of BI channels!", null);

            // Layout is suspended while 16 items are inserted and resumed once, after the VC loop.
            expandoMenu.SuspendLayout();
            // The fixed size of 12 is what the DbC assertion on BiChannelColors above checks
            // against. It also matches the 12 per-channel tag subscriptions of the basic setup
            // observer.
            biChTaskItems = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem[12];
            // For channel i the item gets data path DIXX[i] and subscription id BIChannelTagOffset
            // + i on DIFB[i].TaggedChannelName. For example, i = 3 yields DIXX[3],
            // BIChannelTagOffset + 3 and DIFB[3].TaggedChannelName.
            for (int i = 0; i < biChTaskItems.Length; i++) {
                PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemBiCh = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
                taskitemBiCh.CanBeSelected = true;
                taskitemBiCh.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
                taskitemBiCh.Text = "-";
                // Items start hidden and labelled "-". Nothing in this method shows them or gives
                // them a name.
                taskitemBiCh.Visible = false;
                // All 12 BI items share one tab control and one provider and differ only in their
                // DataPath. Moving between two BI channels is therefore not a view switch; it just
                // re-points the provider.
                taskitemBiCh.Tag = new TaskitemData(tabcontrolBiChannel, dataPathProviderBiChannel, new PrireLin.Frameworks.GUIBase.DataPath(string.Format("DIXX[{0}]", i)));

                biChTaskItems[i] = taskitemBiCh;
                // Inserting at Count - 1 always places the new item just before the current last
                // item. If the menu holds A and Z, channel 0 lands at index 1 and channel 1 at
                // index 2. The channels keep their order, Z stays last, and the VC items later
                // follow the BI items.
                expandoMenu.Items.Insert(expandoMenu.Items.Count - 1, taskitemBiCh);

                // obtain names of configured bi channels
                observer.AddSubscription((int)SubscriptionId.BIChannelTagOffset + i, new PrireLin.Frameworks.GUIBase.DataPath(string.Format("DIFB[{0}].TaggedChannelName", i)));
            }

            // dynamic vc channel task items
            vcChTaskItems = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem[4];
            // This mirrors the BI loop for 4 VC channels. Item data paths are VCTB_DOFB[i], names
            // come from DOFunctionBlock[i].TaggedChannelName, and ids run from VCChannelTagOffset
            // to VCChannelTagOffset + 3.
            for (int i = 0; i < vcChTaskItems.Length; i++) {
                PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemVcCh = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
                taskitemVcCh.CanBeSelected = true;
                taskitemVcCh.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
                taskitemVcCh.Text = "-";
                taskitemVcCh.Visible = false;
                // All four VC items share tabcontrolVcChannel and dataPathProviderVcChannel, so
                // switching between VC channels only changes the provider's path.
                taskitemVcCh.Tag = new TaskitemData(tabcontrolVcChannel, dataPathProviderVcChannel, new PrireLin.Frameworks.GUIBase.DataPath(string.Format("VCTB_DOFB[{0}]", i)));

                vcChTaskItems[i] = taskitemVcCh;
                expandoMenu.Items.Insert(expandoMenu.Items.Count - 1, taskitemVcCh);

                // obtain names of configured vc channels
                observer.AddSubscription((int)SubscriptionId.VCChannelTagOffset + i, new PrireLin.Frameworks.GUIBase.DataPath(string.Format("DOFunctionBlock[{0}].TaggedChannelName", i)));
            }
            // After this, the switch handler is hooked and then called once directly with no old
            // item and taskitemDevice as the new one. The null old item forces a view switch in
            // UnmodifySessionComplete, so Device becomes the first visible view through the normal
            // path.
            expandoMenu.ResumeLayout();

            // handle view switches
            taskpaneNavigation.BeforeAssignedControlSwitch += new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);

            // initialize base navigator view
            taskpaneNavigation_BeforeAssignedControlSwitch(this, new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventArgs(null, taskitemDevice));
        }

        #endregion InitializeTaskItems

        #region Event handlers

        /// <summary>
        /// Every switch the task pane raises is cancelled here. The request is then carried out by
        /// UnmodifySessionComplete once the interaction manager finishes its sequence. Only one
        /// pending request is kept, because a later call overwrites cachedTaskItemSwitchEventArgs.
        /// </summary>
        private void taskpaneNavigation_BeforeAssignedControlSwitch(object sender, PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventArgs e) {
            // cancel switch because it is not synchronous with unmodification sequence
            e.Cancel = true;
            
            // cache event args
            cachedTaskItemSwitchEventArgs = e;

            // invoke unmodification sequence
            interactionManager.EnsureUnmodifiedSessionOnViewSwitch(new PrireLin.Frameworks.GUIBase.SequenceResultDelegate(UnmodifySessionComplete));
        }

        /// <summary>
        /// When canContinue is false nothing changes, and since the pane's own switch was cancelled
        /// the previous item stays selected. When it is true, observer registration is suspended
        /// while the views and providers are changed. Registration is resumed afterwards, and the
        /// new item is then selected without being intercepted again.
        /// </summary>
        private void UnmodifySessionComplete(bool canContinue) {
            // if switch was not cancelled
            if (canContinue) {
                // The cast relies on every selectable item carrying a TaskitemData in its Tag, as
                // InitializeTaskItems assigns.
                TaskitemData newTaskitemData = (TaskitemData)cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Tag;

                // release registered observers
                guiManager.SuspendObserverRegistration(this);

                // update task item selection manually because we cancel all switch operations in the beginning
                bool viewSwitch = cachedTaskItemSwitchEventArgs.TaskItem == null || ((TaskitemData)cachedTaskItemSwitchEventArgs.TaskItem.Tag).AssignedControl != newTaskitemData.AssignedControl;
                // viewSwitch is true when there is no previous item or the assigned control
                // differs. Device to Channel assignment is a view switch. BI channel 2 to BI
                // channel 5 is not, because both use tabcontrolBiChannel, so the views stay as
                // they are and only the provider moves from DIXX[2] to DIXX[5].
                if (viewSwitch) {
                    // All five views are hidden and their providers invalidated before exactly one
                    // is shown again. This keeps a stale view or provider from staying active next
                    // to the new one.
                    panelContent.SuspendLayout();
                    wizardBasicDeviceSetup.Visible = false;
                    dataPathProviderBasicDeviceSetupOverview.DataPathValid = false;
                    tabcontrolDevice.Visible = false;
                    dataPathProviderDevice.DataPathValid = false;
                    tabcontrolBiChannel.Visible = false;
                    dataPathProviderBiChannel.DataPathValid = false;
                    tabcontrolVcChannel.Visible = false;
                    dataPathProviderVcChannel.DataPathValid = false;
                    panelChannelAssignment.Visible = false;
                    dataPathProviderChannelAssignment.DataPathValid = false;
                    // The action area is reset to visible on every view switch and is hidden again
                    // below only for the basic device setup item.
                    panelActionArea.Visible = true;
                }

                // activate (new) data path provider
                if (newTaskitemData.DataPath != null)
                    newTaskitemData.DataPathProvider.DataPath = newTaskitemData.DataPath;
                // The indexed path is assigned before the provider is marked valid, so it becomes
                // valid already pointing at the new channel. Items with a null path keep whatever
                // path their provider already had.
                newTaskitemData.DataPathProvider.DataPathValid = true;

                // update control visibilities
                if (viewSwitch) {
                    // This is only done on a view switch. Within the same view the control is
                    // already visible.
                    newTaskitemData.AssignedControl.Visible = true;
                    if (cachedTaskItemSwitchEventArgs.NewSelectedTaskItem == taskitemBasicDeviceSetup)
                        panelActionArea.Visible = false;
                    // Passing true performs the layout that was deferred while the views were
                    // being toggled.
                    panelContent.ResumeLayout(true);
                }

                // activate all observer and set proper value of datapath provider (index-datapath-indirection)
                guiManager.ResumeObserverRegistration(this);

                // cause actual view switch, but without further navigation overhead
                taskpaneNavigation.BeforeAssignedControlSwitch -= new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
                // Setting Selected is what actually performs the selection in the pane. The
                // handler is detached around it so that this selection is not cancelled again and
                // sent back through the unmodification sequence.
                cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Selected = true;
                taskpaneNavigation.BeforeAssignedControlSwitch += new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
            }
        }

        #endregion Event handlers

        #endregion Task items

        #endregion Initialization

        #region Basic device setup wizard

        /// <summary>
        /// Creates the second observer, used by the basic setup wizard. It gets a subscription for
        /// the channel 1/4/7/10 disabled hint, two for the measurement cycles of the two channel
        /// loops, and one tag subscription per entry of biChannelTags. It is registered and
        /// released alongside the main observer in the GUI manager handlers.
        /// </summary>
        private void InitializeBasicSetupWizard() {
            basicSetupObserver = new PrireLin.Frameworks.GUIBase.Observer(this);
            basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.Channel_1_4_7_10_DisabledHint, new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.Channel4710DisabledHint"));
            basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.MeasurementCycle_1_4_7_10, new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.BI_Channel_1_4_7_10_MeasurementCycle"));
            basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.MeasurementCycle_2_3_5_6_8_9_11_12, new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycle"));
            // Subscription ids are zero-based from BIChannelTagOffset, while the data path names
            // are one-based. For i = 0 the id is BIChannelTagOffset + 0 with path
            // DeviceSetup.BI_Channel1_Tag, and for i = 11 it is BIChannelTagOffset + 11 with
            // DeviceSetup.BI_Channel12_Tag.
            for (int i = 0; i < biChannelTags.Length; i++)
                basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.BIChannelTagOffset + i, new PrireLin.Frameworks.GUIBase.DataPath("DeviceSetup.BI_Channel" + (i + 1).ToString() + "_Tag"));
            basicSetupObserver.Update += new PrireLin.Frameworks.GUIBase.ObserverUpdateEventHandler(basicSetupObserver_Update);

            // Reacts whenever the full data path of the wizard's provider changes.
            dataPathProviderBasicDeviceSetupWizard.FullDataPathChanged += new PrireLin.Frameworks.GUIBase.DataPathChangedEventHandler(dataPathProviderBasicDeviceSetupWizard_FullDataPathChanged);
        }

        #region Event handlers

        /// <summary>
        /// On entering the current-configuration page, the wizard's own provider is invalidated and
        /// the overview provider activated, so this page shows the device's current values. Every
        /// item in the navigation menu is enabled again, and the external close action is set to
        /// leave the session unchanged.
        /// </summary>
        private void wizardpageBasicSetupCurrentConfig_PageEnter(object sender, PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventArgs e) {
            dataPathProviderBasicDeviceSetupWizard.DataPathValid = false;
            dataPathProviderBasicDeviceSetupOverview.DataPathValid = true;
            foreach (PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitem in expandoMenu.Controls)
                taskitem.Enabled = true;
            wizardBasicDeviceSetup.ExternalCloseAction.SessionAction = PrireLin.Frameworks.GUIBase.SessionAction.NoChange;
        }

        /// <summary>
        /// Mirrors the enabled state of the page's Next action onto the Change configuration
        /// button, so the button can be used exactly when the Next action can.
        /// </summary>
        private void wizardpageBasicSetupCurrentConfig_NextAction_AssignedControlStateChanged(object sender, System.EventArgs e) {
            buttonBasicSetupChangeConfig.Enabled = wizardpageBasicSetupCurrentConfig.NextAction.AssignedControlEnabled;
        }

        #endregion Event handlers

        #endregion Basic device setup wizard

        #endregion Methods
    }
}
