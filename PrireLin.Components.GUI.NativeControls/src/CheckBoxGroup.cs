/*
 * A framed-list control that accepts only CheckBoxGroupItem entries. Each item builds a check box
 * without text and a single-line label that passes focus and mouse input to that check box. The
 * item hands both controls to the list through Controls and TooltipControls and places them side
 * by side in Layout. It keeps text, tooltip and enabled state in step across the pair and
 * re-raises check changes with itself as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxBitmap(typeof(CheckBoxGroup))]
    [ToolboxItem(true)]
    public class CheckBoxGroup : FramedListBase
    {
        public CheckBoxGroup()
            : base()
        {
        }

        /// <summary>
        /// Returns false for any other IFramedListItem, so only CheckBoxGroupItem entries pass this
        /// check.
        /// </summary>
        protected override bool ValidateAddItem(IFramedListItem addedItem)
        {
            return (addedItem is CheckBoxGroupItem);
        }
    }

    /// <summary>
    /// One row of the group, owning the check box and label it creates in its constructor.
    /// </summary>
    public class CheckBoxGroupItem : IFramedListItem
    {
        private AdvancedLabel labelText;
        private AdvancedCheckBox checkboxControl;
        private object tag;

        /// <summary>
        /// Raised after the inner check box's Checked changes, with this item as sender; it is
        /// hidden from the designer and from IntelliSense.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler CheckedChanged;

        public CheckBoxGroupItem(string text, bool isChecked, object tag) 
            : this(text, true, isChecked, tag, null)
        {
        }

        /// <summary>
        /// Kept here rather than read back from the controls. It starts as true, so passing true to
        /// the constructor does not touch either control.
        /// </summary>
        private bool enabled = true;
        public CheckBoxGroupItem(string text, bool enabled, bool isChecked, object tag, string tooltip = null)
        {
            // The check box has no text of its own; the label beside it shows the item text and is
            // linked to the check box through FocusControl and MouseControl.
            checkboxControl = new AdvancedCheckBox();
                checkboxControl.Text = null;
                checkboxControl.AutoSize = true;
                checkboxControl.RemoteControlTriggersTooltip = false;

            labelText = new AdvancedLabel();
                labelText.TextAlign = ContentAlignment.MiddleLeft;
                labelText.Padding = new Padding(0);
                labelText.ForceSingleLine = true;
                // The label stays on one line and cuts long text with a character ellipsis;
                // auto-sizing only adjusts its height.
                labelText.Ellipsis = AdvancedLabelEllipsis.Character;
                labelText.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                labelText.AutoSizeDirection = AutoSizeDirection.Vertical;
                labelText.AutoSize = true;
                labelText.FocusControl = checkboxControl;
                labelText.FocusMouseControlOnClick = true;
                labelText.MouseControl = checkboxControl;

            // Initial values go through the public setters, so a null text becomes "" and the
            // tooltip reaches both controls.
            this.Text = text;
            this.Checked = isChecked;
            this.Enabled = enabled;
            this.tag = tag;
            this.Tooltip = tooltip;

            // Subscribed last, so assigning the initial Checked value above raises no
            // CheckedChanged.
            checkboxControl.CheckedChanged += CheckboxControl_CheckedChanged;
        }

        #region Public Properties

        /// <summary>
        /// A new array is built on each call, with the check box first and the label second.
        /// </summary>
        public Control[] Controls
        {
            get { return new Control[] { checkboxControl, labelText }; }
        }

        public AdvancedTooltip.ITooltipClient[] TooltipControls
        {
            get { return new AdvancedTooltip.ITooltipClient[] { checkboxControl, labelText }; }
        }

        public bool Checked
        {
            get
            {
                return checkboxControl.Checked;
            }
            set
            {
                if (value != checkboxControl.Checked)
                {
                    checkboxControl.Checked = value;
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
                // Null is stored as an empty string, so the Text getter never returns null.
                if (value == null) value = "";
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
                // Only a real change is pushed to the two controls, compared against the stored
                // flag.
                if (value != this.enabled)
                {
                    this.enabled = value;
                    checkboxControl.Enabled = enabled;
                    labelText.Enabled = enabled;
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
                this.tag = value;
            }
        }

        public string Tooltip
        {
            get
            {
                // Reads the label only; the setter below writes the same value to both controls,
                // so the two always agree.
                return labelText.Tooltip;
            }
            set
            {
                if (value != labelText.Tooltip)
                {
                    labelText.Tooltip = value;
                    checkboxControl.Tooltip = value;
                }
            }
        }

        #endregion

        #region Implementation of IFramedListItem

        /// <summary>
        /// Always reported as visible; nothing in this class can hide an item.
        /// </summary>
        bool IFramedListItem.Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Key and mouse-hover events are attached to the check box only; the label does not raise
        /// them through these accessors.
        /// </summary>
        public event KeyEventHandler KeyDown
        {
            add { checkboxControl.KeyDown += value; }
            remove { checkboxControl.KeyDown -= value; }
        }

        public event KeyPressEventHandler KeyPress
        {
            add { checkboxControl.KeyPress += value; }
            remove { checkboxControl.KeyPress -= value; }
        }

        public event KeyEventHandler KeyUp
        {
            add { checkboxControl.KeyUp += value; }
            remove { checkboxControl.KeyUp -= value; }
        }

        public event EventHandler MouseEnter
        {
            add { checkboxControl.MouseEnter += value; }
            remove { checkboxControl.MouseEnter -= value; }
        }

        public event EventHandler MouseLeave
        {
            add { checkboxControl.MouseLeave += value; }
            remove { checkboxControl.MouseLeave -= value; }
        }

        public Size GetPreferredSize(Size proposedSize)
        {
            Size checkBoxSize = checkboxControl.GetPreferredSize(proposedSize);
            Size labelSize = labelText.GetPreferredSize(proposedSize);
            // Width is the sum of both preferred widths plus a 3-pixel gap, and height is the
            // taller of the two. For example, a 15x17 check box and a 60x13 label give 78x17.
            return new Size(checkBoxSize.Width + labelSize.Width + 3, Math.Max(checkBoxSize.Height, labelSize.Height));
        }

        public void Layout(Rectangle itemRect, object layoutArgs)
        {
            Size checkBoxSize = checkboxControl.GetPreferredSize(itemRect.Size);
            Size labelSize = labelText.GetPreferredSize(itemRect.Size);

            // Each control is centred vertically with integer division and clipped to the item
            // height. For example, a height of 20 with a 17-pixel check box puts the box at Top+1.
            checkboxControl.Bounds = new Rectangle(
                itemRect.Left, itemRect.Top + (itemRect.Height - checkBoxSize.Height) / 2,
                checkBoxSize.Width, Math.Min(checkBoxSize.Height, itemRect.Height)
            );
            // The label starts after the check box and the same 3-pixel gap, and takes all the
            // remaining width.
            labelText.Bounds = new Rectangle(
                itemRect.Left + checkBoxSize.Width + 3, itemRect.Top + (itemRect.Height - labelSize.Height) / 2,
                itemRect.Width - checkBoxSize.Width - 3, Math.Min(labelSize.Height, itemRect.Height)
            );
        }

        #endregion

        #region Event Handlers

        void CheckboxControl_CheckedChanged(object sender, EventArgs args)
        {
            // Handlers receive this item as sender and null, not EventArgs.Empty, as args.
            if (CheckedChanged != null) CheckedChanged(this, null);
        }

        #endregion
    }
}
