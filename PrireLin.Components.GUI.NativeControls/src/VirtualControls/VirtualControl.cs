/*
 * Implements a windowless control that keeps its own bounds, visibility, enabled state and
 * optional font and colors. It forwards layout, invalidation and screen-point requests up the
 * parent chain, so only a parented control has any visible effect. Font, ForeColor and BackColor
 * are stored only when set locally, in a small per-instance dictionary keyed by shared static
 * objects. When one is missing, the getter falls back to the parent and then to the WinForms
 * defaults. Handlers are kept the same way, in an EventHandlerList keyed by static objects.
 * Setters change state, raise their change event, then request layout or repaint. The container
 * assigns Parent, and each new parent re-raises the notifications that depend on inherited values.
 */
#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#endregion

namespace PrireLin.Components.GUI.NativeControls.VirtualControls {
	/// <summary>
	/// Subclasses customise drawing through OnPaint, sizing through GetPreferredSize, and
	/// accessibility through CreateAccessibilityInstance and the Accessible* members.
	/// </summary>
	public abstract class VirtualControl {
		// Create unique object instance for use as keys in our events list.
		// This is a lightweight EventList class.
		static object _eventBoundsChanged = new Object();
		static object _eventVisibleChanged = new Object();
		static object _eventEnabledChanged = new Object();
		static object _eventParentChanged = new Object();
		static object _eventFontChanged = new Object();
		static object _eventForeColorChanged = new Object();
		static object _eventBackColorChanged = new Object();
		static object _eventPaint = new Object();
		static object _eventMouseEnter = new Object();
		static object _eventMouseMove = new Object();
		static object _eventMouseLeave = new Object();
		static object _eventMouseDown = new Object();
		static object _eventMouseUp = new Object();
		static object _eventMouseClick = new Object();

		// We use the global list of Properties for scalability
		// with such a large number of controls.
		protected static object _propertyFont = new Object();
		protected static object _propertyForeColor = new Object();
		protected static object _propertyBackColor = new Object();

		private VirtualControlContainer	parent;
		private string					name        = "";
		private Rectangle				bounds      = Rectangle.Empty;
		private bool                    visible     = true;
		private bool					enabled		= true;
		private object					tag;
		/// <summary>
		/// The defaults of 0 and int.MaxValue leave sizes unclamped until a limit is set; the
		/// Bounds setter applies both limits.
		/// </summary>
		private Size					minimumSize = new Size(0, 0);
		private Size					maximumSize = new Size(int.MaxValue, int.MaxValue);
		/// <summary>
		/// The event accessors and On* methods read this field directly rather than through the
		/// Events property.
		/// </summary>
		private EventHandlerList        events		= new EventHandlerList();
		/// <summary>
		/// Holds entries only for values set explicitly on this instance; the absence of a key is
		/// what makes a getter inherit.
		/// </summary>
		private HybridDictionary        properties	= new HybridDictionary(4);
		/// <summary>
		/// Created on first access of AccessibilityInstance and reused afterwards.
		/// </summary>
		private PrireLin.Components.GUI.NativeControls.MsaaFramework.AccessibleObjectBase 				accessibleObject;

		public VirtualControl() {			
		}
		protected HybridDictionary Properties {
			get {
				return this.properties;
			}
		}
		protected EventHandlerList Events {
			get {
				if(this.events == null) {
					this.events = new EventHandlerList();
				}
				return this.events;
			}
		}
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
		/// <summary>
		/// Each event accessor stores or removes the delegate under its own static key, so several
		/// subscribers combine into one multicast delegate per key.
		/// </summary>
		public event EventHandler BoundsChanged {
			add { 
				events.AddHandler(_eventBoundsChanged, value); 
			}
			remove {
				events.RemoveHandler(_eventBoundsChanged, value); 
			}
		}
		public event EventHandler VisibleChanged {
			add { 
				events.AddHandler(_eventVisibleChanged, value); 
			}
			remove { 
				events.RemoveHandler(_eventVisibleChanged, value); 
			}		
		}
		public event EventHandler EnabledChanged {
			add { 
				events.AddHandler(_eventEnabledChanged, value); 
			}
			remove { 
				events.RemoveHandler(_eventEnabledChanged, value); 
			}		
		}
		public event EventHandler ParentChanged {
			add { 
				events.AddHandler(_eventParentChanged, value); 
			}
			remove { 
				events.RemoveHandler(_eventParentChanged, value); 
			}		
		}
		public event EventHandler FontChanged {
			add { 
				events.AddHandler(_eventFontChanged, value); 
			}
			remove { 
				events.RemoveHandler(_eventFontChanged, value); 
			}		
		}
		public event EventHandler ForeColorChanged {
			add { 
				events.AddHandler(_eventForeColorChanged, value); 
			}
			remove { 
				events.RemoveHandler(_eventForeColorChanged, value); 
			}		
		}
		public event EventHandler BackColorChanged {
			add { 
				events.AddHandler(_eventBackColorChanged, value); 
			}
			remove { 
				events.RemoveHandler(_eventBackColorChanged, value); 
			}		
		}
		public event PaintEventHandler Paint {
			add { 
				events.AddHandler(_eventPaint, value); 
			}
			remove { 
				events.RemoveHandler(_eventPaint, value); 
			}		
		}
		public event EventHandler MouseEnter {
			add { 
				events.AddHandler(_eventMouseEnter, value); 
			}
			remove { 
				events.RemoveHandler(_eventMouseEnter, value); 
			}		
		}
		public event MouseEventHandler MouseMove {
			add { 
				events.AddHandler(_eventMouseMove, value); 
			}
			remove { 
				events.RemoveHandler(_eventMouseMove, value); 
			}		
		}
		public event EventHandler MouseLeave {
			add { 
				events.AddHandler(_eventMouseLeave, value); 
			}
			remove { 
				events.RemoveHandler(_eventMouseLeave, value); 
			}		
		}
		public event MouseEventHandler MouseDown {
			add { 
				events.AddHandler(_eventMouseDown, value); 
			}
			remove { 
				events.RemoveHandler(_eventMouseDown, value); 
			}		
		}
		public event MouseEventHandler MouseUp {
			add { 
				events.AddHandler(_eventMouseUp, value); 
			}
			remove { 
				events.RemoveHandler(_eventMouseUp, value); 
			}		
		}
		public event MouseEventHandler MouseClick {
			add { 
				events.AddHandler(_eventMouseClick, value); 
			}
			remove { 
				events.RemoveHandler(_eventMouseClick, value); 
			}		
		}
		public object Tag {
			get {
				return this.tag;
			}
			set {
				this.tag = value;
			}
		}
		public virtual Rectangle Bounds {
			get {
				return this.bounds;
			}
			set {
				// The minimum is applied before the maximum, so the maximum wins when the two
				// conflict: with a minimum of 50x50 and a maximum of 40x100, a requested 30x30
				// becomes 50x50 and then 40x50. A negative width or height becomes 0 here, because
				// the default minimum is 0.
				value.Size = new Size(Math.Max(value.Width, minimumSize.Width), Math.Max(value.Height, minimumSize.Height));
				value.Size = new Size(Math.Min(value.Width, maximumSize.Width), Math.Min(value.Height, maximumSize.Height));

				// Comparing the whole rectangle means a pure move still raises BoundsChanged,
				// while an identical value raises nothing and triggers no layout.
				if (value != this.bounds) {
					// This is computed before the field is overwritten, because it needs the old
					// size.
					bool invalidate = (value.Size != this.bounds.Size);
					this.bounds = value;

					OnBoundsChanged(EventArgs.Empty);
				
					// Tests the local flag rather than Visible, so a control hidden only because
					// an ancestor is hidden still requests layout.
					if (this.visible) {
						// The suspend/resume pair brackets the size-driven layout.
						// ResumeLayout(true) forces a layout pass even when only the location
						// changed.
						ParentSuspendLayout();
						if (invalidate) {
							PerformLayout("Bounds");
						}
						ParentResumeLayout(true);
					}
				}
			}
		}
		/// <summary>
		/// Location, Size, Left, Top, Width and Height all route through Bounds, so clamping,
		/// events and layout apply the same way.
		/// </summary>
		public Point Location {
			get {
				return this.bounds.Location;
			}
			set {
				Bounds = new Rectangle(value, this.bounds.Size);
			}
		}
		public Size Size {
			get {
				return this.bounds.Size;
			}
			set {
				Bounds = new Rectangle(this.bounds.Location, value);
			}
		}
		public int Left {
			get {
				return this.bounds.Left;
			}
			set {
				Bounds = new Rectangle(new Point(value, this.Top), this.bounds.Size);
			}
		}
		public int Right {
			get {
				return this.bounds.Right;
			}
		}
		public int Top {
			get {
				return this.bounds.Top;
			}
			set {
				Bounds = new Rectangle(new Point(this.Left, value), this.bounds.Size);
			}
		}
		public int Bottom {
			get {
				return this.bounds.Bottom;
			}
		}
		public int Width {
			get {
				return this.bounds.Width;
			}
			set {
				// Unlike Size or Bounds, which silently turn a negative width into 0, this setter
				// rejects it.
				if (value < 0) {
					throw new ArgumentOutOfRangeException("Width");
				}
				Bounds = new Rectangle(this.bounds.Location, new Size(value, this.Height));
			}
		}
		public int Height {
			get {
				return this.bounds.Height;
			}
			set {
				if (value < 0) {
					throw new ArgumentOutOfRangeException("Height");
				}
				Bounds = new Rectangle(this.bounds.Location, new Size(this.Width, value));
			}
		}
		/// <summary>
		/// Expressed in the control's own coordinates, so its origin is always (0,0).
		/// </summary>
		public Rectangle ClientRectangle {
			get {
				return new Rectangle(Point.Empty, this.bounds.Size);
			}
		}
		/// <summary>
		/// Bounds are relative to the parent, so the parent's absolute location is added
		/// recursively. For example, a parent at absolute (10,20) and a child at (5,5) give
		/// (15,25). A control with no parent returns its own bounds.
		/// </summary>
		public Rectangle AbsoluteBounds {
			get {
				if (parent != null) {
					Rectangle r = this.bounds;
					r.Offset(parent.AbsoluteBounds.Location);
					return r;
				}
				return this.bounds;
			}
		}
		public Size MinimumSize {
			get {
				return this.minimumSize;
			}
			set {
				if (value != this.minimumSize) {
					this.minimumSize = value;
					// Only grows dimensions that fall below the new minimum. For example, bounds
					// of 30x80 with a minimum of 50x50 become 50x80. The Bounds setter then also
					// applies the maximum.
					Size cBounds = new Size(Math.Max(this.minimumSize.Width, this.bounds.Width), Math.Max(this.minimumSize.Height, this.bounds.Height));
					if (cBounds != this.bounds.Size) {
						Bounds = new Rectangle(this.bounds.Location, cBounds);
					}
				}
			}
		}
		public Size MaximumSize {
			get {
				return this.maximumSize;
			}
			set {
				if (value != this.maximumSize) {
					this.maximumSize = value;
					// Only shrinks dimensions that exceed the new maximum. For example, 120x40
					// with a maximum of 100x100 becomes 100x40.
					Size cBounds = new Size(Math.Min(this.maximumSize.Width, this.bounds.Width), Math.Min(this.maximumSize.Height, this.bounds.Height));
					if (cBounds != this.bounds.Size) {
						Bounds = new Rectangle(this.bounds.Location, cBounds);
					}
				}
			}
		}
		public virtual bool Visible {
			get {
				// Effective visibility is true only when the local flag and every ancestor are
				// visible. IsVisible() returns the local flag alone.
				if (!this.visible) {
					return false;
				}
				return (this.parent == null || this.parent.Visible);
			}
			set {
				if (value != this.visible) {
					this.visible = value;
					OnVisibleChanged(EventArgs.Empty);
					// The parent is asked to lay out in both directions, so siblings can reflow
					// around the shown or hidden control.
					ParentPerformLayout("Visible");
				}
			}
		}
		public virtual bool Enabled {
			get {
				if (!this.enabled) {
					return false;
				}
				// Like Visible, this is true only when this control and all its ancestors are
				// enabled; changing it triggers no layout.
				return (this.parent == null || this.parent.Enabled);
			}
			set {
				if (value != this.enabled) {
					this.enabled = value;
					OnEnabledChanged(EventArgs.Empty);
				}
			}
		}
		public VirtualControlContainer Parent {
			get {
				return this.parent;
			}
			internal set {
				// The container assigns this. ParentChanged fires first, so handlers of the
				// follow-up notifications already see the new parent.
				if (!object.ReferenceEquals(value, this.parent)) {
					this.parent = value;
					OnParentChanged(EventArgs.Empty);
					// These re-raise the local change events only where the value is actually
					// inherited from, or gated by, the parent.
					OnParentVisibleChanged(EventArgs.Empty);
					OnParentEnabledChanged(EventArgs.Empty);
					OnParentFontChanged(EventArgs.Empty);
					OnParentForeColorChanged(EventArgs.Empty);
				}
			}
		}
		public virtual Font Font {
			get {				
				// Resolution order is the local font, then the parent's font, then
				// Control.DefaultFont.
				Font font = Properties[_propertyFont] as Font;
				if (font != null) {
					return font;
				}
				if (Parent != null) {
					return Parent.Font;
				}
				return Control.DefaultFont;
			}
			set {
				Font localFont = Properties[_propertyFont] as Font;
				// Compares by reference, so assigning a different but equal Font instance still
				// counts as a change. Assigning null removes the local font so the control
				// inherits again.
				if (!object.ReferenceEquals(value, localFont)) {
					if (value == null) {
						this.Properties.Remove(_propertyFont);
					}
					else {
						this.Properties[_propertyFont] = value;
					}

					// Repaints before raising FontChanged, so handlers run after the repaint
					// request has been queued.
					Invalidate();
					OnFontChanged(EventArgs.Empty);
				}
			}
		}
		public bool IsFontDefined {
			get {
				return this.Properties.Contains(_propertyFont);
			}
		}
		public virtual Color ForeColor {
			get {
				// Colors are stored boxed. A missing entry means inherit: first from the parent,
				// then from Control.DefaultForeColor.
				object fore = this.Properties[_propertyForeColor];
				if (fore != null) {
					return (Color)fore;
				}
				if (Parent != null) {
					return Parent.ForeColor;
				}
				return Control.DefaultForeColor;
			}
			set {
				// Color.Empty stands for "not set". Setting Empty when nothing is stored therefore
				// matches and raises nothing, while setting Empty over a stored color removes it
				// and resumes inheritance.
				Color cforecolor = (Color)(Properties[_propertyForeColor] ?? Color.Empty);
				if (!value.Equals(cforecolor)) {
					if (value.IsEmpty) {
						Properties.Remove(_propertyForeColor);
					}
					else {
						this.Properties[_propertyForeColor] = value;
					}

					Invalidate();
					OnForeColorChanged(EventArgs.Empty);
				}
			}
		}
		public bool IsForeColorDefined {
			get {
				return this.Properties.Contains(_propertyForeColor);
			}
		}
		public virtual Color BackColor {
			get {
				// Follows the same local, then parent, then default chain as ForeColor, with
				// Color.Empty meaning unset in the setter.
				object back = this.Properties[_propertyBackColor];
				if (back != null) {
					return (Color)back;
				}
				if (Parent != null) {
					return Parent.BackColor;
				}
				return Control.DefaultBackColor;
			}
			set {
				Color cbackcolor = (Color)(Properties[_propertyBackColor] ?? Color.Empty);
				if (!value.Equals(cbackcolor)) {
					if (value.IsEmpty) {
						this.Properties.Remove(_propertyBackColor);
					}
					else {
						this.Properties[_propertyBackColor] = value;
					}
					Invalidate();
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}
		public bool IsBackColorDefined {
			get {
				return this.Properties.Contains(_propertyBackColor);
			}
		}
		public virtual Control HostControl {
			get {
				// Walks up the parent chain. A control with no parent returns null unless a
				// subclass overrides this.
				if (this.parent != null) {
					return this.parent.HostControl;
				}
				return null;
			}
		}
		
		// Events
		protected virtual void OnBoundsChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventBoundsChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected virtual void OnVisibleChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventVisibleChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected virtual void OnEnabledChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventEnabledChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected virtual void OnParentChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventParentChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected internal virtual void OnParentVisibleChanged(EventArgs e) {
			// Uses the local flag. A control hidden on its own cannot change effective visibility
			// when its parent does, so it raises nothing.
			if (IsVisible()) {
				OnVisibleChanged(e);
			}
		}
		protected internal virtual void OnParentEnabledChanged(EventArgs e) {
			// Likewise, a locally disabled control stays disabled whatever the parent does, so no
			// event is raised.
			if (IsEnabled()) {
				OnEnabledChanged(e);
			}
		}
		protected internal virtual void OnParentFontChanged(EventArgs e) {
			// Only a control that inherits its font sees a change when the parent's font changes.
			if (!IsFontDefined) {
				OnFontChanged(e);
			}
		}
		protected virtual void OnFontChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventFontChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected internal virtual void OnParentForeColorChanged(EventArgs e) {
			if (!Properties.Contains(_propertyForeColor)) {
				OnForeColorChanged(e);
			}
		}
		protected virtual void OnForeColorChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventForeColorChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected internal virtual void OnParentBackColorChanged(EventArgs e) {
			if (!Properties.Contains(_propertyBackColor)) {
				OnBackColorChanged(e);
			}
		}
		protected virtual void OnBackColorChanged(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventBackColorChanged];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected internal virtual void OnPaint(PaintEventArgs e) {
			object backColor = Properties[_propertyBackColor];
			// Only a locally set back color is filled. An inherited color draws nothing here and
			// shows through from whatever the parent painted beneath. An override should call the
			// base method to keep this fill and the Paint event.
			if (backColor != null) {				
				using (Brush brush = new SolidBrush((Color)backColor)) {
					e.Graphics.FillRectangle(brush, e.ClipRectangle);
				}
			}
			PaintEventHandler pe = (PaintEventHandler) events[_eventPaint];
			if (pe != null) {
				pe(this, e);
			}
		}
		protected internal virtual void OnMouseEnter(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventMouseEnter];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected internal virtual void OnMouseMove(MouseEventArgs e) {
			MouseEventHandler meh = (MouseEventHandler) events[_eventMouseMove];
			if (meh != null) {
				meh(this, e);
			}
		}
		protected internal virtual void OnMouseLeave(EventArgs e) {
			EventHandler eh = (EventHandler) events[_eventMouseLeave];
			if (eh != null) {
				eh(this, e);
			}
		}
		protected internal virtual void OnMouseDown(MouseEventArgs e) {
			MouseEventHandler meh = (MouseEventHandler) events[_eventMouseDown];
			if (meh != null) {
				meh(this, e);
			}
		}
		protected internal virtual void OnMouseUp(MouseEventArgs e) {
			MouseEventHandler meh = (MouseEventHandler) events[_eventMouseUp];
			if (meh != null) {
				meh(this, e);
			}
		}
		protected internal virtual void OnMouseClick(MouseEventArgs e) {
			MouseEventHandler meh = (MouseEventHandler) events[_eventMouseClick];
			if (meh != null) {
				meh(this, e);
			}
		}
		/// <summary>
		/// Returns the local flag only; the Visible property also consults ancestors.
		/// </summary>
		public virtual bool IsVisible() {
			return this.visible;
		}
		public virtual bool IsEnabled() {
			return this.enabled;
		}
		/// <summary>
		/// Ignores the constraint and returns the current size. Subclasses override this to report
		/// a real preferred size.
		/// </summary>
		public virtual Size GetPreferredSize(Size sizeConstraint) {
			return this.bounds.Size;
		}
		/// <summary>
		/// Layout requests are forwarded to the parent, so a control with no parent does nothing.
		/// </summary>
		public virtual void SuspendLayout() {
			if (this.parent != null) {
				this.parent.SuspendLayout();
			}
		}
		public void PerformLayout() {
			PerformLayout(null);
		}
		public virtual void PerformLayout(string affectedProperty) {
			if (this.parent != null) {
				this.parent.PerformLayout(affectedProperty);
			}
		}
		public virtual void ResumeLayout(bool forceLayout) {
			if (this.parent != null) {
				this.parent.ResumeLayout(forceLayout);
			}
		}
		/// <summary>
		/// These wrappers let a subclass redirect the layout calls made by the Bounds and Visible
		/// setters without changing the public layout methods.
		/// </summary>
		protected virtual void ParentSuspendLayout() {
			SuspendLayout();
		}
		protected virtual void ParentPerformLayout(string affectedProperty) {
			PerformLayout(affectedProperty);
		}
		protected virtual void ParentResumeLayout(bool forceLayout) {
			ResumeLayout(forceLayout);
		}
		public virtual Point PointToScreen(Point p) {
			if (this.parent != null) {
				// Converts to parent coordinates at each level. For example, a child at (5,5)
				// turns point (2,3) into (7,8) for its parent. The root returns the point
				// unchanged.
				p.Offset(this.bounds.Location);
				return this.parent.PointToScreen(p);
			}
			return p;		
		}
		public void Invalidate() {
			Invalidate(this.ClientRectangle);
		}
		public virtual void Invalidate(Rectangle invalidRect) {
			if (this.parent != null) {
				// Translates the area into parent coordinates before forwarding. A control with no
				// parent discards the request.
				invalidRect.Offset(this.Bounds.Location);
				this.parent.Invalidate(invalidRect);
			}
		}
		/// <summary>
		/// Entry point for callers inside the assembly; it runs OnPaint, which does the background
		/// fill and raises Paint.
		/// </summary>
		protected internal virtual void PaintInternal(PaintEventArgs e) {
			OnPaint(e);
		}
		// Accessible Objects
		public PrireLin.Components.GUI.NativeControls.MsaaFramework.AccessibleObjectBase AccessibilityInstance {
			// Created once on first access, so CreateAccessibilityInstance runs at most once per
			// instance.
			get {
				if (this.accessibleObject == null) {
					this.accessibleObject = CreateAccessibilityInstance();
				}
				return this.accessibleObject;
			}
		}
		protected virtual PrireLin.Components.GUI.NativeControls.MsaaFramework.AccessibleObjectBase CreateAccessibilityInstance() {
			return new VirtualControlAccessibleObject(this);
		}
		/// <summary>
		/// Defaults are role None and an empty value; subclasses override these to describe
		/// themselves.
		/// </summary>
		public virtual AccessibleRole AccessibleRole {
			get {
				return AccessibleRole.None;
				
			}
		}

		public virtual string AccessibleValue {
			get {
				return "";
			}
		}
	}
}
