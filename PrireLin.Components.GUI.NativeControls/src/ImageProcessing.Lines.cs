using System;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls
{
  public sealed partial class ImageProcessing
  {
    #region Patterned Line Painting
    /// <summary>
    /// Paints a one pixel line from (x0, y0) to (x1, y1) in the given colour. The pattern gives
    /// alternating lengths of drawn and skipped pixels (e.g. { 5, 3 }); null draws a solid line.
    /// Pixels outside the bitmap are skipped.
    /// </summary>
    public static void PaintLine(Bitmap destBitmap, int x0, int y0, int x1, int y1, Color lineColor, int[] pattern = null)
    {
      WalkLine(destBitmap, x0, y0, x1, y1, pattern, delegate(int x, int y)
      {
        destBitmap.SetPixel(x, y, lineColor);
      });
    }

    /// <summary>
    /// Paints a line like <see cref="PaintLine"/>, but inverts the colour of each pixel it covers,
    /// so that it stays visible on any background.
    /// </summary>
    public static void PaintLineInverted(Bitmap destBitmap, int x0, int y0, int x1, int y1, int[] pattern = null)
    {
      WalkLine(destBitmap, x0, y0, x1, y1, pattern, delegate(int x, int y)
      {
        Color c = destBitmap.GetPixel(x, y);
        destBitmap.SetPixel(x, y, Color.FromArgb(c.A, 255 - c.R, 255 - c.G, 255 - c.B));
      });
    }

    private static void WalkLine(Bitmap bitmap, int x0, int y0, int x1, int y1, int[] pattern, Action<int, int> plot)
    {
      int dx = Math.Abs(x1 - x0);
      int dy = -Math.Abs(y1 - y0);
      int sx = x0 < x1 ? 1 : -1;
      int sy = y0 < y1 ? 1 : -1;
      int error = dx + dy;
      int patternIndex = 0;
      int patternCount = 0;
      while (true)
      {
        bool draw = pattern == null || pattern.Length == 0 || patternIndex % 2 == 0;
        if (draw && x0 >= 0 && y0 >= 0 && x0 < bitmap.Width && y0 < bitmap.Height)
          plot(x0, y0);
        if (pattern != null && pattern.Length > 0 && ++patternCount >= pattern[patternIndex])
        {
          patternCount = 0;
          patternIndex = (patternIndex + 1) % pattern.Length;
        }
        if (x0 == x1 && y0 == y1)
          break;
        int e2 = 2 * error;
        if (e2 >= dy) { error += dy; x0 += sx; }
        if (e2 <= dx) { error += dx; y0 += sy; }
      }
    }
    #endregion
  }
}
