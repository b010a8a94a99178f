using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// A panel that automatically resizes itself to fit its contents. 

    /// ShadowPanel has a shadow.
	/// </summary>
	[ToolboxItem(true), ToolboxBitmap(typeof(Panel))]
    [Designer(typeof(AdvancedPanelDesigner))]
    public class ShadowPanel : Panel, IAutoHideControl,IAutoSizeControl
	{
	    #region Private Data

        /// <summary>
        /// Key for the AutoHideChanged handler in the Events list.
        /// </summary>
        private static readonly object EVENT_AUTOHIDE_CHANGED=new object();

        Classes.AdvancedLayoutEngine layoutEngine;
        AutoHideImplementation autoHideImpl;
        /// <summary>
        /// Color.Empty means no border is drawn; any other color draws a 1-pixel frame around the
        /// children.
        /// </summary>
        Color borderColor=Color.Empty;
        AutoSizeDirection autoSizeDirection=AutoSizeDirection.Both;

	    #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <b>ShadowPanel</b> class.
        /// </summary>
        public ShadowPanel()
        {
            // All painting happens in OnPaint, double-buffered. ResizeRedraw is needed because the
            // shadow depth depends on the panel size.
            SetStyle(ControlStyles.UserPaint | 		
                ControlStyles.ResizeRedraw |  			
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint | 			
                ControlStyles.OptimizedDoubleBuffer,
                true);

            autoHideImpl=new AutoHideImplementation(this);
            // OnLayout passes layout events to autoHideImpl itself, before the base layout runs.
            autoHideImpl.ManualLayoutHandling=true;
            // Matches the DefaultValue declared on the AutoSizeMode property.
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///	Gets or sets the border color.
        /// </summary>
        [Category("Appearance")]
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                if (value!=borderColor)
                {
                    borderColor=value;
                    Invalidate(false);
                }
            }
        }

        /// <summary>
        /// Serialized only when a border color has been set.
        /// </summary>
        private bool ShouldSerializeBorderColor()
        {
            return !borderColor.IsEmpty;
        }

        private void ResetBorderColor()
        {
            BorderColor=Color.Empty;
        }

        #endregion

        #region Overridden Properties

        /// <summary>
        /// Gets the default margin of the control.
        /// </summary>
        protected override Padding DefaultMargin
        {
            get
            {
                // New instances get no outer margin.
                return Padding.Empty;
            }
        }

        /// <summary>
		/// This property is not relevant for this class. Don't use it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage=value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class. Don't use it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout=value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class. Don't use it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle=value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class. Don't use it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font=value;
			}
		}
		/// <summary>
		/// This property is not relevant for this class. Don't use it. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor=value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class. Don't use it. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft=value;
			}
		}        

        #endregion

        #region Overriden Methods

        private void WmWindowPosChanged(ref Message m)
        {
            DefWndProc(ref m);
            UpdateBounds();

    		if (Parent!=null)
			{
				IntPtr parentHandle=IntPtr.Zero;
				IntPtr windowHandle=IntPtr.Zero;
				if (Parent.IsHandleCreated)
				{
					parentHandle=Parent.Handle;
				}
				if (IsHandleCreated)
				{
					windowHandle=Handle;
				}
				if ((Win32API.GetParent(windowHandle)==parentHandle) && !DotNetEnvironment.GetControlState(this,256) && m.LParam != IntPtr.Zero)
				{
					unsafe
					{
						Win32API.WINDOWPOS *pos=(Win32API.WINDOWPOS *)m.LParam;
						if((pos->flags&Win32API.SWP_NOZORDER)==0)
						{
							DotNetEnvironment.UpdateChildControlIndex(this);
						}
					}
				}
			}
        }

        #endregion

        #region IAutoHideControl Members

        /// <summary>
        /// Occurs when automatic layout of child controls has been paused or resumed.
        /// </summary>
        /// <seealso cref="AutoHide"/>
        public event EventHandler AutoHideChanged
        {
            add
            {
                Events.AddHandler(EVENT_AUTOHIDE_CHANGED,value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_AUTOHIDE_CHANGED,value);
            }
        }

        /// <summary>
        /// Raises the <b>AutoHideChanged</b> event.
        /// </summary>
        /// <param name="e"><b>EventArgs</b> instance containing the event data.</param>
        protected virtual void OnAutoHideChanged(EventArgs e)
        {
            EventHandler eh=(EventHandler)Events[EVENT_AUTOHIDE_CHANGED];
            if (eh!=null)
            {
                eh(this,e);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic layout is enabled.
        /// </summary>
        /// <seealso cref="AutoHideChanged"/>
        [Category("Behavior")]
        public bool AutoHide
        {
            get
            {
                return autoHideImpl.Enabled;
            }
            set
            {
                if (value!=autoHideImpl.Enabled)
                {
                    autoHideImpl.Enabled=value;
                    OnAutoHideChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Serialized only when enabled, because false is the reset value.
        /// </summary>
        private bool ShouldSerializeAutoHide()
        {
            return AutoHide;
        }

        private void ResetAutoHide()
        {
            this.AutoHide=false;
        }

        /// <summary>
        /// Returns the collection of controls which are explicitly excluded from auto 
        /// hiding and layout suspension.
        /// </summary>
        /// <remarks>The collection should initially contain all controls which are never 
        /// resized or moved using the layout system (e.g. panels). If any of
        /// the controls that are in this collection are moved or resized once
        /// AutoHide is enabled, they are not automatically removed from this
        /// collection if they are changed using the layout system (see Frequently
        /// Asked Questions in the package documentation for reasons).</remarks>
        [Browsable(false)]
        [DefaultValue(null),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutoHideImplementation.ControlCollection AutoHideStaticControls
        {
            get
            {
                return autoHideImpl.StaticControls;
            }
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Raises the <see cref="Control.Layout"/> event.
        /// </summary>
        /// <param name="levent">A <see cref="LayoutEventArgs"/> that contains the event data</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // autoHideImpl sees each layout event before the base class runs the layout engine.
            autoHideImpl.OnLayout(levent);
            base.OnLayout (levent);
        }

        /// <summary>
        /// Gets or sets how the control automatically resizes itself.
        /// </summary>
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
                if (value!=autoSizeDirection)
                {
                    autoSizeDirection=value;
                    // The parent sizes auto-sized children, so the parent has to lay out again.
                    // Nothing happens when AutoSize is off or there is no parent.
                    if (AutoSize && Parent!=null)
                    {
                        Parent.PerformLayout(this,"AutoSize");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value specifying how the control automatically resizes
        /// itself.
        /// </summary>
        [Browsable(true)]
        [Category("Layout")]
        [DefaultValue(AutoSizeMode.GrowAndShrink)]
        public override AutoSizeMode AutoSizeMode
        {
            get
            {
                return base.AutoSizeMode;
            }
            set
            {
                base.AutoSizeMode=value;
            }
        }

        /// <summary>
        /// Gets the LayoutEngine for this control.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Created on first use and reused after that.
                if (layoutEngine==null)
                {
                    layoutEngine=new Classes.AdvancedLayoutEngine();
                }
                return layoutEngine;
            }
        }

        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns>An ordered pair of type <see cref="Size"/> representing the width and height of a rectangle.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // The smallest size is the non-client area plus padding. For example, with no border
            // and Padding of 5 on all sides it is 10x10.
            Size minSize=SizeFromClientSize(Size.Empty)+Padding.Size;
            return (LayoutEngine as Classes.AdvancedLayoutEngine).GetPreferredSize(this,minSize,proposedSize);
        }

        #endregion

        #region OnXXXX methods (to override)

        /// <summary>
        /// Raises the <b>OnPaint</b> event.
        /// </summary>
        /// <param name="e">A <b>PaintEventArgs</b> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // With no children there is nothing to frame, so the whole client area is filled with
            // BackColor.
            if (Controls.Count==0)
            {
                using (SolidBrush brush=new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush,this.ClientRectangle);
                }
                return;
            }

            // The content area is the union of all child bounds, so the shadow surrounds every
            // child.
            Rectangle contentRect=Controls[0].Bounds;
            for (int i=1;i<Controls.Count;i++)
            {
                contentRect=Rectangle.Union(contentRect,Controls[i].Bounds);
            }

            Rectangle borderRect=contentRect;
            if (!borderColor.IsEmpty)
            {
                borderRect=Rectangle.Inflate(contentRect,1,1);
            }

            // The shadow is as deep as the widest gap between the content and any panel edge. For
            // example, content at (8,8) sized 100x50 in a 120x70 panel gives gaps 8, 8, 12 and 12,
            // so the depth is 12.
            int shadowWidth=Math.Max(contentRect.Left,contentRect.Top);
            shadowWidth=Math.Max(shadowWidth,Height-contentRect.Bottom);
            shadowWidth=Math.Max(shadowWidth,Width-contentRect.Right);

            // The innermost shadow color is BackColor blended 15% toward black.
            Color insideColor=ImageProcessing.CreateBlendColor(BackColor,Color.Black,0.15f);
            Color[] grayColors=null;
            if (shadowWidth>0)
            {
                // shadowWidth+1 colors are requested because the ring loop skips index 0 and uses
                // indexes 1..shadowWidth.
                grayColors=ImageProcessing.CreateColorArray(BackColor,insideColor,shadowWidth+1);
            }
            Region oldClip=e.Graphics.Clip;
            // Excluding the content area from the clip keeps the fill and the shadow rings from
            // painting over the children.
            e.Graphics.SetClip(contentRect,CombineMode.Exclude);
            e.Graphics.FillRectangle(new SolidBrush(BackColor),ClientRectangle);
            if (grayColors!=null)
            {
                // Ring i is inset i pixels on every side. Each ring is drawn over the previous
                // one, so the color moves toward insideColor as it nears the content.
                for (int i=0;i<shadowWidth;i++)
                {
                    Rectangle rect=new Rectangle(i,i,Width-1-2*i,Height-1-2*i);
                    GraphicsPath path=RoundedRectangle.Create(rect,shadowWidth,RoundedRectangle.Corners.All);
                    e.Graphics.FillPath(new SolidBrush(grayColors[i+1]),path);
                    e.Graphics.DrawPath(new Pen(grayColors[i+1]),path);
                }
            }
            if (!borderColor.IsEmpty)
            {
                // DrawRectangle covers Width+1 by Height+1 pixels, so the size is reduced by one
                // to stay inside the inflated rectangle.
                borderRect.Size=new Size(borderRect.Width-1,borderRect.Height-1);
                e.Graphics.DrawRectangle(new Pen(borderColor),borderRect);
            }
            // Restores the caller's clip after the exclusion set above.
            e.Graphics.Clip=oldClip;
        }

        #endregion
	}
}
