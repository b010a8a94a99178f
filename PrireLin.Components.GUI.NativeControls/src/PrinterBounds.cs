using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Printing;

namespace PrireLin.Components.GUI.NativeControls {
	// ref: http://forum.java.sun.com/thread.jsp?forum=263&thread=432323&tstart=0&trange=15
	// ref: http://support.microsoft.com/default.aspx?kbid=240082
	// ref: http://msdn.microsoft.com/library/en-us/winui/winui/windowsdialogs/commondialogboxlibrary/commondialogboxreference/commondialogboxstructures/pagesetupdlg.asp

	/// <summary>
	/// Orientation aware printer bounds for an printer page
	/// </summary>
	public sealed class PrinterBounds {
		[DllImport("gdi32.dll")]
		private static extern int GetDeviceCaps(IntPtr hdc, int capindex);

		private const int PHYSICALOFFSETX = 112;
		private const int PHYSICALOFFSETY = 113;

		/// <summary>
		/// Entire page inside this bounds (HUNDREDTHS OF AN INCH)
		/// </summary>
		public readonly Rectangle HardMarginBounds;
		
		/// <summary>
		/// User defined rectangle in which printing is allowed (HUNDREDTHS OF AN INCH)
		/// </summary>
		public readonly Rectangle MarginBounds;

		/// <summary>
		/// User defined rectangle in which printing is allowed (PIXELS)
		/// </summary>
		public readonly Rectangle MarginBoundsPx;
		
		
		/// <summary>
		/// Extracts useful (rounded up/down) bounds from a print page event arguments object
		/// </summary>
		/// <param name="e"></param>
		public PrinterBounds(PrintPageEventArgs e) {			
			// The device context must be released before the Graphics is used again, so the hard
			// offsets are read first and the HDC is released at once.
			IntPtr hDC = e.Graphics.GetHdc();
			int hardXMargin = GetDeviceCaps(hDC, PHYSICALOFFSETX);
			int hardYMargin = GetDeviceCaps(hDC, PHYSICALOFFSETY);				
			e.Graphics.ReleaseHdc(hDC);

			// Calculates the top left point of the printer's non-printer allowed area			
			int hardXMarginInHundrethsOfAnInch = (int) Math.Ceiling(((hardXMargin / e.Graphics.DpiX) * 100f));
			int hardYMarginInHundrethsOfAnInch = (int) Math.Ceiling(((hardYMargin / e.Graphics.DpiY) * 100f));				
		
			// this Rectangle in YOUR_MEASUREMENT_UNIT (try with HardMarginBounds.ToString)
			HardMarginBounds = e.PageBounds;
			
			// remove hardMargin values from e.PageBounds			
			HardMarginBounds.Inflate(-hardXMarginInHundrethsOfAnInch, -hardYMarginInHundrethsOfAnInch);
			
			// set the rectangle on the Graphics object...
			HardMarginBounds.Offset(-hardXMarginInHundrethsOfAnInch, -hardYMarginInHundrethsOfAnInch);

			// new rectangle clipping to prin margin
			MarginBounds = e.MarginBounds;

			// to Graphics corner
			MarginBounds.Offset(-hardXMarginInHundrethsOfAnInch, -hardYMarginInHundrethsOfAnInch);
						
			// if the specified margin is bigger (and will be clipped by the print driver) 							
			// we don't want to try to print outside the hard margins.!			
			// if the margin is smaller then the hard margin no change.
			MarginBounds.Intersect(HardMarginBounds);

			// try with MarginBounds.ToString, not semanticaly correct ;-)
			// (this is a bad practice to use informal strutures like MarginBounds but what else could I do?!!!)							
			MarginBoundsPx = Rectangle.Empty;
			// The origin is rounded up and the size rounded down, so the pixel rectangle stays
			// inside MarginBounds. Example: a Left of 91 at 600 dpi is 546 px.
			MarginBoundsPx.X = (int) Math.Ceiling(MarginBounds.Left / 100f * e.Graphics.DpiX);
			MarginBoundsPx.Y = (int) Math.Ceiling(MarginBounds.Top / 100f * e.Graphics.DpiY);
			MarginBoundsPx.Width = (int) Math.Floor(MarginBounds.Width / 100f * e.Graphics.DpiX);
			MarginBoundsPx.Height = (int) Math.Floor(MarginBounds.Height / 100f * e.Graphics.DpiY);
			
		} // PrinterBounds
	} // class PrinterBounds	
} // namespace
