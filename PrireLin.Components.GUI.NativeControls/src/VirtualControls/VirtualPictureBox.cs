/*
 * Draws an image inside a virtual control, placing it by a PictureBoxSizeMode and, while the
 * control is disabled, drawing a grayscale copy kept in a cache. Setting Image or SizeMode asks
 * the parent to redo layout when AutoSize is active, because the preferred size then follows the
 * image; otherwise the control just repaints. GetPreferredSize and OnPaint read the same image and
 * size mode fields.
 */
using PrireLin.Components.GUI.NativeControls.VirtualTreeview;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls {
	public class VirtualPictureBox : VirtualControl {
		// data
		private Image image;
		private PictureBoxSizeMode sizeMode;
		/// <summary>
		/// Grayscale copy of image, built lazily in OnPaint and cleared whenever Image changes so
		/// an old picture is never shown.
		/// </summary>
		private Image grayscaleCacheImage;
		private bool grayscaleWhenDisabled = true;
		private string accessibleValue;
#region construction
		/// <summary>
		/// Constructs a new instance of the VirtualPictureBox class.
		/// </summary>
		public VirtualPictureBox() {
		}

#endregion
		[
		DefaultValue(null),
		]
		public Image Image {
			get {
				return image;
			}
			set {
				if (value != image) {
					image = value;
					grayscaleCacheImage = null;
					if (sizeMode == PictureBoxSizeMode.AutoSize) {
						ParentPerformLayout("Image");
					}
					else {
						Invalidate();
					}
				}
			}
		}

		[
		DefaultValue(PictureBoxSizeMode.Normal),
		]
		public PictureBoxSizeMode SizeMode {
			get {
				return sizeMode;
			}
			set {
				if (value != sizeMode) {
					sizeMode = value;
					if (sizeMode == PictureBoxSizeMode.AutoSize) {
						ParentPerformLayout("AutoSize");
					}
					else {
						Invalidate();
					}
				}
			}
		}

		[
		DefaultValue(true),
		]
		public bool GrayscaleWhenDisabled {
			get {
				return grayscaleWhenDisabled;
			}
			set {
				if (value != grayscaleWhenDisabled) {
					grayscaleWhenDisabled = value;
					if (!Enabled) {
						Invalidate();
					}
				}
			}
		}

		public override AccessibleRole AccessibleRole {
			get {
				return AccessibleRole.Graphic;
			}
		}

		public override string AccessibleValue {
			get {
				// Null is reported as an empty string; AccessibleValue_ exposes the raw stored
				// value, null included.
				return accessibleValue ?? "";
			}
		}
		public string AccessibleValue_ {
			get {
				return accessibleValue;
			}
			set {
				accessibleValue = value;
			}
		}

		public override Size GetPreferredSize(Size sizeConstraint) {
			if (sizeMode == PictureBoxSizeMode.AutoSize) {
				if (image == null) {
					// With AutoSize and no image the preferred size is empty.
					return Size.Empty;
				}
				else {
					return image.Size;
				}
			}
			else {
				return base.GetPreferredSize(sizeConstraint);
			}
		}

		protected internal override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			if (image != null) {
				Rectangle drawRect = Rectangle.Empty;
				switch(sizeMode) {
					case PictureBoxSizeMode.Normal:
					case PictureBoxSizeMode.AutoSize:
						drawRect = new Rectangle(0, 0, image.Width, image.Height);
						break;
					case PictureBoxSizeMode.CenterImage:
						// Integer division centers the image; when it is larger than the control
						// the offset goes negative, e.g. a 120 wide image in a 100 wide control
						// gets X of -10, cropping both sides equally.
						drawRect = new Rectangle((Size.Width - image.Width)/2, (Size.Height - image.Height)/2, image.Width, image.Height);
						break;
					case PictureBoxSizeMode.StretchImage:
						drawRect = new Rectangle(0, 0, Size.Width, Size.Height);
						break;
					// Fits the whole image keeping its aspect ratio by scaling with the smaller
					// ratio and centering on the other axis. E.g. a 200x100 image in a 100x100
					// control: scaleW 0.5, scaleH 1, so the else branch gives 100x50 at Y 25.
					case PictureBoxSizeMode.Zoom: {
						float scaleW = (float)Size.Width / (float)image.Width;
						float scaleH = (float)Size.Height / (float)image.Height;
						if (scaleH < scaleW) {
							drawRect = new Rectangle(0, 0, (int)(image.Width * scaleH), Size.Height);
							drawRect.X = (Size.Width - drawRect.Width) / 2;
						}
						else {
							drawRect = new Rectangle(0, 0, Size.Width, (int)(image.Height * scaleW));
							drawRect.Y = (Size.Height - drawRect.Height) / 2;
						}
						break;
					}
				}
				// The grayscale conversion runs once per image and is reused on later paints until
				// Image is set again.
				if (!Enabled && grayscaleWhenDisabled) {
					if (grayscaleCacheImage == null) {
						grayscaleCacheImage = ImageProcessing.ConvertToDisabledR(image);
					}
					e.Graphics.DrawImage(grayscaleCacheImage, drawRect);
				}
				else {
					e.Graphics.DrawImage(image, drawRect);
				}
			}
		}
	}
}
