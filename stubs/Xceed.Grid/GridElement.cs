// Stand-in for Xceed.Grid (Xceed Grid for WinForms): the grid elements' base classes, with their property store and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Xceed.Grid
{
	/// <summary>
	/// Keeps an element's explicitly set properties (the rest are ambient: taken from the parent)
	/// and its event handlers.
	/// </summary>
	public abstract class GridElementBase
	{
		/// <summary>What GetPropertyValue answers for a property that was not set.</summary>
		public static readonly object PropertyNotSetObject = new object();

		private Hashtable properties;
		private Dictionary<object, Delegate> events;

		protected object GetPropertyValue(object key)
		{
			if (properties == null || !properties.ContainsKey(key))
				return PropertyNotSetObject;
			return properties[key];
		}

		protected void SetPropertyValue(object key, object value)
		{
			if (properties == null)
				properties = new Hashtable();
			properties[key] = value;
		}

		protected void RemovePropertyValue(object key)
		{
			if (properties != null)
				properties.Remove(key);
		}

		protected bool IsPropertyDefined(object key)
		{
			return properties != null && properties.ContainsKey(key);
		}

		/// <summary>
		/// Takes over the explicitly set properties and the event handlers of a template (a row
		/// made from the grid's DataRowTemplate gets those of the template's cells).
		/// </summary>
		internal void CopyFrom(GridElementBase template)
		{
			if (template.properties != null)
				properties = (Hashtable)template.properties.Clone();
			if (template.events != null)
				events = new Dictionary<object, Delegate>(template.events);
		}

		protected void AddHandler(object key, Delegate handler)
		{
			if (events == null)
				events = new Dictionary<object, Delegate>();
			Delegate current;
			events.TryGetValue(key, out current);
			events[key] = Delegate.Combine(current, handler);
		}

		protected void RemoveHandler(object key, Delegate handler)
		{
			Delegate current;
			if (events != null && events.TryGetValue(key, out current))
				events[key] = Delegate.Remove(current, handler);
		}

		/// <summary>Calls the handlers of the event with this element as the sender.</summary>
		protected void RaiseEvent(object key, EventArgs e)
		{
			Delegate handler;
			if (events != null && events.TryGetValue(key, out handler) && handler != null)
				handler.DynamicInvoke(this, e);
		}
	}

	/// <summary>An element of a grid: a row, cell, column or group.</summary>
	public abstract class GridElement : GridElementBase
	{
		private static readonly object ReadOnlyKey = new object();
		private GridControl gridControl;

		/// <summary>The grid the element belongs to (null while it is a template or detached).</summary>
		[Browsable(false)]
		public GridControl GridControl
		{
			get { return gridControl; }
		}

		internal virtual void SetGridControl(GridControl grid)
		{
			gridControl = grid;
		}

		/// <summary>The grid (the master grid here) that holds the element.</summary>
		[Browsable(false)]
		public DetailGrid ParentGrid
		{
			get { return gridControl == null ? null : gridControl.CurrentGrid; }
		}

		public object Tag { get; set; }

		/// <summary>Set here, or taken from the parent element (and the grid).</summary>
		public virtual bool ReadOnly
		{
			get
			{
				object value = GetPropertyValue(ReadOnlyKey);
				if (value != PropertyNotSetObject)
					return (bool)value;
				return AmbientReadOnly;
			}
			set
			{
				SetPropertyValue(ReadOnlyKey, value);
				Invalidate();
			}
		}

		/// <summary>Takes the ReadOnly set here back (the ambient value applies again).</summary>
		public void ResetReadOnly()
		{
			RemovePropertyValue(ReadOnlyKey);
			Invalidate();
		}

		protected virtual bool AmbientReadOnly
		{
			get { return gridControl != null && gridControl.ReadOnly; }
		}

		/// <summary>Has the grid show the element anew.</summary>
		public void Invalidate()
		{
			if (gridControl != null)
				gridControl.InvalidateElement(this);
		}

		private static readonly object BackColorKey = new object();
		private static readonly object ForeColorKey = new object();
		private static readonly object FontKey = new object();
		private static readonly object HorizontalAlignmentKey = new object();
		private static readonly object VerticalAlignmentKey = new object();
		private static readonly object WordWrapKey = new object();
		private static readonly object TrimmingKey = new object();
		private static readonly object HotVisualStyleKey = new object();
		private static readonly object EventBackColorChanged = new object();
		private static readonly object EventForeColorChanged = new object();
		private static readonly object EventMouseEnter = new object();
		private static readonly object EventMouseLeave = new object();
		private static readonly object EventVisibleChanged = new object();
		private bool visible = true;
		private bool isMouseOver;

		public event EventHandler BackColorChanged
		{
			add { AddHandler(EventBackColorChanged, value); }
			remove { RemoveHandler(EventBackColorChanged, value); }
		}

		public event EventHandler ForeColorChanged
		{
			add { AddHandler(EventForeColorChanged, value); }
			remove { RemoveHandler(EventForeColorChanged, value); }
		}

		public event EventHandler MouseEnter
		{
			add { AddHandler(EventMouseEnter, value); }
			remove { RemoveHandler(EventMouseEnter, value); }
		}

		public event EventHandler MouseLeave
		{
			add { AddHandler(EventMouseLeave, value); }
			remove { RemoveHandler(EventMouseLeave, value); }
		}

		public event EventHandler VisibleChanged
		{
			add { AddHandler(EventVisibleChanged, value); }
			remove { RemoveHandler(EventVisibleChanged, value); }
		}

		/// <summary>The element the ambient values come from (a cell's row, a row's grid).</summary>
		protected virtual VisualGridElement AmbientParent
		{
			get { return null; }
		}

		public Color BackColor
		{
			get
			{
				object value = GetPropertyValue(BackColorKey);
				return value != PropertyNotSetObject ? (Color)value : AmbientBackColor;
			}
			set
			{
				if (value.IsEmpty)
					RemovePropertyValue(BackColorKey);
				else
					SetPropertyValue(BackColorKey, value);
				Invalidate();
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public bool IsBackColorAmbient
		{
			get { return !IsPropertyDefined(BackColorKey); }
		}

		protected virtual Color AmbientBackColor
		{
			get
			{
				if (AmbientParent != null)
					return AmbientParent.BackColor;
				return GridControl != null ? GridControl.BackColor : SystemColors.Window;
			}
		}

		public Color ForeColor
		{
			get
			{
				object value = GetPropertyValue(ForeColorKey);
				return value != PropertyNotSetObject ? (Color)value : AmbientForeColor;
			}
			set
			{
				if (value.IsEmpty)
					RemovePropertyValue(ForeColorKey);
				else
					SetPropertyValue(ForeColorKey, value);
				Invalidate();
				OnForeColorChanged(EventArgs.Empty);
			}
		}

		protected virtual Color AmbientForeColor
		{
			get
			{
				if (AmbientParent != null)
					return AmbientParent.ForeColor;
				return GridControl != null ? GridControl.ForeColor : SystemColors.WindowText;
			}
		}

		public Font Font
		{
			get
			{
				object value = GetPropertyValue(FontKey);
				if (value != PropertyNotSetObject)
					return (Font)value;
				if (AmbientParent != null)
					return AmbientParent.Font;
				return GridControl != null ? GridControl.Font : SystemFonts.DefaultFont;
			}
			set
			{
				if (value == null)
					RemovePropertyValue(FontKey);
				else
					SetPropertyValue(FontKey, value);
				Invalidate();
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get
			{
				object value = GetPropertyValue(HorizontalAlignmentKey);
				return value != PropertyNotSetObject ? (HorizontalAlignment)value : AmbientHorizontalAlignment;
			}
			set
			{
				SetPropertyValue(HorizontalAlignmentKey, value);
				Invalidate();
			}
		}

		[Browsable(false)]
		public bool IsHorizontalAlignmentAmbient
		{
			get { return !IsPropertyDefined(HorizontalAlignmentKey); }
		}

		protected virtual HorizontalAlignment AmbientHorizontalAlignment
		{
			get { return AmbientParent != null ? AmbientParent.HorizontalAlignment : DefaultHorizontalAlignment; }
		}

		protected virtual HorizontalAlignment DefaultHorizontalAlignment
		{
			get { return HorizontalAlignment.Left; }
		}

		public VerticalAlignment VerticalAlignment
		{
			get
			{
				object value = GetPropertyValue(VerticalAlignmentKey);
				if (value != PropertyNotSetObject)
					return (VerticalAlignment)value;
				return AmbientParent != null ? AmbientParent.VerticalAlignment : VerticalAlignment.Center;
			}
			set
			{
				SetPropertyValue(VerticalAlignmentKey, value);
				Invalidate();
			}
		}

		public bool WordWrap
		{
			get
			{
				object value = GetPropertyValue(WordWrapKey);
				return value != PropertyNotSetObject ? (bool)value : AmbientWordWrap;
			}
			set
			{
				SetPropertyValue(WordWrapKey, value);
				Invalidate();
			}
		}

		[Browsable(false)]
		public bool IsWordWrapAmbient
		{
			get { return !IsPropertyDefined(WordWrapKey); }
		}

		protected virtual bool AmbientWordWrap
		{
			get { return AmbientParent != null ? AmbientParent.WordWrap : DefaultWordWrap; }
		}

		protected virtual bool DefaultWordWrap
		{
			get { return false; }
		}

		/// <summary>The widths of the element's borders (one pixel right and bottom: the grid lines).</summary>
		public virtual Borders Borders
		{
			get { return new Borders(0, 0, 1, 1); }
		}

		public virtual bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					RaiseEvent(EventVisibleChanged, EventArgs.Empty);
					Invalidate();
				}
			}
		}

		public string AccessibleName { get; set; }

		/// <summary>How a text too long for the element is cut.</summary>
		public System.Drawing.StringTrimming Trimming
		{
			get
			{
				object value = GetPropertyValue(TrimmingKey);
				if (value != PropertyNotSetObject)
					return (System.Drawing.StringTrimming)value;
				return AmbientParent != null ? AmbientParent.Trimming : System.Drawing.StringTrimming.Character;
			}
			set
			{
				SetPropertyValue(TrimmingKey, value);
				Invalidate();
			}
		}

		/// <summary>The colours the element takes while the mouse is over it (unset: its own).</summary>
		public VisualGridElementStyle HotVisualStyle
		{
			get
			{
				object value = GetPropertyValue(HotVisualStyleKey);
				if (value == PropertyNotSetObject)
				{
					value = new VisualGridElementStyle(this);
					SetPropertyValue(HotVisualStyleKey, value);
				}
				return (VisualGridElementStyle)value;
			}
		}

		[Browsable(false)]
		public bool IsMouseOver
		{
			get { return isMouseOver; }
		}

		/// <summary>The element's area, relative to itself.</summary>
		[Browsable(false)]
		public Rectangle ClientRectangle
		{
			get
			{
				Rectangle bounds = GridControl == null ? Rectangle.Empty : GridControl.GetElementBounds(this);
				return new Rectangle(Point.Empty, bounds.Size);
			}
		}

		/// <summary>A rectangle relative to the element, relative to the grid.</summary>
		public Rectangle ClientRectangleToGrid(Rectangle rectangle)
		{
			Rectangle bounds = GridControl == null ? Rectangle.Empty : GridControl.GetElementBounds(this);
			rectangle.Offset(bounds.Location);
			return rectangle;
		}

		/// <summary>The colours the element is shown with in the given state.</summary>
		public virtual StatelessVisualGridElementStyle GetDisplayVisualStyle(VisualGridElementState visualGridElementState)
		{
			StatelessVisualGridElementStyle style = new StatelessVisualGridElementStyle();
			style.Font = Font;
			if (visualGridElementState == VisualGridElementState.Selected && GridControl != null)
			{
				style.BackColor = GridControl.SelectionBackColor;
				style.ForeColor = GridControl.SelectionForeColor;
			}
			else if (visualGridElementState == VisualGridElementState.Hot && IsPropertyDefined(HotVisualStyleKey))
			{
				VisualGridElementStyle hot = HotVisualStyle;
				style.BackColor = hot.BackColor.IsEmpty ? BackColor : hot.BackColor;
				style.ForeColor = hot.ForeColor.IsEmpty ? ForeColor : hot.ForeColor;
			}
			else
			{
				style.BackColor = BackColor;
				style.ForeColor = ForeColor;
			}
			return style;
		}

		protected virtual void OnBackColorChanged(EventArgs e)
		{
			RaiseEvent(EventBackColorChanged, e);
		}

		protected virtual void OnForeColorChanged(EventArgs e)
		{
			RaiseEvent(EventForeColorChanged, e);
		}

		protected virtual void OnMouseEnter(EventArgs e)
		{
			RaiseEvent(EventMouseEnter, e);
		}

		protected virtual void OnMouseLeave(EventArgs e)
		{
			RaiseEvent(EventMouseLeave, e);
		}

		/// <summary>The grid tells the element that the mouse came or went.</summary>
		internal void SetMouseOver(bool over)
		{
			if (isMouseOver == over)
				return;
			isMouseOver = over;
			if (over)
				OnMouseEnter(EventArgs.Empty);
			else
				OnMouseLeave(EventArgs.Empty);
		}
	}

	/// <summary>Colours set for one state of an element (empty: the element's own).</summary>
	public class VisualGridElementStyle
	{
		private readonly GridElement owner;
		private Color backColor;
		private Color foreColor;

		internal VisualGridElementStyle(GridElement owner)
		{
			this.owner = owner;
		}

		public Color BackColor
		{
			get { return backColor; }
			set
			{
				backColor = value;
				owner.Invalidate();
			}
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				owner.Invalidate();
			}
		}
	}

	/// <summary>A grid element that is shown (rows, cells, columns, groups).</summary>
	public abstract class VisualGridElement : GridElement
	{
	}
}
