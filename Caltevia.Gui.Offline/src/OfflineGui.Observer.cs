/*
 * Subscription updates from two observers drive the form's navigation items and its basic setup
 * charts and captions. observer_Update routes each update by its client reference: one offset
 * range maps to BI channel items, another to VC channel items, and a mode value switches which of
 * the two sets is visible. basicSetupObserver_Update makes two passes over the same batch. The
 * first caches changed channel tags, updates captions and marks charts for a redraw. The second
 * applies the hint and the cycle data, and a cycle redraw cancels that chart's pending tag redraw.
 * ChannelName turns a subscribed value into display text for both handlers.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using PrireLin.Frameworks.GUIBase;
using Caltevia.DeviceModel.DataObjects;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace Caltevia.Gui.Offline
{
    public partial class OfflineGui
    {
        /// <summary>
        /// The updates of the form's observer (see the constructor and InitializeTaskItems): the device
        /// mode decides which channel items the navigation shows, and a channel item shows its
        /// channel's tagged name.
        /// </summary>
        private void observer_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (BaseSubscriptionService.SubscriptionData data in e.Updates)
            {
                int id = data.ClientReference;
                // Ids from the offset up to the offset plus the array length minus one map to
                // array indexes; for example, offset + 2 sets the text of biChTaskItems[2]. The BI
                // range is tested first, and ids matching no branch are ignored.
                if (id >= (int)SubscriptionId.BIChannelTagOffset && id < (int)SubscriptionId.BIChannelTagOffset + biChTaskItems.Length)
                {
                    biChTaskItems[id - (int)SubscriptionId.BIChannelTagOffset].Text = ChannelName(data);
                }
                else if (id >= (int)SubscriptionId.VCChannelTagOffset && id < (int)SubscriptionId.VCChannelTagOffset + vcChTaskItems.Length)
                {
                    vcChTaskItems[id - (int)SubscriptionId.VCChannelTagOffset].Text = ChannelName(data);
                }
                else if (id == (int)SubscriptionId.CalteviaMode)
                {
                    I32Value mode = data.Value as I32Value;
                    // A value that is not an I32Value leaves visibility and
                    // calteviaModeInitialized untouched.
                    if (mode == null)
                        continue;
                    // A mode equal to neither BI nor VC hides both sets of items.
                    foreach (TaskItem item in biChTaskItems)
                        item.Visible = mode.Value == (int)ECalteviaMode.BI;
                    foreach (TaskItem item in vcChTaskItems)
                        item.Visible = mode.Value == (int)ECalteviaMode.VC;
                    calteviaModeInitialized = true;
                }
            }
        }

        /// <summary>
        /// The updates of the basic setup wizard's observer, as on the online screen: a channel's tag
        /// names its section and its bar in the measurement cycle charts, the "channels 1, 4, 7, 10
        /// disabled" hint follows its applicability, and the cycle data redraws the two charts.
        /// </summary>
        private void basicSetupObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            // These flags defer chart redraws until after both passes, so several tag changes in
            // one batch cause at most one redraw per chart.
            bool updateColumnBarChannel14710 = false;
            bool updateColumnBarChannel2356891112 = false;

            foreach (BaseSubscriptionService.SubscriptionData subscriptionData in e.Updates)
            {
                // The channel count of 12 is fixed here, so biChannelTags must hold at least 12
                // entries.
                if ((subscriptionData.ClientReference >= (int)BasicSetupSubscriptionId.BIChannelTagOffset) && (subscriptionData.ClientReference < (int)BasicSetupSubscriptionId.BIChannelTagOffset + 12))
                {
                    int biChIndex = subscriptionData.ClientReference - (int)BasicSetupSubscriptionId.BIChannelTagOffset;
                    string tag = ChannelName(subscriptionData);
                    // Comparing with the cached tag means a repeated identical value touches
                    // neither captions nor charts.
                    if (tag != biChannelTags[biChIndex])
                    {
                        biChannelTags[biChIndex] = tag;
                        // Indexes 0, 3, 6 and 9 have their own sections and belong to the first
                        // chart. Every other index only marks the second chart.
                        switch (biChIndex)
                        {
                            case 0: sectionBasicSetupBiChannel1.HeaderCaption.Text = tag; updateColumnBarChannel14710 = true; break;
                            case 3: sectionBasicSetupBiChannel4.HeaderCaption.Text = tag; updateColumnBarChannel14710 = true; break;
                            case 6: sectionBasicSetupBiChannel7.HeaderCaption.Text = tag; updateColumnBarChannel14710 = true; break;
                            case 9: sectionBasicSetupBiChannel10.HeaderCaption.Text = tag; updateColumnBarChannel14710 = true; break;
                            default: updateColumnBarChannel2356891112 = true; break;
                        }
                    }
                }
            }
            // This pass runs after all tags of the batch are stored in biChannelTags, so a cycle
            // redraw here comes after the tag cache is current.
            foreach (BaseSubscriptionService.SubscriptionData subscriptionData in e.Updates)
            {
                switch (subscriptionData.ClientReference)
                {
                    case (int)BasicSetupSubscriptionId.Channel_1_4_7_10_DisabledHint:
                        // When not applicable, the area is hidden and emptied. Otherwise a message
                        // is added only while none is present, so repeated updates do not stack
                        // messages.
                        if (((IBasicDataObjectState)subscriptionData.Flags).IsNotApplicable)
                        {
                            messageareaDeviceSetupChannel4710DisabledHint.Visible = false;
                            messageareaDeviceSetupChannel4710DisabledHint.Messages.Clear();
                        }
                        else if (messageareaDeviceSetupChannel4710DisabledHint.Messages.Count == 0)
                        {
                            messageareaDeviceSetupChannel4710DisabledHint.Messages.Add(new MessageTemplate(null, ChannelName(subscriptionData), MessageLayout.FixedLine, resourceManagerProvider.ResourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information")));
                            messageareaDeviceSetupChannel4710DisabledHint.Visible = true;
                        }
                        break;
                    case (int)BasicSetupSubscriptionId.MeasurementCycle_1_4_7_10:
                        // An unchanged cycle value leaves any pending tag redraw in place.
                        if (subscriptionData.ValueChanged)
                        {
                            UpdateRangesBar(((StringValue)subscriptionData.Value).Value, rangesbarBasicSetupBiCycleTime14710);
                            // This chart was just redrawn with fresh cycle data, so the separate
                            // tag-driven redraw is dropped.
                            updateColumnBarChannel14710 = false;
                        }
                        break;
                    case (int)BasicSetupSubscriptionId.MeasurementCycle_2_3_5_6_8_9_11_12:
                        if (subscriptionData.ValueChanged)
                        {
                            UpdateRangesBar(((StringValue)subscriptionData.Value).Value, rangesbarBasicSetupBiCycleTime2356891112);
                            updateColumnBarChannel2356891112 = false;
                        }
                        break;
                }
            }
            // The pending redraw passes null instead of new cycle text.
            if (updateColumnBarChannel14710)
                UpdateRangesBar(null, rangesbarBasicSetupBiCycleTime14710);
            if (updateColumnBarChannel2356891112)
                UpdateRangesBar(null, rangesbarBasicSetupBiCycleTime2356891112);
        }

        private string ChannelName(BaseSubscriptionService.SubscriptionData data)
        {
            LocalizedStringValue name = data.Value as LocalizedStringValue;
            // A value that is null or not a LocalizedStringValue yields "-". Otherwise its Value
            // is used as a resource key.
            return (name == null) ? "-" : resourceManagerProvider.ResourceManager.GetString(name.Value);
        }
    }
}
