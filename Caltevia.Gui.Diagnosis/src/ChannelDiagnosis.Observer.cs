using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace Caltevia.Gui.Diagnosis
{
    public partial class ChannelDiagnosis
    {
        /// <summary>
        /// The updates of the channel's observer (see UpdateObserverSubscriptions): a new device mode
        /// rebuilds the channel's subscriptions, the channel's tagged name becomes the section caption,
        /// the overall status list is kept, and each diagnosis flag shows or takes away its message
        /// (keyed by its subscription id); with no message pending the "status is good" text is shown.
        /// </summary>
        private void channelObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            bool messagesChanged = false;
            foreach (BaseSubscriptionService.SubscriptionData data in e.Updates)
            {
                int id = data.ClientReference;
                if (id == (int)GeneralSubscriptionId.CalteviaMode)
                {
                    I32Value mode = data.Value as I32Value;
                    CalteviaMode? newMode = (mode == null) ? (CalteviaMode?)null : (CalteviaMode)mode.Value;
                    if (newMode != this.calteviaMode)
                    {
                        this.calteviaMode = newMode;
                        this.UpdateObserverSubscriptions();
                        return;
                    }
                }
                else if (id == (int)GeneralSubscriptionId.ChannelName)
                {
                    LocalizedStringValue name = data.Value as LocalizedStringValue;
                    if (name != null)
                        this.sectionChannel.HeaderCaption.Text = this.ResourceManager.GetString(name.Value);
                }
                else if (id == (int)GeneralSubscriptionId.DiagEnum)
                {
                    this.diagEnum = data.Value as EnumerationListValue;
                }
                else if (this.diagMessages.ContainsKey(id))
                {
                    BooleanValue active = data.Value as BooleanValue;
                    this.diagMsgStates[id] = (active != null && active.Value) ? 1 : 0;
                    messagesChanged = true;
                }
            }
            if (!messagesChanged)
                return;

            List<int> pending = new List<int>();
            foreach (KeyValuePair<int, int> state in this.diagMsgStates)
                if (state.Value != 0)
                    pending.Add(state.Key);
            pending.Sort();
            this.messageareaAdditionalInfos.Messages.Clear();
            foreach (int key in pending)
                this.messageareaAdditionalInfos.Messages.Add(this.diagMessages[key]);
            if (pending.Count == 0 && this.templateStatusGood != null)
                this.messageareaAdditionalInfos.Messages.Add(this.templateStatusGood);
        }
    }
}
