/*
 * Hosts a virtual control inside a real Windows Forms control, which supplies the drawing surface,
 * the sizing and the layout. The constructor creates a VirtualControlAdapter bound to this host.
 * On every layout pass, the private layout engine hands the host's display rectangle to that
 * adapter. Preferred-size queries are answered by the adapter, with the host's border and padding
 * passed to AutoSizeHelper on the way in and again on the way out. Changing AutoSizeMode or
 * AutoSizeDirection while AutoSize is on asks the parent to lay out again, so the new sizing rule
 * takes effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using PrireLin.Components.GUI.NativeControls.BaseControls;


#region ----- using directives -----
#endregion


// Assembly properties
[assembly: CLSCompliant(false)]


namespace PrireLin.Components.GUI.NativeControls.VirtualControls
{
    [ToolboxItem(true)]
    public class VirtualControlHost : ControlEx, IAutoSizeControl, IVirtualControlHost
    {
        public VirtualControlHost()
        {
            // Limitation: We support customized drawing (drawn by the virtual control).
            // We also support automatic resizing of this control and we have an own layout engine.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // The adapter must exist before any layout or preferred-size request, because both the
            // layout engine and GetPreferredSize use it without a null check.
            virtualControlAdapter = new VirtualControlAdapter(this);

            // Grow-and-shrink is the starting mode, which matches the DefaultValue declared on the
            // AutoSizeMode property.
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VirtualControlAdapter VirtualControlAdapter
        {
            get { return virtualControlAdapter; }
        }


        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(false)]
        public override bool AutoSize
        {
            get { return (base.AutoSize); }
            set
            {
                if (value != base.AutoSize)
                {
                    base.AutoSize = value;
                }
            }
        }


        [Category("Layout"), DefaultValue(AutoSizeMode.GrowAndShrink), Browsable(true)]
        public virtual AutoSizeMode AutoSizeMode
        {
            get { return (GetAutoSizeMode()); }
            set
            {
                if (value != GetAutoSizeMode())
                {
                    SetAutoSizeMode(value);

                    // Layout is requested only on a real change, and only when AutoSize is on and
                    // a parent exists; "AutoSize" is passed as the affected property name.
                    if (AutoSize && Parent != null)
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }


        [Category("Layout"), DefaultValue(AutoSizeDirection.Both)]
        public AutoSizeDirection AutoSizeDirection
        {
            get { return (autoSizeDirection); }
            set
            {
                if (value != autoSizeDirection)
                {
                    autoSizeDirection = value;

                    // Same rule as AutoSizeMode: a change triggers a parent layout only when
                    // AutoSize is on and the control has a parent.
                    if (AutoSize && Parent != null)
                    {
                        Parent.PerformLayout(this, "AutoSize");
                    }
                }
            }
        }


        public override LayoutEngine LayoutEngine
        {
            get
            {
                // The engine is created lazily on first request and reused afterwards, so every
                // layout pass goes through the same instance bound to this host.
                if (layoutEngine == null)
                {
                    layoutEngine = new VirtualControlHostLayoutEngine(this);
                }
                return (layoutEngine);
            }
        }


        public override Size GetPreferredSize(Size proposedSize)
        {
            // The chrome size is the space the control needs outside its content: the non-client
            // size for an empty client area, plus the padding. Example: a 1-pixel border on each
            // side and 2 pixels of padding all round give 2 + 4 = 6 pixels in each dimension.
            Size chromeSize = this.SizeFromClientSize(Size.Empty) + this.Padding.Size;
            // The proposed size and the chrome size are handed to AutoSizeHelper, which returns
            // the constraints passed to the adapter.
            Size constraints = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, chromeSize);
            Size calculatedSize = virtualControlAdapter.GetPreferredSize(constraints);

            // AutoSizeHelper turns the adapter's content size back into a size for the whole
            // control, using the same chrome size as on the way in.
            return (AutoSizeHelper.CalculatedSize2PreferredSize(this, calculatedSize, chromeSize));
        }


        /// <summary>
        /// Lays out the host by giving its single virtual control the host's display rectangle; it
        /// keeps a reference to the host it was built for.
        /// </summary>
        private class VirtualControlHostLayoutEngine : LayoutEngine
        {
            public VirtualControlHostLayoutEngine(VirtualControlHost layoutControl)
            {
                this.layoutControl = layoutControl;
            }


            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                // The virtual control's bounds always follow the host's DisplayRectangle, so a
                // resize of the host moves or resizes the virtual control.
                layoutControl.virtualControlAdapter.Bounds = layoutControl.DisplayRectangle;
                 // Returning AutoSize tells the parent to lay out again when this control sizes
                 // itself, since its preferred size may have changed.
                 return (layoutControl.AutoSize);
            }


            private VirtualControlHost layoutControl;
        }


        private VirtualControlAdapter virtualControlAdapter;
        private VirtualControlHostLayoutEngine layoutEngine;

        /// <summary>
        /// Both directions by default, matching the property's DefaultValue.
        /// </summary>
        private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;
    }
}
