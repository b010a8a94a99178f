/*
 * Panels for the oscilloscope display that never take focus and do all of their own drawing. The
 * base panel is opaque, and the frame panel turns opacity off again and switches on double
 * buffering instead. Both expose their bounds through the layout-element interface and always
 * report relative layout.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    [ToolboxItem(false)]
    public class OscilloscopePanel : Control, ILayoutElement
    {
        public OscilloscopePanel()
        {
            TabStop = false;
            // With selection and tab stop both off, neither clicks nor tabbing give focus to the
            // panel.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            // Opaque means no background is erased, so painting must cover the whole client area
            // or stale pixels remain.
            SetStyle(ControlStyles.Opaque, true);
        }

        #region ILayoutElement Members

        public bool RelativeLayout
        {
            get
            {
                return true;
            }
        }

        Rectangle ILayoutElement.Bounds
        {
            get
            {
                return Bounds;
            }
            set
            {
                Bounds = value;
            }
        }

        #endregion

        /// <summary>
        /// Redeclared so the designer default matches the false value set in the constructor.
        /// </summary>
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }
    }

    [ToolboxItem(false)]
    public class OscilloscopeFramePanel : OscilloscopePanel
    {
        public OscilloscopeFramePanel()
            : base()
        {
            // Background painting is restored for the frame, and double buffering hides the
            // flicker that erasing would cause.
            SetStyle(ControlStyles.Opaque, false);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
    }
}
