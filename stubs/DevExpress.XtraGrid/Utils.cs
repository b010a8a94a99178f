// Stand-in for DevExpress.Utils and DevExpress.Data (DevExpress, not served by any registry):
// the appearance, format and option types that IxmeLix.GridControl (023) sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Data
{
	public enum ColumnSortOrder
	{
		None = 0,
		Ascending = 1,
		Descending = 2
	}
}

namespace DevExpress.Utils
{
	public enum DefaultBoolean
	{
		True = 0,
		False = 1,
		Default = 2
	}

	public enum HorzAlignment
	{
		Default = 0,
		Near = 1,
		Center = 2,
		Far = 3
	}

	public enum WordWrap
	{
		Default = 0,
		Wrap = 1,
		NoWrap = 2
	}

	/// <summary>
	/// How a column's DisplayFormat.FormatString is applied (same values as IxmeLix's enumCellFormatType).
	/// </summary>
	public enum FormatType
	{
		None = 0,
		Numeric = 1,
		DateTime = 2,
		Custom = 3
	}

	public class FormatInfo
	{
		public FormatType FormatType { get; set; }

		public string FormatString { get; set; } = "";
	}

	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }

		public bool UseForeColor { get; set; }

		public bool UseFont { get; set; }

		public bool UseTextOptions { get; set; }
	}

	public class TextOptions
	{
		private readonly AppearanceObject m_Owner;
		private HorzAlignment m_HAlignment;
		private WordWrap m_WordWrap;

		internal TextOptions(AppearanceObject owner)
		{
			m_Owner = owner;
		}

		public HorzAlignment HAlignment
		{
			get { return m_HAlignment; }
			set { m_HAlignment = value; m_Owner.RaiseChanged(); }
		}

		public WordWrap WordWrap
		{
			get { return m_WordWrap; }
			set { m_WordWrap = value; m_Owner.RaiseChanged(); }
		}
	}

	/// <summary>
	/// Colours, font and text options of one part of a view; the view applies them to its cells.
	/// </summary>
	public class AppearanceObject
	{
		private Color m_BackColor = Color.Empty;
		private Color m_ForeColor = Color.Empty;
		private Font m_Font;

		public AppearanceObject()
		{
			TextOptions = new TextOptions(this);
		}

		public event EventHandler Changed;

		public AppearanceOptions Options { get; } = new AppearanceOptions();

		public TextOptions TextOptions { get; private set; }

		public Color BackColor
		{
			get { return m_BackColor; }
			set { m_BackColor = value; RaiseChanged(); }
		}

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; RaiseChanged(); }
		}

		public Font Font
		{
			get { return m_Font ?? System.Windows.Forms.Control.DefaultFont; }
			set { m_Font = value; RaiseChanged(); }
		}

		internal void RaiseChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
