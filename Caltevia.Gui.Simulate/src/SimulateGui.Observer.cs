/*
 * Routes each subscription update in a batch by its client reference. References in the BI or VC
 * channel-tag ranges rename the matching navigation task item. The mode reference shows one set of
 * channel items and hides the other. The two write-protection references add or remove a header
 * message. ShowHeaderMessage keeps each message in the area at most once, so repeated updates with
 * the same value change nothing.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using Caltevia.DeviceModel.DataObjects;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace Caltevia.Gui.Simulate
{
    public partial class SimulateGui
    {
        /// <summary>
        /// The updates of the form's observer (see the constructor and InitializeTaskItems): the device
        /// mode decides which channel items the navigation shows, a channel item shows its channel's
        /// tagged name, and the software and hardware write locks show their header messages.
        /// </summary>
        private void observer_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (BaseSubscriptionService.SubscriptionData data in e.Updates)
            {
                int id = data.ClientReference;
                // The range ends at the BI item count, so a reference past the last BI item falls
                // through to the VC check and then to the switch. Example: offset + 2 maps to
                // channel 2.
                if (id >= (int)SubscriptionId.BIChannelTagOffset && id < (int)SubscriptionId.BIChannelTagOffset + biChTaskItems.Length)
                {
                    int channel = id - (int)SubscriptionId.BIChannelTagOffset;
                    // Only BI names are also kept in biChannelTags; VC names go only to the item
                    // text.
                    biChannelTags[channel] = ChannelName(data);
                    biChTaskItems[channel].Text = biChannelTags[channel];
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
                        // A value of any other type leaves visibility and calteviaModeInitialized
                        // as they were.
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
                        BooleanValue locked = data.Value as BooleanValue;
                        // A missing or non-boolean value counts as unlocked and removes the
                        // message.
                        ShowHeaderMessage(msgTemplateWriteLock, locked != null && locked.Value);
                        break;
                    case (int)SubscriptionId.HwWriteProtection:
                        I32Value protection = data.Value as I32Value;
                        // Only the Protected value shows the message; any other number or value
                        // type removes it.
                        ShowHeaderMessage(msgTemplateHwWriteProtection, protection != null && protection.Value == (int)EWriteProtection.Protected);
                        break;
                }
            }
        }

        private string ChannelName(BaseSubscriptionService.SubscriptionData data)
        {
            LocalizedStringValue name = data.Value as LocalizedStringValue;
            // Without a localized string value the name is "-"; otherwise the value is used as a
            // resource key and the looked-up text is returned.
            return (name == null) ? "-" : resourceManagerProvider.ResourceManager.GetString(name.Value);
        }

        /// <summary>
        /// Shows the message in the header message area once, or takes it away.
        /// </summary>
        private void ShowHeaderMessage(MessageTemplate message, bool show)
        {
            if (message == null)
                return;
            // The Contains checks stop a repeated true from adding a duplicate and a repeated
            // false from removing an absent message.
            if (show && !messageArea.Messages.Contains(message))
                messageArea.Messages.Add(message);
            else if (!show && messageArea.Messages.Contains(message))
                messageArea.Messages.Remove(message);
        }
    }
}
