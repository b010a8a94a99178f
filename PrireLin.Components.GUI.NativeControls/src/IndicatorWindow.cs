using System;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// The visual that represents the target panel when it is dropped on the form.
	/// </summary>
	internal class IndicatorWindow : SolroTix.CodeProject.FloatingWindow
	{
		private Timer viewClock = null;
		private Color frameColor;

		/// <summary>
		/// Show the window for the specified rectangle, alpha, and color.
		/// Destroys the window after showtimeMsec
		/// </summary>
		/// <param name="rect">The screen coordinates of the rectangle to show.</param>
		/// <param name="alpha">alpha transparency of the window. 0-255 where 255 is totally opaque</param>
		/// <param name="frameColor">the color of the frame border around the rect area</param>
		/// <param name="showTimeMSec">How long to show this window in milliseconds</param>
		/// <param name="outlineRect">Whether or not to outline the rect using the frame Color</param>
        public void Show(Rectangle rect, byte alpha, Color frameColor, int showTimeMSec, 
            bool outlineRect=false)
		{
			// Stops a countdown from an earlier Show so it cannot close this newer display.
			if (viewClock != null)
				viewClock.Stop();

			this.frameColor = frameColor;

			// Grows the rect by 5 pixels on every side so the frame surrounds the area instead of
			// covering it.
			if (outlineRect)
				rect.Inflate(5, 5);

			this.Location = rect.Location;
			this.Size = SizeUtils.Union(rect.Size, new Size(1, 1));   //Don't allow the rect to be small (bits crash!)

			this.Alpha = alpha;
			this.Show();

			// When the time is zero or negative, the window stays open until it is closed some
			// other way.
			if (showTimeMSec > 0)						//Destroy ourself after time
			{
				// The timer is created once and reused by later calls.
				if (viewClock == null)
				{
					viewClock = new Timer();
					viewClock.Tick += new EventHandler(viewTimer);
				}
				viewClock.Interval = showTimeMSec;
				viewClock.Start();
			}

		}

		protected override void PerformPaint(PaintEventArgs e)
		{
			if (this.Handle == IntPtr.Zero)
				return;

			Graphics g = e.Graphics;

            // The 5-pixel frame pen is centered on a rectangle inset by 2. Black 1-pixel lines are
            // then drawn at the outer edge and 4 pixels in.
            Rectangle r = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            r.Inflate(-2, -2);
			g.DrawRectangle(new Pen(frameColor, 5), r);
			r.Inflate(2, 2);
			g.DrawRectangle(new Pen(Color.Black, 1), r);
			r.Inflate(-4, -4);
			g.DrawRectangle(new Pen(Color.Black, 1), r);
		}

		protected void viewTimer(Object sender, EventArgs e)
		{
			// Stopped before Close so the tick does not fire again.
			viewClock.Stop();
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if (viewClock != null)
					viewClock.Dispose();
			}

			base.Dispose(disposing);
		}

	}
}
