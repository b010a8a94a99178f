using System.Drawing;
using System.Drawing.Imaging;
using Xceed.Grid;
using Xceed.Grid.Viewers;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Components.GUI.Xceed.Grid
{
    /// <summary>
    /// Extended version of <see cref="global::Xceed.Grid.Viewers.CheckBoxViewer"/> that renders grayscale images when the cell is readonly
    /// </summary>
    public class CheckBoxViewerExt : CheckBoxViewer
    {
        /// <summary>
        /// Returns a grayed copy of the base check box image only when the cell is read-only;
        /// editable cells get the base image unchanged.
        /// </summary>
        protected override Image GetImageCore( object value, CellImageFormatInfo formatInfo, GridElement gridElement
        ) {
            Image orig = base.GetImageCore( value, formatInfo, gridElement );

            if ( gridElement.ReadOnly ) {
                // The "as" cast yields null when the base image is not a Bitmap, so
                // ConvertToDisabledR receives null in that case.
                return ImageProcessing.ConvertToDisabledR( orig as Bitmap );
            } else {
                return orig;
            }
        }
    }
}
