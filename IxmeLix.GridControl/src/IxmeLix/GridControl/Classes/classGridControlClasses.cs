/*
 * Defines the event argument types, the column description and the hover result that
 * DataGridControl builds and passes to its callers, plus the two enums that choose a column's
 * editor and display format. The argument and hover classes have internal constructors, so outside
 * code only receives them. Their settable members, such as colors, fonts, Valid and ErrorText, let
 * a subscriber hand values back, because the control reads them again after raising the event. A
 * column description is filled in by the caller and read by AddColumn when the column is created.
 */
using DevExpress.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace IxmeLix.GridControl.Classes
{
	/// <summary>
	/// Raised when a button cell is pressed; Row is the focused row at that moment, and ColumnName
	/// is the button's tag, which AddColumn sets to the column's field name.
	/// </summary>
	public class DataGridControlButtonClickArgs : EventArgs
	{
		internal DataGridControlButtonClickArgs(object row, string columnname)
		{
			Row = row;
			ColumnName = columnname;
		}

		public object Row { get; private set; }

		public string ColumnName { get; set; }
	}

	/// <summary>
	/// NewValue is the value the grid just committed to the cell.
	/// </summary>
	public class DataGridControlCellChangedEventArgs : EventArgs
	{
		internal DataGridControlCellChangedEventArgs(string columnname, int columnindex, object row, object newvalue)
		{
			ColumnName = columnname;
			ColumnIndex = columnindex;
			Row = row;
			NewValue = newvalue;
		}

		public int ColumnIndex { get; private set; }

		public string ColumnName { get; private set; }

		public object Row { get; private set; }

		public object NewValue { get; set; }
	}

	/// <summary>
	/// After the CellStyle event returns, the control copies BackColor and Font back into the
	/// cell's appearance, so a subscriber restyles a cell by changing them.
	/// </summary>
	public class DataGridControlCellStyleEventArgs : EventArgs
	{
		internal DataGridControlCellStyleEventArgs(string columnname, int columnindex, object row, Color backcolor, Font font)
		{
			ColumnName = columnname;
			ColumnIndex = columnindex;
			Row = row;
			BackColor = backcolor;
			Font = font;
		}

		public int ColumnIndex { get; private set; }

		public string ColumnName { get; private set; }

		public object Row { get; private set; }

		public Color BackColor { get; set; }

		public Font Font { get; set; }
	}

	/// <summary>
	/// Read by DataGridControl.AddColumn. The defaults allow sizing and sorting and make the column
	/// read-only; Color.Empty means the grid's own cell color is kept.
	/// </summary>
	public class DataGridControlColumnDescription
	{
		public bool AllowSizing { get; set; } = true;

		public bool AllowSort { get; set; } = true;

		public Color BackColor { get; set; } = Color.Empty;

		public string ButtonText { get; set; } = "";

		/// <summary>
		/// Defaults to true, so a new column cannot be edited or focused unless the caller sets
		/// this to false.
		/// </summary>
		public bool ReadOnly { get; set; } = true;

		public DataGridControlColumnDescription(string fieldname)
		{
			FieldName = fieldname;
		}

		public string Caption { get; set; }

		public enumGridCellType CellType { get; set; }

		public object[] ComboItemList { get; set; }

		public Image ButtonImage { get; set; }

		public string FieldName { get; private set; }

        public enumCellFormatType FormatType { get; set; }

        public string Format { get; set; }

		public HorzAlignment HorizontalAlignment { get; set; }

		public string Tooltip { get; set; }

		public bool Unbound { get; set; }

		/// <summary>
		/// Zero or less keeps the grid's default width; a positive value sets the width and also
		/// fixes it.
		/// </summary>
		public int Width { get; set; }

        public int MinWidth { get; set; }

    }

	public class DataGridControlFocusedRowChangedEventArgs : EventArgs
	{
		internal DataGridControlFocusedRowChangedEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; private set; }
	}

	/// <summary>
	/// All three settable values start as the row's current appearance and are copied back after
	/// the RowStyle event, so leaving them alone keeps the current look.
	/// </summary>
	public class DataGridControlRowStyleEventArgs : EventArgs
	{
		internal DataGridControlRowStyleEventArgs(object row, Color backcolor, Color forecolor, Font font)
		{
			Row = row;
			BackColor = backcolor;
			ForeColor = forecolor;
			Font = font;
		}

		public object Row { get; private set; }

		public Color BackColor { get; set; }

		public Color ForeColor { get; set; }

		public Font Font { get; set; }
	}

	public class DataGridControlRowValidateEventArgs : EventArgs
	{
		/// <summary>
		/// Starts true, so a subscriber that sets nothing accepts the row.
		/// </summary>
		public bool Valid { get; set; } = true;

		public string ErrorText { get; set; } = "";

		internal DataGridControlRowValidateEventArgs(object row)
		{
			Row = row;
		}

		public object Row { get; private set; }
	}

	/// <summary>
	/// Row is null when the point is not over a row, and FieldName is empty when it is not over a
	/// column.
	/// </summary>
	public class DataGridHOverInfo
	{
		internal DataGridHOverInfo(object row, string fieldname)
		{
			Row = row;
			FieldName = fieldname;
		}

		public object Row { get; private set; }

		public string FieldName { get; private set; }
	}


	/// <summary>
	/// These numbers are cast directly to DevExpress FormatType in AddColumn, so each value must
	/// match the number of the DevExpress member with the same meaning.
	/// </summary>
	public enum enumCellFormatType
	{
		None = 0,
		Numeric = 1,
		DateTime = 2,
		Custom = 3
    }

	/// <summary>
	/// Text gets no editor of its own in AddColumn; every other value gets a repository editor for
	/// the column.
	/// </summary>
	public enum enumGridCellType
	{
		Text = 0,
		ComboBox = 1,
		Button = 2,
		Checkbox = 3,
		Picture = 4
	}
}
