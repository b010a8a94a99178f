/*
 * List item that pairs a radio button without text and a separate label to its right, so long text
 * can be cut with an ellipsis or wrap onto more lines. Checked state lives in the radio button,
 * and its changes are raised again as this item's CheckedChanged with the item as sender. Enabled
 * state and tooltip are pushed to both controls. Key and mouse enter/leave subscriptions are
 * forwarded to the radio button. The owning list asks for a preferred size, then calls Layout with
 * the rectangle it assigns.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls
{
    public class RadioButtonGroupItem : IFramedListItem
    {
        AdvancedLabel labelText;
        AdvancedRadioButton radiobuttonControl;
        private object tag;
        /// <summary>
        /// Kept separately so Enabled can compare against it and update both controls together.
        /// </summary>
        private bool enabled = true;

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public event EventHandler CheckedChanged;

        public RadioButtonGroupItem(string text, bool selected, object tag)
            : this(text, true, selected, tag, null, false)
        { }

        public RadioButtonGroupItem(string text, bool enabled, bool selected,
                                    object tag, string tooltip = null, bool multiLineText = false)
        {
            radiobuttonControl = new AdvancedRadioButton();
            // The label draws the text, so the radio button carries none.
            radiobuttonControl.Text = null;
            radiobuttonControl.AutoSize = true;
            radiobuttonControl.RemoteControlTriggersTooltip = false;
            labelText = new AdvancedLabel();
            labelText.TextAlign = ContentAlignment.MiddleLeft;
            labelText.Padding = new Padding(0);
            labelText.Ellipsis = AdvancedLabelEllipsis.Character;
            // Text stays on one line and is cut with an ellipsis unless multiLineText is set.
            labelText.ForceSingleLine = !multiLineText;
            labelText.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Width comes from Layout, and only the height follows the text.
            labelText.AutoSizeDirection = AutoSizeDirection.Vertical;
            labelText.AutoSize = true;
            // The label's focus and mouse targets are set to the radio button, tying the two
            // controls' interaction together.
            labelText.FocusControl = radiobuttonControl;
            labelText.FocusMouseControlOnClick = true;
            labelText.MouseControl = radiobuttonControl;
            Text = text;
            // Set before the handler is attached below, so the initial state raises no
            // CheckedChanged.
            Checked = selected;
            // The field starts as true, so passing true changes nothing, while false disables both
            // controls.
            Enabled = enabled;
            this.tag = tag;
            Tooltip = tooltip;

            radiobuttonControl.CheckedChanged += new EventHandler(RadiobuttonControl_CheckedChanged);
        }

        public System.Windows.Forms.Control[] Controls
        {
            get
            {
                // A new array is built on each call, with the radio button first and the label
                // second.
                return new Control[] { radiobuttonControl, labelText };
            }
        }

        public ITooltipClient[] TooltipControls
        {
            get
            {
                return new ITooltipClient[] { radiobuttonControl, labelText };
            }
        }

        public bool Checked
        {
            get
            {
                return radiobuttonControl.Checked;
            }
            set
            {
                if (value != radiobuttonControl.Checked)
                {
                    radiobuttonControl.Checked = value;
                }
            }
        }

        public string Text
        {
            get
            {
                return labelText.Text;
            }

            set
            {
                // Null is stored as an empty string, so Text never returns null.
                if (value == null)
                    value = "";
                labelText.Text = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }

            set
            {
                if (value != enabled)
                {
                    enabled = value;
                    labelText.Enabled = enabled;
                    radiobuttonControl.Enabled = enabled;
                }
            }
        }

        public object Tag
        {
            get
            {
                return tag;
            }

            set
            {
                tag = value;
            }
        }

        public string Tooltip
        {
            get
            {
                return labelText.Tooltip;
            }
            set
            {
                // Only the label's tooltip is compared, since the setter always gives both
                // controls the same value.
                if (value != this.labelText.Tooltip)
                {
                    this.labelText.Tooltip = value;
                    this.radiobuttonControl.Tooltip = value;
                }
            }
        }

        bool IFramedListItem.Visible
        {
            get
            {
                // Items of this type are always reported visible to the list.
                return true;
            }
        }

        /// <summary>
        /// Handlers attach directly to the radio button, so they receive it, not this item, as
        /// sender.
        /// </summary>
        public event KeyEventHandler KeyDown
        {
            add
            {
                radiobuttonControl.KeyDown += value;
            }
            remove
            {
                radiobuttonControl.KeyDown -= value;
            }
        }

        public event KeyPressEventHandler KeyPress
        {
            add
            {
                radiobuttonControl.KeyPress += value;
            }
            remove
            {
                radiobuttonControl.KeyPress -= value;
            }
        }

        public event KeyEventHandler KeyUp
        {
            add
            {
                radiobuttonControl.KeyUp += value;
            }
            remove
            {
                radiobuttonControl.KeyUp -= value;
            }
        }

        public event EventHandler MouseEnter
        {
            add
            {
                radiobuttonControl.MouseEnter += value;
            }
            remove
            {
                radiobuttonControl.MouseEnter -= value;
            }
        }

        public event EventHandler MouseLeave
        {
            add
            {
                radiobuttonControl.MouseLeave += value;
            }
            remove
            {
                radiobuttonControl.MouseLeave -= value;
            }
        }

        public Size GetPreferredSize(Size proposedSize)
        {
            var radiobuttonSize = radiobuttonControl.GetPreferredSize(proposedSize);
            var labelSize = labelText.GetPreferredSize(proposedSize);
            // The width adds a 3 pixel gap between the controls, and the height is the taller of
            // the two. Example: a radio button of 17 by 17 and a label of 80 by 15 give 100 by 17.
            return new Size(radiobuttonSize.Width + labelSize.Width + 3,
                            Math.Max(radiobuttonSize.Height, labelSize.Height));
        }

        public void Layout(Rectangle itemRect, object layoutArgs)
        {
            var radiobuttonSize = radiobuttonControl.GetPreferredSize(itemRect.Size);
            var labelSize = labelText.GetPreferredSize(itemRect.Size);
            // Each control is centered vertically and clipped to the item height. Example: an item
            // 21 high and a radio button 17 high give a top offset of 2.
            radiobuttonControl.Bounds = new Rectangle(itemRect.Left,
                                                      itemRect.Top + (itemRect.Height - radiobuttonSize.Height) / 2,
                                                      radiobuttonSize.Width, Math.Min(radiobuttonSize.Height, itemRect.Height));
            // The label takes the width left after the radio button and gap, which is where the
            // ellipsis applies.
            labelText.Bounds = new Rectangle(itemRect.Left + radiobuttonSize.Width + 3,
                                             itemRect.Top + (itemRect.Height - labelSize.Height) / 2,
                                             itemRect.Width - radiobuttonSize.Width - 3, Math.Min(labelSize.Height, itemRect.Height));
        }

        private void RadiobuttonControl_CheckedChanged(object sender, EventArgs e)
        {
            // Raised again with the item as sender, so handlers need not know about the inner
            // control.
            if (CheckedChanged != null)
                CheckedChanged(this, EventArgs.Empty);
        }
    }
}
