// Stand-in for Xceed.Grid (Xceed Grid for WinForms): cells and columns.
using System;
using System.ComponentModel;
using System.Drawing;
using Xceed.Grid.Editors;
using Xceed.Grid.Viewers;

namespace Xceed.Grid
{
	/// <summary>One cell of a row, under one column.</summary>
	public abstract class Cell : VisualGridElement
	{
		private static readonly object EventValueChanged = new object();
		private static readonly object EventLeavingEdit = new object();
		private static readonly object EventValidationError = new object();
		private static readonly object ViewerKey = new object();
		private static readonly object EditorKey = new object();
		private static readonly object CanBeCurrentKey = new object();
		private static readonly object ErrorDescriptionKey = new object();
		private static readonly object BackgroundImageKey = new object();
		private object value;
		private CellRow parentRow;
		private Column parentColumn;
		private string fieldName;

		protected Cell()
		{
		}

		protected Cell(string fieldName)
		{
			this.fieldName = fieldName;
		}

		protected Cell(Column parentColumn)
		{
			this.parentColumn = parentColumn;
			fieldName = parentColumn.FieldName;
		}

		protected Cell(Cell template)
		{
			CopyFrom(template);
			parentColumn = template.parentColumn;
			fieldName = template.fieldName;
			value = template.value;
		}

		/// <summary>Binds the cell to the column of that field name (as the designer does).</summary>
		public void Initialize(string fieldName)
		{
			this.fieldName = fieldName;
		}

		/// <summary>The field name of the cell's column.</summary>
		[Browsable(false)]
		public string FieldName
		{
			get { return parentColumn != null ? parentColumn.FieldName : fieldName; }
		}

		/// <summary>Raised when the user's edit ends, with the new value; Cancel keeps the editor open.</summary>
		public event LeavingEditEventHandler LeavingEdit
		{
			add { AddHandler(EventLeavingEdit, value); }
			remove { RemoveHandler(EventLeavingEdit, value); }
		}

		/// <summary>Raised when the text the user entered is no value of the column's type.</summary>
		public event CellValidationErrorEventHandler ValidationError
		{
			add { AddHandler(EventValidationError, value); }
			remove { RemoveHandler(EventValidationError, value); }
		}

		private static readonly object EventClick = new object();

		/// <summary>Raised when the cell is clicked.</summary>
		public event EventHandler Click
		{
			add { AddHandler(EventClick, value); }
			remove { RemoveHandler(EventClick, value); }
		}

		internal void RaiseClick(EventArgs e)
		{
			RaiseEvent(EventClick, e);
		}

		internal void RaiseLeavingEdit(LeavingEditEventArgs e)
		{
			RaiseEvent(EventLeavingEdit, e);
		}

		internal void RaiseValidationError(CellValidationErrorEventArgs e)
		{
			RaiseEvent(EventValidationError, e);
		}

		/// <summary>A copy of this cell, for a new row made from a template.</summary>
		protected abstract Cell CreateInstance();

		internal Cell CloneFor(CellRow row, Column column)
		{
			Cell cell = CreateInstance();
			cell.parentRow = row;
			cell.parentColumn = column;
			cell.fieldName = column.FieldName;
			return cell;
		}

		internal void Attach(CellRow row, Column column)
		{
			parentRow = row;
			parentColumn = column;
		}

		public event EventHandler ValueChanged
		{
			add { AddHandler(EventValueChanged, value); }
			remove { RemoveHandler(EventValueChanged, value); }
		}

		[Browsable(false)]
		public CellRow ParentRow
		{
			get { return parentRow; }
		}

		[Browsable(false)]
		public Column ParentColumn
		{
			get { return parentColumn; }
		}

		protected override VisualGridElement AmbientParent
		{
			get { return parentRow; }
		}

		protected override Color AmbientBackColor
		{
			get
			{
				if (parentColumn != null && !parentColumn.IsBackColorAmbient)
					return parentColumn.BackColor;
				return base.AmbientBackColor;
			}
		}

		protected override bool AmbientReadOnly
		{
			get
			{
				if (parentColumn != null && parentColumn.ReadOnly)
					return true;
				return parentRow != null ? parentRow.ReadOnly : base.AmbientReadOnly;
			}
		}

		public object Value
		{
			get { return value; }
			set
			{
				if (!object.Equals(this.value, value))
				{
					this.value = value;
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			Invalidate();
			RaiseEvent(EventValueChanged, e);
		}

		/// <summary>Set here, or the column's.</summary>
		public CellViewerManager CellViewerManager
		{
			get
			{
				object manager = GetPropertyValue(ViewerKey);
				if (manager != PropertyNotSetObject)
					return (CellViewerManager)manager;
				return parentColumn != null ? parentColumn.CellViewerManager : null;
			}
			set
			{
				SetPropertyValue(ViewerKey, value);
				Invalidate();
			}
		}

		/// <summary>Set here, or the column's; null: the cell can't be edited.</summary>
		public CellEditorManager CellEditorManager
		{
			get
			{
				object manager = GetPropertyValue(EditorKey);
				if (manager != PropertyNotSetObject)
					return (CellEditorManager)manager;
				return parentColumn != null ? parentColumn.CellEditorManager : null;
			}
			set { SetPropertyValue(EditorKey, value); }
		}

		/// <summary>Whether the cell can take the focus.</summary>
		public bool CanBeCurrent
		{
			get
			{
				object canBeCurrent = GetPropertyValue(CanBeCurrentKey);
				return canBeCurrent != PropertyNotSetObject ? (bool)canBeCurrent : DefaultCanBeCurrent;
			}
			set { SetPropertyValue(CanBeCurrentKey, value); }
		}

		protected virtual bool DefaultCanBeCurrent
		{
			get { return true; }
		}

		/// <summary>Takes the CanBeCurrent set here back (DefaultCanBeCurrent applies again).</summary>
		public void ResetCanBeCurrent()
		{
			RemovePropertyValue(CanBeCurrentKey);
		}

		/// <summary>The error the cell shows (as a sign with this text); null: none.</summary>
		public string ErrorDescription
		{
			get
			{
				object description = GetPropertyValue(ErrorDescriptionKey);
				return description != PropertyNotSetObject ? (string)description : null;
			}
			set
			{
				SetPropertyValue(ErrorDescriptionKey, value);
				Invalidate();
			}
		}

		public void ResetErrorDescription()
		{
			RemovePropertyValue(ErrorDescriptionKey);
			Invalidate();
		}

		/// <summary>An image behind the cell's value.</summary>
		public Image BackgroundImage
		{
			get
			{
				object image = GetPropertyValue(BackgroundImageKey);
				return image != PropertyNotSetObject ? (Image)image : null;
			}
			set
			{
				SetPropertyValue(BackgroundImageKey, value);
				Invalidate();
			}
		}

		public ContentAlignment BackgroundImageAlignment { get; set; } = ContentAlignment.MiddleCenter;

		public ImageStyle BackgroundImageStyle { get; set; } = ImageStyle.Normal;

		/// <summary>Ends the cell's edit, keeping the edited value or not.</summary>
		public void LeaveEdit(bool commit)
		{
			if (GridControl == null || !IsBeingEdited)
				return;
			if (commit)
				GridControl.CommitEdit();
			else
				GridControl.CancelEditing();
		}

		/// <summary>True while the grid's editor is open on the cell.</summary>
		[Browsable(false)]
		public bool IsBeingEdited
		{
			get { return GridControl != null && GridControl.IsEditing(this); }
		}

		/// <summary>The value as text, formatted with the column's FormatSpecifier.</summary>
		public string GetDisplayText()
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			string format = parentColumn != null ? parentColumn.FormatSpecifier : null;
			IFormattable formattable = value as IFormattable;
			string text = formattable != null && !string.IsNullOrEmpty(format) ? formattable.ToString(format, null) : value.ToString();
			if (CellViewerManager != null)
				CellViewerManager.QueryDisplayText(this, ref text);
			return text;
		}
	}

	/// <summary>A cell of a data row.</summary>
	public class DataCell : Cell
	{
		public DataCell()
		{
		}

		public DataCell(string fieldName) : base(fieldName)
		{
		}

		public DataCell(Column parentColumn) : base(parentColumn)
		{
		}

		protected DataCell(DataCell template) : base(template)
		{
		}

		protected override Cell CreateInstance()
		{
			return new DataCell(this);
		}
	}

	/// <summary>A cell of the column manager row: shows its column's title.</summary>
	public class ColumnManagerCell : Cell
	{
		public ColumnManagerCell()
		{
		}

		public ColumnManagerCell(Column parentColumn) : base(parentColumn)
		{
			Value = parentColumn.Title;
		}

		protected ColumnManagerCell(ColumnManagerCell template) : base(template)
		{
		}

		protected override Cell CreateInstance()
		{
			return new ColumnManagerCell(this);
		}
	}

	/// <summary>A column of the grid: its field, title, width, place and sort order.</summary>
	public class Column : VisualGridElement
	{
		private static readonly object EventWidthChanged = new object();
		private string fieldName;
		private string title;
		private Type dataType = typeof(object);
		private int width = 75;
		private int visibleIndex = -1;
		private SortDirection sortDirection = SortDirection.None;
		private CellViewerManager cellViewerManager;
		private bool cellViewerManagerSet;
		private CellEditorManager cellEditorManager;
		private bool cellEditorManagerSet;

		public Column()
		{
		}

		public Column(string fieldName)
		{
			this.fieldName = fieldName;
		}

		public Column(string fieldName, Type dataType) : this(fieldName)
		{
			this.dataType = dataType;
		}

		protected Column(Column template)
		{
			CopyFrom(template);
			fieldName = template.fieldName;
			title = template.title;
			dataType = template.dataType;
			width = template.width;
			cellViewerManager = template.cellViewerManager;
			cellViewerManagerSet = template.cellViewerManagerSet;
			cellEditorManager = template.cellEditorManager;
			cellEditorManagerSet = template.cellEditorManagerSet;
		}

		/// <summary>Sets the column's field name and data type (as the designer does).</summary>
		public void Initialize(string fieldName, Type dataType)
		{
			this.fieldName = fieldName;
			this.dataType = dataType;
		}

		public event EventHandler WidthChanged
		{
			add { AddHandler(EventWidthChanged, value); }
			remove { RemoveHandler(EventWidthChanged, value); }
		}

		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		/// <summary>The heading (DefaultTitle, the field name, when none is set).</summary>
		public string Title
		{
			get { return title ?? DefaultTitle; }
			set
			{
				title = value;
				Invalidate();
			}
		}

		public Type DataType
		{
			get { return dataType; }
			set { dataType = value; }
		}

		/// <summary>Whether a click on the heading sorts by this column.</summary>
		public bool CanBeSorted { get; set; } = true;

		/// <summary>The heading a column shows when no title is set.</summary>
		protected virtual string DefaultTitle
		{
			get { return fieldName; }
		}

		private object nullValue;

		/// <summary>The value the column's cells show as empty (DefaultNullValue when none is set).</summary>
		public object NullValue
		{
			get { return nullValue ?? DefaultNullValue; }
			set { nullValue = value; }
		}

		protected virtual object DefaultNullValue
		{
			get { return null; }
		}

		public string FormatSpecifier { get; set; }

		/// <summary>Compares the column's values when the rows are sorted by it (null: their own order).</summary>
		public System.Collections.IComparer DataComparer { get; set; }

		public int Width
		{
			get { return width; }
			set
			{
				if (width != value)
				{
					width = value;
					Invalidate();
					RaiseEvent(EventWidthChanged, EventArgs.Empty);
				}
			}
		}

		/// <summary>The place in the grid's Columns.</summary>
		[Browsable(false)]
		public int Index
		{
			get { return GridControl == null ? -1 : GridControl.Columns.IndexOf(this); }
		}

		/// <summary>The place among the shown columns (the Index unless moved).</summary>
		public int VisibleIndex
		{
			get { return visibleIndex >= 0 ? visibleIndex : Index; }
			set
			{
				visibleIndex = value;
				Invalidate();
			}
		}

		public SortDirection SortDirection
		{
			get { return sortDirection; }
			set
			{
				if (sortDirection != value)
				{
					sortDirection = value;
					if (GridControl != null)
						GridControl.Sort();
				}
			}
		}

		/// <summary>
		/// The viewer of the column's cells; unless one is set, a text viewer (none for bool and images), made
		/// when first asked for, so that the cells' text can be queried (QueryText).
		/// </summary>
		public CellViewerManager CellViewerManager
		{
			get
			{
				if (!cellViewerManagerSet)
				{
					if (dataType != typeof(bool) && !typeof(Image).IsAssignableFrom(dataType))
						cellViewerManager = new TextViewer();
					cellViewerManagerSet = true;
				}
				return cellViewerManager;
			}
			set
			{
				cellViewerManager = value;
				cellViewerManagerSet = true;
				Invalidate();
			}
		}

		/// <summary>
		/// The editor of the column's cells; unless one is set, the editor of the column's data type (a text
		/// editor, a check box for bool, none for images), made when first asked for.
		/// </summary>
		public CellEditorManager CellEditorManager
		{
			get
			{
				if (!cellEditorManagerSet)
				{
					if (dataType == typeof(bool))
						cellEditorManager = new CheckBoxEditor();
					else if (!typeof(Image).IsAssignableFrom(dataType))
						cellEditorManager = new TextEditor();
					cellEditorManagerSet = true;
				}
				return cellEditorManager;
			}
			set
			{
				cellEditorManager = value;
				cellEditorManagerSet = true;
			}
		}
	}
}
