namespace PrireLin.Components.GUI.NativeControls.VirtualControls
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using PrireLin.Components.GUI.NativeControls.Classes;
	using PrireLin.Components.GUI.NativeControls.MsaaFramework;

	/// <summary>
	/// A Virtual Control which contains a collection of Virtual Controls.
	/// </summary>
	public class VirtualControlContainer : VirtualControl, ISimpleCustomAccessibleObjectProvider
	{
		/// <summary>
		/// Static keys into the inherited Events list, so each event costs storage only once a
		/// handler is attached.
		/// </summary>
		private static readonly object _eventControlAdded = new object();
		private static readonly object _eventControlRemoved = new object();
		private static readonly object _eventLayout = new object();
		private static readonly object _eventRetrievePreferredSize = new object();

		/// <summary>
		/// Owned by this container; every add, remove, replace or clear flows through
		/// Controls_CollectionChanged, which keeps each child's Parent in step.
		/// </summary>
		private VirtualControlCollection controls;
		/// <summary>
		/// The child that last received MouseEnter, or this container itself, or null when the
		/// pointer is outside. While a button is held it stays fixed so the pressing control keeps
		/// getting moves.
		/// </summary>
		private VirtualControl hoveredControl;
		/// <summary>
		/// Nesting depth of SuspendLayout calls; layout runs only when it is zero.
		/// </summary>
		private int layoutSuspendedCount;
		/// <summary>
		/// Set when PerformLayout is asked for while suspended, so the final ResumeLayout still
		/// lays out even without forceLayout.
		/// </summary>
		private bool layoutRequestedDuringSuspend;

		private bool autoSize;
		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;
		private System.Windows.Forms.AutoSizeMode autoSizeMode;
		/// <summary>
		/// Initializes a new instance of the VirtualControlContainer class.
		/// </summary>
		public VirtualControlContainer()
		{
			controls = new VirtualControlCollection();
			controls.CollectionChanged += new ObservableCollectionChangedEventHandler(Controls_CollectionChanged);
		}

		/// <summary>
		/// Gets the collection of child virtual controls.
		/// </summary>
		public VirtualControlCollection Controls
		{
			get
			{
				return controls;
			}
		}		

		/// <summary>
		/// Gets the count of how many times the the layout has been suspended.
		/// </summary>
		protected int LayoutSuspendedCount
		{
			get
			{
				return layoutSuspendedCount;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether if the control automatically resize to fit the contents.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return autoSize;
			}
			set
			{
				if (value != autoSize)
				{
					autoSize = value;
					// AutoSize changes this container's preferred size, so the parent must lay out
					// again to place it.
					ParentPerformLayout("AutoSize");
				}
			}
		}

		/// <summary>
		/// Gets or sets the direction the control should grow when autosizing.
		/// </summary>
		public AutoSizeDirection AutoSizeDirection
		{
			get
			{
				return autoSizeDirection;
			}
			set
			{
				if (value != autoSizeDirection)
				{
					autoSizeDirection = value;
					if (autoSize)
					{
						// Direction only matters while autosizing, so nothing is redone when
						// AutoSize is off.
						ParentPerformLayout("AutoSizeDirection");
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the preffered mode of autoizing behaviour.
		/// </summary>
		public System.Windows.Forms.AutoSizeMode AutoSizeMode
		{
			get
			{
				return autoSizeMode;
			}

			set
			{
				if (value != autoSizeMode)
				{
					autoSizeMode = value;
					if (autoSize)
					{
						ParentPerformLayout("AutoSizeMode");
					}
				}
			}
		}

		/// <summary>
		/// Occurs when a control is added to the container.
		/// </summary>
		public event VirtualControlEventHandler ControlAdded
		{
			add
			{
				Events.AddHandler(_eventControlAdded, value);
			}

			remove
			{
				Events.RemoveHandler(_eventControlAdded, value);
			}
		}

		/// <summary>
		/// Occurs when a control is removed from the container.
		/// </summary>
		public event VirtualControlEventHandler ControlRemoved
		{
			add
			{
				Events.AddHandler(_eventControlRemoved, value);
			}

			remove
			{
				Events.RemoveHandler(_eventControlRemoved, value);
			}
		}

		/// <summary>
		/// Occurs when the container requires its preffered size.
		/// </summary>
		public event VirtualControlPreferredSizeEventHandler RetrievePreferredSize
		{
			add
			{
				Events.AddHandler(_eventRetrievePreferredSize, value);
			}

			remove
			{
				Events.RemoveHandler(_eventRetrievePreferredSize, value);
			}
		}

		/// <summary>
		/// Occurs when the container requires a layout.
		/// </summary>
		public event VirtualControlLayoutEventHandler Layout
		{
			add
			{
				Events.AddHandler(_eventLayout, value);
			}

			remove
			{
				Events.RemoveHandler(_eventLayout, value);
			}
		}

		/// <summary>
		/// Raises the Visible property changed event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			// Children that inherit visibility from their parent must hear about the change too.
			foreach (VirtualControl c in controls)
			{
				c.OnParentVisibleChanged(e);
			}
		}

		/// <summary>
		/// Raises the Enabled property changed event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			foreach (VirtualControl c in controls)
			{
				c.OnParentEnabledChanged(e);
			}
		}

		/// <summary>
		/// Raises the Font property changed event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			foreach (VirtualControl c in controls)
			{
				c.OnParentFontChanged(e);
			}
		}

		/// <summary>
		/// Raises the ForeColor property changed event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged (e);
			foreach (VirtualControl c in controls)
			{
				c.OnParentForeColorChanged(e);
			}
		}

		/// <summary>
		/// Raises the ControlAdded event.
		/// </summary>
		/// <param name="e">VirtualControlEventArgs.</param>
		protected virtual void OnControlAdded(VirtualControlEventArgs e)
		{
			VirtualControlEventHandler handler = (VirtualControlEventHandler) Events[_eventControlAdded];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the ControlRemoved event.
		/// </summary>
		/// <param name="e">VirtualControlEventArgs.</param>
		protected virtual void OnControlRemoved(VirtualControlEventArgs e)
		{
			VirtualControlEventHandler handler = (VirtualControlEventHandler) Events[_eventControlRemoved];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the RetrievePreferredHandler event.
		/// </summary>
		/// <param name="e">VirtualControlPreferredSizeEventArgs.</param>
		protected virtual void OnRetrievePreferredSize(VirtualControlPreferredSizeEventArgs e)
		{
			VirtualControlPreferredSizeEventHandler handler = (VirtualControlPreferredSizeEventHandler) Events[_eventRetrievePreferredSize];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the Layout event.
		/// </summary>
		/// <param name="e">VirtualControlLayoutEventArgs.</param>
		protected virtual void OnLayout(VirtualControlLayoutEventArgs e)
		{
			VirtualControlLayoutEventHandler handler = (VirtualControlLayoutEventHandler) Events[_eventLayout];
			if (handler != null)
			{
				handler(this, e);
			}
			// A handler can clear PerformDefaultLayout to position children itself.
			if (e.PerformDefaultLayout)
			{
				// Set each child controls bounds.
				foreach (VirtualControl c in controls)
				{
					if (c.Visible)
					{
						// Each visible child keeps its location and takes its unconstrained
						// preferred size; hidden children keep their old bounds.
						Size preferedSize = c.GetPreferredSize(SizeUtils.MaxSize);
						c.Bounds = new Rectangle(c.Bounds.Location, preferedSize);
					}
				}

				if (autoSize)
				{
					// The container's own preferred size may have changed with its children, so
					// PerformLayout passes the layout up to the parent.
					e.PerformParentLayout = true;
				}
			}
		}

		/// <summary>
		/// Paints this control and its child control.
		/// </summary>
		/// <param name="e">PaintEventArgs.</param>
		protected internal override void PaintInternal(PaintEventArgs e)
		{
			base.PaintInternal(e);
			foreach (VirtualControl c in controls)
			{
				PaintChildControl(c, e);
			}
		}

		/// <summary>
		/// Paints a child control.
		/// </summary>
		/// <param name="childControl">VirtualControl.</param>
		/// <param name="e">PaintEventArgs.</param>
		protected void PaintChildControl(VirtualControl childControl, PaintEventArgs e)
		{
			if (childControl.Visible)
			{
				Rectangle subClipRect = Rectangle.Intersect(childControl.Bounds, e.ClipRectangle);
				// Children outside the dirty area are skipped entirely.
				if (subClipRect.Width != 0 && subClipRect.Height != 0)
				{
					// Moves the clip into the child's own coordinates, e.g. child at (10,20) and
					// clip (15,25,5,5) becomes (5,5,5,5).
					subClipRect.Offset(-childControl.Left, -childControl.Top);

					// The container restores the caller's transform and clip afterwards, even if
					// the child's paint throws, so siblings paint with the parent's state.
					GraphicsContainer gContainer = e.Graphics.BeginContainer();
					try
					{
						e.Graphics.TranslateTransform(childControl.Left, childControl.Top);
						e.Graphics.SetClip(subClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);

						childControl.PaintInternal(new PaintEventArgs(e.Graphics, subClipRect));
					}
					finally
					{
						e.Graphics.EndContainer(gContainer);
					}
				}
			}
		}

		/// <summary>
		/// Called when the container has changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">ObservableCollectionChangedEventArgs.</param>
		private void Controls_CollectionChanged(object sender, ObservableCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case ObservableCollectionChangedAction.Added:
				case ObservableCollectionChangedAction.Removed:
				case ObservableCollectionChangedAction.Replaced:
				case ObservableCollectionChangedAction.Cleared:
					// Suspend the layout.
					SuspendLayout();

					if (e.OldItems != null)
					{
						// Old items are detached before new ones attach, so a replaced control
						// that reappears ends with this container as its parent.
						foreach (VirtualControl c in e.OldItems)
						{
							c.Parent = null;
							OnControlRemoved(new VirtualControlEventArgs (c));
						}
					}

					if (e.NewItems != null)
					{
						foreach (VirtualControl c in e.NewItems)
						{
							c.Parent = this;
							OnControlAdded(new VirtualControlEventArgs (c));
						}
					}

					// Allow layouts to hit.
					ResumeLayout(true);
					break;
			}
		}

		/// <summary>
		/// Creates a new mouse event args with the correct offset for the given child control.
		/// </summary>
		/// <param name="e">MouseEventArgs.</param>
		/// <param name="childControl"></param>
		/// <returns></returns>
		protected MouseEventArgs MouseEventArgs2ChildMouseEventArgs(MouseEventArgs e, VirtualControl childControl)
		{
			// Avoid the need to allocate a new MouseEventArgs if the child control is ourselves.
			if (childControl == this)
			{
				return e;
			}
			// Converts container coordinates to the child's, e.g. (50,40) over a child at (30,10)
			// gives (20,30).
			return new MouseEventArgs(e.Button, e.Clicks, e.X - childControl.Bounds.X, e.Y - childControl.Bounds.Y, e.Delta);
		}

		/// <summary>
		/// Gets the hovered control at the given coordinates.
		/// </summary>
		/// <param name="localCoords">The coordinates relative to the container.</param>
		/// <returns>The container child control at the specified location if there is one.</returns>
		protected VirtualControl GetHoveredControl(Point localCoords)
		{
			VirtualControl hover = null;

			// Walks from last to first so the control added last, which paints on top, wins where
			// children overlap.
			for (int i = controls.Count - 1; i >= 0; i--)
			{
				// Check if the child is able to be hit, and it is in-fact hit.
				if (controls[i].IsVisible() && controls[i].Enabled)
				{
					// Clipped to the client area so the part of a child lying outside the
					// container cannot be hit.
					Rectangle r = Rectangle.Intersect(ClientRectangle, controls[i].Bounds);
					if (r.Contains(localCoords))
					{
						hover = controls[i];
						break;
					}
				}
			}

			if (hover == null)
			{
				// if nothing else is hovered check if the container was actually hovered over!
				if (ClientRectangle.Contains(localCoords))
				{
					// Empty space inside the container counts as hovering the container itself;
					// outside it, the result is null.
					hover = this;
				}
			}

			return hover;
		}

		/// <summary>
		/// The virtual control container internal MouseMove message.
		/// </summary>
		/// <param name="e">MouseEventArgs.</param>
		protected virtual void MouseMoveInternal(MouseEventArgs e)
		{
			// Move through the controls.
			if (hoveredControl == null || e.Button == MouseButtons.None)
			{
				// Note: e contains coords relative to this container and NOT relative to the hover control.
				VirtualControl virtualControlHovered = GetHoveredControl(e.Location); 

				// Hover only changes while no button is held; during a drag the control that took
				// the press keeps the pointer.
				if (virtualControlHovered != hoveredControl)
				{
					// Fake a mouse leave event for the previous control
					MouseLeaveInternal(e);

					hoveredControl = virtualControlHovered; // set new hover control

					if (hoveredControl != null)
					{
						// If container is not ourself and the hover control is a container we wait our turn for MouseEnter.
						if (hoveredControl == this || !(hoveredControl is VirtualControlContainer))
						{
							hoveredControl.OnMouseEnter(e);
						}
					}
				}
			}
			
			if (hoveredControl != null)
			{
				// A Mouse move will occur only for top level containers being treated as a control in their parent(!).
				if (hoveredControl is VirtualControlContainer && hoveredControl != this)
				{
					(hoveredControl as VirtualControlContainer).MouseMoveInternal(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
				}
				else
				{
					hoveredControl.OnMouseMove(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
				}
			}
		}

		/// <summary>
		/// The virtual control container internal MouseLeave message.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void MouseLeaveInternal(EventArgs e)
		{
			if (hoveredControl != null)
			{
				if (hoveredControl is VirtualControlContainer && hoveredControl != this)
				{
					(hoveredControl as VirtualControlContainer).MouseLeaveInternal(e);
				}
				else
				{
					hoveredControl.OnMouseLeave(e);
				}

				// Cleared so the next move re-enters whatever control is under the pointer.
				hoveredControl = null;
			}
		}

		/// <summary>
		/// The virtual control container internal MouseDown message.
		/// </summary>
		/// <param name="e">MouseEventArgs.</param>
		protected virtual void MouseDownInternal(MouseEventArgs e)
		{
			// Find out if the hovered control is different (in the case the mouse was moved ultra-fast past us inbetween a mousemove and a mousedown).
			VirtualControl virtualControlHovered = GetHoveredControl(e.Location); 

			if (virtualControlHovered != hoveredControl)
			{
				// Brings hover up to date first so the press goes to the control actually under
				// the pointer.
				MouseMoveInternal(new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta));
			}

			if (hoveredControl != null)
			{
				// A mouse down will occur only for top level containers being treated as a control in their parent.
				if (hoveredControl is VirtualControlContainer && hoveredControl != this)
				{
					(hoveredControl as VirtualControlContainer).MouseDownInternal(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
				}
				else
				{
					hoveredControl.OnMouseDown(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
				}
			}
		}

		/// <summary>
		/// The virtual control container internal MouseUp message.
		/// </summary>
		/// <param name="e">MouseEventArgs.</param>
		protected virtual void MouseUpInternal(MouseEventArgs e)
		{
			// Find out if the hovered control is different (in the case the mouse was moved ultra-fast past us inbetween a mousemove and a mouseup).
			VirtualControl virtualControlHovered = GetHoveredControl(e.Location);
			
			if (hoveredControl != null)
			{
				// A mouse up will occur only for top level containers being treated as a control in their parent.
				if (hoveredControl is VirtualControlContainer && hoveredControl != this)
				{
					(hoveredControl as VirtualControlContainer).MouseUpInternal(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
				}
				else
				{
					// A mouse click is fired if it occurs in both the hover control and the control returned on mouse up.
					if (hoveredControl == virtualControlHovered)
					{
						hoveredControl.OnMouseClick(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
					}
					hoveredControl.OnMouseUp(MouseEventArgs2ChildMouseEventArgs(e, hoveredControl));
				}
			}
			
			// fake a mouse move event to correct the hover control.
			if (virtualControlHovered != hoveredControl)
			{
				MouseMoveInternal(new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, e.Delta));
			}
		}

		/// <summary>
		/// Gets the Preferred size of the virtual control.
		/// </summary>
		/// <param name="sizeConstraint">Size constraint.</param>
		/// <returns>Preferred size.</returns>
		public override Size GetPreferredSize(Size sizeConstraint)
		{
			// Without AutoSize the current size is the preferred size, whatever the constraint.
			Size ps = Bounds.Size;

			if (autoSize)
			{
				// Size is the bounds of this container.
				ps = Size.Empty;
				
				foreach (VirtualControl c in controls)
				{
					if (c.Visible)
					{
						Size childSize = c.GetPreferredSize(SizeUtils.MaxSize);
						// Adds the child's location, so the extent counts its offset; a 20x10
						// child at (5,5) needs 25x15.
						childSize += new Size (c.Bounds.Location);
						ps = SizeUtils.Union(ps, childSize);
					}
				}

				if (autoSizeDirection == AutoSizeDirection.Vertical)
				{
					// Growing vertically only keeps the present width; horizontal keeps the
					// present height.
					ps.Width = this.Bounds.Width;
				}
				else if (autoSizeDirection == AutoSizeDirection.Horizontal)
				{
					ps.Height = this.Bounds.Height;
				}

				if (autoSizeMode == System.Windows.Forms.AutoSizeMode.GrowOnly)
				{
					// GrowOnly never returns less than the current size, so the container never
					// shrinks.
					ps = SizeUtils.Union(ps, Bounds.Size);
				}
			}

			// Fire retrieve event incase the user wishes to specify there own preffered size.
			VirtualControlPreferredSizeEventArgs e = new VirtualControlPreferredSizeEventArgs (sizeConstraint, ps);
			// Handlers may replace the computed size; whatever they leave in PreferredSize is
			// returned.
			OnRetrievePreferredSize(e);
			return e.PreferredSize;
		}

		/// <summary>
		/// Suspends layout.
		/// </summary>
		public override void SuspendLayout()
		{
			layoutSuspendedCount ++;
			
		}

		/// <summary>
		/// Performs a layout.
		/// </summary>
		/// <param name="affectedProperty">Affected property.</param>
		public override void PerformLayout(string affectedProperty)
		{
			if (layoutSuspendedCount > 0)
			{
				layoutRequestedDuringSuspend = true;
				return;
			}

			VirtualControlLayoutEventArgs e = new VirtualControlLayoutEventArgs(affectedProperty, true, false);

			// Held suspended during OnLayout so child resizes that ask for layout again only raise
			// the flag instead of recursing.
			layoutSuspendedCount = 1;
			OnLayout(e);
			Invalidate();

			// Requests made during this layout are dropped; the layout just run covers them.
			layoutRequestedDuringSuspend = false;
			layoutSuspendedCount = 0;

			if (e.PerformParentLayout)
			{
				// Implicit ResumeLayout calls through implicit ParentLayout!
				// This is how layout trickles upwards to clean it all up.

				ParentPerformLayout(affectedProperty);
			}
		}

		/// <summary>
		/// Resumes layout.
		/// </summary>
		/// <param name="forceLayout"></param>
		public override void ResumeLayout(bool forceLayout)
		{
			// An extra Resume with no matching Suspend does nothing instead of going below zero.
			if (layoutSuspendedCount > 0)
			{
				layoutSuspendedCount--;
				if (layoutSuspendedCount == 0)
				{
					if (this.layoutRequestedDuringSuspend || forceLayout)
					{
						PerformLayout("Resume");
					}
				}
			}
		}

		/// <summary>
		/// Suspends layout of the parent control.
		/// </summary>
		protected override void ParentSuspendLayout()
		{
			if (Parent != null)
			{
				Parent.SuspendLayout();
			}
		}

		/// <summary>
		/// Performs a layout on the parent control.
		/// </summary>
		/// <param name="affectedProperty">Affected Property.</param>
		protected override void ParentPerformLayout(string affectedProperty)
		{
			if (Parent != null)
			{
				Parent.PerformLayout(affectedProperty);
			}
		}

		/// <summary>
		/// Resumes layout.
		/// </summary>
		/// <param name="forceLayout">Force a layout.</param>
		protected override void ParentResumeLayout(bool forceLayout)
		{
			if (Parent != null)
			{
				Parent.ResumeLayout(forceLayout);
			}
		}
		#region MSAA

		/// <summary>
		/// Creates an Accessible object for this control.
		/// </summary>
		/// <returns>AccessibleObjectBase.</returns>
		protected override AccessibleObjectBase CreateAccessibilityInstance()
		{
			VirtualControlContainerAccessibleObject o = new VirtualControlContainerAccessibleObject (this);
			// This control has its own custom child accessible objects.
			o.AddSimpleCustomAccessibleObjectProvider(this);
			return o;
		}
		
		/// <summary>
		/// Gets the AccessibleRole of this control.
		/// </summary>
		public override AccessibleRole AccessibleRole
		{
			get
			{
				return AccessibleRole.Grouping;
			}
		}
		#endregion            

		#region Simple Custom Accessibleobject Proivder
		/// <summary>
		/// Gets the number of accessible children of this control.
		/// </summary>
		/// <returns></returns>
		public int GetAccessibleObjectCount()
		{
			return controls.Count;
		}

		/// <summary>
		/// Gets the accessible object at the specified index.
		/// </summary>
		/// <param name="objectIdentifier"></param>
		/// <returns></returns>
		public AccessibleObjectBase GetAccessibleObject(int objectIdentifier)
		{
			// Indices at or past the count give null instead of throwing.
			if (objectIdentifier < controls.Count)
			{
				return controls[objectIdentifier].AccessibilityInstance;
			}
			return null;
		}
		#endregion
	}
}
