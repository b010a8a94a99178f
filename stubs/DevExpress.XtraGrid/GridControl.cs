// Stand-in for DevExpress.XtraGrid's GridControl, GridLevelNode and GridColumn (DevExpress, not
// served by any registry): the grid control holds a DataGridView that its main view (GridView)
// fills from the bound list; only the members IxmeLix.GridControl (023) calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
	public class GridLevelNode
	{
		public string RelationName { get; set; }

		public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
	}

	public class GridLevelNodeCollection : List<GridLevelNode>
	{
		public void AddRange(GridLevelNode[] nodes)
		{
			base.AddRange(nodes);
		}
	}

	public class ViewCollection : List<BaseView>
	{
		public void AddRange(BaseView[] views)
		{
			base.AddRange(views);
		}
	}

	public class GridControl : UserControl, ISupportInitialize
	{
		/// <summary>
		/// The row handle of "no row".
		/// </summary>
		public const int InvalidRowHandle = int.MinValue;

		private object m_DataSource;
		private BaseView m_MainView;

		public GridControl()
		{
			Grid = new DataGridView
			{
				Dock = DockStyle.Fill,
				VirtualMode = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				AllowUserToOrderColumns = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				MultiSelect = false,
				RowHeadersVisible = false,
				AutoGenerateColumns = false
			};
			Controls.Add(Grid);
		}

		/// <summary>
		/// The DataGridView the main view shows its rows in.
		/// </summary>
		internal DataGridView Grid { get; private set; }

		public GridLevelNode LevelTree { get; } = new GridLevelNode();

		public ViewCollection ViewCollection { get; } = new ViewCollection();

		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

		public BaseView MainView
		{
			get { return m_MainView; }
			set
			{
				m_MainView = value;
				if (m_MainView != null)
				{
					m_MainView.GridControl = this;
				}
			}
		}

		/// <summary>
		/// The bound list (IList, IListSource); a list that reports its changes (INotifyCollectionChanged,
		/// IBindingList) is shown again on every change.
		/// </summary>
		public object DataSource
		{
			get { return m_DataSource; }
			set
			{
				m_DataSource = value;
				m_MainView?.SetDataSource(value);
			}
		}

		public void RefreshDataSource()
		{
			m_MainView?.RefreshData();
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			Grid.BackgroundColor = BackColor;
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	using DevExpress.XtraGrid.Views.Grid;

	public partial class OptionsColumn
	{
		private readonly GridColumn m_Column;
		private bool m_FixedWidth;
		private bool m_AllowEdit = true;
		private bool m_ReadOnly;

		internal OptionsColumn(GridColumn column)
		{
			m_Column = column;
		}

		public bool FixedWidth
		{
			get { return m_FixedWidth; }
			set { m_FixedWidth = value; m_Column.Apply(); }
		}

		public bool AllowEdit
		{
			get { return m_AllowEdit; }
			set { m_AllowEdit = value; m_Column.Apply(); }
		}

		public bool AllowFocus { get; set; } = true;

		public bool ReadOnly
		{
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; m_Column.Apply(); }
		}

		public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
	}

	/// <summary>
	/// One column of a grid view: the field of the row objects it shows and how. Each setting is
	/// applied at once to the column's DataGridViewColumn.
	/// </summary>
	public partial class GridColumn
	{
		private GridView m_View;
		private string m_Caption = "";
		private string m_ToolTip = "";
		private int m_Width = 75;
		private int m_MinWidth = 20;
		private bool m_Visible;
		private RepositoryItem m_ColumnEdit;
		private ColumnSortOrder m_SortOrder = ColumnSortOrder.None;

		internal GridColumn(GridView view)
		{
			m_View = view;
			OptionsColumn = new OptionsColumn(this);
			AppearanceCell.Changed += (s, e) => Apply();
			GridColumnView = new DataGridViewTextBoxColumn();
		}

		/// <summary>
		/// The DataGridView column that shows this column.
		/// </summary>
		internal DataGridViewColumn GridColumnView { get; private set; }

		public string Name { get; set; } = "";

		public string FieldName { get; set; } = "";

		public string Caption
		{
			get { return m_Caption; }
			set { m_Caption = value; Apply(); }
		}

		public string ToolTip
		{
			get { return m_ToolTip; }
			set { m_ToolTip = value; Apply(); }
		}

		/// <summary>
		/// The shown width (a user's resizing included).
		/// </summary>
		public int Width
		{
			get { return GridColumnView.Width; }
			set { m_Width = value; Apply(); }
		}

		public int MinWidth
		{
			get { return m_MinWidth; }
			set { m_MinWidth = value; Apply(); }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; Apply(); }
		}

		public OptionsColumn OptionsColumn { get; private set; }

		public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

		public FormatInfo DisplayFormat { get; } = new FormatInfo();

		public int AbsoluteIndex
		{
			get { return m_View.Columns.IndexOf(this); }
		}

		/// <summary>
		/// The in-place editor; the column is shown as the DataGridView column type that fits it.
		/// </summary>
		public RepositoryItem ColumnEdit
		{
			get { return m_ColumnEdit; }
			set
			{
				m_ColumnEdit = value;
				int width = GridColumnView.Width;
				GridColumnView = value != null ? value.CreateColumn() : new DataGridViewTextBoxColumn();
				m_Width = width;
				m_View.ReplaceColumn(this);
				Apply();
			}
		}

		public ColumnSortOrder SortOrder
		{
			get { return m_SortOrder; }
			set
			{
				m_SortOrder = value;
				m_View.RefreshData();
			}
		}

		/// <summary>
		/// Keeps the width the user has dragged the column to.
		/// </summary>
		internal void SyncWidth()
		{
			m_Width = GridColumnView.Width;
		}

		internal void Apply()
		{
			DataGridViewColumn col = GridColumnView;
			col.Name = Name;
			col.HeaderText = m_Caption;
			col.ToolTipText = m_ToolTip;
			col.MinimumWidth = Math.Max(2, m_MinWidth);
			col.Width = Math.Max(col.MinimumWidth, m_Width);
			col.Resizable = OptionsColumn.FixedWidth ? DataGridViewTriState.False : DataGridViewTriState.True;
			col.ReadOnly = OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
			col.SortMode = DataGridViewColumnSortMode.Programmatic;
			col.Visible = m_Visible;
			if (AppearanceCell.BackColor != Color.Empty && AppearanceCell.BackColor.A == 255)
			{
				col.DefaultCellStyle.BackColor = AppearanceCell.BackColor;
			}
			switch (AppearanceCell.TextOptions.HAlignment)
			{
				case HorzAlignment.Center:
					col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					break;
				case HorzAlignment.Far:
					col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
					break;
				case HorzAlignment.Near:
					col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
					break;
			}
		}
	}

	public partial class GridColumnCollection : List<GridColumn>
	{
		private readonly GridView m_View;

		internal GridColumnCollection(GridView view)
		{
			m_View = view;
		}

		/// <summary>
		/// Adds a new (hidden) column.
		/// </summary>
		public GridColumn Add()
		{
			GridColumn column = new GridColumn(m_View);
			base.Add(column);
			m_View.ReplaceColumn(column);
			column.Apply();
			return column;
		}

		/// <summary>
		/// The column bound to the field name, or null.
		/// </summary>
		public GridColumn this[string fieldname]
		{
			get { return Find(c => c.FieldName == fieldname); }
		}
	}
}
