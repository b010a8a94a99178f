/*
 * A panel that does all of its own painting, repaints fully whenever it is resized, and takes no
 * default outer margin.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


#region ----- using directives -----
#endregion


namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxItem(true), ToolboxBitmap(typeof(Panel))]
    public class OwnerDrawPanel : Panel
    {
        public OwnerDrawPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint ,true);
        }


        protected override Padding DefaultMargin
        {
            // An empty default margin lets layout place the panel directly against neighbouring
            // controls.
            get { return (Padding.Empty); }
        }
    }
}
