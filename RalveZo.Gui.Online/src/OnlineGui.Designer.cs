namespace RalveZo.Gui.Online
{
    using System.Windows.Forms;
    using BrinoLin.BasicDataTypes;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
    using PrireLin.Components.GUI.NativeControls.AdvancedTabControl;
    using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
    using PrireLin.Frameworks.GUIBase;
    using PrireLin.Frameworks.GUIBase.StandardControls;
    using PrireLin.Frameworks.GUIBase.BaseControls;
    using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
    using BrinoLin.Infrastructure.Localization;
    using PrireLin.Components.GUI.Xceed.Grid;
    using PrireLin.DataTypes;
    using RalveZo.Gui.Offline;
    public partial class OnlineGui : BaseForm
    {
        private void LocalizeGui()
        {
            BrinoLin.Infrastructure.Localization.IResourceManager devApp = resourceManagerProvider.ResourceManager;
            #region Toolbar
            // Strings
            toolmenuDeviceActions.Text = devApp.GetString("RalveZo.Gui.Online.Strings", "Tooolbar.toolmenuDeviceActions.Text", "20bab277-c89e-48e5-b9e3-b903c1148569", "Device Actions", "DropDown Menu which contains the device actions");
            menuitemIdentNumberSelection.Text = devApp.GetString("RalveZo.Gui.Online.Strings", "Tooolbar.menuitemIdentNumberSelection.Text", "05d8aafc-969d-480a-92ad-8819ebec5177", "Select Ident Number...", "MenuItem which opens the Ident Number Selection dialog");
            #endregion
            #region NavigationArea
            // Resources for expandoNavigation
            this.expandoNavigation.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.expandoNavigation.Text", "3f01d6f7-d3f4-4000-8374-dbb8861ebcc1", "Navigation", ".");

            // Resources for taskitemDevice
            this.taskitemDevice.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.taskitemDevice.Text", "e215beec-f1d5-47d8-820c-ac132f1fb2c5", "Device", ".");

            #endregion
            #region Device
            // Resources for tabpageDeviceInformation
            this.tabpageDeviceInformation.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Device.tabpageDeviceInformation.Text", "29c85d3f-1eef-4281-95ed-551046a4d301", "Device Information", ".");

            // Resources for tabpageDeviceDiagnostics
            this.tabpageDeviceDiagnostics.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Device.tabpageDeviceDiagnostics.Text", "fdca588a-93bb-488b-a48d-8b4950f00877", "Diagnostics", ".");

            // Resources for sectionDeviceGeneral
            this.sectionDeviceGeneral.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceGeneral.Text", "fa6f23fd-c1f5-4379-b5a0-9db1d6aa12a1", "General", ".");

            // Resources for sectionDeviceIdentInformation
            this.sectionDeviceIdentInformation.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceIdentInformation.Text", "0a9c8836-bbb0-463c-a30d-1926f0ad520b", "Identification Information", ".");

            // Resources for sectionDeviceConfiguration
            this.sectionDeviceConfiguration.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceConfiguration.Text", "3dce96ee-3a3a-4204-8e3d-956a1c0fc5c0", "Configuration Options", ".");

            // Resources for sectionDeviceDiagSettings
            this.sectionDeviceDiagSettings.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Device.sectionDeviceDiagSettings.Text", "b9a92e0b-c769-443a-8c58-54e004be13c1", "Settings", ".");

            #endregion
            #region Channel
            // Resources for tabpageChannelInformation
            this.tabpageChannelInformation.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelInformation.Text", "2ecec906-f914-4adb-821c-c29ee4639c66", "General", ".");

            // Resources for tabpageChannelConfiguration
            this.tabpageChannelConfiguration.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelConfiguration.Text", "e2027239-ec47-4296-a3cc-4e9dee3b25b8", "Configuration", ".");

            // Resources for tabpageChannelAlarmFailsafe
            this.tabpageChannelAlarmFailsafe.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelAlarmFailsafe.Text", "5e360f0b-6954-4c98-a27d-a4123459d231", "Alarm / Fail-safe", ".");

            // Resources for tabpageChannelMeasurement
            this.tabpageChannelMeasurement.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelMeasurement.Text", "63ac9ac9-d6c7-44c9-aab6-cd4d9dff402a", "Measurement", ".");

            // Resources for tabpageChannelDiagnostics
            this.tabpageChannelDiagnostics.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.tabpageChannelDiagnostics.Text", "12d00c1e-73e4-4aa6-af55-f524ebc1e6e6", "Diagnostics", ".");

            // Resources for sectionChannelInformation
            this.sectionChannelInformation.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelInformation.Text", "67489a43-4dd7-4e33-9228-fddfba5af47b", "Information", ".");

            // Resources for sectionChannelBatch
            this.sectionChannelBatch.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelBatch.Text", "03dd273f-68a5-4a13-b838-7f756481a3bb", "Batch", ".");

            // Resources for sectionChannelMode
            this.sectionChannelMode.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Online.Strings", "Channel.sectionChannelMode.Text", "99394429-3a87-46f1-a302-4fbf3aeb5848", "Mode", ".");

            // Resources for sectionChannelProcessVariable
            this.sectionChannelProcessVariable.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelProcessVariable.Text", "a23bf019-baed-4b04-acd5-22c966a1644d", "Process Variable", ".");

            // Resources for sectionChannelOut
            this.sectionChannelOut.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelOut.Text", "260af915-3dd4-48d5-9ae5-e7ae02de26e4", "OUT", ".");

            // Resources for sectionChannelFailsafe
            this.sectionChannelFailsafe.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelFailsafe.Text", "caa4954d-7355-4ce9-901a-1a6aef52f9f2", "Fail-safe", ".");

            // Resources for sectionChannelAlarms
            this.sectionChannelAlarms.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelAlarms.Text", "d11d16b8-58c2-49d5-8278-caea2aba9fb0", "Alarm Limits", ".");

            // Resources for sectionChannelSensor
            this.sectionChannelSensor.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelSensor.Text", "23388144-c003-4e6a-a226-ff6c3d0c03aa", "Sensor", ".");

            // Resources for sectionChannelSensorConnection
            this.sectionChannelSensorConnection.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelSensorConnection.Text", "69812821-939a-4c66-bc4f-39d9617d1fe3", "Sensor Connection", ".");

            // Resources for sectionChannelColdJunctionComp
            this.sectionChannelColdJunctionComp.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelColdJunctionComp.Text", "a0e85371-fcaa-4cdb-9842-eb931e5cd4d3", "Cold Junction Compensation", ".");

            // Resources for sectionChannelDiagnostics
            this.sectionChannelDiagnostics.HeaderCaption.Text = devApp.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelDiagnostics.Text", "fde160a3-27e6-4e47-91a6-41067e3dfd4b", "Settings", ".");

            #endregion
        }

        /// <summary>
        /// Release tagObserver Object
        /// </summary>
        private void GuiManager_Release(object sender, System.EventArgs e)
        {
            tagObserver.Release();
        }

        /// <summary>
        /// Show or hide the Service Interface task item depending
        /// on the user capabilities
        /// </summary>
        private void GuiManager_UserCapabilitiesChanged(object sender, UserCapabilitiesChangedEventArgs e)
        {
            taskitemSiServiceInterface.Visible = (e.UserCapabilities == EUserCapabilities.Service);
        }

        /// <summary>
        /// Processes a task item switch request
        /// </summary>
        private void taskpaneNavigation_BeforeAssignedControlSwitch(object sender, TaskItemSwitchEventArgs e)
        {
            switchTargetItem = e.NewSelectedTaskItem;    // Store target for later use
            e.Cancel = true;    // Cancel automatic taskpane handling

            //Abfrage ob an der unmodifiedSession etwas geändert wurde
            interactionManager.EnsureUnmodifiedSessionOnViewSwitch(UnmodifySessionComplete);
        }

        private void UnmodifySessionComplete(bool canContinue)
        {
            if(canContinue)
            {
                // SuspendLayout() to prevent tablet PC errors when changing panel content
                                panelContent.SuspendLayout();

                // Change panel content in dependency to the selected other task item
                if(switchTargetItem == taskitemDevice)
                {
                    // Device shall be displayed...
                    panelServiceInterface.Visible = false;
                    panelServiceInterface.DataPathValid = false;
                    tabcontrolChannel.Visible = false;
                    dataPathProviderAIFB.DataPathValid = false;
                    dataPathProviderTB.DataPathValid = false;

                    dataPathProviderDevice.DataPathValid = true;
                    tabcontrolDevice.Visible = true;
                }
                else if(switchTargetItem == taskitemSiServiceInterface)
                {
                    // Service Interface shall be displayed...
                    tabcontrolChannel.Visible = false;
                    dataPathProviderAIFB.DataPathValid = false;
                    dataPathProviderTB.DataPathValid = false;

                    tabcontrolDevice.Visible = false;
                    dataPathProviderDevice.DataPathValid = false;

                    panelServiceInterface.DataPathValid = true;
                    panelServiceInterface.Visible = true;
                }
                else
                {
                    // A channel shall be displayed...
                    // Set channel index to covered DataPath (Dependency: taskItem.Tag (which contains the channel index) are set at runtime in constructor)
                    int transducerIndex = (int)switchTargetItem.Tag;
                	tabcontrolDevice.Visible = false;
                	dataPathProviderDevice.DataPathValid = false;
                	panelServiceInterface.Visible = false;
                	panelServiceInterface.DataPathValid = false;
                	dataPathProviderAIFB.DataPath = new DataPath("AIFunctionBlock[" + transducerIndex.ToString() + "]");
                    dataPathProviderTB.DataPath = new DataPath("TempTransducerBlock[" + transducerIndex.ToString() + "]");
					dataPathProviderAIFB.DataPathValid = true;
					dataPathProviderTB.DataPathValid = true;

                    tabcontrolChannel.Visible = true;
                }

                // Resume the layout of the form (see SuspendLayout() at the beginning of this method)
                panelContent.ResumeLayout(true);

                // Switch taskitem, do not signal BeforeAssignedControlSwitch event
                taskpaneNavigation.BeforeAssignedControlSwitch -= new TaskItemSwitchEventHandler(this.taskpaneNavigation_BeforeAssignedControlSwitch);
                switchTargetItem.Selected = true;
                taskpaneNavigation.BeforeAssignedControlSwitch += new TaskItemSwitchEventHandler(this.taskpaneNavigation_BeforeAssignedControlSwitch);
            }
        }

        private void GuiManager_SessionStateChanged(object sender, SessionStateChangedEventArgs e)
        {
            // Ident number selection is only possible while no blocking session state is active
            const int blockingState = 0x0FF0;

            menuitemIdentNumberSelection.Enabled = (((int)e.SessionState & blockingState) == 0);
        }

        private void toolbutton_CommandStateChanged(object commandObject, bool visible, bool enabled)
        {
            // Set toolstrip item state
            (commandObject as ToolStripItem).Visible = visible;
            (commandObject as ToolStripItem).Enabled = enabled;
        }

        private void toolbutton_CommandPropertyChanged(object commandObject, BaseSubscriptionID id, LocalizedStringValue value)
        {
            switch(id)
            {
                case BaseSubscriptionID.Label :
                    // Resolve string resource
                    (commandObject as ToolStripItem).Text = resourceManagerProvider.ResourceManager.GetString(value.Value);
                    break;
            } // switch
        }

        /// <summary>
        /// Checks, if the "modified" state of the session is valid and shows a message, if not
        /// </summary>
        /// <returns>True, if unmodified, otherwise false</returns>
        private bool EnsureUnmodifiedSession(string caption)
        {
            if(((int)guiManager.SessionState & 0x0F) != 0)  // No modified session state is valid
            {
                interactionManager.ShowFdtMessageBox(
                                                        new UnlocalizedString(caption),
                                                        new LocalizedString("RalveZo.Gui.Offline.Strings", "UnmodifiedSessionRequired.MessageboxText", "d22b21c2-2aa6-4220-ad23-f359ea1ec993", "One or more parameters are in changed state. Please Apply or Revert the parameters to execute the action.", "Text of messagebox shown when an action shall be executed that requires an unmodified session but the session is currently (invalid) modified (action is shown in msgbox title)"),
                                                        null
                                                    );
                return false;
            }
            return true;
        }

        #region Navigation area event handlers
        private void toolbuttonSynchronizeChannels_Click(object sender, System.EventArgs e)
        {
            // Abbruch, wenn Daten auf GUI nicht angezeigt werden können
            if(!(EnsureUnmodifiedSession((sender as ToolStripItem).Text)))
            {
                return;
            }

            int sourceChannelIndex = -1;
                            
            string[] taskItemTexts = new string[channelTaskItems.Length];
            for(int taskItemIdx = 0; taskItemIdx < channelTaskItems.Length; taskItemIdx++)
            {
                taskItemTexts[taskItemIdx] = channelTaskItems[taskItemIdx].Text;
            
                // Find selected channel
                if(channelTaskItems[taskItemIdx].Selected)
                {
                    sourceChannelIndex = (int)channelTaskItems[taskItemIdx].Tag;
                }
            }

            DialogChannelSynchronizer dlg = new DialogChannelSynchronizer(sourceChannelIndex, taskItemTexts);
            interactionManager.ShowCustomDialog(dlg, dlgChannelSynchronizer_Closed);
        }

        private void dlgChannelSynchronizer_Closed(object sender, CustomDialogClosedEventArgs e)
        {
            if(e.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                DialogChannelSynchronizer dlg = e.Dialog as DialogChannelSynchronizer;

                string[] channelIndices;
                channelIndices = new string[dlg.TargetChannels.Length + 1];
            
                channelIndices[0] = dlg.SourceChannel.ToString();
                for(int channelToIdx = 0; channelToIdx < dlg.TargetChannels.Length; channelToIdx++)
                {
                    channelIndices[channelToIdx + 1] = dlg.TargetChannels[channelToIdx].ToString();
                }

                // Execute Synchronization
                commandExecuter.ExecuteControlCommand(this.toolbuttonSynchronizeChannels, new CommandExecutionFinishedDelegate(channelSynchronizer_Finished), channelIndices);
		
                // Show download progress dialog (lock the user interface until execution is processed)
                guiManager.LockUserInterface();

                dlgChannelSyncProgress = new DialogChannelSyncProgress();
                dlgChannelSyncProgress.Title = resourceManagerProvider.ResourceManager.GetString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.Dialogs.Title", "db65c05c-f81c-4e3c-b607-b0ce4bade810", "Synchronizing channels", "Title of dialog windows shown while the channel data is synchronized in background");
                dlgChannelSyncProgress.Message = resourceManagerProvider.ResourceManager.GetString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.ProgressDialog.Message", "82b492f7-3dc8-4945-9250-cfeb50beb3cd", "Please wait while channel data is being synchronized...\r\nThis may take some time depending on communication speed.", "Text of dialog window shown while the channel data is synchronized in background");
                interactionManager.ShowCustomDialog(dlgChannelSyncProgress, null);
            }
        }

        private void channelSynchronizer_Finished(ECommandState executionResult, string[] executionResultMessages)
        {
            // Unlock user interface
            guiManager.UnlockUserInterface();

            // Destroy progress dialog
            dlgChannelSyncProgress.DialogResult = System.Windows.Forms.DialogResult.OK;
            dlgChannelSyncProgress = null;

            if(executionResult != ECommandState.ExecutedSuccessful)
            {
                interactionManager.ShowFdtMessageBox(
                                                        new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.Dialogs.Title", "36cadb61-8f08-46e3-be84-8124d6ac0ff8", "Synchronizing channels", "Title of dialog windows shown while the channel data is synchronized in background"),
                                                        new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.FailedDialog.Message", "9ea39067-301b-441b-9e8b-00e2ace0589b", "Synchronizing of channel data failed", "Text of dialog window shown after channel data synchronization has failed"),
                                                        MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1,
                                                        null
                                                    );
                return;
            }

            interactionManager.ShowFdtMessageBox(
                                                    new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.Dialogs.Title", "36cadb61-8f08-46e3-be84-8124d6ac0ff8", "Synchronizing channels", "Title of dialog windows shown while the channel data is synchronized in background"),
                                                    new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.FinishedDialog.Message", "13853ade-40eb-44c5-b39e-f4ed2055919a", "Synchronizing of channel data completed successfully", "Text of dialog window shown after channel data synchronization is completed"),
                                                    MessageBoxIcon.Information, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1,
                                                    null
                                                );
        }
        #endregion

        #region Toolbar event handlers
        /// <summary>
        /// Ident Number Selection event handler
        /// </summary>
        private void menuitemIdentNumberSelection_Click(object sender, System.EventArgs e)
        {
            // Abbruch, wenn Daten auf GUI nicht angezeigt werden können
            if(!(EnsureUnmodifiedSession((sender as ToolStripItem).Text)))
            {
                return;
            }

            // Show dialog for selecting the ident number
            DialogIdentNumberSelection dlg = new DialogIdentNumberSelection();

            interactionManager.ShowCustomDialog(dlg, null);
        }

		/// <summary>
        /// Event handler for device actions executed by clicking corresponding buttons in DevAppTB (Write Lock, Reset, Device Restart)
		/// </summary>
		private void menuitemDeviceAction_Click(object sender, System.EventArgs e)
		{
            ToolStripItem menuItem = (sender as ToolStripItem);

            // Abbruch, wenn Daten auf GUI nicht angezeigt werden können
            if(!(EnsureUnmodifiedSession(menuItem.Text)))
            {
                return;
            }
			
            if(sender == this.menuitemActivateWriteLock)
            {
                // Execute command "ActivateWriteLock" directly
                commandExecuter.ExecuteControlCommand(this.menuitemActivateWriteLock);
            }
            else
            {
                // Ask the user, if command shall be executed
                interactionManager.ShowFdtMessageBoxSure(
                                                            new UnlocalizedString(menuItem.Text),
                                                            new LocalizedString("RalveZo.Gui.Online.Strings", "ResetRestartSafetyRequest.Text", "1a18f69b-6e6e-4b24-8ec0-8441cc77b544", "Are you sure you want to execute the following action?:\r\n{0}", "Text shown in safety request before a device restart/reset is executed. Placeholder 0 contains the executed action taken from menu item text)", menuItem.Text), 
                                                            MessageBoxIcon.Question, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2,
                                                            delegate(object d_sender, DialogClosedEventArgs d_e)
                                                            {
                                                                if(d_e.DialogResult == System.Windows.Forms.DialogResult.Yes)
                                                                {
                                                                    // Execute associated command
                                                                    if(sender == this.menuitemResetBusAddress)
                                                                    {
                                                                        commandExecuter.ExecuteControlCommand(sender, new CommandExecutionFinishedDelegate(this.ResetBusAddressCompleted));
                                                                    }
                                                                    else
                                                                    {
                                                                        commandExecuter.ExecuteControlCommand(sender);
                                                                    }
                                                                }
                                                            }
                                            );
            }
		}

        /// <summary>
        /// Shows a message if resetting the bus address was not successful
        /// </summary>
        private void ResetBusAddressCompleted(ECommandState executionResult, string[] executionResultMessages)
        {
		   // Show result info dialog
            if(executionResult != ECommandState.ExecutedSuccessful)
            {
                interactionManager.ShowFdtMessageBox(
                                                        new UnlocalizedString(menuitemResetBusAddress.Text),
                                                        new LocalizedString("RalveZo.Gui.Online.Strings", "ResetBusAddress.NotPossible.Message", "9eee8875-0f71-4083-8e7d-45223fd0bdb8", "Resetting bus address is only possible, when DIP switches at the device are set to address 126.", "Message shown when 'ResetBusAddress' shall be executed but device DIP swicthes are not set to 126"),
                                                        MessageBoxIcon.Exclamation, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1,
                                                        null
                                                    );
            }
        }
		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
    }
}
