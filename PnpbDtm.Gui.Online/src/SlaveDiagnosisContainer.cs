/*
 * Drives a panel of labels and flag lists bound by data path to one device's data, diagnosis and
 * status, plus a section for sending a new slave address to it. OnInitialize fills in the section
 * captions, applies the current user capabilities and adjusts two list margins. The address text
 * box is checked on every edit, and the command button stays disabled until the value is a whole
 * number from 3 to 126. The button sends the typed address and the lock flag as one string. Its
 * data state, data path and command result then decide whether the inputs are cleared, locked
 * again, reported to the user or logged.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace PnpbDtm.Gui.Online {
    [ToolboxItem(true)]
    public partial class SlaveDiagnosisContainer : ManagedControlContainerBase {
        protected override void OnInitialize() {
            // The base initialization runs first, so ResourceManager and InformationManager are
            // used only after it.
            base.OnInitialize();

            // The section captions and field labels all come from the same
            // "PnpbDtm.Gui.Online.Strings" table, each looked up by its own key.
            sectionDeviceData.HeaderCaption.Text = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Section.Segment.LiveList.DeviceDetails.DeviceData.Caption", "e42bda1d-cc13-40c8-87d8-e7010ed0f488", "Device data", "n.a.", new object[0]);
            sectionDeviceStatus.HeaderCaption.Text = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Section.Segment.LiveList.DeviceDetails.DeviceStatus.Caption", "f782543d-d70a-4a0e-b2f9-2480ffe9ccc4", "Device status", "n.a.", new object[0]);
            sectionDeviceDiag.HeaderCaption.Text = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Section.Segment.LiveList.DeviceDetails.DeviceDiag.Caption", "d15fc2fd-f325-4b96-9636-16dd0d8ab7b9", "Device diagnosis", "n.a.", new object[0]);
            sectionSlaveDiagData.HeaderCaption.Text = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Section.Segment.LiveList.DeviceDetails.AllDiagBytes.Caption", "04e33ce5-9527-411a-8f24-e25ee7d9eef6", "Diagnosis frame bytes", "n.a.", new object[0]);
            sectionSetSlaveAddress.HeaderCaption.Text = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Section.Segment.LiveList.DeviceDetails.SetSlaveAddress.Caption", "160fa818-cfda-4fb8-a999-9817ba48fdb7", "Obtanor \"Set Slave Address\"", "n.a.", new object[0]);
            templateNewSlaveAddress.LabelSettings.FixedText = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Textbox.Segment.LiveList.DeviceDetails.NewSlaveAddress.Label", "b1d8bc66-17ae-4e39-b692-ab22c25e90e5", "New device address", "n.a.", new object[0]);
            templateLockNewAddress.LabelSettings.FixedText = this.ResourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Textbox.Segment.LiveList.DeviceDetails.LockNewSlaveAddress.Label", "c9b44091-1c54-453b-ae96-fafcfbfe28f7", "Lock new address", "n.a.", new object[0]);

            this.InformationManager.UserCapabilitiesChanged += new UserCapabilitiesChangedEventHandler(this.InformationManager_UserCapabilitiesChanged);
            // The handler is called once by hand with the current capabilities as both old and new
            // values. This sets the lock checkbox's visibility right away instead of waiting for
            // the first change event.
            this.InformationManager_UserCapabilitiesChanged(this, new UserCapabilitiesChangedEventArgs(this.InformationManager.UserCapabilities, this.InformationManager.UserCapabilities));

            // These two lists get no bottom margin in the designer. Using their ItemSpacing (2
            // there) spaces them like the items inside a list.
            statuslistStationStatus1Status.Margin = new Padding(0, 0, 0, statuslistStationStatus1Status.StatusListOptions.ItemSpacing);
            statuslistStationStatus2.Margin = new Padding(0, 0, 0, statuslistStationStatus2.StatusListOptions.ItemSpacing);
        }

        private void InformationManager_UserCapabilitiesChanged(object sender, UserCapabilitiesChangedEventArgs e) {
            // The test is an exact equality, so only the User value shows the lock option and
            // every other capability value hides it.
            templateLockNewAddress.Visible = (e.UserCapabilities == EUserCapabilities.User);
        }

        private void textboxNewSlaveAddress_TextChanged (object sender, EventArgs e) {
            //allowed range: 3..126.
            if(string.IsNullOrEmpty(textboxNewSlaveAddress.Text)) {
                // An empty box is not marked as an error, but the button is still disabled.
                templateNewSlaveAddress.DataState = DataState.None;
                buttonSetSlaveAddress.EnabledPreset = BooleanSetting.FalsePreset;
                return;
            }

            uint newSlaveAddress;
            // Any text that is not a whole number, including a sign or one too large for uint,
            // falls here too, so InvalidModified also marks values below 3 and non-numeric input.
            if(!uint.TryParse(textboxNewSlaveAddress.Text, out newSlaveAddress)
                || newSlaveAddress < 3 || newSlaveAddress > 126) {
                // For example, "2", "127" or "abc" mark the template InvalidModified, while "45"
                // passes on to the branch below.
                templateNewSlaveAddress.DataState = DataState.InvalidModified;
                buttonSetSlaveAddress.EnabledPreset = BooleanSetting.FalsePreset;
                return;
            }

            //all clear.
            templateNewSlaveAddress.DataState = DataState.None;
            // Only a value in range lifts the forced-false preset from the button.
            buttonSetSlaveAddress.EnabledPreset = BooleanSetting.NotPresetted;
        }

        /// <summary>
        /// The inputs are enabled only while the button's data path is valid and the last command
        /// did not succeed. After a successful set they stay locked until the data path changes.
        /// </summary>
        private void buttonSetSlaveAddress_DataStateChanged(object sender, DataStateChangedEventArgs e) {
            //disable textbox, checkbox if address was set.
            textboxNewSlaveAddress.Enabled = (buttonSetSlaveAddress.DataState != DataState.CommandExecutionSuccessful && buttonSetSlaveAddress.FullDataPathValid);
            checkboxLockNewAddress.Enabled = (buttonSetSlaveAddress.DataState != DataState.CommandExecutionSuccessful && buttonSetSlaveAddress.FullDataPathValid);
        }

        private void buttonSetSlaveAddress_FullDataPathChanged(object sender, DataPathChangedEventArgs e) {
            //clear content, enable textbox and checkbox if appropriate.
            textboxNewSlaveAddress.Text = "";
            checkboxLockNewAddress.Checked = false;
            textboxNewSlaveAddress.Enabled = (buttonSetSlaveAddress.DataState != DataState.CommandExecutionSuccessful && buttonSetSlaveAddress.FullDataPathValid);
            checkboxLockNewAddress.Enabled = (buttonSetSlaveAddress.DataState != DataState.CommandExecutionSuccessful && buttonSetSlaveAddress.FullDataPathValid);
        }

        /// <summary>
        /// The text is sent as typed, and bool.ToString gives "True" or "False". For example, "45"
        /// with the box checked becomes "45;True".
        /// </summary>
        private void buttonSetSlaveAddress_QueryCommandArgs(object sender, QueryCommandArgsEventArgs e) {
            //argument concatenated from new device address and lock bit.
            e.CommandArgs = string.Format("{0};{1}", textboxNewSlaveAddress.Text, checkboxLockNewAddress.Checked.ToString());
        }

        private void buttonSetSlaveAddress_CommandExecutionFinished(object sender, CommandExecutionFinishedEventArgs e) {
            if(e.ExecutionResult == ECommandState.EndedSuccessful) {
                // Clearing the inputs raises TextChanged on the empty text, which disables the
                // button again.
                textboxNewSlaveAddress.Text = "";
                checkboxLockNewAddress.Checked = false;
                return;
            }

            //the gateway did not accept the request.
            if(e.ExecutionResultMessages != null && e.ExecutionResultMessages.Length == 1 && e.ExecutionResultMessages[0] == "transaction") {
                this.InteractionManager.ShowFdtErrorMessage(
                        LocalizedString.Empty,
                        new LocalizedString("PnpbDtm.Gui.Online.Strings", "Section.Segment.LiveList.DeviceDetails.SetSlaveAddress.ErrorTransactionFailed", "bb5b8da2-34da-46a3-9c6b-bb9162dbc5b3", "Failed to send 'SetSlaveAddress' command to gateway.", "Error message shown when the PNIO gateway does not accept the request. There is no feedback if the device accepted it (Obtanor limitation)"), null);
                return;
            }

            //other fail states
            var message = new StringBuilder("SetSlaveAddress failed for unknown reason.");
            if (e.ExecutionResultMessages != null) {
                foreach (var line in e.ExecutionResultMessages) {
                    message.AppendLine(line);
                }
            }
            Log.Warn(this, message.ToString());
        }
    }
}
