using System.Drawing;
using System.Drawing.Drawing2D;

namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// This class returns a GraphicsPath filled with points that defne
    /// a rectangle with rounded corners.
    /// </summary>
    public sealed class RoundedRectangle
    {
        /// <summary>
        /// Enumeration of available rectangle corners.
        /// </summary>
        [System.Flags()]
        public enum Corners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = 15
        }

        //no constructor needed
        RoundedRectangle() { }

        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> object with one or more
        /// rounded corners.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radius"></param>
        /// <param name="corners"></param>
        /// <returns></returns>
        public static GraphicsPath Create( int x, int y,
            int width, int height, int radius,
            Corners corners )
        {
            // Example: x=0, y=0, width=100, height=50, radius=5 gives l=100, b=50, h=95, v=45,
            // ax=ay=5, d=10, dl=90, db=40. l and b are the right and bottom edges, and dl and db
            // place the d-by-d boxes of the right and bottom corner arcs.
            int l = x + width;
            int b = y + height;
            int h = l - radius;
            int v = b - radius;
            int ax = x + radius;
            int ay = y + radius;
            int d = radius * 2;
            int dl = l - d;
            int db = b - d;
            GraphicsPath result = new GraphicsPath();

            // The outline runs clockwise from the left edge at height ay: top, right, bottom, then
            // left. GraphicsPath joins each new segment to the previous end point, so the order of
            // the calls sets the shape.
            result.StartFigure();

            #region Top

            // This tests a single flag bit, so any combination of corners works, and None gives a
            // plain rectangle. The arc from 180 to 270 degrees starts at (x, ay) and ends at (ax,
            // y). Those are the same end points as the two square-corner lines, so both branches
            // join the straight edges the same way.
            if ( ( (int)Corners.TopLeft & (int)corners )
                == (int)Corners.TopLeft )
                result.AddArc( x, y, d, d, 180, 90 );
            else
            {
                result.AddLine( x, ay, x, y );
                result.AddLine( x, y, ax, y );
            }

            result.AddLine( ax, y, h, y );

            if ( ( (int)Corners.TopRight & (int)corners )
                  == (int)Corners.TopRight )
                result.AddArc( dl, y, d, d, 270, 90 );
            else
            {
                result.AddLine( h, y, l, y );
                result.AddLine( l, y, l, ay );
            }

            result.AddLine( l, ay, l, v );
            #endregion

            #region Bottom

            if ( ( (int)Corners.BottomRight & (int)corners )
                == (int)Corners.BottomRight )
                result.AddArc( dl, db, d, d, 0, 90 );
            else
            {
                result.AddLine( l, v, l, b );
                result.AddLine( l, b, h, b );
            }

            result.AddLine( h, b, ax, b );

            if ( ( (int)Corners.BottomLeft & (int)corners )
                  == (int)Corners.BottomLeft )
                result.AddArc( x, db, d, d, 90, 90 );
            else
            {
                result.AddLine( ax, b, x, b );
                result.AddLine( x, b, x, v );
            }

            #endregion

            // The left edge climbs back to (x, ay), where the figure started, and CloseFigure then
            // seals it.
            result.AddLine( x, v, x, ay );

            result.CloseFigure();

            // The caller owns the returned path and must dispose it.
            return result;
        }
        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> object with one or more
        /// rounded corners.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="radius"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static GraphicsPath Create( Rectangle rect,
            int radius, Corners c )
        {
            return Create( rect.X, rect.Y, rect.Width,
                rect.Height, radius, c );
        }
        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> object with
        /// four rounded corners.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static GraphicsPath Create( int x, int y,
            int width, int height, int radius )
        {
            return Create( x, y, width, height, radius,
                Corners.All );
        }
        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> object with
        /// four rounded corners.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static GraphicsPath Create( Rectangle rect,
            int radius )
        {
            return Create( rect.X, rect.Y, rect.Width,
                rect.Height, radius );
        }
        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> object with
        /// four rounded corners, each with a default radius of
        /// five pixels.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static GraphicsPath Create( int x, int y,
            int width, int height )
        {
            return Create( x, y, width, height, 5 );
        }
        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> object with
        /// four rounded corners, each with a default radius of
        /// five pixels.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static GraphicsPath Create( Rectangle rect )
        {
            return Create( rect.X, rect.Y, rect.Width,
                rect.Height );
        }
    }
}
