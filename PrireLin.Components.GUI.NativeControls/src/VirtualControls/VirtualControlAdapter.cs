namespace PrireLin.Components.GUI.NativeControls.VirtualControls
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;

	/// <summary>
	/// A class which adapts the host control to a virtual control container.
	/// </summary>
	public class VirtualControlAdapter : VirtualControlContainer
	{
		private Control hostControl;
		/// <summary>
		/// Initializes a new instance of the VirtualControlAdapter class.
		/// </summary>
		/// <param name="hostControl">The host control.</param>
		public VirtualControlAdapter(Control hostControl)
		{
			// The adapter stays subscribed to these host events for as long as the host lives.
			this.hostControl = hostControl;

			// Hook up events

			// Property hooks
			this.hostControl.EnabledChanged += new EventHandler(HostControl_EnabledChanged);
			this.hostControl.VisibleChanged += new EventHandler(HostControl_VisibleChanged);
			this.hostControl.ForeColorChanged += new EventHandler(HostControl_ForeColorChanged);
			this.hostControl.BackColorChanged += new EventHandler(HostControl_BackColorChanged);
			this.hostControl.FontChanged += new EventHandler(HostControl_FontChanged);

			// Paint hook
			this.hostControl.Paint += new PaintEventHandler(HostControl_Paint);

			// Mouse move hook
			this.hostControl.MouseLeave += new EventHandler(HostControl_MouseLeave);
			this.hostControl.MouseMove += new MouseEventHandler(HostControl_MouseMove);
			this.hostControl.MouseDown += new MouseEventHandler(HostControl_MouseDown);
			this.hostControl.MouseUp += new MouseEventHandler(HostControl_MouseUp);

			// A non-empty name for accessibility tools and debugging.
			Name = "VirtualControls"; // so its not empty
		}

		#region Public Properties
		/// <summary>
		/// Gets or sets a value indicating whether if the virtual control is visible.
		/// </summary>
		[Browsable(false)]
		public override bool Visible
		{
			get
			{
				// Its own Visible flag counts first; otherwise it follows the host, or is visible
				// when there is no host.
				if (!IsVisible())
				{
					return false;
				}

				return hostControl != null ? hostControl.Visible : true; 
			}
			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether if the virtual control is enabled.
		/// </summary>
		[Browsable(false)]
		public override bool Enabled
		{
			get
			{
				if (!IsEnabled())
				{
					return false;
				}

				// Its own Enabled flag counts first; otherwise it follows the host, or is enabled
				// when there is no host.
				return hostControl != null ? hostControl.Enabled : true; 
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the font of the virtual control.
		/// </summary>
		[Browsable(false)]
		public override Font Font
		{
			get
			{
				// A font set on the adapter takes precedence; otherwise it inherits the host's,
				// then the default.
				if (Properties.Contains(_propertyFont))
				{
					return (Font) Properties[_propertyFont];
				}
				if (hostControl != null)
				{
					return hostControl.Font;
				}
				//Fallback
				return Control.DefaultFont;
			}

			set
			{
				base.Font = value;
			}
		}

		/// <summary>
		/// Gets or sets the ForeColor of the virtual control.
		/// </summary>
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				if (Properties.Contains(_propertyForeColor))
				{
					return (Color) Properties[_propertyForeColor];
				}
				if (hostControl != null)
				{
					return hostControl.ForeColor;
				}
				//Fallback
				return Control.DefaultForeColor;
			}

			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the BackColor of the virtual control.
		/// </summary>
		[Browsable(false)]
		public override Color BackColor
		{
			get
			{
				if (Properties.Contains(_propertyBackColor))
				{
					return (Color) Properties[_propertyBackColor];
				}
				if (hostControl != null)
				{
					return hostControl.BackColor;
				}
				//Fallback
				return Control.DefaultBackColor;
			}

			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Gets the host control.
		/// </summary>
		public override Control HostControl
		{
			get
			{
				return hostControl;
			}
		}
		#endregion

		/// <summary>
		/// Called when the parent control changes.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
		}

		/// <summary>
		/// Invalidates the host control.
		/// </summary>
		/// <param name="invalidRect"></param>
		public override void Invalidate(Rectangle invalidRect)
		{
			// Virtual coordinates are relative to the adapter; the host expects its own client
			// coordinates.
			invalidRect.Offset(Bounds.Location);
			if (hostControl != null)
			{
				hostControl.Invalidate(invalidRect);
			}
		}

		/// <summary>
		/// Converts the specified point from client relative coordinates to screen relative coordinates.
		/// </summary>
		public override Point PointToScreen(Point p)
		{
			// Adds the adapter's offset inside the host before converting with the host.
			p.Offset(Bounds.Location);
			if (hostControl != null)
			{
				p = hostControl.PointToScreen(p);
			}
			return p;
		}

		/// <summary>
		/// Suspend layout of the hostcontrol.
		/// </summary>
		protected override void ParentSuspendLayout()
		{
			if (hostControl != null)
			{
				hostControl.SuspendLayout();
			}
		}

		/// <summary>
		/// Layout the hostcontrol.
		/// </summary>
		/// <param name="affectedProperty"></param>
		protected override void ParentPerformLayout(string affectedProperty)
		{
			if (hostControl != null)
			{
				// The host takes the place of a parent container, so layout requests go to the
				// real window.
				hostControl.PerformLayout (null, affectedProperty);
			}
		}

		/// <summary>
		/// Resume layout of the hostcontrol.
		/// </summary>
		/// <param name="forceLayout"></param>
		protected override void ParentResumeLayout(bool forceLayout)
		{
			if (hostControl != null)
			{
				hostControl.ResumeLayout(forceLayout);
			}
		}

		#region Host Control event handlers
		private void HostControl_FontChanged(object sender, EventArgs e)
		{
			OnParentFontChanged(e);
		}

		private void HostControl_BackColorChanged(object sender, EventArgs e)
		{
			OnParentBackColorChanged(e);
		}

		private void HostControl_ForeColorChanged(object sender, EventArgs e)
		{
			OnParentForeColorChanged(e);
		}

		private void HostControl_VisibleChanged(object sender, EventArgs e)
		{
			OnParentVisibleChanged(e);
		}

		private void HostControl_EnabledChanged(object sender, EventArgs e)
		{
			OnParentEnabledChanged(e);
		}

		private void HostControl_Paint(object sender, PaintEventArgs e)
		{
			// Paints the adapter as a child of the host so its offset and clip apply.
			PaintChildControl(this, e);
		}

		private void HostControl_MouseMove(object sender, MouseEventArgs e)
		{
			// offset the mouse x/y so that the coordinates correspond to the adapters bounds.!!!
			MouseMoveInternal(new MouseEventArgs(e.Button, e.Clicks, e.X - Bounds.X, e.Y - Bounds.Y, e.Delta));
		}

		private void HostControl_MouseUp(object sender, MouseEventArgs e)
		{
			// offset the mouse x/y so that the coordinates correspond to the adapters bounds.!!!
			MouseUpInternal(new MouseEventArgs(e.Button, e.Clicks, e.X - Bounds.X, e.Y - Bounds.Y, e.Delta));
		}

		private void HostControl_MouseDown(object sender, MouseEventArgs e)
		{
			// offset the mouse x/y so that the coordinates correspond to the adapters bounds.!!!
			MouseDownInternal(new MouseEventArgs(e.Button, e.Clicks, e.X - Bounds.X, e.Y - Bounds.Y, e.Delta));
		}

		private void HostControl_MouseLeave(object sender, EventArgs e)
		{
			// When the pointer leaves the window the whole hover chain is sent MouseLeave.
			MouseLeaveInternal(e);
		}
		#endregion
	}
}
