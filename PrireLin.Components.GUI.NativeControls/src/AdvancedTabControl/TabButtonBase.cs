using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    /// <summary>
    /// A small button placed in the tab strip of an <see cref="AdvancedTabControlBase"/>; the tab
    /// control sets its bounds.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class TabButtonBase : Control
    {
        protected TabButtonBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.Transparent;
        }

        /// <summary>Gets the tab control the button is placed on.</summary>
        protected AdvancedTabControlBase ParentTabControl
        {
            get { return Parent as AdvancedTabControlBase; }
        }

        /// <summary>Gets the font of the tab captions.</summary>
        protected Font TabCaptionFont
        {
            get { return ParentTabControl != null ? ParentTabControl.Font : Font; }
        }
    }
}
