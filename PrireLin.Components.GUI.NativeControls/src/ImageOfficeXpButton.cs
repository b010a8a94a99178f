namespace PrireLin.Components.GUI.NativeControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	using System.Windows.Forms.Design;
	using System.Security.Permissions;
	using System.Drawing.Text;
	using PrireLin.Components.GUI.NativeControls.Classes;

	/// <summary>
	/// A button similar to Office XP buttons, including an image and full text rendering.
	/// </summary>
	/// <remarks>
	/// Main properties: Image, Text, Ellipsis, UseMnemonic.
	/// </remarks>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof (ImageButton))]
    public class ImageOfficeXpButton : OfficeXpButton
    {
		/// <summary>
		/// Gap in pixels between image and text, used the same way for measuring and painting so
		/// the preferred size matches the painted layout.
		/// </summary>
		private const int ImageTextSpacing = 4;

		private Image image;
		private AdvancedLabelEllipsis ellipsis;
		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;
		private bool useMnemonic = true;
		private BooleanSetting useCompatibleTextRendering = BooleanSetting.Auto;

		/// <summary>
		/// Creates a new instance of ImageOfficeXpButton.
		/// </summary>
		public ImageOfficeXpButton()
		{
			// Fixed width and height stop the base layout from resizing the control itself; size
			// follows GetPreferredSize when AutoSize is on.
			this.SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
			this.SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
		}

		/// <summary>Gets or sets whether the control should resize to fit its contents automatically.</summary>
		/// <value><see langword="true"/> if the control should resize to fit its contents automatically; otherwise <see langword="false"/>.
		/// The default is <see langword="false"/>.</value>
		/// <remarks>The size of the control is adjusted automatically,
		/// depending on the value of the <see cref="AutoSizeMode"/> property.</remarks>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; }
		}

		/// <summary>
		/// Gets or sets a value specifying the behavior if the size changes because of the auto size functionality.
		/// </summary>
		/// <value>One of the enumeration values.</value>
		[Category("Layout")]
		[DefaultValue(AutoSizeMode.GrowAndShrink)]
		public virtual AutoSizeMode AutoSizeMode
		{
			get { return this.GetAutoSizeMode(); }
			set
			{
				if (value != this.GetAutoSizeMode())
				{
					this.SetAutoSizeMode(value);
					// Only a parented auto-sized control is re-laid out; otherwise the new mode
					// takes effect on the next layout.
					if (this.AutoSize && this.Parent != null)
						this.Parent.PerformLayout(this, "AutoSize");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value specifying in which directions the control should be sized if <see cref="AutoSize"/> is enabled.
		/// </summary>
		/// <value>One of the enumeration values. The default is <see cref="AutoSizeDirection.Both"/>.</value>
		[DefaultValue(AutoSizeDirection.Both)]
		[Category("Layout")]
		public AutoSizeDirection AutoSizeDirection
		{
			get { return autoSizeDirection; }
			set
			{
				if (value != autoSizeDirection)
				{
					autoSizeDirection = value;
					if (this.AutoSize && this.Parent != null)
						this.Parent.PerformLayout(this, "AutoSize");
				}
			}
		}

		/// <summary>
		/// Gets or sets the image to display on the button.
		/// </summary>
		/// <value>An object of type <see cref="Image"/>. The default is <see langword="null"/>.</value>
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(null)]
		public Image Image
		{
			get { return image; }
			set 
			{ 
				// Compares by reference, so assigning the same image again does not repaint.
				if (value != image)
				{
					image = value;
					if (this.AutoSize && this.Parent != null)
						this.Parent.PerformLayout(this, "Image");
					Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the inactive border is displayed.
		/// </summary>
		/// <value><see langword="true"/> if the inactive border is displayed; otherwise <see langword="false"/>. The default is <see langword="false"/>.</value>
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool ShowInactiveBorder
		{
			get { return ShowInactiveBorderInternal;}
			set { ShowInactiveBorderInternal = value;}
		}

		/// <summary>
		/// Gets or sets whether to ellipsis the button text.
		/// </summary>
		/// <value>One of the enumeration values. The default is <see cref="AdvancedLabelEllipsis.None"/>.</value>
		[Category("Behavior")]
		[DefaultValue(AdvancedLabelEllipsis.None)]
		public AdvancedLabelEllipsis Ellipsis
		{
			get { return ellipsis; }
			set
			{
				if (value != ellipsis)
				{
					ellipsis = value;
					OnEllipsisChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether ampersand (&amp;) characters in the Text property are displayed as an underlined character.
		/// </summary>
		/// <value>A value indicating whether ampersand characters are rendered as prefix for a hotkey.
		/// The default is <see langword="true"/>.</value>
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool UseMnemonic
		{
			get { return useMnemonic; }
			set 
			{ 
				// Mnemonic handling is part of the window style set in CreateParams, so the handle
				// must be rebuilt for the change to take effect.
				if (value != useMnemonic)
				{
					useMnemonic = value;
					RecreateHandle();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the button should use the <see cref="Graphics"/> class or GDI+ to measure and draw the button text.
		/// </summary>
		/// <value>One of the enumeration values. The default is <see cref="BooleanSetting.Auto"/>.</value>
		/// <remarks>If the value is <see cref="BooleanSetting.Auto"/>, the application wide default setting is used.</remarks>
		[DefaultValue(BooleanSetting.Auto)]
		[Category("Behavior")]
		public BooleanSetting UseCompatibleTextRendering
		{
			get { return this.useCompatibleTextRendering; }
			set
			{
				if (value != this.useCompatibleTextRendering)
				{
					this.useCompatibleTextRendering = value;
					// The text measuring path may change, which can change the preferred size.
					if (this.AutoSize && this.Parent != null)
						this.Parent.PerformLayout(this, "UseCompatibleTextRendering");
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns the effective setting whether to use compatible text rendering.
		/// </summary>
		protected bool UseCompatibleTextRendering_
		{
			get
			{
				switch (this.useCompatibleTextRendering)
				{
					case BooleanSetting.Auto:
						// Auto defers to the application-wide default reported by
						// DotNetEnvironment.
						return DotNetEnvironment.UseCompatibleTextRenderingDefault;
					case BooleanSetting.True:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Gets the required creation parameters when the control handle is created.
		/// </summary>
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
			get
			{
				CreateParams cp = base.CreateParams;
				if (!this.UseMnemonic)
					cp.Style |= 0x00000080;
				return cp;
			}
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <remarks>
		/// This method is overridden to support the new AutoSize functionality.
		/// </remarks>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// initialize size
			Size preferredSize = Size.Empty;

			// get the size of the image
			if (this.image != null)
				preferredSize = this.image.Size;

			// calculate the size of the text
			if (!String.IsNullOrEmpty(this.Text))
			{
				// add text spacing
				if (this.image != null)
					preferredSize.Width += ImageTextSpacing;

				// Measures with the same engine used to paint, since GDI+ and GDI give different
				// sizes for the same text.
				if (this.UseCompatibleTextRendering_)
				{
					// initialize the string format object
					using (StringFormat format = this.CreateStringFormat(false))
					{
						// Width Int32.MaxValue together with NoWrap keeps the text on one line
						// while measuring.
						SizeF size = MeasurementGrahics.Graphics.MeasureString(this.Text, this.Font, Int32.MaxValue, format);
						// GDI+ returns fractional sizes; they are rounded up so the text is never
						// clipped. For example 57.2 x 13.4 becomes 58 x 14.
						preferredSize = new Size(preferredSize.Width + (int)Math.Ceiling(size.Width),
							Math.Max(preferredSize.Height, (int)Math.Ceiling(size.Height)));
					}
				}
				else
				{
					// Ellipsis flags are left out when measuring, so the full text width is asked
					// for.
					Size size = TextRenderer.MeasureText(this.Text, this.Font, SizeUtils.MaxSize, this.CreateTextFormatFlags(false));
					preferredSize = new Size(preferredSize.Width + size.Width, Math.Max(preferredSize.Height, size.Height));
				}
			}

			// convert to automatic preferred size
			return AutoSizeHelper.CalculatedSize2PreferredSize(this, preferredSize, this.Padding.Size);
		}

		/// <summary>
		/// Called when the <see cref="Ellipsis"/> property has changed; redraws the button.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
		protected virtual void OnEllipsisChanged(EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.TextChanged"/> event.
		/// </summary>
		/// <remarks>
		/// This method is overridden to support the new AutoSize functionality.
		/// </remarks>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			if (this.AutoSize && this.Parent != null)
				this.Parent.PerformLayout(this, "Text");
			Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.Paint"/> event.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// get the client rectangle
			Rectangle clientRect = this.ClientRectangle;

			// initialize the internal display rectangle
			Rectangle displayRect = new Rectangle(clientRect.X + this.Padding.Left, clientRect.Y + this.Padding.Top,
				Math.Max(0, clientRect.Width - this.Padding.Horizontal), Math.Max(0, clientRect.Height - this.Padding.Vertical));

			// draw the image
			if (this.image != null)
			{
				// The image is centred vertically; when there is no text it is also centred
				// horizontally, otherwise it sits at the left edge.
				int imageY = displayRect.Top + (displayRect.Height - this.image.Height) / 2;
				int imageX;
				if (String.IsNullOrEmpty(this.Text))
					imageX = displayRect.Left + (displayRect.Width - this.image.Width) / 2;
				else
					imageX = displayRect.Left;
				if (!this.Enabled)
					ControlPaint.DrawImageDisabled(e.Graphics, this.image, imageX, imageY, this.BackColor);
				else
					e.Graphics.DrawImage(this.image, imageX, imageY, this.image.Width, this.image.Height);

				// reduce size of the remaining internal display rectangle
				displayRect.X = displayRect.X + this.image.Width + ImageTextSpacing;
				// Clamped at zero so a narrow button skips the text instead of drawing into a
				// negative width.
				displayRect.Width = Math.Max(0, displayRect.Width - this.image.Width - ImageTextSpacing);
				
			}

			// draw the text
			if (!String.IsNullOrEmpty(this.Text) && displayRect.Width > 0)
			{
				// get the effective text color
				Color textColor = this.Enabled ? e.Graphics.GetNearestColor(this.ForeColor) : SystemColors.GrayText;
				if (this.UseCompatibleTextRendering_)
				{
					// create the string format object
					using (StringFormat format = this.CreateStringFormat(true))
					{
						// draw the text
						using (Brush brush = new SolidBrush(textColor))
							e.Graphics.DrawString(this.Text, this.Font, brush, displayRect, format);
					}
				}
				else
				{
					// create the text format flags
					TextFormatFlags flags = this.CreateTextFormatFlags(true);

					// draw the text
					TextRenderer.DrawText(e.Graphics, this.Text, this.Font, displayRect, textColor, flags);
				}
			}

			// let the base control paint the other details
			base.OnPaint(e);
		}

		/// <summary>
		/// The setEllipsis argument is false when measuring and true when painting, so measurement
		/// always covers the untrimmed text.
		/// </summary>
		private TextFormatFlags CreateTextFormatFlags(bool setEllipsis)
		{
			TextFormatFlags flags = TextFormatFlags.TextBoxControl | TextFormatFlags.VerticalCenter;

			if (this.RightToLeft == RightToLeft.Yes)
				flags |= TextFormatFlags.RightToLeft;
			// When mnemonics are on but keyboard cues are hidden, the ampersand is still read as a
			// prefix, just not underlined.
			if (!this.UseMnemonic)
				flags |= TextFormatFlags.NoPrefix;
			else if (!this.ShowKeyboardCues)
				flags |= TextFormatFlags.HidePrefix;
			if (setEllipsis)
			{
				switch (this.ellipsis)
				{
					case AdvancedLabelEllipsis.Character:
						flags |= TextFormatFlags.EndEllipsis;
						break;
					case AdvancedLabelEllipsis.Word:
						flags |= TextFormatFlags.WordEllipsis;
						break;
					case AdvancedLabelEllipsis.Path:
						flags |= TextFormatFlags.PathEllipsis;
						break;
				}
			}

			return flags;
		}

		private StringFormat CreateStringFormat(bool setEllipsis)
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Center;

			if (this.RightToLeft == RightToLeft.Yes)
				stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			if (!this.UseMnemonic)
				stringFormat.HotkeyPrefix = HotkeyPrefix.None;
			else if (this.ShowKeyboardCues)
				stringFormat.HotkeyPrefix = HotkeyPrefix.Show;
			else
				stringFormat.HotkeyPrefix = HotkeyPrefix.Hide;
			// Trailing spaces count toward the measured width only when auto-sizing, so the size
			// covers them.
			if (this.AutoSize)
				stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			if (setEllipsis)
			{
				switch (this.ellipsis)
				{
					case AdvancedLabelEllipsis.Character:
						stringFormat.Trimming = StringTrimming.EllipsisCharacter;
						break;
					case AdvancedLabelEllipsis.Word:
						stringFormat.Trimming = StringTrimming.EllipsisWord;
						break;
					case AdvancedLabelEllipsis.Path:
						stringFormat.Trimming = StringTrimming.EllipsisPath;
						break;
				}
			}

			return stringFormat;
		}

		/// <summary>
		/// Processes a mnemonic character.
		/// </summary>
		/// <remarks>
		/// This method is overridden to set focus to the button if the mnemonic has been used.
		/// </remarks>
		protected override bool ProcessMnemonic(char charCode)
		{
			// A mnemonic counts only if this button and every parent up the chain are enabled and
			// visible.
			bool visible = true;
			for (Control ctl = this; ctl != null; ctl = ctl.Parent)
			{
				if (!ctl.Enabled || !ctl.Visible)
				{
					visible = false;
					break;
				}
			}
			// Only takes focus; the button is not clicked.
			if (visible && this.UseMnemonic && Control.IsMnemonic(charCode, this.Text))
			{
				Focus();
				return true;
			}
			return false;
		}
	}
}
