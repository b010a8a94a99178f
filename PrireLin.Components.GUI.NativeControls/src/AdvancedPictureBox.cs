using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// An advances version of the <b>PictureBox</b>.
	/// <para>
	/// <list type="bullet">
	/// <item>Supports MSAA controls.</item>
	/// <item>Supports advanced disabled image - grayscale images by default (see <see cref="GrayscalePictureWhenDisabled"/>).</item>
	/// </list>
	/// </para>
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(PictureBox))]
	[System.ComponentModel.ToolboxItem(true)]
	public class AdvancedPictureBox : PictureBox, IAccessibilityStoreControl, ITooltipClient
	{
		#region Fields
		private AccessibilityStore accessibilityStore = null;

		private Image rawImage;

		private bool grayscalePictureWhenDisabled = true;

		private string tooltip = null;

		private Size cachedSize = Size.Empty;
		#endregion

		#region Events
		/// <summary>
		/// Raised when the tooltip requires displaying.
		/// </summary>
		public event ObjectEventHandler TooltipMouseEnter
		{
			add
			{
				Events.AddHandler(EVENT_TooltipMouseEnter, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_TooltipMouseEnter, value);
			}
		}

		/// <summary>
		/// Raised when the tooltip requires closing.
		/// </summary>
		public event ObjectEventHandler TooltipMouseLeave
		{
			add
			{
				Events.AddHandler(EVENT_TooltipMouseLeave, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_TooltipMouseLeave, value);
			}
		}

		/// <summary>
		/// Raised when the tooltip requires help link processing.
		/// </summary>
		public event ObjectHelpEventHandler TooltipHelpRequested
		{
			add
			{
				Events.AddHandler(EVENT_TooltipHelpRequested, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_TooltipHelpRequested, value);
			}
		}

		/// <summary>
		/// Static keys index the shared Events list, so each instance stores only handlers that
		/// were actually attached.
		/// </summary>
		private static readonly object EVENT_TooltipMouseEnter = new object();
		private static readonly object EVENT_TooltipMouseLeave = new object();
		private static readonly object EVENT_TooltipHelpRequested = new object();

		private static readonly object EVENT_ImageChanged = new object();

		/// <summary>
		/// Raised when the value of the Image property is changed.
		/// </summary>
		public event EventHandler ImageChanged
		{
			add
			{
				Events.AddHandler(EVENT_ImageChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_ImageChanged, value);
			}
		}
		#endregion

		#region Constructor
		public AdvancedPictureBox()
		{
			// Sets the graphic role to match the DefaultValue on AccessibleRole, so the designer
			// does not serialise it.
			AccessibleRole = AccessibleRole.Graphic;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the AccessibleRole  that is assigned to the control.
		/// </summary>
		[DefaultValue(AccessibleRole.Graphic)]
		public new AccessibleRole AccessibleRole
		{
			
			get { return base.AccessibleRole; }
			set { base.AccessibleRole = value; }
		}

		/// <summary>
		/// Overridden default margin.
		/// </summary>
		protected override Padding DefaultMargin
		{
			// The margin defaults to zero rather than the standard control margin.
			get { return Padding.Empty; }
		}
		#endregion

		#region GrayscalePictureWhenDisabled
		/// <summary>
		/// Gets or sets whether the picture should be converted to grayscale when the control is disabled.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool GrayscalePictureWhenDisabled
		{
			get { return grayscalePictureWhenDisabled; }
			set
			{
				// Skipping equal values avoids a needless image rebuild.
				if (value != grayscalePictureWhenDisabled)
				{
					grayscalePictureWhenDisabled = value;
					UpdateImage();
				}
			}
		}
		#endregion

		#region Image
		/// <summary>
		/// Gets or sets the image that is displayed by the <see cref="AdvancedPictureBox"/>.
		/// </summary>
		/// <remarks>
		/// The actual image may differ, if the conversion to grayscale is used.
		/// </remarks>
		[Category("Appearance")]
		[DefaultValue((Image)null)]
		public new Image Image
		{
			get { return rawImage; }
			set
			{
				// Assigning the same reference does nothing; a different reference always rebuilds
				// the displayed image and raises ImageChanged.
				if (value != rawImage)
				{
					rawImage = value;
					UpdateImage();
				}
			}
		}
		#endregion

		#region SizeMode
		/// <summary>
		/// Gets or sets how the image is displayed. The size of the control is restored
		/// when the auto size mode is switched off.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(PictureBoxSizeMode.Normal)]
		public new PictureBoxSizeMode SizeMode
		{
			get { return base.SizeMode; }
			set
			{
				if (value != base.SizeMode)
				{
					if (value == PictureBoxSizeMode.AutoSize)
					{
						// The size is remembered before AutoSize takes over, because auto-sizing
						// resizes the control to the image and the earlier size would otherwise be
						// lost.
						cachedSize = Size;
						base.SizeMode = value;
						return;
					}
					// Only leaving AutoSize restores the cached size; switching between other
					// modes keeps the current size.
					if (base.SizeMode == PictureBoxSizeMode.AutoSize)
					{
						// The mode changes first and the size is restored after it; in the other
						// order AutoSize would still be active and would override the assigned
						// size.
						base.SizeMode = value;
						Size = cachedSize;
						return;
					}
					base.SizeMode = value;
				}
			}
		}
		#endregion

		#region OnImageChanged
		/// <summary>
		/// Raises the ImageChanged event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnImageChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_ImageChanged];

			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region OnEnabledChanged override
		/// <summary>
		/// Overridden OnEnabledChanged. Calls the base and updates the image.
		/// </summary>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// The base runs first so Enabled already holds the new state when the displayed image
			// is chosen.
			UpdateImage();
		}
		#endregion

		#region UpdateImage
		private void UpdateImage()
		{
			// The grayscale copy is produced only when disabled, enabled for conversion and an
			// image exists; otherwise the base shows the raw image unchanged.
			if (!Enabled & grayscalePictureWhenDisabled & rawImage != null)
			{
				// Image keeps returning the raw image, so callers never see the converted copy
				// that is actually painted.
				base.Image = ImageProcessing.ConvertToDisabledR(rawImage);
			}
			else
			{
				base.Image = rawImage;
			}
			// ImageChanged is raised on every refresh, including enable changes and toggling the
			// grayscale flag, not only when Image is assigned.
			OnImageChanged(EventArgs.Empty);
		}
		#endregion

		#region Advanced tooltips
		/// <summary>
		/// Gets or sets the tooltip for this instance.
		/// </summary>
		[DefaultValue((string)null)]
		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		#region OnHelpRequeted override
		/// <summary>
		/// Overridden OnHelpRequested. Raises the help link processing event.
		/// </summary>
		/// <param name="hevent">
		/// A <see cref="HelpEventArgs"/> that contains the event data.
		/// </param>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			// Help-link handlers are raised only when a tooltip text is set; the base help
			// processing runs in every case.
			if (!String.IsNullOrEmpty(tooltip))
			{
				ObjectHelpEventHandler handler = Events[EVENT_TooltipHelpRequested] as ObjectHelpEventHandler;

				if (handler != null)
				{
					handler(this, ObjectEventArgs.Empty, hevent);
				}
			}
			base.OnHelpRequested(hevent);
		}
		#endregion

		#region OnMouseEnter override
		/// <summary>
		/// Overriden OnMouseEnter. Calls the base and displays the tooltip (raises <see cref="TooltipMouseEnter"/>).
		/// </summary>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			// Tooltip events are suppressed for a null or empty tooltip, so a shared tooltip
			// service never sees this control without text.
			if (!String.IsNullOrEmpty(tooltip))
			{
				ObjectEventHandler handler = Events[EVENT_TooltipMouseEnter] as ObjectEventHandler;

				if (handler != null)
				{
					handler(this, ObjectEventArgs.Empty);
				}
			}
		}
		#endregion

		#region OnMouseLeave override
		/// <summary>
		/// Overriden OnMouseLeave. Calls the base and hides the tooltip (raises <see cref="TooltipMouseLeave"/>.
		/// </summary>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// The same empty check as on enter keeps show and hide calls paired.
			if (!String.IsNullOrEmpty(tooltip))
			{
				ObjectEventHandler handler = Events[EVENT_TooltipMouseLeave] as ObjectEventHandler;

				if (handler != null)
				{
					handler(this, ObjectEventArgs.Empty);
				}
			}
		}
		#endregion

		#region GetTooltip
		/// <summary>
		/// Creates <see cref="ITooltipTemplate"/>ToolTip for an object based on the <paramref name="destObject"/> and 
		/// <paramref name="ttEvent"/> parameters.
		/// </summary>
		/// <param name="destObject">
		/// The <see cref="ObjectEventArgs"/> object passed by the dispatching client.
		/// </param>
		/// <param name="ttEvent">
		/// The <see cref="AdvancedTooltip.TooltipEvent"/>.
		/// </param>
		/// <returns>
		/// <b>ITooltipTemplate</b> (AT tooltip) instance.
		/// </returns>
		public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			TooltipTemplate tooltip = null;

			// Returns null when no tooltip text is set, matching the suppressed mouse events.
			if (!String.IsNullOrEmpty(this.tooltip))
			{
				tooltip = TooltipTemplate.CreateByEvent(ttEvent, this);
				tooltip.Text = this.Tooltip;
			}
			return tooltip;
		}
		#endregion
		#endregion

		#region MSAA
		/// <summary>
		/// Creates a new accessibility object for this control.
		/// </summary>
		/// <returns>
		/// A new <see cref="System.Windows.Forms.AccessibleObject"/> for this <b>Control</b>.
		/// </returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			// Reading AccessibilityStore here creates the store if needed, so building the
			// accessible object can raise AccessibilityStoreCreated.
			return AccessibilityStore.GetAccessibilityInstance(this);
		}

		/// <summary>
		/// Raised when the <see cref="AccessibilityStore"/> is created.
		/// </summary>
		public event EventHandler AccessibilityStoreCreated;

		/// <summary>
		/// Gets the <see cref="AccessibilityStore">MSAA store</see> for this control. Creates a new instance if not yet created.
		/// </summary>
		[Browsable(false)]
		public AccessibilityStore AccessibilityStore
		{
			get
			{
				// The store is created lazily on first access, and AccessibilityStoreCreated fires
				// once, at that first access.
				if (accessibilityStore == null)
				{
					accessibilityStore = new AccessibilityStore();
					if (AccessibilityStoreCreated != null)
					{
						AccessibilityStoreCreated(this, EventArgs.Empty);
					}
				}
				return accessibilityStore;
			}
		}

		/// <summary>
		/// Gets whether the MSAA store is created.
		/// </summary>
		[Browsable(false)]
		public bool IsAccessibilityStoreCreated
		{
			get { return accessibilityStore != null; }
		}
		#endregion

		#region WndProc & Messages
		/// <summary>
		/// Callback called when a window message is dispatched.
		/// </summary>
		/// <param name="m">
		/// The window <see cref="System.Windows.Forms.Message">message</see> to be processed.
		/// </param>
		protected override unsafe void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case Win32API.WM.WINDOWPOSCHANGED:
					WmWindowPosChanged(ref m);
					return;
			}
			base.WndProc(ref m);
		}
	
		private unsafe void WmWindowPosChanged(ref Message m)
		{
			// The default window procedure runs first so the window is already moved before
			// UpdateBounds reads its new position and size back into Bounds.
			DefWndProc(ref m);
			UpdateBounds();

			if (Parent != null)
			{
				IntPtr parentHandle = IntPtr.Zero;
				IntPtr handle = IntPtr.Zero;

				if (Parent.IsHandleCreated)
				{
					parentHandle = Parent.Handle;
				}
				if (this.IsHandleCreated)
				{
					handle = this.Handle;
				}

				// Child-index bookkeeping is done only while the native parent matches the managed
				// Parent; if either handle is not created, the zero handle makes the comparison
				// fail unless both are missing.
				if (Win32API.GetParent(handle) == parentHandle)
				{
					// A disposed control must not touch its parent's child list.
					if (!DotNetEnvironment.GetControlState(this, DotNetEnvironment.StateFlags.Disposed) && m.LParam != IntPtr.Zero)
					{
						// Update the child index in case this PictureBox is moved forward/backward
						// in the list of children of the parent control.
						Win32API.WINDOWPOS* windowPosition = (Win32API.WINDOWPOS*)((void*)m.LParam);
						// Moves that keep the z-order leave the sibling order unchanged, so the
						// child index is resynchronised only when SWP_NOZORDER is clear.
						if ((windowPosition->flags & Win32API.SWP.NOZORDER) == 0)
						{
							DotNetEnvironment.UpdateChildControlIndex(this);
						}
					}
				}
			}
		}
		#endregion
	}
}
