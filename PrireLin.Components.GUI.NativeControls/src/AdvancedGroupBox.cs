/*
 * Lets a custom layout engine size a group box, which auto-sizes along a chosen direction and uses
 * grow-and-shrink as its default mode. The preferred size starts from the border and chrome around
 * an empty client area, plus one font height for the caption, plus padding. That minimum frame
 * goes to the layout engine along with the proposed size. Changing the direction while auto-sizing
 * asks the parent to lay out again.
 */
using PrireLin.Components.GUI.NativeControls.Classes;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxItem(true)]
    public class AdvancedGroupBox : GroupBox, IAutoSizeControl
    {
        private AdvancedLayoutEngine layoutEngine;
        private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

        public AdvancedGroupBox() : base()
        {
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        protected override Padding DefaultMargin
        {
            // GroupBox has left margin by default
            get
            {
                // Returning an empty margin lets the box line up with neighbouring controls
                // without the inherited spacing.
                return Padding.Empty;
            }
        }

        [Category("Layout")]
        [DefaultValue(AutoSizeDirection.Both)]
        public AutoSizeDirection AutoSizeDirection
        {
            get
            {
                return autoSizeDirection;
            }
            set
            {
                if (value != autoSizeDirection)
                {
                    autoSizeDirection = value;
                    // Only the parent resizes this control, so the parent must rerun layout for
                    // the new direction to show. Without auto-size or a parent there is nothing to
                    // recompute.
                    if (this.AutoSize && this.Parent != null)
                        this.Parent.PerformLayout(this, "AutoSize");
                }
            }
        }

        [DefaultValue(AutoSizeMode.GrowAndShrink)]
        [Category("Layout")]
        [Browsable(true)]
        public new AutoSizeMode AutoSizeMode
        {
            get
            {
                return base.AutoSizeMode;
            }
            set
            {
                base.AutoSizeMode = value;
            }
        }

        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Created on first access and then reused, so every layout pass goes through one
                // engine instance.
                if (layoutEngine == null)
                    layoutEngine = new AdvancedLayoutEngine();
                return layoutEngine;
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Example: 6 by 20 pixels of chrome, a 13 pixel font and padding of 3 on each side
            // give a custom size of 12 by 39. The cast below depends on LayoutEngine returning an
            // AdvancedLayoutEngine.
            var custom = SizeFromClientSize(Size.Empty) + new Size(0, FontHeight) +
                         Padding.Size;
            return (LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(this, custom, proposedSize);
        }
    }
}
