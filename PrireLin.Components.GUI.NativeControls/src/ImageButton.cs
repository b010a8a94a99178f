namespace PrireLin.Components.GUI.NativeControls
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Design;


	/// <summary>
	/// The ImageButton control images itself when it is clicked or when the mouse hovers over it.
	/// Use this control when you want to use a single button with a variety of possible states.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(ImageButton))]
	
	public class ImageButton : PrireLin.Components.GUI.NativeControls.BaseControls.CustomButton
	{
		private Image imageNormal;
		private Image imageHovered;
		private Image imagePressed;

		/// <summary>
		/// The default <see cref="System.Drawing.Image"/> for the ImageButton control.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(null)
		]
		public Image ImageNormal
		{
			get 
			{
				return this.imageNormal;
			}
			set 
			{
				if (value != this.imageNormal) 
				{
					this.imageNormal = value;
					// Repaints only when the changed image is the one on show in the current
					// state.
					if (this.ButtonState == BaseControls.CustomButtonState.Normal)
						Refresh();
				}
			}
		}
		/// <summary>
		/// The <see cref="System.Drawing.Image"/> of the ImageButton to display when the mouse hovers over the control.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(null)
		]
		public Image ImageHovered
		{
			get 
			{
				return this.imageHovered;
			}
			set 
			{
				if (value != this.imageHovered) 
				{
					this.imageHovered = value;
					if (this.ButtonState == BaseControls.CustomButtonState.Hovered)
						Refresh();
				}
			}
		}
		/// <summary>
		/// The <see cref="System.Drawing.Image"/> of the ImageButton to display when the control is pressed.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(null)
		]
		public Image ImagePressed
		{
			get 
			{
				return this.imagePressed;
			}
			set 
			{
				if (value != this.imagePressed) 
				{
					this.imagePressed = value;
					if (this.ButtonState == BaseControls.CustomButtonState.Pressed)
						Refresh();
				}
			}
		}

		/// <summary>the text associated with the button.</summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		/// <summary>
		/// Constructs and initializes the image button control.
		/// </summary>
		public ImageButton() : base()
		{
		}

		#region Event Handlers

		/// <summary>
		/// Overrides the painting code of the base control to mimic the image button behaviour.
		/// </summary>
		/// <param name="e">See <see cref="System.Windows.Forms.PaintEventArgs">PaintEventArgs</see>.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = null;

			if (this.ButtonState == PrireLin.Components.GUI.NativeControls.BaseControls.CustomButtonState.Pressed) 
			{
				img = imagePressed;
			}
			// Pressed with no pressed image falls back to the hovered image, then to the normal
			// one.
			if (this.ButtonState != BaseControls.CustomButtonState.Normal && img == null)
				img = imageHovered;
			if (img == null)
				img = imageNormal;

			if (img != null)
			{
				if (!Enabled)
				{
					// When disabled, the normal image is the one drawn, whatever the state, unless
					// none is set, in which case the state's image is drawn;
					// centring uses its size, so a wider image gets a negative offset and is
					// clipped on both sides.
					Image disabledImg = imageNormal != null ? imageNormal : img;
					int xTempStart = (this.Width - disabledImg.Width)/2;
					int yTempStart = (this.Height - disabledImg.Height)/2;

					// Draw a disabled borderless image
					ControlPaint.DrawImageDisabled(
						e.Graphics, disabledImg,
						xTempStart, yTempStart,
						BackColor);
				}
				else
				{
					int xTempStart = (this.Width - img.Width)/2;
					int yTempStart = (this.Height - img.Height)/2;
					// Draw the image
					e.Graphics.DrawImage(img, xTempStart, yTempStart, img.Width, img.Height);
				}
			}
			// Let the base control also do their stuff
			base.OnPaint(e);
		}
		#endregion
	}
}
