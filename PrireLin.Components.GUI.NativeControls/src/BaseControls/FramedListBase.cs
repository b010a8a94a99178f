using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Windows.Forms.VisualStyles;
using System.Resources;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Components.GUI.NativeControls.BaseControls
{
	/// <summary>
	/// Base control class for controls based on a collection of framed list aitems.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(FramedListBaseDesigner))]
	public class FramedListBase : ControlEx, IAutoSizeControl, ITooltipProxy, ISupportInitialize
	{
		/// <summary>
		/// AutoSizeDirection, PaddingOuter, PaddingInner and frame style all feed base.Padding
		/// through UpdatePadding; base.Padding is never set directly from outside.
		/// </summary>
		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;
		private Padding paddingOuter = new Padding(0, 0, 0, 0);
		private Padding paddingInner = new Padding(0, 0, 0, 0);
		private int itemSpacing = 3;
		
		private object itemLayoutArgs;
		private bool disposeItemsOnRemove = true;
		private ITooltipManager tooltipManager;
		private ContainerFocusObserver focusManager;
		private IFramedListItemCollection items;
		private FramedListBaseLayoutEngine framedListBaseLayoutEngine;
		private FrameStyle frameStyle;

#region Events
		private CheckedChangedEventHandler onCheckedChanged;

		/// <summary>
		/// Occurs when one item in collection changes it's checked status.
		/// </summary>
		public event CheckedChangedEventHandler CheckedChanged
		{
			add { onCheckedChanged += value; }
			remove { onCheckedChanged -= value; }
		}
#endregion	

		/// <summary>
		/// Initializes a new instance of the <see cref="FramedListBase"/> class.
		/// </summary>
		public FramedListBase()
		{
			// The collection is created before the focus observer, so item handlers are wired
			// before any child control exists.
			this.items = new IFramedListItemCollection();
			this.items.CollectionChanged += new ObservableCollectionChangedEventHandler(this.ItemCollectionChanged);
			// GrowAndShrink matches the DefaultValue attribute on AutoSizeMode, so the designer
			// does not persist it.
			this.SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
			this.SetStyle(ControlStyles.ContainerControl, true);
			// The container itself is not selectable and stays out of the tab order; focus goes to
			// the item controls, which get TabIndex values from ItemCollectionChanged.
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
			this.focusManager = new ContainerFocusObserver(this);
		}

		/// <summary>
		/// Occurs when one of the children controls receives focus.
		/// </summary>
		[Browsable(false)]
		public event EventHandler CollectionGotFocus
		{
			add { focusManager.GotFocus += value; }
			remove { focusManager.GotFocus -= value; }
		}
		/// <summary>
		/// Occurs when all the children controls looses focus.
		/// </summary>
		[Browsable(false)]
		public event EventHandler CollectionLostFocus
		{
			add { focusManager.LostFocus += value; }
			remove { focusManager.LostFocus -= value; }
		}
		
		/// <summary>
		/// Gets or sets an object that is passed to each item associated with this 
		/// instance by the setlayout methods.
		/// </summary>
		protected internal virtual object ItemLayoutArgs
		{
			get { return itemLayoutArgs; }
			set { itemLayoutArgs = value; }
		}

		/// <summary>
		/// Overriden. Gets the default size of this list.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(240, 80); }

		}
		
		/// <summary>
		/// Gets the items collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFramedListItemCollection Items
		{
			get { return this.items; }
		}
		/// <summary>
		/// Gets the selected items indexes.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList SelectedIndeces
		{
			// Indexes follow collection order; an empty list or no checked items gives an empty
			// ArrayList, never null.
			get
			{
				ArrayList selected = new ArrayList();
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].Checked)
						selected.Add(i);
				}
				return selected;
			}
		}
		/// <summary>
		/// Gets the selected items collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFramedListItemCollection SelectedItems
		{
			get
			{
				// Returns a new collection each call; adding to or removing from it does not
				// change Items.
				IFramedListItemCollection collection = new IFramedListItemCollection();
				foreach (IFramedListItem item in items)
				{
					if (item.Checked)
						collection.Add(item);
				}
				return collection;
			}
			
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should 
		/// automatically resize itself to fit it's content.
		/// </summary>
		/// <value>Default value is <c>false</c>.</value>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				// Setting the same value is ignored so the base does not trigger a redundant
				// layout.
				if (value != base.AutoSize)
					base.AutoSize = value;
			}
		}

		/// <summary>
		/// Sets or gets the members that are resized to fill the control when it is 
		/// being automatically sized.
		/// </summary>
		/// <value>Default value is <c>AutoSizeMode.GrowAndShrink</c>.</value>
		[DefaultValue(AutoSizeMode.GrowAndShrink)]
		[Browsable(true)]
		[Category("Layout")]
		public virtual AutoSizeMode AutoSizeMode
		{
			get
			{
				return this.GetAutoSizeMode();
			}
			set
			{
				if (value != this.GetAutoSizeMode())
				{
					this.SetAutoSizeMode(value);
					// Only an auto-sized control changes its size here, so the parent relayout is
					// skipped otherwise.
					if (AutoSize && Parent != null)
						Parent.PerformLayout(this, "AutoSize");
				}
			}
		}
		
		/// <summary>
		/// When <see cref="AutoSize"/> is set to true, <see cref="AutoSizeDirection"/> 
		/// property defines rule how to resize this control.
		/// </summary>
		[DefaultValue(AutoSizeDirection.Both)]
		[Category("Layout")]
		public AutoSizeDirection AutoSizeDirection
		{
			get
			{
				return this.autoSizeDirection;
			}
			set
			{
				if (value != this.autoSizeDirection)
				{
					this.autoSizeDirection = value;
					if (AutoSize && Parent != null)
						Parent.PerformLayout(this, "AutoSize");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defieside frame to draw around this control.
		/// </summary>
		[DefaultValue(FrameStyle.None)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FrameStyle FrameStyle
		{
			get { return frameStyle; }
			set
			{
				if (value != this.frameStyle)
				{
					frameStyle = value;
					// Frames are drawn over the whole area, so resizing must repaint everything;
					// with no frame the default painting is kept.
					this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint,
						frameStyle != FrameStyle.None);
					UpdatePadding();
					// Border3D paints on a window-coloured background; other styles clear
					// BackColor so it is inherited from the parent.
					if (this.frameStyle == FrameStyle.Border3D)
						BackColor = SystemColors.Window;
					else
						BackColor = Color.Empty;
					Invalidate(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the outer padding of the control (between bounds and border).
		/// </summary>
		[Category("Layout")]
		public Padding PaddingOuter
		{
			get
			{
				return this.paddingOuter;
			}
			set
			{
				if (value != this.paddingOuter)
				{
					this.paddingOuter = value;
					UpdatePadding();
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the PaddingOuter should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializePaddingOuter()
		{
			return this.paddingOuter != Padding.Empty;
		}
		/// <summary>
		/// Resets the PaddingOuter property to its original state.
		/// </summary>
		protected virtual void ResetPaddingOuter()
		{
			this.paddingOuter = Padding.Empty;
		}

		/// <summary>
		/// Gets or sets the inner padding (between border and content).
		/// </summary>
		[Category("Layout")]
		public Padding PaddingInner
		{
			get
			{
				return this.paddingInner;
			}
			set
			{
				if (value != this.paddingInner)
				{
					this.paddingInner = value;
					UpdatePadding();
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the PaddingInner should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializePaddingInner()
		{
			return this.paddingInner != Padding.Empty;
		}
		/// <summary>
		/// Resets the PaddingInner property to its original state.
		/// </summary>
		protected virtual void ResetPaddingInner()
		{
			this.paddingInner = Padding.Empty;
		}

		/// <summary>
		/// Gets or sets the padding around control - use <see cref="PaddingOuter"/> and 
		/// <see cref="PaddingInner"/> propertiex instead of this!
		/// </summary>
		[Obsolete("Do not directly set Padding on this Control! Use InnerPadding/OuterPadding properties instead!", true)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		/// <summary>
		/// Gets or sets the space (in pixels) between the items in the collection.
		/// </summary>
		[DefaultValue(3)]
		[Category("Appearance")]
		public int ItemSpacing
		{
			get
			{
				return itemSpacing;
			}
			set
			{
				if (value < 0)
					throw new ArgumentException("ItemSpacing have to be greater or equal to zero!", "ItemSpacing");
				if (value != itemSpacing)
				{
					itemSpacing = value;
					this.PerformLayout();
				}
			}
		}

		/// <summary>
		/// Overriden. Gets or sets control' text.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				if (value == null)
					value = "";
				if (value != base.Text)
				{
					// The group-box caption only changes the top padding when the text goes from
					// empty to non-empty or back; a change between two non-empty texts keeps the
					// same padding.
					bool empty = value.Length == 0 || base.Text.Length == 0;
					base.Text = value;
					if (frameStyle == FrameStyle.GroupBox && empty)
						UpdatePadding();
				}
			}
		}

		/// <summary>
		/// Gets or set a value that indicates whether the items are disposed when removed from the control.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool DisposeItemsOnRemove
		{
			get { return this.disposeItemsOnRemove; }
			set { this.disposeItemsOnRemove = value; }
		}

		/// <summary>
		/// Gets or set a value indicating whether the control participates in the tab order.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}
		
		#region Notification

		/// <summary>
		/// Updates the text items and layout when a item is added to/removed from the list.
		/// </summary>
		/// <param name="sender">The <see cref="IFramedListItemCollection"/> that changed.</param>
		/// <param name="e">Holds data about the conducted collection change.</param>
		private void ItemCollectionChanged(object sender, ObservableCollectionChangedEventArgs e)
		{
			// Adding and Replacing happen before the change and may throw to block it; Added,
			// Removed, Replaced and Cleared happen after it and rewire controls and handlers.
			switch (e.Action)
			{
				case ObservableCollectionChangedAction.Adding:
				case ObservableCollectionChangedAction.Replacing:
					// A failing item aborts the whole add with an exception, so no later item in
					// the same batch is checked.
					foreach (IFramedListItem item in e.NewItems)
						if (!ValidateAddItem(item))
							throw new Exception(string.Format("Validation failed while adding item '{0}' to '{1}'", item, this));
					break;
				case ObservableCollectionChangedAction.Added:
				case ObservableCollectionChangedAction.Removed:
				case ObservableCollectionChangedAction.Replaced:
				case ObservableCollectionChangedAction.Cleared:
					// Layout is suspended so removing and adding many child controls causes only
					// one layout pass, at ResumeLayout(true).
					SuspendLayout();
					if (e.OldItems != null)
					{
						// If necessary, remove controls
						IContainerControl container = GetContainerControl();
						if (container != null)
						{
							// Focus is moved off the control before its children are removed, so
							// the form's ActiveControl never points to a removed or disposed
							// control.
							if (container.ActiveControl == this || this.Contains(container.ActiveControl))
								container.ActivateControl(null);
						}
						foreach (IFramedListItem item in e.OldItems)
						{
							item.KeyDown -= new KeyEventHandler(ItemKeyDown);
							item.KeyPress -= new KeyPressEventHandler(ItemKeyPress);
							item.KeyUp -= new KeyEventHandler(ItemKeyUp);
							item.MouseEnter -= new EventHandler(ItemMouseEnter);
							item.MouseLeave -= new EventHandler(ItemMouseLeave);
							item.CheckedChanged -= new EventHandler(ItemCheckedChanged);
							if (tooltipManager != null)
							{
								ITooltipClient[] clients = item.TooltipControls;
								if (clients != null)
									foreach (ITooltipClient c in clients)
										tooltipManager.UnregisterTooltipClient(c);
							}
							// Controls are detached before a possible Dispose, so they leave this
							// control's Controls collection either way; with DisposeItemsOnRemove
							// false the caller keeps them.
							foreach (Control control in item.Controls)
							{
								control.Parent = null;
								if (disposeItemsOnRemove)
									control.Dispose();
							}
						}
					}
					if (e.NewItems != null)
					{
						foreach (IFramedListItem item in e.NewItems)
						{
							item.KeyDown += new KeyEventHandler(ItemKeyDown);
							item.KeyPress += new KeyPressEventHandler(ItemKeyPress);
							item.KeyUp += new KeyEventHandler(ItemKeyUp);
							item.MouseEnter += new EventHandler(ItemMouseEnter);
							item.MouseLeave += new EventHandler(ItemMouseLeave);
							item.CheckedChanged += new EventHandler(ItemCheckedChanged);
							// Controls are added in collection order, which together with the
							// TabIndex loop below keeps tab order equal to item order.
							Controls.AddRange(item.Controls);
							if (tooltipManager != null)
							{
								ITooltipClient[] clients = item.TooltipControls;
								if (clients != null)
									foreach (ITooltipClient c in clients)
										tooltipManager.RegisterTooltipClient(c);
							}
							OnItemAdded(item);
						}
					}
					// TabIndex is renumbered from 0 over all item controls in collection order;
					// e.g. two items with two controls each get 0,1 and 2,3.
					int index = 0;
					foreach (IFramedListItem item in items)
						foreach (Control control in item.Controls)
						{
							// Check TabIndex order
							control.TabIndex = index;
							index++;
						}
					ResumeLayout(true);
					break;
				case ObservableCollectionChangedAction.Removing:
					break;
			}
		}

		/// <summary>
		/// Validates an item before it's added to the collection. This is called for each individual
		/// item. Oveeride to add extra checks (e.g. addedItem must not be NULL)
		/// </summary>
		/// <param name="addedItem">The item that is about to be added</param>
		/// <returns></returns>
		protected virtual bool ValidateAddItem(IFramedListItem addedItem)
		{
			return addedItem != null;
		}

		/// <summary>
		/// This is called when an item has been added to collection. Use this to initialize 
		/// anything else specific to this item.
		/// </summary>
		/// <param name="addedItem">The added item.</param>
		protected virtual void OnItemAdded(IFramedListItem addedItem)
		{
		}

		/// <summary>
		/// Updates the padding to reflect the padding defined in the Inner and Outer padding properties 
		/// according to frame styles etc.
		/// </summary>
		private void UpdatePadding()
		{
			// Border3D adds 3 pixels on each side; a captioned GroupBox adds Font.Height + 1 on
			// top for the caption, e.g. a 13-pixel font gives a top of 14.
			Padding paddingStyle = Padding.Empty;

			if (frameStyle == FrameStyle.Border3D)
				paddingStyle = new Padding(3);
			else if (frameStyle == FrameStyle.GroupBox)
			{
				if (string.IsNullOrEmpty(Text))
					paddingStyle = new Padding(3);
				else
					paddingStyle = new Padding(3, Font.Height + 1, 3, 3);
			}
			// The padding used for layout is the sum inner + outer + frame, so DisplayRectangle
			// excludes all three.
			Padding newPadding = paddingInner + paddingOuter + paddingStyle;
			if (base.Padding != newPadding)
				base.Padding = newPadding;
		}

		/// <summary>
		/// Overriden.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			// Font height only affects padding for a captioned group box, so other styles skip the
			// update.
			if (frameStyle == FrameStyle.GroupBox && !string.IsNullOrEmpty(Text))
				UpdatePadding();
			base.OnFontChanged (e);
		}
#endregion

		#region Layout & drawing

		/// <summary>
		/// Overriden. Gets the layout engine of this container.
		/// </summary>
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (framedListBaseLayoutEngine == null)
					framedListBaseLayoutEngine = new FramedListBaseLayoutEngine(this);
				return framedListBaseLayoutEngine;
			}
		}

		/// <summary>
		/// Gets the rectangle where children should be positioned (i.e. minus padding).
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle rect = ClientRectangle;
				Padding padding = base.Padding;
				// Width and height are clamped at 0 so padding larger than the client area never
				// gives a negative rectangle.
				return new Rectangle(rect.Left + padding.Left, rect.Top + padding.Top,
					Math.Max(0, rect.Width - padding.Horizontal), Math.Max(0, rect.Height - padding.Vertical));
			}
		}

		/// <summary>
		/// Overriden. Gets the preferred size of this control.
		/// </summary>
		/// <param name="proposedSize">Suggestes size where to fit the control.</param>
		/// <returns></returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Border size and padding are taken out before asking the layout engine, then added
			// back, so the engine only measures the items.
			Size borderAndPadding = SizeFromClientSize(Size.Empty) + base.Padding.Size;
			Size sizeInLayout = AutoSizeHelper.GetAutoSizeBounds(this, proposedSize, borderAndPadding);
			// LayoutEngine always returns a FramedListBaseLayoutEngine unless a subclass overrides
			// it, so this cast relies on that.
			Size sizeInFlow = (LayoutEngine as FramedListBaseLayoutEngine).GetPreferredSize(sizeInLayout);
			return AutoSizeHelper.CalculatedSize2PreferredSize(this, sizeInFlow, borderAndPadding);
		}

		/// <summary>
		/// Overriden. Renders the control.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (frameStyle != FrameStyle.None)
			{
				// Padding is added back and then only the outer padding removed, so the frame is
				// drawn between outer and inner padding.
				Rectangle bounds = DisplayRectangle;	// Get bounds that contain the children and padding
				bounds.X -= base.Padding.Left;		// Adi padding to get to actual outer bounds
				bounds.Y -= base.Padding.Top;		// --
				bounds.Width += base.Padding.Horizontal;	// --
				bounds.Height += base.Padding.Vertical;	// --
				bounds.X += paddingOuter.Left;		// Inflate with OuterPadding as the OuterPadding defines
				bounds.Y += paddingOuter.Top;		// padding around control's bounds
				bounds.Width -= paddingOuter.Horizontal;	// --
				bounds.Height -= paddingOuter.Vertical;		// --

				if (this.frameStyle == FrameStyle.GroupBox)
				{
					// Draw using GroupBoxRenderer - almost as the WinXP theme shows it
					if (string.IsNullOrEmpty(Text))
					{
						GroupBoxRenderer.DrawGroupBox(e.Graphics, bounds, Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled); 
						// With no caption nothing else is drawn, so returning early skips nothing.
						return;
					}
					else if (ForeColor != Control.DefaultForeColor || !Enabled)
					{
						Color foreColor = Enabled ? ForeColor : SystemColors.GrayText; 
						GroupBoxRenderer.DrawGroupBox(e.Graphics, bounds, Text, Font, foreColor, 
							Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled);
					}
					else
						GroupBoxRenderer.DrawGroupBox(e.Graphics, bounds, Text, Font, 
							Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled);
				}
				else if (frameStyle == FrameStyle.Border3D)
				{
					if (Application.RenderWithVisualStyles)
					{
						// The visual style border draws one pixel past the rectangle, so it is
						// shrunk to stay inside the control.
						bounds.Width--;
						bounds.Height--;
						ControlPaint.DrawVisualStyleBorder(e.Graphics, bounds);
					}
					else
						ControlPaint.DrawBorder3D(e.Graphics, bounds, Border3DStyle.Sunken);
				}
			}
		}
		#endregion

		#region Item event dispatch

		/// <summary>
		/// Item key and mouse events are raised again as this control's own events, so handlers on
		/// the list see input from any item.
		/// </summary>
		private void ItemKeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		private void ItemKeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		private void ItemKeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		private void ItemMouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void ItemMouseLeave(object sender, EventArgs e)
		{
			OnMouseLeave(e);
		}

		private void ItemCheckedChanged(object sender, EventArgs e)
		{
			// The index is looked up at raise time, so it reflects the item's current position; an
			// item not in Items gives -1.
			OnCheckedChanged(new CheckedChangedEventArgs(items.IndexOf(sender as IFramedListItem)));
		}
		
		/// <summary>
		/// Indicates that checked status of contained checkable item has changed.
		/// </summary>
		protected virtual void OnCheckedChanged(CheckedChangedEventArgs e)
		{
			if (onCheckedChanged != null)
				onCheckedChanged(this, e);
		}
		#endregion

		#region Tooltip Proxy
		/// <summary>
		/// Gets the tooltip manager for this component, as passed to <see cref="InitializeTooltipProxy"/> method.
		/// </summary>
		protected ITooltipManager TooltipManager
		{
			get { return tooltipManager; }
		}
		
		/// <summary>
		/// Saves tooltipManager for using in children controls, which normally contain tooltip clients
		/// so all controls register on the first tooltipManager.
		/// </summary>
		/// <param name="tooltipManager">Tooltip Manager for this component</param>
		public void InitializeTooltipProxy(ITooltipManager tooltipManager)
		{
			// A null manager is ignored and leaves any current manager in place; calling twice
			// registers the current items again.
			if (tooltipManager != null)
			{
				this.tooltipManager = tooltipManager;
				
				foreach (IFramedListItem item in items)
				{
					ITooltipClient[] clients = item.TooltipControls;
					if (clients != null)
						foreach (ITooltipClient c in clients)
							this.tooltipManager.RegisterTooltipClient(c);
				}
			}
		}

		/// <summary>
		/// Releases the tooltip manager.
		/// </summary>
		public void ReleaseTooltipProxy()
		{
			// Clients are unregistered before the manager is dropped, so removed items later are
			// not unregistered against a null manager.
			if (tooltipManager != null)
			{
				foreach (IFramedListItem item in items)
				{
					ITooltipClient[] clients = item.TooltipControls;
					if (clients != null)
						foreach (ITooltipClient c in clients)
							tooltipManager.UnregisterTooltipClient(c);
				}
				tooltipManager = null;
			}
		}
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Begin initialization of this control.
		/// </summary>
		public virtual void BeginInit()
		{
		}

		/// <summary>
		/// End initialization of this control.
		/// </summary>
		public virtual void EndInit()
		{
		}
		#endregion
	}
}
