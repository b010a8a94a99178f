/*
 * Implements a tab control whose tab strip runs down the left side. OnCalculateNCArea reserves
 * border margins and the strip width, and records the strip rectangle that layout and painting
 * use. OnLayoutTabButtons puts the tab buttons in a row at the top of that strip. OnPaint draws
 * either a single divider line or a rounded page outline, depending on TabPageBorders.
 * TabStripWidth and TabWidth check each other (tab width ≤ strip width) except during
 * initialization, and EndInit repeats that check. MaximumTabHeight is passed on to vertical pages
 * that have no value of their own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.AdvancedTabControl.Design;
using System.ComponentModel.Design.Serialization;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
    [DesignerAttribute(typeof(AdvancedVerticalTabControlDesigner))]
	[ToolboxBitmap(typeof(TabControl))]
	[ToolboxItem(true)]
	public class AdvancedVerticalTabControl : AdvancedTabControlBase
	{
		#region Private Consts
		/// <summary>
		/// Per-side border thickness: added to the non-client margins when that side is bordered,
		/// and used in OnPaint to push unbordered edges outside the visible area.
		/// </summary>
		const int BORDER_TOP = 2;
		const int BORDER_RIGHT = 3;
		const int BORDER_BOTTOM = 3;
		const int DEFAULT_TABSTRIP_WIDTH = 100;
		const int DEFAULT_TAB_WIDTH = 98;
		const int TAB_BUTTON_SIZE = 16;
        #endregion

        #region Private Attributes
		/// <summary>
		/// Created on first access to LeftNavigationTab and added to Controls then.
		/// </summary>
		private AdvancedTabPageBase topNavigationTab;
		private AdvancedTabPageBase bottomNavigationTab;
		/// <summary>
		/// Control-wide default; a page is treated as having no value of its own if its
		/// MaximumTabHeight is ≤ 0 when added, or equals this value when the default changes.
		/// </summary>
		private int maxTabHeight = 0;
		/// <summary>
		/// Set by OnCalculateNCArea and stays Empty until that runs; OnPaint and the base class
		/// read it through TabStripRectangle.
		/// </summary>
		private Rectangle tabStripRectangle = Rectangle.Empty;
		private int tabStripWidth = DEFAULT_TABSTRIP_WIDTH;
		private int tabWidth = DEFAULT_TAB_WIDTH;
		/// <summary>
		/// The setter always adds Left, so Left alone means "no page border" and only a divider
		/// line is painted.
		/// </summary>
		private AnchorStyles tabBorders = AnchorStyles.Left;
        #endregion

        #region Constructor
        public AdvancedVerticalTabControl() : base()
		{
		}
        #endregion

        #region Overwritings
        protected override Rectangle TabStripRectangle
		{
			get {return tabStripRectangle;}
		}

		protected override TabStripOrientation Orientation
		{
			get {return TabStripOrientation.Vertical;}
		}

		protected override AdvancedTabPageBase LeftNavigationTab
		{
			get
			{
				// Lazy creation, so the navigation tab becomes a child control only when something
				// first asks for it.
				if (topNavigationTab == null)
				{
					topNavigationTab = new AdvancedVerticalNavigationTab(false);
					Controls.Add(this.topNavigationTab);
				}
				return topNavigationTab;
			}
		}

		protected override AdvancedTabPageBase RightNavigationTab
		{
			get
			{
				if (bottomNavigationTab == null)
				{
					bottomNavigationTab = new AdvancedVerticalNavigationTab(true);
					Controls.Add(this.bottomNavigationTab);
				}
				return bottomNavigationTab;
			}
		}
        #endregion

        #region Public Properties
        [DefaultValue(DEFAULT_TABSTRIP_WIDTH), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
		public int TabStripWidth
		{
			get {return tabStripWidth;}
			set
			{
				if (value != tabStripWidth)
				{					
					// The check is skipped while initializing so the designer can assign the two
					// widths in either order; EndInit checks afterwards. Example: with TabWidth
					// 98, setting 90 here throws at run time.
					if (value < tabWidth && !IsInitializing)
						throw new ArgumentException("Value has to be greater or equal to TabWidth!", "TabStripWidth");
					tabStripWidth = value;
					// Requests a layout pass naming the changed property, so the strip and page
					// area are recomputed.
					PerformLayout(this, "TabStripWidth");
				}
			}
		}

		[DefaultValue(DEFAULT_TAB_WIDTH), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Appearance")]
		public int TabWidth
		{
			get {return tabWidth;}
			set
			{
				if (value != tabWidth)
				{
					if (value > tabStripWidth && !IsInitializing)
						throw new ArgumentException("Value has to be lower or equal to TabStripWidth!", "TabWidth");
					tabWidth = value;
					PerformLayout(this, "TabWidth");
				}
			}
		}

		[DefaultValue(0), Category("Layout")]
		public int MaximumTabHeight
		{
			get {return maxTabHeight;}
			set
			{
				// Zero is allowed and is the default; only negatives are rejected.
				if (value < 0)
					throw new ArgumentOutOfRangeException("MaximumTabHeight", "Value has to be greater than or equal to 0.");
				if (value != maxTabHeight)
				{
					// Layout stays suspended while each page changes, so only one layout runs at
					// ResumeLayout.
					this.SuspendLayout();
					// Apply to all children pages with no MaximumTabHeight defined.
					for (int i = 0; i < this.TabPages.Count; i++)
					{
						AdvancedVerticalTabPage vTabPage = this.TabPages[i] as AdvancedVerticalTabPage;
						if (vTabPage != null)
						{
							// A page still holding the old control value moves to the new one; a
							// page with its own value keeps it. Example: old 0, new 40: pages at 0
							// become 40, a page at 60 stays 60.
							if (vTabPage.MaximumTabHeight == maxTabHeight)
							{
								vTabPage.MaximumTabHeight = value;
							}
						}
					}
					// Assigned only after the loop, because the loop compares pages against the
					// old value.
					this.maxTabHeight = value;
					this.ResumeLayout(true);
				}
			}
		}

		[
			Category("Appearance"),
			EditorBrowsable(EditorBrowsableState.Never),
			Browsable(false)
		]
		public bool TabPageBorder
		{
			// True whenever any side besides Left is bordered; the property is hidden and never
			// serialized, and only forwards to TabPageBorders.
			get {return TabPageBorders != AnchorStyles.Left;}
			set
			{
				if (value)
				{
					TabPageBorders = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}
				else
				{
					// TabPageBorders adds Left back, so false ends up as Left.
					TabPageBorders = AnchorStyles.None;
				}
			}
		}

		/// <summary>
		/// Returns false so the designer never writes TabPageBorder; the state is persisted through
		/// TabPageBorders.
		/// </summary>
		private bool ShouldSerializeTabPageBorder()
		{
			return false;
		}

		[DefaultValue(AnchorStyles.Left), Category("Appearance"), RefreshProperties(RefreshProperties.Repaint)]
		public AnchorStyles TabPageBorders
		{
			get { return tabBorders;}
			set
			{
				// Left is forced on. For example, assigning Top stores Top | Left.
				if ((value & AnchorStyles.Left) == 0)
					value = value | AnchorStyles.Left;
				if (value != tabBorders)
				{
					tabBorders = value;
					PerformLayout(this, "TabPageBorders");
				}
			}
		}


        [Editor(typeof(VerticalTabPageCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override TabPageCollection TabPages
		{
			get
			{
				return base.TabPages;
			}
		}
        #endregion

        #region Public Methods
        public override void EndInit()
		{
			// Completes the width check that the setters skip during initialization.
			if (this.tabWidth > this.tabStripWidth)
				throw new InvalidOperationException("The 'TabWidth' must not be greater than 'TabStripWidth'.");
			base.EndInit();
		}
        #endregion

        #region Events Raising
        protected override bool ValidateControl(Control value)
		{
			// Accepts the vertical page, spacer and navigation types, plus anything the base class
			// accepts.
			return (value is AdvancedVerticalTabPage) || (value is AdvancedVerticalSpacerTab) ||
						(value is AdvancedVerticalNavigationTab) || base.ValidateControl(value);
		}

		protected override void OnTabPageAdding(TabPageEventArgs e)
		{
			base.OnTabPageAdding(e);
			AdvancedVerticalTabPage vTabPage = e.TabPage as AdvancedVerticalTabPage;
			if (vTabPage != null)
			{
				// Only a page without its own limit gets the control's limit, and only if that
				// limit is positive.
				if (vTabPage.MaximumTabHeight <= 0 && this.maxTabHeight > 0)
					vTabPage.MaximumTabHeight = this.maxTabHeight;
			}
		}
        #endregion

        #region Observed Internal Protected Methods
        internal protected override void OnCalculateNCArea(Boundary ncArea)
		{
			if ((tabBorders & AnchorStyles.Top) != 0)
				ncArea.Top += BORDER_TOP;
			if ((tabBorders & AnchorStyles.Right) != 0)
				ncArea.Right += BORDER_RIGHT;
			if ((tabBorders & AnchorStyles.Bottom) != 0)
				ncArea.Bottom += BORDER_BOTTOM;
			// Right-aligns the tabs inside the strip. Example: strip 100, tab 98 gives offset 2,
			// so the strip rectangle spans Left+2 to Left+100. Its height is the client height
			// minus the top and bottom margins.
			int offset = this.tabStripWidth - this.tabWidth;
			this.tabStripRectangle = new Rectangle(
				ncArea.Left + offset, 
				ncArea.Top,
				tabWidth,
				ClientSize.Height - ncArea.Top - ncArea.Bottom);
			// The page area starts after the whole strip width; one more pixel is reserved when
			// borders beyond Left are painted.
			ncArea.Left += tabStripWidth;
			if (tabBorders != AnchorStyles.Left)
				ncArea.Left += 1;
		}


		/// <summary>
		/// Lays the buttons out right to left along the top of layoutRect and returns the space
		/// left below them. Example: Font.Height 13 gives btnSize 16; with Right 100, buttons
		/// occupy 82–98 and 66–82, and Y moves down by 17.
		/// </summary>
		protected override Rectangle OnLayoutTabButtons(Rectangle layoutRect)
		{
			int paddingLeft = BORDER_TOP;
			int paddingRight = BORDER_TOP;
			// The bottom padding is always removed; the top padding is removed only when there are
			// no buttons, since the button row takes its place.
			layoutRect.Height -= paddingRight;
			if (TabButtons.Count == 0)
			{
				layoutRect.Y += paddingLeft;
				layoutRect.Height -= paddingLeft;
			}
			else
			{
				int btnSize = Math.Max(TAB_BUTTON_SIZE, this.Font.Height);
				int y = layoutRect.Top;
				int x = layoutRect.Right - paddingRight;
				for (int i=0; i<TabButtons.Count; i++)
				{
					TabButtons[i].Bounds = new Rectangle(x - btnSize, y, btnSize, btnSize);
					x -= btnSize;
				}
				layoutRect.Y +=  btnSize + 1;
				layoutRect.Height -= btnSize + 1;
			}
			return layoutRect;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (tabBorders != AnchorStyles.Left)
			{
				// prepare rectangles
				Rectangle rect = this.ClientRectangle;
				// Each side without a border is pushed out past the client edge by that border's
				// thickness, so the outline drawn there is clipped away: Top moves up by 2, Right
				// and Bottom grow by 3.
				if ((tabBorders & AnchorStyles.Top) == 0)
				{
					rect.Y -= BORDER_TOP;
					rect.Height += BORDER_TOP;
				}
				if ((tabBorders & AnchorStyles.Right) == 0)
				{
					rect.Width += BORDER_RIGHT;
				}
				if ((tabBorders & AnchorStyles.Bottom) == 0)
				{
					rect.Height += BORDER_BOTTOM;
				}
				// prepare paths
				GraphicsPath gp = new GraphicsPath();
				GraphicsPath gpShadow = new GraphicsPath();
				// Shadow stroke 1px outside the outline along the right and bottom edges, drawn in
				// black at alpha 32.
				gpShadow.AddLines(new Point[]{new Point(rect.Right - 1, rect.Top + 4),		//right
											  new Point(rect.Right - 1, rect.Bottom - 4),
											  new Point(rect.Right - 2, rect.Bottom - 2),	//bottom right edge
											  new Point(rect.Right - 4, rect.Bottom - 1),	//right bottom
											  new Point(tabStripRectangle.Right - 1 + 4, rect.Bottom - 1)});
				// The outline starts at the strip's right edge, runs along the top, right and
				// bottom edges with 2px corner cuts, and closes back at the strip's bottom-right
				// corner.
				gp.AddLines(new Point[]{new Point(tabStripRectangle.Right - 1, rect.Top + 2),		//right upper left angle of strip
										new Point(tabStripRectangle.Right - 1 + 2, rect.Top),		//top
										new Point(rect.Right - 4, rect.Top),						//top right angle
										new Point(rect.Right - 2, rect.Top + 2),					//top right edge with control
										new Point(rect.Right - 2, rect.Bottom - 4),				//right
										new Point(rect.Right - 4, rect.Bottom - 2),				//bottom right edge
										new Point(tabStripRectangle.Right - 1 + 2, rect.Bottom - 2),//bottom
										new Point(tabStripRectangle.Right - 1, tabStripRectangle.Bottom - 1)});	//back to buttom right corner of tabstrip
				gp.CloseFigure();
				// painting
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// The page area is filled with the selected page's BackColor only when a page is
				// selected.
				if (this.SelectedTabPage != null)
					e.Graphics.FillPath(new SolidBrush(this.SelectedTabPage.BackColor), gp);
				e.Graphics.DrawPath(new Pen(Color.FromArgb(32, Color.Black)), gpShadow);
				e.Graphics.DrawPath(new Pen(this.BorderColor), gp);
				e.Graphics.SmoothingMode = SmoothingMode.Default;
			}
			else
			{
                // Left-only borders: a single vertical line on the last pixel column of the tab
                // strip.
                e.Graphics.DrawLine(new Pen(this.BorderColor), new Point(tabStripRectangle.Right - 1, tabStripRectangle.Top), new Point(tabStripRectangle.Right - 1, tabStripRectangle.Bottom));
            }
			// Base painting runs last, so its content is drawn over the border.
			base.OnPaint (e);
		}
        #endregion

        #region Tooltip support
        /// <summary>
        /// Adds the page's AdditionalTabText to the base tooltip, separated by a blank line, or
        /// uses it alone if the base text is empty. When the base returns null, no tooltip is shown
        /// even if the page has additional text; whitespace-only text is ignored.
        /// </summary>
        public override ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			ITooltipTemplate t = base.GetTooltip(destObject, ttEvent);
			if (t != null)
			{
				AdvancedVerticalTabPage page = null;
				if (destObject != null)
					page = destObject.Object as AdvancedVerticalTabPage;
				if (page != null)
				{
					if (!string.IsNullOrEmpty(page.AdditionalTabText) && page.AdditionalTabText.Trim().Length != 0)
					{
						if (string.IsNullOrEmpty(t.Text))
							t.Text = page.AdditionalTabText;
						else
							t.Text += Environment.NewLine + Environment.NewLine + page.AdditionalTabText;
					}
				}
			}

			return t;
		}
		#endregion
	}
}
