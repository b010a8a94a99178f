namespace PrireLin.Components.GUI.NativeControls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using PrireLin.Components.GUI.NativeControls.BaseControls;

	/// <summary>
	/// A flat button in the Office XP style: no frame while idle, a light highlight with a frame
	/// while hovered and a darker one while pressed. Derived buttons choose the colours through
	/// <see cref="FillColor"/> and <see cref="BorderColor"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class OfficeXpButton : CustomButton
	{
		public OfficeXpButton()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>Gets or sets whether the frame is drawn also while the button is idle.</summary>
		protected bool ShowInactiveBorderInternal { get; set; }

		/// <summary>Gets the fill of a hovered button.</summary>
		protected Color FillColorHovered
		{
			get { return Color.FromArgb(64, SystemColors.Highlight); }
		}

		/// <summary>Gets the fill of a pressed button.</summary>
		protected Color FillColorPressed
		{
			get { return Color.FromArgb(128, SystemColors.Highlight); }
		}

		/// <summary>Gets the fill of a button that is switched on.</summary>
		protected Color FillColorActive
		{
			get { return Color.FromArgb(32, SystemColors.Highlight); }
		}

		/// <summary>Gets the frame of a hovered or pressed button.</summary>
		protected Color BorderColorHovered
		{
			get { return SystemColors.Highlight; }
		}

		/// <summary>Gets the fill for the current state; transparent while idle or disabled.</summary>
		protected virtual Color FillColor
		{
			get
			{
				if (!Enabled)
					return Color.Transparent;
				switch (ButtonState)
				{
					case CustomButtonState.Hovered:
						return FillColorHovered;
					case CustomButtonState.Pressed:
						return FillColorPressed;
					default:
						return Color.Transparent;
				}
			}
		}

		/// <summary>Gets the frame colour for the current state; while idle or disabled only the inactive border, if shown.</summary>
		protected virtual Color BorderColor
		{
			get
			{
				if (Enabled && ButtonState != CustomButtonState.Normal)
					return BorderColorHovered;
				return ShowInactiveBorderInternal ? SystemColors.ControlDark : Color.Transparent;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
			Color fill = FillColor;
			if (fill.A > 0)
			{
				using (SolidBrush brush = new SolidBrush(fill))
					e.Graphics.FillRectangle(brush, rect);
			}
			Color border = BorderColor;
			if (border.A > 0)
			{
				using (Pen pen = new Pen(border))
					e.Graphics.DrawRectangle(pen, rect);
			}
			base.OnPaint(e);
		}
	}
}
