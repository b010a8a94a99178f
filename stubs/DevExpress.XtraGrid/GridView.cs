// Stand-in for DevExpress.XtraGrid's views (DevExpress, not served by any registry): GridView
// shows the rows of the bound list in its grid control's DataGridView (virtual mode), sorted by
// the columns' sort orders and filtered by the find panel's text. A row handle is the row's
// position in that shown order. Only the members IxmeLix.GridControl (023) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
	public enum ScrollVisibility
	{
		Auto = 0,
		Always = 1,
		Never = 2
	}

	public enum ShowButtonModeEnum
	{
		Default = 0,
		ShowAlways = 1,
		ShowForFocusedCell = 2,
		ShowForFocusedRow = 3,
		ShowOnlyInEditor = 4
	}

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowhandle, GridColumn column, object value)
		{
			RowHandle = rowhandle;
			Column = column;
			Value = value;
		}

		public int RowHandle { get; private set; }

		public GridColumn Column { get; private set; }

		public object Value { get; private set; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevfocusedrowhandle, int focusedrowhandle)
		{
			PrevFocusedRowHandle = prevfocusedrowhandle;
			FocusedRowHandle = focusedrowhandle;
		}

		public int PrevFocusedRowHandle { get; private set; }

		public int FocusedRowHandle { get; private set; }
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class ValidateRowEventArgs : EventArgs
	{
		public ValidateRowEventArgs(int rowhandle, object row)
		{
			RowHandle = rowhandle;
			Row = row;
		}

		public int RowHandle { get; private set; }

		public object Row { get; private set; }

		public bool Valid { get; set; } = true;

		public string ErrorText { get; set; } = "";
	}

	public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

	public abstract class BaseView : Component, ISupportInitialize
	{
		private GridControl m_GridControl;

		public event EventHandler DoubleClick;

		public event MouseEventHandler MouseDown;

		public string Name { get; set; } = "";

		public GridControl GridControl
		{
			get { return m_GridControl; }
			set
			{
				if (m_GridControl != value)
				{
					m_GridControl = value;
					if (value != null)
					{
						value.MainView = this;
						Attach(value);
					}
				}
			}
		}

		internal abstract void Attach(GridControl grid);

		internal abstract void SetDataSource(object datasource);

		internal abstract void RefreshData();

		protected void RaiseDoubleClick(EventArgs e)
		{
			DoubleClick?.Invoke(this, e);
		}

		protected void RaiseMouseDown(MouseEventArgs e)
		{
			MouseDown?.Invoke(this, e);
		}

		/// <summary>
		/// This stub does nothing between BeginInit and EndInit, unlike DevExpress views, which
		/// hold back layout and data updates until EndInit.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public class GridHitInfo
	{
		internal GridHitInfo(int rowhandle, GridColumn column)
		{
			RowHandle = rowhandle;
			Column = column;
		}

		public int RowHandle { get; private set; }

		public GridColumn Column { get; private set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;

	public enum DrawFocusRectStyle
	{
		None = 0,
		CellFocus = 1,
		RowFocus = 2
	}

	[Flags]
	public enum ScrollStyleFlags
	{
		None = 0,
		LiveVertScroll = 1,
		LiveHorzScroll = 2
	}

	public class RowStyleEventArgs : EventArgs
	{
		public RowStyleEventArgs(int rowhandle, AppearanceObject appearance)
		{
			RowHandle = rowhandle;
			Appearance = appearance;
		}

		public int RowHandle { get; private set; }

		public AppearanceObject Appearance { get; private set; }
	}

	public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

	public class RowCellStyleEventArgs : EventArgs
	{
		public RowCellStyleEventArgs(int rowhandle, GridColumn column, AppearanceObject appearance)
		{
			RowHandle = rowhandle;
			Column = column;
			Appearance = appearance;
		}

		public int RowHandle { get; private set; }

		public GridColumn Column { get; private set; }

		public AppearanceObject Appearance { get; private set; }
	}

	public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

	/// <summary>
	/// The option groups of a grid view; a setting that changes the shown grid is applied at once.
	/// </summary>
	public partial class GridViewOptions
	{
		private readonly GridView m_View;
		private bool m_AlwaysVisible;
		private bool m_ShowColumnHeaders = true;
		private bool m_ReadOnly;

		/// <summary>
		/// Every option group of a view is a separate instance of this one class. Only the
		/// properties the view reads from a given group reach the grid: ReadOnly from
		/// OptionsBehavior, ShowColumnHeaders from OptionsView, AlwaysVisible from OptionsFind,
		/// UseTabKey from OptionsNavigation and EnableAppearanceFocusedRow from OptionsSelection. A
		/// value set on any other group is kept but ignored.
		/// </summary>
		internal GridViewOptions(GridView view)
		{
			m_View = view;
		}

		// OptionsCustomization
		public bool AllowSort { get; set; } = true;

		/// <summary>
		/// AllowFilter is stored but never read in this stub, whereas in DevExpress it controls
		/// whether columns offer filtering.
		/// </summary>
		public bool AllowFilter { get; set; } = true;

		// OptionsFind
		public bool AlwaysVisible
		{
			get { return m_AlwaysVisible; }
			set { m_AlwaysVisible = value; m_View.ApplyOptions(); }
		}

		// OptionsView
		public bool ShowColumnHeaders
		{
			get { return m_ShowColumnHeaders; }
			set { m_ShowColumnHeaders = value; m_View.ApplyOptions(); }
		}

		/// <summary>
		/// ShowFooter, ShowGroupPanel, ShowIndicator and ShowButtonMode are only stored in this
		/// stub. In DevExpress they show the footer, the group panel and the row indicator, and
		/// choose when editor buttons appear.
		/// </summary>
		public bool ShowFooter { get; set; }

		public bool ShowGroupPanel { get; set; } = true;

		public bool ShowIndicator { get; set; } = true;

		public ShowButtonModeEnum ShowButtonMode { get; set; }

		// OptionsBehavior
		public bool ReadOnly
		{
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; m_View.ApplyOptions(); }
		}

		// OptionsDetail, OptionsMenu, OptionsNavigation, OptionsSelection
		public bool EnableMasterViewMode { get; set; } = true;

		public bool EnableColumnMenu { get; set; } = true;

		public bool UseTabKey { get; set; } = true;

		public bool EnableAppearanceFocusedCell { get; set; } = true;

		public bool EnableAppearanceFocusedRow { get; set; } = true;

		public bool EnableAppearanceHideSelection { get; set; } = true;
	}

	/// <summary>
	/// The appearances of a grid view's parts.
	/// </summary>
	public class GridViewAppearances : IEnumerable<AppearanceObject>
	{
		internal GridViewAppearances(EventHandler changed)
		{
			foreach (AppearanceObject appearance in this)
			{
				appearance.Changed += changed;
			}
		}

		public AppearanceObject Row { get; } = new AppearanceObject();

		public AppearanceObject Empty { get; } = new AppearanceObject();

		public AppearanceObject EvenRow { get; } = new AppearanceObject();

		public AppearanceObject OddRow { get; } = new AppearanceObject();

		public AppearanceObject FooterPanel { get; } = new AppearanceObject();

		public AppearanceObject HeaderPanel { get; } = new AppearanceObject();

		public IEnumerator<AppearanceObject> GetEnumerator()
		{
			return new List<AppearanceObject> { Row, Empty, EvenRow, OddRow, FooterPanel, HeaderPanel }.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public partial class GridView : BaseView
	{
		private DataGridView m_Grid;
		private TextBox m_FindBox;
		private IList m_List;
		private List<object> m_Rows = new List<object>();
		private int m_FocusedRowHandle = GridControl.InvalidRowHandle;
		private bool m_SettingFocus;
		private bool m_Pushed;
		private int m_ModifiedRowHandle = GridControl.InvalidRowHandle;
		private int m_ColumnPanelRowHeight;
		private int m_RowHeight;

		public GridView()
		{
			Columns = new GridColumnCollection(this);
			OptionsCustomization = new GridViewOptions(this);
			OptionsFind = new GridViewOptions(this);
			OptionsView = new GridViewOptions(this);
			OptionsBehavior = new GridViewOptions(this);
			OptionsDetail = new GridViewOptions(this);
			OptionsMenu = new GridViewOptions(this);
			OptionsNavigation = new GridViewOptions(this);
			OptionsSelection = new GridViewOptions(this);
			Appearance = new GridViewAppearances((s, e) => ApplyOptions());
		}

		public event RowStyleEventHandler RowStyle;

		public event RowCellStyleEventHandler RowCellStyle;

		public event CellValueChangedEventHandler CellValueChanged;

		public event FocusedRowChangedEventHandler FocusedRowChanged;

		public event ValidateRowEventHandler ValidateRow;

		public GridColumnCollection Columns { get; private set; }

		public GridViewOptions OptionsCustomization { get; private set; }

		public GridViewOptions OptionsFind { get; private set; }

		public GridViewOptions OptionsView { get; private set; }

		public GridViewOptions OptionsBehavior { get; private set; }

		public GridViewOptions OptionsDetail { get; private set; }

		public GridViewOptions OptionsMenu { get; private set; }

		public GridViewOptions OptionsNavigation { get; private set; }

		public GridViewOptions OptionsSelection { get; private set; }

		public GridViewAppearances Appearance { get; private set; }

		public BorderStyles BorderStyle { get; set; }

		/// <summary>
		/// FixedLineWidth, FocusRectStyle, HorzScrollVisibility and ScrollStyle are kept but have
		/// no effect in this stub. DevExpress uses them to draw fixed-column lines and the focus
		/// rectangle and to drive scrolling.
		/// </summary>
		public int FixedLineWidth { get; set; }

		public DrawFocusRectStyle FocusRectStyle { get; set; }

		public ScrollVisibility HorzScrollVisibility { get; set; }

		public ScrollStyleFlags ScrollStyle { get; set; }

		public int ColumnPanelRowHeight
		{
			get { return m_ColumnPanelRowHeight; }
			set { m_ColumnPanelRowHeight = value; ApplyOptions(); }
		}

		public int RowHeight
		{
			get { return m_RowHeight; }
			set { m_RowHeight = value; ApplyOptions(); }
		}

		/// <summary>
		/// Number of shown rows.
		/// </summary>
		public int DataRowCount
		{
			get { return m_Rows.Count; }
		}

		public int FocusedRowHandle
		{
			get { return m_FocusedRowHandle; }
			set
			{
				int handle = IsValidHandle(value) ? value : GridControl.InvalidRowHandle;
				if (m_Grid != null)
				{
					DataGridViewColumn column = m_Grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
					m_SettingFocus = true;
					try
					{
						m_Grid.CurrentCell = handle >= 0 && column != null ? m_Grid[column.Index, handle] : null;
					}
					catch (InvalidOperationException)
					{
						// the grid refuses to move its current cell (an edit that cannot end)
					}
					finally
					{
						m_SettingFocus = false;
					}
				}
				SetFocusedRow(handle);
			}
		}

		/// <summary>
		/// The row object of a handle, null for no row.
		/// </summary>
		public object GetRow(int rowhandle)
		{
			return IsValidHandle(rowhandle) ? m_Rows[rowhandle] : null;
		}

		/// <summary>
		/// The handle of the row at the given index of the bound list.
		/// </summary>
		public int GetRowHandle(int datasourceindex)
		{
			if (m_List == null || datasourceindex < 0 || datasourceindex >= m_List.Count)
			{
				return GridControl.InvalidRowHandle;
			}
			int handle = m_Rows.IndexOf(m_List[datasourceindex]);
			return handle >= 0 ? handle : GridControl.InvalidRowHandle;
		}

		/// <summary>
		/// The index in the bound list of the row a handle shows, -1 for no row.
		/// </summary>
		public int GetDataSourceRowIndex(int rowhandle)
		{
			return IsValidHandle(rowhandle) && m_List != null ? m_List.IndexOf(m_Rows[rowhandle]) : -1;
		}

		public GridHitInfo CalcHitInfo(Point location)
		{
			if (m_Grid == null)
			{
				return new GridHitInfo(GridControl.InvalidRowHandle, null);
			}
			DataGridView.HitTestInfo hit = m_Grid.HitTest(location.X, location.Y);
			int rowhandle = hit.RowIndex >= 0 ? hit.RowIndex : GridControl.InvalidRowHandle;
			return new GridHitInfo(rowhandle, hit.ColumnIndex >= 0 ? ColumnOf(m_Grid.Columns[hit.ColumnIndex]) : null);
		}

		public void RefreshRow(int rowhandle)
		{
			if (m_Grid != null && IsValidHandle(rowhandle))
			{
				m_Grid.InvalidateRow(rowhandle);
			}
		}

		public void ClearSorting()
		{
			foreach (GridColumn column in Columns)
			{
				if (column.SortOrder != ColumnSortOrder.None)
				{
					column.SortOrder = ColumnSortOrder.None;
				}
			}
		}

		/// <summary>
		/// Writes the value being edited into the row.
		/// </summary>
		public void PostEditor()
		{
			if (m_Grid == null || m_Grid.CurrentCell == null || !m_Grid.IsCurrentCellInEditMode)
			{
				return;
			}
			DataGridViewCell cell = m_Grid.CurrentCell;
			object formatted = cell is IDataGridViewEditingCell editingcell ? editingcell.EditingCellFormattedValue : (m_Grid.EditingControl as IDataGridViewEditingControl)?.EditingControlFormattedValue;
			m_Pushed = false;
			if (m_Grid.IsCurrentCellDirty)
			{
				m_Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
			// A grid that does not hand the edited value on (Mono's) gets it pushed here.
			if (!m_Pushed && formatted != null)
			{
				object value = cell.ParseFormattedValue(formatted, cell.InheritedStyle, null, null);
				if (!Equals(value, GetValue(GetRow(cell.RowIndex), ColumnOf(m_Grid.Columns[cell.ColumnIndex]))))
				{
					PushValue(cell.RowIndex, cell.ColumnIndex, value);
				}
			}
		}

		internal override void Attach(GridControl grid)
		{
			m_Grid = grid.Grid;
			m_FindBox = new TextBox { Dock = DockStyle.Top, Visible = false };
			m_FindBox.TextChanged += (s, e) => RefreshData();
			grid.Controls.Add(m_FindBox);
			m_Grid.CellValueNeeded += Grid_CellValueNeeded;
			m_Grid.CellValuePushed += Grid_CellValuePushed;
			m_Grid.CellFormatting += Grid_CellFormatting;
			m_Grid.CurrentCellChanged += (s, e) =>
			{
				if (!m_SettingFocus && m_Grid.CurrentCell != null)
				{
					SetFocusedRow(m_Grid.CurrentCell.RowIndex);
				}
			};
			m_Grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
			m_Grid.CellContentClick += Grid_CellContentClick;
			m_Grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
			m_Grid.ColumnWidthChanged += (s, e) => ColumnOf(e.Column)?.SyncWidth();
			m_Grid.RowValidating += Grid_RowValidating;
			m_Grid.DataError += (s, e) => e.ThrowException = false;
			m_Grid.DoubleClick += (s, e) => RaiseDoubleClick(e);
			m_Grid.MouseDown += (s, e) => RaiseMouseDown(e);
			foreach (GridColumn column in Columns)
			{
				ReplaceColumn(column);
			}
			ApplyOptions();
			SetDataSource(grid.DataSource);
		}

		internal override void SetDataSource(object datasource)
		{
			if (m_List is INotifyCollectionChanged oldnotify)
			{
				oldnotify.CollectionChanged -= List_CollectionChanged;
			}
			if (m_List is IBindingList oldbinding)
			{
				oldbinding.ListChanged -= List_ListChanged;
			}
			m_List = datasource is IListSource source ? source.GetList() : datasource as IList;
			if (m_List is INotifyCollectionChanged notify)
			{
				notify.CollectionChanged += List_CollectionChanged;
			}
			else if (m_List is IBindingList binding)
			{
				binding.ListChanged += List_ListChanged;
			}
			RefreshData();
		}

		/// <summary>
		/// Reads the bound list again: filters it by the find text, sorts it by the sorted columns
		/// and shows the result; the focused row object stays focused.
		/// </summary>
		internal override void RefreshData()
		{
			object focused = GetRow(m_FocusedRowHandle);
			IEnumerable<object> rows = m_List != null ? m_List.Cast<object>() : Enumerable.Empty<object>();
			string find = m_FindBox != null && m_FindBox.Visible ? m_FindBox.Text.Trim() : "";
			if (find != "")
			{
				rows = rows.Where(row => Columns.Any(c => c.Visible && Convert.ToString(GetValue(row, c), CultureInfo.CurrentCulture).IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0));
			}
			foreach (GridColumn column in Columns.Where(c => c.SortOrder != ColumnSortOrder.None))
			{
				GridColumn sortcolumn = column;
				IComparer<object> comparer = Comparer<object>.Create(CompareValues);
				IOrderedEnumerable<object> ordered = rows as IOrderedEnumerable<object>;
				if (sortcolumn.SortOrder == ColumnSortOrder.Ascending)
				{
					rows = ordered == null ? rows.OrderBy(r => GetValue(r, sortcolumn), comparer) : ordered.ThenBy(r => GetValue(r, sortcolumn), comparer);
				}
				else
				{
					rows = ordered == null ? rows.OrderByDescending(r => GetValue(r, sortcolumn), comparer) : ordered.ThenByDescending(r => GetValue(r, sortcolumn), comparer);
				}
			}
			m_Rows = rows.ToList();

			if (m_Grid == null || m_Grid.Columns.Count == 0)
			{
				return;
			}
			foreach (GridColumn column in Columns)
			{
				column.GridColumnView.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : column.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
			}
			if (m_Grid.RowCount != m_Rows.Count)
			{
				m_Grid.RowCount = m_Rows.Count;
			}
			m_Grid.Invalidate();
			FocusedRowHandle = focused != null ? m_Rows.IndexOf(focused) : GridControl.InvalidRowHandle;
		}

		/// <summary>
		/// Puts the column's DataGridView column (new after an editor change) into the grid at the
		/// column's position.
		/// </summary>
		internal void ReplaceColumn(GridColumn column)
		{
			if (m_Grid == null)
			{
				return;
			}
			int index = Columns.IndexOf(column);
			// A DataGridView column that no column shows any more (its editor changed) goes.
			for (int i = m_Grid.Columns.Count - 1; i >= 0; i--)
			{
				if (ColumnOf(m_Grid.Columns[i]) == null)
				{
					m_Grid.Columns.RemoveAt(i);
				}
			}
			if (!m_Grid.Columns.Contains(column.GridColumnView))
			{
				m_Grid.Columns.Insert(Math.Min(index, m_Grid.Columns.Count), column.GridColumnView);
			}
			if (m_Grid.Columns.Count == 1)
			{
				RefreshData();
			}
		}

		internal void ApplyOptions()
		{
			if (m_Grid == null)
			{
				return;
			}
			m_Grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
			m_Grid.ReadOnly = OptionsBehavior.ReadOnly;
			m_Grid.StandardTab = !OptionsNavigation.UseTabKey;
			// Row headers are always hidden here, whatever OptionsView.ShowIndicator says.
			// DevExpress shows its row indicator column when that option is true, which is its
			// default.
			m_Grid.RowHeadersVisible = false;
			m_Grid.BorderStyle = BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
			if (m_ColumnPanelRowHeight > 0)
			{
				m_Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
				m_Grid.ColumnHeadersHeight = m_ColumnPanelRowHeight;
			}
			if (m_RowHeight > 0)
			{
				m_Grid.RowTemplate.Height = m_RowHeight;
			}
			if (IsOpaque(Appearance.Empty.BackColor))
			{
				m_Grid.BackgroundColor = Appearance.Empty.BackColor;
			}
			if (IsOpaque(Appearance.Row.BackColor))
			{
				m_Grid.DefaultCellStyle.BackColor = Appearance.Row.BackColor;
			}
			m_Grid.DefaultCellStyle.Font = Appearance.Row.Font;
			m_Grid.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
			m_Grid.ColumnHeadersDefaultCellStyle.WrapMode = Appearance.HeaderPanel.TextOptions.WordWrap == WordWrap.Wrap ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
			if (m_FindBox != null && m_FindBox.Visible != OptionsFind.AlwaysVisible)
			{
				m_FindBox.Visible = OptionsFind.AlwaysVisible;
				RefreshData();
			}
		}

		private bool IsValidHandle(int rowhandle)
		{
			return rowhandle >= 0 && rowhandle < m_Rows.Count;
		}

		private GridColumn ColumnOf(DataGridViewColumn gridcolumn)
		{
			return Columns.Find(c => c.GridColumnView == gridcolumn);
		}

		private static bool IsOpaque(Color color)
		{
			return color != Color.Empty && color.A == 255;
		}

		private object GetValue(object row, GridColumn column)
		{
			if (row != null && column.UnboundType != UnboundColumnType.Bound)
			{
				return GetUnboundValue(row, column);
			}
			if (row == null || string.IsNullOrEmpty(column.FieldName))
			{
				return null;
			}
			PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(column.FieldName, false);
			return property?.GetValue(row);
		}

		private static int CompareValues(object x, object y)
		{
			if (x == null || y == null)
			{
				return x == null ? (y == null ? 0 : -1) : 1;
			}
			if (x is string sx && y is string sy)
			{
				return string.Compare(sx, sy, StringComparison.CurrentCulture);
			}
			if (x is IComparable cx && x.GetType() == y.GetType())
			{
				return cx.CompareTo(y);
			}
			return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
		}

		/// <summary>
		/// Makes the row the focused one and tells FocusedRowChanged when it has changed.
		/// </summary>
		private void SetFocusedRow(int handle)
		{
			if (handle != m_FocusedRowHandle)
			{
				int previous = m_FocusedRowHandle;
				m_FocusedRowHandle = handle;
				RefreshRow(previous);
				RefreshRow(handle);
				FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
			}
		}

		private void List_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RefreshData();
		}

		private void List_ListChanged(object sender, ListChangedEventArgs e)
		{
			RefreshData();
		}

		private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			GridColumn column = ColumnOf(m_Grid.Columns[e.ColumnIndex]);
			if (column != null)
			{
				e.Value = GetValue(GetRow(e.RowIndex), column);
			}
		}

		private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			PushValue(e.RowIndex, e.ColumnIndex, e.Value);
		}

		/// <summary>
		/// Writes an edited value into the row's field and tells CellValueChanged.
		/// </summary>
		private void PushValue(int rowhandle, int columnindex, object newvalue)
		{
			m_Pushed = true;
			GridColumn column = ColumnOf(m_Grid.Columns[columnindex]);
			object row = GetRow(rowhandle);
			if (column == null || row == null || string.IsNullOrEmpty(column.FieldName))
			{
				return;
			}
			PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(column.FieldName, false);
			if (property == null || property.IsReadOnly)
			{
				return;
			}
			object value = newvalue is DBNull ? null : newvalue;
			if (value != null && !property.PropertyType.IsInstanceOfType(value))
			{
				value = property.Converter.CanConvertFrom(value.GetType()) ? property.Converter.ConvertFrom(value) : Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType, CultureInfo.CurrentCulture);
			}
			if (Equals(property.GetValue(row), value))
			{
				// an edit that leaves the value as it was changes nothing
				return;
			}
			property.SetValue(row, value);
			m_ModifiedRowHandle = rowhandle;
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowhandle, column, value));
		}

		private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			GridColumn column = e.ColumnIndex >= 0 ? ColumnOf(m_Grid.Columns[e.ColumnIndex]) : null;
			if (column == null || e.RowIndex < 0)
			{
				return;
			}
			if (column.DisplayFormat.FormatType != FormatType.None && !string.IsNullOrEmpty(column.DisplayFormat.FormatString) && e.Value is IFormattable formattable)
			{
				e.Value = formattable.ToString(column.DisplayFormat.FormatString, CultureInfo.CurrentCulture);
				e.FormattingApplied = true;
			}
			AppearanceObject appearance = new AppearanceObject
			{
				BackColor = e.CellStyle.BackColor,
				ForeColor = e.CellStyle.ForeColor,
				Font = e.CellStyle.Font ?? m_Grid.Font
			};
			// The even and odd row appearances apply here as soon as their Options.UseBackColor is
			// set. DevExpress also requires OptionsView.EnableAppearanceEvenRow or
			// EnableAppearanceOddRow. The FooterPanel appearance is never applied by this stub.
			AppearanceObject alternate = e.RowIndex % 2 == 0 ? Appearance.EvenRow : Appearance.OddRow;
			if (alternate.Options.UseBackColor && IsOpaque(alternate.BackColor) && !IsOpaque(column.AppearanceCell.BackColor))
			{
				appearance.BackColor = alternate.BackColor;
			}
			RowStyle?.Invoke(this, new RowStyleEventArgs(e.RowIndex, appearance));
			RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance));
			if (IsOpaque(appearance.BackColor))
			{
				e.CellStyle.BackColor = appearance.BackColor;
			}
			if (appearance.ForeColor != Color.Empty)
			{
				e.CellStyle.ForeColor = appearance.ForeColor;
			}
			e.CellStyle.Font = appearance.Font;
			if (!OptionsSelection.EnableAppearanceFocusedRow)
			{
				e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
				e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
			}
		}

		private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			GridColumn column = m_Grid.CurrentCell != null ? ColumnOf(m_Grid.Columns[m_Grid.CurrentCell.ColumnIndex]) : null;
			if (m_Grid.IsCurrentCellInEditMode && column != null && column.ColumnEdit is RepositoryItemCheckEdit check)
			{
				check.RaiseEditValueChanged(m_Grid);
			}
		}

		private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			GridColumn column = e.ColumnIndex >= 0 ? ColumnOf(m_Grid.Columns[e.ColumnIndex]) : null;
			if (e.RowIndex >= 0 && column != null)
			{
				if (column.ColumnEdit is RepositoryItemCheckEdit check && m_Grid.IsCurrentCellInEditMode)
				{
					// a click on a check box (the only report of it from a grid without dirty state, as Mono's)
					check.RaiseEditValueChanged(m_Grid);
				}
				RaiseCellClick(e.RowIndex, column);
			}
		}

		private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			GridColumn column = ColumnOf(m_Grid.Columns[e.ColumnIndex]);
			if (e.Button != MouseButtons.Left || column == null || !OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False)
			{
				return;
			}
			// A header click always clears the sorting of every other column. DevExpress instead
			// adds the clicked column to the existing sort when Shift is held.
			ColumnSortOrder order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
			foreach (GridColumn other in Columns)
			{
				if (other != column && other.SortOrder != ColumnSortOrder.None)
				{
					other.SortOrder = ColumnSortOrder.None;
				}
			}
			column.SortOrder = order;
		}

		private void Grid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			if (e.RowIndex != m_ModifiedRowHandle || ValidateRow == null)
			{
				return;
			}
			ValidateRowEventArgs args = new ValidateRowEventArgs(e.RowIndex, GetRow(e.RowIndex));
			ValidateRow(this, args);
			m_Grid.Rows[e.RowIndex].ErrorText = args.Valid ? "" : args.ErrorText;
			if (args.Valid)
			{
				m_ModifiedRowHandle = GridControl.InvalidRowHandle;
			}
			else
			{
				e.Cancel = true;
			}
		}
	}
}
