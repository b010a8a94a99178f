// Stand-in for the parts of DevExpress's XtraEditors and XtraGrid (DevExpress, not served by any
// registry) that the update service add-in's window (013, ctrlUpdateManager) uses beyond what
// IxmeLix.GridControl (023) calls: the panel, button, label and text edit on plain WinForms, the
// progress bar editor, editor buttons as the designer writes them, unbound columns (their values
// come from CustomUnboundColumnData), the per-row editor of a cell (CustomRowCellEdit) and the
// cell click (RowCellClick). An editor with several buttons shows, on a click in its cell, the
// buttons as a menu (enabled as they are), and the chosen one raises the editor's ButtonClick.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data
{
	public enum UnboundColumnType
	{
		Bound,
		Integer,
		Decimal,
		DateTime,
		String,
		Boolean,
		Object
	}
}

namespace DevExpress.Utils
{
	public class SerializableAppearanceObject : AppearanceObject
	{
	}

	public class KeyShortcut
	{
		public KeyShortcut(Keys key)
		{
			Key = key;
		}

		public Keys Key { get; private set; }
	}

	public class SuperToolTip
	{
	}
}

namespace DevExpress.XtraEditors
{
	public enum ImageLocation
	{
		Default,
		MiddleCenter,
		MiddleLeft,
		MiddleRight
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class SimpleButton : Button
	{
	}

	public class LabelControl : Label
	{
		public LabelControl()
		{
			AutoSize = true;
		}
	}

	/// <summary>
	/// A text box whose editor properties (ReadOnly) are its Properties.
	/// </summary>
	public class TextEdit : TextBox
	{
		public TextEdit()
		{
			Properties = new RepositoryItemTextEdit(this);
		}

		public RepositoryItemTextEdit Properties { get; private set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public partial class EditorButton
	{
		public EditorButton()
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isleft, ImageLocation imagelocation, Image image, KeyShortcut shortcut,
			AppearanceObject appearance, AppearanceObject appearancehovered, AppearanceObject appearancepressed, AppearanceObject appearancedisabled, string tooltip, object tag, SuperToolTip supertip, bool enableimagetransparency)
		{
			Kind = kind;
			Caption = caption;
			Width = width;
			Enabled = enabled;
			Visible = visible;
			Image = image;
			ToolTip = tooltip;
			Tag = tag;
		}

		public string Caption { get; set; } = "";

		public int Width { get; set; } = -1;

		public bool Enabled { get; set; } = true;

		public bool Visible { get; set; } = true;

		public string ToolTip { get; set; } = "";
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public abstract partial class RepositoryItem : ISupportInitialize
	{
		public string Name { get; set; } = "";

		public bool AutoHeight { get; set; } = true;

		public bool ReadOnly { get; set; }

		void ISupportInitialize.BeginInit()
		{
			OnBeginInit();
		}

		void ISupportInitialize.EndInit()
		{
		}

		protected virtual void OnBeginInit()
		{
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		private readonly TextBox m_Owner;

		public RepositoryItemTextEdit()
		{
		}

		internal RepositoryItemTextEdit(TextBox owner)
		{
			m_Owner = owner;
		}

		public new bool ReadOnly
		{
			get { return m_Owner != null ? m_Owner.ReadOnly : base.ReadOnly; }
			set
			{
				base.ReadOnly = value;
				if (m_Owner != null)
				{
					m_Owner.ReadOnly = value;
				}
			}
		}

		internal override DataGridViewColumn CreateColumn()
		{
			return new DataGridViewTextBoxColumn();
		}
	}

	/// <summary>
	/// A progress bar in a cell: the value (percent) as text.
	/// </summary>
	public class RepositoryItemProgressBar : RepositoryItem
	{
		internal override DataGridViewColumn CreateColumn()
		{
			return new DataGridViewTextBoxColumn { DefaultCellStyle = { Format = "0'%'", Alignment = DataGridViewContentAlignment.MiddleRight } };
		}
	}

	public partial class RepositoryItemButtonEdit
	{
		/// <summary>
		/// While the designer initialises the editor, its buttons are the ones the designer adds.
		/// </summary>
		protected override void OnBeginInit()
		{
			Buttons.Clear();
		}

		/// <summary>
		/// Raises ButtonClick for one of the editor's buttons.
		/// </summary>
		internal void PerformClick(EditorButton button)
		{
			ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public enum FixedStyle
	{
		None,
		Left,
		Right
	}

	public partial class OptionsColumn
	{
		public bool AllowMove { get; set; } = true;

		public bool AllowShowHide { get; set; } = true;

		public bool AllowSize { get; set; } = true;
	}

	public partial class GridColumn
	{
		/// <summary>
		/// A column the designer makes; it joins its view when added to the view's columns.
		/// </summary>
		public GridColumn() : this(null)
		{
		}

		internal void SetView(GridView view)
		{
			m_View = view;
		}

		/// <summary>
		/// The position among the shown columns; -1 hides the column.
		/// </summary>
		public int VisibleIndex
		{
			get { return Visible ? AbsoluteIndex : -1; }
			set { Visible = value >= 0; }
		}

		public ShowButtonModeEnum ShowButtonMode { get; set; }

		public FixedStyle Fixed { get; set; }

		/// <summary>
		/// Not Bound: the column's values come from the view's CustomUnboundColumnData.
		/// </summary>
		public UnboundColumnType UnboundType { get; set; }

		public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public partial class GridColumnCollection
	{
		/// <summary>
		/// Adds the columns the designer made, in their order.
		/// </summary>
		public new void AddRange(GridColumn[] columns)
		{
			foreach (GridColumn column in columns)
			{
				column.SetView(m_View);
				base.Add(column);
				m_View.ReplaceColumn(column);
				column.Apply();
			}
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public class CustomColumnDataEventArgs : EventArgs
	{
		public CustomColumnDataEventArgs(GridColumn column, int listsourcerowindex, object row, bool isgetdata)
		{
			Column = column;
			ListSourceRowIndex = listsourcerowindex;
			Row = row;
			IsGetData = isgetdata;
		}

		public GridColumn Column { get; private set; }

		public int ListSourceRowIndex { get; private set; }

		public object Row { get; private set; }

		public bool IsGetData { get; private set; }

		public bool IsSetData { get { return !IsGetData; } }

		public object Value { get; set; }
	}

	public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public class CustomRowCellEditEventArgs : EventArgs
	{
		public CustomRowCellEditEventArgs(int rowhandle, GridColumn column, RepositoryItem repositoryitem)
		{
			RowHandle = rowhandle;
			Column = column;
			RepositoryItem = repositoryitem;
		}

		public int RowHandle { get; private set; }

		public GridColumn Column { get; private set; }

		public RepositoryItem RepositoryItem { get; set; }
	}

	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

	public class RowCellClickEventArgs : EventArgs
	{
		public RowCellClickEventArgs(int rowhandle, GridColumn column, MouseButtons button)
		{
			RowHandle = rowhandle;
			Column = column;
			Button = button;
		}

		public int RowHandle { get; private set; }

		public GridColumn Column { get; private set; }

		public MouseButtons Button { get; private set; }
	}

	public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

	public partial class GridViewOptions
	{
		public bool AllowGroup { get; set; } = true;

		public bool ShowCloseButton { get; set; } = true;

		public bool ColumnAutoWidth { get; set; } = true;

		public bool RowAutoHeight { get; set; }
	}

	public partial class GridView
	{
		public event CustomColumnDataEventHandler CustomUnboundColumnData;

		public event CustomRowCellEditEventHandler CustomRowCellEdit;

		public event RowCellClickEventHandler RowCellClick;

		/// <summary>
		/// The value of an unbound column in a row, from CustomUnboundColumnData.
		/// </summary>
		private object GetUnboundValue(object row, GridColumn column)
		{
			CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, m_List != null ? m_List.IndexOf(row) : -1, row, true);
			CustomUnboundColumnData?.Invoke(this, e);
			return e.Value;
		}

		/// <summary>
		/// A click in a cell: RowCellClick, then the cell's editor (the column's, or the one
		/// CustomRowCellEdit gives the row): a button editor with several buttons offers them as a
		/// menu at the cell, one button is pressed at once.
		/// </summary>
		private void RaiseCellClick(int rowhandle, GridColumn column)
		{
			FocusedRowHandle = rowhandle;
			RowCellClick?.Invoke(this, new RowCellClickEventArgs(rowhandle, column, MouseButtons.Left));
			CustomRowCellEditEventArgs edit = new CustomRowCellEditEventArgs(rowhandle, column, column.ColumnEdit);
			CustomRowCellEdit?.Invoke(this, edit);
			RepositoryItemButtonEdit buttonedit = edit.RepositoryItem as RepositoryItemButtonEdit;
			if (buttonedit == null)
			{
				return;
			}
			if (buttonedit.Buttons.Count == 1)
			{
				buttonedit.PerformClick(buttonedit.Buttons[0]);
				return;
			}
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (EditorButton button in buttonedit.Buttons)
			{
				if (button.Visible)
				{
					EditorButton pressed = button;
					ToolStripItem item = menu.Items.Add(button.ToolTip != "" ? button.ToolTip : Convert.ToString(button.Tag), button.Image, (s, e) => buttonedit.PerformClick(pressed));
					item.Enabled = button.Enabled;
				}
			}
			Rectangle cell = m_Grid.GetCellDisplayRectangle(column.GridColumnView.Index, rowhandle, false);
			menu.Show(m_Grid, new Point(cell.Left, cell.Bottom));
		}
	}
}
