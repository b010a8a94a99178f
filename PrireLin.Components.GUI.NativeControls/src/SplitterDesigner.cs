namespace PrireLin.Components.GUI.NativeControls {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;

	/// <summary>
	/// Provides a designer that can interact with Splitters at designtime.
	/// </summary>
	internal class SplitterDesigner : ControlDesigner {
		/// <summary>
		///  Creates an instance of the SpliiterDesigner class.
		/// </summary>
		public SplitterDesigner() {
			// Splitters with no border are invisible on the design surface; a dashed outline in
			// contrast to the back colour is drawn.
			AutoResizeHandles = true;
		}

		/// <summary>
		///  Helper function to draw a border around the Splitter.
		/// </summary>
		private void DrawBorder(Graphics graphics) {
			Color color;
			Control control = Control;
			Rectangle rectangle = control.ClientRectangle;
			// Dark backgrounds get a white outline, light ones black.
			if (control.BackColor.GetBrightness() < 0.5) {
				color = Color.White;
			}
			else {
				color = Color.Black;
			}
			Pen pen = new Pen(color);
			try {
				pen.DashStyle = DashStyle.Dash;
				// DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the
				// right and bottom edges inside the client area.
				rectangle.Width--;
				rectangle.Height--;
				graphics.DrawRectangle(pen, rectangle);
			}
			finally {
				if (pen != null) {
					pen.Dispose();
				}
			}
		}

		/// <summary>
		///  Called when the control that the designer is managing has painted its surface
		///  so the the designer can paint any additional adornments on top of the control.
		/// </summary>
		protected override void OnPaintAdornments(PaintEventArgs pe) {
			Splitter splitter1 = (Splitter)Component;
			base.OnPaintAdornments(pe);
			if (splitter1.BorderStyle == BorderStyle.None) {
				DrawBorder(pe.Graphics);
			}
		}

		/// <summary>
		///  Notifies the designer that its associated control's window
		///  message queue has been altered.
		/// </summary>
		protected override void WndProc(ref Message m) {
			// On WM_WINDOWPOSCHANGED the whole control is repainted so the dashed
			// border is redrawn after a move or resize.
			if (m.Msg == Win32API.WM_WINDOWPOSCHANGED) {
				Control.Invalidate();
			}
			base.WndProc(ref m);

			return;
		}
	}
}
