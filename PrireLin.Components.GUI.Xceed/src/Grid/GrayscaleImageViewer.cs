using PrireLin.Components.GUI.NativeControls;
using System.Drawing;
using Xceed.Grid;
using Xceed.Grid.Viewers;

namespace PrireLin.Components.GUI.Xceed.Grid
{
    /// <summary>
    /// An <see cref="ImageViewer"/> that renders the image as grayscale when the <see cref="GridElement"/> is disabled
    /// </summary>
    public class GrayscaleImageViewer : ImageViewer
    {
        #region static Members
        /// <summary>
        /// Holds the static identifier of this instance.
        /// </summary>
        public static readonly object StaticIdentifier = new object();
        #endregion //static Members

        /// <summary>
        /// Grays the image only when the element looks disabled, judged by color: either its fore
        /// color is GrayText, or the format info pairs GrayText fore color with Control back color.
        /// </summary>
        protected override Image GetImageCore( object value, CellImageFormatInfo formatInfo, GridElement gridElement
        ) {
            Image orig = base.GetImageCore( value, formatInfo, gridElement );

            // A null base image is passed through untouched, so no conversion is attempted on an
            // empty cell.
            if ( orig != null ) {
                // && binds tighter than ||, so the element's GrayText fore color alone is enough
                // to gray, while the format info needs both colors to match.
                if ( gridElement.ForeColor == SystemColors.GrayText || 
                        formatInfo.ForeColor == SystemColors.GrayText && 
                        formatInfo.BackColor == SystemColors.Control ) {
                    orig = ImageProcessing.ConvertToDisabledR( orig );
                }
            }

            return orig;
        }
    }
}
