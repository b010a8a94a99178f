/*
 * Link-style label that can take focus and be clicked by mouse, by the Space key, by the
 * accessibility default action or through another control, and acts as a dialog button. Hover
 * state comes from the pointer over the label or over the optional HoverControl. It chooses the
 * font style and colour that GetFont and GetColor hand back, and each change calls Invalidate so
 * the label repaints. An enabled click first copies DialogResult into the containing form, then
 * raises the base Click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(LinkLabel))]
    public class AdvancedLinkLabel : AdvancedLabel, IButtonControl
    {
        /// <summary>
        /// Set when Space goes down on an enabled label and checked on Space up, so a click needs
        /// both halves of the key press; any other key down clears it.
        /// </summary>
        bool mouseDown = false;
        /// <summary>
        /// True while the pointer is over this label; it is only set while the label is enabled.
        /// </summary>
        bool hovered;
        /// <summary>
        /// True while the pointer is over HoverControl, which gives the same hot look as hovering
        /// the label itself.
        /// </summary>
        bool hoverControlHovered;
        Control hoverControl;
        Color foreColorHot = Color.Blue;
        FontStyle fontStyle = FontStyle.Underline;
        FontStyle fontStyleHot = FontStyle.Underline;
        DialogResult dialogResult = DialogResult.None;

        public AdvancedLinkLabel()
        {
            // Selectable, with TabStop below, lets the label take focus and so receive the Space
            // key handled in OnKeyDown and OnKeyUp.
            SetStyle(ControlStyles.Selectable | ControlStyles.UserMouse, true);

            Cursor = Cursors.Hand;
            TabStop = true;
            ForeColor = Color.Blue;
            AccessibleDefaultActionDescription = "Click";
        }

        /// <summary>
        /// Matches the Hand cursor set in the constructor, so the designer does not serialize the
        /// unchanged value.
        /// </summary>
        [DefaultValue(typeof(Cursor), "Hand")]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }

        [DefaultValue(typeof(Color), "Blue")]
        [Category("Appearance")]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [DefaultValue(typeof(Color), "Blue")]
        [Category("Appearance")]
        public Color ForeColorHot
        {
            get { return foreColorHot; }
            set
            {
                if (value != foreColorHot)
                {
                    foreColorHot = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(FontStyle.Underline)]
        [Editor(typeof(PrireLin.Components.GUI.NativeControls.Design.FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set
            {
                if (value != fontStyle)
                {
                    fontStyle = value;
                    // The measured size depends on the font style, so an auto-sized label asks its
                    // parent for a new layout.
                    if ((AutoSize) && (Parent != null))
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                    Invalidate();
                }
            }
        }

        [DefaultValue(FontStyle.Underline)]
        [Category("Appearance")]
        [Editor(typeof(PrireLin.Components.GUI.NativeControls.Design.FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public FontStyle FontStyleHot
        {
            get { return fontStyleHot; }
            set
            {
                if (value != fontStyleHot)
                {
                    fontStyleHot = value;
                    if ((AutoSize) && (Parent != null))
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                    Invalidate();
                }
            }
        }

        [Category("Behavior")]
        [DefaultValue(null)]
        public Control HoverControl
        {
            get { return hoverControl; }
            // Old handlers are removed before the new control is wired, so a replaced control no
            // longer changes hover state or forwards clicks; setting null only unwires.
            set
            {
                if (value != hoverControl)
                {
                    if (hoverControl != null)
                    {
                        hoverControl.MouseEnter -= new EventHandler(HoverControl_MouseEnter);
                        hoverControl.MouseLeave -= new EventHandler(HoverControl_MouseLeave);
                        hoverControl.Click -= new EventHandler(HoverControl_Click);
                    }

                    hoverControl = value;

                    if (hoverControl != null)
                    {
                        hoverControl.MouseEnter += new EventHandler(HoverControl_MouseEnter);
                        hoverControl.MouseLeave += new EventHandler(HoverControl_MouseLeave);
                        hoverControl.Click += new EventHandler(HoverControl_Click);
                    }
                }
            }
        }

        /// <summary>
        /// Measurement ignores hover, so the size stays fixed. When the hot style adds Bold or
        /// Italic, which widen glyphs, the hot style is measured so the hovered text still fits;
        /// for example, FontStyleHot Bold|Underline is used for measuring even while not hovered.
        /// All other usages follow the current hover state.
        /// </summary>
        protected override Font GetFont(FontUsage usage)
        {
            if (usage == FontUsage.Measurement)
            {
                if ((fontStyleHot & (FontStyle.Bold | FontStyle.Italic)) != 0)
                {
                    return new Font(Font, fontStyleHot);
                }
                else
                {
                    return new Font(Font, fontStyle);
                }
            }
            else
            {
                if ((hovered) || (hoverControlHovered))
                {
                    return new Font(Font, fontStyleHot);
                }
                else
                {
                    return new Font(Font, fontStyle);
                }
            }
        }

        /// <summary>
        /// The hot colour applies only to an enabled, hovered label; every other case falls back to
        /// the base colour.
        /// </summary>
        protected override Color GetColor()
        {
            if (Enabled)
            {
                if ((hovered) || (hoverControlHovered))
                {
                    return foreColorHot;
                }
            }

            return base.GetColor();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Disabling drops pressed and hover state. Re-enabling recomputes hover from the
            // cursor position, because OnMouseEnter ignores entries while disabled and the pointer
            // may already rest over the label or HoverControl.
            if (!Enabled)
            {
                if ((mouseDown) || (hovered) || (hoverControlHovered))
                {
                    mouseDown = false;
                    hovered = false;
                    hoverControlHovered = false;
                    Invalidate();
                }
            }
            else
            {
                if (ClientRectangle.Contains(PointToClient(Cursor.Position)))
                {
                    hovered = true;
                    Invalidate();
                }
                else if (hoverControl != null)
                {
                    if (hoverControl.ClientRectangle.Contains(hoverControl.PointToClient(Cursor.Position)))
                    {
                        hoverControlHovered = true;
                        Invalidate();
                    }
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Cleared first so that any key other than Space cancels a pending Space press.
            mouseDown = false;
            if ((Enabled) && (e.KeyData == Keys.Space))
            {
                mouseDown = true;
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // A click fires only if the matching Space down was seen while the label was enabled.
            if ((e.KeyData == Keys.Space) && (mouseDown))
            {
                OnClick(EventArgs.Empty);
                e.Handled = true;
            }

            mouseDown = false;
            base.OnKeyUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            if (Enabled)
            {
                hovered = true;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Cleared even while disabled, so leaving never keeps the hot look.
            hovered = false;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            if (Enabled)
            {
                // For a modally shown form, any value other than None closes it after this click;
                // the default None leaves it open.
                Form containingForm = FindForm();
                if (containingForm != null)
                {
                    containingForm.DialogResult = dialogResult;
                }

                AccessibilityNotifyClients(AccessibleEvents.StateChange, -1);
                AccessibilityNotifyClients(AccessibleEvents.NameChange, -1);

                base.OnClick(e);
            }
        }

        void HoverControl_MouseEnter(object sender, EventArgs e)
        {
            if (hoverControl.Enabled)
            {
                hoverControlHovered = true;
                Invalidate();
            }
        }

        void HoverControl_MouseLeave(object sender, EventArgs e)
        {
            hoverControlHovered = false;
            Invalidate();
        }

        void HoverControl_Click(object sender, EventArgs e)
        {
            // Goes through PerformClick, so a click on HoverControl is dropped while this label
            // cannot be selected.
            PerformClick();
        }


        protected override AccessibleObject CreateAccessibilityInstance()
        {
            AccessibleObject ao = base.CreateAccessibilityInstance();
            // The default accessibility action is routed to AccessibilityStore_DoDefaultAction,
            // and the label reports itself with the Link role.
            AccessibilityStore.DoDefaultAction_ += new EventHandledEventHandler(AccessibilityStore_DoDefaultAction);

            AccessibleRole = AccessibleRole.Link;

            return ao;
        }

        void AccessibilityStore_DoDefaultAction(object sender, EventHandledEventArgs e)
        {
            if (CanSelect)
            {
                OnClick(e);
            }
            // Marked handled even when the label cannot be selected, so the action is consumed
            // without a click.
            e.Handled = true;
        }

        #region IButtonControl Members

        /// <summary>
        /// Copied into the containing form on every enabled click.
        /// </summary>
        [DefaultValue(DialogResult.None)]
        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        /// <summary>
        /// CanSelect is false for a disabled or hidden label, so no click is raised then.
        /// </summary>
        public void PerformClick()
        {
            if (CanSelect)
            {
                OnClick(EventArgs.Empty);
            }
        }

        public void NotifyDefault(bool value)
        {
        }

        #endregion
    }
}
