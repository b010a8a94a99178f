/*
 * Scales an image to an exact width and height using high-quality bicubic drawing and keeps the
 * source's resolution. The aspect ratio is not preserved, and the caller owns the returned bitmap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace PWDCWPF.Classes.General;

public static class clsGdiFunctions
{
	public static Bitmap ResizeImage(Image image, int width, int height)
	{
		Rectangle destRect = new Rectangle(0, 0, width, height);
		Bitmap bitmap = new Bitmap(width, height);
		bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			// SourceCopy writes the source pixels, alpha included, instead of blending them onto
			// the blank bitmap.
			graphics.CompositingMode = CompositingMode.SourceCopy;
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
			using ImageAttributes imageAttr = new ImageAttributes();
			// Mirrored tiling at the edges gives the interpolation real pixels to sample beyond
			// the border, so the edges of the result do not fade.
			imageAttr.SetWrapMode(WrapMode.TileFlipXY);
			graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
		}
		return bitmap;
	}
}
