/*
 * Framed list that accepts only radio-button items. When a checked item is added, it unchecks the
 * first other checked item and raises the checked-changed event with the new item's index.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(RadioButtonGroup))]
    public class RadioButtonGroup : FramedListBase
    {
        public RadioButtonGroup() : base()
        {
        }

        protected override bool ValidateAddItem(IFramedListItem addedItem)
        {
            // Items of any other type are rejected.
            return addedItem is RadioButtonGroupItem;
        }

        protected override void OnItemAdded(IFramedListItem addedItem)
        {
            base.OnItemAdded(addedItem);
            if (addedItem.Checked)
            {
                foreach (IFramedListItem item in Items)
                {
                    if (item.Checked && !object.ReferenceEquals(item, addedItem))
                    {
                        item.Checked = false;
                        // Only the first other checked item found is cleared.
                        break;
                    }
                }
                // Raised only when the added item is checked; adding an unchecked item raises
                // nothing here.
                OnCheckedChanged(new CheckedChangedEventArgs(Items.IndexOf(addedItem)));
            }
        }
    }
}
