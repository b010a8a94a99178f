/*
 * Stacks the visible items of a FramedListBase vertically, with ItemSpacing between neighbours;
 * hidden items take no space.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;


namespace PrireLin.Components.GUI.NativeControls.BaseControls {
	
	internal class FramedListBaseLayoutEngine : LayoutEngine {
		
		private FramedListBase layoutControl;
		public FramedListBaseLayoutEngine(FramedListBase layoutControl) {
			this.layoutControl = layoutControl;
		}

		public Size GetPreferredSize(Size proposedSize) {
			Size size = new Size(0, 0);
			foreach (IFramedListItem item in layoutControl.Items) {
				if (!item.Visible)
					continue;
				Size preferredSize = item.GetPreferredSize(proposedSize);
				size = new Size(System.Math.Max(size.Width, preferredSize.Width),
								size.Height + preferredSize.Height + layoutControl.ItemSpacing);
			}
			// Removes the spacing added after the last item. Heights 20 and 30 with spacing 4 sum
			// to 58, which becomes 54. With no visible items the height stays 0.
			if (size.Height > 0)
				size.Height -= layoutControl.ItemSpacing;
			return size;
		}

		public override bool Layout(
			object container, LayoutEventArgs layoutEventArgs) {
			Rectangle displayRectangle = layoutControl.DisplayRectangle;
			int y = displayRectangle.Top;
			foreach (IFramedListItem item in layoutControl.Items) {
				if (!item.Visible)
					continue;
				// Each item gets the full display width and its preferred height for that width,
				// unbounded vertically.
				Size preferredSize = item.GetPreferredSize(new Size(displayRectangle.Width, int.MaxValue));
				item.Layout(
					new Rectangle(
						displayRectangle.X, y, displayRectangle.Width, preferredSize.Height),
					layoutControl.ItemLayoutArgs);
				y += preferredSize.Height + layoutControl.ItemSpacing;
			}
			// Returning AutoSize asks the parent to redo its layout when this container sizes
			// itself.
			return layoutControl.AutoSize;
		}
	}
}
