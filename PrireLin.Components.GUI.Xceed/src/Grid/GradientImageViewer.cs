/*
 * Extends the grid's image viewer. When ClipImageOnly is on, an image in a selected row is drawn
 * onto a wider bitmap in the cell's back colour, with five columns on each side fading from faint
 * to nearly opaque. When it is off, the whole cell is filled with its back colour before the base
 * viewer paints. The flag lives in the viewer's property bag and is read on every image request
 * and every paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using XceedGrid = Xceed.Grid;
using GridViewers = Xceed.Grid.Viewers;

namespace PrireLin.Components.GUI.Xceed.Grid {
	/// <summary>
	/// A modification of <see cref="GridViewers.ImageViewer"/>
	/// </summary>
	public class GradientImageViewer : GridViewers.ImageViewer {
		public GradientImageViewer() {
		}
		
		public GradientImageViewer(Size imageSize) : this() {
			this.ImageSize = imageSize;
		}
		
		public GradientImageViewer(Size imageSize, XceedGrid.ImageStyle imageStyle) : this() {
			this.ImageSize = imageSize;
			this.ImageStyle = imageStyle;
		}

		/// <summary>
		/// Note: Whenever setting this to true, you may not use a ImageStyle containing ImageStyleBits.RestrictToContentRow or the result would be wrong.
		/// </summary>
		[DefaultValue(false)]
		public bool ClipImageOnly {
			get {
				// A missing entry reads as false. Only true is ever stored, so the bag holds at
				// most one entry for this key.
				object propertyValue = this.GetPropertyValue(PropertyKey_ClipImageOnly);
				return (propertyValue != null ? (bool)propertyValue : false);
			}
			set {
				object selectionModeValue = this.GetPropertyValue(PropertyKey_ClipImageOnly);
				// Setting false removes a stored true. Setting false when nothing is stored does
				// nothing, and setting true overwrites the entry.
				if (selectionModeValue != null && value == false) {
					this.RemovePropertyValue(PropertyKey_ClipImageOnly);
					return;
				}
				if (value == true) {
					this.Properties[PropertyKey_ClipImageOnly] = value;
				}
			}
		}
		
		/// <summary>
		/// The entry is found by the identity of this private object, so no other property-bag key
		/// can collide with it.
		/// </summary>
		private static readonly object PropertyKey_ClipImageOnly = new object();

		protected override Image GetImageCore(object value, XceedGrid.CellImageFormatInfo formatInfo, XceedGrid.GridElement gridElement) {
			if (ClipImageOnly) {
				XceedGrid.Cell cell = (gridElement as XceedGrid.Cell);
				// Only selected rows holding a real value get the faded frame. Null, DBNull, the
				// format's NullValue and any non-image value fall through to the base viewer.
				if (cell != null && cell.ParentRow.IsSelected && value != null && value !=System.DBNull.Value && !value.Equals(formatInfo.NullValue)) {
					Image img = value as Image;
					if (img != null) {
						// The ten extra pixels give five fade columns on each side. For a
						// 16-pixel-wide image the bitmap is 26 wide, the lines land at x 0 to 4
						// and 21 to 25, and the image is drawn at x 5.
						Bitmap result = new Bitmap(img.Width + 10, img.Height, PixelFormat.Format32bppArgb);
						using (Graphics gr = Graphics.FromImage(result)) {
							Color bcolor = cell.BackColor;
							Rectangle bounds = new Rectangle(Point.Empty, new Size(result.Width - 1, result.Height));
							gr.DrawLine(new Pen(Color.FromArgb(64, bcolor)), bounds.Location, new Point(bounds.X, bounds.Bottom));
							gr.DrawLine(new Pen(Color.FromArgb(64, bcolor)), new Point(bounds.Right, bounds.Y), new Point(bounds.Right, bounds.Bottom));
							// Each inflate moves both edges one pixel inward, so the next, more
							// opaque pair of lines sits just inside the previous pair.
							bounds.Inflate(-1, 0);
							gr.DrawLine(new Pen(Color.FromArgb(128, bcolor)), bounds.Location, new Point(bounds.X, bounds.Bottom));
							gr.DrawLine(new Pen(Color.FromArgb(128, bcolor)), new Point(bounds.Right, bounds.Y), new Point(bounds.Right, bounds.Bottom));
							bounds.Inflate(-1, 0);
							gr.DrawLine(new Pen(Color.FromArgb(192, bcolor)), bounds.Location, new Point(bounds.X, bounds.Bottom));
							gr.DrawLine(new Pen(Color.FromArgb(192, bcolor)), new Point(bounds.Right, bounds.Y), new Point(bounds.Right, bounds.Bottom));
							bounds.Inflate(-1, 0);
							gr.DrawLine(new Pen(Color.FromArgb(224, bcolor)), bounds.Location, new Point(bounds.X, bounds.Bottom));
							gr.DrawLine(new Pen(Color.FromArgb(224, bcolor)), new Point(bounds.Right, bounds.Y), new Point(bounds.Right, bounds.Bottom));
							bounds.Inflate(-1, 0);
							gr.DrawLine(new Pen(Color.FromArgb(240, bcolor)), bounds.Location, new Point(bounds.X, bounds.Bottom));
							gr.DrawLine(new Pen(Color.FromArgb(240, bcolor)), new Point(bounds.Right, bounds.Y), new Point(bounds.Right, bounds.Bottom));
							
							// Shorten the bounds again for the inner part of the image
							bounds = new Rectangle(bounds.X + 1, bounds.Y, bounds.Width - 1, bounds.Height);
							// The centre is filled solid, so transparent parts of the image show
							// the cell colour instead of the new bitmap's transparent pixels.
							gr.FillRectangle(new SolidBrush(bcolor), bounds);
							gr.DrawImageUnscaled(img, bounds.Location);
						}
						
						return result;
					}
				}
			}
			return base.GetImageCore(value, formatInfo, gridElement);
		}

		protected override void PaintCellForeground(XceedGrid.Cell cell, XceedGrid.GridPaintEventArgs e, ref bool handled) {
			// With ClipImageOnly off, the whole client rectangle gets the cell colour first. With
			// it on, nothing is filled here, and only the bitmap built in GetImageCore carries the
			// colour.
			if (ClipImageOnly == false) {
				e.Graphics.FillRectangle(new SolidBrush(cell.BackColor), e.ClientRectangle);
			}
			base.PaintCellForeground(cell, e, ref handled);
		}
	}
}
