/*
 * Paints antialiased lines and linear gradients straight into bitmap memory, mixes colors, and
 * makes inverted, grayscale, disabled-looking or alpha-free versions of images. The pointer-based
 * routines lock the bitmap's bits and walk each pixel's B, G, R and, for Format32bppArgb, A bytes.
 * They treat Format32bppArgb as 4 bytes per pixel and every other format as 3. Line and gradient
 * painting send every pixel write through BlendPixel32 or BlendPixel24, which mix a color into one
 * pixel by its alpha times an extra scale. The R-suffixed methods copy the image first and then
 * run the in-place variant on the copy.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace PrireLin.Components.GUI.NativeControls
{
  public sealed partial class ImageProcessing
  {
    #region Color Handling
    /// <summary>
    /// Composites the color over a pixel that may itself be translucent, so both the color bytes
    /// and the stored alpha change. The result alpha is opRes = a_dst·(1 − a_src) + a_src, and each
    /// channel is the source-over mix divided by opRes. Example: destination alpha 128 under
    /// overlay alpha 128 gives opRes ≈ 0.752, so the stored alpha becomes 191. In that case blue 0
    /// blended with 255 becomes 128 / 0.752 ≈ 170.
    /// </summary>
    private static unsafe void BlendPixel32(byte* pPixel, byte red, byte green, byte blue, byte alpha, float alphaScale)
    {
      // A fully opaque pixel stays opaque under any overlay, so the 24-bit blend is enough and
      // leaves the alpha byte at 255.
      if (*(pPixel + 3) == 255)
      {
        ImageProcessing.BlendPixel24(pPixel, red, green, blue, alpha, alphaScale);
        return;
      }
      // alphaScale can only weaken the overlay here; a scale of 1 or more leaves alpha as given.
      if (alphaScale < 1.0f)
        alpha = (byte)(alpha * alphaScale);

      float opStr = *(pPixel + 3) / 255.0f;
      float opOvr = alpha / 255.0f;
      float opRes = opStr * (1.0f - opOvr) + opOvr;

      *(pPixel + 0) = (byte)Math.Min(255, (*(pPixel + 0) * (1.0f - opOvr) + blue * opOvr) / opRes);
      *(pPixel + 1) = (byte)Math.Min(255, (*(pPixel + 1) * (1.0f - opOvr) + green * opOvr) / opRes);
      *(pPixel + 2) = (byte)Math.Min(255, (*(pPixel + 2) * (1.0f - opOvr) + red * opOvr) / opRes);
      *(pPixel + 3) = (byte)(255.0f * opRes);
    }

    /// <summary>
    /// Moves each of the B, G, R bytes toward the new color by one ratio and never touches a fourth
    /// byte. The ratio is alpha/255 times alphaScale. Example: blue 100 blended toward 200 with
    /// alpha 128 and scale 1 becomes 100 + 100 · 0.502 = 150.
    /// </summary>
    private static unsafe void BlendPixel24(byte* pPixel, byte red, byte green, byte blue, byte alpha, float alphaScale)
    {
      // Full alpha at full scale is a plain overwrite, so the float math is skipped.
      if (alpha == 255 && alphaScale == 1.0f)
      {
        *(pPixel + 0) = blue;
        *(pPixel + 1) = green;
        *(pPixel + 2) = red;
        return;
      }

      // With alpha 255 but a reduced scale, the ratio is the scale alone.
      float newAlphaBlendRatio = alphaScale;
      if (alpha < 255)
        newAlphaBlendRatio = alpha * alphaScale / 255.0f;

      *(pPixel + 0) = (byte)(*(pPixel + 0) + (blue - *(pPixel + 0)) * newAlphaBlendRatio);
      *(pPixel + 1) = (byte)(*(pPixel + 1) + (green - *(pPixel + 1)) * newAlphaBlendRatio);
      *(pPixel + 2) = (byte)(*(pPixel + 2) + (red - *(pPixel + 2)) * newAlphaBlendRatio);
    }

    /// <summary>
    /// Interpolates R, G and B linearly and rounds: blendValue 0 returns baseColor's channels and 1
    /// returns blendColor's. The result is always opaque, because the alpha of both inputs is
    /// dropped. Example: R 0 toward 255 at 0.5 gives 127.5, which Math.Round turns into 128.
    /// </summary>
    public static Color CreateBlendColor(Color baseColor, Color blendColor, double blendValue)
    {
      // Arg validation
      if (blendValue < 0.0 || blendValue > 1.0)
        throw new ArgumentException("blendValue has to be a percentage value between 0 and 1!", "blendValue");

      return Color.FromArgb((int)Math.Round((float)baseColor.R + (float)(blendColor.R - baseColor.R) * blendValue),
        (int)Math.Round((float)baseColor.G + (float)(blendColor.G - baseColor.G) * blendValue),
        (int)Math.Round((float)baseColor.B + (float)(blendColor.B - baseColor.B) * blendValue));
    }

    /// <summary>
    /// Builds length evenly spaced colors from startColor to endColor, with length 5 giving steps
    /// at 0, 0.25, 0.5, 0.75 and 1. The two endpoints are stored directly, so they match the inputs
    /// exactly, including their alpha. The inner entries come from CreateBlendColor and are
    /// therefore opaque.
    /// </summary>
    public static Color[] CreateColorArray(Color startColor, Color endColor, int length)
    {
      // Arg validation
      if (length < 2)
        throw new ArgumentException("ShadowColorArray must have at least a lenth of 2.", "length");

      Color[] colorArray = new Color[length];
      colorArray[0] = startColor;
      double step = 1.0 / (length - 1);
      for (int i = 1; i < length - 1; i++)
        colorArray[i] = CreateBlendColor(startColor, endColor, step * i);
      colorArray[length - 1] = endColor;
      return colorArray;
    }
    #endregion
    #region Line Painting
    /// <summary>
    /// Draws a line from (aX0, aY0) to (aX1, aY1), both ends included, by blending aLineColor into
    /// the locked bitmap. Horizontal, vertical and exact 45-degree lines get one solid pixel per
    /// step. Any other slope walks the longer axis and splits each step's coverage between the
    /// pixel on the line and its neighbour across the shorter axis. aCenterIntensity is a
    /// percentage that shapes that split.
    /// </summary>
    public static unsafe void PaintLineAA(Bitmap aBitmap, int aX0, int aY0, int aX1, int aY1, Color aLineColor, int aCenterIntensity)
    {
      // If either endpoint lies outside the bitmap, nothing is drawn at all; the line is not
      // clipped.
      if (aX0 < 0 || aX0 >= aBitmap.Width || aX1 < 0 || aX1 >= aBitmap.Width ||
        aY0 < 0 || aY0 >= aBitmap.Height || aY1 < 0 || aY1 >= aBitmap.Height)
        return;

      Rectangle saRect = new Rectangle(0, 0, aBitmap.Width, aBitmap.Height);

      // Only 32bpp ARGB goes through the alpha-aware blend. The lock uses the bitmap's own format,
      // so the bytes are read as they are stored.
      bool alphaChannel = aBitmap.PixelFormat == PixelFormat.Format32bppArgb;
      BitmapData saData = aBitmap.LockBits(saRect, ImageLockMode.ReadWrite, aBitmap.PixelFormat);
      int bytesPerPixel = alphaChannel ? 4 : 3;
      int strideOffset = saData.Stride;
      byte* scans = (byte*)saData.Scan0;

      byte red = aLineColor.R;
      byte green = aLineColor.G;
      byte blue = aLineColor.B;
      byte alpha = aLineColor.A;

      int dx = Math.Abs(aX1 - aX0);
      int dy = Math.Abs(aY1 - aY0);
      // These are signed byte offsets toward the end point: strideX moves one pixel left or right
      // and strideY one row up or down. All the loops below just add them to scans.
      int strideX = aX1 >= aX0 ? bytesPerPixel : -bytesPerPixel;
      int strideY = aY1 >= aY0 ? strideOffset : -strideOffset;

      // Set scans at origin for faster work
      scans += aY0 * strideOffset + aX0 * bytesPerPixel;

      // Each straight case runs count+1 times, so a zero-length span still paints its single
      // pixel.
      if (dx == 0)
      {
        for (; dy >= 0; dy--)
        {
          if (alphaChannel)
            ImageProcessing.BlendPixel32(scans, red, green, blue, alpha, 1.0f);
          else
            ImageProcessing.BlendPixel24(scans, red, green, blue, alpha, 1.0f);
          scans += strideY;
        }
      }
      else if (dy == 0)
      {
        for (; dx >= 0; dx--)
        {
          if (alphaChannel)
            ImageProcessing.BlendPixel32(scans, red, green, blue, alpha, 1.0f);
          else
            ImageProcessing.BlendPixel24(scans, red, green, blue, alpha, 1.0f);
          scans += strideX;
        }
      }
      else if (dy == dx)
      {
        for (; dx >= 0; dx--)
        {
          if (alphaChannel)
            ImageProcessing.BlendPixel32(scans, red, green, blue, alpha, 1.0f);
          else
            ImageProcessing.BlendPixel24(scans, red, green, blue, alpha, 1.0f);
          scans += strideX;
          scans += strideY;
        }
      }
      else
      {
        int coordStepX;
        int coordStepY;
        int cycles;
        float dYX;
        float fraction = 0.0f;
        // The steps are named for the x-major case and swapped when the line is steeper. So
        // coordStepX always moves along the longer axis and coordStepY along the shorter one, and
        // dYX is the shorter/longer ratio, below 1.
        if (dx > dy)
        {
          coordStepX = strideX;
          coordStepY = strideY;
          cycles = dx;
          dYX = (float)dy / (float)dx;
        }
        else
        {
          coordStepX = strideY;
          coordStepY = strideX;
          cycles = dy;
          dYX = (float)dx / (float)dy;
        }

        // Determine alphaScale factors
        float factor1;
        float factor2;
        // With aCenterIntensity 50 both steps are 1 and the split is linear: at fraction 0.25 the
        // line pixel gets scale 0.75 and its neighbour 0.25. At 100, the line pixel keeps full
        // strength while fraction is below 0.5, and the neighbour gets twice the fraction.
        float highAlphaStep = 0.01f * (float)aCenterIntensity * 2.0f;
        float lowAlphaStep = (1.0f - 0.01f * (float)aCenterIntensity) * 2.0f;

        for (; cycles >= 0; cycles--)
        {
          if (fraction < 0.5)
          {
            factor1 = highAlphaStep * fraction;
            factor2 = 1.0f - lowAlphaStep * fraction;
          }
          else
          {
            factor2 = highAlphaStep * (1.0f - fraction);
            factor1 = lowAlphaStep * fraction + (1.0f - lowAlphaStep);
          }
          if (alphaChannel)
          {
            ImageProcessing.BlendPixel32(scans, red, green, blue, alpha, factor2);
            // The last step draws no neighbour, so the far endpoint gets only its own pixel.
            if (cycles > 0)
              ImageProcessing.BlendPixel32(scans + coordStepY, red, green, blue, alpha, factor1);
          }
          else
          {
            ImageProcessing.BlendPixel24(scans, red, green, blue, alpha, factor2);
            if (cycles > 0)
              ImageProcessing.BlendPixel24(scans + coordStepY, red, green, blue, alpha, factor1);
          }
          scans += coordStepX;
          // fraction accumulates the drift along the shorter axis. When it reaches 1, the position
          // moves one unit along that axis and the remainder is kept. Example: for dx 4 and dy 1
          // the row changes once, after the fourth step.
          fraction += dYX;
          if (fraction >= 1.0f)
          {
            scans += coordStepY;
            fraction -= 1.0f;
          }
        }
      }
      aBitmap.UnlockBits(saData);
    }
    #endregion
    #region Gradient Painting
    /// <summary>
    /// Fills destRectangle in the bitmap with a two-color gradient, blending each pixel rather than
    /// overwriting it, so translucent colors mix with what is already there. Only angles 0 and 180
    /// vary across columns; every other angle fills row by row. Only 180 and 270 reverse the
    /// direction. The part of destRectangle outside the bitmap is skipped without shifting the
    /// gradient.
    /// </summary>
    public static unsafe void PaintLinearGradient(Bitmap destBitmap, Rectangle destRectangle,
      Color startColor, Color endColor, int angle)
    {
      bool alphaChannel = destBitmap.PixelFormat == PixelFormat.Format32bppArgb;

      // Determine Length of Rectangle for gradient calculations
      Rectangle clippingRect = new Rectangle(Point.Empty, destBitmap.Size);
      // The overlap with the bitmap is what gets locked and walked, so all pointer access stays
      // inside the image; an empty overlap returns early.
      clippingRect.Intersect(destRectangle);
      if (clippingRect.Width == 0 || clippingRect.Height == 0)
        return;

      // length is measured on the unclipped rectangle, so a pixel gets the same color whatever
      // part is visible. Example: width 11 gives length 10, and R 0 to 200 then steps by 20 per
      // column, ending at 200. Max(1, …) prevents division by zero for a 1-pixel rectangle.
      int length = destRectangle.Width - 1;
      if (angle == 90 || angle == 270)
        length = destRectangle.Height - 1;
      length = Math.Max(1, length);

      // Set parameters outside the loop to reduce heavy access and calculations

      double deltaR = (double)(endColor.R - startColor.R) / (double)length;
      double deltaG = (double)(endColor.G - startColor.G) / (double)length;
      double deltaB = (double)(endColor.B - startColor.B) / (double)length;
      double deltaA = (double)(endColor.A - startColor.A) / (double)length;
      double startR = (float)startColor.R;
      double startG = (float)startColor.G;
      double startB = (float)startColor.B;
      double startA = (float)startColor.A;

      // Reversed directions start from endColor and walk backward with negated deltas.
      if (angle == 180 || angle == 270)
      {
        deltaR *= -1.0f;
        deltaG *= -1.0f;
        deltaB *= -1.0f;
        deltaA *= -1.0f;

        startR = (float)endColor.R;
        startG = (float)endColor.G;
        startB = (float)endColor.B;
        startA = (float)endColor.A;
      }

      // Relocate Values for clipping
      if (clippingRect != destRectangle)
      {
        // When the rectangle starts left of or above the bitmap, the start color is advanced by
        // the number of hidden pixels. Example: a Left of −3 clipped to 0 adds 3 · delta.
        if ((angle == 0 || angle == 180) && clippingRect.Left > destRectangle.Left)
        {
          startR += (clippingRect.Left - destRectangle.Left) * deltaR;
          startG += (clippingRect.Left - destRectangle.Left) * deltaG;
          startB += (clippingRect.Left - destRectangle.Left) * deltaB;
          startA += (clippingRect.Left - destRectangle.Left) * deltaA;
        }
        else if ((angle == 90 || angle == 270) && clippingRect.Top > destRectangle.Top)
        {
          startR += (clippingRect.Top - destRectangle.Top) * deltaR;
          startG += (clippingRect.Top - destRectangle.Top) * deltaG;
          startB += (clippingRect.Top - destRectangle.Top) * deltaB;
          startA += (clippingRect.Top - destRectangle.Top) * deltaA;
        }
      }

      // Lock bits and process imageData
      BitmapData saData = destBitmap.LockBits(clippingRect, ImageLockMode.ReadWrite, destBitmap.PixelFormat);
      int bytesPerPixel = alphaChannel ? 4 : 3;
      int strideOffset = saData.Stride;
      byte* scans = (byte*)saData.Scan0;

      if (angle == 0 || angle == 180)
      {
        for (int x = 0; x < clippingRect.Width; x++)
        {
          // Scan0 points at the clipped rectangle's top-left corner, so x and y here are offsets
          // inside it, not bitmap coordinates. Channel values are truncated before blending.
          byte* posY = scans + bytesPerPixel * x;
          byte red = (byte)(startR + deltaR * x);
          byte green = (byte)(startG + deltaG * x);
          byte blue = (byte)(startB + deltaB * x);
          byte alpha = (byte)(startA + deltaA * x);

          for (int y = clippingRect.Top; y < clippingRect.Bottom; y++)
          {
            if (alphaChannel)
              ImageProcessing.BlendPixel32(posY, red, green, blue, alpha, 1.0f);
            else
              ImageProcessing.BlendPixel24(posY, red, green, blue, alpha, 1.0f);
            posY = posY + strideOffset;
          }
        }
      }
      else
      {
        for (int y = 0; y < clippingRect.Height; y++)
        {
          byte* posX = scans + strideOffset * y;
          byte red = (byte)(startR + deltaR * y);
          byte green = (byte)(startG + deltaG * y);
          byte blue = (byte)(startB + deltaB * y);
          byte alpha = (byte)(startA + deltaA * y);

          for (int x = clippingRect.Left; x < clippingRect.Right; x++)
          {
            if (alphaChannel)
              ImageProcessing.BlendPixel32(posX, red, green, blue, alpha, 1.0f);
            else
              ImageProcessing.BlendPixel24(posX, red, green, blue, alpha, 1.0f);
            posX = posX + bytesPerPixel;
          }
        }
      }
      destBitmap.UnlockBits(saData);
    }

    /// <summary>
    /// Draws the same kind of gradient through a Graphics object, with one 1-pixel line per column
    /// or row. Unlike the bitmap overload, it ignores alpha, so the result is opaque. It does no
    /// clipping, and it takes line positions straight from destRectangle.
    /// </summary>
    public static void PaintLinearGradient(Graphics destGraphics, Rectangle destRectangle,
      Color startColor, Color endColor, int angle)
    {
      // Determine Length of Rectangle for gradient calculations
      int length = destRectangle.Width - 1;
      if (angle == 90 || angle == 270)
        length = destRectangle.Height - 1;
      length = Math.Max(1, length);

      // Set parameters outside the loop to reduce heavy access and calculations
      double deltaR = (double)(endColor.R - startColor.R) / (double)length;
      double deltaG = (double)(endColor.G - startColor.G) / (double)length;
      double deltaB = (double)(endColor.B - startColor.B) / (double)length;
      int startR = startColor.R;
      int startG = startColor.G;
      int startB = startColor.B;

      if (angle == 180 || angle == 270)
      {
        deltaR *= -1.0f;
        deltaG *= -1.0f;
        deltaB *= -1.0f;

        startR = endColor.R;
        startG = endColor.G;
        startB = endColor.B;
      }

      if (angle == 0 || angle == 180)
      {
        for (int x = 0; x < destRectangle.Width; x++)
          destGraphics.DrawLine(new Pen(Color.FromArgb((int)(startR + deltaR * x),
            (int)(startG + deltaG * x), (int)(startB + deltaB * x)), 1),
            destRectangle.X + x, destRectangle.Y,
            destRectangle.X + x, destRectangle.Bottom - 1);
      }
      else
      {
        for (int y = 0; y < destRectangle.Height; y++)
          destGraphics.DrawLine(new Pen(Color.FromArgb((int)(startR + deltaR * y),
            (int)(startG + deltaG * y), (int)(startB + deltaB * y)), 1),
            destRectangle.X, destRectangle.Y + y,
            destRectangle.Right - 1, destRectangle.Y + y);
      }
    }
    #endregion
    #region Image Processing (Graphics-Objekt)
    /// <summary>
    /// Removing transparency of color images by combining with the blend color
    /// </summary>
    /// <param name="sourceBitmap">Bitmap image to remove alpha channel</param>
    /// <param name="blendColor">Background color the image is drawn over</param>
    /// <returns>New 24bpp image, null if no source image is given</returns>
    public static Bitmap RemoveAlpha(Bitmap sourceBitmap, System.Drawing.Color blendColor)
    {
      if (sourceBitmap == null) return null;

      // Create image without alpha channel whose dimensions are the same as the source image
      Bitmap opaqueImage = new Bitmap(sourceBitmap.Width, sourceBitmap.Height, PixelFormat.Format24bppRgb);
      // Matching the source resolution keeps DrawImageUnscaled from resizing the source when the
      // two images' DPI differ.
      opaqueImage.SetResolution(sourceBitmap.HorizontalResolution, sourceBitmap.VerticalResolution);

      // draw source image over the blend color
      if (opaqueImage.Width > 0 && opaqueImage.Height > 0)
      {
        Graphics compositionGraphics = Graphics.FromImage(opaqueImage);
        // The background is filled first, so translucent source pixels are composited over
        // blendColor and fully transparent ones take it outright.
        compositionGraphics.FillRectangle(new SolidBrush(blendColor), 0, 0, opaqueImage.Width, opaqueImage.Height);
        compositionGraphics.DrawImageUnscaled(sourceBitmap, 0, 0);
        compositionGraphics.Dispose();
      }
      return opaqueImage;
    }

    /// <summary>
    /// Color inverting of multicolored images
    /// </summary>
    /// <param name="aBitmap">Image to invert</param>
    /// <returns>New inverted copy of the image</returns>
    public static Bitmap InvertColorsR(Image aBitmap)
    {
      // Works on a copy, so the image passed in is left unchanged.
      Bitmap newBitmap = new Bitmap(aBitmap);
      ImageProcessing.InvertColors(newBitmap);
      return newBitmap;
    }

    /// <summary>
    /// Color inverting of multicolored images
    /// </summary>
    /// <param name="aBitmap">Bitmap image to invert in place</param>
    public static unsafe void InvertColors(Bitmap aBitmap)
    {

      // Each of the first three bytes of a pixel becomes 255 minus itself, so a 32bpp pixel keeps
      // its alpha byte.
      BitmapData data = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadWrite, aBitmap.PixelFormat);

      // get image properties
      int bytesPerPixel = 3;
      if (aBitmap.PixelFormat == PixelFormat.Format32bppArgb)
        bytesPerPixel = 4;
      // offset is the row padding that the inner loop does not visit. Example: a 24bpp row 5
      // pixels wide uses 15 bytes; with a stride of 16, the pointer skips 1 byte to reach the next
      // row.
      int offset = data.Stride - aBitmap.Width * bytesPerPixel;
      byte* scan = (byte*)data.Scan0.ToPointer();

      // do the processing
      for (int y = 0; y < aBitmap.Height; ++y)
      {
        for (int x = 0; x < aBitmap.Width; ++x)
        {
          *(scan) = (byte)(255 - (*scan));
          *(scan + 1) = (byte)(255 - (*(scan + 1)));
          *(scan + 2) = (byte)(255 - (*(scan + 2)));
          scan += bytesPerPixel;
        }

        scan += offset;
      }

      aBitmap.UnlockBits(data);
    }

    /// <summary>
    /// Convert image to grayscale using luminance weights
    /// </summary>
    /// <param name="aBitmap">Image to convert to grayscale</param>
    /// <returns>New grayscale copy of the image</returns>
    public static Bitmap GrayscaleR(Image aBitmap)
    {
      Bitmap newBitmap = new Bitmap(aBitmap);
      ImageProcessing.Grayscale(newBitmap);
      return newBitmap;
    }

    /// <summary>
    /// Convert image to grayscale using luminance weights
    /// </summary>
    /// <param name="aBitmap">Bitmap image to convert to grayscale in place</param>
    public static unsafe void Grayscale(Bitmap aBitmap)
    {
      // Writes the truncated luma 0.299 R + 0.587 G + 0.114 B into B, G and R, so pure red becomes
      // 76; any alpha byte stays as it is.
      BitmapData data = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadWrite, aBitmap.PixelFormat);

      // get image properties
      int bytesPerPixel = 3;
      if (aBitmap.PixelFormat == PixelFormat.Format32bppArgb)
        bytesPerPixel = 4;
      int offset = data.Stride - aBitmap.Width * bytesPerPixel;
      byte* scan = (byte*)data.Scan0.ToPointer();

      // do the processing
      byte R, G, B;
      for (int y = 0; y < aBitmap.Height; ++y)
      {
        for (int x = 0; x < aBitmap.Width; ++x)
        {
          // retrieve color
          B = *(scan);
          G = *(scan + 1);
          R = *(scan + 2);

          // fill color
          byte gray = (byte)(0.299 * R + 0.587 * G + 0.114 * B);
          *(scan) = *(scan + 1) = *(scan + 2) = gray;
          scan += bytesPerPixel;
        }

        scan += offset;
      }

      aBitmap.UnlockBits(data);
    }

    /// <summary>
    /// Convert in grayscaled disabled image
    /// </summary>
    /// <param name="aBitmap">Image to convert to disabled grayscale</param>
    /// <returns>New disabled looking copy of the image</returns>
    public static Bitmap ConvertToDisabledR(Image aBitmap)
    {
      Bitmap newBitmap = new Bitmap(aBitmap);
      ImageProcessing.ConvertToDisabled(newBitmap);
      return newBitmap;
    }

    /// <summary>
    /// Convert color to grayscaled disabled color
    /// </summary>
    /// <param name="color">Color to convert to disabled grayscale</param>
    public static Color ConvertToDisabled(Color color)
    {
      // The weighted gray is lifted halfway toward white using integer division. Example: pure red
      // gives 76, then 76 + 179 / 2 = 165. The color's alpha is kept.
      byte gray = (byte)(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);

      // Interpolate with white
      gray = (byte)(gray + (255 - gray) / 2);

      return Color.FromArgb(color.A, gray, gray, gray);
    }

    /// <summary>
    /// Convert in grayscaled disabled image
    /// </summary>
    /// <param name="aBitmap">Bitmap image to convert to disabled grayscale in place</param>
    public static unsafe void ConvertToDisabled(Bitmap aBitmap)
    {
      // Applies the same lifted gray as the Color overload to every pixel, writing it into B, G
      // and R and leaving any alpha byte untouched.
      BitmapData data = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadWrite, aBitmap.PixelFormat);

      // get image properties
      int bytesPerPixel = 3;
      if (aBitmap.PixelFormat == PixelFormat.Format32bppArgb)
        bytesPerPixel = 4;
      int offset = data.Stride - aBitmap.Width * bytesPerPixel;
      byte* scan = (byte*)data.Scan0.ToPointer();

      // do the processing
      byte R, G, B, gray;
      for (int y = 0; y < aBitmap.Height; ++y)
      {
        for (int x = 0; x < aBitmap.Width; ++x)
        {
          // retrieve color
          B = *(scan);
          G = *(scan + 1);
          R = *(scan + 2);

          // fill color
          gray = (byte)(0.299 * R + 0.587 * G + 0.114 * B);

          // Interpolate with white
          gray = (byte)(gray + (255 - gray) / 2);

          *(scan) = *(scan + 1) = *(scan + 2) = gray;
          scan += bytesPerPixel;
        }

        scan += offset;
      }

      aBitmap.UnlockBits(data);
    }
    #endregion
  }
}
