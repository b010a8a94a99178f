/*
 * Holds the shared behaviour of a tab page shown in an AdvancedTabControlBase: the tab's flags,
 * image, caption and card rectangle. Most setters ask the parent to lay out again and raise
 * PropertiesChanged. Subclasses supply the card's size, close-button area and painting. This class
 * drives the close button from the Tab* mouse methods: TabMouseMove must mark the button hovered
 * before TabMouseDown and TabMouseUp can press it and close the page. Closing goes through Close,
 * OnClosing and the parent's TabPages collection. Visible is routed to an optional PageControl,
 * and a nested accessible object reports the tab's name, screen bounds and state, and lets
 * assistive tools select it.
 */
namespace PrireLin.Components.GUI.NativeControls.AdvancedTabControl
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Design;
	using PrireLin.Components.GUI.NativeControls.MsaaFramework;
	
	#region class AdvancedTabPageBase
	
	/// <summary>
	/// Represents an abstract tab page in a tabbed display
	/// </summary>
	[ToolboxItem(false),
	DefaultProperty("Text")]
	public abstract class AdvancedTabPageBase : AdvancedPanel, IAdvancedTabPageControl
	{
		#region private fields ////////////////////////////////////////

		private bool tabPinned = false;
		
		/// <summary>
		/// Set only through the internal IsVisible setter; hit tests, card painting and the
		/// accessible Invisible state use this flag, not Control.Visible.
		/// </summary>
		private bool isVisible = false;
		private Control pageControl;
		private Image image;

		/// <summary>
		/// Card area in the parent's client coordinates; the accessible object maps it to screen
		/// coordinates through the parent.
		/// </summary>
		private Rectangle tabRectangle = Rectangle.Empty;

		private bool tabVisible = true;
		private bool tabEnabled = true;
		private bool tabFixed = true;

		/// <summary>
		/// Hover and press state of the close button, changed only by the Tab* mouse methods; a
		/// close needs both to be true at mouse-up.
		/// </summary>
		private bool closeButtonHovered = false;
		private bool closeButtonPressed = false;
		/// <summary>
		/// Lazily built bold copy of the caption font, dropped whenever the parent or the parent's
		/// font changes so it is rebuilt from the new font.
		/// </summary>
		private Font tabCaptionSelectedFont = null;
		
		private TabCardAccessibleObject tabAccessibleObject = null;

		#endregion ////////////////////////////////////////

		#region events ////////////////////////////////////////
		
		/// <summary>
		/// Occurs when one of the properties of the tab changes.
		/// </summary>
		public event TabPagePropertyChangedEventHandler PropertiesChanged;

		/// <summary>
		/// Occurs before the tab is closed.
		/// </summary>
		public event TabPageCancelEventHandler Closing;

		#endregion ////////////////////////////////////////

		#region constructors ////////////////////////////////////////

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedTabPageBase"/> class.
		/// </summary>
		public AdvancedTabPageBase()
		{
			// apply some initial styles to ensure the tab page acts as a control / container
			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.CacheText, true);

			// Created before Text is assigned, because the overridden Text setter notifies this
			// object and would find it null otherwise.
			tabAccessibleObject = new TabCardAccessibleObject(this);

			Text = string.Empty;
		}
		
		#endregion ////////////////////////////////////////

		#region public properties ////////////////////////////////////////

		/// <summary>
		/// With a PageControl set and outside design mode, showing or hiding the page shows or
		/// hides that control instead of this panel.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible
		{
			get
			{
				if ( pageControl == null || DesignMode )
				{
					return base.Visible;
				}
				else
				{
					return pageControl.Visible;
				}
			}

			set
			{
				if ( pageControl == null || DesignMode )
				{
					base.Visible = value;
				}
				else
				{
					pageControl.Visible = value;
				}
			}
		}
		
		#endregion ////////////////////////////////////////

		#region public properties (inherited from Control) ////////////////////////////////////////
		
		[DefaultValue(""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// Prompts accessibility clients to re-read the name, which GetNameCore takes from
				// Text; relayout for text happens in OnTextChanged.
				tabAccessibleObject.NotifyClients(AccessibleEvents.NameChange);
			}
		}
		
		#endregion ////////////////////////////////////////

		#region public properties ////////////////////////////////////////

		/// <summary>
		/// Gets the tab's text
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string TabText
		{
			get
			{
				// Takes the page control's Caption only when it implements IAdvancedTabPageControl
				// and is not itself a tab page; otherwise the page's own text is used.
				if ( pageControl != null && !( pageControl is AdvancedTabPageBase ) && pageControl is IAdvancedTabPageControl )
				{
					return ( pageControl as IAdvancedTabPageControl ).Caption;
				}
				else
				{
					return base.Text;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this tab is enabled
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true), Category( "Behavior" ) ]
		public bool TabEnabled
		{
			get
			{
				return tabEnabled;
			}
			set
			{
				tabEnabled = value;

				if ( ParentTabControl != null )
				{
					// Disabling the selected tab clears the parent's selection before relayout, so
					// a disabled page does not stay selected.
					if ( !tabEnabled && ParentTabControl.SelectedTabPage == this )
					{
						ParentTabControl.SelectedTabPage = null;
					}
					ParentTabControl.PerformLayout( this, "TabEnabled" );
				}

				OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "TabEnabled" ) );
				// StateChange because GetStateCore reports Unavailable or Selectable depending on
				// this flag.
				tabAccessibleObject.NotifyClients(AccessibleEvents.StateChange);
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this tab is visible
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true), Category( "Behavior" ) ]
		public bool TabVisible
		{
			get
			{
				return tabVisible;
			}
			set
			{
				tabVisible = value;

				if ( ParentTabControl != null )
				{
					// Same rule as TabEnabled: a hidden tab cannot stay selected.
					if ( !tabVisible && ParentTabControl.SelectedTabPage == this )
					{
						ParentTabControl.SelectedTabPage = null;
					}
					ParentTabControl.PerformLayout( this, "TabVisible" );
				}
				OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "TabVisible" ) );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this tab is fixed and therefore cannot be closed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true), Category( "Behavior" ) ]
		public bool Fixed
		{
			get
			{
				return tabFixed;
			}
			set
			{
				// A fixed tab ignores Close and, through CloseImageVisible, shows no close image.
				tabFixed = value;

				if ( ParentTabControl != null )
				{
					ParentTabControl.PerformLayout( this, "Fixed" );
				}
				OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "Fixed" ) );
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this tab is pinned (therefore locked into place).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(false), Category( "Behavior" ) ]
		public bool Pinned
		{
			get
			{
				return tabPinned;
			}
			set
			{
				tabPinned = value;
				if ( ParentTabControl != null )
				{
					ParentTabControl.PerformLayout( this, "Pinned" );
				}
				OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "Pinned" ) );
			}
		}
		
		
		/// <summary>
		/// Gets or sets the image associated with this tab
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(null), Category( "Appearance" ) ]
		public Image Image
		{
			get { return image; }
			set
			{
				image = value;

				if ( ParentTabControl != null )
				{
					ParentTabControl.PerformLayout( this, "Image" );
				}

				OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "Image" ) );
			}
		}


		/// <summary>
		/// Gets or sets the page control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(null)]
		public Control PageControl
		{
			get { return pageControl; }
			set
			{
				if ( value != pageControl )
				{
					// Visibility is read and set to false while the old control is still assigned,
					// and the saved value is then applied to the new one; if the old control was
					// visible, it ends up hidden and the new one shown. With no previous control,
					// it is the panel's own visibility that is read and set to false.
					bool wasVisible = Visible;
					Visible = false;
					pageControl = value;
					Visible = wasVisible;

					if ( ParentTabControl != null )
					{
						ParentTabControl.PerformLayout( this, "PageControl" );
					}

					OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "PageControl" ) );
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsVisible
		{
			get { return isVisible; }
			internal set
			{
				// Accessibility clients are notified only on an actual change.
				if ( value != isVisible )
				{
					isVisible = value;
					tabAccessibleObject.NotifyClients( AccessibleEvents.StateChange );
				}
			}
		}
		#endregion ////////////////////////////////////////
	
		#region protected properties ////////////////////////////////////////

		protected AdvancedTabControlBase ParentTabControl
		{
			get
			{
				// Null when the parent is missing or is not an AdvancedTabControlBase.
				return this.Parent as AdvancedTabControlBase;
			}
		}

		protected bool CloseButtonHovered
		{
			get { return closeButtonHovered; }
		}

		/// <summary>
		/// Tested against mouse coordinates in TabMouseMove; an empty rectangle means the close
		/// button is never hovered.
		/// </summary>
		protected abstract Rectangle CloseButtonRect
		{
			get;
		}

		protected bool CloseButtonPressed
		{
			get { return closeButtonPressed; }
		}

		protected bool CloseImageVisible
		{
			get
			{
				// All four must hold: a hosting tab control, a tab that is not fixed, close
				// buttons switched on in the parent, and an image to draw.
				return ( ParentTabControl != null && !Fixed && ParentTabControl.ShowTabCloseButtons && ParentTabControl.TabCloseButtonImage != null );
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable(false)]
		protected internal Rectangle TabRectangle
		{
			get { return tabRectangle; }
			set
			{
				tabRectangle = value;
				// Moving the card raises LocationChange so accessible bounds are read again.
				tabAccessibleObject.NotifyClients(AccessibleEvents.LocationChange);
			}
		}

		

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool IsNavigationTab
		{
			get { return false; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected internal virtual bool IsSpacerTab
		{
			get { return false; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual bool IsLeftNavigationTab
		{
			get { return false; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal TabCardAccessibleObject TabAccessibleObject
		{
			get { return tabAccessibleObject; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected Font TabCaptionFont
		{
			get
			{
				if ( ParentTabControl != null )
				{
					// Captions use the parent's font and fall back to the page's own font when the
					// page is not hosted.
					return ParentTabControl.Font;
				}
				else
				{
					return Font;
				}
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable(false)]
		protected Font TabCaptionSelectedFont
		{
			get
			{
				if ( tabCaptionSelectedFont == null )
				{
					// Bold is added to the existing style, so an italic caption font yields bold
					// italic.
					tabCaptionSelectedFont = new Font( TabCaptionFont, TabCaptionFont.Style | FontStyle.Bold );
				}
				return tabCaptionSelectedFont;
			}
		}
		
		
		#endregion ////////////////////////////////////////

		#region public properties (inherited from Control) ////////////////////////////////////////

		/// <summary>
		/// These overrides and new members keep the base behaviour; the attributes only hide layout
		/// and tab-order members from the property grid and the code editor.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override AutoSizeMode AutoSizeMode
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

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new AutoSizeDirection AutoSizeDirection
		{
			get
			{
				return base.AutoSizeDirection;
			}
			set
			{
				base.AutoSizeDirection = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DockChanged
		{
			add
			{
				base.DockChanged += value;
			}
			remove
			{
				base.DockChanged -= value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add
			{
				base.TabIndexChanged += value;
			}
			remove
			{
				base.TabIndexChanged -= value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add
			{
				base.TabStopChanged += value;
			}
			remove
			{
				base.TabStopChanged -= value;
			}
		}
		
		#endregion ////////////////////////////////////////

		#region protected event raisers ////////////////////////////////////////

		protected virtual void OnPropertiesChanged( TabPagePropertyChangedEventArgs e )
		{
			if ( PropertiesChanged != null )
			{
				PropertiesChanged( this, e );
			}
		}

		protected virtual void OnClosing( TabPageCancelEventArgs e )
		{
			if ( Closing != null )
			{
				Closing( this, e );
			}

			// Removal runs after the handlers have had a chance to set Cancel; a page without a
			// tab-control parent is not removed.
			if ( !e.Cancel && ParentTabControl != null )
			{
				ParentTabControl.TabPages.Remove( this );
			}
			return;
		}	
		
		#endregion ////////////////////////////////////////

		#region property change event handlers ////////////////////////////////////////
		
		protected override void OnParentFontChanged( EventArgs e )
		{
			// Clearing the cache makes TabCaptionSelectedFont rebuild from the parent's new font.
			tabCaptionSelectedFont = null;
			PerformLayout( Parent, "Font" );
			base.OnParentFontChanged( e );
		}

		protected override void OnParentChanged( EventArgs e )
		{
			// A new parent may have a different font, so the bold copy is discarded.
			tabCaptionSelectedFont = null;
			base.OnParentChanged( e );
		}
		
		protected override void OnTextChanged( EventArgs e )
		{
			base.OnTextChanged( e );
			
			// Base handling runs first, then the parent lays out again, then listeners get a
			// "Text" PropertiesChanged.
			if ( ParentTabControl != null )
			{
				ParentTabControl.PerformLayout( this, "Text" );
			}

			OnPropertiesChanged( new TabPagePropertyChangedEventArgs( this, "Text" ) );
		}
		
		#endregion ////////////////////////////////////////

		#region spacer overrides ////////////////////////////////////////

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string Caption
		{
			// Mirrors Text; TabText does not read it when the page control is itself a tab page.
			get
			{
				return Text;
			}
		}
		
		#endregion ////////////////////////////////////////

		#region internal / protected methods ////////////////////////////////////////

		internal bool TabHitTest( Point hitPoint )
		{
			// A card that is not shown never takes hits, even if its last rectangle still contains
			// the point.
			if ( !isVisible )
			{
				return false;
			}

			return tabRectangle.Contains( hitPoint );
		}

		protected internal virtual void TabMouseEnter( TabPageMouseEventArgs e )
		{
		}
		
		protected internal virtual void TabMouseMove( TabPageMouseEventArgs e )
		{
			if ( tabEnabled )
			{
				// Hover turns on only with the pointer inside the close button and either no
				// button held or a press begun on it still held; any other move while hovered
				// turns it off. Each actual change sets RepaintRequired, and disabled tabs skip
				// all of this.
				if ( CloseButtonRect.Contains( e.MouseEventArgs.X, e.MouseEventArgs.Y ) &&
					( e.MouseEventArgs.Button == MouseButtons.None || closeButtonPressed ) )
				{
					if ( !closeButtonHovered  )
					{
						closeButtonHovered = true;
						e.RepaintRequired = true;
					}
				}
				else if ( closeButtonHovered )
				{
					closeButtonHovered = false;
					e.RepaintRequired = true;
				}
			}
		}
		
		protected internal virtual void TabMouseLeave( TabPageMouseEventArgs e )
		{
			// Leaving the tab cancels a pending press, so a later release cannot close the page.
			closeButtonPressed = false;

			if ( closeButtonHovered )
			{
				closeButtonHovered = false;
				e.RepaintRequired = true;
			}
		}
		
		protected internal virtual void TabMouseDown( TabPageMouseEventArgs e )
		{
			// Only a left press on an already hovered close button counts, and it marks the event
			// Handled.
			if ( closeButtonHovered && e.MouseEventArgs.Button == MouseButtons.Left )
			{
				closeButtonPressed = true;
				e.RepaintRequired = true;
				e.Handled = true;
			}
		}
		
		protected internal void TabMouseUp( TabPageMouseEventArgs e )
		{
			if ( closeButtonHovered )
			{
				e.RepaintRequired = true;
				e.Handled = true;

				// Closing needs both hover and press at release: pressing on the button, dragging
				// off (TabMouseMove clears the hover) and releasing closes nothing. The press flag
				// is reset in every case.
				if ( closeButtonPressed )
				{
					Close();
				}
			}

			closeButtonPressed = false;
		}

		protected internal abstract Size GetPreferredTabCardSize( Rectangle borderRect );
		
		/// <summary>
		/// Extra space the card needs outside its rectangle; none unless a subclass adds it.
		/// </summary>
		protected internal virtual Padding GetTabCardNCSize( Rectangle borderRect )
		{
			return Padding.Empty;
		}
		
		protected internal abstract bool CanOverlap
		{
			get;
		}

		protected abstract void OnPaintTabCard( Graphics g, bool isEnabled, bool isSelected );
		

		internal void PaintTabCard( Graphics g )
		{
			if ( isVisible )
			{
				// Enabled means the tab and the parent are both enabled, or design mode is on,
				// since && binds before ||. Precondition: the page is hosted, because
				// ParentTabControl is dereferenced here.
				OnPaintTabCard( g, tabEnabled && ParentTabControl.Enabled || DesignMode, ParentTabControl.SelectedTabPage == this );
			}
		}
		
		public void Close()
		{
			// Fixed tabs ignore Close; otherwise Closing is raised with Cancel false, and
			// OnClosing removes the page unless a handler cancels.
			if ( !tabFixed )
			{
				TabPageCancelEventArgs e = new TabPageCancelEventArgs( this, false );
				OnClosing( e );
			}
		}

		#endregion ////////////////////////////////////////

		
		#region nested type: TabCardAccessibleObject ////////////////////////////////////////

		/// <summary>
		/// Describes the tab card with the PageTab role and reads name, bounds and state from the
		/// page each time it is asked.
		/// </summary>
		internal class TabCardAccessibleObject : CustomAccessibleObject
		{
			private AdvancedTabPageBase assignedTabPage;
			
			public TabCardAccessibleObject(AdvancedTabPageBase assignedTabPage)
			{
				this.assignedTabPage = assignedTabPage;
				this.role = AccessibleRole.PageTab;
			}

			protected override string GetNameCore()
			{
				return assignedTabPage.Text;
			}

			protected override Rectangle GetBoundsCore()
			{
				if (assignedTabPage.Parent != null)
				{
					// TabRectangle is in the parent's client coordinates, so it is converted to
					// screen coordinates; an unhosted tab reports empty bounds.
					return assignedTabPage.Parent.RectangleToScreen(assignedTabPage.TabRectangle);
				}
				else
				{
					return Rectangle.Empty;
				}
			}

			protected override AccessibleStates GetStateCore()
			{
				AccessibleStates result = AccessibleStates.None;
	
				if (!assignedTabPage.IsVisible)
				{
					result |= AccessibleStates.Invisible;
				}

				// A disabled tab's state is set to Unavailable alone, replacing any Invisible
				// flag. Enabled tabs are Selectable, and also Selected when they are the parent's
				// SelectedTabPage.
				if (!assignedTabPage.TabEnabled)
				{
					result = AccessibleStates.Unavailable;
				}
				else
				{
					result |= AccessibleStates.Selectable;

					if (assignedTabPage.Parent is AdvancedTabControlBase && ((assignedTabPage.Parent as AdvancedTabControlBase)).SelectedTabPage == assignedTabPage)
					{
						result |= AccessibleStates.Selected;
					}
				}

				return result;
			}

			protected override string GetDefaultActionCore()
			{
				// Only enabled tabs offer a default action; OnDoDefaultAction carries it out by
				// selecting the tab.
				if (assignedTabPage.TabEnabled)
				{
					return "Select Tab";
				}
				else
				{
					return null;
				}
			}
			
			protected override void SelectCore(AccessibleSelection flags)
			{
				if (assignedTabPage.Parent != null)
				{
					// TakeFocus wins when both flags are set: it focuses the tab control and
					// returns without selecting. Unhosted tabs and other flags fall through to the
					// base.
					if ((flags & AccessibleSelection.TakeFocus) != 0)
					{
						assignedTabPage.Parent.Focus();
						return;
					}
					else if ((flags & AccessibleSelection.TakeSelection) != 0)
					{
						(assignedTabPage.Parent as AdvancedTabControlBase).SelectedTabPage = assignedTabPage;
						return;
					}
				}
				base.SelectCore(flags);
			}

			protected override void OnDoDefaultAction(EventHandledEventArgs e)
			{
				// Base handling runs first; then a hosted tab becomes the parent's selected page
				// and the action is marked handled.
				base.OnDoDefaultAction(e);
				if (assignedTabPage.Parent != null)
				{
					(assignedTabPage.Parent as AdvancedTabControlBase).SelectedTabPage = assignedTabPage;
					e.Handled = true;
				}
			}
		}

		#endregion ////////////////////////////////////////

	}

	#endregion ////////////////////////////////////////

}
