using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    /// <summary>
    /// Represents a fake tabpage that allows to insert a small 'spacer' element between tabpages.
    /// </summary>
    public class AdvancedSpacerTab : AdvancedTabPageBase
    {
        private bool showLine;
        /// <summary>
        /// Default width of 10 matches the DefaultValue attribute on SpacerWidth.
        /// </summary>
        private int width = 10;
        private Border3DStyle lineStyle = Border3DStyle.Etched;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSpacerTab" /> class.
        /// </summary>
        public AdvancedSpacerTab()
        {
            // Disabled from the start, so the tab selection menu and the tab strip treat the
            // spacer as not selectable.
            base.TabEnabled = false;
        }

        /// <summary>
        /// Gets or sets the width of the spacer tab.
        /// </summary>
        [DefaultValue(10)]
        [Category("Layout")]
        public int SpacerWidth
        {
            get { return this.width; }
            set 
            {
                // Zero is allowed and gives a spacer that takes no width.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("SpacerWidth");

                if (value != this.width)
                {
                    this.width = value;
                    // The width changes tab layout, so the parent must lay out again, not just
                    // repaint.
                    if (this.ParentTabControl != null)
                        this.ParentTabControl.PerformLayout(this, "SpacerWidth");
                    this.OnPropertiesChanged(new TabPagePropertyChangedEventArgs(this, "SpacerWidth"));
                }
            }
        }


        #region Drawing


        /// <summary>
        /// Gets or sets whether a separating line should be drawn at the left border of the spacer tab.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowLine
        {
            get { return showLine; }
            set { 
                if (value!=showLine) {
                    showLine=value;
                    if (this.ParentTabControl!=null)
                        this.ParentTabControl.Invalidate(TabRectangle,false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of separating line (if <see cref="ShowLine" /> is set to true).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(Border3DStyle.Etched)]
        public Border3DStyle LineStyle
        {
            get { return this.lineStyle; }
            set {
                if (value != this.lineStyle)
                {
                    this.lineStyle = value;
                    if (this.ParentTabControl != null)
                        this.ParentTabControl.Invalidate(TabRectangle, false);
                }
            }
        }

        #endregion


        #region Tab / TabPage properties

        /// <summary>
        /// Gets the close button's rectangle (always <see cref="Rectangle.Empty" /> for spacer tabs).
        /// </summary>
        /// <value>The close button rect.</value>
        protected override Rectangle CloseButtonRect
        {
            get { return Rectangle.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether this tab supports overlapping with other tab cards.
        /// </summary>
        protected internal override bool CanOverlap
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this tab is a dummy tab (a spacer)
        /// </summary>
        /// <value><c>true</c> if dummy tab; otherwise, <c>false</c>.</value>
        protected internal override bool IsSpacerTab
        {
            get { return true; }
        }

        #endregion

        #region Tab / TabPage methods

        /// <summary>
        /// Returns the preferred size for this spacer tab.
        /// </summary>
        /// <param name="borderRect">Size and location of the <see cref="UIContextualTabControl">ParentTabControl.</see></param>
        /// <returns>The preferred tab size (including margins).</returns>
        protected internal override Size GetPreferredTabCardSize(Rectangle borderRect)
        {
            // A height of zero leaves the height to the tab control; the spacer asks only for
            // width.
            return new Size(this.width, 0);
        }

        /// <summary>
        /// Paints the tab card; draws the separating line if <see cref="ShowLine" /> is set.
        /// </summary>
        protected override void OnPaintTabCard(Graphics g, bool isEnabled, bool isSelected)
        {
            if (this.showLine)
            {
                // Trims 3 px at top and bottom; for example, a 10 x 24 tab gives a 6 x 18
                // rectangle.
                Rectangle shortenedRect = this.TabRectangle;
                shortenedRect.Y += 3;
                shortenedRect.Height -= 6;
                // Half the width plus one puts the right-side border near the spacer's middle; a
                // 10 px tab draws at about x + 5.
                shortenedRect.Width = (shortenedRect.Width / 2) + 1;
                // Very short or very narrow tabs can give an empty rectangle; drawing is skipped
                // then.
                if (shortenedRect.Width > 0 && shortenedRect.Height > 0)
                {
                    ControlPaint.DrawBorder3D(g, shortenedRect, lineStyle, Border3DSide.Right);
                }
            }
        }
        #endregion

    }
    
}
