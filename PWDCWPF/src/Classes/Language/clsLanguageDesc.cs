/*
 * Wraps a WPF element so that its visible text can be swapped for a translation. The base
 * constructor calls the abstract Initialize, which records the element's name and its current text
 * as the default. SetText later asks language.GetString for the text, passing the given name, the
 * element's name and that default. The subclasses handle content controls, text blocks and data
 * grid column headers.
 */
using IxmeLix.Language.Classes;

namespace PWDCWPF.Classes.Language
{
	public abstract class clsLanguageDesc
	{
		public readonly object Item;

		private string m_Name = "";

		private string m_DefaultText = "";

		public string Name
		{
			get
			{
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		public string DefaultText
		{
			get
			{
				return m_DefaultText;
			}
			protected set
			{
				m_DefaultText = value;
			}
		}

		/// <summary>
		/// Initialize runs here, before the derived constructor body. Field initializers such as
		/// the data grid's list already exist at that point, but anything set in a derived
		/// constructor body does not.
		/// </summary>
		public clsLanguageDesc(object item)
		{
			Item = item;
			Initialize();
		}

		protected abstract void Initialize();

		public abstract void SetText(string name, IxmeLix.Language.Classes.Language language);
	}
	public class clsLanguageDescContentControl : clsLanguageDesc
	{
		public clsLanguageDescContentControl(System.Windows.Controls.ContentControl item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((System.Windows.Controls.ContentControl)base.Item).Name;
			// The content as it is now, turned into a string, becomes the fallback text.
			DefaultText = ((System.Windows.Controls.ContentControl)base.Item).Content.ToString();
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((System.Windows.Controls.ContentControl)base.Item).Content = language.GetString(name, base.Name, base.DefaultText);
		}
	}
	public class clsLanguageDescTextBlock : clsLanguageDesc
	{
		public clsLanguageDescTextBlock(System.Windows.Controls.TextBlock item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((System.Windows.Controls.TextBlock)base.Item).Name;
			DefaultText = ((System.Windows.Controls.TextBlock)base.Item).Text;
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((System.Windows.Controls.TextBlock)base.Item).Text = language.GetString(name, base.Name, base.DefaultText);
		}
	}
	public class clsLanguageDescDataGrid : clsLanguageDesc
	{
		/// <summary>
		/// This list is separate from the base DefaultText, which stays "" for grids. It holds one
		/// original header per column, in column order.
		/// </summary>
		private System.Collections.Generic.List<string> m_DefaultText = new System.Collections.Generic.List<string>();

		public clsLanguageDescDataGrid(System.Windows.Controls.DataGrid item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((System.Windows.Controls.DataGrid)base.Item).Name;
			foreach (System.Windows.Controls.DataGridColumn column in ((System.Windows.Controls.DataGrid)base.Item).Columns)
			{
				m_DefaultText.Add(column.Header.ToString());
			}
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			int columnIndex = 0;
			foreach (System.Windows.Controls.DataGridColumn column in ((System.Windows.Controls.DataGrid)base.Item).Columns)
			{
				// Keys are the grid name plus the column index, so a grid named "dg" uses "dg0",
				// "dg1" and so on. The grid must not have more columns than were recorded at
				// construction.
				column.Header = language.GetString(name, $"{base.Name}{columnIndex}", m_DefaultText[columnIndex]);
				columnIndex++;
			}
		}
	}
}
