// Stand-in for Xceed.Editors (Xceed Editors for WinForms): the text box and combo box editors, over WinForms TextBox, ListBox and ToolStripDropDown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Editors
{
	public enum EnhancedBorderStyle { None = 0, FixedSingle = 1, Fixed3D = 2 }

	/// <summary>Space around a text.</summary>
	public struct Margins
	{
		public Margins(int left, int right, int top, int bottom)
		{
			Left = left;
			Right = right;
			Top = top;
			Bottom = bottom;
		}

		public int Left;
		public int Right;
		public int Top;
		public int Bottom;
	}

	/// <summary>The text part of an editor.</summary>
	public class TextBoxArea : TextBox
	{
		/// <summary>The text as typed (no mask is applied here).</summary>
		public string RawText
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>Selects the whole text when the area gets the focus.</summary>
		public bool SelectOnFocus { get; set; }

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (SelectOnFocus)
				SelectAll();
		}
	}

	/// <summary>A text box editor.</summary>
	public class WinTextBox : Control, ICloneable
	{
		private readonly TextBoxArea textBoxArea = new TextBoxArea();

		public WinTextBox()
		{
			textBoxArea.BorderStyle = BorderStyle.None;
			textBoxArea.Dock = DockStyle.Fill;
			textBoxArea.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
			Controls.Add(textBoxArea);
		}

		public WinTextBox(EnhancedBorderStyle borderStyle) : this()
		{
			textBoxArea.BorderStyle = borderStyle == EnhancedBorderStyle.None ? BorderStyle.None
				: borderStyle == EnhancedBorderStyle.FixedSingle ? BorderStyle.FixedSingle : BorderStyle.Fixed3D;
		}

		public TextBoxArea TextBoxArea
		{
			get { return textBoxArea; }
		}

		public override string Text
		{
			get { return textBoxArea.Text; }
			set { textBoxArea.Text = value; }
		}

		public virtual object Clone()
		{
			WinTextBox clone = new WinTextBox();
			clone.textBoxArea.BorderStyle = textBoxArea.BorderStyle;
			clone.Font = Font;
			clone.Text = Text;
			return clone;
		}
	}

	/// <summary>A column of a combo box's items.</summary>
	public class ColumnInfo
	{
		public ColumnInfo(string name, Type dataType)
		{
			Name = name;
			DataType = dataType;
		}

		public string Name { get; private set; }
		public Type DataType { get; private set; }
		public bool Visible { get; set; } = true;
	}

	public class ColumnInfoCollection : IEnumerable<ColumnInfo>
	{
		private readonly List<ColumnInfo> columns = new List<ColumnInfo>();

		public void Add(ColumnInfo column)
		{
			columns.Add(column);
		}

		public int Count
		{
			get { return columns.Count; }
		}

		public ColumnInfo this[int index]
		{
			get { return columns[index]; }
		}

		public ColumnInfo this[string name]
		{
			get { return columns.Find(c => c.Name == name); }
		}

		public int IndexOf(string name)
		{
			return columns.FindIndex(c => c.Name == name);
		}

		public IEnumerator<ColumnInfo> GetEnumerator()
		{
			return columns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}

	/// <summary>An item of a combo box: one value per column.</summary>
	public class ComboBoxItem
	{
		public ComboBoxItem(object[] values)
		{
			Values = values;
		}

		public object[] Values { get; private set; }
	}

	/// <summary>
	/// A combo box whose items have several columns: the text shows the item through
	/// DisplayFormat ("%Column%" placeholders), SelectedValue is the ValueMember column's value.
	/// </summary>
	public class WinComboBox : Control, ICloneable
	{
		private readonly TextBoxArea textBoxArea = new TextBoxArea();
		private readonly Button dropDownButton = new Button();
		private readonly List<ComboBoxItem> items = new List<ComboBoxItem>();
		private readonly ColumnInfoCollection columns = new ColumnInfoCollection();
		private ComboBoxItem selectedItem;
		private bool allowFreeText = true;

		public event EventHandler SelectedValueChanged;

		public WinComboBox()
		{
			dropDownButton.Dock = DockStyle.Right;
			dropDownButton.Width = 17;
			dropDownButton.Text = "\u25BE";
			dropDownButton.TabStop = false;
			dropDownButton.Click += delegate { ShowDropDown(); };
			textBoxArea.BorderStyle = BorderStyle.None;
			textBoxArea.Dock = DockStyle.Fill;
			textBoxArea.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Down && e.Alt || e.KeyCode == Keys.F4)
					ShowDropDown();
			};
			Controls.Add(textBoxArea);
			Controls.Add(dropDownButton);
		}

		/// <summary>
		/// The border style argument is ignored in this stub, so the combo box always gets the
		/// default border; Xceed's constructor applies the given style to the editor.
		/// </summary>
		public WinComboBox(EnhancedBorderStyle borderStyle) : this()
		{
		}

		public TextBoxArea TextBoxArea
		{
			get { return textBoxArea; }
		}

		public ColumnInfoCollection Columns
		{
			get { return columns; }
		}

		public IList<ComboBoxItem> Items
		{
			get { return items; }
		}

		public string DisplayFormat { get; set; }

		public string ValueMember { get; set; }

		public int MaxDropDownItems { get; set; } = 8;

		/// <summary>
		/// In this stub the padding is only stored and never reaches the text area, so it has no
		/// effect on where the text is drawn; in Xceed it sets the space around the text.
		/// </summary>
		public Margins TextPadding { get; set; }

		/// <summary>Whether text that is no item may be typed.</summary>
		public bool AllowFreeText
		{
			get { return allowFreeText; }
			set
			{
				allowFreeText = value;
				textBoxArea.ReadOnly = !value;
			}
		}

		public ComboBoxItem SelectedItem
		{
			get { return selectedItem; }
			set
			{
				if (selectedItem != value)
				{
					selectedItem = value;
					textBoxArea.Text = value == null ? string.Empty : Format(value);
					if (SelectedValueChanged != null)
						SelectedValueChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>The ValueMember column's value of the selected item.</summary>
		public object SelectedValue
		{
			get
			{
				int column = ValueMember == null ? 0 : columns.IndexOf(ValueMember);
				return selectedItem == null || column < 0 || column >= selectedItem.Values.Length ? null : selectedItem.Values[column];
			}
			set
			{
				int column = ValueMember == null ? 0 : columns.IndexOf(ValueMember);
				SelectedItem = items.Find(i => column >= 0 && column < i.Values.Length && object.Equals(i.Values[column], value));
			}
		}

		/// <summary>The item's text: DisplayFormat with each "%Column%" replaced by the item's value.</summary>
		public string Format(ComboBoxItem item)
		{
			if (string.IsNullOrEmpty(DisplayFormat))
				return item.Values.Length > 0 && item.Values[0] != null ? item.Values[0].ToString() : string.Empty;
			string text = DisplayFormat;
			for (int i = 0; i < columns.Count && i < item.Values.Length; i++)
				text = text.Replace("%" + columns[i].Name + "%", item.Values[i] == null ? string.Empty : item.Values[i].ToString());
			return text;
		}

		/// <summary>Shows the items in a list under the box; clicking one selects it.</summary>
		public void ShowDropDown()
		{
			ListBox list = new ListBox { IntegralHeight = false, BorderStyle = BorderStyle.None };
			foreach (ComboBoxItem item in items)
				list.Items.Add(Format(item));
			list.SelectedIndex = items.IndexOf(selectedItem);
			list.Size = new Size(Width, Math.Max(1, Math.Min(MaxDropDownItems, items.Count)) * list.ItemHeight + 4);
			ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty };
			dropDown.Items.Add(new ToolStripControlHost(list) { Padding = Padding.Empty, AutoSize = false, Size = list.Size });
			list.Click += delegate
			{
				if (list.SelectedIndex >= 0)
					SelectedItem = items[list.SelectedIndex];
				dropDown.Close();
			};
			dropDown.Show(this, new Point(0, Height));
		}

		public virtual object Clone()
		{
			WinComboBox clone = new WinComboBox();
			foreach (ColumnInfo column in columns)
				clone.columns.Add(new ColumnInfo(column.Name, column.DataType) { Visible = column.Visible });
			clone.DisplayFormat = DisplayFormat;
			clone.ValueMember = ValueMember;
			clone.AllowFreeText = AllowFreeText;
			clone.TextPadding = TextPadding;
			clone.MaxDropDownItems = MaxDropDownItems;
			clone.textBoxArea.SelectOnFocus = textBoxArea.SelectOnFocus;
			clone.Font = Font;
			return clone;
		}
	}
}
