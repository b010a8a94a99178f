using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    /// <summary>
    /// A vertical spacer tab page.
    /// </summary>
    [ToolboxItem(false)]
    public class AdvancedVerticalSpacerTab:AdvancedTabPageBase
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedVerticalSpacerTab"/> class.
        /// </summary>
        public AdvancedVerticalSpacerTab()
        {
            // The spacer is disabled when created, so it works only as a gap in the tab strip.
            TabEnabled=false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the tab spacer height.
        /// </summary>
        [Category("Layout"),DefaultValue(10)]
        public int SpacerHeight
        {
            get
            {
                return height;
            }
            set
            {
                // Negative heights throw. Zero is allowed.
                if (value<0)
                {
                    throw new ArgumentOutOfRangeException("SpacerHeight");
                }
                if (value!=height)
                {
                    height=value;
                    // The parent lays out again because the card height changes. PropertiesChanged
                    // is raised afterwards, even without a parent.
                    if (ParentTabControl!=null)
                    {
                        ParentTabControl.PerformLayout(this,"SpacerHeight");
                    }
                    OnPropertiesChanged(new TabPagePropertyChangedEventArgs(this,"SpacerHeight"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the horizontal line.
        /// </summary>
        [Category("Appearance"),DefaultValue(false)]
        public bool ShowLine
        {
            get
            {
                return showLine;
            }
            set
            {
                if (value!=showLine)
                {
                    showLine=value;
                    // Only the line's appearance changes, so repainting this tab's rectangle is
                    // enough and no layout is needed.
                    if (ParentTabControl!=null)
                    {
                        ParentTabControl.Invalidate(this.TabRectangle,false);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        [Category("Appearance"),DefaultValue(Border3DStyle.Etched)]
        public Border3DStyle LineStyle
        {
            get
            {
                return lineStyle;
            }
            set
            {
                if (value!=lineStyle)
                {
                    lineStyle=value;
                    if (ParentTabControl!=null)
                    {
                        ParentTabControl.Invalidate(this.TabRectangle,false);
                    }
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets a bounding rectangle for the close button (empty).
        /// </summary>
        protected override Rectangle CloseButtonRect
        {
            get { return Rectangle.Empty; }
        }

        /// <summary>Gets a value indicating whether the tab page can overlap the border of the tab control.</summary>
        protected internal override bool CanOverlap
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets a value indicating whether the tab page is a spacer tab.</summary>
        protected internal override bool IsSpacerTab
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the preferred tab card size.
        /// </summary>
        /// <remarks>The tab card size does not include the borders of the owning tab control.</remarks>
        protected internal override Size GetPreferredTabCardSize(Rectangle borderRect)
        {
            // The spacer has no width of its own. Its height is SpacerHeight, 10 by default.
            return new Size(0,height);
        }

        /// <summary>
        /// Occurs when the tab card needs to be drawn.
        /// </summary>
        /// <param name="g">The Graphics object to draw with.</param>
        /// <param name="isEnabled">true if the tab page is enabled; false otherwise.</param>
        /// <param name="isSelected">true if the tab page is the selected tab; false otherwise.</param>
        /// <remarks>This method is called by the tab control to paint the tab card associated
        /// with this tab page.</remarks>
        protected override void OnPaintTabCard(Graphics g,bool isEnabled,bool isSelected)
        {
            if (showLine)
            {
                Rectangle r=this.TabRectangle;
                // The line is inset 10 pixels from each side. The height is halved plus one so the
                // bottom edge lands near the vertical middle. For example, a 100x10 tab rect gives
                // (10,0,80,6).
                r.X+=10;
                r.Width-=20;
                r.Height=r.Height/2+1;
                // Nothing is drawn when the tab is 20 pixels wide or less, or when the height
                // comes out as zero or less.
                if (r.Width>0 && r.Height>0)
                {
                    ControlPaint.DrawBorder3D(g,r,lineStyle,Border3DSide.Bottom);
                }
            }
        }
        #endregion

        #region Private Fields

        private bool showLine;
        private int height=10;
        private Border3DStyle lineStyle=Border3DStyle.Etched;

        #endregion
    }
}
