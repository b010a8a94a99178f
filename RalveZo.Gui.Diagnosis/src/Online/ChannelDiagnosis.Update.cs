using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace RalveZo.Gui.Online
{
    /// <summary>
    /// The channel observer's update: the NE107 states of the device or channel shown as messages.
    /// </summary>
    public partial class ChannelDiagnosis
    {
        // NE107 states (ENE107Status): 0 good, 1 passive; any higher state is a pending diagnosis.
        private const int StatusGood = 0;
        private const int StatusPassive = 1;

        /// <summary>
        /// The overall status shows the "good" or "passive" text while no diagnosis is pending; each further
        /// status (hardware, memory, body temperature, lead break ...) adds its message while its state is
        /// above "good", with the image that the status enumeration gives that state, and removes it again.
        /// The channel name becomes the section caption.
        /// </summary>
        private void channelObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (BaseSubscriptionService.SubscriptionData sub in e.Updates)
            {
                int id = sub.ClientReference;
                if (id == SubscriptionIdDiagEnum)
                {
                    this.diagEnum = sub.Value as EnumerationListValue;
                    continue;
                }

                if (id == SubscriptionIdChannelName)
                {
                    LocalizedStringValue name = sub.Value as LocalizedStringValue;
                    if (name != null && this.ResourceManager != null)
                        this.sectionChannel.HeaderCaption.Text = this.ResourceManager.GetString(name.Value);
                    continue;
                }

                I32Value value = sub.Value as I32Value;
                if (value == null || id < 0 || id >= this.diagMessages.Length)
                    continue;

                int state = value.Value;
                if (id == SubscriptionIdOverallStatus)
                {
                    this.ShowMessage(this.templateStatusGood, state == StatusGood, state);
                    this.ShowMessage(this.templateStatusPassive, state == StatusPassive, state);
                }
                else
                {
                    this.ShowMessage(this.diagMessages[id], state > StatusGood, state);
                }

                this.diagMsgStates[id] = state;
            }
        }

        private void ShowMessage(MessageTemplate template, bool show, int state)
        {
            if (template == null)
                return;

            if (show)
            {
                template.Image = this.GetStateImage(state);
                if (!this.messageareaAdditionalInfos.Messages.Contains(template))
                    this.messageareaAdditionalInfos.Messages.Add(template);
            }
            else
            {
                this.messageareaAdditionalInfos.Messages.TryRemove(template);
            }
        }

        private System.Drawing.Image GetStateImage(int state)
        {
            if (this.diagEnum == null || this.ResourceManager == null || !this.diagEnum.Contains(state))
                return null;

            EnumerationListEntry entry = this.diagEnum[state];
            return (entry.Image != null) ? this.ResourceManager.GetImage(entry.Image.Value, "x16") : null;
        }
    }
}
