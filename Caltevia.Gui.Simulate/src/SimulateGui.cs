/*
 * Runs a two-panel screen for simulating the device's binary-input and valve-control channels: one
 * navigation item per channel, and selecting an item rebinds that panel's shared data path
 * provider, so a single set of sections serves all 12 or all 4 channels. An observer watches
 * device-wide parameters and each channel's tag name. It is given to the data access manager only
 * after the GUI manager's Initialized event, and released on Release. A navigation click is
 * cancelled, cached, and finished in UnmodifySessionComplete once the interaction manager has
 * settled unsaved edits. The target- and actual-mode handlers show or hide the mode hints in each
 * section.
 */
namespace Caltevia.Gui.Simulate
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BrinoLin.Infrastructure.Localization;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.MessageArea;
    using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Frameworks.GUIBase.StandardControls;
    using Caltevia.Gui.Online;
    using PrireLin.Frameworks.GUIBase.StandardControls.Components;

    /// <summary>
    /// Represents the GUI for simulation of Caltevia device channel data.
    /// </summary>
    public partial class SimulateGui : BaseForm
    {
        /// <summary>
        /// Mode codes compared against the actual-mode label and target-mode combobox values in the
        /// ValueChanged handlers.
        /// </summary>
        private const int ModeAuto = 8;
        private const int ModeManual = 16;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public SimulateGui()
        {
            // Force that nonreferenced referenced assemblies are embedded (otherwise resource resolver would not work). 
            PrireLin.Frameworks.GUIBaseModule.GuiBaseControlPort.ForceRealReference();

            // Must come first: it creates the panels, sections, data path providers and the
            // expandoMenu that InitializeTaskItems and the handlers attached below use.
            this.InitializeComponent();

            // Localization and observer registration wait for the GUI manager's Initialized event,
            // since they need the resource manager and data access manager to be ready.
            this.guiManager.Initialized += this.GuiManager_Initialized;
            // The counterpart of Initialized: the observer added to the data access manager there
            // is released in this handler.
            this.guiManager.Release += GuiManager_Release;

            // Data paths are resolved through DeviceModelIndirection before any subscription is
            // added.
            this.dataAccessManager.DataPathResolver = new global::Caltevia.Gui.Online.DeviceModelIndirection();

            // The observer keys every subscription by an int id; the fixed ids come from
            // SubscriptionId, and the per-channel ids are added in InitializeTaskItems.
            this.observer = new Observer(this);
            // These ids must not collide with the channel offsets of 100 and 200.
            this.observer.AddSubscription((int)SubscriptionId.CalteviaMode, new DataPath("PhysicalBlock.CALTEVIA_MODE"));
            this.observer.AddSubscription((int)SubscriptionId.WriteLocking, new DataPath("PhysicalBlock.WRITE_LOCKING"));
            this.observer.AddSubscription((int)SubscriptionId.HwWriteProtection, new DataPath("PhysicalBlock.HW_WRITE_PROTECTION"));
            // Hooked before InitializeTaskItems adds the channel-tag subscriptions and before
            // Enabled is set, so the handler is in place when the observer starts.
            this.observer.Update += this.observer_Update;

            this.InitializeTaskItems();

            // The observer is enabled only after every subscription, including the per-channel tag
            // names, has been added.
            this.observer.Enabled = true;

            // Add this AFTER intialialization to avoid uninactive while loading.
            this.sectionBiChannelSimulation.AutoHideStaticControls.Add(this.messageareaBiChSimulationAutoHint);
        }

        /// <summary>
        /// Builds the texts and message templates first, then hands the observer to the data access
        /// manager, so the templates exist before registration.
        /// </summary>
        private void GuiManager_Initialized(object sender, EventArgs e)
        {
            this.LocalizeGui();
            this.dataAccessManager.AddObserver(this.observer);
        }

        /// <summary>
        /// Fetches every caption, message text and image through the resource manager. It builds
        /// the hardware and software write-lock banner templates and the two hint templates shared
        /// between channel kinds, then sets the six section captions.
        /// </summary>
        private void LocalizeGui()
        {
            // Fetched once; every lookup below goes through this instance.
            IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;

            this.expandoMenu.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "NavigationArea.ExpandoMenu.Text", "4145bd9a-1bab-4e0a-a65e-3396bd4c88f1", "Navigation", ".", new object[0]);

            // Kept in a field rather than added to a message area here, so the template can be
            // placed wherever the banner is needed.
            this.msgTemplateHwWriteProtection = new MessageTemplate(
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgHardwareWriteLockActive.Caption", "095fc9f9-6987-4b52-8a56-62778246ee31", "Hardware Write Lock Active!", ".", new object[0]),
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgHardwareWriteLockActive.Text", "597cf8bb-c232-4cca-b104-93975d4a7a20", "Write protection switch set at device. Deactivate write protection to edit values.", ".", new object[0]),
                MessageLayout.Horizontal,
                resourceManager.GetImage("Caltevia.Gui.Online.Images", "MessageArea.MessageSoftwareWriteLockActive.Image", "679c7233-c1d5-45e7-8c52-8bde4dd0b59d"));

            this.msgTemplateWriteLock = new MessageTemplate(
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.Caption", "2d59ab7f-73b5-43c1-b467-4ee7a2e88727", "Write Lock Active!", ".", new object[0]),
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.Text", "7bd8376a-4853-465f-800f-e96c808be4e0", "Software Write Lock is activated in device.", ".", new object[0]),
                MessageLayout.Horizontal,
                resourceManager.GetImage("Caltevia.Gui.Online.Images", "MessageArea.MessageSoftwareWriteLockActive.Image", "0c8658e6-a2f1-491d-893e-46f0df42954d"));

            // The lambda passes the command itself as sender with an empty argument array. Which
            // device command runs is decided by the binding made with AddCommandExecutionControl
            // below.
            this.msgTemplateWriteLockUnlockCmd = new MessageCommand(
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "HeaderMessageArea.MsgSoftwareWriteLockActive.UnlockLink.Text", "2cbd76b3-482f-4e2d-8621-25c4120c4cd8", "Unlock Device", ".", new object[0]),
                new EventHandler((commandSender, commandArgs) => this.commandExecuter.ExecuteControlCommand(commandSender, new string[0])));
            // The unlock link belongs to the software write-lock banner only; the hardware banner
            // offers no command, since a switch on the device sets that lock.
            this.msgTemplateWriteLock.Commands.Add(this.msgTemplateWriteLockUnlockCmd);
            // Only the software banner blinks; the hardware banner keeps the default attention
            // setting.
            this.msgTemplateWriteLock.AttractAttention = MessageAttractAttention.Blink;
            // Binds the link to the DeactivateWriteLock data path, so the command executer runs
            // that command when the link is clicked.
            this.commandExecuter.AddCommandExecutionControl(this.msgTemplateWriteLockUnlockCmd, new DataPath("PhysicalBlock.DeactivateWriteLock"));

            // A null caption with inline layout gives a single-line hint inside the section rather
            // than a captioned banner.
            MessageTemplate hintTemplate = new MessageTemplate(
                null,
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.ManualOutHint.Text", "d4968dfd-33c8-4aaa-8f64-2a9f53a32ce2", "Target Mode and Actual Mode have to be 'Manual' to be able to directly set the OUT values and status.", ".", new object[0]),
                MessageLayout.Inline,
                resourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information"));
            // The same hint template is shared by both OUT sections.
            this.messageareaBiChOutManualHint.Messages.Add(hintTemplate);
            this.messageareaVcChOutManualHint.Messages.Add(hintTemplate);

            // Reusing the variable does not affect the first template, which the two OUT message
            // areas already hold.
            hintTemplate = new MessageTemplate(
                null,
                resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.SimulateActivationHint.Text", "a5a4f232-86ab-4329-bbfa-f183862bfedd", "Target Mode and Actual Mode have to be 'Auto' to be able to activate simulation.", ".", new object[0]),
                MessageLayout.Inline,
                resourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information"));
            this.messageareaBiChSimulationAutoHint.Messages.Add(hintTemplate);
            this.messageareaVcChSimulationAutoHint.Messages.Add(hintTemplate);

            // The VC and BI sections use the same captions for target mode and OUT, but their own
            // texts for the simulation section.
            this.sectionVcChTargetMode.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.sectionVcChTargetMode.Caption", "eec25840-6128-4d06-9c12-c3c402bee17b", "Target mode", ".", new object[0]);
            this.sectionVcChOut.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.sectionVcChOut.Caption", "fd6d90a8-ba17-43a9-80c8-62856e1e9cc3", "OUT", ".", new object[0]);
            this.sectionVcChSimulation.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.sectionVcChSimulation.Caption", "dcf67b62-7805-497e-b077-aa2b40994668", "Simulated Readback value", ".", new object[0]);
            this.sectionBiChannelTargetMode.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.sectionBiChannelTargetMode.Caption", "ba9acc3c-e41e-47db-8814-d7e927b44144", "Target mode", ".", new object[0]);
            this.sectionBiChannelOut.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.sectionBiChannelOut.Caption", "23d21346-e27d-4ab6-bd0e-9f1d176aff14", "OUT", ".", new object[0]);
            this.sectionBiChannelSimulation.HeaderCaption.Text = resourceManager.GetString("Caltevia.Gui.Online.Strings", "SimulationGui.sectionBiChannelSimulation.Caption", "f383791d-0cee-4dc2-921d-b92767317fd0", "Simulated process value", ".", new object[0]);
        }

        private void GuiManager_Release(object sender, EventArgs e)
        {
            // Releases the observer's subscriptions when the GUI manager releases the form.
            this.observer.Release();
        }

        /// <summary>
        /// Creates the 16 navigation items and their tag-name subscriptions. It attaches the switch
        /// handler last, so building the items cannot start a view switch.
        /// </summary>
        private void InitializeTaskItems()
        {
            // Layout is suspended so the 16 item additions are laid out once, at ResumeLayout.
            this.expandoMenu.SuspendLayout();

            // One navigation item per binary-input channel. Subscription ids are
            // BIChannelTagOffset + channel, so 100 to 111. The channel count must stay below 100
            // to avoid reaching VCChannelTagOffset.
            this.biChTaskItems = new TaskItem[12];
            for (int channel = 0; channel < this.biChTaskItems.Length; channel++)
            {
                TaskItem taskItem = new TaskItem();
                taskItem.CanBeSelected = true;
                taskItem.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
                taskItem.Text = "-";
                // Items start hidden with a placeholder text, because the tagged channel name
                // arrives only through the subscription added below.
                taskItem.Visible = false;
                // The tag binds the item to its panel, the shared provider and this channel's
                // path. UnmodifySessionComplete casts Tag back to TaskitemData.
                taskItem.Tag = new TaskitemData(this.panelBiChannel, this.dataPathProviderBiChannel, new DataPath(string.Format("DIXX[{0}]", channel)));
                this.biChTaskItems[channel] = taskItem;
                this.expandoMenu.Items.Add(taskItem);
                // Example: channel 5 gets id 105 and watches DIFB[5].TaggedChannelName, while its
                // item points the BI provider at DIXX[5].
                this.observer.AddSubscription((int)SubscriptionId.BIChannelTagOffset + channel, new DataPath(string.Format("DIFB[{0}].TaggedChannelName", channel)));
            }

            // One item per valve-control channel, with subscription ids 200 to 203.
            this.vcChTaskItems = new TaskItem[4];
            for (int channel = 0; channel < this.vcChTaskItems.Length; channel++)
            {
                TaskItem taskItem = new TaskItem();
                taskItem.CanBeSelected = true;
                taskItem.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
                taskItem.Text = "-";
                taskItem.Visible = false;
                // Channel paths here are VCTB_DOFB[n], but the tag name is read from
                // DOFunctionBlock[n], so the two kinds of path differ for the same channel.
                taskItem.Tag = new TaskitemData(this.panelVcChannel, this.dataPathProviderVcChannel, new DataPath(string.Format("VCTB_DOFB[{0}]", channel)));
                this.vcChTaskItems[channel] = taskItem;
                this.expandoMenu.Items.Add(taskItem);
                // Example: channel 3 gets id 203.
                this.observer.AddSubscription((int)SubscriptionId.VCChannelTagOffset + channel, new DataPath(string.Format("DOFunctionBlock[{0}].TaggedChannelName", channel)));
            }

            this.expandoMenu.ResumeLayout();

            // Subscribed only after all items exist, so adding items cannot trigger a view switch.
            this.taskpaneNavigation.BeforeAssignedControlSwitch += this.taskpaneNavigation_BeforeAssignedControlSwitch;
        }

        /// <summary>
        /// Raised before the task pane swaps panels. Handling it here routes every navigation click
        /// through the unsaved-edit check.
        /// </summary>
        private void taskpaneNavigation_BeforeAssignedControlSwitch(object sender, TaskItemSwitchEventArgs e)
        {
            // Cancel the switch the task pane would do itself and keep its arguments.
            // UnmodifySessionComplete performs the switch later, once the interaction manager has
            // settled any unsaved edits.
            e.Cancel = true;
            // A single slot: if another switch request arrives before the callback,
            // UnmodifySessionComplete uses the newer arguments.
            this.cachedTaskItemSwitchEventArgs = e;
            // The interaction manager decides whether the switch may go ahead and reports it as
            // canContinue to UnmodifySessionComplete.
            this.interactionManager.EnsureUnmodifiedSessionOnViewSwitch(this.UnmodifySessionComplete);
        }

        /// <summary>
        /// Finishes a navigation switch that was cancelled earlier. If canContinue is false, the
        /// old channel stays selected and nothing is rebound.
        /// </summary>
        private void UnmodifySessionComplete(bool canContinue)
        {
            if (!canContinue)
            {
                return;
            }

            // Every item built by InitializeTaskItems carries a TaskitemData Tag, so this unboxing
            // cast holds for those items.
            TaskitemData newItemData = (TaskitemData)this.cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Tag;

            // Observer registration is paused while the data path providers change, so controls
            // register against the new channel only once, at the resume below.
            this.guiManager.SuspendObserverRegistration(this);

            // Hide and invalidate panels only when the target panel changes, or when nothing was
            // selected before. Moving between two channels of the same kind keeps the panel
            // visible and just rebinds its provider.
            bool switchPanel = this.cachedTaskItemSwitchEventArgs.TaskItem == null
                || ((TaskitemData)this.cachedTaskItemSwitchEventArgs.TaskItem.Tag).AssignedControl != newItemData.AssignedControl;

            if (switchPanel)
            {
                this.panelContent.SuspendLayout();
                this.panelBiChannel.Visible = false;
                // Invalidate both providers, not just the visible one, so a hidden panel never
                // stays bound to a channel.
                this.dataPathProviderBiChannel.DataPathValid = false;
                this.panelVcChannel.Visible = false;
                this.dataPathProviderVcChannel.DataPathValid = false;
            }

            if (newItemData.DataPath != null)
            {
                // The three sections of the chosen panel use this provider as their
                // RootPathProvider. They and their child controls therefore follow the new
                // channel, for example DIXX[3] after choosing BI channel 3.
                newItemData.DataPathProvider.DataPath = newItemData.DataPath;
            }
            // The provider is made valid even when the item has no path of its own; it then keeps
            // its last DataPath.
            newItemData.DataPathProvider.DataPathValid = true;

            if (switchPanel)
            {
                // Only the target panel is shown again; the other stays hidden with its provider
                // invalid.
                newItemData.AssignedControl.Visible = true;
                // ResumeLayout(true) runs the pending layout with the new panel already visible.
                this.panelContent.ResumeLayout(true);
            }

            // Resumed only after the provider is valid again, so the controls register against the
            // new channel's paths.
            this.guiManager.ResumeObserverRegistration(this);

            // Detach the handler while setting Selected. Otherwise that assignment raises
            // BeforeAssignedControlSwitch again, which cancels it and asks about the session a
            // second time.
            this.taskpaneNavigation.BeforeAssignedControlSwitch -= this.taskpaneNavigation_BeforeAssignedControlSwitch;
            this.cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Selected = true;
            this.taskpaneNavigation.BeforeAssignedControlSwitch += this.taskpaneNavigation_BeforeAssignedControlSwitch;
        }

        /// <summary>
        /// Wired to the ValueChanged events of both the actual-mode label and the target-mode
        /// combobox, so it runs whichever of the two changes.
        /// </summary>
        private void labelBiChTargetModeActualMode_ValueChanged(object sender, EventArgs e)
        {
            if (this.labelBiChTargetModeActualMode.Value != null && this.comboboxBiChTargetModeTargetMode.Value != null)
            {
                // The hint shows unless both actual and target mode equal ModeManual. For example,
                // target 16 with actual 8 still shows it. If either value is null, the hints keep
                // their previous visibility.
                this.messageareaBiChOutManualHint.Visible = (int)this.labelBiChTargetModeActualMode.Value != ModeManual || (int)this.comboboxBiChTargetModeTargetMode.Value != ModeManual;
                // The simulation hint uses the same rule with ModeAuto: both modes must be 8 to
                // hide it.
                this.messageareaBiChSimulationAutoHint.Visible = (int)this.labelBiChTargetModeActualMode.Value != ModeAuto || (int)this.comboboxBiChTargetModeTargetMode.Value != ModeAuto;
            }
        }

        /// <summary>
        /// Same rule for the valve-control panel. Example: actual 8 and target 8 keep the OUT hint
        /// visible, because 8 is not 16, and hide the simulation hint.
        /// </summary>
        private void labelVcChTargetModeActualMode_ValueChanged(object sender, EventArgs e)
        {
            if (this.labelVcChTargetModeActualMode.Value != null && this.comboboxVcChTargetModeTargetMode.Value != null)
            {
                this.messageareaVcChOutManualHint.Visible = (int)this.labelVcChTargetModeActualMode.Value != ModeManual || (int)this.comboboxVcChTargetModeTargetMode.Value != ModeManual;
                this.messageareaVcChSimulationAutoHint.Visible = (int)this.labelVcChTargetModeActualMode.Value != ModeAuto || (int)this.comboboxVcChTargetModeTargetMode.Value != ModeAuto;
            }
        }

        /// <summary>
        /// Observer subscription ids. Single values are below 100; channel tags use offset +
        /// channel index.
        /// </summary>
        private enum SubscriptionId
        {
            CalteviaMode = 2,
            HwWriteProtection = 3,
            WriteLocking = 4,

            /// <summary>
            /// Channel ids are offset + index: BI channel 11 is 111 and VC channel 0 is 200. The
            /// fixed ids 2 to 4 must stay below 100.
            /// </summary>
            BIChannelTagOffset = 100,
            VCChannelTagOffset = 200,
        }

        /// <summary>
        /// Ties a navigation item to the panel it shows, the provider that panel's sections read
        /// from, and the channel path to put into that provider. DataPath may be null.
        /// </summary>
        private struct TaskitemData
        {
            /// <summary>
            /// Compared by reference in UnmodifySessionComplete to decide whether the visible panel
            /// must change.
            /// </summary>
            public Control AssignedControl;
            /// <summary>
            /// Shared by all items of one channel kind; the switch writes DataPath into it and
            /// marks it valid.
            /// </summary>
            public IDataPathProvider DataPathProvider;
            public DataPath DataPath;

            /// <summary>
            /// DataPath defaults to null. In that case UnmodifySessionComplete leaves the
            /// provider's previous path in place and only marks it valid.
            /// </summary>
            public TaskitemData(Control assignedControl, IDataPathProvider dataPathProvider, DataPath dataPath = null)
            {
                this.AssignedControl = assignedControl;
                this.DataPathProvider = dataPathProvider;
                this.DataPath = dataPath;
            }
        }

        /// <summary>
        /// Sized to match the 12 binary-input channels.
        /// </summary>
        private string[] biChannelTags = new string[12];
        /// <summary>
        /// Indexed by channel number, so biChTaskItems[n] is the item for BI channel n;
        /// vcChTaskItems follows the same rule for VC channels.
        /// </summary>
        private TaskItem[] biChTaskItems;
        private TaskItem[] vcChTaskItems;
        private Observer observer;
        private bool calteviaModeInitialized;
        /// <summary>
        /// Set in the BeforeAssignedControlSwitch handler and read in UnmodifySessionComplete; null
        /// until the first navigation click.
        /// </summary>
        private TaskItemSwitchEventArgs cachedTaskItemSwitchEventArgs;

        /// <summary>
        /// These three fields are created in LocalizeGui and stay null until the GUI manager has
        /// raised Initialized.
        /// </summary>
        private MessageTemplate msgTemplateHwWriteProtection;
        private MessageTemplate msgTemplateWriteLock;
        private MessageCommand msgTemplateWriteLockUnlockCmd;

        #pragma warning disable 1591
        #region "Designer generated code"
        /// <summary>
        /// Builds the BI and VC panels, both hidden at start, each holding target-mode, OUT and
        /// simulation sections. Each section's RootPathProvider is its panel's provider, and each
        /// control's RootPathProvider is its section. The mode label and combobox are wired to the
        /// ValueChanged handlers. Both OUT manual hints start hidden, while the simulation hints
        /// keep their default visibility. Only the BI simulation section auto-hides.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
            this.taskpaneNavigation = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane();
            this.expandoMenu = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando();
            this.splitterMain = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
            this.dataPathProviderBiChannel = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
            this.dataPathProviderVcChannel = new PrireLin.Frameworks.GUIBase.StandardControls.Components.DataPathProviderComponent(this.components);
            this.identificationAreaOnline = new Caltevia.Gui.Online.IdentificationAreaOnline();
            this.panelBiChannel = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelBiChannelLayout = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.sectionBiChannelSimulation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.comboboxBiChSimulationSimulateFLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxBiChSimulationSimulateFQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.textboxBiChSimulationSimulateFValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
            this.checkboxBiChSimulationSimulateFEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.comboboxBiChSimulationSimulateDLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxBiChSimulationSimulateDQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.textboxBiChSimulationSimulateDValue = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
            this.checkboxBiChSimulationSimulateDEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.messageareaBiChSimulationAutoHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
            this.sectionBiChannelOut = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.comboboxBiChOutOutCLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxBiChOutOutCQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.labelBiChOutOutCStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.textboxBiChOutOutCValue = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
            this.comboboxBiChOutOutFLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxBiChOutOutFQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.labelBiChOutOutFStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.textboxBiChOutOutFValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
            this.comboboxBiChOutOutDLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxBiChOutOutDQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.labelBiChOutOutDStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.textboxBiChOutOutDValue = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
            this.messageareaBiChOutManualHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
            this.sectionBiChannelTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.labelBiChTargetModeActualMode = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.comboboxBiChTargetModeTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.panelVcChannel = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.panelVcChannelLayout = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
            this.sectionVcChSimulation = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.comboboxVcChSimulationLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxVcChSimulationQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.templateVcChSimulationSensor2 = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged();
            this.checkboxVcChSimulationSensor2LeadBreak = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.checkboxVcChSimulationSensor2ShortCircuit = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.checkboxVcChSimulationSensor2State = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.templateVcChSimulationSensor1 = new PrireLin.Frameworks.GUIBase.StandardControls.StandardControlTemplateManaged();
            this.checkboxVcChSimulationSensor1LeadBreak = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.checkboxVcChSimulationSensor1ShortCircuit = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.checkboxVcChSimulationSensor1State = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.comboboxVcChSimulationPosition = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.checkboxVcChSimulationEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
            this.messageareaVcChSimulationAutoHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
            this.sectionVcChOut = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.comboboxVcChOutOutDLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.comboboxVcChOutOutDQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            this.labelVcChOutOutDStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.textboxVcChOutOutDValue = new PrireLin.Frameworks.GUIBase.StandardControls.IntegerTextbox();
            this.messageareaVcChOutManualHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
            this.sectionVcChTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.ParameterSection();
            this.labelVcChTargetModeActualMode = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
            this.comboboxVcChTargetModeTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
            #region EndInit - InitializeComponent
            this.panelIdentificationArea.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelActionArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).BeginInit();
            this.taskpaneNavigation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderBiChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderVcChannel)).BeginInit();
            this.panelBiChannel.SuspendLayout();
            this.panelBiChannelLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChannelSimulation)).BeginInit();
            this.sectionBiChannelSimulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateFLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateFQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChSimulationSimulateFValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxBiChSimulationSimulateFEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateDLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateDQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChSimulationSimulateDValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxBiChSimulationSimulateDEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChannelOut)).BeginInit();
            this.sectionBiChannelOut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutCLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutCQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutOutCStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChOutOutCValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutFLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutFQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutOutFStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChOutOutFValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutDLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutDQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutOutDStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChOutOutDValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChannelTargetMode)).BeginInit();
            this.sectionBiChannelTargetMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChTargetModeActualMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChTargetModeTargetMode)).BeginInit();
            this.panelVcChannel.SuspendLayout();
            this.panelVcChannelLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChSimulation)).BeginInit();
            this.sectionVcChSimulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChSimulationLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChSimulationQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChSimulationSensor2)).BeginInit();
            this.templateVcChSimulationSensor2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor2LeadBreak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor2ShortCircuit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor2State)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChSimulationSensor1)).BeginInit();
            this.templateVcChSimulationSensor1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor1LeadBreak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor1ShortCircuit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor1State)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChSimulationPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChOut)).BeginInit();
            this.sectionVcChOut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChOutOutDLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChOutOutDQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChOutOutDStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxVcChOutOutDValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChTargetMode)).BeginInit();
            this.sectionVcChTargetMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChTargetModeActualMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChTargetModeTargetMode)).BeginInit();
            this.SuspendLayout();
            //
            // guiManager
            //
            this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
            //
            // interactionManager
            //
            this.interactionManager.CancelControl = this.actionArea;
            this.interactionManager.DefaultControl = this.actionArea;
            //
            // messageArea
            //
            this.messageArea.BlendControl = this.identificationAreaOnline;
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
            this.panelContent.Controls.Add(this.panelBiChannel);
            this.panelContent.Controls.Add(this.panelVcChannel);
            this.panelContent.Controls.Add(this.splitterMain);
            this.panelContent.Controls.Add(this.taskpaneNavigation);
            this.panelContent.Location = new System.Drawing.Point(0, 93);
            this.panelContent.Size = new System.Drawing.Size(1024, 607);
            //
            // panelActionArea
            //
            this.panelActionArea.AutoSize = true;
            this.panelActionArea.Controls.Add(this.actionArea);
            this.panelActionArea.Location = new System.Drawing.Point(0, 700);
            this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
            //
            // actionArea
            //
            this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancelApply;
            this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
            this.actionArea.DefaultButton = PrireLin.Frameworks.GUIBase.SessionAction.Apply;
            this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionArea.Location = new System.Drawing.Point(0, 0);
            this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
            this.actionArea.Name = "actionArea";
            this.actionArea.Size = new System.Drawing.Size(1024, 45);
            this.actionArea.TabIndex = 0;
            //
            // taskpaneNavigation
            //
            this.taskpaneNavigation.AutoScroll = true;
            this.taskpaneNavigation.AutoScrollMargin = new System.Drawing.Size(12, 12);
            this.taskpaneNavigation.Dock = System.Windows.Forms.DockStyle.Left;
            this.taskpaneNavigation.Expandos.AddRange(new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando[] {
                                                                                                                            this.expandoMenu});
            this.taskpaneNavigation.Location = new System.Drawing.Point(0, 0);
            this.taskpaneNavigation.Name = "taskpaneNavigation";
            this.taskpaneNavigation.Size = new System.Drawing.Size(191, 605);
            this.taskpaneNavigation.TabIndex = 0;
            //
            // expandoMenu
            //
            this.expandoMenu.AutoLayout = true;
            this.expandoMenu.CanCollapse = false;
            this.expandoMenu.Location = new System.Drawing.Point(12, 12);
            this.expandoMenu.Name = "expandoMenu";
            this.expandoMenu.Size = new System.Drawing.Size(167, 44);
            this.expandoMenu.SizeMode = PrireLin.Components.GUI.NativeControls.XPExplorerBar.ExpandoSizeMode.AutoSize;
            this.expandoMenu.SpecialGroup = true;
            this.expandoMenu.TabIndex = 0;
            //
            // splitterMain
            //
            this.splitterMain.BackgroundStyle = PrireLin.Components.GUI.NativeControls.CollapsibleSplitterBackground.Gradient;
            this.splitterMain.Location = new System.Drawing.Point(191, 0);
            this.splitterMain.Name = "splitterMain";
            this.splitterMain.ShowArrows = true;
            this.splitterMain.Size = new System.Drawing.Size(5, 605);
            this.splitterMain.TabIndex = 1;
            this.splitterMain.TabStop = false;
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
            // panelBiChannel
            //
            this.panelBiChannel.AutoScroll = true;
            this.panelBiChannel.Controls.Add(this.panelBiChannelLayout);
            this.panelBiChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBiChannel.Location = new System.Drawing.Point(196, 0);
            this.panelBiChannel.Name = "panelBiChannel";
            this.panelBiChannel.Size = new System.Drawing.Size(826, 605);
            this.panelBiChannel.TabIndex = 2;
            this.panelBiChannel.Visible = false;
            //
            // panelBiChannelLayout
            //
            this.panelBiChannelLayout.AutoSize = true;
            this.panelBiChannelLayout.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelBiChannelLayout.Controls.Add(this.sectionBiChannelSimulation);
            this.panelBiChannelLayout.Controls.Add(this.sectionBiChannelOut);
            this.panelBiChannelLayout.Controls.Add(this.sectionBiChannelTargetMode);
            this.panelBiChannelLayout.Location = new System.Drawing.Point(8, 8);
            this.panelBiChannelLayout.Name = "panelBiChannelLayout";
            this.panelBiChannelLayout.Size = new System.Drawing.Size(600, 625);
            this.panelBiChannelLayout.TabIndex = 0;
            //
            // sectionBiChannelSimulation
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBiChannelSimulation, true);
            this.sectionBiChannelSimulation.AutoHide = true;
            this.sectionBiChannelSimulation.AutoSize = true;
            this.sectionBiChannelSimulation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.sectionBiChannelSimulation.Controls.Add(this.comboboxBiChSimulationSimulateFLimits);
            this.sectionBiChannelSimulation.Controls.Add(this.comboboxBiChSimulationSimulateFQuality);
            this.sectionBiChannelSimulation.Controls.Add(this.textboxBiChSimulationSimulateFValue);
            this.sectionBiChannelSimulation.Controls.Add(this.checkboxBiChSimulationSimulateFEnabled);
            this.sectionBiChannelSimulation.Controls.Add(this.comboboxBiChSimulationSimulateDLimits);
            this.sectionBiChannelSimulation.Controls.Add(this.comboboxBiChSimulationSimulateDQuality);
            this.sectionBiChannelSimulation.Controls.Add(this.textboxBiChSimulationSimulateDValue);
            this.sectionBiChannelSimulation.Controls.Add(this.checkboxBiChSimulationSimulateDEnabled);
            this.sectionBiChannelSimulation.Controls.Add(this.messageareaBiChSimulationAutoHint);
            this.sectionBiChannelSimulation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DIFB[i]");
            this.sectionBiChannelSimulation.DataPathValid = true;
            this.sectionBiChannelSimulation.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionBiChannelSimulation.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionBiChannelSimulation.Location = new System.Drawing.Point(0, 395);
            this.sectionBiChannelSimulation.Name = "sectionBiChannelSimulation";
            this.sectionBiChannelSimulation.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionBiChannelSimulation.RootPathProvider = this.dataPathProviderBiChannel;
            this.sectionBiChannelSimulation.Size = new System.Drawing.Size(600, 230);
            this.sectionBiChannelSimulation.TabIndex = 2;
            //
            // comboboxBiChSimulationSimulateFLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChSimulationSimulateFLimits, true);
            this.comboboxBiChSimulationSimulateFLimits.AutoSize = true;
            this.comboboxBiChSimulationSimulateFLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChSimulationSimulateFLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_F.Limits");
            this.comboboxBiChSimulationSimulateFLimits.DataPathValid = true;
            this.comboboxBiChSimulationSimulateFLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChSimulationSimulateFLimits.Location = new System.Drawing.Point(16, 189);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChSimulationSimulateFLimits, true);
            this.comboboxBiChSimulationSimulateFLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChSimulationSimulateFLimits.Name = "comboboxBiChSimulationSimulateFLimits";
            this.comboboxBiChSimulationSimulateFLimits.RootPathProvider = this.sectionBiChannelSimulation;
            this.comboboxBiChSimulationSimulateFLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChSimulationSimulateFLimits.TabIndex = 9;
            //
            // comboboxBiChSimulationSimulateFQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChSimulationSimulateFQuality, true);
            this.comboboxBiChSimulationSimulateFQuality.AutoSize = true;
            this.comboboxBiChSimulationSimulateFQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChSimulationSimulateFQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_F.Quality");
            this.comboboxBiChSimulationSimulateFQuality.DataPathValid = true;
            this.comboboxBiChSimulationSimulateFQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChSimulationSimulateFQuality.Location = new System.Drawing.Point(16, 164);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChSimulationSimulateFQuality, true);
            this.comboboxBiChSimulationSimulateFQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChSimulationSimulateFQuality.Name = "comboboxBiChSimulationSimulateFQuality";
            this.comboboxBiChSimulationSimulateFQuality.RootPathProvider = this.sectionBiChannelSimulation;
            this.comboboxBiChSimulationSimulateFQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChSimulationSimulateFQuality.TabIndex = 8;
            //
            // textboxBiChSimulationSimulateFValue
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChSimulationSimulateFValue, true);
            this.textboxBiChSimulationSimulateFValue.AutoSize = true;
            this.textboxBiChSimulationSimulateFValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_F.Value");
            this.textboxBiChSimulationSimulateFValue.DataPathValid = true;
            this.textboxBiChSimulationSimulateFValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxBiChSimulationSimulateFValue.Location = new System.Drawing.Point(16, 140);
            this.guiManager.SetManagedByGuiFramework(this.textboxBiChSimulationSimulateFValue, true);
            this.textboxBiChSimulationSimulateFValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textboxBiChSimulationSimulateFValue.Name = "textboxBiChSimulationSimulateFValue";
            this.textboxBiChSimulationSimulateFValue.RootPathProvider = this.sectionBiChannelSimulation;
            this.textboxBiChSimulationSimulateFValue.Size = new System.Drawing.Size(568, 20);
            this.textboxBiChSimulationSimulateFValue.TabIndex = 7;
            this.textboxBiChSimulationSimulateFValue.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            //
            // checkboxBiChSimulationSimulateFEnabled
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBiChSimulationSimulateFEnabled, true);
            this.checkboxBiChSimulationSimulateFEnabled.AutoSize = true;
            this.checkboxBiChSimulationSimulateFEnabled.CheckboxOptions.Size = new System.Drawing.Size(386, 14);
            this.checkboxBiChSimulationSimulateFEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_F.Enabled");
            this.checkboxBiChSimulationSimulateFEnabled.DataPathValid = true;
            this.checkboxBiChSimulationSimulateFEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBiChSimulationSimulateFEnabled.Location = new System.Drawing.Point(16, 120);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBiChSimulationSimulateFEnabled, true);
            this.checkboxBiChSimulationSimulateFEnabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxBiChSimulationSimulateFEnabled.Name = "checkboxBiChSimulationSimulateFEnabled";
            this.checkboxBiChSimulationSimulateFEnabled.RootPathProvider = this.sectionBiChannelSimulation;
            this.checkboxBiChSimulationSimulateFEnabled.Size = new System.Drawing.Size(568, 16);
            this.checkboxBiChSimulationSimulateFEnabled.TabIndex = 6;
            //
            // comboboxBiChSimulationSimulateDLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChSimulationSimulateDLimits, true);
            this.comboboxBiChSimulationSimulateDLimits.AutoSize = true;
            this.comboboxBiChSimulationSimulateDLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChSimulationSimulateDLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_D.Limits");
            this.comboboxBiChSimulationSimulateDLimits.DataPathValid = true;
            this.comboboxBiChSimulationSimulateDLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChSimulationSimulateDLimits.Location = new System.Drawing.Point(16, 95);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChSimulationSimulateDLimits, true);
            this.comboboxBiChSimulationSimulateDLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChSimulationSimulateDLimits.Name = "comboboxBiChSimulationSimulateDLimits";
            this.comboboxBiChSimulationSimulateDLimits.RootPathProvider = this.sectionBiChannelSimulation;
            this.comboboxBiChSimulationSimulateDLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChSimulationSimulateDLimits.TabIndex = 5;
            //
            // comboboxBiChSimulationSimulateDQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChSimulationSimulateDQuality, true);
            this.comboboxBiChSimulationSimulateDQuality.AutoSize = true;
            this.comboboxBiChSimulationSimulateDQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChSimulationSimulateDQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_D.Quality");
            this.comboboxBiChSimulationSimulateDQuality.DataPathValid = true;
            this.comboboxBiChSimulationSimulateDQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChSimulationSimulateDQuality.Location = new System.Drawing.Point(16, 70);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChSimulationSimulateDQuality, true);
            this.comboboxBiChSimulationSimulateDQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChSimulationSimulateDQuality.Name = "comboboxBiChSimulationSimulateDQuality";
            this.comboboxBiChSimulationSimulateDQuality.RootPathProvider = this.sectionBiChannelSimulation;
            this.comboboxBiChSimulationSimulateDQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChSimulationSimulateDQuality.TabIndex = 4;
            //
            // textboxBiChSimulationSimulateDValue
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChSimulationSimulateDValue, true);
            this.textboxBiChSimulationSimulateDValue.AutoSize = true;
            this.textboxBiChSimulationSimulateDValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_D.Value");
            this.textboxBiChSimulationSimulateDValue.DataPathValid = true;
            this.textboxBiChSimulationSimulateDValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxBiChSimulationSimulateDValue.Location = new System.Drawing.Point(16, 46);
            this.guiManager.SetManagedByGuiFramework(this.textboxBiChSimulationSimulateDValue, true);
            this.textboxBiChSimulationSimulateDValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textboxBiChSimulationSimulateDValue.Name = "textboxBiChSimulationSimulateDValue";
            this.textboxBiChSimulationSimulateDValue.RootPathProvider = this.sectionBiChannelSimulation;
            this.textboxBiChSimulationSimulateDValue.Size = new System.Drawing.Size(568, 20);
            this.textboxBiChSimulationSimulateDValue.TabIndex = 3;
            this.textboxBiChSimulationSimulateDValue.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            //
            // checkboxBiChSimulationSimulateDEnabled
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxBiChSimulationSimulateDEnabled, true);
            this.checkboxBiChSimulationSimulateDEnabled.AutoSize = true;
            this.checkboxBiChSimulationSimulateDEnabled.CheckboxOptions.Size = new System.Drawing.Size(386, 14);
            this.checkboxBiChSimulationSimulateDEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_D.Enabled");
            this.checkboxBiChSimulationSimulateDEnabled.DataPathValid = true;
            this.checkboxBiChSimulationSimulateDEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxBiChSimulationSimulateDEnabled.Location = new System.Drawing.Point(16, 26);
            this.guiManager.SetManagedByGuiFramework(this.checkboxBiChSimulationSimulateDEnabled, true);
            this.checkboxBiChSimulationSimulateDEnabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxBiChSimulationSimulateDEnabled.Name = "checkboxBiChSimulationSimulateDEnabled";
            this.checkboxBiChSimulationSimulateDEnabled.RootPathProvider = this.sectionBiChannelSimulation;
            this.checkboxBiChSimulationSimulateDEnabled.Size = new System.Drawing.Size(568, 16);
            this.checkboxBiChSimulationSimulateDEnabled.TabIndex = 2;
            //
            // messageareaBiChSimulationAutoHint
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaBiChSimulationAutoHint, true);
            this.messageareaBiChSimulationAutoHint.AutoSize = true;
            this.messageareaBiChSimulationAutoHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.messageareaBiChSimulationAutoHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaBiChSimulationAutoHint.Location = new System.Drawing.Point(16, 10);
            this.messageareaBiChSimulationAutoHint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.messageareaBiChSimulationAutoHint.Name = "messageareaBiChSimulationAutoHint";
            this.messageareaBiChSimulationAutoHint.Size = new System.Drawing.Size(568, 0);
            this.messageareaBiChSimulationAutoHint.TabIndex = 1;
            //
            // sectionBiChannelOut
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBiChannelOut, true);
            this.sectionBiChannelOut.AutoSize = true;
            this.sectionBiChannelOut.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.sectionBiChannelOut.Controls.Add(this.comboboxBiChOutOutCLimits);
            this.sectionBiChannelOut.Controls.Add(this.comboboxBiChOutOutCQuality);
            this.sectionBiChannelOut.Controls.Add(this.labelBiChOutOutCStatus);
            this.sectionBiChannelOut.Controls.Add(this.textboxBiChOutOutCValue);
            this.sectionBiChannelOut.Controls.Add(this.comboboxBiChOutOutFLimits);
            this.sectionBiChannelOut.Controls.Add(this.comboboxBiChOutOutFQuality);
            this.sectionBiChannelOut.Controls.Add(this.labelBiChOutOutFStatus);
            this.sectionBiChannelOut.Controls.Add(this.textboxBiChOutOutFValue);
            this.sectionBiChannelOut.Controls.Add(this.comboboxBiChOutOutDLimits);
            this.sectionBiChannelOut.Controls.Add(this.comboboxBiChOutOutDQuality);
            this.sectionBiChannelOut.Controls.Add(this.labelBiChOutOutDStatus);
            this.sectionBiChannelOut.Controls.Add(this.textboxBiChOutOutDValue);
            this.sectionBiChannelOut.Controls.Add(this.messageareaBiChOutManualHint);
            this.sectionBiChannelOut.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DIFB[i]");
            this.sectionBiChannelOut.DataPathValid = true;
            this.sectionBiChannelOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionBiChannelOut.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionBiChannelOut.Location = new System.Drawing.Point(0, 71);
            this.sectionBiChannelOut.Name = "sectionBiChannelOut";
            this.sectionBiChannelOut.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionBiChannelOut.RootPathProvider = this.dataPathProviderBiChannel;
            this.sectionBiChannelOut.Size = new System.Drawing.Size(600, 324);
            this.sectionBiChannelOut.TabIndex = 1;
            //
            // comboboxBiChOutOutCLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChOutOutCLimits, true);
            this.comboboxBiChOutOutCLimits.AutoSize = true;
            this.comboboxBiChOutOutCLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChOutOutCLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_C.Limits");
            this.comboboxBiChOutOutCLimits.DataPathValid = true;
            this.comboboxBiChOutOutCLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChOutOutCLimits.Location = new System.Drawing.Point(16, 283);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChOutOutCLimits, true);
            this.comboboxBiChOutOutCLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChOutOutCLimits.Name = "comboboxBiChOutOutCLimits";
            this.comboboxBiChOutOutCLimits.RootPathProvider = this.sectionBiChannelOut;
            this.comboboxBiChOutOutCLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChOutOutCLimits.TabIndex = 13;
            //
            // comboboxBiChOutOutCQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChOutOutCQuality, true);
            this.comboboxBiChOutOutCQuality.AutoSize = true;
            this.comboboxBiChOutOutCQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChOutOutCQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_C.Quality");
            this.comboboxBiChOutOutCQuality.DataPathValid = true;
            this.comboboxBiChOutOutCQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChOutOutCQuality.Location = new System.Drawing.Point(16, 258);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChOutOutCQuality, true);
            this.comboboxBiChOutOutCQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChOutOutCQuality.Name = "comboboxBiChOutOutCQuality";
            this.comboboxBiChOutOutCQuality.RootPathProvider = this.sectionBiChannelOut;
            this.comboboxBiChOutOutCQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChOutOutCQuality.TabIndex = 12;
            //
            // labelBiChOutOutCStatus
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChOutOutCStatus, true);
            this.labelBiChOutOutCStatus.AutoSize = true;
            this.labelBiChOutOutCStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_C.StatusAutoModeOnly");
            this.labelBiChOutOutCStatus.DataPathValid = true;
            this.labelBiChOutOutCStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChOutOutCStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutOutCStatus.Location = new System.Drawing.Point(16, 238);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChOutOutCStatus, true);
            this.labelBiChOutOutCStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChOutOutCStatus.Name = "labelBiChOutOutCStatus";
            this.labelBiChOutOutCStatus.RootPathProvider = this.sectionBiChannelOut;
            this.labelBiChOutOutCStatus.Size = new System.Drawing.Size(568, 16);
            this.labelBiChOutOutCStatus.TabIndex = 11;
            //
            // textboxBiChOutOutCValue
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChOutOutCValue, true);
            this.textboxBiChOutOutCValue.AutoSize = true;
            this.textboxBiChOutOutCValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_C.Value");
            this.textboxBiChOutOutCValue.DataPathValid = true;
            this.textboxBiChOutOutCValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxBiChOutOutCValue.Location = new System.Drawing.Point(16, 214);
            this.guiManager.SetManagedByGuiFramework(this.textboxBiChOutOutCValue, true);
            this.textboxBiChOutOutCValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textboxBiChOutOutCValue.Name = "textboxBiChOutOutCValue";
            this.textboxBiChOutOutCValue.RootPathProvider = this.sectionBiChannelOut;
            this.textboxBiChOutOutCValue.Size = new System.Drawing.Size(568, 20);
            this.textboxBiChOutOutCValue.TabIndex = 10;
            this.textboxBiChOutOutCValue.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            //
            // comboboxBiChOutOutFLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChOutOutFLimits, true);
            this.comboboxBiChOutOutFLimits.AutoSize = true;
            this.comboboxBiChOutOutFLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChOutOutFLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Limits");
            this.comboboxBiChOutOutFLimits.DataPathValid = true;
            this.comboboxBiChOutOutFLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChOutOutFLimits.Location = new System.Drawing.Point(16, 189);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChOutOutFLimits, true);
            this.comboboxBiChOutOutFLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChOutOutFLimits.Name = "comboboxBiChOutOutFLimits";
            this.comboboxBiChOutOutFLimits.RootPathProvider = this.sectionBiChannelOut;
            this.comboboxBiChOutOutFLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChOutOutFLimits.TabIndex = 9;
            //
            // comboboxBiChOutOutFQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChOutOutFQuality, true);
            this.comboboxBiChOutOutFQuality.AutoSize = true;
            this.comboboxBiChOutOutFQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChOutOutFQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Quality");
            this.comboboxBiChOutOutFQuality.DataPathValid = true;
            this.comboboxBiChOutOutFQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChOutOutFQuality.Location = new System.Drawing.Point(16, 164);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChOutOutFQuality, true);
            this.comboboxBiChOutOutFQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChOutOutFQuality.Name = "comboboxBiChOutOutFQuality";
            this.comboboxBiChOutOutFQuality.RootPathProvider = this.sectionBiChannelOut;
            this.comboboxBiChOutOutFQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChOutOutFQuality.TabIndex = 8;
            //
            // labelBiChOutOutFStatus
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChOutOutFStatus, true);
            this.labelBiChOutOutFStatus.AutoSize = true;
            this.labelBiChOutOutFStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.StatusAutoModeOnly");
            this.labelBiChOutOutFStatus.DataPathValid = true;
            this.labelBiChOutOutFStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChOutOutFStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutOutFStatus.Location = new System.Drawing.Point(16, 144);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChOutOutFStatus, true);
            this.labelBiChOutOutFStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChOutOutFStatus.Name = "labelBiChOutOutFStatus";
            this.labelBiChOutOutFStatus.RootPathProvider = this.sectionBiChannelOut;
            this.labelBiChOutOutFStatus.Size = new System.Drawing.Size(568, 16);
            this.labelBiChOutOutFStatus.TabIndex = 7;
            //
            // textboxBiChOutOutFValue
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChOutOutFValue, true);
            this.textboxBiChOutOutFValue.AutoSize = true;
            this.textboxBiChOutOutFValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Value");
            this.textboxBiChOutOutFValue.DataPathValid = true;
            this.textboxBiChOutOutFValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxBiChOutOutFValue.Location = new System.Drawing.Point(16, 120);
            this.guiManager.SetManagedByGuiFramework(this.textboxBiChOutOutFValue, true);
            this.textboxBiChOutOutFValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textboxBiChOutOutFValue.Name = "textboxBiChOutOutFValue";
            this.textboxBiChOutOutFValue.RootPathProvider = this.sectionBiChannelOut;
            this.textboxBiChOutOutFValue.Size = new System.Drawing.Size(568, 20);
            this.textboxBiChOutOutFValue.TabIndex = 6;
            this.textboxBiChOutOutFValue.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            //
            // comboboxBiChOutOutDLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChOutOutDLimits, true);
            this.comboboxBiChOutOutDLimits.AutoSize = true;
            this.comboboxBiChOutOutDLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChOutOutDLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Limits");
            this.comboboxBiChOutOutDLimits.DataPathValid = true;
            this.comboboxBiChOutOutDLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChOutOutDLimits.Location = new System.Drawing.Point(16, 95);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChOutOutDLimits, true);
            this.comboboxBiChOutOutDLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChOutOutDLimits.Name = "comboboxBiChOutOutDLimits";
            this.comboboxBiChOutOutDLimits.RootPathProvider = this.sectionBiChannelOut;
            this.comboboxBiChOutOutDLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChOutOutDLimits.TabIndex = 5;
            //
            // comboboxBiChOutOutDQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChOutOutDQuality, true);
            this.comboboxBiChOutOutDQuality.AutoSize = true;
            this.comboboxBiChOutOutDQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChOutOutDQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Quality");
            this.comboboxBiChOutOutDQuality.DataPathValid = true;
            this.comboboxBiChOutOutDQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChOutOutDQuality.Location = new System.Drawing.Point(16, 70);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChOutOutDQuality, true);
            this.comboboxBiChOutOutDQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChOutOutDQuality.Name = "comboboxBiChOutOutDQuality";
            this.comboboxBiChOutOutDQuality.RootPathProvider = this.sectionBiChannelOut;
            this.comboboxBiChOutOutDQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChOutOutDQuality.TabIndex = 4;
            //
            // labelBiChOutOutDStatus
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChOutOutDStatus, true);
            this.labelBiChOutOutDStatus.AutoSize = true;
            this.labelBiChOutOutDStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.StatusAutoModeOnly");
            this.labelBiChOutOutDStatus.DataPathValid = true;
            this.labelBiChOutOutDStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChOutOutDStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChOutOutDStatus.Location = new System.Drawing.Point(16, 50);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChOutOutDStatus, true);
            this.labelBiChOutOutDStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChOutOutDStatus.Name = "labelBiChOutOutDStatus";
            this.labelBiChOutOutDStatus.RootPathProvider = this.sectionBiChannelOut;
            this.labelBiChOutOutDStatus.Size = new System.Drawing.Size(568, 16);
            this.labelBiChOutOutDStatus.TabIndex = 3;
            //
            // textboxBiChOutOutDValue
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxBiChOutOutDValue, true);
            this.textboxBiChOutOutDValue.AutoSize = true;
            this.textboxBiChOutOutDValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Value");
            this.textboxBiChOutOutDValue.DataPathValid = true;
            this.textboxBiChOutOutDValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxBiChOutOutDValue.Location = new System.Drawing.Point(16, 26);
            this.guiManager.SetManagedByGuiFramework(this.textboxBiChOutOutDValue, true);
            this.textboxBiChOutOutDValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textboxBiChOutOutDValue.Name = "textboxBiChOutOutDValue";
            this.textboxBiChOutOutDValue.RootPathProvider = this.sectionBiChannelOut;
            this.textboxBiChOutOutDValue.Size = new System.Drawing.Size(568, 20);
            this.textboxBiChOutOutDValue.TabIndex = 2;
            this.textboxBiChOutOutDValue.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            //
            // messageareaBiChOutManualHint
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaBiChOutManualHint, true);
            this.messageareaBiChOutManualHint.AutoSize = true;
            this.messageareaBiChOutManualHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.messageareaBiChOutManualHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaBiChOutManualHint.Location = new System.Drawing.Point(16, 10);
            this.messageareaBiChOutManualHint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.messageareaBiChOutManualHint.Name = "messageareaBiChOutManualHint";
            this.messageareaBiChOutManualHint.Size = new System.Drawing.Size(568, 0);
            this.messageareaBiChOutManualHint.TabIndex = 1;
            this.messageareaBiChOutManualHint.Visible = false;
            //
            // sectionBiChannelTargetMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionBiChannelTargetMode, true);
            this.sectionBiChannelTargetMode.AutoSize = true;
            this.sectionBiChannelTargetMode.Controls.Add(this.labelBiChTargetModeActualMode);
            this.sectionBiChannelTargetMode.Controls.Add(this.comboboxBiChTargetModeTargetMode);
            this.sectionBiChannelTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DIFB[i]");
            this.sectionBiChannelTargetMode.DataPathValid = true;
            this.sectionBiChannelTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionBiChannelTargetMode.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionBiChannelTargetMode.Location = new System.Drawing.Point(0, 0);
            this.sectionBiChannelTargetMode.Name = "sectionBiChannelTargetMode";
            this.sectionBiChannelTargetMode.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionBiChannelTargetMode.RootPathProvider = this.dataPathProviderBiChannel;
            this.sectionBiChannelTargetMode.Size = new System.Drawing.Size(600, 71);
            this.sectionBiChannelTargetMode.TabIndex = 0;
            //
            // labelBiChTargetModeActualMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelBiChTargetModeActualMode, true);
            this.labelBiChTargetModeActualMode.AutoSize = true;
            this.labelBiChTargetModeActualMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.MODE_BLK.Actual");
            this.labelBiChTargetModeActualMode.DataPathValid = true;
            this.labelBiChTargetModeActualMode.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
            this.labelBiChTargetModeActualMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBiChTargetModeActualMode.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelBiChTargetModeActualMode.Location = new System.Drawing.Point(16, 35);
            this.guiManager.SetManagedByGuiFramework(this.labelBiChTargetModeActualMode, true);
            this.labelBiChTargetModeActualMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBiChTargetModeActualMode.Name = "labelBiChTargetModeActualMode";
            this.labelBiChTargetModeActualMode.RootPathProvider = this.sectionBiChannelTargetMode;
            this.labelBiChTargetModeActualMode.Size = new System.Drawing.Size(568, 16);
            this.labelBiChTargetModeActualMode.TabIndex = 2;
            this.labelBiChTargetModeActualMode.ValueChanged += new System.EventHandler(this.labelBiChTargetModeActualMode_ValueChanged);
            //
            // comboboxBiChTargetModeTargetMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxBiChTargetModeTargetMode, true);
            this.comboboxBiChTargetModeTargetMode.AutoSize = true;
            this.comboboxBiChTargetModeTargetMode.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxBiChTargetModeTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
            this.comboboxBiChTargetModeTargetMode.DataPathValid = true;
            this.comboboxBiChTargetModeTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxBiChTargetModeTargetMode.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxBiChTargetModeTargetMode, true);
            this.comboboxBiChTargetModeTargetMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxBiChTargetModeTargetMode.Name = "comboboxBiChTargetModeTargetMode";
            this.comboboxBiChTargetModeTargetMode.RootPathProvider = this.sectionBiChannelTargetMode;
            this.comboboxBiChTargetModeTargetMode.Size = new System.Drawing.Size(568, 21);
            this.comboboxBiChTargetModeTargetMode.TabIndex = 1;
            this.comboboxBiChTargetModeTargetMode.ValueChanged += new System.EventHandler(this.labelBiChTargetModeActualMode_ValueChanged);
            //
            // panelVcChannel
            //
            this.panelVcChannel.AutoScroll = true;
            this.panelVcChannel.Controls.Add(this.panelVcChannelLayout);
            this.panelVcChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelVcChannel.Location = new System.Drawing.Point(196, 0);
            this.panelVcChannel.Name = "panelVcChannel";
            this.panelVcChannel.Size = new System.Drawing.Size(826, 605);
            this.panelVcChannel.TabIndex = 3;
            this.panelVcChannel.Visible = false;
            //
            // panelVcChannelLayout
            //
            this.panelVcChannelLayout.AutoSize = true;
            this.panelVcChannelLayout.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.panelVcChannelLayout.Controls.Add(this.sectionVcChSimulation);
            this.panelVcChannelLayout.Controls.Add(this.sectionVcChOut);
            this.panelVcChannelLayout.Controls.Add(this.sectionVcChTargetMode);
            this.panelVcChannelLayout.Location = new System.Drawing.Point(8, 8);
            this.panelVcChannelLayout.Name = "panelVcChannelLayout";
            this.panelVcChannelLayout.Size = new System.Drawing.Size(600, 494);
            this.panelVcChannelLayout.TabIndex = 0;
            //
            // sectionVcChSimulation
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChSimulation, true);
            this.sectionVcChSimulation.AutoSize = true;
            this.sectionVcChSimulation.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.sectionVcChSimulation.Controls.Add(this.comboboxVcChSimulationLimits);
            this.sectionVcChSimulation.Controls.Add(this.comboboxVcChSimulationQuality);
            this.sectionVcChSimulation.Controls.Add(this.templateVcChSimulationSensor2);
            this.sectionVcChSimulation.Controls.Add(this.templateVcChSimulationSensor1);
            this.sectionVcChSimulation.Controls.Add(this.comboboxVcChSimulationPosition);
            this.sectionVcChSimulation.Controls.Add(this.checkboxVcChSimulationEnabled);
            this.sectionVcChSimulation.Controls.Add(this.messageareaVcChSimulationAutoHint);
            this.sectionVcChSimulation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
            this.sectionVcChSimulation.DataPathValid = true;
            this.sectionVcChSimulation.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChSimulation.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChSimulation.Location = new System.Drawing.Point(0, 207);
            this.sectionVcChSimulation.Name = "sectionVcChSimulation";
            this.sectionVcChSimulation.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionVcChSimulation.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChSimulation.Size = new System.Drawing.Size(600, 287);
            this.sectionVcChSimulation.TabIndex = 2;
            //
            // comboboxVcChSimulationLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChSimulationLimits, true);
            this.comboboxVcChSimulationLimits.AutoSize = true;
            this.comboboxVcChSimulationLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxVcChSimulationLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Limits");
            this.comboboxVcChSimulationLimits.DataPathValid = true;
            this.comboboxVcChSimulationLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxVcChSimulationLimits.Location = new System.Drawing.Point(16, 246);
            this.guiManager.SetManagedByGuiFramework(this.comboboxVcChSimulationLimits, true);
            this.comboboxVcChSimulationLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxVcChSimulationLimits.Name = "comboboxVcChSimulationLimits";
            this.comboboxVcChSimulationLimits.RootPathProvider = this.sectionVcChSimulation;
            this.comboboxVcChSimulationLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxVcChSimulationLimits.TabIndex = 7;
            //
            // comboboxVcChSimulationQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChSimulationQuality, true);
            this.comboboxVcChSimulationQuality.AutoSize = true;
            this.comboboxVcChSimulationQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxVcChSimulationQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Quality");
            this.comboboxVcChSimulationQuality.DataPathValid = true;
            this.comboboxVcChSimulationQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxVcChSimulationQuality.Location = new System.Drawing.Point(16, 221);
            this.guiManager.SetManagedByGuiFramework(this.comboboxVcChSimulationQuality, true);
            this.comboboxVcChSimulationQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxVcChSimulationQuality.Name = "comboboxVcChSimulationQuality";
            this.comboboxVcChSimulationQuality.RootPathProvider = this.sectionVcChSimulation;
            this.comboboxVcChSimulationQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxVcChSimulationQuality.TabIndex = 6;
            //
            // templateVcChSimulationSensor2
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateVcChSimulationSensor2, true);
            this.templateVcChSimulationSensor2.AutoSize = true;
            this.templateVcChSimulationSensor2.Controls.Add(this.checkboxVcChSimulationSensor2LeadBreak);
            this.templateVcChSimulationSensor2.Controls.Add(this.checkboxVcChSimulationSensor2ShortCircuit);
            this.templateVcChSimulationSensor2.Controls.Add(this.checkboxVcChSimulationSensor2State);
            this.templateVcChSimulationSensor2.DataPathValid = true;
            this.templateVcChSimulationSensor2.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateVcChSimulationSensor2.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor2Label");
            this.templateVcChSimulationSensor2.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.templateVcChSimulationSensor2.Location = new System.Drawing.Point(16, 146);
            this.guiManager.SetManagedByGuiFramework(this.templateVcChSimulationSensor2, true);
            this.templateVcChSimulationSensor2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.templateVcChSimulationSensor2.Name = "templateVcChSimulationSensor2";
            this.templateVcChSimulationSensor2.ObserveSubControlsDataState = true;
            this.templateVcChSimulationSensor2.RootPathProvider = this.sectionVcChSimulation;
            this.templateVcChSimulationSensor2.Size = new System.Drawing.Size(568, 63);
            this.templateVcChSimulationSensor2.TabIndex = 5;
            //
            // checkboxVcChSimulationSensor2LeadBreak
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationSensor2LeadBreak, true);
            this.checkboxVcChSimulationSensor2LeadBreak.AutoSize = true;
            this.checkboxVcChSimulationSensor2LeadBreak.CheckboxOptions.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor2LeadBreak.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            this.checkboxVcChSimulationSensor2LeadBreak.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor2LeadBreak");
            this.checkboxVcChSimulationSensor2LeadBreak.DataPathValid = true;
            this.checkboxVcChSimulationSensor2LeadBreak.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationSensor2LeadBreak.LabelSettings.Visible = false;
            this.checkboxVcChSimulationSensor2LeadBreak.Location = new System.Drawing.Point(182, 42);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationSensor2LeadBreak, true);
            this.checkboxVcChSimulationSensor2LeadBreak.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChSimulationSensor2LeadBreak.Name = "checkboxVcChSimulationSensor2LeadBreak";
            this.checkboxVcChSimulationSensor2LeadBreak.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.checkboxVcChSimulationSensor2LeadBreak.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationSensor2LeadBreak.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor2LeadBreak.TabIndex = 2;
            //
            // checkboxVcChSimulationSensor2ShortCircuit
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationSensor2ShortCircuit, true);
            this.checkboxVcChSimulationSensor2ShortCircuit.AutoSize = true;
            this.checkboxVcChSimulationSensor2ShortCircuit.CheckboxOptions.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor2ShortCircuit.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            this.checkboxVcChSimulationSensor2ShortCircuit.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor2ShortCircuit");
            this.checkboxVcChSimulationSensor2ShortCircuit.DataPathValid = true;
            this.checkboxVcChSimulationSensor2ShortCircuit.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationSensor2ShortCircuit.LabelSettings.Visible = false;
            this.checkboxVcChSimulationSensor2ShortCircuit.Location = new System.Drawing.Point(182, 21);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationSensor2ShortCircuit, true);
            this.checkboxVcChSimulationSensor2ShortCircuit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChSimulationSensor2ShortCircuit.Name = "checkboxVcChSimulationSensor2ShortCircuit";
            this.checkboxVcChSimulationSensor2ShortCircuit.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.checkboxVcChSimulationSensor2ShortCircuit.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationSensor2ShortCircuit.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor2ShortCircuit.TabIndex = 1;
            //
            // checkboxVcChSimulationSensor2State
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationSensor2State, true);
            this.checkboxVcChSimulationSensor2State.AutoSize = true;
            this.checkboxVcChSimulationSensor2State.CheckboxOptions.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor2State.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            this.checkboxVcChSimulationSensor2State.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor2State");
            this.checkboxVcChSimulationSensor2State.DataPathValid = true;
            this.checkboxVcChSimulationSensor2State.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationSensor2State.LabelSettings.Visible = false;
            this.checkboxVcChSimulationSensor2State.Location = new System.Drawing.Point(182, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationSensor2State, true);
            this.checkboxVcChSimulationSensor2State.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChSimulationSensor2State.Name = "checkboxVcChSimulationSensor2State";
            this.checkboxVcChSimulationSensor2State.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.checkboxVcChSimulationSensor2State.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationSensor2State.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor2State.TabIndex = 0;
            //
            // templateVcChSimulationSensor1
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.templateVcChSimulationSensor1, true);
            this.templateVcChSimulationSensor1.AutoSize = true;
            this.templateVcChSimulationSensor1.Controls.Add(this.checkboxVcChSimulationSensor1LeadBreak);
            this.templateVcChSimulationSensor1.Controls.Add(this.checkboxVcChSimulationSensor1ShortCircuit);
            this.templateVcChSimulationSensor1.Controls.Add(this.checkboxVcChSimulationSensor1State);
            this.templateVcChSimulationSensor1.DataPathValid = true;
            this.templateVcChSimulationSensor1.Dock = System.Windows.Forms.DockStyle.Top;
            this.templateVcChSimulationSensor1.LabelDataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor1Label");
            this.templateVcChSimulationSensor1.LineAlignment = PrireLin.Components.GUI.NativeControls.VerticalAlignment.Top;
            this.templateVcChSimulationSensor1.Location = new System.Drawing.Point(16, 79);
            this.guiManager.SetManagedByGuiFramework(this.templateVcChSimulationSensor1, true);
            this.templateVcChSimulationSensor1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.templateVcChSimulationSensor1.Name = "templateVcChSimulationSensor1";
            this.templateVcChSimulationSensor1.ObserveSubControlsDataState = true;
            this.templateVcChSimulationSensor1.RootPathProvider = this.sectionVcChSimulation;
            this.templateVcChSimulationSensor1.Size = new System.Drawing.Size(568, 63);
            this.templateVcChSimulationSensor1.TabIndex = 4;
            //
            // checkboxVcChSimulationSensor1LeadBreak
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationSensor1LeadBreak, true);
            this.checkboxVcChSimulationSensor1LeadBreak.AutoSize = true;
            this.checkboxVcChSimulationSensor1LeadBreak.CheckboxOptions.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor1LeadBreak.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            this.checkboxVcChSimulationSensor1LeadBreak.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor1LeadBreak");
            this.checkboxVcChSimulationSensor1LeadBreak.DataPathValid = true;
            this.checkboxVcChSimulationSensor1LeadBreak.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationSensor1LeadBreak.LabelSettings.Visible = false;
            this.checkboxVcChSimulationSensor1LeadBreak.Location = new System.Drawing.Point(182, 42);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationSensor1LeadBreak, true);
            this.checkboxVcChSimulationSensor1LeadBreak.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChSimulationSensor1LeadBreak.Name = "checkboxVcChSimulationSensor1LeadBreak";
            this.checkboxVcChSimulationSensor1LeadBreak.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.checkboxVcChSimulationSensor1LeadBreak.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationSensor1LeadBreak.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor1LeadBreak.TabIndex = 2;
            //
            // checkboxVcChSimulationSensor1ShortCircuit
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationSensor1ShortCircuit, true);
            this.checkboxVcChSimulationSensor1ShortCircuit.AutoSize = true;
            this.checkboxVcChSimulationSensor1ShortCircuit.CheckboxOptions.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor1ShortCircuit.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            this.checkboxVcChSimulationSensor1ShortCircuit.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor1ShortCircuit");
            this.checkboxVcChSimulationSensor1ShortCircuit.DataPathValid = true;
            this.checkboxVcChSimulationSensor1ShortCircuit.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationSensor1ShortCircuit.LabelSettings.Visible = false;
            this.checkboxVcChSimulationSensor1ShortCircuit.Location = new System.Drawing.Point(182, 21);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationSensor1ShortCircuit, true);
            this.checkboxVcChSimulationSensor1ShortCircuit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChSimulationSensor1ShortCircuit.Name = "checkboxVcChSimulationSensor1ShortCircuit";
            this.checkboxVcChSimulationSensor1ShortCircuit.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.checkboxVcChSimulationSensor1ShortCircuit.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationSensor1ShortCircuit.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor1ShortCircuit.TabIndex = 1;
            //
            // checkboxVcChSimulationSensor1State
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationSensor1State, true);
            this.checkboxVcChSimulationSensor1State.AutoSize = true;
            this.checkboxVcChSimulationSensor1State.CheckboxOptions.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor1State.CheckboxOptions.Text = PrireLin.Frameworks.GUIBase.CaptionStyle.None;
            this.checkboxVcChSimulationSensor1State.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Sensor1State");
            this.checkboxVcChSimulationSensor1State.DataPathValid = true;
            this.checkboxVcChSimulationSensor1State.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationSensor1State.LabelSettings.Visible = false;
            this.checkboxVcChSimulationSensor1State.Location = new System.Drawing.Point(182, 0);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationSensor1State, true);
            this.checkboxVcChSimulationSensor1State.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.checkboxVcChSimulationSensor1State.Name = "checkboxVcChSimulationSensor1State";
            this.checkboxVcChSimulationSensor1State.ParameterStateVisibility = PrireLin.Frameworks.GUIBase.ControlVisibility.Visible;
            this.checkboxVcChSimulationSensor1State.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationSensor1State.Size = new System.Drawing.Size(386, 17);
            this.checkboxVcChSimulationSensor1State.TabIndex = 0;
            //
            // comboboxVcChSimulationPosition
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChSimulationPosition, true);
            this.comboboxVcChSimulationPosition.AutoSize = true;
            this.comboboxVcChSimulationPosition.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxVcChSimulationPosition.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Position");
            this.comboboxVcChSimulationPosition.DataPathValid = true;
            this.comboboxVcChSimulationPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxVcChSimulationPosition.Location = new System.Drawing.Point(16, 54);
            this.guiManager.SetManagedByGuiFramework(this.comboboxVcChSimulationPosition, true);
            this.comboboxVcChSimulationPosition.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxVcChSimulationPosition.Name = "comboboxVcChSimulationPosition";
            this.comboboxVcChSimulationPosition.RootPathProvider = this.sectionVcChSimulation;
            this.comboboxVcChSimulationPosition.Size = new System.Drawing.Size(568, 21);
            this.comboboxVcChSimulationPosition.TabIndex = 3;
            //
            // checkboxVcChSimulationEnabled
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxVcChSimulationEnabled, true);
            this.checkboxVcChSimulationEnabled.AutoSize = true;
            this.checkboxVcChSimulationEnabled.CheckboxOptions.Size = new System.Drawing.Size(386, 14);
            this.checkboxVcChSimulationEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE_FB.Enabled");
            this.checkboxVcChSimulationEnabled.DataPathValid = true;
            this.checkboxVcChSimulationEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkboxVcChSimulationEnabled.Location = new System.Drawing.Point(16, 26);
            this.guiManager.SetManagedByGuiFramework(this.checkboxVcChSimulationEnabled, true);
            this.checkboxVcChSimulationEnabled.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.checkboxVcChSimulationEnabled.Name = "checkboxVcChSimulationEnabled";
            this.checkboxVcChSimulationEnabled.RootPathProvider = this.sectionVcChSimulation;
            this.checkboxVcChSimulationEnabled.Size = new System.Drawing.Size(568, 16);
            this.checkboxVcChSimulationEnabled.TabIndex = 2;
            //
            // messageareaVcChSimulationAutoHint
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaVcChSimulationAutoHint, true);
            this.messageareaVcChSimulationAutoHint.AutoSize = true;
            this.messageareaVcChSimulationAutoHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.messageareaVcChSimulationAutoHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaVcChSimulationAutoHint.Location = new System.Drawing.Point(16, 10);
            this.messageareaVcChSimulationAutoHint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.messageareaVcChSimulationAutoHint.Name = "messageareaVcChSimulationAutoHint";
            this.messageareaVcChSimulationAutoHint.Size = new System.Drawing.Size(568, 0);
            this.messageareaVcChSimulationAutoHint.TabIndex = 1;
            //
            // sectionVcChOut
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChOut, true);
            this.sectionVcChOut.AutoSize = true;
            this.sectionVcChOut.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.sectionVcChOut.Controls.Add(this.comboboxVcChOutOutDLimits);
            this.sectionVcChOut.Controls.Add(this.comboboxVcChOutOutDQuality);
            this.sectionVcChOut.Controls.Add(this.labelVcChOutOutDStatus);
            this.sectionVcChOut.Controls.Add(this.textboxVcChOutOutDValue);
            this.sectionVcChOut.Controls.Add(this.messageareaVcChOutManualHint);
            this.sectionVcChOut.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
            this.sectionVcChOut.DataPathValid = true;
            this.sectionVcChOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChOut.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChOut.Location = new System.Drawing.Point(0, 71);
            this.sectionVcChOut.Name = "sectionVcChOut";
            this.sectionVcChOut.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionVcChOut.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChOut.Size = new System.Drawing.Size(600, 136);
            this.sectionVcChOut.TabIndex = 1;
            //
            // comboboxVcChOutOutDLimits
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChOutOutDLimits, true);
            this.comboboxVcChOutOutDLimits.AutoSize = true;
            this.comboboxVcChOutOutDLimits.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxVcChOutOutDLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Limits");
            this.comboboxVcChOutOutDLimits.DataPathValid = true;
            this.comboboxVcChOutOutDLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxVcChOutOutDLimits.Location = new System.Drawing.Point(16, 95);
            this.guiManager.SetManagedByGuiFramework(this.comboboxVcChOutOutDLimits, true);
            this.comboboxVcChOutOutDLimits.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxVcChOutOutDLimits.Name = "comboboxVcChOutOutDLimits";
            this.comboboxVcChOutOutDLimits.RootPathProvider = this.sectionVcChOut;
            this.comboboxVcChOutOutDLimits.Size = new System.Drawing.Size(568, 21);
            this.comboboxVcChOutOutDLimits.TabIndex = 5;
            //
            // comboboxVcChOutOutDQuality
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChOutOutDQuality, true);
            this.comboboxVcChOutOutDQuality.AutoSize = true;
            this.comboboxVcChOutOutDQuality.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxVcChOutOutDQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Quality");
            this.comboboxVcChOutOutDQuality.DataPathValid = true;
            this.comboboxVcChOutOutDQuality.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxVcChOutOutDQuality.Location = new System.Drawing.Point(16, 70);
            this.guiManager.SetManagedByGuiFramework(this.comboboxVcChOutOutDQuality, true);
            this.comboboxVcChOutOutDQuality.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxVcChOutOutDQuality.Name = "comboboxVcChOutOutDQuality";
            this.comboboxVcChOutOutDQuality.RootPathProvider = this.sectionVcChOut;
            this.comboboxVcChOutOutDQuality.Size = new System.Drawing.Size(568, 21);
            this.comboboxVcChOutOutDQuality.TabIndex = 4;
            //
            // labelVcChOutOutDStatus
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChOutOutDStatus, true);
            this.labelVcChOutOutDStatus.AutoSize = true;
            this.labelVcChOutOutDStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.StatusAutoModeOnly");
            this.labelVcChOutOutDStatus.DataPathValid = true;
            this.labelVcChOutOutDStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChOutOutDStatus.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelVcChOutOutDStatus.Location = new System.Drawing.Point(16, 50);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChOutOutDStatus, true);
            this.labelVcChOutOutDStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelVcChOutOutDStatus.Name = "labelVcChOutOutDStatus";
            this.labelVcChOutOutDStatus.RootPathProvider = this.sectionVcChOut;
            this.labelVcChOutOutDStatus.Size = new System.Drawing.Size(568, 16);
            this.labelVcChOutOutDStatus.TabIndex = 3;
            //
            // textboxVcChOutOutDValue
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxVcChOutOutDValue, true);
            this.textboxVcChOutOutDValue.AutoSize = true;
            this.textboxVcChOutOutDValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT_D.Value");
            this.textboxVcChOutOutDValue.DataPathValid = true;
            this.textboxVcChOutOutDValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.textboxVcChOutOutDValue.Location = new System.Drawing.Point(16, 26);
            this.guiManager.SetManagedByGuiFramework(this.textboxVcChOutOutDValue, true);
            this.textboxVcChOutOutDValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textboxVcChOutOutDValue.Name = "textboxVcChOutOutDValue";
            this.textboxVcChOutOutDValue.RootPathProvider = this.sectionVcChOut;
            this.textboxVcChOutOutDValue.Size = new System.Drawing.Size(568, 20);
            this.textboxVcChOutOutDValue.TabIndex = 2;
            this.textboxVcChOutOutDValue.TextboxOptions.Size = new System.Drawing.Size(386, 20);
            //
            // messageareaVcChOutManualHint
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaVcChOutManualHint, true);
            this.messageareaVcChOutManualHint.AutoSize = true;
            this.messageareaVcChOutManualHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Height;
            this.messageareaVcChOutManualHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.messageareaVcChOutManualHint.Location = new System.Drawing.Point(16, 10);
            this.messageareaVcChOutManualHint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.messageareaVcChOutManualHint.Name = "messageareaVcChOutManualHint";
            this.messageareaVcChOutManualHint.Size = new System.Drawing.Size(568, 0);
            this.messageareaVcChOutManualHint.TabIndex = 1;
            this.messageareaVcChOutManualHint.Visible = false;
            //
            // sectionVcChTargetMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionVcChTargetMode, true);
            this.sectionVcChTargetMode.AutoSize = true;
            this.sectionVcChTargetMode.Controls.Add(this.labelVcChTargetModeActualMode);
            this.sectionVcChTargetMode.Controls.Add(this.comboboxVcChTargetModeTargetMode);
            this.sectionVcChTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("^[i].DOFunctionBlock[i]");
            this.sectionVcChTargetMode.DataPathValid = true;
            this.sectionVcChTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.sectionVcChTargetMode.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
            this.sectionVcChTargetMode.Location = new System.Drawing.Point(0, 0);
            this.sectionVcChTargetMode.Name = "sectionVcChTargetMode";
            this.sectionVcChTargetMode.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
            this.sectionVcChTargetMode.RootPathProvider = this.dataPathProviderVcChannel;
            this.sectionVcChTargetMode.Size = new System.Drawing.Size(600, 71);
            this.sectionVcChTargetMode.TabIndex = 0;
            //
            // labelVcChTargetModeActualMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelVcChTargetModeActualMode, true);
            this.labelVcChTargetModeActualMode.AutoSize = true;
            this.labelVcChTargetModeActualMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.MODE_BLK.Actual");
            this.labelVcChTargetModeActualMode.DataPathValid = true;
            this.labelVcChTargetModeActualMode.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
            this.labelVcChTargetModeActualMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelVcChTargetModeActualMode.LabelOptions.Size = new System.Drawing.Size(386, 13);
            this.labelVcChTargetModeActualMode.Location = new System.Drawing.Point(16, 35);
            this.guiManager.SetManagedByGuiFramework(this.labelVcChTargetModeActualMode, true);
            this.labelVcChTargetModeActualMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelVcChTargetModeActualMode.Name = "labelVcChTargetModeActualMode";
            this.labelVcChTargetModeActualMode.RootPathProvider = this.sectionVcChTargetMode;
            this.labelVcChTargetModeActualMode.Size = new System.Drawing.Size(568, 16);
            this.labelVcChTargetModeActualMode.TabIndex = 2;
            this.labelVcChTargetModeActualMode.ValueChanged += new System.EventHandler(this.labelVcChTargetModeActualMode_ValueChanged);
            //
            // comboboxVcChTargetModeTargetMode
            //
            this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxVcChTargetModeTargetMode, true);
            this.comboboxVcChTargetModeTargetMode.AutoSize = true;
            this.comboboxVcChTargetModeTargetMode.ComboboxOptions.Size = new System.Drawing.Size(386, 21);
            this.comboboxVcChTargetModeTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
            this.comboboxVcChTargetModeTargetMode.DataPathValid = true;
            this.comboboxVcChTargetModeTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboboxVcChTargetModeTargetMode.Location = new System.Drawing.Point(16, 10);
            this.guiManager.SetManagedByGuiFramework(this.comboboxVcChTargetModeTargetMode, true);
            this.comboboxVcChTargetModeTargetMode.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.comboboxVcChTargetModeTargetMode.Name = "comboboxVcChTargetModeTargetMode";
            this.comboboxVcChTargetModeTargetMode.RootPathProvider = this.sectionVcChTargetMode;
            this.comboboxVcChTargetModeTargetMode.Size = new System.Drawing.Size(568, 21);
            this.comboboxVcChTargetModeTargetMode.TabIndex = 1;
            this.comboboxVcChTargetModeTargetMode.ValueChanged += new System.EventHandler(this.labelVcChTargetModeActualMode_ValueChanged);
            //
            // nameMainForm
            //
            this.Name = "SimulateGui";
            this.panelIdentificationArea.ResumeLayout(false);
            this.panelIdentificationArea.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelActionArea.ResumeLayout(false);
            this.panelActionArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).EndInit();
            this.taskpaneNavigation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderBiChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataPathProviderVcChannel)).EndInit();
            this.panelBiChannel.ResumeLayout(false);
            this.panelBiChannel.PerformLayout();
            this.panelBiChannelLayout.ResumeLayout(false);
            this.panelBiChannelLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChannelSimulation)).EndInit();
            this.sectionBiChannelSimulation.ResumeLayout(false);
            this.sectionBiChannelSimulation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateFLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateFQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChSimulationSimulateFValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxBiChSimulationSimulateFEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateDLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChSimulationSimulateDQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChSimulationSimulateDValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxBiChSimulationSimulateDEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChannelOut)).EndInit();
            this.sectionBiChannelOut.ResumeLayout(false);
            this.sectionBiChannelOut.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutCLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutCQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutOutCStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChOutOutCValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutFLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutFQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutOutFStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChOutOutFValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutDLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChOutOutDQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChOutOutDStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxBiChOutOutDValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionBiChannelTargetMode)).EndInit();
            this.sectionBiChannelTargetMode.ResumeLayout(false);
            this.sectionBiChannelTargetMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelBiChTargetModeActualMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxBiChTargetModeTargetMode)).EndInit();
            this.panelVcChannel.ResumeLayout(false);
            this.panelVcChannel.PerformLayout();
            this.panelVcChannelLayout.ResumeLayout(false);
            this.panelVcChannelLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChSimulation)).EndInit();
            this.sectionVcChSimulation.ResumeLayout(false);
            this.sectionVcChSimulation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChSimulationLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChSimulationQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChSimulationSensor2)).EndInit();
            this.templateVcChSimulationSensor2.ResumeLayout(false);
            this.templateVcChSimulationSensor2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor2LeadBreak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor2ShortCircuit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor2State)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templateVcChSimulationSensor1)).EndInit();
            this.templateVcChSimulationSensor1.ResumeLayout(false);
            this.templateVcChSimulationSensor1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor1LeadBreak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor1ShortCircuit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationSensor1State)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChSimulationPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkboxVcChSimulationEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChOut)).EndInit();
            this.sectionVcChOut.ResumeLayout(false);
            this.sectionVcChOut.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChOutOutDLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChOutOutDQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChOutOutDStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textboxVcChOutOutDValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sectionVcChTargetMode)).EndInit();
            this.sectionVcChTargetMode.ResumeLayout(false);
            this.sectionVcChTargetMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelVcChTargetModeActualMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboboxVcChTargetModeTargetMode)).EndInit();
            #endregion
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #pragma warning restore 1591
    }
}
