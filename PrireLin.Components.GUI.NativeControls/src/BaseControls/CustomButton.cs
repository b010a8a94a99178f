/*
 * Base for owner-drawn buttons that tracks a visual state of Normal, Hovered or Pressed from
 * mouse, keyboard and focus input, and repaints when that state changes. Every transition goes
 * through SetButtonState, which skips the repaint if the state is unchanged. The
 * IRemoteMouseClient members let another object feed mouse input into the same handlers. A nested
 * accessible object presents the control to accessibility clients as a push button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.BaseControls
{
	/// <summary>
	/// The constructor is protected, so only subclasses can be created.
	/// </summary>
	[ToolboxItem(false)]
	public class CustomButton : ControlEx, IRemoteMouseClient
	{
		/// <summary>
		/// Current visual state; it starts at the enum's default value and changes only through
		/// SetButtonState.
		/// </summary>
		private CustomButtonState buttonState;
		private bool drawFocusRectangle;

		#region Properties

		/// <summary>
		/// Gets or sets whether a focus rectangle is drawn if the button has the focus.
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool DrawFocusRectangle
		{
			get
			{
				return this.drawFocusRectangle;
			}
			set
			{
				this.drawFocusRectangle = value;
			}
		}

		/// <summary>
		/// Gets the button state.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public CustomButtonState ButtonState
		{
			get
			{
				return this.buttonState;
			}
		}

		#endregion

		#region Constructors

		protected CustomButton()
		{
			// Optimized drawing.
			SetStyle(ControlStyles.ResizeRedraw, true);

			// We don't want DoubleClick events.
			SetStyle(ControlStyles.StandardDoubleClick, false);
		}

		#endregion

		#region Methods

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			CustomButtonAccessibleObject accessibleObject = new CustomButtonAccessibleObject(this);
			return accessibleObject;
		}

		private void SetButtonState(CustomButtonState newButtonState)
		{
			// Refresh repaints synchronously, so skipping unchanged states avoids a redraw on
			// every mouse move.
			if (newButtonState != this.buttonState)
			{
				this.buttonState = newButtonState;
				this.Refresh();
			}
		}

		#endregion

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// ShowFocusCues lets Windows hide the rectangle until keyboard navigation is used,
			// even when the flag is on.
			if (this.Focused && this.ShowFocusCues && this.drawFocusRectangle)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			// A pressed button stays pressed when the mouse re-enters.
			if (this.buttonState == CustomButtonState.Normal)
			{
				this.SetButtonState(CustomButtonState.Hovered);
			}
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// A focused button keeps its hovered look after the mouse leaves.
			if (!this.Focused) this.SetButtonState(CustomButtonState.Normal);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Computes the in-bounds flag locally; RemoteMouseMove passes its caller's flag
			// instead.
			this.OnMouseMove(e, this.ClientRectangle.Contains(e.X, e.Y));
		}

		private void OnMouseMove(MouseEventArgs e, bool mouseInClientRect)
		{
			// Only a drag with the left button held changes state. Inside the bounds the button
			// shows pressed; outside it falls back to hovered if focused, or normal otherwise.
			// Plain movement leaves the state to enter and leave.
			if ((e.Button & MouseButtons.Left) != 0)
			{
				if (mouseInClientRect)
				{
					this.SetButtonState(CustomButtonState.Pressed);
				}
				else
				{
					if (this.Focused)
					{
						this.SetButtonState(CustomButtonState.Hovered);
					}
					else
					{
						this.SetButtonState(CustomButtonState.Normal);
					}
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.SetButtonState(CustomButtonState.Pressed);
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Release only moves pressed back to hovered; where the release happened is not
			// checked here.
			if (this.buttonState == CustomButtonState.Pressed)
			{
				this.SetButtonState(CustomButtonState.Hovered);
			}
			base.OnMouseUp(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The Pressed check keeps key auto-repeat from re-setting the state or marking the
			// event handled again.
			if ((e.KeyData == Keys.Space) && (this.buttonState != CustomButtonState.Pressed))
			{
				this.SetButtonState(CustomButtonState.Pressed);
				e.Handled = true;
			}
			
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if ((e.KeyData == Keys.Space) && (this.buttonState == CustomButtonState.Pressed))
			{
				this.SetButtonState(CustomButtonState.Hovered);
				// Click fires when Space is released, not pressed, after the state has dropped
				// back to hovered.
				this.OnClick(EventArgs.Empty);
				e.Handled = true;
			}

			base.OnKeyUp(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			if (this.buttonState == CustomButtonState.Normal)
			{
				// Focus gives a normal button the hovered look, and SetButtonState repaints it.
				// Otherwise an explicit Refresh is needed so that the focus rectangle appears.
				this.SetButtonState(CustomButtonState.Hovered);
			}
			else if (this.drawFocusRectangle)
			{
				this.Refresh();
			}
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			// The state falls to normal only if the mouse is not over the button; a hovered mouse
			// keeps the hovered look after focus leaves.
			if (!this.ClientRectangle.Contains(this.PointToClient(MousePosition)))
			{
				this.SetButtonState(CustomButtonState.Normal);
			}
			
			// Repaints so that a drawn focus rectangle is erased.
			if (this.drawFocusRectangle)
			{
				this.Refresh();
			}
			base.OnLostFocus(e);
		}

		#region IRemoteMouseClient Members

		public void RemoteMouseEnter(EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		public void RemoteMouseLeave(EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		public void RemoteMouseMove(MouseEventArgs e, bool mouseInClientRect)
		{
			this.OnMouseMove(e, mouseInClientRect);
		}

		public void RemoteMouseDown(MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}

		public void RemoteMouseUp(MouseEventArgs e, bool mouseInClientRect)
		{
			// The mouseInClientRect flag is not used; release always goes through OnMouseUp.
			this.OnMouseUp(e);
		}

		public void RemoteMouseClick(EventArgs e)
		{
			this.OnClick(e);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool WantDoubleClick
		{
			get
			{
				// Reports the style cleared in the constructor, so it is false unless a subclass
				// turns the style back on.
				return this.GetStyle(ControlStyles.StandardDoubleClick);
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool RemoteControlTriggersTooltip
		{
			// Hidden and not browsable, so the designer neither shows nor serializes this
			// property.
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		#endregion

		#endregion

		#region NestedTypes

		/// <summary>
		/// Describes the button to accessibility clients as a push button named by its Text;
		/// setting Name changes the Text.
		/// </summary>
		internal class CustomButtonAccessibleObject : Control.ControlAccessibleObject
		{
			CustomButton assignedButton;

			public CustomButtonAccessibleObject(CustomButton targetButton)
				: base(targetButton)
			{
				this.assignedButton = targetButton;
			}

			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.PushButton;
				}
			}

			public override string Name
			{
				get
				{
					return assignedButton.Text;
				}
				set
				{
					assignedButton.Text = value;
				}
			}

			public override AccessibleStates State
			{
				get
				{
					AccessibleStates stateBuilder = AccessibleStates.None;
					// Invisible takes precedence: a hidden, disabled button reports only
					// Invisible, and a visible, enabled one reports None.
					if (!assignedButton.Visible)
					{
						stateBuilder |= AccessibleStates.Invisible;
					}
					else if (!assignedButton.Enabled)
					{
						stateBuilder |= AccessibleStates.Unavailable;
					}
					return stateBuilder;
				}
			}

			public override string DefaultAction
			{
				get
				{
					if (assignedButton.Visible && assignedButton.Enabled)
					{
						return "Press";
					}
					return null;
				}
			}

			public override void DoDefaultAction()
			{
				// Acts only under the same condition for which DefaultAction advertises "Press",
				// raising Click directly without changing the visual state.
				if (assignedButton.Visible && assignedButton.Enabled)
				{
					assignedButton.OnClick(EventArgs.Empty);
				}
			}
		}

		#endregion
	}
}
