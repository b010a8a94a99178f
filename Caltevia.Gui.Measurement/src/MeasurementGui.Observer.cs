/*
 * Keeps the navigation in step with subscription updates. Each update's ClientReference selects a
 * BI channel item, a VC channel item or the device mode. Channel-tag ids form a block starting at
 * the matching offset, one id per task item. A mode update shows only the items of the active mode
 * and marks the mode as known.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using PrireLin.Frameworks.GUIBase;
using Caltevia.DeviceModel.DataObjects;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace Caltevia.Gui.Measurement
{
    public partial class MeasurementGui
    {
        /// <summary>
        /// The updates of the form's observer (see InitializeTaskItems): the device mode decides which
        /// channel items the navigation shows, and a channel item shows its channel's tagged name.
        /// </summary>
        private void observer_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (BaseSubscriptionService.SubscriptionData data in e.Updates)
            {
                int id = data.ClientReference;
                // Ids from the offset to offset plus Length minus one map to items 0 to Length
                // minus one; for example, offset+3 updates item 3. Ids outside that range never
                // index the arrays.
                if (id >= (int)SubscriptionId.BIChannelTagOffset && id < (int)SubscriptionId.BIChannelTagOffset + biChTaskItems.Length)
                {
                    int channel = id - (int)SubscriptionId.BIChannelTagOffset;
                    // Only the BI name is also stored in biChannelTags; the VC name goes straight
                    // to the item.
                    biChannelTags[channel] = ChannelName(data);
                    biChTaskItems[channel].Text = biChannelTags[channel];
                }
                else if (id >= (int)SubscriptionId.VCChannelTagOffset && id < (int)SubscriptionId.VCChannelTagOffset + vcChTaskItems.Length)
                {
                    vcChTaskItems[id - (int)SubscriptionId.VCChannelTagOffset].Text = ChannelName(data);
                }
                else if (id == (int)SubscriptionId.CalteviaMode)
                {
                    I32Value mode = data.Value as I32Value;
                    // An update without an I32Value leaves visibility and calteviaModeInitialized
                    // unchanged.
                    if (mode == null)
                        continue;
                    // A mode that is neither BI nor VC hides both sets of items.
                    foreach (TaskItem item in biChTaskItems)
                        item.Visible = mode.Value == (int)ECalteviaMode.BI;
                    foreach (TaskItem item in vcChTaskItems)
                        item.Visible = mode.Value == (int)ECalteviaMode.VC;
                    calteviaModeInitialized = true;
                }
            }
        }

        private string ChannelName(BaseSubscriptionService.SubscriptionData data)
        {
            LocalizedStringValue name = data.Value as LocalizedStringValue;
            // The value is used as a resource key; an update without a LocalizedStringValue shows
            // "-".
            return (name == null) ? "-" : resourceManagerProvider.ResourceManager.GetString(name.Value);
        }
    }
}
