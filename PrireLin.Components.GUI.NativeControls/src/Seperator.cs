/*
 * Draws a 3D border line along one or more chosen edges of a non-selectable, fixed-size control,
 * and sizes itself through an AdvancedLayoutEngine. SeperatorAlign chooses the edges and
 * BorderStyle the line style, and changing either one repaints the control. The auto-size
 * properties ask the parent for a new layout while AutoSize is on. GetPreferredSize passes the
 * frame-plus-padding size to the layout engine, which is created on first use. OnLayout raises
 * LayoutCompleted after the base layout, and becoming visible forces a layout. Each designer
 * property follows the ShouldSerialize, Reset and Default pattern, so only values that differ from
 * the virtual defaults are written out.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using System.ComponentModel;
using System.ComponentModel.Design;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Components.GUI.NativeControls
{
    [ToolboxBitmap(typeof(Seperator))]
    [Designer(typeof(ParentControlAutoSizeDesigner), typeof(IDesigner))]
    [ToolboxItem(true)]
    public class Seperator : ControlEx, IAutoSizeControl
    {
        #region member field
        /// <summary>
        /// Key for the LayoutCompleted handlers in the inherited Events list.
        /// </summary>
        private static readonly object EventLayoutCompleted = new object();
        /// <summary>
        /// Created lazily by the LayoutEngine getter and reused afterwards.
        /// </summary>
        private AdvancedLayoutEngine layoutEngine;
        private Border3DStyle borderStyle;
        /// <summary>
        /// Flags choosing the edges to draw; AnchorStyles.None draws nothing.
        /// </summary>
        private AnchorStyles seperatorAlign;
        private AutoSizeDirection autoSizeDirection;
        #endregion

        #region Properties

        [Editor(typeof(System.Windows.Forms.Design.AnchorEditor), typeof(UITypeEditor)), Category("Appearance")]
        public AnchorStyles SeperatorAlign
        {
            get { return seperatorAlign; }
            set
            {
                if (value != seperatorAlign)
                {
                    seperatorAlign = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The designer finds this method by name. Together with the Reset method below, it keeps
        /// SeperatorAlign out of generated code while it equals the default.
        /// </summary>
        private bool ShouldSerializeSeperatorAlign()
        {
            return SeperatorAlign != DefaultSeperatorAlign;
        }

        private void ResetSeperatorAlign()
        {
            SeperatorAlign = DefaultSeperatorAlign;
        }

        /// <summary>
        /// Virtual so a subclass can change the initial and reset value; the constructor reads it.
        /// </summary>
        [Browsable(false)]
        protected virtual AnchorStyles DefaultSeperatorAlign
        {
            get { return AnchorStyles.Top; }
        }

        [Category("Appearance")]
        public Border3DStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                if (value != borderStyle)
                {
                    borderStyle = value;
                    // Invalidate(false) repaints this control without invalidating its child
                    // controls.
                    this.Invalidate(false);
                }
            }
        }

        private bool ShouldSerializeBorderStyle()
        {
            return BorderStyle != DefaultBorderStyle;
        }

        private void ResetBorderStyle()
        {
            BorderStyle = DefaultBorderStyle;
        }

        [Browsable(false)]
        protected virtual Border3DStyle DefaultBorderStyle
        {
            get { return Border3DStyle.Etched; }
        }

        [Category("Layout")]
        public event LayoutEventHandler LayoutCompleted
        {
            add { Events.AddHandler(Seperator.EventLayoutCompleted, value); }
            remove { Events.RemoveHandler(Seperator.EventLayoutCompleted, value); }
        }

        #region Overriden Properties
        #region BackgroundImage

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        #endregion

        #region BackgroundImageLayout

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }
        #endregion


        #region TabStop
        // Not a good candidate to have a tab stop.

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }
        #endregion
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a new seperator
        /// </summary>
        public Seperator()
        {
            // ResizeRedraw repaints everything on each resize, which the edge lines need because
            // they follow ClientRectangle. The painting flags give double-buffered owner drawing.
            this.SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // With these flags set, the control keeps its width and height when the form is
            // auto-scaled.
            this.SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
            // Seperators, Image- and Label controls are not good candidates for getting a tab stop

            this.SetStyle(ControlStyles.Selectable, false);

            // TabStop is cleared too, so the control is left out of the tab order.
            this.TabStop = false;

            // Align and border are written to their fields, bypassing the setters and their
            // Invalidate calls. The auto-size properties do go through their setters, but with no
            // parent yet no relayout is requested.
            this.seperatorAlign = DefaultSeperatorAlign;
            this.borderStyle = DefaultBorderStyle;
            this.AutoSizeDirection = DefaultAutoSizeDirection;
            this.AutoSizeMode = DefaultAutoSizeMode;
            this.AutoSize = false;
        }


        #endregion

        #region Event Handling
        /// <summary>
        /// Raised when the layout of the panel is completed.
        /// </summary>
        /// <param name="levent"></param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The base layout runs first, so LayoutCompleted handlers see the finished child
            // bounds.
            base.OnLayout(levent);

            LayoutEventHandler handler = (LayoutEventHandler)Events[EventLayoutCompleted];
            if (handler != null)
            {
                handler(this, levent);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Forces a layout pass as the control becomes visible, before the base raises
            // VisibleChanged.
            if (Visible)
            {
                PerformLayout(this, "Visible");
            }
            base.OnVisibleChanged(e);
        }
        /// <summary>
        /// Rasised when the control is to be painted.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (seperatorAlign != 0)
            {
                // Each AnchorStyles flag is translated into the matching Border3DSide flag. For
                // example, Top|Bottom draws lines along the top and bottom of the client
                // rectangle, and Left|Right draws the two vertical edges.
                Border3DSide borderSide = (Border3DSide)0;
                if ((this.seperatorAlign & AnchorStyles.Top) != 0)
                {
                    borderSide |= Border3DSide.Top;
                }
                if ((this.seperatorAlign & AnchorStyles.Bottom) != 0)
                {
                    borderSide |= Border3DSide.Bottom;
                }
                if ((this.seperatorAlign & AnchorStyles.Left) != 0)
                {
                    borderSide |= Border3DSide.Left;
                }
                if ((this.seperatorAlign & AnchorStyles.Right) != 0)
                {
                    borderSide |= Border3DSide.Right;
                }
                ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, borderStyle, borderSide);
            }
        }
        #endregion

        #region IAutoSizeControl Members

        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true), DefaultValue(false)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                // Redeclared so AutoSize is browsable and serialized in the designer with a
                // default of false; only real changes reach the base.
                if (value != base.AutoSize)
                {
                    base.AutoSize = value;
                }
            }
        }

        [Category("Layout")]
        public virtual AutoSizeDirection AutoSizeDirection
        {
            get { return autoSizeDirection; }
            set
            {
                if (value != autoSizeDirection)
                {
                    autoSizeDirection = value;
                    // A direction change only matters to the parent's layout while AutoSize is on.
                    if (AutoSize && Parent != null)
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }

        private bool ShouldSerializeAutoSizeDirection()
        {
            return this.AutoSizeDirection != DefaultAutoSizeDirection;
        }

        private void ResetAutoSizeDirection()
        {
            this.AutoSizeDirection = DefaultAutoSizeDirection;
        }

        [Browsable(false)]
        protected virtual AutoSizeDirection DefaultAutoSizeDirection
        {
            get { return AutoSizeDirection.Both; }
        }

        [Browsable(true), Category("Layout")]
        public virtual AutoSizeMode AutoSizeMode
        {
            // Backed by Control's protected GetAutoSizeMode and SetAutoSizeMode rather than a
            // field of this class.
            get { return GetAutoSizeMode(); }
            set
            {
                if (value != GetAutoSizeMode())
                {
                    SetAutoSizeMode(value);
                    if (AutoSize && Parent != null)
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }

        private bool ShouldSerializeAutoSizeMode()
        {
            return AutoSizeMode != DefaultAutoSizeMode;
        }

        private void ResetAutoSizeMode()
        {
            AutoSizeMode = DefaultAutoSizeMode;
        }

        [Browsable(false)]
        protected virtual AutoSizeMode DefaultAutoSizeMode
        {
            get { return AutoSizeMode.GrowAndShrink; }
        }

        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Created on first access; GetPreferredSize below reaches the engine through this
                // property.
                if (layoutEngine == null)
                {
                    layoutEngine = new AdvancedLayoutEngine();
                }
                return layoutEngine;
            }
        }
        /// <seealso cref="System.Windows.Forms.Control.DisplayRectangle"></seealso>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle result = ClientRectangle;
                Padding padding = this.Padding;

                // The client area is shrunk by Padding, with each size clamped at 0. Example: a
                // 100x4 client with Padding 3 on all sides gives (3, 3, 94, 0).
                return new Rectangle(result.Left + padding.Left, result.Top + padding.Top, Math.Max(0, result.Width - padding.Horizontal), Math.Max(0, result.Height - padding.Vertical));
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // SizeFromClientSize(Size.Empty) yields just the non-client frame size. Adding
            // Padding.Size gives the space taken outside the content, which is passed to the
            // engine along with the proposed size.
            Size borders = this.SizeFromClientSize(Size.Empty) + Padding.Size;

            return (LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(this, borders, proposedSize);
        }
        #endregion
    }
}
