// Stand-in for DevExpress.XtraEditors (DevExpress, not served by any registry): the in-place
// editors (repository items) a grid column can use, as IxmeLix.GridControl (023) sets them up.
// The grid view shows each as the matching DataGridView column type.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles
	{
		Default = 0,
		NoBorder = 1
	}

	public enum TextEditStyles
	{
		Standard = 0,
		DisableTextEditor = 1
	}

	public enum ButtonPredefines
	{
		Ellipsis = 0,
		Glyph = 1
	}

	public partial class EditorButton
	{
		public ButtonPredefines Kind { get; set; } = ButtonPredefines.Ellipsis;

		public Image Image { get; set; }

		public object Tag { get; set; }
	}

	public class EditorButtonCollection : List<EditorButton>
	{
	}

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; private set; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ComboBoxItemCollection : List<object>
	{
		public void AddRange(object[] items)
		{
			base.AddRange(items);
		}
	}
}

namespace DevExpress.XtraEditors
{
	/// <summary>
	/// A button editor; the grid raises its repository item's ButtonClick with the repository item
	/// as sender, so this type only names the editor that handlers test for.
	/// </summary>
	public class ButtonEdit : Control
	{
	}
}

namespace DevExpress.XtraEditors.Repository
{
	using DevExpress.XtraEditors.Controls;

	public abstract partial class RepositoryItem
	{
		/// <summary>
		/// The DataGridView column that shows cells with this editor.
		/// </summary>
		internal abstract DataGridViewColumn CreateColumn();
	}

	public partial class RepositoryItemButtonEdit : RepositoryItem
	{
		public RepositoryItemButtonEdit()
		{
			Buttons.Add(new EditorButton());
		}

		public event ButtonPressedEventHandler ButtonClick;

		public TextEditStyles TextEditStyle { get; set; }

		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

		internal override DataGridViewColumn CreateColumn()
		{
			EditorButton button = Buttons.Count > 0 ? Buttons[0] : new EditorButton();
			if (button.Kind == ButtonPredefines.Glyph && button.Image != null)
			{
				return new DataGridViewImageColumn { Image = button.Image };
			}
			return new DataGridViewButtonColumn { Text = "...", UseColumnTextForButtonValue = TextEditStyle == TextEditStyles.DisableTextEditor };
		}

		internal void PerformClick()
		{
			ButtonClick?.Invoke(this, new ButtonPressedEventArgs(Buttons[0]));
		}
	}

	public class RepositoryItemComboBox : RepositoryItem
	{
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

		internal override DataGridViewColumn CreateColumn()
		{
			DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
			column.Items.AddRange(Items.ToArray());
			return column;
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public event EventHandler EditValueChanged;

		internal override DataGridViewColumn CreateColumn()
		{
			return new DataGridViewCheckBoxColumn();
		}

		internal void RaiseEditValueChanged(object sender)
		{
			EditValueChanged?.Invoke(sender, EventArgs.Empty);
		}
	}

	public class RepositoryItemImageEdit : RepositoryItem
	{
		internal override DataGridViewColumn CreateColumn()
		{
			return new DataGridViewImageColumn();
		}
	}

	public class RepositoryItemCollection : List<RepositoryItem>
	{
	}
}
