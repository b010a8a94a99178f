/*
 * A RadioButton that sizes itself through AutoSizeHelper, toggles a native multi-line style bit,
 * and keeps its text alignment matched to Appearance. Normal pairs with MiddleLeft and Button with
 * MiddleCenter, and the designer persists TextAlign_ only when it leaves that pair. When a tooltip
 * string is set, mouse enter, mouse leave and help requests raise tooltip events stored in the
 * Events list, and GetTooltip builds the template. Outside callers can feed it simulated mouse
 * input through the Remote methods, whose coordinates are forced inside or outside the client
 * area. Remote enter and leave can mute the tooltip events through a shared flag. WndProc takes
 * over WM_WINDOWPOSCHANGED so that bounds and child order are refreshed after each move.
 */
using System;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxBitmap(typeof(RadioButton))]
    [ToolboxItem(true)]
    public class AdvancedRadioButton : RadioButton, IRemoteMouseClient, IAutoSizeControl, ITooltipClient
    {
        public AdvancedRadioButton()
        {
            // Hooking the handler here means every later Appearance change re-aligns the text; see
            // AdvancedRadioButton_AppearanceChanged.
            AppearanceChanged += new EventHandler(AdvancedRadioButton_AppearanceChanged);

            // GrowAndShrink must match the DefaultValue on AutoSizeMode, or the designer will
            // persist a value that equals the real default.
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
        }

        protected override Padding DefaultMargin { get { return Padding.Empty; } }

        /// <summary>
        /// Read by CreateParams each time the native window is created or restyled; true matches
        /// the DefaultValue on MultiLine.
        /// </summary>
        private bool multiLine = true;

        private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

        [Category("Layout"), DefaultValue(AutoSizeMode.GrowAndShrink), Browsable(true)]
        public AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set
            {
                // Nothing happens when the value is unchanged. When AutoSize is on, the parent is
                // asked to lay out again, naming this control and "AutoSize" as the cause. Without
                // a parent there is no layout to redo.
                if (value != GetAutoSizeMode())
                {
                    SetAutoSizeMode(value);
                    if (AutoSize && Parent != null) 
                        Parent.PerformLayout(this, "AutoSize");
                }
            }
        }

        [Category("Layout"), DefaultValue(AutoSizeDirection.Both)]
        public AutoSizeDirection AutoSizeDirection
        {
            get { return autoSizeDirection; }
            set
            {
                // Same rule as AutoSizeMode: only a real change with AutoSize on and a parent
                // present triggers a parent layout.
                if (value != autoSizeDirection)
                {
                    autoSizeDirection = value;
                    if (AutoSize && Parent != null)
                        Parent.PerformLayout(this, "AutoSize");
                }
            }
        }

        [Category("Appearance"), DefaultValue(true)]
        public bool MultiLine
        {
            get { return multiLine; }
            set 
            {
                if (value != multiLine)
                {
                    multiLine = value;
                    // UpdateStyles re-reads CreateParams, so the style bit changes on the existing
                    // native window without recreating it.
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Re-declared only to add RefreshProperties.All, so the property grid re-reads TextAlign_
        /// after the AppearanceChanged handler alters it.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public new Appearance Appearance
        {
            get { return base.Appearance; }
            set { base.Appearance = value; }
        }

        /// <summary>
        /// Hidden from the grid and from serialization; TextAlign_ takes its place, because its
        /// default depends on Appearance, which one DefaultValue attribute cannot express.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ContentAlignment TextAlign
        {
            get { return base.TextAlign; }
            set { base.TextAlign = value; }
        }

        [Category("Appearance")]
        public ContentAlignment TextAlign_
        {
            get { return this.TextAlign; }
            set { this.TextAlign = value; }
        }

        /// <summary>
        /// TextAlign_ is written only when it differs from the default for the current Appearance.
        /// For example, Button with MiddleLeft gives true, and Normal with MiddleLeft gives false.
        /// </summary>
        public bool ShouldSerializeTextAlign_()
        {
            return (this.Appearance == Appearance.Button && this.TextAlign_ != ContentAlignment.MiddleCenter) ||
                (this.Appearance == Appearance.Normal && this.TextAlign_ != ContentAlignment.MiddleLeft);
        }

        /// <summary>
        /// Restores the default for the current Appearance, the same pair ShouldSerializeTextAlign_
        /// checks against.
        /// </summary>
        public void ResetTextAlign_()
        {
            if (this.Appearance == Appearance.Button)
                this.TextAlign_ = ContentAlignment.MiddleCenter;
            else
                this.TextAlign_ = ContentAlignment.MiddleLeft;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The base preferred size is passed together with this control to AutoSizeHelper, and
            // that result is returned unchanged.
            return AutoSizeHelper.CalculatedSize2PreferredSize(this, base.GetPreferredSize(proposedSize));
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams baseParams = base.CreateParams;
                // Sets or clears the style bit chosen by multiLine; the rest of the base style is
                // left untouched.
                if (multiLine) baseParams.Style |= 0x00002000;
                else baseParams.Style &= ~0x00002000;
                return baseParams;
            }
        }

        void AdvancedRadioButton_AppearanceChanged(object sender, EventArgs e)
        {
            // Only the other mode's default is swapped. Normal to Button turns MiddleLeft into
            // MiddleCenter, and Button to Normal turns it back. Any other alignment, such as
            // TopRight, is kept.
            if (this.Appearance == Appearance.Button && this.TextAlign == ContentAlignment.MiddleLeft)
                this.TextAlign = ContentAlignment.MiddleCenter;
            else if (this.Appearance == Appearance.Normal && this.TextAlign == ContentAlignment.MiddleCenter)
                this.TextAlign = ContentAlignment.MiddleLeft;
        }

        #region Tooltip handling

        #region Tooltip properties and events

        /// <summary>
        /// Null or empty turns off all three tooltip events, and GetTooltip then returns null.
        /// </summary>
        private string tooltip;

        [DefaultValue(null)]
        public string Tooltip
        {
            get { return tooltip; }
            set { tooltip = value; }
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // Fires TooltipHelpRequested before the base help handling, and only when tooltip text
            // exists; tooltipEventsSuspended is not checked here.
            if (!string.IsNullOrEmpty(tooltip))
            {
                ObjectHelpEventHandler eh = (ObjectHelpEventHandler)Events[EVENT_TooltipHelpRequested];
                if (eh != null)
                    eh(this, ObjectEventArgs.Empty, hevent);
            }
            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Set to true only for the span of a remote enter or leave when
        /// remoteControlTriggersTooltip is false.
        /// </summary>
        private bool tooltipEventsSuspended = false;

        protected override void OnMouseEnter(EventArgs e)
        {
            // The base runs first, so ordinary MouseEnter subscribers are notified before the
            // tooltip event.
            base.OnMouseEnter(e);
            // Both conditions are required: a tooltip text, and no suspension by a remote call.
            if (!string.IsNullOrEmpty(tooltip) && !tooltipEventsSuspended)
            {
                ObjectEventHandler eh = (ObjectEventHandler)Events[EVENT_TooltipMouseEnter];
                if (eh != null)
                    eh(this, ObjectEventArgs.Empty);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Mirrors OnMouseEnter: base MouseLeave first, then the tooltip event under the same
            // two conditions.
            base.OnMouseLeave(e);
            if (!string.IsNullOrEmpty(tooltip) && !tooltipEventsSuspended)
            {
                ObjectEventHandler eh = (ObjectEventHandler)Events[EVENT_TooltipMouseLeave];
                if (eh != null)
                    eh(this, ObjectEventArgs.Empty);
            }
        }

        /// <summary>
        /// Each static object is an identity key into the Events handler list, one key per tooltip
        /// event.
        /// </summary>
        static readonly object EVENT_TooltipMouseEnter = new object();

        static readonly object EVENT_TooltipMouseLeave = new object();

        static readonly object EVENT_TooltipHelpRequested = new object();

        public event ObjectEventHandler TooltipMouseEnter
        {
            add { Events.AddHandler(EVENT_TooltipMouseEnter, value); }
            remove { Events.RemoveHandler(EVENT_TooltipMouseEnter, value); }
        }

        public event ObjectEventHandler TooltipMouseLeave
        {
            add { Events.AddHandler(EVENT_TooltipMouseLeave, value); }
            remove { Events.RemoveHandler(EVENT_TooltipMouseLeave, value); }
        }

        public event ObjectHelpEventHandler TooltipHelpRequested
        {
            add { Events.AddHandler(EVENT_TooltipHelpRequested, value); }
            remove { Events.RemoveHandler(EVENT_TooltipHelpRequested, value); }
        }

        #endregion

        #region ITooltipClient Members

        public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
        {
            TooltipTemplate tt = null;
            // Without text no template is made and null is returned. Otherwise
            // TooltipTemplate.CreateByEvent builds one for this event and control, and the text is
            // copied into it.
            if(!string.IsNullOrEmpty(tooltip))
            {
                tt = TooltipTemplate.CreateByEvent(ttEvent, this);
                tt.Text = tooltip;
            }
            return tt;
        }

        #endregion

        #endregion

        #region Remote control handling

        /// <summary>
        /// This method is used to simulate a MouseEnter event, independent of the current
        /// control and window state
        /// </summary>
        /// <param name="e">current event information available</param>
        public void RemoteMouseEnter(EventArgs e)
        {
            // The flag brackets only the OnMouseEnter call, so MouseEnter itself still fires and
            // only the tooltip event is muted.
            if (!remoteControlTriggersTooltip) tooltipEventsSuspended = true;
            OnMouseEnter(e);
            if (!remoteControlTriggersTooltip) tooltipEventsSuspended = false;
        }

        /// <summary>
        /// This method is used to simulate a MouseLeave event, independent of the current
        /// control and window state
        /// </summary>
        /// <param name="e">current event information available</param>
        public void RemoteMouseLeave(EventArgs e)
        {
            // Same bracket as RemoteMouseEnter, around OnMouseLeave.
            if (!remoteControlTriggersTooltip) tooltipEventsSuspended = true;
            OnMouseLeave(e);
            if (!remoteControlTriggersTooltip) tooltipEventsSuspended = false;
        }

        /// <summary>
        /// This method is used to simulate a MouseMove event, independent of the current
        /// control and window state
        /// </summary>
        /// <param name="e">current mouse position</param>
        /// <param name="mouseInClientRect">if the mouse is located within the visible client area</param>
        public void RemoteMouseMove(MouseEventArgs e, bool mouseInClientRect)
        {
            // The caller's inside/outside claim wins over the actual position. A point claimed
            // inside is clamped to the last pixel: ClientSize 100x20 with X 150 becomes 99.
            // Negative coordinates are raised to 0. A point claimed outside moves X to
            // ClientSize.Width, one pixel past the right edge.
            if (mouseInClientRect && !ClientRectangle.Contains(e.Location))
                e = new MouseEventArgs(e.Button, e.Clicks, Math.Max(0, Math.Min(ClientSize.Width - 1, e.X)), Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y)), e.Delta);
            else if (!mouseInClientRect && ClientRectangle.Contains(e.Location))
                e = new MouseEventArgs(e.Button, e.Clicks, ClientSize.Width, e.Y, e.Delta);
            OnMouseMove(e);
        }

        /// <summary>
        /// This method is used to simulate a MouseDown event, independent of the current
        /// control and window state
        /// </summary>
        /// <param name="e">current mouse position</param>
        public void RemoteMouseDown(MouseEventArgs e)
        {
            // Unlike move and up, a remote press is always placed inside. In a 100x20 client area,
            // (-5, 30) becomes (0, 19).
            if (!ClientRectangle.Contains(e.Location))
                e = new MouseEventArgs(e.Button, e.Clicks, Math.Max(0, Math.Min(ClientSize.Width - 1, e.X)), Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y)), e.Delta);
            OnMouseDown(e);
        }

        /// <summary>
        /// This method is used to simulate a MouseUp event, independent of the current
        /// control and window state
        /// </summary>
        /// <param name="e">current mouse position</param>
        /// <param name="mouseInClientRect">if the mouse is located within the visible client area</param>
        public void RemoteMouseUp(MouseEventArgs e, bool mouseInClientRect)
        {
            // Same forcing rules as RemoteMouseMove. A release reported at (50, 10) as outside
            // becomes (100, 10) in a 100x20 area, which lies just past the right edge.
            if (mouseInClientRect && !ClientRectangle.Contains(e.Location))
                e = new MouseEventArgs(e.Button, e.Clicks, Math.Max(0, Math.Min(ClientSize.Width - 1, e.X)), Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y)), e.Delta);
            else if (!mouseInClientRect && ClientRectangle.Contains(e.Location))
                e = new MouseEventArgs(e.Button, e.Clicks, ClientSize.Width, e.Y, e.Delta);
            OnMouseUp(e);
        }

        /// <summary>
        /// This method is used to simulate a MouseClick event, independent of the current
        /// control and window state
        /// </summary>
        /// <param name="e">current event information available</param>
        public void RemoteMouseClick(EventArgs e)
        {
            // Calls OnClick directly with no position, without any remote down or up before it.
            OnClick(e);
        }

        /// <summary>
        /// Retrieves whether the control passes double click messages to the operating System procedure
        /// </summary>
        public bool WantDoubleClick
        {
            // Reports the StandardDoubleClick control style as currently set.
            get { return GetStyle(ControlStyles.StandardDoubleClick); }
        }

        /// <summary>
        /// True by default, so remote enter and leave raise tooltip events just as real mouse
        /// movement does.
        /// </summary>
        private bool remoteControlTriggersTooltip = true;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoteControlTriggersTooltip
        {
            get { return remoteControlTriggersTooltip; }
            set { remoteControlTriggersTooltip = value; }
        }

        #endregion

        #region resize and position management

        protected override void WndProc(ref Message m)
        {
            // Only this message is taken over; every other message goes to the base WndProc.
            if (m.Msg == Win32API.WM_WINDOWPOSCHANGED)
                WmWindowPosChanged(ref m);
            else
                base.WndProc(ref m);
        }

        private unsafe void WmWindowPosChanged(ref Message m)
        {
            // Default window processing runs first; UpdateBounds then copies the new native
            // position and size into Bounds.
            DefWndProc(ref m);
            UpdateBounds();
            if (Parent != null)
            {
                IntPtr parentHandle = IntPtr.Zero;
                IntPtr controlHandle = IntPtr.Zero;
                // Handles stay IntPtr.Zero unless already created, because reading Handle would
                // create the native window.
                if (Parent.IsHandleCreated)
                    parentHandle = Parent.Handle;
                if (IsHandleCreated)
                    controlHandle = Handle;
                // Proceeds only when the native parent is Parent's handle, control-state bit
                // 0x00000100 is clear, and lParam carries a WINDOWPOS.
                if (Win32API.GetParent(controlHandle) == parentHandle && !DotNetEnvironment.GetControlState(this, 0x00000100) && m.LParam != IntPtr.Zero)
                {
                    Win32API.WINDOWPOS* p = (Win32API.WINDOWPOS*)m.LParam;
                    // Without SWP_NOZORDER the z-order may have moved, so
                    // DotNetEnvironment.UpdateChildControlIndex is called for this control.
                    if ((p->flags & Win32API.SWP_NOZORDER) == 0) DotNetEnvironment.UpdateChildControlIndex(this);
                } 
            }
        }

        #endregion


    }
}
