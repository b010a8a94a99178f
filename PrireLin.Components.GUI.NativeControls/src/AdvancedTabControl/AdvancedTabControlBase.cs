/*
 * Hosts tab pages as its child controls and draws their tab cards itself, in a strip that derived
 * controls reserve through OnCalculateNCArea and TabStripRectangle. Every layout pass runs
 * OnCalculateNCArea, then OnLayoutTabButtons, then OnLayoutTabCards, and finally gives the
 * selected page the area left inside the reserved borders. TabPageCollection keeps no list of its
 * own: it rebuilds the page list from Controls on each access, so adding and removing through it
 * goes through OnControlAdded and OnControlRemoved. Those two keep tabButtons in step, pick a
 * default selection and choose a new one when the selected page leaves. Mouse events go to the
 * card HitTest finds, with hoveredTab remembering which card last got an enter so that it later
 * gets a leave, and firstTabIndex holding the scroll position the navigation tabs move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
	/// <summary>
	/// Base of the tab controls: the tab pages are its child controls, their tab cards are laid
	/// out in a tab strip (horizontal or vertical) that derived controls place, navigation tabs
	/// scroll the cards when they do not fit, and the selected page fills the remaining area.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class AdvancedTabControlBase : Control, ISupportInitialize, ITooltipClient
	{
		#region nested types

		/// <summary>The direction in which the tab cards follow each other.</summary>
		public enum TabStripOrientation
		{
			Horizontal,
			Vertical
		}

		/// <summary>
		/// The tab pages of a tab control, in the order of its child controls; navigation tabs
		/// are not part of it.
		/// </summary>
		public class TabPageCollection : IList
		{
			/// <summary>
			/// The owner's Controls list is the only storage; every member of the collection reads
			/// or writes through it.
			/// </summary>
			private AdvancedTabControlBase owner;

			internal TabPageCollection(AdvancedTabControlBase owner)
			{
				this.owner = owner;
			}

			/// <summary>Gets the pages collected afresh from the child controls.</summary>
			internal List<AdvancedTabPageBase> Pages
			{
				get
				{
					// A new list is built on each access, so calling the indexer or Count in a
					// loop rescans Controls every time. Pages keep child-control order, with tab
					// buttons and navigation tabs skipped.
					List<AdvancedTabPageBase> pages = new List<AdvancedTabPageBase>();
					foreach (Control control in owner.Controls)
					{
						AdvancedTabPageBase page = control as AdvancedTabPageBase;
						if (page != null && !page.IsNavigationTab)
							pages.Add(page);
					}
					return pages;
				}
			}

			public AdvancedTabPageBase this[int index]
			{
				// The index counts tab pages only, so it can differ from the page's position in
				// the owner's Controls.
				get { return Pages[index]; }
			}

			public int Count
			{
				get { return Pages.Count; }
			}

			public void Add(AdvancedTabPageBase tabPage)
			{
				owner.Controls.Add(tabPage);
			}

			public void AddRange(AdvancedTabPageBase[] tabPages)
			{
				foreach (AdvancedTabPageBase tabPage in tabPages)
					Add(tabPage);
			}

			public void Remove(AdvancedTabPageBase tabPage)
			{
				owner.Controls.Remove(tabPage);
			}

			public bool Contains(AdvancedTabPageBase tabPage)
			{
				return Pages.Contains(tabPage);
			}

			public int IndexOf(AdvancedTabPageBase tabPage)
			{
				return Pages.IndexOf(tabPage);
			}

			public void Clear()
			{
				// Pages returns a fresh list, so removing children from owner.Controls inside this
				// loop does not disturb the enumeration.
				foreach (AdvancedTabPageBase tabPage in Pages)
					owner.Controls.Remove(tabPage);
			}

			public IEnumerator GetEnumerator()
			{
				return Pages.GetEnumerator();
			}

			#region IList (for the collection editor)
			object IList.this[int index]
			{
				get { return this[index]; }
				set { throw new NotSupportedException(); }
			}

			bool IList.IsReadOnly
			{
				get { return false; }
			}

			bool IList.IsFixedSize
			{
				get { return false; }
			}

			int IList.Add(object value)
			{
				Add((AdvancedTabPageBase)value);
				// The result is the page's position in Pages, which need not equal its position
				// among all child controls.
				return IndexOf((AdvancedTabPageBase)value);
			}

			bool IList.Contains(object value)
			{
				// The as cast yields null for values that are not pages, so Contains gives false
				// and IndexOf gives -1 instead of throwing.
				return Contains(value as AdvancedTabPageBase);
			}

			int IList.IndexOf(object value)
			{
				return IndexOf(value as AdvancedTabPageBase);
			}

			void IList.Insert(int index, object value)
			{
				Add((AdvancedTabPageBase)value);
				// The page is appended first and then moved, and the index is applied to
				// owner.Controls, where tab buttons and navigation tabs are counted too.
				owner.Controls.SetChildIndex((Control)value, index);
			}

			void IList.Remove(object value)
			{
				Remove((AdvancedTabPageBase)value);
			}

			void IList.RemoveAt(int index)
			{
				// The index is looked up in Pages before the page is removed from the owner's
				// child controls.
				Remove(this[index]);
			}

			void ICollection.CopyTo(Array array, int index)
			{
				((ICollection)Pages).CopyTo(array, index);
			}

			object ICollection.SyncRoot
			{
				get { return this; }
			}

			bool ICollection.IsSynchronized
			{
				get { return false; }
			}
			#endregion
		}

		#endregion

		#region fields

		/// <summary>
		/// Keys for the control's Events list, one per tooltip event, so no delegate field is
		/// needed per event.
		/// </summary>
		private static readonly object EVENT_TooltipMouseEnter = new object();
		private static readonly object EVENT_TooltipMouseLeave = new object();
		private static readonly object EVENT_TooltipHelpRequested = new object();

		private TabPageCollection tabPages;
		/// <summary>
		/// Kept in step with the child controls by OnControlAdded and OnControlRemoved, in the
		/// order the buttons were added.
		/// </summary>
		private List<TabButtonBase> tabButtons = new List<TabButtonBase>();
		private AdvancedTabPageBase selectedTabPage;
		/// <summary>
		/// The card that last received TabMouseEnter; it is cleared on mouse leave and when the
		/// page is removed, so no leave goes to a removed card.
		/// </summary>
		private AdvancedTabPageBase hoveredTab;
		/// <summary>
		/// Position of the first drawn card in the list of visible cards, not in TabPages.
		/// OnLayoutTabCards clamps it while cards overflow and resets it to 0 when they all fit.
		/// </summary>
		private int firstTabIndex;
		private bool isInitializing;
		private Color borderColor = SystemColors.ControlDark;
		private bool showTabCloseButtons;
		private Bitmap tabCloseButtonImage;
		private Bitmap tabCloseButtonHoveredImage;
		private Bitmap tabCloseButtonPressedImage;
		/// <summary>
		/// Empty until the first layout, so DisplayRectangle falls back to ClientRectangle before
		/// then.
		/// </summary>
		private Rectangle pageRectangle = Rectangle.Empty;

		#endregion

		public event TabPageEventHandler SelectedTabPageChanged;

		protected AdvancedTabControlBase()
		{
			// UserPaint with double buffering lets OnPaint draw the whole strip without flicker,
			// and ResizeRedraw repaints it whenever the size changes.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.ContainerControl, true);
			tabPages = new TabPageCollection(this);
		}

		#region abstract layout parts

		/// <summary>Gets the rectangle of the tab strip, set by <see cref="OnCalculateNCArea"/>.</summary>
		protected abstract Rectangle TabStripRectangle { get; }

		protected abstract TabStripOrientation Orientation { get; }

		protected abstract AdvancedTabPageBase LeftNavigationTab { get; }

		protected abstract AdvancedTabPageBase RightNavigationTab { get; }

		#endregion

		#region properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual TabPageCollection TabPages
		{
			get { return tabPages; }
		}

		/// <summary>Gets the buttons shown in the tab strip (e.g. a <see cref="TabMenuButton"/>).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<TabButtonBase> TabButtons
		{
			get { return tabButtons; }
		}

		/// <summary>Gets or sets the page shown; null shows none.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AdvancedTabPageBase SelectedTabPage
		{
			get { return selectedTabPage; }
			set
			{
				// Spacer tabs and pages of other controls cannot be selected; null is allowed and
				// leaves no page shown.
				if (value != null && (!tabPages.Contains(value) || value.IsSpacerTab))
					throw new ArgumentException("The page is not a tab page of this control.", "SelectedTabPage");
				if (value != selectedTabPage)
				{
					selectedTabPage = value;
					// The layout runs before the event, so handlers already see the new page sized
					// and visible.
					PerformLayout(this, "SelectedTabPage");
					Invalidate();
					OnSelectedTabPageChanged(new TabPageEventArgs(selectedTabPage));
				}
			}
		}

		/// <summary>Gets or sets the index of the selected page in <see cref="TabPages"/>, -1 for none.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			// Both directions go through Pages, so each call rescans the child controls.
			get { return selectedTabPage == null ? -1 : tabPages.IndexOf(selectedTabPage); }
			// An index of Count or more throws from the list indexer, and any negative value
			// selects nothing.
			set { SelectedTabPage = value < 0 ? null : tabPages[value]; }
		}

		[Category("Appearance")]
		public Color BorderColor
		{
			get { return borderColor; }
			set
			{
				borderColor = value;
				// Invalidate(true) repaints the child pages as well as the strip.
				Invalidate(true);
			}
		}

		[DefaultValue(false), Category("Behavior")]
		public bool ShowTabCloseButtons
		{
			get { return showTabCloseButtons; }
			set
			{
				showTabCloseButtons = value;
				// A full layout runs here, while the hovered and pressed images below only cause a
				// repaint.
				PerformLayout(this, "ShowTabCloseButtons");
			}
		}

		[DefaultValue(null), Category("Appearance")]
		public Bitmap TabCloseButtonImage
		{
			get { return tabCloseButtonImage; }
			set
			{
				tabCloseButtonImage = value;
				PerformLayout(this, "TabCloseButtonImage");
			}
		}

		[DefaultValue(null), Category("Appearance")]
		public Bitmap TabCloseButtonHoveredImage
		{
			get { return tabCloseButtonHoveredImage; }
			set
			{
				tabCloseButtonHoveredImage = value;
				Invalidate();
			}
		}

		[DefaultValue(null), Category("Appearance")]
		public Bitmap TabCloseButtonPressedImage
		{
			get { return tabCloseButtonPressedImage; }
			set
			{
				tabCloseButtonPressedImage = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		protected bool IsInitializing
		{
			get { return isInitializing; }
		}

		/// <summary>Gets the area the selected page fills.</summary>
		public override Rectangle DisplayRectangle
		{
			get { return pageRectangle.IsEmpty ? ClientRectangle : pageRectangle; }
		}

		#endregion

		#region ISupportInitialize

		public virtual void BeginInit()
		{
			// The base class never reads this flag itself; derived controls see it through
			// IsInitializing, and EndInit then runs one layout.
			isInitializing = true;
		}

		public virtual void EndInit()
		{
			isInitializing = false;
			PerformLayout(this, "EndInit");
		}

		#endregion

		#region virtual layout steps

		/// <summary>
		/// Lets derived controls reserve their borders and the tab strip: they add to
		/// <paramref name="ncArea"/> and set <see cref="TabStripRectangle"/>.
		/// </summary>
		protected internal virtual void OnCalculateNCArea(Boundary ncArea)
		{
		}

		/// <summary>Places the tab buttons at the far end of the strip and returns the space left for the cards.</summary>
		protected virtual Rectangle OnLayoutTabButtons(Rectangle layoutRect)
		{
			// Each button is a square whose side is the strip's thickness, and buttons fill the
			// strip from its far end inward. Example: a horizontal strip 300 wide and 20 high with
			// two buttons puts the first at x 280 to 300 and the second at 260 to 280, and returns
			// a width of 260.
			for (int i = 0; i < tabButtons.Count; i++)
			{
				if (Orientation == TabStripOrientation.Horizontal)
				{
					int size = layoutRect.Height;
					tabButtons[i].Bounds = new Rectangle(layoutRect.Right - size, layoutRect.Top, size, size);
					layoutRect.Width -= size;
				}
				else
				{
					int size = layoutRect.Width;
					tabButtons[i].Bounds = new Rectangle(layoutRect.Left, layoutRect.Bottom - size, size, size);
					layoutRect.Height -= size;
				}
			}
			return layoutRect;
		}

		/// <summary>
		/// Places the visible tab cards one after the other, starting at the first scrolled-to card;
		/// when they do not all fit, the navigation tabs are shown at both ends.
		/// </summary>
		protected virtual Rectangle OnLayoutTabCards(Rectangle layoutRect)
		{
			bool horizontal = Orientation == TabStripOrientation.Horizontal;
			List<AdvancedTabPageBase> cards = new List<AdvancedTabPageBase>();
			// Pages with hidden tabs are marked invisible here and left out of both the measuring
			// and the placing below.
			foreach (AdvancedTabPageBase page in tabPages)
			{
				if (page.TabVisible)
					cards.Add(page);
				else
					page.IsVisible = false;
			}

			int total = 0;
			foreach (AdvancedTabPageBase card in cards)
				total += Extent(card, layoutRect, horizontal);
			int available = horizontal ? layoutRect.Width : layoutRect.Height;

			AdvancedTabPageBase left = null;
			AdvancedTabPageBase right = null;
			Rectangle cardsRect = layoutRect;
			// The navigation tabs are used only when the cards' total preferred extent exceeds the
			// room and there is at least one card; they take both ends of the strip and the cards
			// are squeezed between them.
			if (total > available && cards.Count > 0)
			{
				left = LeftNavigationTab;
				right = RightNavigationTab;
				int leftExtent = Extent(left, layoutRect, horizontal);
				int rightExtent = Extent(right, layoutRect, horizontal);
				left.TabRectangle = horizontal
					? new Rectangle(layoutRect.Left, layoutRect.Top, leftExtent, layoutRect.Height)
					: new Rectangle(layoutRect.Left, layoutRect.Top, layoutRect.Width, leftExtent);
				right.TabRectangle = horizontal
					? new Rectangle(layoutRect.Right - rightExtent, layoutRect.Top, rightExtent, layoutRect.Height)
					: new Rectangle(layoutRect.Left, layoutRect.Bottom - rightExtent, layoutRect.Width, rightExtent);
				if (horizontal)
				{
					cardsRect.X += leftExtent;
					cardsRect.Width -= leftExtent + rightExtent;
				}
				else
				{
					cardsRect.Y += leftExtent;
					cardsRect.Height -= leftExtent + rightExtent;
				}
				// The scroll index is clamped to the range 0 to cards.Count - 1. Example: after
				// repeated right-scroll clicks it may be 7, and with 5 cards it becomes 4.
				firstTabIndex = Math.Max(0, Math.Min(firstTabIndex, cards.Count - 1));
			}
			else
			{
				firstTabIndex = 0;
			}
			// Navigation tabs are made visible only in the overflow case, which also controls
			// whether OnPaint draws them.
			SetNavigationTabVisible(left != null);

			int position = horizontal ? cardsRect.Left : cardsRect.Top;
			int limit = horizontal ? cardsRect.Right : cardsRect.Bottom;
			for (int i = 0; i < cards.Count; i++)
			{
				AdvancedTabPageBase card = cards[i];
				int extent = Extent(card, layoutRect, horizontal);
				// Cards before the scroll index are hidden, as is any later card that would pass
				// the end of the room. The card at firstTabIndex is always placed, even when it
				// does not fit. Example: cards 50 wide, room from 20 to 140, firstTabIndex 1: card
				// 0 is hidden, card 1 gets 20 to 70, card 2 gets 70 to 120, and card 3 would end
				// at 170, so it is hidden.
				if (i < firstTabIndex || position + extent > limit && i > firstTabIndex)
				{
					card.IsVisible = false;
					continue;
				}
				card.TabRectangle = horizontal
					? new Rectangle(position, cardsRect.Top, extent, cardsRect.Height)
					: new Rectangle(cardsRect.Left, position, cardsRect.Width, extent);
				card.IsVisible = true;
				position += extent;
				// When a card can overlap, the next card starts earlier by its own left or top
				// non-client size. Example: a card ending at 100 followed by one whose nc.Left is
				// 6 makes the next card start at 94.
				if (card.CanOverlap && i + 1 < cards.Count)
				{
					Padding nc = cards[i + 1].GetTabCardNCSize(card.TabRectangle);
					position -= horizontal ? nc.Left : nc.Top;
				}
			}
			// The whole layout rectangle is returned, not the part left for cards.
			return layoutRect;
		}

		protected virtual bool ValidateControl(Control value)
		{
			// Only tab buttons are accepted here, so derived controls must widen this check for
			// their page types to be accepted as children.
			return value is TabButtonBase;
		}

		protected virtual void OnTabPageAdding(TabPageEventArgs e)
		{
		}

		protected virtual void OnSelectedTabPageChanged(TabPageEventArgs e)
		{
			TabPageEventHandler handler = SelectedTabPageChanged;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region control overrides

		protected override void OnControlAdded(ControlEventArgs e)
		{
			if (!ValidateControl(e.Control))
			{
				// The control is removed before the exception is thrown so it does not stay a
				// child. This removal also runs OnControlRemoved.
				Controls.Remove(e.Control);
				throw new ArgumentException("Controls of type '" + e.Control.GetType().Name + "' can not be added to " + GetType().Name + ".");
			}
			AdvancedTabPageBase page = e.Control as AdvancedTabPageBase;
			TabButtonBase button = e.Control as TabButtonBase;
			if (button != null)
			{
				tabButtons.Add(button);
			}
			else if (page != null && !page.IsNavigationTab)
			{
				OnTabPageAdding(new TabPageEventArgs(page));
				// New pages stay hidden; OnLayout shows only the selected one.
				page.Visible = false;
				// The first eligible page becomes selected by setting the field directly, because
				// the setter would reject a page that is not yet laid out. The event for it is
				// raised after the layout below.
				if (selectedTabPage == null && !page.IsSpacerTab && page.TabEnabled && page.TabVisible)
					selectedTabPage = page;
			}
			else if (page != null)
			{
				page.Visible = false;
			}
			base.OnControlAdded(e);
			PerformLayout(e.Control, "Controls");
			// The event fires only when the page just added became the selected one.
			if (page == selectedTabPage && page != null)
				OnSelectedTabPageChanged(new TabPageEventArgs(selectedTabPage));
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// The base call runs first, so the removed page no longer appears when tabPages is
			// enumerated below.
			base.OnControlRemoved(e);
			TabButtonBase button = e.Control as TabButtonBase;
			if (button != null)
				tabButtons.Remove(button);
			AdvancedTabPageBase page = e.Control as AdvancedTabPageBase;
			if (page != null)
			{
				page.IsVisible = false;
				if (page == hoveredTab)
					hoveredTab = null;
				if (page == selectedTabPage)
				{
					AdvancedTabPageBase next = null;
					foreach (AdvancedTabPageBase candidate in tabPages)
					{
						if (!candidate.IsSpacerTab && candidate.TabEnabled && candidate.TabVisible)
						{
							next = candidate;
							break;
						}
					}
					// With the field cleared, a null next is no change to the setter and raises no
					// event there, so the line below raises it in that case.
					selectedTabPage = null;
					SelectedTabPage = next;
					if (next == null)
						OnSelectedTabPageChanged(new TabPageEventArgs(null));
				}
			}
			PerformLayout(this, "Controls");
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Starts at zero on every pass, and the OnCalculateNCArea overrides add their borders
			// and strip to it.
			Boundary ncArea = new Boundary(0, 0, 0, 0);
			OnCalculateNCArea(ncArea);
			Rectangle stripRect = OnLayoutTabButtons(TabStripRectangle);
			OnLayoutTabCards(stripRect);

			// The page gets the client area minus the reserved non-client area, never a negative
			// size. Example: a client area of 200 by 150 with ncArea Left 2, Top 24, Horizontal 4
			// and Vertical 26 gives a page rectangle at (2, 24) sized 196 by 124.
			pageRectangle = new Rectangle(ncArea.Left, ncArea.Top,
				Math.Max(0, ClientSize.Width - ncArea.Horizontal), Math.Max(0, ClientSize.Height - ncArea.Vertical));
			foreach (AdvancedTabPageBase page in tabPages)
			{
				if (page == selectedTabPage)
				{
					page.Bounds = pageRectangle;
					page.Visible = true;
					if (page.PageControl != null)
						page.PageControl.Visible = true;
				}
				else
				{
					page.Visible = false;
				}
			}
			base.OnLayout(levent);
			// Cards may have moved or changed visibility, so the strip is always repainted after a
			// layout.
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The selected card is painted last so that it lies on top of its overlapping neighbours.
			List<AdvancedTabPageBase> pages = tabPages.Pages;
			// Painting runs from the last page to the first, so an earlier card lies over a later
			// one where they overlap. The selected card and then the navigation tabs are drawn
			// over all of them.
			for (int i = pages.Count - 1; i >= 0; i--)
			{
				if (pages[i] != selectedTabPage)
					pages[i].PaintTabCard(e.Graphics);
			}
			if (selectedTabPage != null)
				selectedTabPage.PaintTabCard(e.Graphics);
			if (NavigationTabsVisible)
			{
				LeftNavigationTab.PaintTabCard(e.Graphics);
				RightNavigationTab.PaintTabCard(e.Graphics);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// HitTest checks in the reverse of the paint order, so the topmost card under the
			// pointer is the one that gets the press.
			AdvancedTabPageBase tab = HitTest(e.Location);
			if (tab == null)
				return;
			TabPageMouseEventArgs args = new TabPageMouseEventArgs(e);
			tab.TabMouseDown(args);
			// A page that sets Handled in TabMouseDown keeps its press from scrolling or
			// selecting; only the left button does either.
			if (!args.Handled && e.Button == MouseButtons.Left)
			{
				if (tab.IsNavigationTab)
				{
					// The left navigation tab scrolls back one card and the right one forward one
					// card. An index that goes out of range is clamped by the layout that follows.
					firstTabIndex += tab.IsLeftNavigationTab ? -1 : 1;
					PerformLayout(this, "Scroll");
				}
				else if (!tab.IsSpacerTab && tab.TabEnabled)
				{
					SelectedTabPage = tab;
				}
			}
			if (args.RepaintRequired)
				Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			AdvancedTabPageBase tab = HitTest(e.Location);
			TabPageMouseEventArgs args = new TabPageMouseEventArgs(e);
			// The old card gets its leave before the new card gets its enter, and both share one
			// args object, so a repaint request from either one counts.
			if (tab != hoveredTab)
			{
				if (hoveredTab != null)
					hoveredTab.TabMouseLeave(args);
				hoveredTab = tab;
				if (hoveredTab != null)
					hoveredTab.TabMouseEnter(args);
			}
			if (hoveredTab != null)
				hoveredTab.TabMouseMove(args);
			if (args.RepaintRequired)
				Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			AdvancedTabPageBase tab = HitTest(e.Location);
			if (tab != null)
			{
				TabPageMouseEventArgs args = new TabPageMouseEventArgs(e);
				tab.TabMouseUp(args);
				if (args.RepaintRequired)
					Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hoveredTab != null)
			{
				// Synthetic arguments with no button and the location (-1, -1) are used because
				// the pointer is already outside the control.
				TabPageMouseEventArgs args = new TabPageMouseEventArgs(new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0));
				hoveredTab.TabMouseLeave(args);
				hoveredTab = null;
				if (args.RepaintRequired)
					Invalidate();
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// A new font can change card sizes, so a full layout runs rather than only a repaint.
			PerformLayout(this, "Font");
		}

		#endregion

		#region ITooltipClient

		public event ObjectEventHandler TooltipMouseEnter
		{
			// Handlers are stored in the control's Events list under the static keys rather than
			// in delegate fields.
			add { Events.AddHandler(EVENT_TooltipMouseEnter, value); }
			remove { Events.RemoveHandler(EVENT_TooltipMouseEnter, value); }
		}

		public event ObjectEventHandler TooltipMouseLeave
		{
			add { Events.AddHandler(EVENT_TooltipMouseLeave, value); }
			remove { Events.RemoveHandler(EVENT_TooltipMouseLeave, value); }
		}

		public event ObjectHelpEventHandler TooltipHelpRequested
		{
			add { Events.AddHandler(EVENT_TooltipHelpRequested, value); }
			remove { Events.RemoveHandler(EVENT_TooltipHelpRequested, value); }
		}

		/// <summary>Gives the tab text as tooltip of a tab card.</summary>
		public virtual ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			// Anything other than an ordinary tab page, including navigation and spacer tabs, gets
			// no tooltip.
			AdvancedTabPageBase page = destObject == null ? null : destObject.Object as AdvancedTabPageBase;
			if (page == null || page.IsNavigationTab || page.IsSpacerTab)
				return null;
			TooltipTemplate template = TooltipTemplate.CreateByEvent(ttEvent, this);
			template.Text = page.TabText;
			return template;
		}

		#endregion

		#region helpers

		private bool NavigationTabsVisible
		{
			get
			{
				// Navigation tabs are not in TabPages, so the child controls are scanned directly.
				foreach (Control control in Controls)
				{
					AdvancedTabPageBase page = control as AdvancedTabPageBase;
					if (page != null && page.IsNavigationTab && page.IsVisible)
						return true;
				}
				return false;
			}
		}

		private void SetNavigationTabVisible(bool visible)
		{
			foreach (Control control in Controls)
			{
				AdvancedTabPageBase page = control as AdvancedTabPageBase;
				if (page != null && page.IsNavigationTab)
					page.IsVisible = visible;
			}
		}

		/// <summary>
		/// Returns the card's preferred size along the strip: its width for a horizontal strip and
		/// its height for a vertical one.
		/// </summary>
		private static int Extent(AdvancedTabPageBase card, Rectangle layoutRect, bool horizontal)
		{
			Size size = card.GetPreferredTabCardSize(layoutRect);
			return horizontal ? size.Width : size.Height;
		}

		/// <summary>
		/// Navigation tabs are checked first, then the selected card, then the pages in order,
		/// which is the reverse of the order in which OnPaint stacks them.
		/// </summary>
		private AdvancedTabPageBase HitTest(Point point)
		{
			foreach (Control control in Controls)
			{
				AdvancedTabPageBase page = control as AdvancedTabPageBase;
				if (page != null && page.IsNavigationTab && page.TabHitTest(point))
					return page;
			}
			if (selectedTabPage != null && selectedTabPage.TabHitTest(point))
				return selectedTabPage;
			foreach (AdvancedTabPageBase page in tabPages)
			{
				if (page.TabHitTest(point))
					return page;
			}
			return null;
		}

		#endregion
	}
}
