using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;


namespace PrireLin.Components.GUI.NativeControls {
	/// <summary>
	/// A CheckBox with multi-line text, auto-sizing along a chosen direction, a tooltip string, and
	/// mouse events forwarded from other controls.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(CheckBox))]
	public class AdvancedCheckBox : CheckBox, IRemoteMouseClient, IAutoSizeControl, ITooltipClient {

		private AutoSizeDirection autoSizeDirection_ = AutoSizeDirection.Both;
		private bool multiLine_ = true;
		private string tooltip_;
		private bool tooltipEventsSuspended_;
		private bool remoteControlTriggersTooltip_ = true;

		/// <summary>
		/// Grow-and-shrink is set in the constructor so that it matches the DefaultValue declared
		/// on AutoSizeMode.
		/// </summary>
		public AdvancedCheckBox() {
			SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
		}

		protected override Padding DefaultMargin {
			get {
				return Padding.Empty;
			}
		}

		[DefaultValue(AutoSizeMode.GrowAndShrink), Category("Layout"), Browsable(true)]
		public new AutoSizeMode AutoSizeMode {
			get {
				return GetAutoSizeMode();
			}
			set {
				if (value != GetAutoSizeMode()) {
					SetAutoSizeMode(value);
					// A change only matters while AutoSize is on; the parent lays out again so the
					// new size takes effect.
					if (AutoSize && Parent != null) {
						Parent.PerformLayout(this, "AutoSize");
					}
				}
			}
		}

		[DefaultValue(AutoSizeDirection.Both), Category("Layout")]
		public AutoSizeDirection AutoSizeDirection {
			get {
				return autoSizeDirection_;
			}
			set {
				if (value != autoSizeDirection_) {
					autoSizeDirection_ = value;
					if (AutoSize && Parent != null) {
						Parent.PerformLayout(this, "AutoSize");
					}
				}
			}
		}

		[DefaultValue(true), Category("Appearance")]
		public bool MultiLine {
			get {
				return multiLine_;
			}
			set {
				if (value != multiLine_) {
					multiLine_ = value;
					// BS_MULTILINE is a window style, so UpdateStyles applies it through
					// CreateParams.
					this.UpdateStyles();
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public new Appearance Appearance {
			get {
				return base.Appearance;
			}
			set {
				base.Appearance = value;
			}
		}

		// hide original property
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public new ContentAlignment TextAlign {
			get {
				return base.TextAlign;
			}
			set {
				base.TextAlign = value;
			}
		}

		[Category("Appearance")]
		public ContentAlignment TextAlign_ {
			get {
				return TextAlign;
			}
			set {
				TextAlign = value;
			}
		}

		/// <summary>
		/// The default alignment is MiddleCenter for the Button appearance and MiddleLeft for
		/// Normal; a value is written only when it differs from that default.
		/// </summary>
		public bool ShouldSerializeTextAlign_() {
			return Appearance == Appearance.Button && TextAlign_ != ContentAlignment.MiddleCenter ||
							Appearance == Appearance.Normal && TextAlign_ != ContentAlignment.MiddleLeft;
		}

		public void ResetTextAlign_() {
			if (Appearance == Appearance.Button)
				TextAlign_ = ContentAlignment.MiddleCenter;
			else
				TextAlign_ = ContentAlignment.MiddleLeft;
		}

		public override Size GetPreferredSize(Size proposedSize) {
			return AutoSizeHelper.CalculatedSize2PreferredSize(this, base.GetPreferredSize(proposedSize));
		}

		protected override CreateParams CreateParams {
			get {
				CreateParams createParams = base.CreateParams;
				if (multiLine_) {
					createParams.Style |= 0x00002000; //BS_MULTILINE
				} else {
					createParams.Style &= ~0x00002000; //BS_MULTILINE
				}
				return createParams;
			}
		}

		protected override void OnAppearanceChanged(EventArgs e) {
			base.OnAppearanceChanged(e);

			// Only the default alignment of the old appearance is swapped for the default of the
			// new one, so an alignment the user chose stays as it is.
			if (Appearance == Appearance.Button && TextAlign == ContentAlignment.MiddleLeft) {
				TextAlign = ContentAlignment.MiddleCenter;
			} else if (Appearance == Appearance.Normal && TextAlign == ContentAlignment.MiddleCenter) {
				TextAlign = ContentAlignment.MiddleLeft;
			}
		}

		#region ITooltip
		/// <summary>
		/// Gets or sets the tooltip.
		/// </summary>
		/// <value>The tooltip.</value>
		[DefaultValue((string) null)]
		public string Tooltip {
			get {
				return tooltip_;
			}
			set {
				tooltip_ = value;
			}
		}

		/// <summary>
		/// Fires the specified help request occurs and overrides <see cref="Control.OnHelpRequested"/>.
		/// </summary>
		/// <param name="hevent">The <see cref="HelpEventArgs"/> that contains the event data.</param>
		protected override void OnHelpRequested(HelpEventArgs hevent) {
			// The handler is called before the base method, and only while a tooltip text is set.
			if (!string.IsNullOrEmpty(tooltip_)) {
				ObjectHelpEventHandler handler = (ObjectHelpEventHandler) Events[EVENT_TooltipHelpRequested];
				if (handler != null) handler(this, ObjectEventArgs.Empty, hevent);
			}
			base.OnHelpRequested(hevent);
		}

		/// <summary>
		/// Raises the MouseEnter event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			// base runs first so the normal MouseEnter fires even when the tooltip events are held
			// back.
			if (!string.IsNullOrEmpty(tooltip_) && !tooltipEventsSuspended_) {
				ObjectEventHandler handler = (ObjectEventHandler) Events[EVENT_TooltipMouseEnter];
				if (handler != null) handler(this, ObjectEventArgs.Empty);
			}
		}

		/// <summary>
		/// Mouses the leave.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			if (!string.IsNullOrEmpty(tooltip_) && !tooltipEventsSuspended_) {
				ObjectEventHandler handler = (ObjectEventHandler) Events[EVENT_TooltipMouseLeave];
				if (handler != null) handler(this, ObjectEventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when [tooltip mouse enter].
		/// </summary>
		public event ObjectEventHandler TooltipMouseEnter {
			add {
				Events.AddHandler(EVENT_TooltipMouseEnter, value);
			}
			remove {
				Events.RemoveHandler(EVENT_TooltipMouseEnter, value);
			}
		}

		/// <summary>
		/// Occurs when [tooltip mouse leave].
		/// </summary>
		public event ObjectEventHandler TooltipMouseLeave {
			add {
				Events.AddHandler(EVENT_TooltipMouseLeave, value);
			}
			remove {
				Events.RemoveHandler(EVENT_TooltipMouseLeave, value);
			}
		}

		/// <summary>
		/// Occurs when [tooltip help requested].
		/// </summary>
		public event ObjectHelpEventHandler TooltipHelpRequested {
			add {
				Events.AddHandler(EVENT_TooltipHelpRequested, value);
			}
			remove {
				Events.RemoveHandler(EVENT_TooltipHelpRequested, value);
			}
		}

		public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent) {
			TooltipTemplate template = null;
			// Returns null when no tooltip text is set, which means no tooltip is shown.
			if (!string.IsNullOrEmpty(tooltip_)) {
				template = TooltipTemplate.CreateByEvent(ttEvent, this);
				template.Text = tooltip_;
			}
			return template;
		}

		private static readonly object EVENT_TooltipMouseEnter = new object();
		private static readonly object EVENT_TooltipMouseLeave = new object();
		private static readonly object EVENT_TooltipHelpRequested = new object();
		#endregion ITooltip

		#region IRemoteMouseClient
		/// <summary>
		/// Forwards a remote mouse enter.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void RemoteMouseEnter(EventArgs e) {
			// Holds back the tooltip events only for the duration of this forwarded call when
			// remote controls must not trigger the tooltip. If OnMouseEnter throws, the flag stays
			// set.
			if (!remoteControlTriggersTooltip_) tooltipEventsSuspended_ = true;
			OnMouseEnter(e);
			if (!remoteControlTriggersTooltip_) tooltipEventsSuspended_ = false;
		}

		/// <summary>
		/// Forwards a remote mouse leave.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void RemoteMouseLeave(EventArgs e) {
			if (!remoteControlTriggersTooltip_) tooltipEventsSuspended_ = true;
			OnMouseLeave(e);
			if (!remoteControlTriggersTooltip_) tooltipEventsSuspended_ = false;
		}

		/// <summary>
		/// Forwards a remote mouse move.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="mouseInClientRect">if set to <c>true</c> [mouse in client rect].</param>
		public void RemoteMouseMove(MouseEventArgs e, bool mouseInClientRect) {
			// The caller's view of inside or outside wins. A point said to be inside is clamped to
			// the last client pixel; a point said to be outside but lying inside is moved to x =
			// ClientSize.Width, the first column outside the control.
			if (mouseInClientRect && !ClientRectangle.Contains(e.Location)) {
				e = new MouseEventArgs(
					e.Button, e.Clicks,
					Math.Max(0, Math.Min(ClientSize.Width - 1, e.X)), Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y)),
					e.Delta);
			} else if (!mouseInClientRect && ClientRectangle.Contains(e.Location)) {
				e = new MouseEventArgs(
					e.Button, e.Clicks,
					ClientSize.Width, e.Y,
					e.Delta);
			}
			OnMouseMove(e);
		}

		/// <summary>
		/// Forwards a remote mouse down.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		public void RemoteMouseDown(MouseEventArgs e) {
			// A mouse down always counts as inside, so the point is clamped into the client area.
			if (!ClientRectangle.Contains(e.Location)) {
				e = new MouseEventArgs(
					e.Button, e.Clicks,
					Math.Max(0, Math.Min(ClientSize.Width - 1, e.X)), Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y)),
					e.Delta);
			}
			OnMouseDown(e);
		}

		/// <summary>
		/// Forwards a remote mouse up.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <param name="mouseInClientRect">if set to <c>true</c> [mouse in client rect].</param>
		public void RemoteMouseUp(MouseEventArgs e, bool mouseInClientRect) {
			if (mouseInClientRect && !ClientRectangle.Contains(e.Location)) {
				e = new MouseEventArgs(
					e.Button, e.Clicks,
					Math.Max(0, Math.Min(ClientSize.Width - 1, e.X)), Math.Max(0, Math.Min(ClientSize.Height - 1, e.Y)),
					e.Delta);
			} else if (!mouseInClientRect && ClientRectangle.Contains(e.Location)) {
				e = new MouseEventArgs(
					e.Button, e.Clicks,
					ClientSize.Width, e.Y,
					e.Delta);
			}
			OnMouseUp(e);
		}

		/// <summary>
		/// Forwards a remote mouse click.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void RemoteMouseClick(EventArgs e) {
			// Goes straight to OnClick; no mouse-up handling takes place.
			OnClick(e);
		}

		/// <summary>
		/// Holt einen Wert, welcher angibt, ob das Control Double-Clicks erwartet.
		/// </summary>
		public bool WantDoubleClick {
			get {
				// Reflects the StandardDoubleClick control style.
				return GetStyle(ControlStyles.StandardDoubleClick);
			}
		}

		/// <summary>
		/// Gibt an, ob die über <see cref="RemoteMouseEnter"/> und <see cref="RemoteMouseLeave"/> weitergeleiteten Mausereignisse den Tooltip auslösen.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RemoteControlTriggersTooltip {
			get {
				return remoteControlTriggersTooltip_;
			}
			set {
				remoteControlTriggersTooltip_ = value;
			}
		}
		#endregion
		
		#region Windows Managements
		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
				case Win32Const.WM_WINDOWPOSCHANGED:
					WmWindowPosChanged(ref m);
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// WMs the window pos changed.
		/// </summary>
		/// <param name="m">The m.</param>
		private unsafe void WmWindowPosChanged(ref Message m) {
			// Default handling and UpdateBounds run first so Bounds is current before the z-order
			// work.
			this.DefWndProc(ref m);
			UpdateBounds();

			if (Parent != null) {
				IntPtr hParent = IntPtr.Zero;
				IntPtr hControl = IntPtr.Zero;
				if (Parent.IsHandleCreated) {
					hParent = Parent.Handle;
				}
				if (IsHandleCreated) {
					hControl = Handle;
				}

				// The child index is synced only when the native parent is this Parent and state
				// bit 0x100 is clear. If either handle is missing, the zero handle is compared
				// instead.
				if (Win32API.GetParent(hControl) == hParent &&
						!DotNetEnvironment.GetControlState(this, 0x00000100) && m.LParam != IntPtr.Zero) {
					Win32API.WINDOWPOS* pWin32WindowPos = (Win32API.WINDOWPOS*) m.LParam;

					// Only a z-order change moves the child index.
					if ((pWin32WindowPos->flags & Win32Const.SWP_NOZORDER) == 0) {
						DotNetEnvironment.UpdateChildControlIndex(this);
					}
				}
			}
		}
		#endregion
	}
}
