using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;

namespace PnioComm.Gui.Offline.Grid
{
    public partial class DataGridControl : UserControl
    {
        /// <summary>
        /// The prefix joins a field name to form a column Name. The event handlers strip exactly
        /// this many characters to get the field name back, so every column needs the prefix.
        /// </summary>
        public const string CCOLNAMEPREFIX = "gridCol";

        #region Ctor
        public DataGridControl()
        {
            InitializeComponent();

            // Grid events are turned into this control's own events, which pass the bound row
            // object instead of a grid row handle.
            gridDataView.RowStyle += gridDataView_RowStyle;
            gridDataView.RowCellStyle += gridDataView_RowCellStyle;
            gridDataView.CellValueChanged += gridDataView_CellValueChanged;
            gridDataView.FocusedRowChanged += gridDataView_FocusedRowChanged;
            gridDataView.DoubleClick += gridDataView_DoubleClick;
            gridDataView.ValidateRow += gridDataView_ValidateRow;


        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when [button click].
        /// </summary>
        public event EventHandler<DataGridControlButtonClickArgs> ButtonClick;

        /// <summary>
        /// Occurs when [cell styles].
        /// </summary>
        public event EventHandler<DataGridControlCellStyleEventArgs> CellStyle;

        /// <summary>
        /// Occurs when [row styles].
        /// </summary>
        public event EventHandler<DataGridControlRowStyleEventArgs> RowStyle;

        /// <summary>
        /// Occurs when [focused row changed].
        /// </summary>
        public event EventHandler<DataGridControlFocusedRowChangedEventArgs> FocusedRowChanged;

        /// <summary>
        /// Occurs when [changed].
        /// </summary>
        public event EventHandler<DataGridControlCellChangedEventArgs> Changed;

        public event EventHandler<DataGridControlRowValidateEventArgs> ValidateRow;

        #endregion

        #region Properties
        /// <summary>
        /// If true sorting by user is allowed
        /// </summary>
        [DefaultValue(true)]
        public bool AllowSort
        {
            get { return gridDataView.OptionsCustomization.AllowSort; }
            set
            {
                gridDataView.OptionsCustomization.AllowSort = value;
            }
        }

        /// <summary>
        /// Must be a list<T>
        /// </summary>
        public object DataSource
        {
            // The getter returns the grid's DataSource as set, with no copy or wrapping.
            get { return gridData.DataSource; }
            set
            {
                gridData.DataSource = value;
            }
        }

        public GridControl DataGrid
        {
            get
            {
                return gridData;
            }
        }

        public GridView DataView
        {
            get
            {
                return gridDataView;
            }
        }

        [DefaultValue(true)]
        public bool FindPanelVisible
        {
            get { return gridDataView.OptionsFind.AlwaysVisible; }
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

        public bool HeaderVisible
        {
            get { return gridDataView.OptionsView.ShowColumnHeaders; }
            set
            {
                gridDataView.OptionsView.ShowColumnHeaders = value;
            }
        }

        [DefaultValue(true)]
        public bool HighlightSelectedRow
        {
            get { return m_HighlightSelectedRow; }
            set
            {
                m_HighlightSelectedRow = value;
            }
        }
        private bool m_HighlightSelectedRow = true;

        [DefaultValue(typeof(Color), "")]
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

        public object SelectedRow
        {
            get
            {
                // Returns null when no row has focus, because the focused handle is then not a
                // data row.
                return gridDataView.GetRow(gridDataView.FocusedRowHandle);
            }
        }

        public int SelectedRowIndex
        {
            get
            {
                // Gives the index in the data source, which differs from the row handle once the
                // grid is sorted.
                return gridDataView.GetDataSourceRowIndex(gridDataView.FocusedRowHandle);
            }
        }

        [DefaultValue(false)]
        public bool ShowFooter
        {
            get { return gridDataView.OptionsView.ShowFooter; }
            set
            {
                gridDataView.OptionsView.ShowFooter = value;
            }
        }

        [DefaultValue(true)]
        public bool ShowHeader
        {
            get { return gridDataView.OptionsView.ShowColumnHeaders; }
            set { 
                gridDataView.OptionsView.ShowColumnHeaders = value;
            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Adds the column.
        /// Clears binding!!!!
        /// </summary>
        /// <param name="columndesc">The columndesc.</param>
        public void AddColumn(DataGridControlColumnDescription columndesc)
        {
            //Create grid column
            GridColumn newgridcol = gridDataView.Columns.Add();

            //Set names of grid item
            if (!string.IsNullOrEmpty(columndesc.FieldName))
            {
                newgridcol.Name = CCOLNAMEPREFIX + columndesc.FieldName;
            }
            else
            {
                // Columns with no field name get their position as a suffix, for example gridCol3
                // for the fourth column, so names stay unique.
                newgridcol.Name = CCOLNAMEPREFIX + (gridDataView.Columns.Count - 1).ToString();  
            }

            newgridcol.FieldName = columndesc.FieldName;

            if (columndesc.BackColor != Color.Empty)
            {
                newgridcol.AppearanceCell.BackColor = columndesc.BackColor;
            }

            if (columndesc.Caption != null)
            {
                newgridcol.Caption = columndesc.Caption;
            }
            else
            {
                newgridcol.Caption = columndesc.FieldName;
            }

            if (columndesc.Tooltip != null)
            {
                newgridcol.ToolTip = columndesc.Tooltip;
            }

            if (columndesc.Width > 0)
            {
                newgridcol.Width = columndesc.Width;
                // A width above zero also fixes the width; zero or less leaves sizing to the grid.
                newgridcol.OptionsColumn.FixedWidth = true;
            }
            switch (columndesc.CellType)
            {
                //fill with button
                case enumGridCellType.Button:
                    //Create Button in invalid try to add it to gridData (no sure why we can not use gridDataview)
                    RepositoryItemButtonEdit repoitembutton = new RepositoryItemButtonEdit();
                    repoitembutton.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                    repoitembutton.ButtonClick += RepositoryItemButtonEdit_ButtonClick;
                    // The field name on the button tag lets the click handler tell which column
                    // was clicked.
                    repoitembutton.Buttons[0].Tag = columndesc.FieldName;
                    if (columndesc.ButtonImage != null)
                    {
                        repoitembutton.Buttons[0].Kind = ButtonPredefines.Glyph;
                        repoitembutton.Buttons[0].Image = columndesc.ButtonImage;
                    }
                    gridData.RepositoryItems.Add(repoitembutton);
                    // Set for the whole view, so once one button or combo column is added, every
                    // editor button is shown at all times.
                    gridDataView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
                    newgridcol.ColumnEdit = repoitembutton;
                    break;
                //fill with combobox
                case enumGridCellType.ComboBox:
                    RepositoryItemComboBox repoitemcombobox = new RepositoryItemComboBox();
                    if (columndesc.ComboItemList != null)
                    {
                        repoitemcombobox.Items.AddRange(columndesc.ComboItemList);
                    }
                    gridData.RepositoryItems.Add(repoitemcombobox);
                    gridDataView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
                    newgridcol.ColumnEdit = repoitemcombobox;
                    break;
                //fill with checkbox
                case enumGridCellType.Checkbox:
                    RepositoryItemCheckEdit repoitemcheckedit = new RepositoryItemCheckEdit();
                    repoitemcheckedit.EditValueChanged += Chk_EditValueChanged;
                    gridData.RepositoryItems.Add(repoitemcheckedit);
                    newgridcol.ColumnEdit = repoitemcheckedit;
                    break;
                //fill with a picture
                case enumGridCellType.Picture:
                    RepositoryItemPictureEdit repoitempicture = new RepositoryItemPictureEdit();
                    // A single space stops the picture editor from showing its default null text
                    // when the image is null.
                    repoitempicture.NullText = " ";
                    newgridcol.ColumnEdit = repoitempicture;
                    break;
            }

            if (columndesc.ReadOnly)
            {
                newgridcol.OptionsColumn.AllowEdit = false;
                newgridcol.OptionsColumn.AllowFocus = false;
                // All three flags are needed: the column can then be neither focused nor opened in
                // an editor.
                newgridcol.OptionsColumn.ReadOnly = true;
            }
            newgridcol.OptionsColumn.AllowSort = (columndesc.AllowSort) ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            newgridcol.AppearanceCell.TextOptions.HAlignment = columndesc.HorizontalAlignment;
            newgridcol.DisplayFormat.FormatType = columndesc.FormatType;
            newgridcol.DisplayFormat.FormatString = columndesc.Format;
            newgridcol.Visible = true;
        }

        /// <summary>
        /// Change the caption of the specified column
        /// </summary>
        /// <param name="fieldname">internal bind name of the column</param>
        /// <param name="caption">string to be set</param>
        public void SetColumnCaption(string fieldname, string caption)
        {
            // Never allow empty captions (otherwise resizing of the columns with the mouse will fail!)
            if (string.IsNullOrEmpty(caption))
                caption = " ";

            gridDataView.Columns[fieldname].Caption = caption;
        }

        /// <summary>
        /// Change the tooltip of the specified column
        /// </summary>
        /// <param name="fieldname">internal bind name of the column</param>
        /// <param name="tooltip">string to be set</param>
        public void SetColumnTooltip(string fieldname, string tooltip)
        {
            gridDataView.Columns[fieldname].ToolTip = tooltip;
        }


        #region Button please don't touch

        private void Chk_EditValueChanged(object sender, EventArgs e)
        {
            // Posting at once writes the checkbox value to the data source on each toggle, without
            // waiting for the cell to lose focus.
            gridDataView.PostEditor();
        }

        #endregion

        /// <summary>
        /// Refresh the entire datasource
        /// </summary>
        public void RefreshDatasource()
        {
            gridData.RefreshDataSource();
        }

        /// <summary>
        /// Refresh the specified row
        /// </summary>
        /// <param name="rowindex">datasource row index to refresh. If there is no rowindex specified the current selected row will be refreshed</param>
        public void RefreshRow(int rowindex = -1)
        {
            // A negative index means the focused row. Otherwise the data source index is mapped to
            // a row handle, so the same row is refreshed after sorting.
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
        /// Set focus to a specific row, identified by the underlying Datasource row object
        /// </summary>
        /// <param name="rowobject">a datasource data class</param>
        public void SelectRow(object rowobject)
        {
            if (rowobject != null)
            {
                // The loop index is passed to GetRow and FocusedRowHandle as a row handle. This
                // matches the list order only when the grid is neither sorted nor grouped. A row
                // that is not found leaves the focus unchanged.
                for (int rowindex = 0; rowindex < gridDataView.DataRowCount; ++rowindex)
                {
                    if (rowobject.Equals( gridDataView.GetRow(rowindex)))
                    {
                        gridDataView.FocusedRowHandle = rowindex;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Set focus to a specific row, identified by rowindex
        /// </summary>
        /// <param name="rowindex">Datasource index</param>
        public void SelectRow(int rowindex)
        {
            // Clearing focus first makes the next assignment a real change, so FocusedRowChanged
            // fires even when the row is already focused.
            gridDataView.FocusedRowHandle = Int32.MinValue;
            gridDataView.FocusedRowHandle = gridDataView.GetRowHandle(rowindex);
        }

        public void SetSort(int columnindex, bool ascending)
        {
            // Sorting is cleared first, so at most one column is sorted. An index out of range
            // leaves the grid unsorted.
            gridDataView.ClearSorting();
            if (columnindex >= 0 && columnindex < gridDataView.Columns.Count)
            {
                gridDataView.Columns[columnindex].SortOrder = (ascending) ? DevExpress.Data.ColumnSortOrder.Ascending : DevExpress.Data.ColumnSortOrder.Descending;
            }
        }

        /// <summary>
        /// Ensures that outstanding changes are writen to the datasource
        /// </summary>
        public void WriteOutstandingChanges()
        {
            gridDataView.PostEditor();
        }


        #endregion

        #region Overrides
        /// <summary>
        /// Event invoked when the font from inhertid frameworkelement has changed
        /// </summary>
        /// <param name="e">System Eventargs</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Applies the control's font to every grid appearance, so headers and rows follow font
            // changes made on the control.
            foreach (AppearanceObject appearance in gridDataView.Appearance)
            {
                appearance.Font = this.Font;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            gridData.BackColor = this.BackColor;
            gridDataView.Appearance.Empty.BackColor = base.BackColor;
        }

        #endregion

        #region Eventhandler
        private void gridDataView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var args = Changed;
            if (args != null)
            {
                // Gives subscribers the bound field name by stripping the column prefix, plus the
                // row object instead of the grid row handle.
                var xevent = new DataGridControlCellChangedEventArgs(e.Column.Name.Substring(CCOLNAMEPREFIX.Length), e.Column.AbsoluteIndex, gridDataView.GetRow(e.RowHandle), e.Value);
                args.Invoke(this, xevent);
            }
        }

        private void gridDataView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            var args = ValidateRow;
            if (args != null)
            {
                var xevent = new DataGridControlRowValidateEventArgs(gridDataView.GetRow(e.RowHandle));
                args.Invoke(this, xevent);

                // The subscriber's result is written back, so setting Valid to false keeps the
                // grid from committing the row. With no subscriber, the grid's own default
                // applies.
                e.Valid = xevent.Valid;
                e.ErrorText = xevent.ErrorText;
            }
        }

        private void gridDataView_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void gridDataView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var args = FocusedRowChanged;
            if (args != null)
            {
                args.Invoke(this, new DataGridControlFocusedRowChangedEventArgs(gridDataView.GetRow(e.FocusedRowHandle)));
            }
        }

        private void gridDataView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            var args = CellStyle;
            if (args != null)
            {
                var xevent = new DataGridControlCellStyleEventArgs(e.Column.Name.Substring(CCOLNAMEPREFIX.Length), e.Column.AbsoluteIndex, gridDataView.GetRow(e.RowHandle), e.Appearance.BackColor, e.Appearance.Font);
                args.Invoke(this, xevent);

                e.Appearance.BackColor = xevent.BackColor;
                e.Appearance.Font = xevent.Font;
            }
        }

        private void gridDataView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Bold is applied first; a RowStyle subscriber can still change the font afterwards.
            if (m_HighlightSelectedRow && e.RowHandle == gridDataView.FocusedRowHandle)
            {
                e.Appearance.Font = new Font(e.Appearance.Font.FontFamily, e.Appearance.Font.Size, FontStyle.Bold);
            }

            var args = RowStyle;
            if (args != null)
            {
                var xevent = new DataGridControlRowStyleEventArgs(gridDataView.GetRow(e.RowHandle), e.Appearance.BackColor, e.Appearance.Font);
                args.Invoke(this, xevent);

                e.Appearance.BackColor = xevent.BackColor;
                e.Appearance.Font = xevent.Font;
            }
        }

        private void RepositoryItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var args = ButtonClick;
            if (args != null)
            {
                String colname = "";
                DevExpress.XtraEditors.ButtonEdit buttonedit = sender as DevExpress.XtraEditors.ButtonEdit;
                // The column name comes from the button tag set in AddColumn. The editor's tag is
                // used only if the button has none, and an empty name is sent if neither is set.
                if (e.Button != null && e.Button.Tag != null)
                {
                    colname = e.Button.Tag.ToString();
                }
                else if (buttonedit != null && buttonedit.Tag != null)
                {
                    colname = buttonedit.Tag.ToString();
                }
                // The row is the focused one, read from SelectedRow, not the row under the button.
                args.Invoke(this, new DataGridControlButtonClickArgs(SelectedRow, colname));
            }
        }

       
        #endregion
    }


    /// <summary>
    /// Arguments of a button click within the datagrid
    /// </summary>
    public class DataGridControlButtonClickArgs : EventArgs
    {
        #region Ctor (Internal)
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridControlButtonClickArgs" /> class.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="columnname">The columnname.</param>
        internal DataGridControlButtonClickArgs(object row, String columnname)
        {
            Row = row;
            ColumnName = columnname;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the row.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        public object Row
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>
        /// The name of the column.
        /// </value>
        public String ColumnName
        {
            get;
            set;
        }
        #endregion
    }

    /// <summary>
    /// Arguments of a changed cell value within the datagrid
    /// </summary>
    public class DataGridControlCellChangedEventArgs : EventArgs
    {
        #region Ctor (Internal)
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridControlCellChangedEventArgs" /> class.
        /// </summary>
        /// <param name="columnname">The columnname.</param>
        /// <param name="columnindex">Index of the column.</param>
        /// <param name="row">The row.</param>
        /// <param name="newvalue">The newvalue.</param>
        internal DataGridControlCellChangedEventArgs(string columnname, int columnindex, Object row, Object newvalue)
        {
            ColumnName = columnname;
            ColumnIndex = columnindex;
            Row = row;
            NewValue = newvalue;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        /// <value>
        /// The index of the column.
        /// </value>
        public int ColumnIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>
        /// The name of the column.
        /// </value>
        public string ColumnName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the rowdata.
        /// </summary>
        /// <value>
        /// The rowdata.
        /// </value>
        public Object Row
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets or sets the newvalue.
        /// </summary>
        /// <value>
        /// The newvalue.
        /// </value>
        public Object NewValue
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    /// Arguments for styling a cell within the datagrid
    /// </summary>
    public class DataGridControlCellStyleEventArgs : EventArgs
    {
        #region Consturctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridControlCellStyleEventArgs" /> class.
        /// </summary>
        /// <param name="columnname">The columnname.</param>
        /// <param name="columnindex">Index of the column.</param>
        /// <param name="row">The row.</param>
        /// <param name="backcolor">The backcolor.</param>
        /// <param name="font">The font.</param>
        internal DataGridControlCellStyleEventArgs(string columnname, int columnindex, Object row, Color backcolor, Font font)
        {
            ColumnName = columnname;
            ColumnIndex = columnindex;
            Row = row;
            BackColor = backcolor;
            Font = font;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        /// <value>
        /// The index of the column.
        /// </value>
        public int ColumnIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the header caption of the column.
        /// </summary>
        /// <value>
        /// The header caption of the column.
        /// </value>
        public string ColumnName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the rowdata.
        /// </summary>
        /// <value>
        /// The rowdata.
        /// </value>
        public Object Row
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets or sets the backcolor.
        /// </summary>
        /// <value>
        /// The backcolor.
        /// </value>
        public Color BackColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public Font Font
        {
            get;
            set;
        }
        #endregion
    }

}
