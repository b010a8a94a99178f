/*
 * Connects the online form's task pane to its content views, its device command menu items and its
 * basic-setup wizard. Each task item's Tag holds a TaskitemData that pairs a view control with its
 * data path provider and, optionally, a fixed data path. A selection change is first cancelled and
 * the session is made unmodified through the interaction manager. UnmodifySessionComplete then
 * hides and invalidates every provider before it activates the chosen one and reselects the item.
 * Device commands are guarded by a session-state check and a confirmation dialog. The wizard
 * subscribes to setup values through its own observer and turns semicolon-separated cycle strings
 * into colored ranges bars, using the channel tags kept in biChannelTags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess;
using MessageLayout=PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout;
using PrireLin.DataTypes;
using MessageTemplate=PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate;

namespace Caltevia.Gui.Online
{
    public partial class OnlineGui : BaseForm
    {
        /// <summary>
        /// One color per BI channel, indexed by the zero-based channel number in UpdateRangesBar;
        /// InitializeTaskItems asserts that there are exactly 12 entries, one for each BI channel.
        /// </summary>
        private static readonly Color[] BiChannelColors = new Color[]
            {
                Color.LightSkyBlue,
                Color.LightGreen,
                Color.Navy,
                Color.Green,
                Color.Gold,
                Color.DarkRed,
                Color.Wheat,
                Color.OrangeRed,
                Color.Magenta,
                Color.DarkViolet,
                Color.MediumTurquoise,
                Color.LimeGreen
            };

        #region Construction

        /// <summary>
        /// Initializes the named task items of the task panel.
        /// </summary>
        private void InitializeTaskItems ()
        {
            // These two fixed task items pass no DataPath, so activating them leaves whatever path
            // their provider already holds.
            taskitemBasicDeviceSetup.Tag = new TaskitemData(wizardBasicDeviceSetup, dataPathProviderBasicDeviceSetupOverview);
            taskitemDevice.Tag = new TaskitemData(tabcontrolDevice, dataPathProviderDevice);

            DbC.Assert (this, BiChannelColors.Length == 12, "Defined number of BI channel colors does not match number of BI channels!");
            // Layout is suspended while the 16 channel items are added and their images are
            // replaced, and resumed only after the image loop.
            expandoMenu.SuspendLayout();
            // Each of the 12 BI items starts hidden with the text "-". All of them share
            // tabcontrolBiChannel and dataPathProviderBiChannel and differ only in the indexed
            // path DIXX[i], so one view serves every channel.
            biChTaskItems = new TaskItem[12];
            for (int i=0; i<biChTaskItems.Length; i++)
            {
                TaskItem item = new TaskItem();
                item.CanBeSelected = true;
                item.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
                item.Text = "-";
                item.Visible = false;
                item.Tag = new TaskitemData(tabcontrolBiChannel, dataPathProviderBiChannel, new DataPath (string.Format ("DIXX[{0}]", i)));
                biChTaskItems[i] = item;
                expandoMenu.Items.Add (item);
                // Client references 100+i (channel name) and 150+i (overall status) give 100..111
                // and 150..161, so an update's reference identifies both the channel and the kind
                // of value; the VC ranges 200..203 and 250..253 do not overlap these.
                observer.AddSubscription (100 + i, new DataPath (string.Format ("DIFB[{0}].TaggedChannelName", i)));
                observer.AddSubscription (150 + i, new DataPath ("PhysicalBlock.NE107_STATUS_ARRAY.BiChannels[" + i.ToString() + "].OverallStatus"));
            }
            // The four VC channel items follow the same pattern as the BI items, with their own
            // tab control, provider and indexed VCTB_DOFB path.
            vcChTaskItems = new TaskItem[4];
            for (int i=0; i<vcChTaskItems.Length; i++)
            {
                TaskItem item = new TaskItem();
                item.CanBeSelected = true;
                item.CustomSettings.SelectedFontDecoration = FontStyle.Bold;
                item.Text = "-";
                item.Visible = false;
                item.Tag = new TaskitemData(tabcontrolVcChannel, dataPathProviderVcChannel, new DataPath(string.Format("VCTB_DOFB[{0}]", i)));
                vcChTaskItems[i] = item;
                expandoMenu.Items.Add (item);
                observer.AddSubscription (200 + i, new DataPath (string.Format ("DOFunctionBlock[{0}].TaggedChannelName", i)));
                observer.AddSubscription (250 + i, new DataPath ("PhysicalBlock.NE107_STATUS_ARRAY.VcChannels[" + i.ToString() + "].OverallStatus"));
            }

            //workaround for removing the expando symbol at the right bottom of the taskitems
            Bitmap expandoSymbol = new Bitmap (12, 12);
            // Iterating expandoMenu.Controls reaches the fixed items as well as the 16 channel
            // items just added, and every one of them gets the same blank 12x12 bitmap.
            foreach (TaskItem item in expandoMenu.Controls)
            {
                item.CurrentSettings.SelectedImage = null;
                item.Image = expandoSymbol;
            }
            expandoMenu.ResumeLayout();

            //get informed if a different taskitem will be activated so that the session can be unmodified first
            taskpaneNavigation.BeforeAssignedControlSwitch += new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
            // Calling the handler directly with no previous item runs the normal
            // cancel-and-unmodify path. Because the previous item is null, taskItemChanged is
            // true, so the device view becomes the visible one once the session is confirmed.
            taskpaneNavigation_BeforeAssignedControlSwitch(this, new TaskItemSwitchEventArgs(null, taskitemDevice));   //set current datapath provider state
        }

        /// <summary>
        /// En/Disables the dataPathProvider of a site to suppress data acquisition from the server.
        /// Ensures that the session is unmodified and unchanged when the site will be activated.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void taskpaneNavigation_BeforeAssignedControlSwitch (object sender, TaskItemSwitchEventArgs e)
        {
            //switch back to old selection until unmodified session has been obtained
            e.Cancel = true;
            // The result arrives later through UnmodifySessionComplete, which reads this field. A
            // newer switch request made before that callback overwrites it.
            cachedTaskItemSwitchEventArgs = e;

            //ensure unmodified session
            interactionManager.EnsureUnmodifiedSessionOnViewSwitch(new SequenceResultDelegate(UnmodifySessionComplete));
        }

        /// <summary>
        /// When canContinue is false, nothing is changed, so the switch that was cancelled in the
        /// handler leaves the previous item selected.
        /// </summary>
        private void UnmodifySessionComplete(Boolean canContinue)
        {
            if (canContinue)
            {
                //Enable datapath provider after unmodified session has been ensured
                TaskitemData newTaskItemData = ((TaskitemData) cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Tag);

                // Observer registration stays suspended for the whole provider swap and is resumed
                // only after the new provider and view are set.
                guiManager.SuspendObserverRegistration(this);
                // The view is swapped only when the assigned control differs. For example, going
                // from the first BI channel to the fourth keeps tabcontrolBiChannel visible and
                // only changes the provider path from DIXX[0] to DIXX[3].
                bool taskItemChanged = ((cachedTaskItemSwitchEventArgs.TaskItem == null) || (((TaskitemData) cachedTaskItemSwitchEventArgs.TaskItem.Tag).AssignedControl != newTaskItemData.AssignedControl));
                if (taskItemChanged)
                {
                    // All four views are hidden and all four providers are marked invalid, so at
                    // most one provider is valid once the new one is enabled below.
                    panelContent.SuspendLayout();
                    //disable all dataPathProviders first, before activating the new one to avoid double-involvement of controls
                    wizardBasicDeviceSetup.Visible = false;
                    dataPathProviderBasicDeviceSetupOverview.DataPathValid = false;
                    tabcontrolDevice.Visible = false;
                    dataPathProviderDevice.DataPathValid = false;
                    tabcontrolBiChannel.Visible = false;
                    dataPathProviderBiChannel.DataPathValid = false;
                    tabcontrolVcChannel.Visible = false;
                    dataPathProviderVcChannel.DataPathValid = false;
                    // The action area is shown by default and hidden again only when the wizard
                    // task item is the new selection.
                    panelActionArea.Visible = true;
                }
                // A null DataPath keeps the provider's current path, which is how the fixed items
                // are activated.
                if (newTaskItemData.DataPath != null)
                {
                    newTaskItemData.DataPathProvider.DataPath = newTaskItemData.DataPath;
                }
                // The path is assigned before the provider is marked valid, so it becomes valid
                // with the new path already in place.
                newTaskItemData.DataPathProvider.DataPathValid = true;
                if (taskItemChanged)
                {
                    newTaskItemData.AssignedControl.Visible = true;
                    if (cachedTaskItemSwitchEventArgs.NewSelectedTaskItem == taskitemBasicDeviceSetup)
                    {
                        panelActionArea.Visible = false;
                    }
                    panelContent.ResumeLayout(true);
                }
                guiManager.ResumeObserverRegistration(this);

                //Set the cached TaskItem off focus while selecting the cachedTaskItem (after the unmodified session has been obtained) is in action.
                taskpaneNavigation.BeforeAssignedControlSwitch -= new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
                // The handler is detached around this assignment so that selecting the item from
                // code does not trigger another cancel-and-unmodify cycle; it is reattached right
                // afterwards.
                cachedTaskItemSwitchEventArgs.NewSelectedTaskItem.Selected = true;
                taskpaneNavigation.BeforeAssignedControlSwitch += new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
            }
        }

        /// <summary>
        /// Stored boxed in TaskItem.Tag and read back by casting in UnmodifySessionComplete.
        /// </summary>
        private struct TaskitemData
        {
            public Control AssignedControl;
            public IDataPathProvider DataPathProvider;
            public DataPath DataPath;    //if datapath is null it will not overwrite the file datapath that was set in the gui (e.g. if a special element within a list is acquired)

            /// <summary>
            /// dataPath defaults to null for task items whose provider keeps its own path.
            /// </summary>
            public TaskitemData(Control assignedControl, IDataPathProvider dataPathProvider, DataPath dataPath = null)
            {
                AssignedControl = assignedControl;
                DataPathProvider = dataPathProvider;
                DataPath = dataPath;
            }
        }

        /// <summary>
        /// Binds four menu items to PhysicalBlock command paths. The shared callbacks drive each
        /// item's visibility, enabled state and text. After each registration, the adapter is
        /// fetched through the executer's indexer and flagged as a virtual device parameter.
        /// </summary>
        private void InitializeDeviceActions()
        {
            commandExecuter.AddCommandExecutionControl(menuitemActivateWriteLock, new DataPath("PhysicalBlock.ActivateWriteLock"), toolbutton_CommandStateChanged, toolbutton_CommandPropertyChanged);
            CommandAdapter adapter = commandExecuter[menuitemActivateWriteLock];
            adapter.VirtualDeviceParameter = true;
            commandExecuter.AddCommandExecutionControl(menuitemRestart, new DataPath("PhysicalBlock.RestartDevice"), toolbutton_CommandStateChanged, toolbutton_CommandPropertyChanged);
            adapter = commandExecuter[menuitemRestart];
            adapter.VirtualDeviceParameter = true;
            commandExecuter.AddCommandExecutionControl(menuitemResetBusAddress, new DataPath("PhysicalBlock.ResetBusAddress"), toolbutton_CommandStateChanged, toolbutton_CommandPropertyChanged);
            adapter = commandExecuter[menuitemResetBusAddress];
            adapter.VirtualDeviceParameter = true;
            commandExecuter.AddCommandExecutionControl(menuitemResetToFactoryDefaults, new DataPath("PhysicalBlock.ResetToFactoryDefaults"), toolbutton_CommandStateChanged, toolbutton_CommandPropertyChanged);
            adapter = commandExecuter[menuitemResetToFactoryDefaults];
            adapter.VirtualDeviceParameter = true;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// The command object is cast with "as", so it is expected to be the ToolStripItem that was
        /// registered in InitializeDeviceActions.
        /// </summary>
        private void toolbutton_CommandStateChanged(Object commandObject, Boolean visible, Boolean enabled)
        {
            (commandObject as ToolStripItem).Visible = visible;
            (commandObject as ToolStripItem).Enabled = enabled;
        }

        /// <summary>
        /// Only the Help property changes the item; its value is a resource key whose looked-up
        /// string becomes the menu text.
        /// </summary>
        private void toolbutton_CommandPropertyChanged(Object commandObject, BaseSubscriptionID id, LocalizedStringValue value)
        {
            if (id == BaseSubscriptionID.Help)
            {
                (commandObject as ToolStripItem).Text = resourceManagerProvider.ResourceManager.GetString(value.Value);
            }
        }

        /// <summary>
        /// Order of checks: the session must be unmodified first; then every action except write
        /// lock needs a Yes in a confirmation whose default button is No; write lock runs at once.
        /// Only the bus address reset passes a completion callback.
        /// </summary>
        private void menuitemDeviceAction_Click(object sender, EventArgs e)
        {
            ToolStripItem tsmenuitem = sender as ToolStripItem;

            //prior to calling any command the session must not be modified
            if (!EnsureUnmodifiedSession(tsmenuitem.Text))
            {
                return;
            }

            if (sender != menuitemActivateWriteLock)
                interactionManager.ShowFdtMessageBoxSure(new UnlocalizedString(tsmenuitem.Text),
                    new LocalizedString("Caltevia.Gui.Online.Strings", "ResetRestartSafetyRequest.Text", "888ff03a-915b-4119-a47b-3a97eed16c84", "Are you sure you want to execute the following action?:\r\n{0}", "Text shown in safety request before a device restart/reset is executed. Placeholder 0 contains the executed action taken from menu item text)", tsmenuitem.Text),
                    MessageBoxIcon.Question, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2,
                    delegate (Object d_sender, DialogClosedEventArgs d_e)
                    {
                        if (d_e.DialogResult == DialogResult.Yes)
                        {
                            if (sender == menuitemResetBusAddress)
                                commandExecuter.ExecuteControlCommand(sender, ResetBusAddressCompleted);
                            else
                                commandExecuter.ExecuteControlCommand(sender);
                        }
                    }
                );
            else
                commandExecuter.ExecuteControlCommand(sender);
        }

        /// <summary>
        /// Either validation flag being set means parameters are changed, whether valid or not. In
        /// that case a message titled with the action caption is shown and false is returned;
        /// otherwise the method returns true and shows nothing.
        /// </summary>
        private Boolean EnsureUnmodifiedSession(String caption)
        {
            if ((guiManager.SessionState & (SessionState.ValidationOk | SessionState.ValidationFailed)) != 0)   //Download/Apply is not possible when one or more parameters are in modified/invalid mode
            {
                interactionManager.ShowFdtMessageBox(new UnlocalizedString(caption),
                    new LocalizedString("Caltevia.Gui.Online.Strings", "UnmodifiedSessionRequired.MessageboxText", "289b2950-a0a2-424e-aafb-c66c2955e83e", "One or more parameters are in changed state. Please Apply or Revert the parameters to execute the action.", "Text of messagebox shown when an action shall be executed that requires an unmodified session but the session is currently (invalid) modified (action is shown in msgbox title)"), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called after the bus address reset. Success shows nothing; any other result shows the
        /// DIP switch message under the menu item's caption.
        /// </summary>
        private void ResetBusAddressCompleted(ECommandState executionResult, String[] executionResultMessages)
        {
            if (executionResult == ECommandState.Completed_OK)
            {
                //no message box on successful reset
            }
            else
            {
                interactionManager.ShowFdtMessageBox(new UnlocalizedString(menuitemResetBusAddress.Text), new LocalizedString("Caltevia.Gui.Online.Strings", "ResetBusAddress.NotPossible.Message", "b11e97e4-38e8-470c-ad07-e226c14a6307", "Resetting bus address is only possible, when DIP switches at the device are set to address 126.", "Message shown when 'ResetBusAddress' shall be executed but device DIP swicthes are not set to 126"),
                    MessageBoxIcon.Exclamation, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, null);
            }
        }


        #endregion

        #region BasicSetupWizard

        /// <summary>
        /// Values are observer client references. MeasurementCycle_2_3_5_6_8_9_11_12 is implicitly
        /// 3, and the channel tags use 100..111 via BIChannelTagOffset.
        /// </summary>
        private enum BasicSetupSubscriptionId
        {
            Channel_1_4_7_10_DisabledHint = 1,
            MeasurementCycle_1_4_7_10 = 2,
            MeasurementCycle_2_3_5_6_8_9_11_12,
            BIChannelTagOffset = 100
        }
        /// <summary>
        /// A separate observer serves the wizard; its Enabled state follows the wizard provider's
        /// FullDataPathValid through the handler attached last.
        /// </summary>
        private void InitializeBasicSetupWizard()
        {
            basicSetupObserver = new Observer(this);
            basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.Channel_1_4_7_10_DisabledHint, new DataPath ("DeviceSetup.Channel4710DisabledHint"));
            basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.MeasurementCycle_1_4_7_10, new DataPath ("DeviceSetup.BI_Channel_1_4_7_10_MeasurementCycle"));
            basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.MeasurementCycle_2_3_5_6_8_9_11_12, new DataPath ("DeviceSetup.BI_Channel_2_3_5_6_8_9_11_12_MeasurementCycle"));
            for (int i = 0; i < 12; i++)
            {
                // The path uses the 1-based channel number: i = 0 subscribes
                // "DeviceSetup.BI_Channel1_Tag" under reference 100.
                basicSetupObserver.AddSubscription((int)BasicSetupSubscriptionId.BIChannelTagOffset + i, new DataPath("DeviceSetup.BI_Channel" + (i + 1).ToString() + "_Tag"));
            }
            basicSetupObserver.Update += new ObserverUpdateEventHandler(basicSetupObserver_Update);

            dataPathProviderBasicDeviceSetupWizard.FullDataPathChanged += new DataPathChangedEventHandler(dataPathProviderBasicDeviceSetupWizard_FullDataPathChanged);
        }

        /// <summary>
        /// On the current-configuration page, the overview provider is used instead of the wizard
        /// provider. All task items are enabled again, and closing the wizard needs no session
        /// action.
        /// </summary>
        private void wizardpageBasicSetupCurrentConfig_PageEnter(object sender, PageSwitchEventArgs e)
        {
            dataPathProviderBasicDeviceSetupWizard.DataPathValid = false;
            dataPathProviderBasicDeviceSetupOverview.DataPathValid = true;
            foreach (TaskItem taskItem in expandoMenu.Controls)
            {
                taskItem.Enabled = true;
            }
            wizardBasicDeviceSetup.ExternalCloseAction.SessionAction = SessionAction.None;
        }

        private void wizardpageBasicSetupCurrentConfig_NextAction_AssignedControlStateChanged(object sender, EventArgs e)
        {
            buttonBasicSetupChangeConfig.Enabled = wizardpageBasicSetupCurrentConfig.NextAction.AssignedControlEnabled;
        }

        /// <summary>
        /// Reading the configuration switches to the wizard provider and locks navigation to the
        /// basic setup item. Closing the wizard from this point reverts the session.
        /// </summary>
        private void wizardpageReadConfig_PageEnter(object sender, PageSwitchEventArgs e)
        {
            dataPathProviderBasicDeviceSetupOverview.DataPathValid = false;
            dataPathProviderBasicDeviceSetupWizard.DataPathValid = true;
            foreach (TaskItem taskItem in expandoMenu.Controls)
            {
                taskItem.Enabled = taskItem == taskitemBasicDeviceSetup;
            }
            wizardBasicDeviceSetup.ExternalCloseAction.SessionAction = SessionAction.Revert;
        }

        /// <summary>
        /// Radio value 0 jumps straight to the write page; any other value keeps the wizard's
        /// default next page.
        /// </summary>
        private void wizardpageDeviceMode_Next(object sender, ExtActionPageSwitchEventArgs e)
        {
            if (Convert.ToInt32(radiogroupBasicSetupDeviceMode.Value) == 0)    //user selected current device configuration
            {
                e.NewIndex = wizardpageWriteConfig.Index;
            }
        }

        /// <summary>
        /// Success returns to the current-configuration page. On failure, the default next page is
        /// kept and the first result message, or an empty text if there is none, is shown as error
        /// detail.
        /// </summary>
        private void wizardpageWriteConfig_Next(object sender, ExtActionPageSwitchEventArgs e)
        {
            if (wizardpageWriteConfig.CommandResult == ECommandState.Completed_OK)
            {
                e.NewIndex = wizardpageBasicSetupCurrentConfig.Index;
            }
            else
            {
                if (wizardpageWriteConfig.CommandResultArgs != null &&  wizardpageWriteConfig.CommandResultArgs.Length > 0)
                {
                    labelBasicSetupDownloadErrorDetails.Text = wizardpageWriteConfig.CommandResultArgs[0];
                }
                else
                {
                    labelBasicSetupDownloadErrorDetails.Text = "";
                }
            }
        }

        /// <summary>
        /// The failure page unlocks navigation and clears the close action, the same as the
        /// current-configuration page.
        /// </summary>
        private void wizardpageFailure_PageEnter(object sender, PageSwitchEventArgs e)
        {
            foreach (TaskItem taskItem in expandoMenu.Controls)
            {
                taskItem.Enabled = true;
            }
            wizardBasicDeviceSetup.ExternalCloseAction.SessionAction = SessionAction.None;
        }

        private void buttonBasicSetupChangeConfig_Click(object sender, EventArgs e)
        {
            wizardBasicDeviceSetup.PerformNext();
        }

        private void dataPathProviderBasicDeviceSetupWizard_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            // Enabled is assigned only when it actually differs from the provider's full-path
            // validity.
            if (basicSetupObserver.Enabled != dataPathProviderBasicDeviceSetupWizard.FullDataPathValid)
            {
                basicSetupObserver.Enabled = dataPathProviderBasicDeviceSetupWizard.FullDataPathValid;
            }
        }

        /// <summary>
        /// Two passes. The first stores changed channel tags and marks which bar needs renaming.
        /// The second handles the hint and the cycle strings. A cycle string that changed rebuilds
        /// its bar from the fresh tags and clears that bar's rename flag. Only bars not rebuilt are
        /// renamed at the end.
        /// </summary>
        private void basicSetupObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            bool updateColumnBarChannel14710 = false;
            bool updateColumnBarChannel2356891112 = false;

            //general biChannelData
            foreach (BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData subscriptionData in e.Updates)
            {
                // References 100..111 are channel tags; the channel index is reference minus 100.
                if ((subscriptionData.ClientReference >= (int)BasicSetupSubscriptionId.BIChannelTagOffset) && (subscriptionData.ClientReference < (int)BasicSetupSubscriptionId.BIChannelTagOffset + 12))
                {
                    int biChIndex = subscriptionData.ClientReference - (int)BasicSetupSubscriptionId.BIChannelTagOffset;
                    // The subscribed value is a resource key; the looked-up string is what is
                    // cached and compared.
                    string tag = resourceManagerProvider.ResourceManager.GetString(((LocalizedStringValue)subscriptionData.Value).Value);
                    if (tag != biChannelTags[biChIndex])
                    {
                        biChannelTags[biChIndex] = tag;
                        // Indices 0, 3, 6 and 9 (channels 1, 4, 7, 10) have section headers and
                        // belong to the first bar; every other index marks the second bar.
                        switch (biChIndex)
                        {
                            case 0: sectionBasicSetupBiChannel1.HeaderCaption.Text = biChannelTags[biChIndex]; updateColumnBarChannel14710 = true; break;
                            case 3: sectionBasicSetupBiChannel4.HeaderCaption.Text = biChannelTags[biChIndex]; updateColumnBarChannel14710 = true; break;
                            case 6: sectionBasicSetupBiChannel7.HeaderCaption.Text = biChannelTags[biChIndex]; updateColumnBarChannel14710 = true; break;
                            case 9: sectionBasicSetupBiChannel10.HeaderCaption.Text = biChannelTags[biChIndex]; updateColumnBarChannel14710 = true; break;
                            default: updateColumnBarChannel2356891112 = true; break;
                        }
                    }
                }
            }
            //specific 
            foreach (BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData subscriptionData in e.Updates)
            {
                switch (subscriptionData.ClientReference)
                {
                    case (int)BasicSetupSubscriptionId.Channel_1_4_7_10_DisabledHint:   //are channels 1,4,7,10 enabled?
                        // NotApplicable hides and empties the hint. Otherwise the message is added
                        // only while the area is empty, so a later text change is not shown while
                        // a message is already present.
                        if (((IBasicDataObjectState)subscriptionData.Flags).IsNotApplicable)
                        {
                            messageareaDeviceSetupChannel4710DisabledHint.Visible = false;
                            messageareaDeviceSetupChannel4710DisabledHint.Messages.Clear();
                        }
                        else
                        {
                            if (messageareaDeviceSetupChannel4710DisabledHint.Messages.Count == 0)
                            {
                                messageareaDeviceSetupChannel4710DisabledHint.Messages.Add(new MessageTemplate(null, resourceManagerProvider.ResourceManager.GetString(((LocalizedStringValue)subscriptionData.Value).Value), MessageLayout.FixedLine, resourceManagerProvider.ResourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information")));
                                messageareaDeviceSetupChannel4710DisabledHint.Visible = true;
                            }
                        }
                        break;
                    case (int)BasicSetupSubscriptionId.MeasurementCycle_1_4_7_10:   //dataregion with cycle info for channel 1,4,7,10
                        // Unchanged cycle strings are skipped, leaving any pending rename of this
                        // bar to the final step.
                        if (subscriptionData.ValueChanged)
                        {
                            UpdateRangesBar(((StringValue)subscriptionData.Value).Value, rangesbarBasicSetupBiCycleTime14710);
                            updateColumnBarChannel14710 = false;
                        }
                        break;
                    case (int)BasicSetupSubscriptionId.MeasurementCycle_2_3_5_6_8_9_11_12:   //dataregion with cycle info for channel 2,3,5,6,8,9,11,12
                        if (subscriptionData.ValueChanged)
                        {
                            UpdateRangesBar(((StringValue)subscriptionData.Value).Value, rangesbarBasicSetupBiCycleTime2356891112);
                            updateColumnBarChannel2356891112 = false;
                        }
                        break;
                }
            }
            if (updateColumnBarChannel14710)
            {
                UpdateRangesBar(null, rangesbarBasicSetupBiCycleTime14710);
            }
            if (updateColumnBarChannel2356891112)
            {
                UpdateRangesBar(null, rangesbarBasicSetupBiCycleTime2356891112);
            }
        }

        /// <summary>
        /// A null value renames the existing ranges from biChannelTags, using each range's stored
        /// index. An empty string removes all ranges. Any other value rebuilds the bar from the
        /// string.
        /// </summary>
        private void UpdateRangesBar(String value, ValueRangesBar valueRangesBar)
        {
            if (value == null)
            {
                valueRangesBar.BeginInit();
                foreach (ValueRangesBar.BarRange barRange in valueRangesBar.BarRanges)
                {
                    barRange.Name = biChannelTags[(int)barRange.Tag];
                }
                valueRangesBar.EndInit();
            }
            else
            {
                if (value.Length == 0)
                {
                    valueRangesBar.BarRanges.Clear();
                    return;
                }
                /* data string scheme: <channel nr.>;<time contribution>[;<channel nr.>;<time contribution>[...]]
                 * <channel nr.>: 1..12
                 * <time contribution>: 1..x
                    Example: "1;15;2;5;4;2;4;3" : Channel 1 gets 15 time slots, channel 2 gets 5, channel 4 gets 2 and channel 4 gets 3 time slots
                */
                String[] dataArray = value.Split(';');
                // Entries come in channel/contribution pairs, so the count must be even.
                DbC.Assert(this, (dataArray.Length % 2) == 0, "Invalid data format");
                int cycleTimeTotal = 0;
                valueRangesBar.BeginInit();
                valueRangesBar.BarRanges.Clear();
                valueRangesBar.BarLowLimit = 0;
                // Ranges are laid end to end. For "1;15;2;5", index 0 spans 0..15 in LightSkyBlue
                // and index 1 spans 15..20 in LightGreen; BarHighLimit becomes 20.
                for (int dataIndex = 0; dataIndex < dataArray.Length; dataIndex += 2)
                {
                    int channelNr = 0;
                    int cycleTime = 0;
                    if (!Int32.TryParse(dataArray[dataIndex], out channelNr) || !Int32.TryParse(dataArray[dataIndex + 1], out cycleTime))
                    {
                        DbC.Fail(this, "Invalid data format");
                    }
                    // Converts the 1-based channel number into the index shared by biChannelTags
                    // and BiChannelColors.
                    channelNr--;
                    DbC.Assert(this, channelNr < biChannelTags.Length, "Invalid channel index!");

                    ValueRangesBar.BarRange barRange = new ValueRangesBar.BarRange(biChannelTags[channelNr], BiChannelColors[channelNr], biChannelTags[channelNr], cycleTimeTotal, cycleTimeTotal + cycleTime);
                    // The stored index lets a later null-value call rename this range without
                    // parsing the string again.
                    barRange.Tag = channelNr;
                    valueRangesBar.BarRanges.Add(barRange);
                    cycleTimeTotal += cycleTime;
                }
                valueRangesBar.BarHighLimit = cycleTimeTotal;
                valueRangesBar.EndInit();
            }
        }

        /// <summary>
        /// All direct Controls of the Control-Container that are Parameter Sections are enabled/disabled
        /// </summary>
        private void SetWizardPageSectionsEnabledState(Control container, Boolean enabled)
        {
            // Only direct children that are ParameterSection instances change; other controls keep
            // their state.
            foreach (Control control in container.Controls)
            {
                if (control is ParameterSection)
                {
                    control.Enabled = enabled;
                }
            }
        }

        #endregion

        #region VcChannelOfflinePage

        private void comboboxVcChConfigurationSensorUsage_ValueChanged(object sender, EventArgs e)
        {
            //the measurement of the total travel count and travel times require to set the dipswitch wp2.3 to position "high_available".
            bool isUsedForTotalTravelDistance = (int)comboboxVcChConfigurationSensorUsage.Value == 7;
            // Only a sensor usage value of exactly 7 shows both travel hints; any other value
            // hides them. The cast expects the combobox value to be a boxed int.
            messageareaVcChMonitoringTravelCountHint.Visible = isUsedForTotalTravelDistance;
            messageareaVcChMonitoringTravelTimesHint.Visible = isUsedForTotalTravelDistance;
        }
        #endregion

        #region ViartOnlineOnly

        private void buttonVcChConfigurationStartSelfCalib_QueryCommandArgs(Object sender, QueryCommandArgsEventArgs e)
        {
            // Only the ValidationOk flag cancels the command here, unlike EnsureUnmodifiedSession,
            // which also checks ValidationFailed. The message asks the user to apply or revert
            // first.
            if ((guiManager.SessionState & SessionState.ValidationOk) !=0)
            {
                e.Cancel = true;
                
                interactionManager.ShowFdtMessageBoxSure(new LocalizedString("Caltevia.Gui.Online.Strings", "SelfCalibration.ErrorMsg.NotAppliedValues.Caption", "d7a81b21-690a-4774-b5e8-6855521e0a35", 
                        "Initialization run cannot be started", "."), 
                    new LocalizedString("Caltevia.Gui.Online.Strings", "SelfCalibration.ErrorMsg.NotAppliedValues.Text", "e044f0e9-b68c-49e5-96fe-3d0cd478cab8", 
                        "Please apply or revert all changed parameters before starting initialization run.", "Message shown when the GUI contains changed params while the Initialization run is tried to be started."), null);
            }
        }
        #endregion ViartOnlineOnly
    }
}
