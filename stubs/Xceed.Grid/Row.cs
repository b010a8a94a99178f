// Stand-in for Xceed.Grid (Xceed Grid for WinForms): rows, groups and the element lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Xceed.Grid
{
	/// <summary>A row of the grid (data, header, footer or group row).</summary>
	public abstract class Row : VisualGridElement, ISupportInitialize
	{
		private static readonly object EventHeightChanged = new object();
		private int height = 20;
		private AutoHeightMode autoHeightMode = AutoHeightMode.None;

		protected Row()
		{
		}

		protected Row(Row template)
		{
			CopyFrom(template);
			height = template.height;
			autoHeightMode = template.autoHeightMode;
		}

		/// <summary>A new row like this one (the grid makes its rows from a template).</summary>
		protected abstract Row CreateInstance();

		internal Row NewInstance()
		{
			return CreateInstance();
		}

		public event EventHandler HeightChanged
		{
			add { AddHandler(EventHeightChanged, value); }
			remove { RemoveHandler(EventHeightChanged, value); }
		}

		protected override VisualGridElement AmbientParent
		{
			get { return null; }
		}

		/// <summary>The row's height: set, or fitted to its contents by AutoHeightMode.</summary>
		public int Height
		{
			get
			{
				if (autoHeightMode == AutoHeightMode.None || GridControl == null)
					return height;
				using (Graphics graphics = GridControl.CreateGraphics())
					return GetFittedDisplayHeight(autoHeightMode, graphics, false);
			}
			set
			{
				if (height != value)
				{
					height = value;
					Invalidate();
					OnHeightChanged(EventArgs.Empty);
				}
			}
		}

		public AutoHeightMode AutoHeightMode
		{
			get { return autoHeightMode; }
			set
			{
				autoHeightMode = value;
				Invalidate();
			}
		}

		/// <summary>The height the row's contents need (its own height for a plain row).</summary>
		protected virtual int GetFittedDisplayHeight(AutoHeightMode mode, Graphics graphics, bool printing)
		{
			return height;
		}

		protected virtual void OnHeightChanged(EventArgs e)
		{
			RaiseEvent(EventHeightChanged, e);
		}

		[Browsable(false)]
		public bool IsSelected
		{
			get { return GridControl != null && GridControl.SelectedRows.Contains(this); }
		}

		/// <summary>Paints the row as selected.</summary>
		protected virtual void PaintSelectedState(GridPaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(SystemColors.Highlight))
				e.Graphics.FillRectangle(brush, e.ClientRectangle);
		}

		/// <summary>Paints the row under the mouse.</summary>
		protected virtual void PaintHotState(GridPaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(Color.FromArgb(32, SystemColors.Highlight)))
				e.Graphics.FillRectangle(brush, e.ClientRectangle);
		}

		internal void PaintState(GridPaintEventArgs e, bool selected, bool hot)
		{
			if (selected)
				PaintSelectedState(e);
			else if (hot)
				PaintHotState(e);
		}

		/// <summary>Holds the showing of changes until EndInit (as the designer does).</summary>
		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}

		/// <summary>Scrolls the grid so that the row is shown.</summary>
		public void BringIntoView()
		{
			if (GridControl != null)
				GridControl.ScrollIntoView(this);
		}

		/// <summary>Takes the row out of its grid.</summary>
		public virtual void Remove()
		{
			if (GridControl != null)
				GridControl.RemoveRow(this);
		}
	}

	/// <summary>A row made of one cell per column.</summary>
	public abstract class CellRow : Row
	{
		private static readonly object EventEditEnded = new object();
		private readonly CellList cells = new CellList();
		private bool isBeingEdited;

		protected CellRow()
		{
		}

		protected CellRow(CellRow template) : base(template)
		{
		}

		public event EventHandler EditEnded
		{
			add { AddHandler(EventEditEnded, value); }
			remove { RemoveHandler(EventEditEnded, value); }
		}

		/// <summary>One cell per column of the grid, in the columns' order.</summary>
		public CellList Cells
		{
			get
			{
				EnsureCells(null);
				return cells;
			}
		}

		/// <summary>The cell the row gets for a column.</summary>
		protected virtual Cell CreateCell(Column parentColumn)
		{
			return new DataCell(parentColumn);
		}

		/// <summary>
		/// Matches the cells to the grid's columns: a cell given for a column's field name (by the
		/// designer, or in the template row) is kept or copied; a column without one gets a new
		/// cell.
		/// </summary>
		internal void EnsureCells(CellRow template)
		{
			GridControl grid = GridControl;
			if (grid == null)
				return;
			ColumnList columns = grid.Columns;
			bool matching = cells.Count == columns.Count;
			for (int i = 0; matching && i < columns.Count; i++)
				matching = cells.Items[i].ParentColumn == columns[i];
			if (matching)
				return;
			List<Cell> given = new List<Cell>(cells.Items);
			cells.Items.Clear();
			foreach (Column column in columns)
			{
				Cell cell = given.Find(c => c.ParentColumn == column)
					?? given.Find(c => c.ParentColumn == null && c.FieldName != null && c.FieldName == column.FieldName);
				if (cell != null)
				{
					given.Remove(cell);
					cell.Attach(this, column);
				}
				else
				{
					Cell templateCell = null;
					if (template != null)
						foreach (Cell candidate in template.cells)
							if (candidate.FieldName != null && candidate.FieldName == column.FieldName)
								templateCell = candidate;
					cell = templateCell != null ? templateCell.CloneFor(this, column) : template != null ? template.CreateCell(column).CloneFor(this, column) : CreateCell(column);
					cell.Attach(this, column);
				}
				cell.SetGridControl(grid);
				cells.Items.Add(cell);
			}
		}

		/// <summary>
		/// Binds the cells of a template row (which stays outside the grid) to the grid's columns of their field
		/// names, as the designer's cells are bound when the grid's initialization ends.
		/// </summary>
		internal void BindTemplateCells(ColumnList columns)
		{
			foreach (Cell cell in cells)
			{
				if (cell.ParentColumn != null || cell.FieldName == null)
					continue;
				foreach (Column column in columns)
				{
					if (column.FieldName == cell.FieldName)
					{
						cell.Attach(this, column);
						break;
					}
				}
			}
		}

		internal override void SetGridControl(GridControl grid)
		{
			base.SetGridControl(grid);
			foreach (Cell cell in cells)
				cell.SetGridControl(grid);
		}

		protected override int GetFittedDisplayHeight(AutoHeightMode mode, Graphics graphics, bool printing)
		{
			int fitted = 0;
			foreach (Cell cell in cells)
			{
				int width = cell.ParentColumn != null ? cell.ParentColumn.Width : 75;
				int cellHeight;
				if (cell.CellViewerManager != null)
					cellHeight = cell.CellViewerManager.GetFittedHeight(cell, mode, width, graphics, printing);
				else
				{
					SizeF size = cell.WordWrap
						? graphics.MeasureString(cell.GetDisplayText(), cell.Font, width)
						: graphics.MeasureString(cell.GetDisplayText(), cell.Font);
					cellHeight = (int)Math.Ceiling(size.Height) + 4;
				}
				fitted = Math.Max(fitted, cellHeight);
			}
			return fitted > 0 ? fitted : base.GetFittedDisplayHeight(mode, graphics, printing);
		}

		[Browsable(false)]
		public bool IsBeingEdited
		{
			get { return isBeingEdited; }
		}

		public void BeginEdit()
		{
			isBeingEdited = true;
		}

		/// <summary>Ends the row's edit (the grid's editor writes its value first).</summary>
		public void EndEdit()
		{
			if (GridControl != null)
				GridControl.CommitEdit();
			if (isBeingEdited)
			{
				isBeingEdited = false;
				RaiseEvent(EventEditEnded, EventArgs.Empty);
			}
		}

		public void CancelEdit()
		{
			if (GridControl != null)
				GridControl.CancelEditing();
			isBeingEdited = false;
		}
	}

	/// <summary>A row that shows one record.</summary>
	public class DataRow : CellRow
	{
		private readonly RowSelector rowSelector;

		public DataRow()
		{
		}

		public DataRow(RowSelector rowSelector)
		{
			this.rowSelector = rowSelector;
		}

		protected DataRow(DataRow template) : base(template)
		{
			rowSelector = template.rowSelector;
		}

		protected override Row CreateInstance()
		{
			return new DataRow(this);
		}

		public RowSelector RowSelector
		{
			get { return rowSelector; }
		}
	}

	/// <summary>The header row that shows the columns' titles.</summary>
	public class ColumnManagerRow : CellRow
	{
		public ColumnManagerRow()
		{
		}

		/// <summary>Whether the user may drag the headings to reorder the columns.</summary>
		public bool AllowColumnReorder
		{
			get { return GridControl == null || GridControl.AllowColumnReorder; }
			set
			{
				allowColumnReorder = value;
				if (GridControl != null)
					GridControl.AllowColumnReorder = value;
			}
		}

		private bool allowColumnReorder = true;

		/// <summary>When the splitter after the fixed columns shows (the view here draws none).</summary>
		public ShowFixedColumnSplitter ShowFixedColumnSplitter { get; set; } = ShowFixedColumnSplitter.WhenFixedColumnsExist;

		internal override void SetGridControl(GridControl grid)
		{
			base.SetGridControl(grid);
			if (grid != null)
				grid.AllowColumnReorder = allowColumnReorder;
		}

		protected ColumnManagerRow(ColumnManagerRow template) : base(template)
		{
		}

		protected override Row CreateInstance()
		{
			return new ColumnManagerRow(this);
		}

		protected override Cell CreateCell(Column parentColumn)
		{
			return new ColumnManagerCell(parentColumn);
		}
	}

	/// <summary>A row that shows a text.</summary>
	public class TextRow : Row
	{
		public TextRow()
		{
		}

		public TextRow(string text)
		{
			Text = text;
		}

		protected TextRow(TextRow template) : base(template)
		{
			Text = template.Text;
		}

		public string Text { get; set; }

		protected override Row CreateInstance()
		{
			return new TextRow(this);
		}
	}

	/// <summary>The header row of a group: shows the group's title.</summary>
	public class GroupManagerRow : TextRow
	{
		public GroupManagerRow()
		{
		}

		protected GroupManagerRow(GroupManagerRow template) : base(template)
		{
			TitleFormat = template.TitleFormat;
		}

		/// <summary>The group title's format; %GroupTitle% and %DataRowCount% stand for the group's key and its number of data rows.</summary>
		public string TitleFormat { get; set; }

		protected override Row CreateInstance()
		{
			return new GroupManagerRow(this);
		}
	}

	/// <summary>The row that shows by which columns the rows are grouped.</summary>
	public class GroupByRow : TextRow
	{
		public GroupByRow()
		{
		}

		protected GroupByRow(GroupByRow template) : base(template)
		{
		}

		protected override Row CreateInstance()
		{
			return new GroupByRow(this);
		}
	}

	/// <summary>The selector at the left of a row.</summary>
	public class RowSelector : VisualGridElement
	{
	}

	/// <summary>A vertical strip of the grid (the row selector pane, the fixed-column splitter, a group's margin).</summary>
	public class GridStrip : VisualGridElement
	{
		private int width;

		internal GridStrip(int width, bool visible)
		{
			this.width = width;
			Visible = visible;
		}

		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				Invalidate();
			}
		}
	}

	/// <summary>A group of rows with its header rows.</summary>
	public class Group : VisualGridElement
	{
		private readonly RowList headerRows = new RowList();
		private readonly GridStrip sideMargin = new GridStrip(0, false);

		public string GroupBy { get; set; }

		public RowList HeaderRows
		{
			get { return headerRows; }
		}

		public GridStrip SideMargin
		{
			get { return sideMargin; }
		}
	}

	/// <summary>The grid whose rows the control shows (here: the master grid only).</summary>
	public class DetailGrid : GridElement
	{
		internal DetailGrid()
		{
		}

		/// <summary>The grid's columns (those of the grid control: the master grid is the only one here).</summary>
		public ColumnList Columns
		{
			get { return GridControl == null ? null : GridControl.Columns; }
		}

		/// <summary>Lays the grid's rows and columns out anew.</summary>
		public void UpdateRectangles()
		{
			if (GridControl != null)
				GridControl.UpdateView();
		}
	}

	/// <summary>A list of elements of one kind.</summary>
	public class GridElementList<T> : IEnumerable<T>, IEnumerable where T : class
	{
		internal readonly List<T> Items = new List<T>();

		public int Count
		{
			get { return Items.Count; }
		}

		public T this[int index]
		{
			get { return Items[index]; }
		}

		public int IndexOf(T item)
		{
			return Items.IndexOf(item);
		}

		public bool Contains(T item)
		{
			return Items.Contains(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}

	public class CellList : GridElementList<Cell>
	{
		/// <summary>The cell under the column of that field name (or title).</summary>
		public Cell this[string fieldName]
		{
			get
			{
				foreach (Cell cell in Items)
				{
					if (cell.ParentColumn != null && (cell.ParentColumn.FieldName == fieldName || cell.ParentColumn.Title == fieldName))
						return cell;
				}
				return null;
			}
		}

		/// <summary>Adds a cell (the designer adds a row's cells, then binds them by field name).</summary>
		public void Add(Cell cell)
		{
			Items.Add(cell);
		}
	}

	/// <summary>A list of rows the application fills (header and footer rows).</summary>
	public class RowList : GridElementList<Row>
	{
		private GridControl grid;

		internal RowList()
		{
		}

		internal RowList(GridControl grid)
		{
			this.grid = grid;
		}

		public void Add(Row row)
		{
			Items.Add(row);
			if (grid != null)
				grid.AttachRow(row);
		}

		public void Remove(Row row)
		{
			if (Items.Remove(row) && grid != null)
				grid.UpdateView();
		}

		public void Clear()
		{
			Items.Clear();
			if (grid != null)
				grid.UpdateView();
		}
	}
}

namespace Xceed.Grid.Collections
{
	/// <summary>The grid's data rows.</summary>
	public class ReadOnlyDataRowList : GridElementList<DataRow>
	{
		internal ReadOnlyDataRowList()
		{
		}

		internal ReadOnlyDataRowList(IEnumerable<DataRow> rows)
		{
			Items.AddRange(rows);
		}
	}
}
