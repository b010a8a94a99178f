/*
 * Toggle button. A click flips Checked, unless UncheckOnClick is off and the button is already
 * checked. While checked, the button draws with the active or pressed fill and the hovered border.
 * Setting Checked to a new value calls OnCheckedChanged, which repaints and then unchecks every
 * other checked button with the same nonzero GroupId in the same parent, so a group acts like
 * radio buttons. It then raises CheckedChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// Creates a checkbox button that can toggled to remain on.
    /// </summary>
    public class ImageOfficeXpCheckButton : ImageOfficeXpButton
    {
        bool checkedState = false;
        /// <summary>
        /// Zero means no group; only nonzero values link buttons that share a parent.
        /// </summary>
        int groupId;

        //Event raised after Checked state has changed:
        [Category("Behavior")]
        public event EventHandler CheckedChanged;

        //Uncheck the button when its down and being clicked again?
        bool uncheckOnClick = true;

        //Raise checked changed event on uncheck/check
        bool raiseCheckedEventOnUncheck = true;

        /// <summary>
        /// Creates a new OfficeXpCheckButton instance.
        /// </summary>
        public ImageOfficeXpCheckButton()
        {
        }

        [DefaultValue(false)]
        [Category("Appearance")]
        public bool Checked
        {
            get { return checkedState; }
            set
            {
                // Assigning the current value does nothing, so there is no repaint and no event.
                if (value != checkedState)
                {
                    checkedState = value;
                    OnCheckedChanged();
                }
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool UncheckOnClick
        {
            get { return uncheckOnClick; }
            set { uncheckOnClick = value; }
        }


        [DefaultValue(true)]
        [Category("Behavior")]
        public bool RaiseCheckedEventOnUncheck
        {
            get { return raiseCheckedEventOnUncheck; }
            set { raiseCheckedEventOnUncheck = value; }
        }

        [Category("Behavior")]
        [DefaultValue(0)]
        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        protected override System.Drawing.Color FillColor
        {
            get
            {
                if (this.Enabled && Checked)
                {
                    // Only the Normal and Hovered states are changed for a checked button: Normal
                    // shows the active fill, Hovered shows the pressed fill, and any other state
                    // falls through to the base colour.
                    switch (this.ButtonState)
                    {
                        case CustomButtonState.Normal:
                            return FillColorActive;
                        case CustomButtonState.Hovered:
                            return FillColorPressed;
                    }
                }
                return base.FillColor;
            }
        }

        protected override System.Drawing.Color BorderColor
        {
            get
            {
                // A checked button at rest borrows the hovered border so it stays outlined.
                if (this.Enabled && Checked && this.ButtonState == CustomButtonState.Normal)
                {
                    return BorderColorHovered;
                }
                return base.BorderColor;
            }
        }


        protected virtual void OnCheckedChanged()
        {
            this.Refresh();
            // Group handling runs only when this button has just become checked. Setting a
            // sibling's Checked to false enters that sibling's OnCheckedChanged, which skips this
            // loop because the sibling is now unchecked.
            if (this.Checked && this.groupId != 0 && this.Parent != null)
            {
                foreach (Control control in this.Parent.Controls)
                {
                    ImageOfficeXpCheckButton checkButton = control as ImageOfficeXpCheckButton;
                     if (checkButton != null && checkButton != this && 
                         checkButton.GroupId == this.groupId && checkButton.Checked)
                     {
                         checkButton.Checked = false;
                     }
                }
            }

            // Checking always raises the event. Unchecking raises it only while
            // RaiseCheckedEventOnUncheck is true, and that also applies to siblings unchecked by
            // the group loop above.
            if (this.Checked || this.raiseCheckedEventOnUncheck)
            {
                if (this.CheckedChanged != null)
                {
                    this.CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Overridden so that we can toggle the down state
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // base.OnClick runs first, so Click handlers still see the old Checked value. A
            // checked button with UncheckOnClick false stays checked, so only code or another
            // member of its group can release it.
            if (!this.Checked || this.uncheckOnClick)
            {
                this.Checked = !this.Checked;
            }
        }
    }
}
