// Stand-in for Xceed.Grid (Xceed Grid for WinForms): the cell viewers (Xceed.Grid.Viewers).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Xceed.Grid.Viewers
{
	/// <summary>
	/// Shows a cell's value: by default as text; a viewer made with a control sizes and fills
	/// that control from the cell.
	/// </summary>
	public class CellViewerManager
	{
		/// <summary>Lets the owner give the text shown for a cell's value.</summary>
		public event QueryViewerTextEventHandler QueryText;

		internal bool QueryDisplayText(Cell cell, ref string text)
		{
			QueryViewerTextEventHandler handler = QueryText;
			if (handler == null)
				return false;
			QueryViewerTextEventArgs e = new QueryViewerTextEventArgs(cell.Value, text);
			handler(cell, e);
			text = e.Text;
			return true;
		}

		private readonly Control control;
		private readonly string propertyName;
		private Hashtable properties;

		public CellViewerManager()
		{
		}

		public CellViewerManager(Control control, string propertyName)
		{
			this.control = control;
			this.propertyName = propertyName;
		}

		/// <summary>The control that shows the cells (null for a text viewer).</summary>
		public Control Control
		{
			get { return control; }
		}

		/// <summary>The viewer's settings, by key.</summary>
		protected Hashtable Properties
		{
			get
			{
				if (properties == null)
					properties = new Hashtable();
				return properties;
			}
		}

		/// <summary>A setting (null when not set).</summary>
		protected object GetPropertyValue(object key)
		{
			return properties == null ? null : properties[key];
		}

		protected void RemovePropertyValue(object key)
		{
			if (properties != null)
				properties.Remove(key);
		}

		/// <summary>Where a viewer's image stands in the cell.</summary>
		protected virtual ImageArea DefaultImageArea
		{
			get { return ImageArea.Left; }
		}

		/// <summary>The size images are shown in (their own size when empty).</summary>
		protected virtual Size DefaultImageSize
		{
			get { return Size.Empty; }
		}

		/// <summary>The image shown for a value (none for a text viewer).</summary>
		protected virtual Image GetImageCore(object value, CellImageFormatInfo formatInfo, GridElement gridElement)
		{
			return null;
		}

		internal int GetFittedHeight(Cell cell, AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing)
		{
			return GetFittedHeightCore(cell, mode, cellDisplayWidth, graphics, printing);
		}

		/// <summary>The height the cell's value needs at that width.</summary>
		protected virtual int GetFittedHeightCore(Cell cell, AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing)
		{
			if (control != null)
			{
				SetControlAppearanceCore(cell);
				SetControlValueCore(cell);
				return control.GetPreferredSize(new Size(cellDisplayWidth, int.MaxValue)).Height;
			}
			SizeF size = graphics.MeasureString(cell.GetDisplayText(), cell.Font, cellDisplayWidth);
			return (int)Math.Ceiling(size.Height) + 4;
		}

		/// <summary>Gives the control the cell's colours and font.</summary>
		protected virtual void SetControlAppearanceCore(Cell cell)
		{
			if (control != null)
			{
				control.ForeColor = cell.ForeColor;
				control.BackColor = cell.BackColor;
				control.Font = cell.Font;
			}
		}

		/// <summary>Puts the cell's value into the control's property.</summary>
		protected virtual void SetControlValueCore(Cell cell)
		{
			if (control != null && !string.IsNullOrEmpty(propertyName))
			{
				System.Reflection.PropertyInfo property = control.GetType().GetProperty(propertyName);
				if (property != null && property.CanWrite)
					property.SetValue(control, cell.Value, null);
			}
		}

		/// <summary>Paints the cell's value (its text, or the control drawn into the cell).</summary>
		protected virtual void PaintCellForeground(Cell cell, GridPaintEventArgs e, ref bool handled)
		{
			if (handled)
				return;
			if (control != null)
			{
				SetControlAppearanceCore(cell);
				SetControlValueCore(cell);
				control.Size = e.ClientRectangle.Size;
				using (Bitmap image = new Bitmap(Math.Max(1, e.ClientRectangle.Width), Math.Max(1, e.ClientRectangle.Height)))
				{
					control.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
					e.Graphics.DrawImageUnscaled(image, e.ClientRectangle.Location);
				}
			}
			else
			{
				Image image = GetImageCore(cell.Value, new CellImageFormatInfo(cell.ForeColor, cell.BackColor, cell.Font, cell.ParentColumn == null ? null : cell.ParentColumn.NullValue, Xceed.UI.ThemeCache.WindowsClassic), cell);
				if (image != null)
				{
					Rectangle area = e.ClientRectangle;
					int x = DefaultImageArea == ImageArea.Center ? area.X + (area.Width - image.Width) / 2
						: DefaultImageArea == ImageArea.Right ? area.Right - image.Width : area.X;
					e.Graphics.DrawImage(image, x, area.Y + (area.Height - image.Height) / 2, image.Width, image.Height);
				}
				else
				{
					TextRenderer.DrawText(e.Graphics, cell.GetDisplayText(), cell.Font, e.ClientRectangle, cell.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
				}
			}
			handled = true;
		}

		internal void PaintCell(Cell cell, GridPaintEventArgs e)
		{
			bool handled = false;
			PaintCellForeground(cell, e, ref handled);
		}
	}

	/// <summary>Shows a cell's value as an image.</summary>
	public class ImageViewer : CellViewerManager
	{
		public ImageViewer()
		{
		}

		public Size ImageSize { get; set; } = Size.Empty;


		public ImageStyle ImageStyle { get; set; } = ImageStyle.Normal;

		/// <summary>The image shown for a value (the value itself when it is an image).</summary>
		protected override Image GetImageCore(object value, CellImageFormatInfo formatInfo, GridElement gridElement)
		{
			Image image = value as Image;
			Size size = ImageSize.IsEmpty ? DefaultImageSize : ImageSize;
			if (image == null || size.IsEmpty || image.Size == size)
				return image;
			return new Bitmap(image, size);
		}

		protected override void PaintCellForeground(Cell cell, GridPaintEventArgs e, ref bool handled)
		{
			if (handled)
				return;
			Image image = GetImageCore(cell.Value, new CellImageFormatInfo(cell.ForeColor, cell.BackColor, cell.Font, cell.ParentColumn == null ? null : cell.ParentColumn.NullValue, Xceed.UI.ThemeCache.WindowsClassic), cell);
			if (image != null)
			{
				if (ImageStyle == ImageStyle.Stretch)
					e.Graphics.DrawImage(image, e.ClientRectangle);
				else
					e.Graphics.DrawImage(image, e.ClientRectangle.X + (ImageStyle == ImageStyle.Center ? (e.ClientRectangle.Width - image.Width) / 2 : 0),
						e.ClientRectangle.Y + (e.ClientRectangle.Height - image.Height) / 2, image.Width, image.Height);
			}
			handled = true;
		}
	}

	/// <summary>Shows a cell's boolean value as a check box.</summary>
	public class CheckBoxViewer : ImageViewer
	{
		/// <summary>The check box image of the value (checked, unchecked, or mixed for null).</summary>
		protected override Image GetImageCore(object value, CellImageFormatInfo formatInfo, GridElement gridElement)
		{
			CheckState state = value is bool ? ((bool)value ? CheckState.Checked : CheckState.Unchecked)
				: value is CheckState ? (CheckState)value : CheckState.Indeterminate;
			Bitmap image = new Bitmap(13, 13);
			using (Graphics graphics = Graphics.FromImage(image))
			{
				ButtonState buttonState = state == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal;
				if (state == CheckState.Indeterminate)
					ControlPaint.DrawMixedCheckBox(graphics, 0, 0, 13, 13, ButtonState.Checked);
				else
					ControlPaint.DrawCheckBox(graphics, 0, 0, 13, 13, buttonState | ButtonState.Flat);
			}
			return image;
		}
	}
}

namespace Xceed.Grid.Viewers
{
	/// <summary>Shows a cell's value as text.</summary>
	public class TextViewer : CellViewerManager
	{
		/// <summary>The text shown for a value (formatted with the column's FormatSpecifier).</summary>
		protected virtual string GetTextCore(object value, CellTextFormatInfo formatInfo, GridElement gridElement)
		{
			Cell cell = gridElement as Cell;
			if (value == null || value == DBNull.Value || value.Equals(formatInfo.NullValue))
				return string.Empty;
			return cell != null ? cell.GetDisplayText() : value.ToString();
		}

		protected override void PaintCellForeground(Cell cell, GridPaintEventArgs e, ref bool handled)
		{
			if (handled)
				return;
			string text = GetTextCore(cell.Value, new CellTextFormatInfo(cell.ForeColor, cell.BackColor, cell.Font, cell.ParentColumn == null ? null : cell.ParentColumn.NullValue, Xceed.UI.ThemeCache.WindowsClassic), cell);
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | (cell.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine)
				| (cell.HorizontalAlignment == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter
				: cell.HorizontalAlignment == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
			TextRenderer.DrawText(e.Graphics, text, cell.Font, e.ClientRectangle, cell.ForeColor, flags);
			handled = true;
		}
	}
}

namespace Xceed.Grid.Viewers
{
	/// <summary>The value a viewer shows and the text to show for it.</summary>
	public class QueryViewerTextEventArgs : EventArgs
	{
		public QueryViewerTextEventArgs(object value, string text)
		{
			Value = value;
			Text = text;
		}

		public object Value { get; private set; }

		public string Text { get; set; }
	}

	public delegate void QueryViewerTextEventHandler(object sender, QueryViewerTextEventArgs e);
}
