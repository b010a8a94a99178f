using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Caltevia.DeviceModel.DataObjects;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace Caltevia.Gui.Online
{
    public partial class OnlineGui
    {
        /// <summary>
        /// The updates of the form's observer (see the subscriptions in the constructor and in
        /// InitializeTaskItems): the device mode decides which channel items the navigation shows,
        /// a channel item shows its channel's tagged name, the software and hardware write locks show
        /// their header messages, the DataExchange and old-BI-mode write locks show the hints beside
        /// the settings they lock (the old BI mode also locks the BI configuration pages of the basic
        /// setup), and the overall status list is kept for the diagnosis.
        /// </summary>
        private void observer_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (BaseSubscriptionService.SubscriptionData data in e.Updates)
            {
                int id = data.ClientReference;
                if (id >= (int)SubscriptionId.BIChannelTagOffset && id < (int)SubscriptionId.BIChannelTagOffset + biChTaskItems.Length)
                {
                    biChTaskItems[id - (int)SubscriptionId.BIChannelTagOffset].Text = ChannelName(data);
                    continue;
                }
                if (id >= (int)SubscriptionId.VCChannelTagOffset && id < (int)SubscriptionId.VCChannelTagOffset + vcChTaskItems.Length)
                {
                    vcChTaskItems[id - (int)SubscriptionId.VCChannelTagOffset].Text = ChannelName(data);
                    continue;
                }
                switch (id)
                {
                    case (int)SubscriptionId.CalteviaMode:
                        I32Value mode = data.Value as I32Value;
                        if (mode == null)
                            break;
                        foreach (TaskItem item in biChTaskItems)
                            item.Visible = mode.Value == (int)ECalteviaMode.BI;
                        foreach (TaskItem item in vcChTaskItems)
                            item.Visible = mode.Value == (int)ECalteviaMode.VC;
                        calteviaModeInitialized = true;
                        break;
                    case (int)SubscriptionId.WriteLocking:
                        ShowHeaderMessage(msgTemplateWriteLock, IsTrue(data));
                        break;
                    case (int)SubscriptionId.HwWriteProtection:
                        I32Value protection = data.Value as I32Value;
                        ShowHeaderMessage(msgTemplateHwWriteProtection, protection != null && protection.Value == (int)EWriteProtection.Protected);
                        break;
                    case (int)SubscriptionId.TempWriteLockDx:
                        bool dataExchange = IsTrue(data);
                        messageareaBasicSetupDeviceModeDisabledMsg.Visible = dataExchange;
                        messageareaDeviceDiagnosticsCondensedStatusDisabledMsg.Visible = dataExchange;
                        break;
                    case (int)SubscriptionId.TempWriteLockBi:
                        bool oldBiMode = IsTrue(data);
                        messageareaBasicSetupBiConfig1DisabledMsg.Visible = oldBiMode;
                        messageareaBasicSetupBiConfig2DisabledMsg.Visible = oldBiMode;
                        messageareaBiChConfigurationWireCheckDisabledMsg.Visible = oldBiMode;
                        SetWizardPageSectionsEnabledState(wizardpageBiConfig1, !oldBiMode);
                        SetWizardPageSectionsEnabledState(wizardpageBiConfig2, !oldBiMode);
                        break;
                    case (int)SubscriptionId.DiagEnumeration:
                        diagEnumList = data.Value as EnumerationListValue;
                        break;
                }
            }
        }

        private string ChannelName(BaseSubscriptionService.SubscriptionData data)
        {
            LocalizedStringValue name = data.Value as LocalizedStringValue;
            return (name == null) ? "-" : resourceManagerProvider.ResourceManager.GetString(name.Value);
        }

        private static bool IsTrue(BaseSubscriptionService.SubscriptionData data)
        {
            BooleanValue value = data.Value as BooleanValue;
            return value != null && value.Value;
        }

        /// <summary>
        /// Shows the message in the header message area once, or takes it away.
        /// </summary>
        private void ShowHeaderMessage(MessageTemplate message, bool show)
        {
            if (message == null)
                return;
            if (show && !messageArea.Messages.Contains(message))
                messageArea.Messages.Add(message);
            else if (!show && messageArea.Messages.Contains(message))
                messageArea.Messages.Remove(message);
        }
    }
}
