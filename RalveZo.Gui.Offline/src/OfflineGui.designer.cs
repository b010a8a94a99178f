namespace RalveZo.Gui.Offline {
	using PrireLin.Components.GUI.NativeControls;
	using BrinoLin.Infrastructure.Localization;
	using System;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using PrireLin.Frameworks.GUIBase;
	using PrireLin.Frameworks.GUIBase.BaseControls;
	using PrireLin.Components.GUI.ShellControls;
	using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
	using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
	using PrireLin.DataTypes;
	using System.Security;

	public partial class OfflineGui {

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


        void toolbuttonSynchronizeChannels_Click(object sender, EventArgs e)
        {
            if ((guiManager.SessionState & (SessionState.ValidationOk|SessionState.ValidationFailed)) != SessionState.Unmodified)
            {
                interactionManager.ShowFdtMessageBox(
                    new UnlocalizedString((sender as ToolStripItem).Text),
                    new LocalizedString("RalveZo.Gui.Offline.Strings", "UnmodifiedSessionRequired.MessageboxText", "63f72bbb-0214-4dad-b792-729c290cfcd4", "One or more parameters are in changed state. Please Apply or Revert the parameters to execute the action.", "Text of messagebox shown when an action shall be executed that requires an unmodified session but the session is currently (invalid) modified (action is shown in msgbox title)"),
                    (DialogClosedEventHandler)null
                );
                return;
            }

            // first, we don't know the currently selected taskitem, so we need to search
            int selectedChannelID = -1;
            string[] channelNames = new string[channelTaskItems.Length];
            for (int taskIdx = 0; taskIdx < channelTaskItems.Length; taskIdx++)
            {
                channelNames[taskIdx] = channelTaskItems[taskIdx].Text;
                if (channelTaskItems[taskIdx].Selected)
                {
                    selectedChannelID = (int)channelTaskItems[taskIdx].Tag;
                }
            }

            DialogChannelSynchronizer dlgChannelSynchronizer = new DialogChannelSynchronizer(selectedChannelID, channelNames);

            this.interactionManager.ShowCustomDialog(dlgChannelSynchronizer, new CustomDialogClosedEventHandler(dlgChannelSynchronizer_Closed));

        }




        /// <summary>
        /// Applies changes requested with the channel synchronize dialog
        /// </summary>
        void dlgChannelSynchronizer_Closed(object sender, CustomDialogClosedEventArgs e)
        {
            if (e.DialogResult == DialogResult.OK)
            {
                DialogChannelSynchronizer dlg = e.Dialog as DialogChannelSynchronizer;

                // command line is: sourceChannel;targetChannel1;targetChannel2;...;targetChannelN
                string[] commandLine = new string[dlg.TargetChannels.Length + 1];
                commandLine[0] = dlg.SourceChannel.ToString();
                for (int i = 0; i < dlg.TargetChannels.Length; i++)
                {
                    commandLine[i + 1] = dlg.TargetChannels[i].ToString();
                }

                this.guiManager.LockUserInterface();
                this.commandExecuter.ExecuteControlCommand(toolbuttonSynchronizeChannels, channelSynchronizer_Finished, commandLine);
            }
        }

        /// <summary>
        /// This method is called when the execution of the channel synchroniziation command has finished
        /// </summary>
        private void channelSynchronizer_Finished(ECommandState executionResult, string[] executionResultMessages)
        {
            this.guiManager.UnlockUserInterface();

            if (executionResult != ECommandState.ExecutedSuccessful)
            {
                this.interactionManager.ShowFdtMessageBox(
                    new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.Dialogs.Title", "5226b434-ef65-4854-98d2-ee38a5e18edc", "Synchronizing channels", "Title of dialog windows shown while the channel data is synchronized in background"),
                    new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.FailedDialog.Message", "5d2a3239-18f3-48cd-8dc5-90a792d904e4", "Synchronizing of channel data failed", "Text of dialog window shown after channel data synchronization has failed"),
                    MessageBoxIcon.Error,
                    MessageBoxButtons.OK,
                    MessageBoxDefaultButton.Button1,
                    (DialogClosedEventHandler)null
                );
                return;
            }

            this.interactionManager.ShowFdtMessageBox(
                new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.Dialogs.Title", "5226b434-ef65-4854-98d2-ee38a5e18edc", "Synchronizing channels", "Title of dialog windows shown while the channel data is synchronized in background"),
                new LocalizedString("RalveZo.Gui.Offline.Strings", "SynchronizeChannelData.FinishedDialog.Message", "1bd3b31a-628e-4fb7-9dd2-f7b8ef4a9f2d", "Synchronizing of channel data completed successfully", "Text of dialog window shown after channel data synchronization is completed"),
                MessageBoxIcon.Asterisk,
                MessageBoxButtons.OK,
                MessageBoxDefaultButton.Button1,
                (DialogClosedEventHandler)null
            );
        }

	}
}
