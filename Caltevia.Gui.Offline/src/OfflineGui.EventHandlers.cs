/*
 * Event handlers for the offline form run a basic device setup wizard and keep the side menu, the
 * two data path providers and an observer in step with it. Entering the read-config page locks the
 * menu to the basic setup item and makes an outside close of the wizard revert the session.
 * Entering the failure page unlocks the menu and clears that close action. The Next handlers
 * reroute pages by device mode and write result. A helper fills a value ranges bar from
 * channel/length pairs, and a combo handler toggles two monitoring hints.
 */
using Caltevia.DeviceModel.DataObjects;
using System;
using PrireLin;
using PrireLin.DataTypes;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using PrireLin.Frameworks.GUIBase.StandardControls.Components;
using BrinoLin.Infrastructure.DesignByContract;



namespace Caltevia.Gui.Offline
{
    /// <summary>
    /// CALTEVIA offline GUI.
    /// </summary>
    public partial class OfflineGui : BaseForm
    {
        #region Events

        #region Wizard

        private void wizardpageReadConfig_PageEnter(object sender, PageSwitchEventArgs e)
        {
            // Hands data path validity from the overview provider to the wizard provider while the
            // wizard runs.
            dataPathProviderBasicDeviceSetupOverview.DataPathValid = false;
            dataPathProviderBasicDeviceSetupWizard.DataPathValid = true;

            // Every control in the menu is cast to TaskItem, so a control of another type there
            // would throw an InvalidCastException.
            foreach (TaskItem item in expandoMenu.Controls)
            {
                // Only the basic setup item stays enabled until the failure page enables them all
                // again.
                item.Enabled = item == taskitemBasicDeviceSetup;
            }

            wizardBasicDeviceSetup.ExternalCloseAction.SessionAction = SessionAction.Revert;
        }      

        private void wizardpageDeviceMode_Next(object sender, ExtActionPageSwitchEventArgs e)
        {
            // Mode 0 jumps straight to the write-config page; any other value keeps the wizard's
            // default next page.
            if (Convert.ToInt32(radiogroupBasicSetupDeviceMode.Value) == 0)
            {
                e.NewIndex = wizardpageWriteConfig.Index;
            }
        }

        private void wizardpageWriteConfig_Next(object sender, ExtActionPageSwitchEventArgs e)
        {
            // Only success redirects to the current-config page; on failure NewIndex is left
            // alone, and the error label gets the first result argument or an empty string.
            if (wizardpageWriteConfig.CommandResult == ECommandState.Success)
            {
                e.NewIndex = wizardpageBasicSetupCurrentConfig.Index;
            }
            else
            {
                if ((wizardpageWriteConfig.CommandResultArgs != null) && (wizardpageWriteConfig.CommandResultArgs.Length > 0))
                {
                    labelBasicSetupDownloadErrorDetails.Text = wizardpageWriteConfig.CommandResultArgs[0];
                }
                else
                {
                    labelBasicSetupDownloadErrorDetails.Text = "";
                }
            }
        }

        private void wizardpageFailure_PageEnter(object sender, PageSwitchEventArgs e)
        {
            foreach (TaskItem item in expandoMenu.Controls)
            {
                item.Enabled = true;
            }

            wizardBasicDeviceSetup.ExternalCloseAction.SessionAction = SessionAction.None;
        }

        private void buttonBasicSetupChangeConfig_Click(object sender, EventArgs e)
        {
            // Advances the wizard exactly as its own Next would, so the page Next handlers run as
            // well.
            wizardBasicDeviceSetup.PerformNext();
        }

        #endregion Wizard

        #region Data Path Providers

        private void dataPathProviderBasicDeviceSetupWizard_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            // Assigns only on a change, so the observer is enabled exactly while the full data
            // path is valid.
            if (basicSetupObserver.Enabled != dataPathProviderBasicDeviceSetupWizard.FullDataPathValid)
            {
                basicSetupObserver.Enabled = dataPathProviderBasicDeviceSetupWizard.FullDataPathValid;
            }
        }

        #endregion Data Path Providers

        #region Auxiliary

        /// <summary>
        /// A null value renames the existing ranges, an empty value clears them, and any other
        /// value rebuilds the bar from semicolon-separated pairs of a one-based channel number and
        /// a range length.
        /// </summary>
        private void UpdateRangesBar(string value, ValueRangesBar valueRangesBar)
        {
            if (value == null)
            {
                // No active configuration
                valueRangesBar.BeginInit();
                // Each range's Tag holds the zero-based channel index set when the range was
                // built.
                foreach (ValueRangesBar.BarRange range in valueRangesBar.BarRanges)
                {
                    range.Name = biChannelTags[(int)range.Tag];  // Does not create a NValueChangedEvent. That is why we cannot use range.Value
                }
                valueRangesBar.EndInit();
            }
            else if (value.Length == 0)
            {
                // Configuration in process
                valueRangesBar.BarRanges.Clear();
            }
            else
            {
                // For example "2;30;1;20" gives channel 2 over 0 to 30, channel 1 over 30 to 50,
                // and a high limit of 50.
                string[] tokens = value.Split(';');
                DbC.Assert(this, tokens.Length % 2 == 0, "Invalid data format");
                int low = 0;
                valueRangesBar.BeginInit();
                valueRangesBar.BarRanges.Clear();
                valueRangesBar.BarLowLimit = 0;
                // Each pair is laid right after the one before it, so low carries the running
                // total of the lengths.
                for (int i = 0; i < tokens.Length; i += 2)
                {
                    int high = 0;
                    int biChIndex;
                    if (!int.TryParse(tokens[i], out biChIndex) || !int.TryParse(tokens[i + 1], out high))
                    {
                        DbC.Fail(this, "Invalid data format");
                    }
                    biChIndex--;    // 1 based to zero based counting
                    DbC.Assert(this, biChIndex < biChannelTags.Length, "Invalid channel index!");
                    // The Tag keeps the zero-based index so the null branch can restore the
                    // channel name later.
                    valueRangesBar.BarRanges.Add(new ValueRangesBar.BarRange(biChannelTags[biChIndex], BiChannelColors[biChIndex], biChannelTags[biChIndex], low, low + high) { Tag = biChIndex });
                    low += high;
                }
                // The upper limit equals the sum of all lengths, so the ranges fill the bar
                // exactly.
                valueRangesBar.BarHighLimit = low;
                valueRangesBar.EndInit();
            }
        }


        #endregion Auxiliary

        #region VC/CH monitoring

        private void comboboxVcChConfigurationSensorUsage_ValueChanged(object sender, EventArgs e)
        {
            // Both hints apply only while no position detection is used (monitoring needs one).
            bool showHint = (int) comboboxVcChConfigurationSensorUsage.Value == (int) ESensorUsage.NoPositionDetection;
            messageareaVcChMonitoringTravelCountHint.Visible = showHint;
            // Both hints always share the same visibility.
            messageareaVcChMonitoringTravelTimesHint.Visible = showHint;
        }

        #endregion VC/CH monitoring


        #endregion Events

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose; the base class then
            // runs in either case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
