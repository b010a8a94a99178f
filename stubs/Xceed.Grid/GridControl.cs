// Stand-in for Xceed.Grid (Xceed Grid for WinForms): the grid control. Its columns, rows and cells are
// kept here as Xceed's model; a WinForms DataGridView inside shows them and takes the user's edits.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Xceed.Grid.Collections;

namespace Xceed.Grid
{
	/// <summary>The grid's columns.</summary>
	public class ColumnList : GridElementList<Column>
	{
		private readonly GridControl grid;

		internal ColumnList(GridControl grid)
		{
			this.grid = grid;
		}

		/// <summary>The column of that field name (null if none).</summary>
		public Column this[string fieldName]
		{
			get
			{
				foreach (Column column in Items)
					if (column.FieldName == fieldName)
						return column;
				return null;
			}
		}

		/// <summary>The index of the column of that field name (-1 if none).</summary>
		public int IndexOf(string fieldName)
		{
			for (int i = 0; i < Items.Count; i++)
				if (Items[i].FieldName == fieldName)
					return i;
			return -1;
		}

		public void Add(Column column)
		{
			Insert(Items.Count, column);
		}

		public void Insert(int index, Column column)
		{
			Items.Insert(index, column);
			grid.AttachColumn(column, index);
		}

		public bool Contains(string fieldName)
		{
			return this[fieldName] != null;
		}

		public void Remove(Column column)
		{
			int index = Items.IndexOf(column);
			if (index < 0)
				return;
			Items.RemoveAt(index);
			grid.DetachColumn(column, index);
		}
	}

	/// <summary>The columns the rows are sorted by, first to last.</summary>
	public class SortedColumnList : GridElementList<Column>
	{
		private readonly GridControl grid;

		internal SortedColumnList(GridControl grid)
		{
			this.grid = grid;
		}

		public void Add(Column column)
		{
			Items.Add(column);
			if (column.SortDirection == SortDirection.None)
				column.SortDirection = SortDirection.Ascending;
			grid.Sort();
		}

		public void AddRange(Column[] columns)
		{
			foreach (Column column in columns)
				Add(column);
		}

		public void Clear()
		{
			Items.Clear();
			grid.Sort();
		}
	}

	/// <summary>The grid's data rows.</summary>
	public class DataRowList : ReadOnlyDataRowList
	{
		private readonly GridControl grid;

		internal DataRowList(GridControl grid)
		{
			this.grid = grid;
		}

		/// <summary>Adds a row made from the grid's DataRowTemplate, being edited (EndEdit ends that).</summary>
		public DataRow AddNew()
		{
			return grid.AddDataRow();
		}

		public void Clear()
		{
			grid.ClearDataRows();
		}
	}

	/// <summary>The selected rows.</summary>
	public class SelectedRowList : GridElementList<Row>
	{
		private readonly GridControl grid;

		internal SelectedRowList(GridControl grid)
		{
			this.grid = grid;
		}

		public void Add(Row row)
		{
			if (!Items.Contains(row))
			{
				Items.Add(row);
				grid.UpdateSelection();
			}
		}

		public void Remove(Row row)
		{
			if (Items.Remove(row))
				grid.UpdateSelection();
		}

		public void Clear()
		{
			Items.Clear();
			grid.UpdateSelection();
		}

		public void CopyTo(Array array, int index)
		{
			((System.Collections.ICollection)Items).CopyTo(array, index);
		}
	}

	/// <summary>The grid's groups (or group templates).</summary>
	public class GroupList : GridElementList<Group>
	{
		private readonly GridControl grid;

		internal GroupList(GridControl grid)
		{
			this.grid = grid;
		}

		public void Add(Group group)
		{
			Items.Add(group);
			group.SetGridControl(grid);
			grid.GroupingChanged();
		}

		public void Remove(Group group)
		{
			if (Items.Remove(group))
				grid.GroupingChanged();
		}

		public void Clear()
		{
			Items.Clear();
			grid.GroupingChanged();
		}
	}

	/// <summary>
	/// Shows rows of cells under columns. Rows are made from DataRowTemplate (DataRows.AddNew);
	/// the fixed header rows (e.g. a ColumnManagerRow) give the column headings.
	/// </summary>
	public class GridControl : Control, ISupportInitialize
	{
		private readonly DataGridView view = new DataGridView();
		private readonly ColumnList columns;
		private readonly DataRowList dataRows;
		private readonly SelectedRowList selectedRows;
		private readonly SortedColumnList sortedColumns;
		private readonly RowList fixedHeaderRows;
		private readonly RowList fixedFooterRows;
		private readonly RowList headerRows;
		private readonly RowList footerRows;
		private readonly GroupList groups;
		private readonly GroupList groupTemplates;
		private readonly GridStrip rowSelectorPane = new GridStrip(12, false);
		private readonly GridStrip fixedColumnSplitter = new GridStrip(4, false);
		private readonly DetailGrid masterGrid = new DetailGrid();
		private readonly List<DataRow> shownRows = new List<DataRow>();
		private readonly List<Column> shownColumns = new List<Column>();
		private DataRow dataRowTemplate = new DataRow();
		private int batchInitialization;
		private bool updatingView;
		private bool readOnly;
		private Cell editedCell;
		private Cell hoveredCell;
		private BorderStyle borderStyle = BorderStyle.Fixed3D;
		private int errorBlinkRate = 250;
		private Cell errorCell;

		public GridControl()
		{
			columns = new ColumnList(this);
			dataRows = new DataRowList(this);
			selectedRows = new SelectedRowList(this);
			sortedColumns = new SortedColumnList(this);
			fixedHeaderRows = new RowList(this);
			fixedFooterRows = new RowList(this);
			headerRows = new RowList(this);
			footerRows = new RowList(this);
			groups = new GroupList(this);
			groupTemplates = new GroupList(this);
			masterGrid.SetGridControl(this);
			rowSelectorPane.SetGridControl(this);
			fixedColumnSplitter.SetGridControl(this);

			view.Dock = DockStyle.Fill;
			view.AllowUserToAddRows = false;
			view.AllowUserToDeleteRows = false;
			view.AllowUserToResizeRows = false;
			view.RowHeadersVisible = false;
			view.ColumnHeadersVisible = false;
			view.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			view.BorderStyle = BorderStyle.None;
			view.CellBeginEdit += new DataGridViewCellCancelEventHandler(view_CellBeginEdit);
			view.CellValidating += new DataGridViewCellValidatingEventHandler(view_CellValidating);
			view.CellEndEdit += new DataGridViewCellEventHandler(view_CellEndEdit);
			view.SelectionChanged += new EventHandler(view_SelectionChanged);
			view.CellMouseEnter += new DataGridViewCellEventHandler(view_CellMouseEnter);
			view.CurrentCellChanged += new EventHandler(view_CurrentCellChanged);
			view.CellClick += new DataGridViewCellEventHandler(view_CellClick);
			view.CellMouseLeave += new DataGridViewCellEventHandler(view_CellMouseLeave);
			view.CellFormatting += new DataGridViewCellFormattingEventHandler(view_CellFormatting);
			view.CellPainting += new DataGridViewCellPaintingEventHandler(view_CellPainting);
			view.ColumnWidthChanged += new DataGridViewColumnEventHandler(view_ColumnWidthChanged);
			view.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(view_ColumnHeaderMouseClick);
			Controls.Add(view);
			// The grid's own scroll bars, found by their type names; they follow the view's.
			Controls.Add(new WinHorizontalScrollBar { Visible = false });
			// In this stub both bars stay hidden and nothing ever moves them, so scrolling is done
			// only by the DataGridView's own bars; in Xceed these are the grid's visible scroll
			// bars.
			Controls.Add(new WinVerticalScrollBar { Visible = false });
		}

		protected override Size DefaultSize
		{
			get { return new Size(240, 150); }
		}

		#region Model

		public ColumnList Columns
		{
			get { return columns; }
		}

		public DataRowList DataRows
		{
			get { return dataRows; }
		}

		public SelectedRowList SelectedRows
		{
			get { return selectedRows; }
		}

		public SortedColumnList SortedColumns
		{
			get { return sortedColumns; }
		}

		/// <summary>One row or several can be selected (None: none).</summary>
		[DefaultValue(SelectionMode.MultiExtended)]
		public SelectionMode SelectionMode
		{
			// In this stub only MultiExtended or One reads back: setting None or MultiSimple comes
			// back as One or MultiExtended, and None still lets one row be selected. Xceed's
			// property keeps the value that was set.
			get { return view.MultiSelect ? SelectionMode.MultiExtended : SelectionMode.One; }
			set { view.MultiSelect = value == SelectionMode.MultiExtended || value == SelectionMode.MultiSimple; }
		}

		/// <summary>A click on a cell opens its editor at once.</summary>
		[DefaultValue(false)]
		public bool SingleClickEdit
		{
			get { return view.EditMode == DataGridViewEditMode.EditOnEnter; }
			set { view.EditMode = value ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2; }
		}

		/// <summary>The colours of the selected rows.</summary>
		public Color SelectionBackColor
		{
			get { return view.DefaultCellStyle.SelectionBackColor; }
			set { view.DefaultCellStyle.SelectionBackColor = value; }
		}

		public Color SelectionForeColor
		{
			get { return view.DefaultCellStyle.SelectionForeColor; }
			set { view.DefaultCellStyle.SelectionForeColor = value; }
		}

		internal bool AllowColumnReorder
		{
			get { return view.AllowUserToOrderColumns; }
			set { view.AllowUserToOrderColumns = value; }
		}

		/// <summary>Sorts the rows into their groups anew.</summary>
		public void UpdateGrouping()
		{
			GroupingChanged();
		}

		internal void ScrollIntoView(Row row)
		{
			int r = shownRows.IndexOf(row as DataRow);
			if (r >= 0 && r < view.Rows.Count)
				view.FirstDisplayedScrollingRowIndex = r;
		}

		/// <summary>The colours a cell with an invalid value is shown in.</summary>
		public Color ErrorBackColor { get; set; } = Color.FromArgb(255, 255, 128);

		public Color ErrorForeColor { get; set; } = SystemColors.WindowText;

		/// <summary>How fast (ms) the error sign blinks.</summary>
		[DefaultValue(250)]
		public int ErrorBlinkRate
		{
			get { return errorBlinkRate; }
			set { errorBlinkRate = value; }
		}

		public RowList FixedHeaderRows
		{
			get { return fixedHeaderRows; }
		}

		public RowList FixedFooterRows
		{
			get { return fixedFooterRows; }
		}

		public RowList HeaderRows
		{
			get { return headerRows; }
		}

		public RowList FooterRows
		{
			get { return footerRows; }
		}

		public GroupList Groups
		{
			get { return groups; }
		}

		public GroupList GroupTemplates
		{
			get { return groupTemplates; }
		}

		public GridStrip RowSelectorPane
		{
			get { return rowSelectorPane; }
		}

		public GridStrip FixedColumnSplitter
		{
			get { return fixedColumnSplitter; }
		}

		/// <summary>The grid whose rows are shown (the master grid).</summary>
		[Browsable(false)]
		public DetailGrid CurrentGrid
		{
			get { return masterGrid; }
		}

		/// <summary>The row every new data row is made from.</summary>
		public DataRow DataRowTemplate
		{
			get { return dataRowTemplate; }
			set
			{
				dataRowTemplate = value ?? new DataRow();
				dataRowTemplate.SetGridControl(this);
				dataRowTemplate.BindTemplateCells(columns);
			}
		}

		[DefaultValue(UIVirtualizationMode.Rows)]
		public UIVirtualizationMode UIVirtualizationMode { get; set; } = UIVirtualizationMode.Rows;

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				UpdateView();
			}
		}

		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set
			{
				borderStyle = value;
				view.BorderStyle = value;
			}
		}

		/// <summary>The cell with the focus.</summary>
		[Browsable(false)]
		public Cell CurrentCell
		{
			get
			{
				DataGridViewCell current = view.CurrentCell;
				if (current == null || current.RowIndex < 0 || current.RowIndex >= shownRows.Count || current.ColumnIndex >= shownColumns.Count)
					return null;
				return shownRows[current.RowIndex].Cells[shownColumns[current.ColumnIndex].Index];
			}
		}

		[Browsable(false)]
		public Row CurrentRow
		{
			get
			{
				Cell cell = CurrentCell;
				return cell != null ? cell.ParentRow : null;
			}
			set
			{
				// Moves the focus to the row's first shown cell.
				int rowIndex = value == null ? -1 : shownRows.IndexOf(value as DataRow);
				if (rowIndex < 0 || shownColumns.Count == 0)
					view.CurrentCell = null;
				else
					view.CurrentCell = view.Rows[rowIndex].Cells[0];
			}
		}

		/// <summary>Raised when the focus moves to another row.</summary>
		public event EventHandler CurrentRowChanged;

		/// <summary>True between BeginInit and EndInit.</summary>
		[Browsable(false)]
		public bool InBatchInitialization
		{
			get { return batchInitialization > 0; }
		}

		public virtual void BeginInit()
		{
			batchInitialization++;
		}

		public virtual void EndInit()
		{
			if (batchInitialization > 0)
				batchInitialization--;
			if (batchInitialization == 0)
			{
				dataRowTemplate.BindTemplateCells(columns);
				UpdateView();
			}
		}

		/// <summary>Takes out every column, row and group.</summary>
		public void Clear()
		{
			BeginInit();
			try
			{
				ClearDataRows();
				for (int i = columns.Count - 1; i >= 0; i--)
					columns.Remove(columns[i]);
				fixedHeaderRows.Clear();
				fixedFooterRows.Clear();
				headerRows.Clear();
				footerRows.Clear();
				groups.Clear();
				groupTemplates.Clear();
			}
			finally
			{
				EndInit();
			}
		}

		/// <summary>The data rows in the order they are shown.</summary>
		public ReadOnlyDataRowList GetSortedDataRows(bool recursive)
		{
			// The recursive argument is ignored in this stub, which only ever sorts its own data
			// rows; in Xceed, true also takes in the rows of detail grids.
			return new ReadOnlyDataRowList(SortedRows());
		}

		/// <summary>The cell under a point of the grid (null if none).</summary>
		public VisualGridElement GetVisualGridElementAtPoint(Point point)
		{
			Point viewPoint = view.PointToClient(PointToScreen(point));
			DataGridView.HitTestInfo hit = view.HitTest(viewPoint.X, viewPoint.Y);
			if (hit.ColumnIndex < 0 || hit.ColumnIndex >= shownColumns.Count)
				return null;
			if (hit.Type == DataGridViewHitTestType.ColumnHeader)
				return shownColumns[hit.ColumnIndex];
			if (hit.RowIndex >= 0 && hit.RowIndex < shownRows.Count)
				return shownRows[hit.RowIndex].Cells[shownColumns[hit.ColumnIndex].Index];
			return null;
		}

		#endregion

		#region Events of the model

		protected virtual void OnColumnAdded(ColumnAddedEventArgs e)
		{
		}

		protected virtual void OnColumnRemoved(ColumnRemovedEventArgs e)
		{
		}

		protected virtual void OnAddingDataRow(AddingDataRowEventArgs e)
		{
		}

		protected virtual void OnDataRowsChanged(EventArgs e)
		{
		}

		protected virtual void OnGroupingUpdated(EventArgs e)
		{
		}

		protected virtual void OnSorted(EventArgs e)
		{
		}

		#endregion

		#region Keeping the model

		internal void AttachColumn(Column column, int index)
		{
			column.SetGridControl(this);
			dataRowTemplate.BindTemplateCells(columns);
			OnColumnAdded(new ColumnAddedEventArgs(column));
			UpdateView();
		}

		internal void DetachColumn(Column column, int index)
		{
			column.SetGridControl(null);
			OnColumnRemoved(new ColumnRemovedEventArgs(column));
			UpdateView();
		}

		internal void AttachRow(Row row)
		{
			row.SetGridControl(this);
			UpdateView();
		}

		internal DataRow AddDataRow()
		{
			DataRow row = (DataRow)dataRowTemplate.NewInstance();
			row.SetGridControl(this);
			row.EnsureCells(dataRowTemplate);
			OnAddingDataRow(new AddingDataRowEventArgs(row));
			dataRows.Items.Add(row);
			row.BeginEdit();
			OnDataRowsChanged(EventArgs.Empty);
			UpdateView();
			return row;
		}

		internal void RemoveRow(Row row)
		{
			DataRow dataRow = row as DataRow;
			if (dataRow != null && dataRows.Items.Remove(dataRow))
			{
				selectedRows.Items.Remove(dataRow);
				dataRow.SetGridControl(null);
				OnDataRowsChanged(EventArgs.Empty);
			}
			else
			{
				fixedHeaderRows.Items.Remove(row);
				fixedFooterRows.Items.Remove(row);
				headerRows.Items.Remove(row);
				footerRows.Items.Remove(row);
			}
			UpdateView();
		}

		internal void ClearDataRows()
		{
			foreach (DataRow row in dataRows.Items)
				row.SetGridControl(null);
			dataRows.Items.Clear();
			selectedRows.Items.Clear();
			OnDataRowsChanged(EventArgs.Empty);
			UpdateView();
		}

		/// <summary>
		/// In this stub groups are only stored, and a change just raises OnGroupingUpdated and
		/// rebuilds the view, so data rows are never put under group headers; Xceed shows each data
		/// row under its group's header row.
		/// </summary>
		internal void GroupingChanged()
		{
			OnGroupingUpdated(EventArgs.Empty);
			UpdateView();
		}

		internal void Sort()
		{
			UpdateView();
			OnSorted(EventArgs.Empty);
		}

		private IEnumerable<Row> AllFixedRows()
		{
			foreach (Row row in fixedHeaderRows)
				yield return row;
			foreach (Row row in headerRows)
				yield return row;
			foreach (Row row in footerRows)
				yield return row;
			foreach (Row row in fixedFooterRows)
				yield return row;
		}

		/// <summary>The data rows ordered by the columns' sort directions (stable).</summary>
		private List<DataRow> SortedRows()
		{
			List<DataRow> rows = new List<DataRow>(dataRows.Items);
			List<Column> sortColumns = new List<Column>();
			foreach (Column column in sortedColumns)
				if (column.SortDirection != SortDirection.None && column.GridControl == this)
					sortColumns.Add(column);
			foreach (Column column in columns)
				if (column.SortDirection != SortDirection.None && !sortColumns.Contains(column))
					sortColumns.Add(column);
			if (sortColumns.Count == 0)
				return rows;
			List<KeyValuePair<int, DataRow>> indexed = new List<KeyValuePair<int, DataRow>>();
			for (int i = 0; i < rows.Count; i++)
				indexed.Add(new KeyValuePair<int, DataRow>(i, rows[i]));
			indexed.Sort((a, b) =>
			{
				foreach (Column column in sortColumns)
				{
					object x = a.Value.Cells[column.Index].Value, y = b.Value.Cells[column.Index].Value;
					int result = column.DataComparer != null ? column.DataComparer.Compare(x, y) : Compare(x, y);
					if (result != 0)
						return column.SortDirection == SortDirection.Descending ? -result : result;
				}
				return a.Key.CompareTo(b.Key);
			});
			rows.Clear();
			foreach (KeyValuePair<int, DataRow> pair in indexed)
				rows.Add(pair.Value);
			return rows;
		}

		private static int Compare(object a, object b)
		{
			if (a == null || a == DBNull.Value)
				return b == null || b == DBNull.Value ? 0 : -1;
			if (b == null || b == DBNull.Value)
				return 1;
			IComparable comparable = a as IComparable;
			if (comparable != null && a.GetType() == b.GetType())
				return comparable.CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
		}

		#endregion

		#region Showing the model in the DataGridView

		/// <summary>Shows the columns and rows anew (deferred while in batch initialization).</summary>
		internal void UpdateView()
		{
			if (InBatchInitialization || updatingView || IsDisposed)
				return;
			updatingView = true;
			try
			{
				view.SuspendLayout();
				view.Rows.Clear();
				view.Columns.Clear();
				shownColumns.Clear();
				foreach (Column column in columns)
					if (column.Visible)
						shownColumns.Add(column);
				shownColumns.Sort((a, b) => a.VisibleIndex != b.VisibleIndex ? a.VisibleIndex.CompareTo(b.VisibleIndex) : a.Index.CompareTo(b.Index));
				foreach (Column column in shownColumns)
				{
					DataGridViewTextBoxColumn viewColumn = new DataGridViewTextBoxColumn();
					viewColumn.HeaderText = column.Title;
					viewColumn.Width = Math.Max(column.Width, viewColumn.MinimumWidth);
					viewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
					viewColumn.HeaderCell.SortGlyphDirection = column.SortDirection == SortDirection.Ascending ? SortOrder.Ascending
						: column.SortDirection == SortDirection.Descending ? SortOrder.Descending : SortOrder.None;
					view.Columns.Add(viewColumn);
				}
				// In this stub header and footer rows are never shown as rows: a visible
				// ColumnManagerRow among the fixed header rows only turns on the DataGridView's
				// column headings, and header or footer rows of any other kind, such as text rows,
				// show nothing. Xceed draws each of these rows above or below the data rows.
				bool headings = false;
				foreach (Row row in fixedHeaderRows)
					headings |= row is ColumnManagerRow && row.Visible;
				view.ColumnHeadersVisible = headings && shownColumns.Count > 0;
				shownRows.Clear();
				foreach (DataRow row in SortedRows())
					if (row.Visible)
						shownRows.Add(row);
				for (int r = 0; r < shownRows.Count; r++)
				{
					DataRow row = shownRows[r];
					object[] values = new object[shownColumns.Count];
					for (int c = 0; c < shownColumns.Count; c++)
						values[c] = row.Cells[shownColumns[c].Index].GetDisplayText();
					int index = view.Rows.Add(values);
					view.Rows[index].Height = Math.Max(row.Height, 4);
					for (int c = 0; c < shownColumns.Count; c++)
						view.Rows[index].Cells[c].ReadOnly = row.Cells[shownColumns[c].Index].ReadOnly;
				}
				UpdateSelectionCore();
				view.ResumeLayout();
			}
			finally
			{
				updatingView = false;
			}
		}

		/// <summary>An element changed: its cell (or everything) is shown anew.</summary>
		internal void InvalidateElement(GridElement element)
		{
			Cell cell = element as Cell;
			if (cell != null && cell.ParentRow is DataRow && !updatingView && !InBatchInitialization)
			{
				int r = shownRows.IndexOf((DataRow)cell.ParentRow);
				int c = shownColumns.IndexOf(cell.ParentColumn);
				if (r >= 0 && c >= 0 && r < view.Rows.Count && c < view.Columns.Count)
				{
					if (cell != editedCell)
						view.Rows[r].Cells[c].Value = cell.GetDisplayText();
					view.Rows[r].Cells[c].ReadOnly = cell.ReadOnly;
					view.InvalidateCell(c, r);
				}
				return;
			}
			if (element is Cell || element is Row || element is Column)
				UpdateView();
			else
				view.Invalidate();
		}

		internal Rectangle GetElementBounds(GridElement element)
		{
			Rectangle bounds = Rectangle.Empty;
			Cell cell = element as Cell;
			if (cell != null && cell.ParentRow is DataRow)
			{
				int r = shownRows.IndexOf((DataRow)cell.ParentRow);
				int c = shownColumns.IndexOf(cell.ParentColumn);
				if (r >= 0 && c >= 0)
					bounds = view.GetCellDisplayRectangle(c, r, false);
			}
			else if (element is DataRow)
			{
				int r = shownRows.IndexOf((DataRow)element);
				if (r >= 0)
					bounds = view.GetRowDisplayRectangle(r, false);
			}
			else if (element is Column)
			{
				int c = shownColumns.IndexOf((Column)element);
				if (c >= 0)
					bounds = view.GetColumnDisplayRectangle(c, false);
			}
			bounds.Offset(view.Location);
			return bounds;
		}

		internal void UpdateSelection()
		{
			if (!updatingView)
				UpdateSelectionCore();
		}

		private void UpdateSelectionCore()
		{
			bool wasUpdating = updatingView;
			updatingView = true;
			try
			{
				view.ClearSelection();
				foreach (Row row in selectedRows)
				{
					int r = shownRows.IndexOf(row as DataRow);
					if (r >= 0 && r < view.Rows.Count)
						view.Rows[r].Selected = true;
				}
			}
			finally
			{
				updatingView = wasUpdating;
			}
		}

		internal bool IsEditing(Cell cell)
		{
			return editedCell == cell;
		}

		/// <summary>Writes the open editor's value into its cell.</summary>
		internal void CommitEdit()
		{
			if (editedCell != null && view.IsCurrentCellInEditMode)
				view.EndEdit();
		}

		internal void CancelEditing()
		{
			if (editedCell != null && view.IsCurrentCellInEditMode)
				view.CancelEdit();
			editedCell = null;
		}

		private Cell CellAt(int rowIndex, int columnIndex)
		{
			if (rowIndex < 0 || rowIndex >= shownRows.Count || columnIndex < 0 || columnIndex >= shownColumns.Count)
				return null;
			return shownRows[rowIndex].Cells[shownColumns[columnIndex].Index];
		}

		private void view_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || cell.ReadOnly || !cell.CanBeCurrent)
			{
				e.Cancel = true;
				return;
			}
			editedCell = cell;
			((CellRow)cell.ParentRow).BeginEdit();
		}

		/// <summary>
		/// The edited text, converted to the column's data type, is offered to the cell's
		/// LeavingEdit handlers (which may keep the editor open); text the type does not take is
		/// reported through ValidationError and keeps the editor open, unless a handler cancels
		/// the edit.
		/// </summary>
		private void view_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			Cell cell = editedCell;
			if (cell == null || !view.IsCurrentCellInEditMode)
				return;
			object text = e.FormattedValue;
			Type type = cell.ParentColumn != null ? cell.ParentColumn.DataType : typeof(object);
			object value;
			try
			{
				if (text == null || type == typeof(object) || type == typeof(string))
					value = text;
				else if (text is string && ((string)text).Length == 0 && !type.IsValueType)
					value = null;
				else
					value = TypeDescriptor.GetConverter(type).ConvertFrom(null, CultureInfo.CurrentCulture, text);
			}
			catch (Exception ex)
			{
				CellValidationErrorEventArgs error = new CellValidationErrorEventArgs(text, ex);
				cell.RaiseValidationError(error);
				if (error.CancelEdit)
				{
					view.CancelEdit();
					return;
				}
				errorCell = cell;
				view.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = ErrorBackColor;
				view.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = ErrorForeColor;
				e.Cancel = true;
				return;
			}
			LeavingEditEventArgs leaving = new LeavingEditEventArgs(value);
			cell.RaiseLeavingEdit(leaving);
			if (leaving.Cancel)
			{
				e.Cancel = true;
				return;
			}
			pendingValue = leaving.NewValue;
			hasPendingValue = true;
		}

		/// <summary>The accepted value goes into the cell.</summary>
		private void view_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			Cell cell = editedCell;
			editedCell = null;
			if (cell == null)
				return;
			if (errorCell == cell)
			{
				view.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Empty;
				view.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Empty;
				errorCell = null;
			}
			if (hasPendingValue)
				cell.Value = pendingValue;
			hasPendingValue = false;
			pendingValue = null;
			view.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = cell.GetDisplayText();
			((CellRow)cell.ParentRow).EndEdit();
		}

		private object pendingValue;
		private bool hasPendingValue;

		private void view_SelectionChanged(object sender, EventArgs e)
		{
			if (updatingView)
				return;
			selectedRows.Items.Clear();
			foreach (DataGridViewRow viewRow in view.SelectedRows)
				if (viewRow.Index >= 0 && viewRow.Index < shownRows.Count)
					selectedRows.Items.Add(shownRows[viewRow.Index]);
		}

		private Row lastCurrentRow;

		private void view_CurrentCellChanged(object sender, EventArgs e)
		{
			Row current = CurrentRow;
			if (current == lastCurrentRow)
				return;
			lastCurrentRow = current;
			if (CurrentRowChanged != null)
				CurrentRowChanged(this, EventArgs.Empty);
		}

		private void view_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			Cell cell = e.RowIndex < 0 ? null : CellAt(e.RowIndex, e.ColumnIndex);
			if (cell != null)
				cell.RaiseClick(EventArgs.Empty);
		}

		private void view_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			Cell cell = e.RowIndex < 0 ? null : CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null && e.RowIndex < 0 && e.ColumnIndex >= 0 && e.ColumnIndex < shownColumns.Count)
			{
				foreach (Row row in fixedHeaderRows)
					if (row is ColumnManagerRow)
						cell = ((CellRow)row).Cells[shownColumns[e.ColumnIndex].Index];
			}
			if (hoveredCell != null && hoveredCell != cell)
				hoveredCell.SetMouseOver(false);
			hoveredCell = cell;
			if (cell != null)
				cell.SetMouseOver(true);
			if (e.RowIndex >= 0)
				view.InvalidateCell(e.ColumnIndex, e.RowIndex);
		}

		private void view_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			if (hoveredCell != null)
			{
				hoveredCell.SetMouseOver(false);
				hoveredCell = null;
			}
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
				view.InvalidateCell(e.ColumnIndex, e.RowIndex);
		}

		/// <summary>Each cell is shown with its own colours, font and alignment.</summary>
		private void view_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null)
				return;
			StatelessVisualGridElementStyle style = cell.GetDisplayVisualStyle(cell.IsMouseOver ? VisualGridElementState.Hot : VisualGridElementState.Idle);
			view.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = cell.ErrorDescription ?? string.Empty;
			e.CellStyle.BackColor = style.BackColor;
			e.CellStyle.ForeColor = style.ForeColor;
			if (style.Font != null)
				e.CellStyle.Font = style.Font;
			e.CellStyle.WrapMode = cell.WordWrap ? DataGridViewTriState.True : DataGridViewTriState.False;
			switch (cell.HorizontalAlignment)
			{
				case HorizontalAlignment.Center: e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; break;
				case HorizontalAlignment.Right: e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight; break;
				default: e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft; break;
			}
		}

		/// <summary>A cell with a viewer is painted by its viewer.</summary>
		private void view_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || cell.CellViewerManager == null || cell == editedCell)
				return;
			e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
			Rectangle content = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);
			GraphicsState state = e.Graphics.Save();
			try
			{
				e.Graphics.SetClip(content);
				cell.CellViewerManager.PaintCell(cell, new GridPaintEventArgs(e.Graphics, content));
			}
			finally
			{
				e.Graphics.Restore(state);
			}
			e.Handled = true;
		}

		private void view_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (!updatingView && e.Column.Index < shownColumns.Count)
			{
				updatingView = true;
				try
				{
					shownColumns[e.Column.Index].Width = e.Column.Width;
				}
				finally
				{
					updatingView = false;
				}
			}
		}

		/// <summary>Clicking a heading sorts by that column (ascending, then descending).</summary>
		private void view_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.ColumnIndex >= shownColumns.Count)
				return;
			Column column = shownColumns[e.ColumnIndex];
			if (!column.CanBeSorted)
				return;
			SortDirection direction = column.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
			foreach (Column other in columns)
				if (other != column)
					other.SortDirection = SortDirection.None;
			column.SortDirection = direction;
		}

		#endregion
	}

	/// <summary>The grid's horizontal scroll bar.</summary>
	public class WinHorizontalScrollBar : HScrollBar
	{
	}

	/// <summary>The grid's vertical scroll bar.</summary>
	public class WinVerticalScrollBar : VScrollBar
	{
	}
}
