// Stand-in for Xceed.Grid (Xceed Grid for WinForms): enums, small value types, event arguments and the licenser.
using System;
using System.Drawing;

namespace Xceed.Grid
{
	/// <summary>The licence key the application sets; the stand-in checks no key.</summary>
	public sealed class Licenser
	{
		private Licenser()
		{
		}

		public static string LicenseKey { get; set; }
	}

	public enum HorizontalAlignment { Left = 0, Center = 1, Right = 2 }

	public enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2, Stretch = 3 }

	public enum SortDirection { None = 0, Ascending = 1, Descending = 2 }

	/// <summary>How a row's height follows its contents.</summary>
	public enum AutoHeightMode { None = 0, MinimumContents = 1, AllContents = 2, Rows = 3, Word = 4, AllCellsEqualsMaxHeight = AllContents }

	/// <summary>Whether only the shown rows get their cells' viewer controls.</summary>
	public enum UIVirtualizationMode { None = 0, Rows = 1 }

	public enum ImageStyle { Normal = 0, Stretch = 1, Center = 2 }

	/// <summary>Where a viewer places its image in the cell.</summary>
	public enum ImageArea { Left = 0, Right = 1, Center = 2 }

	public enum ShowFixedColumnSplitter { Always = 0, WhenFixedColumnsExist = 1, None = 2 }

	public enum VisualGridElementState { Idle = 0, Highlighted = 1, Selected = 2, Hot = 3 }

	/// <summary>The widths of an element's four borders.</summary>
	public struct Borders
	{
		public Borders(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	/// <summary>The colours, font, theme and null value a viewer shows a cell's text with.</summary>
	public class CellTextFormatInfo
	{
		public CellTextFormatInfo(Color foreColor, Color backColor, Font font, object nullValue, Xceed.UI.Theme theme)
		{
			ForeColor = foreColor;
			BackColor = backColor;
			Font = font;
			NullValue = nullValue;
			Theme = theme;
		}

		public Color ForeColor { get; private set; }
		public Color BackColor { get; private set; }
		public Font Font { get; private set; }
		public object NullValue { get; private set; }
		public Xceed.UI.Theme Theme { get; private set; }
	}

	/// <summary>The same for a viewer that shows a cell's value as an image.</summary>
	public class CellImageFormatInfo : CellTextFormatInfo
	{
		public CellImageFormatInfo(Color foreColor, Color backColor, Font font, object nullValue, Xceed.UI.Theme theme)
			: base(foreColor, backColor, font, nullValue, theme)
		{
		}
	}

	public delegate void LeavingEditEventHandler(object sender, LeavingEditEventArgs e);

	/// <summary>The value a cell's edit ends with; Cancel keeps the editor open.</summary>
	public class LeavingEditEventArgs : System.ComponentModel.CancelEventArgs
	{
		public LeavingEditEventArgs(object newValue)
		{
			NewValue = newValue;
		}

		public object NewValue { get; set; }
	}

	public delegate void CellValidationErrorEventHandler(object sender, CellValidationErrorEventArgs e);

	/// <summary>The text that was no value of the column's type, and why.</summary>
	public class CellValidationErrorEventArgs : EventArgs
	{
		public CellValidationErrorEventArgs(object value, Exception exception)
		{
			Value = value;
			Exception = exception;
		}

		public object Value { get; private set; }
		public Exception Exception { get; private set; }

		/// <summary>Set by a handler that dealt with the error (the value is then taken back).</summary>
		public bool CancelEdit { get; set; }
	}

	/// <summary>The colours an element is shown with in one state.</summary>
	public class StatelessVisualGridElementStyle
	{
		public bool OverrideUIStyle { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Font Font { get; set; }
	}

	public class GridPaintEventArgs : EventArgs
	{
		public GridPaintEventArgs(Graphics graphics, Rectangle clientRectangle)
		{
			Graphics = graphics;
			ClientRectangle = clientRectangle;
		}

		public Graphics Graphics { get; private set; }
		public Rectangle ClientRectangle { get; private set; }
	}

	public class ColumnAddedEventArgs : EventArgs
	{
		public ColumnAddedEventArgs(Column column)
		{
			Column = column;
		}

		public Column Column { get; private set; }
	}

	public class ColumnRemovedEventArgs : EventArgs
	{
		public ColumnRemovedEventArgs(Column column)
		{
			Column = column;
		}

		public Column Column { get; private set; }
	}

	public class AddingDataRowEventArgs : EventArgs
	{
		public AddingDataRowEventArgs(DataRow dataRow)
		{
			DataRow = dataRow;
		}

		public DataRow DataRow { get; private set; }
	}
}
