/*
 * Wraps a DevExpress grid and its view in a user control that exposes simpler properties, column
 * setup and events of its own. Callers add columns with AddColumn, bind rows through DataSource,
 * and then read or focus rows by row object or by data source index. The constructor subscribes to
 * the view's events. Each handler repackages the view's data into the argument types from the
 * Classes namespace and raises the matching public event. For style and validation, it then copies
 * the subscriber's values back into the view. Column names carry the gridCol prefix, which the
 * cell-changed handler strips to recover the field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using IxmeLix.GridControl.Classes;


namespace IxmeLix.GridControl.Controls.Grid
{
	public partial class DataGridControl : UserControl
	{
		//Properties
		//##########

		[DefaultValue(true)]
		public bool AllowSort
		{
			get { return gridDataView.OptionsCustomization.AllowSort; }
			set { gridDataView.OptionsCustomization.AllowSort = value; }
		}

		public object DataSource
		{
			get { return gridData.DataSource; }
			set { gridData.DataSource = value; }
		}

		[DefaultValue(true)]
		public bool FindPanelVisible
		{
			get
			{
				return gridDataView.OptionsFind.AlwaysVisible;
			}
			set
			{
				gridDataView.OptionsFind.AlwaysVisible = value;
			}
		}

		public int HeaderRowHeight
		{
			get
			{
				return gridDataView.ColumnPanelRowHeight;
			}
			set
			{
				gridDataView.ColumnPanelRowHeight = value;
			}
		}

		/// <summary>
		/// Reads and writes the same view option as ShowHeader.
		/// </summary>
		public bool HeaderVisible
		{
			get { return gridDataView.OptionsView.ShowColumnHeaders; }
			set { gridDataView.OptionsView.ShowColumnHeaders = value; }
		}

		/// <summary>
		/// Read only by the RowStyle handler, which bolds the focused row while this is true.
		/// </summary>
		private bool m_HighlightSelectedRow = true;

		[DefaultValue(true)]
		public bool HighlightSelectedRow
		{
			get 
			{
				return m_HighlightSelectedRow;
			}
			set
			{
				m_HighlightSelectedRow = value;
			}
		}


		[DefaultValue(typeof(Color),"")]
		public Color RowBackColor
		{
			get
			{
				return gridDataView.Appearance.Row.BackColor;
			}
			set
			{
				gridDataView.Appearance.Row.BackColor = value;
			}
		}

		public int RowCount
		{
			get
			{
				return gridDataView.DataRowCount;
			}
		}

		public int RowHeight
		{
			get
			{
				return gridDataView.RowHeight;
			}
			set
			{
				gridDataView.RowHeight = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return gridDataView.OptionsBehavior.ReadOnly;
			}
			set
			{
				gridDataView.OptionsBehavior.ReadOnly = value;
			}
		}

		/// <summary>
		/// Null when no row is focused, since the focused handle then has no row.
		/// </summary>
		public object SelectedRow
		{
			get
			{
				return gridDataView.GetRow(gridDataView.FocusedRowHandle);
			}
		}
		/// <summary>
		/// Returns the row's index in the data source, not its displayed position. After sorting,
		/// the two can differ.
		/// </summary>
		public int SelectedRowIndex
		{
			get
			{
                return gridDataView.GetDataSourceRowIndex(gridDataView.FocusedRowHandle);
             }
		}

		[DefaultValue(false)]
		public bool ShowFooter
		{
			get { return gridDataView.OptionsView.ShowFooter; }
			set { gridDataView.OptionsView.ShowFooter = value; }
		}

		[DefaultValue(true)]
		public bool ShowHeader
		{
			get { return gridDataView.OptionsView.ShowColumnHeaders; }
			set { gridDataView.OptionsView.ShowColumnHeaders = value; }
		}

		public DevExpress.XtraGrid.Views.Grid.GridView DataView
		{
			get
			{
				return gridDataView;
			}
		}

		//Variables
		private string CCOLNAMEPREFIX = "gridCol";

		//Methods
		//#######

		public DataGridControl()
		{
			// The handlers must be attached after InitializeComponent, because gridDataView is
			// only created there.
			InitializeComponent();

			gridDataView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(gridDataView_RowStyle);
			gridDataView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(gridDataView_RowCellStyle);
			gridDataView.CellValueChanged += new CellValueChangedEventHandler(gridDataView_CellValueChanged);
			gridDataView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridDataView_FocusedRowChanged);
			gridDataView.DoubleClick += new EventHandler(gridDataView_DoubleClick);
			gridDataView.ValidateRow += new ValidateRowEventHandler(gridDataView_ValidateRow);
			gridDataView.MouseDown += new MouseEventHandler(gridDataView_MouseDown);
		}

		public event EventHandler<DataGridControlButtonClickArgs> ButtonClick;
		public event EventHandler<DataGridControlCellStyleEventArgs> CellStyle;
		public event EventHandler<DataGridControlRowStyleEventArgs> RowStyle;
		public event EventHandler<DataGridControlFocusedRowChangedEventArgs> FocusedRowChanged;
		public event EventHandler<DataGridControlCellChangedEventArgs> Changed;
		public event EventHandler<DataGridControlRowValidateEventArgs> ValidateRow;
		/// <summary>
		/// Raised with the view's own MouseEventArgs, so the coordinates are those the grid view
		/// reports.
		/// </summary>
		public event EventHandler<MouseEventArgs> MouseDown;

		public void AddColumn(DataGridControlColumnDescription columndesc)
		{
			// The column is added first, so when there is no field name, Count - 1 is this
			// column's own index. For example, with two existing columns the new one is named
			// gridCol2. With field name Price, the name is gridColPrice.
			DevExpress.XtraGrid.Columns.GridColumn colData = gridDataView.Columns.Add();
			if (!string.IsNullOrEmpty(columndesc.FieldName))
			{
				colData.Name = CCOLNAMEPREFIX + columndesc.FieldName;
			}
			else
			{
				colData.Name = CCOLNAMEPREFIX + (gridDataView.Columns.Count - 1).ToString();
			}
			colData.FieldName = columndesc.FieldName;

			if (columndesc.BackColor != System.Drawing.Color.Empty)
			{
				colData.AppearanceCell.BackColor = columndesc.BackColor;
			}

			if (columndesc.Caption != null)
			{
				colData.Caption = columndesc.Caption;
			}
			else
			{
				colData.Caption = columndesc.FieldName;
			}
			if (columndesc.Tooltip != null)
			{
				colData.ToolTip = columndesc.Tooltip;
			}

			// A positive width also fixes the column, so users can no longer resize it.
			if (columndesc.Width > 0)
			{
				colData.Width = columndesc.Width;
				colData.OptionsColumn.FixedWidth = true;
			}

			if (columndesc.MinWidth > 0)
			{
				colData.MinWidth = columndesc.MinWidth;
			}

			switch (columndesc.CellType)
			{
				case enumGridCellType.Button:
					DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnEdit = new RepositoryItemButtonEdit();
					btnEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
					btnEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(RepositoryItemButtonEdit_ButtonClick);
					// The field name is stored on the button so the click handler can report which
					// column was pressed.
					btnEdit.Buttons[0].Tag = columndesc.FieldName;
					if (columndesc.ButtonImage != null)
					{
						btnEdit.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
						btnEdit.Buttons[0].Image = columndesc.ButtonImage;
					}

					gridData.RepositoryItems.Add(btnEdit);
					// This option applies to the whole view, so after one button or combo column
					// every column shows its editor buttons at all times.
					gridDataView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;

					colData.ColumnEdit = btnEdit;
					break;
				case enumGridCellType.ComboBox:
					RepositoryItemComboBox combo = new RepositoryItemComboBox();
					if (columndesc.ComboItemList != null)
					{
						combo.Items.AddRange(columndesc.ComboItemList);
					}

					gridData.RepositoryItems.Add(combo);
					gridDataView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;

					colData.ColumnEdit = combo;
					break;
				case enumGridCellType.Checkbox:
					RepositoryItemCheckEdit chk = new RepositoryItemCheckEdit();

					// Posting on every change commits a checkbox value as soon as it is clicked,
					// rather than when the cell loses focus.
					chk.EditValueChanged += new EventHandler(Chk_EditValueChanged);

					gridData.RepositoryItems.Add(chk);
					colData.ColumnEdit = chk;
					break;
				case enumGridCellType.Picture:
					RepositoryItemImageEdit pic = new RepositoryItemImageEdit();
 					colData.ColumnEdit = pic;
					break;
			}

			// When ReadOnly is false, nothing is set here, so the grid's editing defaults apply.
			if (columndesc.ReadOnly)
			{
				colData.OptionsColumn.AllowEdit = false;
				colData.OptionsColumn.AllowFocus = false;
				colData.OptionsColumn.ReadOnly = true;
			}

			colData.OptionsColumn.AllowSort = columndesc.AllowSort ? DefaultBoolean.True : DefaultBoolean.False;

			colData.AppearanceCell.TextOptions.HAlignment = columndesc.HorizontalAlignment;

			// Relies on enumCellFormatType matching the DevExpress FormatType numbers one for one.
			colData.DisplayFormat.FormatType = (DevExpress.Utils.FormatType)columndesc.FormatType;
			colData.DisplayFormat.FormatString = columndesc.Format;

			colData.Visible = true;
		}

		public DataGridHOverInfo GetMouseHOverInfo(Point location)
		{
			// The location must be in the grid's client coordinates, as CalcHitInfo expects.
			GridHitInfo hitInfo = gridDataView.CalcHitInfo(location);

			object row = null;
			string fieldname = "";

			if (hitInfo.RowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
			{
				row = gridDataView.GetRow(hitInfo.RowHandle);
			}

			if (hitInfo.Column != null)
			{
				fieldname = hitInfo.Column.FieldName;
			}

			return new DataGridHOverInfo(row, fieldname);
		}

		/// <summary>
		/// The column is looked up by field name through the view's Columns indexer. An empty
		/// caption becomes one space, so the header is left blank instead of showing a default
		/// text.
		/// </summary>
		public void SetColumnCaption(string fieldname, string caption)
		{
			if (string.IsNullOrEmpty(caption))
			{
				caption = " ";
			}

			gridDataView.Columns[fieldname].Caption = caption;
		}
		public string GetColumnCaption(string fieldname)
		{
			return gridDataView.Columns[fieldname].Caption;
		}

		public void SetColumnVisible(string fieldname, bool visible)
		{
			gridDataView.Columns[fieldname].Visible = visible;
		}
		public bool GetColumnVisible(string fieldname)
		{
			return gridDataView.Columns[fieldname].Visible;
		}

		public void SetColumnWidth(string fieldname, int width)
		{
			gridDataView.Columns[fieldname].Width = width;
		}
		public int GetColumnWidth(string fieldname)
		{
			return gridDataView.Columns[fieldname].Width;
		}

		private void Chk_EditValueChanged(object sender, EventArgs e)
		{
			gridDataView.PostEditor();
		}

		/// <summary>
		/// Makes the grid reload its rows from the current DataSource.
		/// </summary>
		public void RefreshDatasource()
		{
			gridData.RefreshDataSource();
		}

		/// <summary>
		/// A negative rowindex, the default, refreshes the focused row. Any other value is a data
		/// source index that GetRowHandle maps to its current handle. For example, RefreshRow()
		/// redraws the focused row, and RefreshRow(3) redraws the fourth source row wherever it is
		/// shown.
		/// </summary>
		public void RefreshRow(int rowindex = -1)
		{
			int rowhandle = 0;
			if (rowindex < 0)
			{
				rowhandle = gridDataView.FocusedRowHandle;
			}
			else
			{
				rowhandle = gridDataView.GetRowHandle(rowindex);
			}

			gridDataView.RefreshRow(rowhandle);
		}

		/// <summary>
		/// Uses each i as a row handle, so the rows are checked in their displayed order and the
		/// first one whose Equals matches gets focus. A null argument or no match leaves the focus
		/// as it was.
		/// </summary>
		public void SelectRow(object rowobject)
		{
			if (rowobject != null)
			{
				for (int i = 0; i < gridDataView.DataRowCount; i++)
				{
					if (rowobject.Equals(gridDataView.GetRow(i)))
					{
						gridDataView.FocusedRowHandle = i;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Returns rows in the view's current displayed order, not source order. Each row is cast
		/// to T, so a row of another type makes the cast throw.
		/// </summary>
		public List<T> GetSortedRowList<T>()
		{
			List<T> rows = new List<T>();

			for (int i = 0; i < gridDataView.DataRowCount; i++)
			{
				rows.Add((T)gridDataView.GetRow(i));
			}

			return rows;
		}

		/// <summary>
		/// rowindex is a data source index, mapped to the handle of the row's current position.
		/// </summary>
		public void SelectRow(int rowindex)
		{
			gridDataView.FocusedRowHandle = int.MinValue; //Necessary to make the selection shown as WORKAROUND if no row is already selected

			gridDataView.FocusedRowHandle = gridDataView.GetRowHandle(rowindex);
		}

		/// <summary>
		/// Sorting is always cleared first, so an index outside 0 to Count - 1 just leaves the grid
		/// unsorted. For example, SetSort(-1, true) removes any sort.
		/// </summary>
		public void SetSort(int columnindex, bool ascending)
		{
			gridDataView.ClearSorting();

			if (columnindex >= 0 && columnindex < gridDataView.Columns.Count)
			{
				gridDataView.Columns[columnindex].SortOrder = ascending ? DevExpress.Data.ColumnSortOrder.Ascending : DevExpress.Data.ColumnSortOrder.Descending;
			}
		}

		/// <summary>
		/// Commits the value in the active cell editor to the data source, such as before saving.
		/// </summary>
		public void WriteOutstandingChanges()
		{
			gridDataView.PostEditor();
		}

		/// <summary>
		/// Copies the control's font to every appearance of the view, so all rows, headers and
		/// panels follow the control's Font.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			foreach (DevExpress.Utils.AppearanceObject appearance in gridDataView.Appearance)
			{
				appearance.Font = this.Font;
			}
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			//Backcolor setzen, damit die rechte und untere Einrückung passt
			gridData.BackColor = this.BackColor;
			// The Empty appearance covers the area below the last row, so it follows the same
			// color.
			gridDataView.Appearance.Empty.BackColor = this.BackColor;
		}

		//Event-Handlers
		//##############

		private void gridDataView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			EventHandler<DataGridControlCellChangedEventArgs> handler = Changed;

			if (handler != null)
			{
				// Removing the prefix gives back the field name for columns named from one. For a
				// column with no field name, it gives the index text instead, for example 2 for
				// gridCol2.
				DataGridControlCellChangedEventArgs args = new DataGridControlCellChangedEventArgs(e.Column.Name.Substring(CCOLNAMEPREFIX.Length), e.Column.AbsoluteIndex, gridDataView.GetRow(e.RowHandle), e.Value);
				handler(this, args);
			}
		}

		private void gridDataView_ValidateRow(object sender, ValidateRowEventArgs e)
		{
			EventHandler<DataGridControlRowValidateEventArgs> handler = ValidateRow;

			if (handler != null)
			{
				DataGridControlRowValidateEventArgs args = new DataGridControlRowValidateEventArgs(gridDataView.GetRow(e.RowHandle));
				handler(this, args);

				// The result is copied back only when a subscriber exists. Otherwise the view's
				// default validation stands.
				e.Valid = args.Valid;
				e.ErrorText = args.ErrorText;
			}
		}

		private void gridDataView_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e); // Bubble-up Event
		}

		private void gridDataView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			EventHandler<DataGridControlFocusedRowChangedEventArgs> handler = FocusedRowChanged;

			if (handler != null)
			{
				handler(this, new DataGridControlFocusedRowChangedEventArgs(gridDataView.GetRow(e.FocusedRowHandle)));
			}
		}

		private void gridDataView_MouseDown(object sender, MouseEventArgs e)
		{
			// Bubble-Up Event
			EventHandler<MouseEventArgs> handler = MouseDown;

			if (handler != null)
			{
				handler(this, e); 
			}
		}

		private void gridDataView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
		{
			EventHandler<DataGridControlCellStyleEventArgs> handler = CellStyle;

			if (handler != null)
			{ //Style über den Event-Handler definieren
				// ColumnName here is the column's full Name as set by AddColumn, with the gridCol
				// prefix still on it.
				DataGridControlCellStyleEventArgs args = new DataGridControlCellStyleEventArgs(e.Column.Name, e.Column.AbsoluteIndex, gridDataView.GetRow(e.RowHandle), e.Appearance.BackColor, e.Appearance.Font);
				handler(this, args);

				e.Appearance.BackColor = args.BackColor;
				e.Appearance.Font = args.Font;
			}
		}

		private void gridDataView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
		{
			// The bold font is applied before the RowStyle event, so a subscriber receives it in
			// args.Font and can keep or replace it.
			if (m_HighlightSelectedRow && e.RowHandle == gridDataView.FocusedRowHandle)
			{
				e.Appearance.Font = new Font(e.Appearance.Font.FontFamily, e.Appearance.Font.Size, FontStyle.Bold);
			}

			EventHandler<DataGridControlRowStyleEventArgs> handler = RowStyle;

			if (handler != null)
			{ //Style über den Event-Handler definieren
				DataGridControlRowStyleEventArgs args = new DataGridControlRowStyleEventArgs(gridDataView.GetRow(e.RowHandle), e.Appearance.BackColor, e.Appearance.ForeColor, e.Appearance.Font);
				handler(this, args);

				e.Appearance.ForeColor = args.ForeColor;
				e.Appearance.BackColor = args.BackColor;
				e.Appearance.Font = args.Font;
			}
		}

		private void RepositoryItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			EventHandler<DataGridControlButtonClickArgs> handler = ButtonClick;

			if (handler != null)
			{
				string columnname = "";
				// The column name is taken from the editor's Tag if it has one, and otherwise from
				// the pressed button's Tag, which AddColumn set to the field name.
				ButtonEdit editor = sender as ButtonEdit;
				if (editor != null && editor.Tag != null)
				{
					columnname = editor.Tag.ToString();
				}
				else if (e.Button != null && e.Button.Tag != null)
				{
					columnname = e.Button.Tag.ToString();
				}

				// The row reported is the focused row, which is the row whose button was pressed
				// once the grid has moved focus to it.
				handler(this, new DataGridControlButtonClickArgs(this.SelectedRow, columnname));
			}

		}
	}
}
