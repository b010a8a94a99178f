using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
	/// <summary>
	/// Tab control with a horizontal tab strip of configurable height and an optional border
	/// around the tab pages.
	/// </summary>
	[Designer(typeof(Design.AdvancedTabControlDesigner))]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(TabControl))]
	public class AdvancedTabControl : AdvancedTabControlBase
	{
		// ----------------------------------------------------------------------------
		// fields
		// ----------------------------------------------------------------------------
		#region fields

		private const int DEFAULT_TABSTRIP_HEIGHT = 22;
		/// <summary>
		/// The tab height must not exceed the tab strip height. The defaults leave 22 - 20 = 2
		/// pixels of strip above the tabs.
		/// </summary>
		private const int DEFAULT_TAB_HEIGHT = 20;

		private bool showTabPageBorder;
		private int maxTabWidth;
		/// <summary>
		/// The navigation tabs are created lazily by their getters and then kept as child controls
		/// in Controls.
		/// </summary>
		private AdvancedTabPageBase leftNavigationTab;
		private AdvancedTabPageBase rightNavigationTab;
		private Rectangle tabStripRectangle = Rectangle.Empty;
		private int tabStripHeight = DEFAULT_TABSTRIP_HEIGHT;
		private int tabHeight = DEFAULT_TAB_HEIGHT;

		#endregion
		// ----------------------------------------------------------------------------
		// constructors
		// ----------------------------------------------------------------------------
		#region constructors

		/// <summary>Initializes a new instance of the <see cref="AdvancedTabControl"/> class.</summary>
		public AdvancedTabControl()
		{
		}

		#endregion
		// ----------------------------------------------------------------------------
		// interface
		// ----------------------------------------------------------------------------
		#region interface

		/// <summary>Gets the rectangle occupied by the tab strip.</summary>
		protected override Rectangle TabStripRectangle
		{
			get { return tabStripRectangle; }
		}

		/// <summary>Gets the orientation of the tab strip (always horizontal).</summary>
		protected override AdvancedTabControlBase.TabStripOrientation Orientation
		{
			get { return AdvancedTabControlBase.TabStripOrientation.Horizontal; }
		}

		/// <summary>Gets or sets the height of the tab strip.</summary>
		[DefaultValue(DEFAULT_TABSTRIP_HEIGHT)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int TabStripHeight
		{
			get { return tabStripHeight; }
			set
			{
				if (value != tabStripHeight)
				{
					// The check is skipped during initialization so designer code can set the two
					// heights in either order. EndInit checks the pair afterwards.
					if (value < tabHeight && !IsInitializing)
					{
						throw new ArgumentException("Value has to be greater or equal to TabHeight!", "TabStripHeight");
					}
					tabStripHeight = value;
					PerformLayout(this, "TabStripHeight");
				}
			}
		}

		/// <summary>Gets or sets the height of the tabs.</summary>
		[Category("Appearance")]
		[DefaultValue(DEFAULT_TAB_HEIGHT)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int TabHeight
		{
			get { return tabHeight; }
			set
			{
				if (value != tabHeight)
				{
					// This is the same rule as TabStripHeight, checked from the other side. Equal
					// heights are allowed.
					if (value > tabStripHeight && !IsInitializing)
					{
						throw new ArgumentException("Value has to be lower or equal to TabStripHeight!", "TabHeight");
					}
					tabHeight = value;
					PerformLayout(this, "TabHeight");
				}
			}
		}

		/// <summary>Gets or sets the maximum width of the tabs (0 = unlimited).</summary>
		[DefaultValue(0)]
		[Category("Layout")]
		public int MaximumTabWidth
		{
			get { return maxTabWidth; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("MaximumTabWidth", "Value has to be greater than or equal to 0.");
				}
				// Pages that still carry the old control-wide width follow the new value, while
				// pages with their own width keep it. Example: changing 100 to 150 updates pages
				// at 100 but not a page at 80.
				if (value != maxTabWidth)
				{
					// Layout is suspended so the per-page changes lead to a single layout when
					// ResumeLayout(true) runs.
					SuspendLayout();
					for (int index = 0; index < TabPages.Count; index++)
					{
						AdvancedTabPage tabPage = TabPages[index] as AdvancedTabPage;
						if (tabPage != null && tabPage.MaximumTabWidth == maxTabWidth)
						{
							tabPage.MaximumTabWidth = value;
						}
					}
					// The field is updated only after the loop, because the loop compares each
					// page against the old value.
					maxTabWidth = value;
					ResumeLayout(true);
				}
			}
		}

		/// <summary>Gets or sets a value indicating whether a border is drawn around the tab pages.</summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool TabPageBorder
		{
			get { return showTabPageBorder; }
			set
			{
				if (value != showTabPageBorder)
				{
					showTabPageBorder = value;
					PerformLayout(this, "TabPageBorder");
				}
			}
		}

		/// <summary>Gets the collection of tab pages.</summary>
		[Editor(typeof(Design.TabPageCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public override AdvancedTabControlBase.TabPageCollection TabPages
		{
			get { return base.TabPages; }
		}

		/// <summary>Gets the navigation tab scrolling to the left.</summary>
		protected override AdvancedTabPageBase LeftNavigationTab
		{
			get
			{
				if (leftNavigationTab == null)
				{
					leftNavigationTab = new AdvancedNavigationTab(false);
					Controls.Add(leftNavigationTab);
				}
				return leftNavigationTab;
			}
		}

		/// <summary>Gets the navigation tab scrolling to the right.</summary>
		protected override AdvancedTabPageBase RightNavigationTab
		{
			get
			{
				if (rightNavigationTab == null)
				{
					rightNavigationTab = new AdvancedNavigationTab(true);
					Controls.Add(rightNavigationTab);
				}
				return rightNavigationTab;
			}
		}

		/// <summary>Signals the end of initialization and validates the tab heights.</summary>
		public override void EndInit()
		{
			// This catches a height pair that was left unchecked during initialization. It throws
			// before base.EndInit runs.
			if (tabHeight > tabStripHeight)
			{
				throw new InvalidOperationException("The 'TabHeight' must not be greater than 'TabStripHeight'.");
			}
			base.EndInit();
		}

		#endregion
		// ----------------------------------------------------------------------------
		// virtual overrides
		// ----------------------------------------------------------------------------
		#region virtual overrides

		/// <summary>Accepts the tab types of this control as child controls.</summary>
		protected override bool ValidateControl(Control value)
		{
			return value is AdvancedTabPage
				|| value is AdvancedSpacerTab
				|| value is AdvancedNavigationTab
				|| base.ValidateControl(value);
		}

		/// <summary>Applies the maximum tab width to a newly added tab page.</summary>
		protected override void OnTabPageAdding(TabPageEventArgs e)
		{
			base.OnTabPageAdding(e);
			AdvancedTabPage tabPage = e.TabPage as AdvancedTabPage;
			// Only pages without a width of their own (0 or less) inherit the control-wide width.
			// A control-wide 0 means unlimited and is never pushed down.
			if (tabPage != null && tabPage.MaximumTabWidth <= 0 && maxTabWidth > 0)
			{
				tabPage.MaximumTabWidth = maxTabWidth;
			}
		}

		/// <summary>Calculates the non-client area and the tab strip rectangle.</summary>
		protected internal override void OnCalculateNCArea(Boundary ncArea)
		{
			// The border reserves 2 pixels on the left and 3 on the right and bottom for the
			// outline and shadow drawn in OnPaint.
			if (showTabPageBorder)
			{
				ncArea.Left += 2;
				ncArea.Right += 3;
				ncArea.Bottom += 3;
			}
			// The tabs sit at the bottom of the strip. Example: a strip of 22 and tabs of 20 give
			// a 2-pixel offset and a tab rectangle 20 high.
			int tabOffset = tabStripHeight - tabHeight;
			tabStripRectangle = new Rectangle(ncArea.Left, ncArea.Top + tabOffset, ClientSize.Width - ncArea.Horizontal, tabHeight);
			// Client content starts below the full strip height, not below the tab rectangle. The
			// border adds one more pixel.
			ncArea.Top += tabStripHeight;
			if (showTabPageBorder)
			{
				ncArea.Top += 1;
			}
		}

		/// <summary>Lays out the tab buttons one pixel above the bottom line.</summary>
		protected override Rectangle OnLayoutTabButtons(Rectangle layoutRect)
		{
			// This keeps the bottom pixel row of the given rectangle out of the button layout. The
			// height is restored before returning.
			layoutRect.Height -= 1;
			layoutRect = base.OnLayoutTabButtons(layoutRect);
			layoutRect.Height += 1;
			return layoutRect;
		}

		/// <summary>Lays out the tab cards.</summary>
		protected override Rectangle OnLayoutTabCards(Rectangle layoutRect)
		{
			// With no tab buttons, the card area is laid out 2 pixels narrower.
			if (TabButtons.Count == 0)
			{
				layoutRect.Width -= 2;
			}
			return base.OnLayoutTabCards(layoutRect);
		}

		/// <summary>Draws the tab page border or the bottom line of the tab strip.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (showTabPageBorder)
			{
				Rectangle clientRect = ClientRectangle;
				GraphicsPath borderPath = new GraphicsPath();
				GraphicsPath shadowPath = new GraphicsPath();
				// The shadow runs one pixel outside the outline, down the right edge and along the
				// bottom.
				shadowPath.AddLines(new Point[]
				{
					new Point(clientRect.Right - 1, TabStripRectangle.Bottom + 3),
					new Point(clientRect.Right - 1, clientRect.Bottom - 4),
					new Point(clientRect.Right - 2, clientRect.Bottom - 2),
					new Point(clientRect.Right - 4, clientRect.Bottom - 1),
					new Point(clientRect.Left + 4, clientRect.Bottom - 1)
				});
				// The outline starts on the strip's bottom line, so the filled page area joins the
				// tab strip.
				borderPath.AddLines(new Point[]
				{
					new Point(tabStripRectangle.Left, tabStripRectangle.Bottom - 1),
					new Point(clientRect.Left + 2, tabStripRectangle.Bottom - 1),
					new Point(clientRect.Left, tabStripRectangle.Bottom + 1),
					new Point(clientRect.Left, clientRect.Bottom - 4),
					new Point(clientRect.Left, clientRect.Bottom - 4),
					new Point(clientRect.Left + 2, clientRect.Bottom - 2),
					new Point(clientRect.Right - 4, clientRect.Bottom - 2),
					new Point(clientRect.Right - 2, clientRect.Bottom - 4),
					new Point(clientRect.Right - 2, tabStripRectangle.Bottom + 1),
					new Point(clientRect.Right - 4, tabStripRectangle.Bottom - 1)
				});
				borderPath.CloseFigure();

				// The fill is drawn first, then the shadow, then the outline, so the outline lies
				// on top of the fill.
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				if (SelectedTabPage != null && showTabPageBorder)
				{
					e.Graphics.FillPath(new SolidBrush(SelectedTabPage.BackColor), borderPath);
				}
				e.Graphics.DrawPath(new Pen(Color.FromArgb(32, Color.Black)), shadowPath);
				e.Graphics.DrawPath(new Pen(BorderColor), borderPath);
				// Antialiasing is reset so that base painting runs with the default mode.
				e.Graphics.SmoothingMode = SmoothingMode.Default;
			}
			else
			{
				e.Graphics.DrawLine(new Pen(BorderColor),
					new Point(tabStripRectangle.Left, tabStripRectangle.Bottom - 1),
					new Point(tabStripRectangle.Right, tabStripRectangle.Bottom - 1));
			}
			// Base painting runs after the border and line, so anything it draws lies on top of
			// them.
			base.OnPaint(e);
		}

		#endregion
	}
}
