using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// <see cref="FramedListBaseDesigner"/> provides the design-time support for the <see cref="FramedListBase"/> Control.
	/// </summary>
	public class FramedListBaseDesigner : ParentControlAutoSizeDesigner
	{
		/// <summary>
		/// Paints the adornments for the <see cref="FramedListBase"/> design mode behavior of the Control.
		/// </summary>
		/// <param name="pe">A <see cref="PaintEventArgs"/> that provides the data for the event.</param>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments (pe);
			FramedListBase flb = Component as FramedListBase;

			if (flb != null)
			{
				if ((flb.FrameStyle == FrameStyle.None) && (flb.Visible))
				{
					// Picks a contrasting color so the frame stays visible on both dark and light
					// backgrounds. Brightness below 0.5 is lightened, anything else is darkened.
					Color penColor = Control.BackColor.GetBrightness() < 0.5 ? ControlPaint.Light(Control.BackColor) : ControlPaint.Dark(Control.BackColor);

					Pen drawPen = new Pen (penColor);
					drawPen.DashStyle = DashStyle.Dash;

					Rectangle rc = flb.ClientRectangle;
					// DrawRectangle covers Width + 1 by Height + 1 pixels. Shrinking by one keeps
					// the right and bottom edges inside the client area.
					rc.Width -= 1;
					rc.Height -= 1;

					pe.Graphics.DrawRectangle (drawPen, rc);

					// The pen is created on every paint, so it must be released here to avoid
					// leaking a GDI handle per repaint.
					drawPen.Dispose ();
				}
			}
		}
	}
}
