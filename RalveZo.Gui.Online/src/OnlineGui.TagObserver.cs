/*
 * Routes each subscription update the tag observer delivers to the GUI by its client reference.
 * The write lock and hardware write protection values show or hide header messages. Channel names
 * relabel the navigation items. NE107 state numbers are stored in diagStates and turned into
 * icons. An icon needs both a stored state and the enumeration list, and these can arrive in
 * either order. So a new list redraws all nine slots, and a new state redraws only its own slot.
 * Channel names and channel diagnostics each use a contiguous ID range that starts at its offset,
 * one ID per navigation item.
 */
using System.Drawing;
using BrinoLin.BasicDataTypes;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase;
using BaseSubscriptionService = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace RalveZo.Gui.Online
{
    /// <summary>
    /// The tag observer's update: the write lock messages in the header, and the device's and channels'
    /// names and NE107 state icons in the navigation pane.
    /// </summary>
    public partial class OnlineGui
    {
        // Last NE107 state of the device (index 0) and of each channel (1..8); -1 while none arrived.
        private readonly int[] diagStates = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };

        /// <summary>
        /// Updates are handled one by one in the order given, and an ID that matches no branch is
        /// ignored.
        /// </summary>
        private void tagObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (BaseSubscriptionService.SubscriptionData sub in e.Updates)
            {
                int id = sub.ClientReference;
                if (id == SubscriptionIdWriteLocking)
                {
                    // A missing value, or one that is not a BooleanValue, counts as unlocked, so
                    // the message is removed.
                    BooleanValue locked = sub.Value as BooleanValue;
                    ShowHeaderMessage(msgTemplateWriteLock, locked != null && locked.Value);
                }
                else if (id == SubscriptionIdHwWriteProtection)
                {
                    // Any value but 0 is an active hardware write protection.
                    I32Value protection = sub.Value as I32Value;
                    ShowHeaderMessage(msgTemplateHwWriteProtection, protection != null && protection.Value != 0);
                }
                else if (id == SubscriptionIdDiagEnum)
                {
                    // A new list may make states stored earlier resolvable, so every slot is
                    // redrawn, and UpdateDiagImage skips the slots still at -1.
                    channelDiagEnumList = sub.Value as EnumerationListValue;
                    for (int i = 0; i < diagStates.Length; i++)
                        UpdateDiagImage(i);
                }
                else if (id == SubscriptionIdDeviceDiag)
                {
                    SetDiagState(0, sub.Value as I32Value);
                }
                else if (id >= SubscriptionIdChannelTagOffset && id < SubscriptionIdChannelTagOffset + channelTaskItems.Length)
                {
                    // The ID maps directly to an item: SubscriptionIdChannelTagOffset + 2 relabels
                    // channelTaskItems[2]. The value is used as a resource key, and the item shows
                    // the string the resource manager returns for it.
                    LocalizedStringValue name = sub.Value as LocalizedStringValue;
                    if (name != null)
                        channelTaskItems[id - SubscriptionIdChannelTagOffset].Text = resourceManagerProvider.ResourceManager.GetString(name.Value);
                }
                else if (id >= SubscriptionIdChannelDiagOffset && id < SubscriptionIdChannelDiagOffset + channelTaskItems.Length)
                {
                    // Channel slots are shifted by one because slot 0 is the device's:
                    // SubscriptionIdChannelDiagOffset + 2 stores into diagStates[3], which draws
                    // channelTaskItems[2].
                    SetDiagState(id - SubscriptionIdChannelDiagOffset + 1, sub.Value as I32Value);
                }
            }
        }

        /// <summary>
        /// Keeps each template in the message area at most once: showing adds it only when it is
        /// absent, so repeated identical updates change nothing.
        /// </summary>
        private void ShowHeaderMessage(MessageTemplate template, bool show)
        {
            // The templates exist once the GUI has initialized; no update arrives before that.
            if (template == null)
                return;
            if (show)
            {
                if (!messageArea.Messages.Contains(template))
                    messageArea.Messages.Add(template);
            }
            else
            {
                messageArea.Messages.TryRemove(template);
            }
        }

        /// <summary>
        /// An update that is null or not an I32Value keeps the last stored state and icon.
        /// </summary>
        private void SetDiagState(int index, I32Value state)
        {
            if (state == null)
                return;
            diagStates[index] = state.Value;
            UpdateDiagImage(index);
        }

        /// <summary>
        /// Leaves the current icon in place when the state is unset, the list is missing or has no
        /// entry for the state, or no image is found.
        /// </summary>
        private void UpdateDiagImage(int index)
        {
            int state = diagStates[index];
            if (state < 0 || channelDiagEnumList == null || !channelDiagEnumList.Contains(state))
                return;
            // The stored state number is the lookup key into the enumeration list.
            EnumerationListEntry entry = channelDiagEnumList[state];
            if (entry.Image == null)
                return;
            Image image = resourceManagerProvider.ResourceManager.GetImage(entry.Image.Value, "x12");
            if (image == null)
                return;
            // Slot 0 draws the device item, and slot n draws channelTaskItems[n - 1].
            if (index == 0)
                taskitemDevice.Image = image;
            else
                channelTaskItems[index - 1].Image = image;
        }
    }
}
